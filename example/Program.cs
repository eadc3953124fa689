// The host's part: runs one scene on the stand-in engine.
// dotnet run --project example -- SCENE [NAME=VALUE ...] [ACTION ...]
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Assembly game = typeof(gameConfigs).Assembly;
		// Arguments after the scene that contain '=' are settings, applied before the scene loads
		// so its scripts see them in Start. The value is split at the first '=' only, so "Msg=a=b"
		// sets Msg to "a=b".
		foreach (string setting in args.Skip(1).Where(a => a.Contains('=')))
		{
			string name = setting.Substring(0, setting.IndexOf('=')), value = setting.Substring(name.Length + 1);
			// A dotted name whose first part is a type in the game's assembly sets that type's
			// public static field, converted with invariant culture. Any other name goes to
			// PlayerPrefs.
			Type owner = name.Contains('.') ? game.GetType(name.Split('.')[0]) : null;
			int whole;
			float number;
			// An int is tried first, then a float only if the value has a '.', so "3" is stored as
			// an int, "2.5" as a float and "1e3" as a string.
			if (owner != null) { FieldInfo field = owner.GetField(name.Split('.')[1]); field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture)); }
			else if (int.TryParse(value, out whole)) { PlayerPrefs.SetInt(name, whole); }
			else if (value.Contains('.') && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) { PlayerPrefs.SetFloat(name, number); }
			else { PlayerPrefs.SetString(name, value); }
		}
		// A persistent gameConfigs object, made as the tests' Open makes it, so Engine.Load keeps
		// it.
		GameObject configs = new GameObject("gameConfigs");
		configs.AddComponent<gameConfigs>();
		MonoBehaviour.DontDestroyOnLoad(configs);
		Engine.Load(args[0]);
		Engine.Frame();
		// Actions run in the given order after one first frame. Examples: "wait:1.5" runs 75
		// frames, "click:NAME" clicks that object, "key:Escape" presses that key, "enter:TAG"
		// fires the trigger with that tag.
		foreach (string action in args.Skip(1).Where(a => !a.Contains('=')))
		{
			string what = action.Substring(action.IndexOf(':') + 1);
			if (action.StartsWith("wait:")) { Engine.Run(float.Parse(what, CultureInfo.InvariantCulture)); }
			else if (action.StartsWith("click:")) { Engine.Click(what); }
			else if (action.StartsWith("key:")) { Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), what)); }
			else if (action.StartsWith("enter:")) { Engine.Enter(what); }
			else { throw new ArgumentException("unknown action " + action); }
		}
		// Prints the end state: every object left, the static fields, the prefs, the opened links
		// and the ads.
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (GameObject o in Engine.objects)
		{
			GUITexture texture = o.GetComponent<GUITexture>();
			GUIText text = o.GetComponent<GUIText>();
			Console.WriteLine("object " + o.name + (o.activeInHierarchy ? " active" : " hidden") + " at " + o.transform.position
				+ (texture != null ? " alpha " + texture.color.a : "") + (text != null ? " text \"" + text.text + "\"" : ""));
		}
		// Covers every public static field of every type in gameConfigs' assembly.
		foreach (Type type in game.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static)) { Console.WriteLine(type.Name + "." + field.Name + " = " + Show(field.GetValue(null))); }
		}
		foreach (var pref in PlayerPrefs.values) { Console.WriteLine("pref " + pref.Key + " = " + pref.Value); }
		foreach (string url in Application.openedURLs) { Console.WriteLine("opened " + url); }
		foreach (string ad in Ads.shown) { Console.WriteLine("ad " + ad); }
	}

	static string Show(object value)
	{
		// Lists and arrays print as "[a, b]". A string, though enumerable, prints as itself, and
		// null prints as an empty string.
		return value is IEnumerable && !(value is string) ? "[" + string.Join(", ", ((IEnumerable)value).Cast<object>()) + "]" : "" + value;
	}
}
