// Stand-in for the iTween plug-in: MoveTo, ScaleTo and FadeTo move x, y or alpha from where they are
// when the delay is over to the target over "time", eased; the engine's loop steps them each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeOutQuint, easeOutBack }

	internal static List<iTween> running = new List<iTween>();

	GameObject target;
	string kind;
	Hashtable args;
	float start, time;
	EaseType ease;
	Dictionary<string, float> from;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) { hash[args[i]] = args[i + 1]; }
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }

	public static void FadeTo(GameObject target, Hashtable args) { Add(target, "fade", args); }

	static void Add(GameObject target, string kind, Hashtable args)
	{
		object ease = args["easetype"];
		running.Add(new iTween {
			target = target, kind = kind, args = args,
			start = Engine.time + Convert.ToSingle(args["delay"] ?? 0), time = Convert.ToSingle(args["time"]),
			ease = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease) : (EaseType)ease
		});
	}

	// Moves the values to where they are at this time; true once the tween is over.
	internal bool Step(float now)
	{
		if (now < start) { return false; }
		float t = time > 0 ? Math.Min(1, (now - start) / time) : 1;
		float s = 1.70158f, u = t - 1;
		float eased = ease == EaseType.easeOutBack ? u * u * ((s + 1) * u + s) + 1 : u * u * u * u * u + 1;
		if (from == null)
		{
			from = new Dictionary<string, float>();
			foreach (string key in new[] { "x", "y", "alpha" }) { if (args.ContainsKey(key)) { from[key] = Get(key); } }
		}
		foreach (KeyValuePair<string, float> value in from) { Set(value.Key, value.Value + (Convert.ToSingle(args[value.Key]) - value.Value) * eased); }
		return t >= 1;
	}

	float Get(string key)
	{
		if (kind == "fade") { return target.GetComponent<GUITexture>().color.a; }
		Vector3 vector = kind == "move" ? target.transform.position : target.transform.localScale;
		return key == "x" ? vector.x : vector.y;
	}

	void Set(string key, float value)
	{
		if (kind == "fade")
		{
			GUITexture texture = target.GetComponent<GUITexture>();
			texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, value);
			return;
		}
		Vector3 vector = kind == "move" ? target.transform.position : target.transform.localScale;
		if (key == "x") { vector.x = value; } else { vector.y = value; }
		if (kind == "move") { target.transform.position = vector; } else { target.transform.localScale = vector; }
	}
}
