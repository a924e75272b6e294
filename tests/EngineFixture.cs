using System;
using System.IO;

namespace JALRERA.Tests
{
	/// <summary>The game started once as the start program starts it, on a fresh data folder.</summary>
	public class EngineFixture : IDisposable
	{
		public readonly Host Host;
		public readonly string FirstDataPath;

		public EngineFixture()
		{
			Debug.Output = null;
			FirstDataPath = NewDataPath();
			Host = new Host(Find("start/layout.json"), Find("data"));
			Host.Start();
			RunUntil(() => Active<Button>("_btnStart") != null, 30f);
		}

		/// <summary>A new player on a fresh data folder, with no dialog or panel left open.</summary>
		public static void NewPlayer()
		{
			foreach (var dialog in UnityEngine.Object.FindObjectsOfType<JALRERA.UI.Dialog>()) JALRERA.Manager.UIManager.DismissDialog(dialog);
			foreach (var panel in JALRERA.Manager.UIManager.DefaultCanvas.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToList())
				UnityEngine.Object.Destroy(panel.gameObject);
			NewDataPath();
			JALRERA.Manager.DataManager.LoadSaveData();
		}

		/// <summary>A new player past the tutorial (and the talk menu's and slot's, unless asked) and today's bonuses, at Home.</summary>
		public void CompletedPlayerAtHome(bool subTutorials = true)
		{
			NewPlayer();
			var save = JALRERA.Manager.DataManager.SaveData;
			save.ChangeName("Taro");
			save.TutorialIndex = JALRERA.Manager.TutorialIndex.Complete;
			if (subTutorials) save.TutorialSubIndex = JALRERA.Manager.TutorialSubIndex.Complete;
			save.LastLoginDate = save.LastDailyBonusDate = DateTime.Today.ToShortDateString();
			JALRERA.Hostesses.Characters.GetKajita().Get();
			JALRERA.Manager.UIManager.LoadScene("Home", false, 0f);
			RunUntil(() => Scenes().SequenceEqual(new[] { "Home" }) && Active<Button>("menuCast") != null, 10f);
			Run(2f);
		}

		public static string NewDataPath()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.Reload();
			return Application.persistentDataPath;
		}

		static string Find(string relative)
		{
			for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, relative)) || Directory.Exists(Path.Combine(d.FullName, relative))) return Path.Combine(d.FullName, relative);
			throw new FileNotFoundException(relative);
		}

		public void Run(float seconds) { Host.Run(seconds); }

		/// <summary>Runs frames until done, for at most the game time, giving the network real time; then one more frame, so what appeared has started, as before the engine's next input.</summary>
		public void RunUntil(Func<bool> done, float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (float t = 0; !done() && (t < seconds || clock.Elapsed.TotalSeconds < 20); t += 0.1f)
			{
				Run(0.1f);
				if (t >= seconds) System.Threading.Thread.Sleep(20);
			}
			Run(0.04f);
		}

		public static T Active<T>(string name) where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
		}

		/// <summary>The named component of the list row whose name text starts with text.</summary>
		public static T InRow<T>(string name, string text) where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name
				&& c.transform.parent.GetComponentsInChildren<Text>().Any(t => t.name == "_txtName" && t.text.StartsWith(text)));
		}

		public void Tap(string name)
		{
			Assert.True(Active<Button>(name)?.Tap(), "button " + name);
			Run(2f);
		}

		public void Type(string name, string text)
		{
			Active<InputField>(name).text = text;
			Run(0.5f);
		}

		public static string[] Scenes()
		{
			return Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name).ToArray();
		}

		public void Dispose() { Host.Server.Dispose(); }
	}

	[CollectionDefinition("engine")]
	public class EngineCollection : ICollectionFixture<EngineFixture> { }
}
