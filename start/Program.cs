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
	const string Help = "commands: screen | tap <name or path> | type <name> <text> | back | pause | resume | frames <n> | wait <seconds> | quit";

	public static void Main(string[] args)
	{
		string baseDir = AppContext.BaseDirectory;
		string data = FindUp(baseDir, "data");
		Debug.Output = line => Console.WriteLine("  log: " + line);
		var host = new Host(Path.Combine(baseDir, "layout.json"), data);
		host.Start();
		host.Run(3f);
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "screen": Screen(); break;
				case "tap": Console.WriteLine(Tap(line.Trim().Substring(4)) ? "tapped" : "no such active button or toggle"); host.Run(2f); break;
				case "type": Console.WriteLine(Type(words[1], words.Length > 2 ? words[2] : "") ? "typed" : "no such input field"); host.Run(0.5f); break;
				case "back": Input.Press(KeyCode.Escape); host.Run(1f); break;
				case "pause": Frame.Pause(true); host.Run(0.1f); break;
				case "resume": Frame.Pause(false); host.Run(0.1f); break;
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Frame.Step(); host.WireButtons(); break;
				case "wait": host.Run(float.Parse(words[1])); break;
				case "quit": Frame.Quit(); host.Server.Dispose(); return;
				default: Console.WriteLine(Help); break;
			}
		}
		Frame.Quit();
		host.Server.Dispose();
	}

	static string FindUp(string dir, string name)
	{
		for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, name, "database"))) return Path.Combine(d.FullName, name);
		return name;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static T Find<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name || PathOf(c.transform).EndsWith(name));
	}

	static void Screen()
	{
		var scenes = Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name);
		Console.WriteLine("scenes: " + string.Join(", ", scenes));
		foreach (var dialog in UnityEngine.Object.FindObjectsOfType<JALRERA.UI.Dialog>()) Console.WriteLine("dialog: " + PathOf(dialog.transform));
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
			Console.WriteLine("text   " + PathOf(text.transform) + ": " + text.text.Replace("\n", " "));
		foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable))
			Console.WriteLine("button " + PathOf(button.transform));
		foreach (var toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
			Console.WriteLine("toggle " + PathOf(toggle.transform) + (toggle.isOn ? " [on]" : " [off]"));
		foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
			Console.WriteLine("input  " + PathOf(field.transform) + ": " + field.text);
	}

	static bool Tap(string name)
	{
		var button = Find<Button>(name);
		if (button != null) return button.Tap();
		var toggle = Find<Toggle>(name);
		return toggle != null && toggle.Tap();
	}

	static bool Type(string name, string text)
	{
		var field = Find<InputField>(name);
		if (field == null) return false;
		field.text = text;
		return true;
	}
}
