// The start: does Unity's part and no more. It fills the scene table with each scene's objects, loads the
// first scene, and runs the frame loop, reading between frames the commands that stand for what a player does.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>The scenes: each places its objects from the game's prefab data under Resources/Scenes.</summary>
	static readonly string[] SceneTable = { "Preloader", "GT_Loader" };

	/// <summary>The scene's test game mode (the inspector's useTestGameMode and testGameMode), from the start argument.</summary>
	static GT_GameModeController.GameModes s_testGameMode;

	static void Main(string[] args)
	{
		Boot("Preloader", args.Length > 0 ? Enum.Parse<GT_GameModeController.GameModes>(args[0]) : GT_GameModeController.GameModes.None);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Execute(line);
	}

	/// <summary>Fills the scene table and loads the first scene.</summary>
	public static void Boot(string firstScene, GT_GameModeController.GameModes testGameMode = GT_GameModeController.GameModes.None)
	{
		s_testGameMode = testGameMode;
		foreach (string scene in SceneTable)
			Simulation.Scenes[scene] = () =>
			{
				Simulation.PlaceScene("Scenes/" + scene);
				GT_GameModeController modes = UnityEngine.Object.FindObjectOfType<GT_GameModeController>();
				if (modes != null && s_testGameMode != GT_GameModeController.GameModes.None)
				{
					modes.useTestGameMode = true;
					modes.testGameMode = s_testGameMode;
				}
			};
		Application.LoadLevel(firstScene);
	}

	/// <summary>Carries out one command line: wait, frame, key, tap, swipe, send, click, type, list.</summary>
	public static void Execute(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try { Command(w); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A send argument as a control passes it: a whole number as int, one with a decimal point as float, true/false as bool, else text.</summary>
	static object Argument(string s) => int.TryParse(s, out int i) ? i : s.Contains('.') && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : bool.TryParse(s, out bool b) ? b : (object)s;

	/// <summary>Types text into an input field as a player's keyboard does: its text becomes the text, then the edit ends.</summary>
	static void Type(UnityEngine.UI.InputField field, string text)
	{
		field.text = text;
		field.onEndEdit.Invoke(field.text);
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait": Simulation.Run(F(w[1])); break;
			case "frame": for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--) Simulation.Frame(); break;
			case "key": Input.PressKey(w[1]); Simulation.Frame(); Simulation.Frame(); break;
			case "tap": Input.Tap(new Vector2(F(w[1]), F(w[2]))); Simulation.Frame(); break;
			case "swipe":
				float secs = w.Length > 5 ? F(w[5]) : 0.2f;
				Input.Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), secs);
				Simulation.Run(secs + 0.1f);
				break;
			case "send":
			case "click":
			case "type":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) Console.WriteLine("no object " + w[1]);
				else if (w[0] == "click") target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
				else if (w[0] == "type") Type(target.GetComponent<UnityEngine.UI.InputField>(), string.Join(" ", w.Skip(2)));
				else if (w.Length > 3) target.SendMessage(w[2], Argument(w[3]));
				else target.SendMessage(w[2]);
				Simulation.Frame();
				break;
			case "list": List(); break;
			default: Console.WriteLine("? " + string.Join(" ", w)); break;
		}
	}

	/// <summary>Prints the active objects, with the text of their UI labels.</summary>
	static void List()
	{
		Console.WriteLine("level " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			string texts = string.Join(" | ", go.GetComponents<Component>().Select(TextOf).Where(t => !string.IsNullOrEmpty(t)));
			Console.WriteLine("  " + Path(go.transform) + (texts.Length > 0 ? "  \"" + texts + "\"" : ""));
		}
	}

	static string TextOf(Component c) => c is UnityEngine.UI.Text t ? t.text : c is TMPro.TMP_Text m ? m.text : c is UILabel l ? l.text : null;

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
