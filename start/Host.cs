/*
 * The engine's part: builds the resident objects, scenes and prefabs from their classes (as the
 * engine would load them from scene and prefab files), runs the frame loop and the local server.
 * Each serialized component field gets a blank child carrying that component; list sizes, prefab
 * fields, extra scene objects, the blocks and components some fields need, and editor-wired buttons
 * come from layout.json.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
	static readonly Assembly GameAssembly = typeof(JALRERA.Manager.UIManager).Assembly;
	readonly JsonData _layout;
	readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
	public LocalServer Server { get; private set; }

	public Host(string layoutPath, string dataFolder)
	{
		_layout = JsonMapper.ToObject(File.ReadAllText(layoutPath));
		Server = new LocalServer(dataFolder);
		Environment.SetEnvironmentVariable("APP_DOMAIN", Server.Url);
		SceneManager.Builder = BuildScene;
		Resources.Loader = Load;
	}

	/// <summary>Creates the resident managers, then loads the first scene.</summary>
	public void Start()
	{
		foreach (JsonData name in _layout["resident"])
		{
			var go = Build(FindType((string)name), (string)name);
			Object.DontDestroyOnLoad(go);
		}
		SceneManager.LoadScene("Initalize");
		Frame.Step();
	}

	static Type FindType(string name)
	{
		return GameAssembly.GetTypes().Concat(typeof(LocalServer).Assembly.GetTypes())
			.FirstOrDefault(t => t.FullName == name || t.Name == name);
	}

	string Lookup(string section, string key)
	{
		return _layout[section].ContainsKey(key) ? (string)_layout[section][key] : null;
	}

	void BuildScene(string sceneName)
	{
		string mapped = Lookup("scenes", sceneName.Split('_')[0]) ?? sceneName + "Scene";
		var root = Build(FindType(mapped), sceneName);
		// the scene's other objects are built inside it, waking with it once all are filled
		root.SetActive(false);
		if (_layout["sceneObjects"].ContainsKey(sceneName.Split('_')[0]))
			foreach (JsonData extra in _layout["sceneObjects"][sceneName.Split('_')[0]])
				Build(FindType((string)extra), (string)extra, root.transform);
		root.SetActive(true);
		// the scene's buttons sit in its main canvas, which the scene disables while another is current
		var canvas = root.transform.Find("_mainCanvas") ?? root.transform;
		if (_layout["sceneButtons"].ContainsKey(sceneName))
			foreach (string name in _layout["sceneButtons"][sceneName].Keys)
			{
				var button = new GameObject(name).AddComponent<Button>();
				button.transform.SetParent(canvas, false);
				Wire(button, (string)_layout["sceneButtons"][sceneName][name]);
			}
	}

	Object Load(string path, Type type)
	{
		if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object)) return new Texture2D(1, 1);
		if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		if (type != typeof(GameObject)) return null;
		string name = path.Split('/').Last();
		return Prefab(Lookup("prefabs", name) ?? name);
	}

	GameObject Prefab(string className)
	{
		GameObject prefab;
		if (!_prefabs.TryGetValue(className, out prefab))
		{
			var type = FindType(className);
			if (type == null) return null;
			prefab = new GameObject(type.Name);
			prefab.AddComponent<RectTransform>();
			prefab.SetActive(false);
			prefab.isPrefab = true;
			Object.DontDestroyOnLoad(prefab);
			Fill(prefab.AddComponent(type), new List<Type>());
			_prefabs[className] = prefab;
		}
		return prefab;
	}

	/// <summary>An object carrying the class, its serialized fields filled; it wakes once filled.</summary>
	public GameObject Build(Type type, string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(false);
		if (type != null) Fill(go.AddComponent(type), new List<Type>());
		go.SetActive(true);
		return go;
	}

	void Fill(Component component, List<Type> path)
	{
		if (path.Count > 8) return;
		path = path.Concat(new[] { component.GetType() }).ToList();
		for (var t = component.GetType(); t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType)
		{
			foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
				if (field.GetValue(component) != null && !(field.GetValue(component) is IList)) continue;
				string key = t.Name + "." + field.Name;
				object value = Value(component, field.FieldType, field.Name, key, path);
				if (value != null) field.SetValue(component, value);
			}
		}
	}

	object Value(Component owner, Type type, string name, string key, List<Type> path)
	{
		string prefab = Lookup("prefabFields", key);
		if (prefab != null) return type == typeof(GameObject) ? Prefab(prefab) : Prefab(prefab).GetComponent(type);
		if (_layout["self"].ContainsKey(key)) return owner.transform;
		if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Sprite)) return Load(name, type);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || type.IsArray)
		{
			Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			int count = _layout["counts"].ContainsKey(key) ? (int)_layout["counts"][key] : 0;
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
			if (item.IsEnum && _layout["values"].ContainsKey(key))
				foreach (JsonData v in _layout["values"][key]) list.Add(Enum.Parse(item, (string)v));
			else
				for (int i = 0; i < count; i++) list.Add(Set(Value(owner, item, name + i, key + "[]", path), key + "[" + i + "]"));
			// toggles of one choice share a group, the first one on
			if (item == typeof(Toggle) && _layout["groups"].ContainsKey(key))
			{
				var group = new GameObject(name + "Group").AddComponent<ToggleGroup>();
				group.transform.SetParent(owner.transform, false);
				foreach (Toggle toggle in list) toggle.group = group;
				((Toggle)list[0]).isOn = true;
			}
			if (!type.IsArray) return list;
			var array = Array.CreateInstance(item, count);
			list.CopyTo(array, 0);
			return array;
		}
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			var child = new GameObject(name);
			child.AddComponent<RectTransform>();
			// views are laid out beside their owner, not inside it
			bool sibling = typeof(Utage.UguiView).IsAssignableFrom(type) && owner.transform.parent != null;
			var parent = sibling ? owner.transform.parent : owner.transform;
			// a field the code reaches through its parent sits in its own block
			string block = Lookup("blocks", key);
			if (block != null && parent.Find(block) == null) new GameObject(block).AddComponent<RectTransform>().SetParent(parent, false);
			child.transform.SetParent(block != null ? parent.Find(block) : parent, false);
			if (_layout["components"].ContainsKey(key))
				foreach (JsonData extra in _layout["components"][key]) Fill(child.AddComponent(FindType((string)extra)), path);
			if (type == typeof(GameObject)) return Set(child, key);
			if (typeof(Transform).IsAssignableFrom(type)) return Set(child.transform, key);
			if (type.IsAbstract) return null;
			var component = child.AddComponent(type);
			if (!path.Contains(type)) Fill(component, path);
			return Set(component, key);
		}
		return null;
	}

	/// <summary>The starting state the scene file gives an object: "active" for the object, else a member of the component.</summary>
	object Set(object value, string key)
	{
		if (value == null || !_layout["set"].ContainsKey(key)) return value;
		foreach (string member in _layout["set"][key].Keys)
		{
			bool on = (bool)_layout["set"][key][member];
			if (member == "active") (value as GameObject ?? ((Component)value).gameObject).SetActive(on);
			else if (value.GetType().GetProperty(member) != null) value.GetType().GetProperty(member).SetValue(value, on);
			else value.GetType().GetField(member).SetValue(value, on);
		}
		return value;
	}

	/// <summary>Wires the buttons the editor wires: object name to a method of a scene class.</summary>
	public void WireButtons()
	{
		foreach (var button in Object.FindObjectsOfType<Button>())
		{
			string wiring = Lookup("buttons", button.name);
			if (wiring == null || button.onClick.GetPersistentEventCount() > 0) continue;
			Wire(button, wiring);
		}
	}

	void Wire(Button button, string wiring)
	{
		var parts = wiring.Split(':');
		var type = FindType(parts[0]);
		Object target = null;
		for (var t = button.transform; t != null && target == null; t = t.parent) target = t.GetComponent(type);
		if (target == null) target = Object.FindObjectOfType(type);
		if (target == null) return;
		var method = target.GetType().GetMethod(parts[1]);
		button.onClick.AddPersistentListener(_ => method.Invoke(target, parts.Length > 2 ? new object[] { parts[2] } : new object[0]));
	}

	/// <summary>A press as a finger gives it: pointer down, held for the time (a long press by default), then up and the click.</summary>
	public bool Press(Button button, float seconds = 1f)
	{
		if (button == null || !button.IsActive() || !button.interactable) return false;
		var trigger = button.GetComponent<UniRx.Triggers.ObservableEventTrigger>();
		trigger?.Raise("PointerDown");
		Run(seconds);
		trigger?.Raise("PointerUp");
		return button.Tap();
	}

	/// <summary>Runs the frames of the given time, wiring new buttons and giving the network time to answer; a quit ends the frames.</summary>
	public void Run(float seconds)
	{
		for (float t = 0; t < seconds && !Application.QuitRequested; t += 1f / 30f)
		{
			Frame.Step();
			WireButtons();
			System.Threading.Thread.Sleep(1);
		}
	}
}
