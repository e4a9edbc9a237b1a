// Replacement for the iTween animation library: RotateBy (looping spin) and ValueTo (a float tweened over
// time, reported by name through SendMessage). Own code, not iTween's; the motion is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	bool isRotate;
	float from, to, time, elapsed, startZ;
	LoopType loopType;
	bool backwards;
	string onUpdate, onComplete;
	GameObject onUpdateTarget, onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	// "z" is in full turns.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		tween.isRotate = true;
		tween.startZ = target.transform.eulerAngles.z;
		// Only z is used here; iTween's RotateBy also turns about x and y when those are given.
		tween.to = 360f * Number(args, "z", 0f);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		tween.from = Number(args, "from", 0f);
		tween.to = Number(args, "to", 0f);
		tween.onUpdate = args["onupdate"] as string;
		tween.onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
		tween.onCompleteParams = args["oncompleteparams"];
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		// Only time and looptype are read; delay and easetype, which iTween honours, have no
		// effect here.
		iTween tween = target.AddComponent<iTween>();
		tween.time = Number(args, "time", 1f);
		object loop = args["looptype"];
		if (loop is LoopType) tween.loopType = (LoopType)loop;
		else if (loop != null) Enum.TryParse(loop.ToString(), true, out tween.loopType);
		return tween;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float part = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		Apply(backwards ? 1f - part : part);
		if (part < 1f) return;
		if (loopType == LoopType.none)
		{
			if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null) onCompleteTarget.SendMessage(onComplete, onCompleteParams);
			Destroy(this);
			return;
		}
		elapsed -= time;
		if (loopType == LoopType.pingPong) backwards = !backwards;
	}

	void Apply(float part)
	{
		if (isRotate)
		{
			Vector3 e = transform.eulerAngles;
			transform.eulerAngles = new Vector3(e.x, e.y, (startZ + to * part) % 360f);
			return;
		}
		if (!string.IsNullOrEmpty(onUpdate) && onUpdateTarget != null) onUpdateTarget.SendMessage(onUpdate, from + (to - from) * part);
	}
}
