// Stand-in for the Unity engine (UnityEngine): Application, Debug, PlayerPrefs (kept in a file),
// Input (fed by the start program), Screen, Resources (loaded through a hook the host sets), WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's runtime services for a host without the engine. Preferences are kept in a
	/// file under the persistent-data folder, key presses arrive through Press and are cleared by
	/// EndFrame, assets come from the host's Resources.Loader, and WWW downloads run on a
	/// background task that callers poll through isDone. Most graphics, audio and animation types
	/// only record the values set on them.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Japanese, English, Unknown }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Application
	{
		static string _path;
		/// <summary>Folder for saved data: UNITY_PERSISTENT_DATA_PATH, else ./userdata.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (_path == null) _path = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "userdata");
				Directory.CreateDirectory(_path);
				return _path;
			}
			set { _path = value; }
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		/// <summary>
		/// Fixed at Android, with isEditor false, whatever machine runs this, while Unity reports
		/// the real platform.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static bool isPlaying = true;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version = "1.0.0";
		public static string identifier = "jp.jalrera.hostesses";
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = 30;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested { get; private set; }
		/// <summary>
		/// Only records and logs the URL, whereas Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only raises QuitRequested and leaves stopping to the host, whereas Unity's player shuts
		/// down.
		/// </summary>
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		public static bool isDebugBuild = false;
		/// <summary>Where log lines go; null keeps them quiet.</summary>
		public static Action<string> Output = Console.Error.WriteLine;
		public static void Log(object message) { Output?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
		public static void Assert(bool condition, string message = null) { if (!condition) LogError("Assertion failed " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('\t');
							if (i > 0) data[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return data;
			}
		}
		/// <summary>Forgets what is held in memory so the file is read again.</summary>
		public static void Reload() { data = null; }
		public static void Save() { File.WriteAllLines(FilePath, Data.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value))); }
		public static int GetInt(string key, int def = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : def; }
		/// <summary>
		/// Each setter rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); Save(); }
		public static float GetFloat(string key, float def = 0) { return Data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : def; }
		public static void SetFloat(string key, float value) { Data[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key, string def = "") { return Data.TryGetValue(key, out var v) ? v : def; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public enum KeyCode { None, Escape, Return, Space, Backspace }

	public static class Input
	{
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		/// <summary>Presses and releases a key; GetKeyUp answers true for the next frame.</summary>
		public static void Press(KeyCode key) { up.Add(key); }
		internal static void EndFrame() { up.Clear(); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Down and up read the same set, so one Press counts as both pressed and released in a
		/// single frame. GetKey and the mouse never report input here.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetMouseButtonDown(int b) { return false; }
		public static bool GetMouseButtonUp(int b) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size rather than the real display, unlike Unity.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static float dpi = 320;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Resources
	{
		/// <summary>The host's loader: path and type to an asset, or null.</summary>
		public static Func<string, Type, Object> Loader;
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) { return Loader == null ? null : Loader(path, type); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		/// <summary>
		/// Gives at most the one asset the loader returns for the path itself, while Unity returns
		/// every matching asset under a folder path.
		/// </summary>
		public static Object[] LoadAll(string path, Type type)
		{
			var one = Load(path, type);
			return one == null ? new Object[0] : new[] { one };
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// Loads at once and is already complete on return, unlike Unity, which can finish over
		/// later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { asset = Load(path, type) };
			r.Complete();
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
		public static void UnloadAsset(Object o) { }
	}

	/// <summary>A download over http(s) or file: done in the background, polled through isDone.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 with nothing in between, while Unity reports partial progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public int size { get { return bytesDownloaded; } }
		public int bytesDownloaded { get { return bytes == null ? 0 : bytes.Length; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
					var resp = postData == null ? await client.GetAsync(url) : await client.PostAsync(url, new ByteArrayContent(postData));
					bytes = await resp.Content.ReadAsByteArrayAsync();
					foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; bytes = new byte[0]; }
			});
		}
		/// <summary>Blocks until the download ends (the host's frame loop polls instead).</summary>
		public void Wait() { task.Wait(); }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }
		/// <summary>
		/// Always null here, whereas Unity builds a bundle from the downloaded bytes.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	public class AssetBundle : Object
	{
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public bool Contains(string name) { return false; }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { var r = new AssetBundleRequest(); r.Complete(); return r; }
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { var r = new AssetBundleRequest(); r.Complete(); return r; }
		public void Unload(bool all) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset;
		public Object[] allAssets = new Object[0];
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return System.Environment.MachineName; } }
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default" };
		/// <summary>
		/// Adds an unknown name as a new layer and returns its index, where Unity returns -1 for a
		/// layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	/// <summary>No drawing: the renderer only keeps its material.</summary>
	public class Renderer : Component { public Material material = new Material(); }
	public class ParticleSystem : Component { }

	/// <summary>Blank placeholder: no pixels are kept.</summary>
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Decodes nothing and keeps the old size, only reporting whether any bytes were given,
		/// while Unity decodes PNG or JPG data and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public void SetPixel(int x, int y, Color c) { }
	}
	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	/// <summary>Blank placeholder sprite.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}

	public class Material : Object { public Color color = Color.white; public Shader shader = new Shader(); }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Font : Object { }
	public class AudioClip : Object { public float length; }
	public class TextAsset : Object
	{
		public string text { get; set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
	}
	public class RuntimeAnimatorController : Object { }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns any Camera found by FindObjectOfType, whereas Unity's main is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public Color backgroundColor;
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public float depth;
	}

	public class Animator : Behaviour
	{
		public readonly List<string> Played = new List<string>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		float _stateUntil;
		/// <summary>A trigger enters the state of its name, which plays for two seconds before the machine returns to Normal.</summary>
		public void SetTrigger(string name)
		{
			Played.Add(name);
			Enter("Base Layer." + name);
			if (_stateUntil <= Time.time) Frame.EndOfFrame += ReturnToNormal;
			_stateUntil = Time.time + 2f;
		}
		void ReturnToNormal()
		{
			if (Time.time < _stateUntil) return;
			Frame.EndOfFrame -= ReturnToNormal;
			Enter("Base Layer.Normal");
		}
		void Enter(string state) { foreach (var b in behaviours.ToArray()) b.OnStateEnter(this, new AnimatorStateInfo { fullPath = state }, 0); }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void Play(string stateName) { Played.Add(stateName); }
		public void Play(string stateName, int layer, float normalizedTime = 0) { Played.Add(stateName); }
		public void Rebind() { }
		readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		/// <summary>The behaviour the controller's state machine would hold, created on first ask.</summary>
		public T GetBehaviour<T>() where T : StateMachineBehaviour, new()
		{
			var behaviour = behaviours.OfType<T>().FirstOrDefault();
			if (behaviour == null) { behaviour = new T(); behaviours.Add(behaviour); }
			return behaviour;
		}
	}

	public struct AnimatorStateInfo
	{
		public string fullPath;
		public bool IsName(string name) { return fullPath == name; }
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;
		public float volume = 1f;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public float planeDistance = 100;
		public string sortingLayerName = "Default";
		public static void ForceUpdateCanvases() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
}
