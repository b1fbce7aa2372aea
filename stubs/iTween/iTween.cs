// Stand-in for iTween: MoveTo/ScaleTo add an iTween component that eases the object's position or scale over the given time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static List<iTween> running = new List<iTween>();

	string type;
	bool isLocal;
	string easeType;
	float time;
	float elapsed;
	Vector3 start;
	Vector3 end;

	// Builds an argument table from name/value pairs; names are case-insensitive.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	// Keys used: position or x/y/z, islocal, time, easetype.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = Lower(args);
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 from = local ? target.transform.localPosition : target.transform.position;
		Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : from;
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		Launch(target, "move", local, from, to, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, "scale", true, target.transform.localScale, scale, Hash("time", time));
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable table = new Hashtable();
		foreach (DictionaryEntry e in args) table[((string)e.Key).ToLowerInvariant()] = e.Value;
		return table;
	}

	static void Launch(GameObject target, string type, bool local, Vector3 from, Vector3 to, Hashtable args)
	{
		// A new tween of the same kind on the same object replaces the running one.
		foreach (iTween old in running.ToArray())
		{
			if (old == null) running.Remove(old);
			else if (old.gameObject == target && old.type == type) old.Stop();
		}

		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.isLocal = local;
		t.start = from;
		t.end = to;
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.easeType = args.ContainsKey("easetype") ? ((string)args["easetype"]).ToLowerInvariant() : "easeoutexpo";
		running.Add(t);
	}

	void Stop()
	{
		running.Remove(this);
		Destroy(this);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = (time > 0f) ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(start + (end - start) * Ease(p));

		if (p >= 1f)
			Stop();
	}

	void Apply(Vector3 v)
	{
		if (type == "scale") transform.localScale = v;
		else if (isLocal) transform.localPosition = v;
		else transform.position = v;
	}

	// The eased share (0 at the start, 1 at the end) of the way done after share p of the time.
	float Ease(float p)
	{
		switch (easeType)
		{
			case "linear":
				return p;
			case "easeoutelastic":
				if (p <= 0f || p >= 1f) return p;
				const float period = 0.3f;
				return Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - period / 4f) * (2f * (float)Math.PI) / period) + 1f;
			default: // easeOutExpo, iTween's default
				if (p >= 1f) return 1f;
				return 1f - Mathf.Pow(2f, -10f * p);
		}
	}
}
