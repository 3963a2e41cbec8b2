/// <summary>
/// Level rewards.
/// </summary>
public class AsLevelManager {
	public const int BASE_STAGE_CASH = 100;
	public const int STAGE_CASH_PER_LEVEL = 50;

	/// <summary>
	/// Cash for completing Constants.CurrentLevel: level 1 gives 150, each level 50 more.
	/// </summary>
	public int calculateStageCompletionCash () {
		return BASE_STAGE_CASH + Constants.CurrentLevel * STAGE_CASH_PER_LEVEL;
	}
}
