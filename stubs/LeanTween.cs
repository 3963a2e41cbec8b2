// Stand-in for LeanTween (tween library): tweens a GameObject's position, scale, yaw or a value over the
// frames that UnityHost runs, on game time or on real time, and calls onComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these two ease types exist here; LeanTween has many more.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeOutBack
}

public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> getFrom;
	internal Func<Vector3, Vector3> getTo;
	internal Action<Vector3> apply;
	internal Vector3 from, to;
	internal float time, delay, passed;
	internal bool started, useEstimatedTime;
	internal int loopCount;
	internal LeanTweenType ease;
	internal Action onComplete;
	internal object onUpdateParam;

	public LTDescr setOnComplete (Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setDelay (float delay) { this.delay = delay; return this; }
	public LTDescr setEase (LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setUseEstimatedTime (bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }
	public LTDescr setLoopCount (int loopCount) { this.loopCount = loopCount; return this; }
	public LTDescr setOnUpdateParam (object onUpdateParam) { this.onUpdateParam = onUpdateParam; return this; }
}

public class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr> ();

	static LTDescr add (GameObject target, float time, Func<Vector3> getFrom, Func<Vector3, Vector3> getTo, Action<Vector3> apply)
	{
		LTDescr d = new LTDescr { target = target, time = time, getFrom = getFrom, getTo = getTo, apply = apply };
		tweens.Add (d);
		return d;
	}

	public static LTDescr move (GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => t.position, v => to, v => t.position = v);
	}

	public static LTDescr moveY (GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => t.position, v => new Vector3 (v.x, to, v.z), v => t.position = v);
	}

	public static LTDescr moveLocalY (GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => t.localPosition, v => new Vector3 (v.x, to, v.z), v => t.localPosition = v);
	}

	public static LTDescr moveLocalZ (GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => t.localPosition, v => new Vector3 (v.x, v.y, to), v => t.localPosition = v);
	}

	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => t.localScale, v => to, v => t.localScale = v);
	}

	public static LTDescr rotateY (GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return add (gameObject, time, () => new Vector3 (0, t.eulerAngles.y, 0), v => new Vector3 (0, to, 0), v => t.eulerAngles = new Vector3 (t.eulerAngles.x, v.y, 0));
	}

	public static LTDescr value (GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = add (gameObject, time, () => new Vector3 (from, 0, 0), v => new Vector3 (to, 0, 0), null);
		d.apply = v => callOnUpdate (v.x, d.onUpdateParam);
		return d;
	}

	public static void cancel (GameObject gameObject) { tweens.RemoveAll (d => d.target == gameObject); }

	public static bool isTweening (GameObject gameObject) { return tweens.Exists (d => d.target == gameObject); }

	static float eased (LeanTweenType ease, float t)
	{
		if (ease != LeanTweenType.easeOutBack)
			return t;
		const float s = 1.70158f;
		t -= 1;
		return t * t * ((s + 1) * t + s) + 1;
	}

	/// <summary>Run once a frame by UnityHost; a tween on a destroyed object is dropped.</summary>
	internal static void update ()
	{
		foreach (LTDescr d in tweens.ToArray ()) {
			if (!tweens.Contains (d))
				continue;
			if (d.target == null) {
				tweens.Remove (d);
				continue;
			}
			try {
				d.passed += d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
				if (d.passed < d.delay)
					continue;
				if (!d.started) {
					d.started = true;
					d.from = d.getFrom ();
					d.to = d.getTo (d.from);
				}
				float t = d.time <= 0 ? 1 : Math.Min (1, (d.passed - d.delay) / d.time);
				d.apply (Vector3.Lerp (d.from, d.to, eased (d.ease, t)));
				if (t < 1)
					continue;
				// A negative loop count ends the tween after one pass here, whereas LeanTween
				// loops forever.
				if (--d.loopCount > 0) {
					d.passed = d.delay;
					continue;
				}
				tweens.Remove (d);
				if (d.onComplete != null)
					d.onComplete ();
			} catch (Exception e) {
				UnityHost.Fail (e);
			}
		}
	}
}
