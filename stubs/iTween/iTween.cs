// Stand-in for the iTween tweening library: a small working tween (value, move, move by, scale, shake) run by its
// component's Update on scaled time; moves follow straight lines between path points; eases are linear and easeOutExpo.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, MoveBy, Scale, Shake }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool reverse;
	Vector3[] points;
	Vector3 origin;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Shake, Hash("amount", amount, "time", time)); }

	// Keys are read without regard to case ("easeType" and "easetype" alike).
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
		// A looptype given as a name string falls back to none in this stub, whereas iTween also
		// parses the name, as it does for easetype.
		tween.loop = clean["looptype"] is LoopType l ? l : LoopType.none;
		tween.ease = clean.Contains("easetype") && Enum.TryParse(clean["easetype"].ToString(), true, out EaseType ease) ? ease : EaseType.easeOutExpo;
		if (kind == Kind.Shake) tween.ease = EaseType.linear;
	}

	float Number(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	// Start values are read when the delay is over.
	void Begin()
	{
		origin = transform.position;
		var scale = transform.localScale;
		switch (kind)
		{
			case Kind.Value: points = new[] { new Vector3(Number("from", 0f), 0f), new Vector3(Number("to", 0f), 0f) }; break;
			case Kind.Move:
				points = args["path"] is Transform[] path ? Array.ConvertAll(path, p => p.position) : new[] { origin, (Vector3)args["position"] };
				if (args.Contains("speed")) time = Length() / Number("speed", 1f);
				break;
			case Kind.MoveBy: points = new[] { Vector3.zero, new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f)) }; break;
			case Kind.Scale: points = new[] { scale, new Vector3(Number("x", scale.x), Number("y", scale.y), Number("z", scale.z)) }; break;
			case Kind.Shake: points = new[] { Vector3.zero, (Vector3)args["amount"] }; break;
		}
	}

	float Length()
	{
		float total = 0f;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		return total;
	}

	// The point a fraction of the way along the lines through the points.
	Vector3 Along(float t)
	{
		float goal = Length() * t;
		for (int i = 1; i < points.Length; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (goal <= d && d > 0f) return Vector3.LerpUnclamped(points[i - 1], points[i], goal / d);
			goal -= d;
		}
		return points[points.Length - 1];
	}

	void Update()
	{
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		if (points == null) Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float eased = ease == EaseType.easeOutExpo && t < 1f ? 1f - Mathf.Pow(2f, -10f * t) : t;
		Vector3 value = Along(reverse ? 1f - eased : eased);
		switch (kind)
		{
			case Kind.Move: transform.position = value; break;
			case Kind.MoveBy: transform.position = origin + transform.rotation * value; break;
			case Kind.Scale: transform.localScale = value; break;
			case Kind.Shake:
				var amount = points[1] * (1f - t);
				transform.position = t < 1f ? origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)) : origin;
				break;
		}
		// Messages go only to this object; iTween's onupdatetarget, oncompletetarget and their
		// params keys are ignored in this stub.
		if (args["onupdate"] is string onupdate) SendMessage(onupdate, kind == Kind.Value ? (object)value.x : null, SendMessageOptions.DontRequireReceiver);
		if (t < 1f) return;
		elapsed = 0f;
		if (loop == LoopType.none) Destroy(this);
		else if (loop == LoopType.pingPong) reverse = !reverse;
		if (args["oncomplete"] is string oncomplete) SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
	}
}
