/*
 * Each time this object is enabled, shows the gun model picked in the preferences and hides the
 * other four. It keeps a reference to the shown gun so HideCheckPointGun can turn it off later.
 */
using UnityEngine;

public class CheckPointGuns : MonoBehaviour
{

	public GameObject Gun1;
	public GameObject Gun2;
	public GameObject Gun3;
	public GameObject Gun4;
	public GameObject Gun5;
	private int CurrentGun;
	private GameObject CurrentGunObj;
	
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void OnEnable ()
	{
		// Only values 1 to 5 match a case. Any other value leaves every gun in its current active
		// state, and CurrentGunObj keeps whatever it held before.
		CurrentGun = PreferenceManager.getSelectedGun ();
		
		switch (CurrentGun) {
		case 1:{
				Gun1.SetActive (true);
				CurrentGunObj=Gun1;
				Gun2.SetActive (false);
				Gun3.SetActive (false);
				Gun4.SetActive (false);
				Gun5.SetActive (false);
				break;}
		case 2:{
				Gun2.SetActive (true);
				CurrentGunObj=Gun2;
				Gun1.SetActive (false);
				Gun3.SetActive (false);
				Gun4.SetActive (false);
				Gun5.SetActive (false);
				break;}
		case 3:{
				Gun3.SetActive (true);
				CurrentGunObj=Gun3;
				Gun2.SetActive (false);
				Gun1.SetActive (false);
				Gun4.SetActive (false);
				Gun5.SetActive (false);
				break;}
		case 4:{
				Gun4.SetActive (true);
				CurrentGunObj=Gun4;
				Gun2.SetActive (false);
				Gun3.SetActive (false);
				Gun5.SetActive (false);
				Gun1.SetActive (false);
				break;}
		case 5:{
				Gun5.SetActive (true);
				CurrentGunObj=Gun5;
				Gun4.SetActive (false);
				Gun2.SetActive (false);
				Gun3.SetActive (false);
				Gun1.SetActive (false);
				break;}
		}
	}

	public void HideCheckPointGun(){
		CurrentGunObj.SetActive(false);
	}


}
