/*
 * Base classes of the master data and the save data: each is one JSON document (LitJson) kept
 * under Application.persistentDataPath, so a later start reads what an earlier one stored.
 */
using System.IO;
using UnityEngine;

namespace JALRERA.Utility
{
	public class MasterDataBase
	{
		public string Version;

		static string FilePath { get { return Application.persistentDataPath + "/MasterData.json"; } }

		public static bool IsExist() { return File.Exists(FilePath); }

		public virtual void Load() { }

		/// <summary>The stored JSON text, or null when nothing is stored.</summary>
		protected string Loading() { return IsExist() ? File.ReadAllText(FilePath) : null; }

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonMapper.ToJson(this));
		}
	}

	public class SaveDataBase
	{
		bool _isLoaded;

		static string FilePath { get { return Application.persistentDataPath + "/SaveData.json"; } }

		public static bool IsExist() { return File.Exists(FilePath); }

		public bool IsLoaded() { return _isLoaded; }

		/// <summary>Fills this instance's public properties from the stored JSON.</summary>
		public void Load()
		{
			var loaded = JsonMapper.ToObject(File.ReadAllText(FilePath), GetType());
			foreach (var property in GetType().GetProperties())
			{
				if (property.CanWrite && property.CanRead) property.SetValue(this, property.GetValue(loaded));
			}
			_isLoaded = true;
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonMapper.ToJson(this));
		}
	}
}
