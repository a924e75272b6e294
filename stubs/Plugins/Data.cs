// Stand-ins for data plug-ins: AssetBundles (no bundle server here, so AssetBundleManager has no
// instance and callers fall back to Resources) and MiniJSON (parses and writes JSON through
// System.Text.Json).
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace AssetBundles
{
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
	}

	public class AssetBundleManager : MonoBehaviour
	{
		public static AssetBundleManager Instance { get { return null; } }
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			error = "No asset bundle server: " + assetBundleName;
			return null;
		}
	}
}

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// A null string throws ArgumentNullException here, as only JsonException is caught;
		/// MiniJSON returns null for it.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (var document = JsonDocument.Parse(json)) return Convert(document.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var map = new Dictionary<string, object>();
					foreach (var property in element.EnumerateObject()) map[property.Name] = Convert(property.Value);
					return map;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in element.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: long integer; return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object value) { return JsonSerializer.Serialize(value); }
	}
}
