// Stand-in for the iTween plug-in: MoveTo/MoveFrom/ScaleTo run on the engine stand-in's frame
// clock, set the final value and send the "onstart"/"oncomplete" messages by name.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuint, easeOutBack, easeOutCubic, easeOutElastic }

	Hashtable args;
	Vector3 from, to;
	bool isScale, started;
	float elapsed;

	public static Hashtable Hash(params object[] pairs)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i].ToString().ToLowerInvariant()] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, false, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }

	static void Launch(GameObject target, Hashtable args, bool scale, bool reverse)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isScale = scale;
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Transform t = target.transform;
		Vector3 current = scale ? t.localScale : (local || !args.ContainsKey("position") ? t.localPosition : t.position);
		Vector3 value = current;
		if (args.ContainsKey(scale ? "scale" : "position")) value = (Vector3)args[scale ? "scale" : "position"];
		if (args.ContainsKey("x")) value.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) value.y = System.Convert.ToSingle(args["y"]);
		tween.from = reverse ? value : current;
		tween.to = reverse ? current : value;
		tween.Apply(tween.from);
	}

	float Get(string key) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f; }

	void Apply(Vector3 value)
	{
		if (isScale) transform.localScale = value; else transform.localPosition = value;
	}

	void Message(string key)
	{
		if (!args.ContainsKey(key)) return;
		var target = args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (target != null) target.SendMessage((string)args[key], null, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		// A missing time counts as zero, so the move ends on its first frame; iTween defaults to
		// one second.
		float delay = Get("delay"), time = Get("time");
		if (elapsed < delay) return;
		if (!started) { started = true; Message("onstart"); }
		float rate = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		// Always linear: easetype is never read, while iTween eases by it, with easeOutExpo by
		// default.
		Apply(Vector3.Lerp(from, to, rate));
		if (rate >= 1f)
		{
			Destroy(this);
			Message("oncomplete");
		}
	}
}
