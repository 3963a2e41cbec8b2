using UnityEngine;

/// <summary>
/// Moves its object between a set of positions.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour {
	public Vector3[] positions;

	public void MoveToPostion (int index, bool useEstimatedTime, float time) {
		LeanTween.move (gameObject, positions[index], time).setUseEstimatedTime (useEstimatedTime);
	}
}
