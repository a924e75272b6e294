// Stand-in for the Unity engine (UnityEngine.SceneManagement): a scene is built by the host's
// builder (a hook) instead of being read from a scene file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>The host's builder: creates the root objects of the named scene.</summary>
		public static Action<string> Builder;
		internal static Scene creating = new Scene { name = "" };
		internal static readonly List<string> loaded = new List<string>();
		static readonly Queue<Action> pending = new Queue<Action>();
		static Scene active = new Scene { name = "" };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetActiveScene() { return active; }
		public static Scene GetSceneAt(int i) { return new Scene { name = loaded[i] }; }
		public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? new Scene { name = name } : new Scene(); }
		public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; active = scene; creating = scene; return true; }

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending.Enqueue(() => Load(name, mode, op));
		}
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending.Enqueue(() => Load(name, mode, op));
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			// Unity does not unload the last loaded scene, but this stub unloads any name, loaded
			// or not, and still completes the returned operation.
			pending.Enqueue(() => { Unload(name); op.Complete(); });
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

		/// <summary>Runs the loads asked for during the frame, as the engine does between frames.</summary>
		internal static void Process()
		{
			while (pending.Count > 0) pending.Dequeue()();
		}

		/// <summary>
		/// Any name loads here, with Builder creating its objects; Unity instead logs an error for
		/// a scene that is not in the build.
		/// </summary>
		static void Load(string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var s in loaded.ToArray()) Unload(s);
			var scene = new Scene { name = name };
			loaded.Add(name);
			var before = creating;
			creating = scene;
			Builder?.Invoke(name);
			creating = mode == LoadSceneMode.Single ? scene : before;
			if (mode == LoadSceneMode.Single || !active.IsValid() || active.name == "") active = scene;
			op.Complete();
			sceneLoaded?.Invoke(scene, mode);
		}

		static void Unload(string name)
		{
			foreach (var go in GameObject.All.Where(g => g.transform.parent == null && g.scene.name == name).ToArray()) go.DestroyNow();
			loaded.Remove(name);
			if (active.name == name) active = loaded.Count > 0 ? new Scene { name = loaded[0] } : new Scene { name = "" };
			creating = active;
			sceneUnloaded?.Invoke(new Scene { name = name });
		}
	}
}
