/*
 * Runs the game from standard input: Main boots the scenes, steps one frame, then echoes each line
 * and hands it to Execute, printing an exception's message without ending the loop. Execute splits
 * the line on spaces and switches on the first word. Commands that leave the switch by break get
 * one Engine.Step of FRAME afterwards, so the game reacts before the next line is read; commands
 * that step themselves or only print return instead. Objects are looked up by name in
 * Engine.SceneObjects, and text arguments become values through Value or Convert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The start: boots the game, then reads commands, one a line, and runs frames between them.
public static class Host
{
	/// <summary>
	/// Seconds per step, 1/30, so 'wait 1' runs about 30 steps.
	/// </summary>
	public const float FRAME = 1f / 30f;

	public static void Main()
	{
		Scenes.Boot();
		Engine.Step(FRAME);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim() == "quit") break;
			Console.WriteLine("> " + line);
			try {
				Execute(line);
			} catch (Exception e) {
				// An error thrown inside a reflected call arrives wrapped in
				// TargetInvocationException, so the inner exception's message is printed instead.
				Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
		}
	}

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// rest keeps the spaces inside the arguments, so 'tap Play Button' looks for 'Play
		// Button', while words[] gives single tokens for positional arguments.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0]) {
			case "scene":
				Application.LoadLevel(rest);
				break;
			case "tap":
				Tap(rest);
				break;
			case "touch":
				Touch(iPhoneTouchPhase.Began, words[1], words[2]);
				Touch(iPhoneTouchPhase.Ended, words[1], words[2]);
				return;
			case "swipe":
				// Three steps: press at the first point, a single move to the second point, then
				// release there.
				Touch(iPhoneTouchPhase.Began, words[1], words[2]);
				Touch(iPhoneTouchPhase.Moved, words[3], words[4]);
				Touch(iPhoneTouchPhase.Ended, words[3], words[4]);
				return;
			case "wait":
				// Rounds up to whole frames: 0.05 runs two steps (0.05 left, then about 0.0167
				// left), and zero or less runs none.
				for (float left = Number(words[1]); left > 0; left -= FRAME) Engine.Step(FRAME);
				return;
			case "type":
				if (iPhoneKeyboard.current == null) throw new InvalidOperationException("no keyboard is open");
				iPhoneKeyboard.current.text = rest;
				iPhoneKeyboard.current.done = true;
				break;
			case "alert":
				if (EtceteraAndroidManager.alertButtonClickedEvent != null) EtceteraAndroidManager.alertButtonClickedEvent(rest);
				break;
			case "send":
				// 'send obj m a b' gives args {a, b}; with fewer than three words the length is
				// negative and creating the array throws.
				string[] args = new string[words.Length - 3];
				Array.Copy(words, 3, args, 0, args.Length);
				Send(FindObject(words[1]), words[2], args);
				break;
			case "move":
				FindObject(words[1]).transform.position = (Vector3)Convert(words[2], typeof(Vector3));
				break;
			case "pref":
				Pref(words[1], words[2]);
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> pair in PlayerPrefs.All) Console.WriteLine(pair.Key + " = " + pair.Value);
				return;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevelName);
				foreach (GameObject go in Engine.SceneObjects)
					if (go.transform.parent == null) Show(go, 1);
				return;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
		Engine.Step(FRAME);
	}

	/// <summary>
	/// Only an active object of that name that has a UIButton counts; a miss prints a message
	/// rather than throwing.
	/// </summary>
	static void Tap(string name)
	{
		foreach (GameObject go in Engine.SceneObjects) {
			UIButton button = go.GetComponent<UIButton>();
			if (go.name == name && go.activeInHierarchy && button != null) {
				UIManager.instance.Tap(button);
				return;
			}
		}
		Console.WriteLine("no button " + name);
	}

	static void Touch(iPhoneTouchPhase phase, string x, string y)
	{
		iPhoneTouch touch = new iPhoneTouch();
		touch.phase = phase;
		touch.position = new Vector2(Number(x), Number(y));
		// The touch is visible for exactly one step and is cleared afterwards, so each phase is
		// seen on one frame only.
		iPhoneInput.touches = new iPhoneTouch[] { touch };
		Engine.Step(FRAME);
		iPhoneInput.touches = new iPhoneTouch[0];
	}

	/// <summary>
	/// The first exact name match wins, whether active or not; no match throws, so the command ends
	/// before its step.
	/// </summary>
	static GameObject FindObject(string name)
	{
		foreach (GameObject go in Engine.SceneObjects)
			if (go.name == name) return go;
		throw new ArgumentException("no object " + name);
	}

	// One argument goes by SendMessage; more call the method with that many parameters.
	static void Send(GameObject go, string method, string[] args)
	{
		if (args.Length <= 1) {
			go.SendMessage(method, args.Length == 0 ? null : Value(args[0]));
			return;
		}
		// Children are searched, but only go's own scripts pass the check. The first one with a
		// public method of that name and parameter count is invoked, with each argument converted
		// to its parameter's type.
		foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour))) {
			MethodInfo m = c.GetType().GetMethod(method);
			if (c.gameObject != go || m == null || m.GetParameters().Length != args.Length) continue;
			object[] values = new object[args.Length];
			for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], m.GetParameters()[i].ParameterType);
			m.Invoke(c, values);
			return;
		}
		throw new ArgumentException("no method " + method + " with " + args.Length + " parameters on " + go.name);
	}

	static object Convert(string text, Type type)
	{
		if (type == typeof(Vector3)) {
			string[] xyz = text.Split(',');
			return new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static object Value(string text)
	{
		int i;
		float f;
		bool b;
		// Tried as int, then float, then bool: '3' gives 3, '3.5' gives 3.5f, 'False' gives false,
		// and anything else stays text.
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(text, out b)) return b;
		return text;
	}

	static void Pref(string key, string text)
	{
		object value = Value(text);
		// A bool has no PlayerPrefs setter, so 'true' is stored as the string.
		if (value is int) PlayerPrefs.SetInt(key, (int)value);
		else if (value is float) PlayerPrefs.SetFloat(key, (float)value);
		else PlayerPrefs.SetString(key, text);
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// Prints the object and its active, not hidden children with their texts and states; a
	// sprite renderer lists its shown sprites instead of its children.
	static void Show(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		string state = State(go);
		// A hidden button, toggle or text skips the object and its whole subtree.
		if (state == null) return;
		Console.WriteLine(new string(' ', depth * 2) + go.name + state);
		if (go.GetComponent<SpriteUI>() != null) return;
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}

	static string State(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
		SpriteText text = go.GetComponent<SpriteText>();
		if ((button != null && button.IsHidden()) || (toggle != null && toggle.IsHidden()) || (text != null && text.IsHidden())) return null;
		string state = "";
		if (button != null && button.color.a < 1) state += " alpha=" + button.color.a.ToString("0.00", CultureInfo.InvariantCulture);
		if (toggle != null) state += " [" + toggle.StateName + "]";
		if (text != null) state += " \"" + text.Text + "\"";
		if (go.guiText != null) state += " \"" + go.guiText.text.Replace("\n", " | ") + "\"";
		if (go.guiTexture != null && go.guiTexture.texture != null) state += " image=" + go.guiTexture.texture.name;
		Vector3 scale = go.transform.localScale;
		if (scale.x != 1 || scale.y != 1) state += " scale=" + scale;
		if (go.camera != null) state += go.camera.enabled ? " (camera on)" : " (camera off)";
		SpriteUI sprites = go.GetComponent<SpriteUI>();
		if (sprites != null) {
			state += " sprites shown:";
			for (int i = 0; i < sprites.sprites.Count; i++)
				if (!sprites.sprites[i].hidden) state += " " + i;
		}
		return state;
	}
}
