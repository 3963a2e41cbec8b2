using UnityEngine;

/// <summary>
/// Pooled objects are not destroyed: recycling hides them until they are used again.
/// </summary>
public static class ObjectPool {
	public static void Recycle<T> (this T obj) where T : Component {
		obj.gameObject.SetActive (false);
	}
}
