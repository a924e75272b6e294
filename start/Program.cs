/*
 * Starts the game from its first scene and reads typed commands from standard input.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: screen | tap <name or path>[#n] | press <name or path>[#n] (long press) | type <name> <text> | back | pause | resume | frames <n> | wait <seconds> | quit";

	public static void Main(string[] args)
	{
		string baseDir = AppContext.BaseDirectory;
		string data = FindUp(baseDir, "data");
		Debug.Output = line => Console.WriteLine("  log: " + line);
		var host = new Host(Path.Combine(baseDir, "layout.json"), data);
		host.Start();
		// The first scenes get three seconds of frames to load and wire their buttons before any
		// command is read.
		host.Run(3f);
		Console.WriteLine(Help);
		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// There are at most three words, so the text of "type" keeps its spaces: "type Name
			// hello world" gives "type", "Name" and "hello world".
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "screen": Screen(); break;
				// The rest of the trimmed line after "tap " is the name, spaces and all, and two
				// seconds of frames let the tap's effects play out.
				case "tap": Console.WriteLine(Tap(host, line.Trim().Substring(4)) ? "tapped" : "no such active button or toggle"); host.Run(2f); break;
				case "press": Console.WriteLine(host.Press(Find<Button>(line.Trim().Substring(6))) ? "pressed" : "no such active button"); host.Run(2f); break;
				case "type": Console.WriteLine(Type(words[1], words.Length > 2 ? words[2] : "") ? "typed" : "no such input field"); host.Run(0.5f); break;
				case "back": Input.Press(KeyCode.Escape); host.Run(1f); break;
				case "pause": Frame.Pause(true); host.Run(0.1f); break;
				case "resume": Frame.Pause(false); host.Run(0.1f); break;
				// Frames are stepped exactly n times, with no sleep, and buttons are wired only
				// once at the end.
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Frame.Step(); host.WireButtons(); break;
				case "wait": host.Run(float.Parse(words[1])); break;
				case "quit": Frame.Quit(); host.Server.Dispose(); return;
				default: Console.WriteLine(Help); break;
			}
		}
		// End of input shuts down the same way "quit" does.
		Frame.Quit();
		host.Server.Dispose();
	}

	static string FindUp(string dir, string name)
	{
		// The search walks up from the program folder to the first ancestor holding name/database.
		// If none does, the bare relative name is returned.
		for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, name, "database"))) return Path.Combine(d.FullName, name);
		return name;
	}

	/// <summary>
	/// An object named OK under Panel under Canvas gives "Canvas/Panel/OK".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// <summary>The engine gives no taps to what lies under a disabled canvas.</summary>
	static bool Shown(Component c)
	{
		// One disabled Canvas on any ancestor is enough to hide the component.
		for (var t = c.transform; t != null; t = t.parent)
			if (t.GetComponent<Canvas>()?.enabled == false) return false;
		return true;
	}

	/// <summary>The n-th (from 1, after '#') active component whose path ends in the given whole segments.</summary>
	static T Find<T>(string name) where T : Component
	{
		// The check hash > 0 keeps a leading '#' as part of the name. "Dialog/OK#2" searches
		// "Dialog/OK" and takes the second match.
		int hash = name.LastIndexOf('#'), n = 1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
		// Prefixing "/" makes only whole segments match, so "OK" finds ".../OK" but not
		// ".../BtnOK".
		return UnityEngine.Object.FindObjectsOfType<T>().Where(Shown).Where(c => ("/" + PathOf(c.transform)).EndsWith("/" + name)).ElementAtOrDefault(n - 1);
	}

	/// <summary>Paths, with #n where several objects share one.</summary>
	static string[] Paths<T>(System.Collections.Generic.IEnumerable<T> components) where T : Component
	{
		var paths = components.Select(c => PathOf(c.transform)).ToArray();
		// A path held by three objects becomes "A#1", "A#2" and "A#3" in FindObjectsOfType order,
		// and a unique path is left bare.
		return paths.Select((p, i) => paths.Count(q => q == p) > 1 ? p + "#" + paths.Take(i + 1).Count(q => q == p) : p).ToArray();
	}

	static void Screen()
	{
		var scenes = Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name);
		Console.WriteLine("scenes: " + string.Join(", ", scenes));
		foreach (var dialog in UnityEngine.Object.FindObjectsOfType<JALRERA.UI.Dialog>()) Console.WriteLine("dialog: " + PathOf(dialog.transform));
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
			Console.WriteLine("text   " + PathOf(text.transform) + ": " + text.text.Replace("\n", " "));
		// Non-interactable buttons are numbered too, so the #n printed for a path is the #n that
		// Find resolves for it.
		var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(Shown).ToArray();
		var buttonPaths = Paths(buttons);
		for (int i = 0; i < buttons.Length; i++)
			if (buttons[i].interactable) Console.WriteLine("button " + buttonPaths[i]);
		var toggles = UnityEngine.Object.FindObjectsOfType<Toggle>().Where(Shown).ToArray();
		var togglePaths = Paths(toggles);
		for (int i = 0; i < toggles.Length; i++)
			Console.WriteLine("toggle " + togglePaths[i] + (toggles[i].isOn ? " [on]" : " [off]"));
		foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>().Where(Shown))
			Console.WriteLine("input  " + PathOf(field.transform) + ": " + field.text);
	}

	static bool Tap(Host host, string name)
	{
		var button = Find<Button>(name);
		// A tap holds the button down for a single frame instead of the long default press.
		if (button != null) return host.Press(button, 1f / 30f);
		var toggle = Find<Toggle>(name);
		return toggle != null && toggle.Tap();
	}

	static bool Type(string name, string text)
	{
		var field = Find<InputField>(name);
		if (field == null) return false;
		// The text is set directly, without going through keystrokes.
		field.text = text;
		return true;
	}
}
