/*
 * These tests drive the in-app store in the Menus scene. An offer is triggered by sending the
 * store handler its selection message, after GoogleIAB.markPaid has marked the product as paid (or
 * has not, in the failure case). Credits arrive in PreferenceManager only after the receipt is
 * checked with the verification server that Game.Fresh sets up. So results are polled with
 * Game.Until on the wall clock rather than read right away.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class InAppTests
{
	static InAppScreenHandler Store ()
	{
		Game.Fresh ();
		Game.Load ("Menus");
		return Game.Get<InAppScreenHandler> ("InAppScreenHandler");
	}

	[Fact]
	public void AnUnpaidPurchaseFailsAndCreditsNothing ()
	{
		Store ();
		bool canceled = false;
		// InAppCanceled is a static event, so the handler added here is still attached for
		// whatever the test does afterwards.
		InAppHandler.InAppCanceled += () => canceled = true;
		Game.Send ("InAppScreenHandler", "Offer1Selected");
		Assert.True (canceled);
		Assert.Contains ("IAPStore::Fail", Game.Events);
		// Without markPaid, the purchase is canceled at once, and coins must still be 0 after half
		// a second of polling.
		Assert.False (Game.Until (() => PreferenceManager.getPlayerCoins () != 0, 0.5f));
		Assert.Equal (0, PreferenceManager.getPlayerCash ());
	}

	[Fact]
	public void APaidPurchaseIsVerifiedAndCredited ()
	{
		InAppScreenHandler store = Store ();
		PreferenceManager.setEnergy (0);
		GoogleIAB.markPaid (InAppHandler.InAppID_Coins1);
		Game.Send ("InAppScreenHandler", "Offer1Selected");
		Assert.True (Game.Until (() => PreferenceManager.getPlayerCoins () == InAppHandler.Coins1));
		Assert.Equal ("28", store.coinCurrency.text);
		GoogleIAB.markPaid (InAppHandler.InAppID_Cash1);
		Game.Send ("InAppScreenHandler", "Offer6Selected");
		Assert.True (Game.Until (() => PreferenceManager.getPlayerCash () == InAppHandler.Cash1));
		Assert.Equal ("40000", store.cashCurrency.text);
		GoogleIAB.markPaid (InAppHandler.InAppID_ENERGY_REFILL);
		Game.Send ("btnBuyCash", "Tap");
		Assert.True (Game.Until (() => PreferenceManager.getEnergy () == EnergyHandler.MAX_ENERGY));
		GoogleIAB.markPaid (InAppHandler.InAppID_AdRemoval);
		Game.Send ("InAppScreenHandler", "removeAdsSelected");
		Assert.True (Game.Until (() => PreferenceManager.AdsRemoved));
		Assert.Empty (UnityHost.errors);
	}

	[Fact]
	public void WithTheServerDownNothingIsCreditedUntilItemAlreadyOwnedQueriesTheInventory ()
	{
		InAppScreenHandler store = Store ();
		// Port 1 on the loopback address refuses connections, so receipt verification fails and
		// nothing is credited within 1 s.
		Game.Get<InAppHandler> ("InAppHandler").receiptVerificationUrl = "http://127.0.0.1:1/verify";
		GoogleIAB.markPaid (InAppHandler.InAppID_Coins2);
		Game.Send ("InAppScreenHandler", "Offer2Selected");
		Assert.False (Game.Until (() => PreferenceManager.getPlayerCoins () != 0, 1f));

		// Buying the same product again is answered from the inventory without the server,
		// crediting Coins2 at once. A third attempt is then canceled.
		Game.Send ("InAppScreenHandler", "Offer2Selected");
		Assert.Equal (InAppHandler.Coins2, PreferenceManager.getPlayerCoins ());
		Assert.Equal ("75", store.coinCurrency.text);
		bool canceled = false;
		InAppHandler.InAppCanceled += () => canceled = true;
		Game.Send ("InAppScreenHandler", "Offer2Selected");
		Assert.True (canceled);
	}

	[Fact]
	public void AnOwnedAdRemovalTurnsAdsOffAtStartAndOnRestore ()
	{
		Game.Fresh ();
		GoogleIAB.markPaid (InAppHandler.InAppID_AdRemoval);
		// The ad removal is bought before Menus loads, so the startup inventory check already
		// finds it.
		GoogleIAB.purchaseProduct (InAppHandler.InAppID_AdRemoval);
		Game.Load ("Menus");
		Assert.True (InAppHandler.areAdsDisabled && PreferenceManager.AdsRemoved);

		Store ();
		Game.Get<InAppHandler> ("InAppHandler").receiptVerificationUrl = "http://127.0.0.1:1/verify";
		GoogleIAB.markPaid (InAppHandler.InAppID_AdRemoval);
		GoogleIAB.purchaseProduct (InAppHandler.InAppID_AdRemoval);
		Game.Until (() => false, 0.5f);
		// With the server unreachable, the new purchase turns nothing off, yet RestorePurchases
		// then disables ads synchronously.
		Assert.False (InAppHandler.areAdsDisabled || PreferenceManager.AdsRemoved);
		InAppHandler.RestorePurchases ();
		Assert.True (InAppHandler.areAdsDisabled && PreferenceManager.AdsRemoved);
	}
}
