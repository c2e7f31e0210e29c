// Stands in for iTween, the tween library: the calls the scripts make, every ease run linear.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	class Tween
	{
		public string type;
		public string method;
		public Hashtable args;
		public float time;
		public float elapsed;
		public float lastRealTime;
		public bool started;
		public Vector3 from;
		public Vector3 to;
		public Vector3 done;
	}

	List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd count drops the last argument here, while iTween logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void Init(GameObject target)
	{
		// This only prints and adds no component to the object, while iTween's Init runs a
		// zero-length MoveBy on it.
		Host.Print("iTween Init " + target.name);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", "MoveTo", args);
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "move", "MoveBy", Hash("amount", amount, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", "RotateTo", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", "ScaleTo", args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", "ValueTo", args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "shake", "ShakePosition", Hash("amount", amount, "time", time));
	}

	public static void Stop(GameObject target)
	{
		Stop(target, "");
	}

	// As iTween, type matches the start of the tween's name ("scale" stops ScaleTo).
	public static void Stop(GameObject target, string type)
	{
		iTween runner = target.GetComponent<iTween>();
		int stopped = runner ? runner.tweens.RemoveAll(tween => tween.method.StartsWith(type, StringComparison.OrdinalIgnoreCase)) : 0;
		if (stopped > 0)
			Host.Print("iTween Stop " + target.name + (type == "" ? "" : " " + type) + ": " + stopped + " stopped");
	}

	static void Launch(GameObject target, string type, string method, Hashtable args)
	{
		iTween runner = target.GetComponent<iTween>();
		if (!runner)
			runner = target.AddComponent<iTween>();
		// A new tween replaces a running one of the same type, as iTween's conflict check does.
		if (type != "value")
			runner.tweens.RemoveAll(tween => tween.type == type);
		Tween added = new Tween();
		added.type = type;
		added.method = method;
		added.args = args;
		// Only time is read here for timing. Keys such as delay, speed and looptype are ignored,
		// so a tween never waits, never changes its duration by speed and never repeats.
		added.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		added.lastRealTime = Time.realtimeSinceStartup;
		runner.tweens.Add(added);
		Host.Print("iTween " + method + " " + target.name + " over " + added.time + " s");
	}

	void Update()
	{
		foreach (Tween tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween))
				continue;
			if (!tween.started)
				Begin(tween);
			float now = Time.realtimeSinceStartup;
			tween.elapsed += Flag(tween.args, "ignoretimescale") ? now - tween.lastRealTime : Time.deltaTime;
			tween.lastRealTime = now;
			float percentage = tween.time > 0f ? Mathf.Clamp01(tween.elapsed / tween.time) : 1f;
			Apply(tween, percentage);
			if (percentage >= 1f && tweens.Remove(tween) && tween.args.Contains("oncomplete"))
			{
				GameObject target = tween.args.Contains("oncompletetarget") ? (GameObject)tween.args["oncompletetarget"] : gameObject;
				if (tween.args.Contains("oncompleteparams"))
					target.SendMessage((string)tween.args["oncomplete"], tween.args["oncompleteparams"]);
				else
					target.SendMessage((string)tween.args["oncomplete"]);
			}
		}
	}

	void Begin(Tween tween)
	{
		tween.started = true;
		Hashtable args = tween.args;
		bool local = Flag(args, "islocal");
		if (tween.method == "MoveTo")
			tween.from = local ? transform.localPosition : transform.position;
		else if (tween.method == "RotateTo")
			tween.from = local ? transform.localEulerAngles : transform.eulerAngles;
		else if (tween.method == "ScaleTo")
			tween.from = transform.localScale;
		else if (tween.method == "ValueTo")
			tween.from.x = Convert.ToSingle(args["from"]);
		tween.to = tween.from;
		string whole = tween.type == "move" ? "position" : tween.type == "rotate" ? "rotation" : tween.type;
		if (args.Contains(whole))
			tween.to = (Vector3)args[whole];
		if (args.Contains("amount"))
			tween.to = (Vector3)args["amount"];
		if (args.Contains("x"))
			tween.to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y"))
			tween.to.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z"))
			tween.to.z = Convert.ToSingle(args["z"]);
		if (args.Contains("to"))
			tween.to.x = Convert.ToSingle(args["to"]);
	}

	void Apply(Tween tween, float percentage)
	{
		Vector3 value = tween.from + (tween.to - tween.from) * percentage;
		bool local = Flag(tween.args, "islocal");
		if (tween.method == "MoveTo")
		{
			if (local)
				transform.localPosition = value;
			else
				transform.position = value;
		}
		else if (tween.method == "MoveBy")
		{
			transform.Translate(value - tween.done);
			tween.done = value;
		}
		else if (tween.method == "RotateTo")
		{
			value = new Vector3(Mathf.LerpAngle(tween.from.x, tween.to.x, percentage), Mathf.LerpAngle(tween.from.y, tween.to.y, percentage), Mathf.LerpAngle(tween.from.z, tween.to.z, percentage));
			if (local)
				transform.localEulerAngles = value;
			else
				transform.eulerAngles = value;
		}
		else if (tween.method == "ScaleTo")
			transform.localScale = value;
		else if (tween.method == "ShakePosition")
		{
			// Shakes by less each frame, then ends where it began.
			float left = 1f - percentage;
			Vector3 shake = new Vector3(UnityEngine.Random.Range(-tween.to.x * left, tween.to.x * left), UnityEngine.Random.Range(-tween.to.y * left, tween.to.y * left), UnityEngine.Random.Range(-tween.to.z * left, tween.to.z * left));
			transform.position += shake - tween.done;
			tween.done = shake;
		}
		else
		{
			GameObject target = tween.args.Contains("onupdatetarget") ? (GameObject)tween.args["onupdatetarget"] : gameObject;
			if (tween.args["from"] is int && tween.args["to"] is int)
				target.SendMessage((string)tween.args["onupdate"], (int)value.x);
			else
				target.SendMessage((string)tween.args["onupdate"], value.x);
		}
	}

	static bool Flag(Hashtable args, string name)
	{
		return args.Contains(name) && (bool)args[name];
	}
}
