// Stand-in for iTween (the tweening plug-in): each tween is a component on the tweened GameObject, run by the frame loop.
// MoveTo ("x", "y"; "time" or "speed"), ScaleBy ("amount"; "time") and ValueTo ("from", "to" as int or float; "time";
// "onupdate" called with the value each frame) ease by "easetype" and call "oncomplete" at the end; the callbacks go by
// SendMessage to the tweened GameObject.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutSine
	}

	Hashtable args;
	string kind;
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position;
		Vector3 to = new Vector3(args.Contains("x") ? (float)args["x"] : from.x, args.Contains("y") ? (float)args["y"] : from.y, from.z);
		Launch(target, args, "move", from, to);
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale;
		Launch(target, args, "scale", from, Vector3.Scale(from, (Vector3)args["amount"]));
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value", new Vector3(Convert.ToSingle(args["from"]), 0, 0), new Vector3(Convert.ToSingle(args["to"]), 0, 0));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, string kind, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.duration = args.Contains("speed") ? Vector3.Distance(from, to) / (float)args["speed"] : (float)args["time"];
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Min(1, elapsed / duration) : 1;
		switch ((EaseType)args["easetype"]) {
			case EaseType.easeInQuad: t = t * t; break;
			case EaseType.easeOutSine: t = (float)Math.Sin(t * Mathf.PI / 2); break;
		}
		Vector3 value = from + (to - from) * t;
		if (kind == "move") transform.position = value;
		else if (kind == "scale") transform.localScale = value;
		else if (args.Contains("onupdate")) SendMessage((string)args["onupdate"], value.x, SendMessageOptions.DontRequireReceiver);
		if (elapsed < duration) return;
		enabled = false;
		Destroy(this);
		if (args.Contains("oncomplete")) SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}
}
