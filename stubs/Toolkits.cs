// Stand-ins for 2D Toolkit (tk2dButton, tk2dCamera, tk2dUIItem, tk2dSprite, tk2dSpriteAnimator) and
// CN Controls (CNJoystick): behaviours with the members these scripts call; nothing is drawn.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
}

public class tk2dCamera : MonoBehaviour
{
}

public class CNJoystick : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	/// <summary>The host's tap on this item.</summary>
	public void Tap ()
	{
		if (OnClick != null)
			OnClick ();
	}
}

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public void SetSprite (int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing;
	public void Play () { Playing = true; }
}
