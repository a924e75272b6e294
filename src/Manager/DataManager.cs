/*
 * Holds the player save data and the master data on the singleton instance. Save data is loaded
 * from local storage and written back when the app pauses or quits. Master data is loaded locally,
 * then compared with the server's version string; if they differ or nothing is stored, each
 * model's JSON is downloaded one at a time under a progress dialog, with a retry dialog on
 * failure, and deployed into the master data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using System;

namespace JALRERA.Manager
{
	public class DataManager : SingletonMonoBehaviour<DataManager>
	{
		private Hostesses.SaveData _saveData;
		private Hostesses.MasterData _masterData;
		/// <summary>
		/// Maps model name to downloaded JSON text; filled by GetWWW and passed whole to
		/// DeploymentJsonData.
		/// </summary>
		private Dictionary<string, string> _downloadData = new Dictionary<string, string>();

		static string MasterURL = Utility.AppData.URL_APP_DOMAIN + "/database";
		static string VersionURL = MasterURL + "/Version.txt";

		public static void PreLoad()
		{
			// Does nothing until the singleton exists; master data is always replaced, but save
			// data only when it is absent or not yet loaded.
			if( instance != null){
				instance._masterData = new Hostesses.MasterData();
				if(Utility.MasterDataBase.IsExist())
				{
					MasterData.Load();
				}
				if(SaveData != null)
				{
					if(!SaveData.IsLoaded())
					{
						if(Utility.SaveDataBase.IsExist())
						{
							SaveData.Load();
						}
						else
						{
							instance._saveData = new Hostesses.SaveData();
						}
					}
				}
				else
				{
					instance._saveData = new Hostesses.SaveData();
					if(Utility.SaveDataBase.IsExist())
					{
						SaveData.Load();
					}
				}
			}
		}

		#region SaveData
		public static Hostesses.SaveData SaveData{ get { return instance._saveData; } }
		/// <summary>
		/// Always discards the in-memory save data, then reloads from storage if any exists;
		/// onComplete runs synchronously.
		/// </summary>
		public static void LoadSaveData(Action onComplete = null)
		{
			instance._saveData = new Hostesses.SaveData();
			if(Utility.SaveDataBase.IsExist())
			{
				SaveData.Load();
			}
			if(onComplete != null) onComplete();
		}
		#endregion

		#region
		public static Hostesses.MasterData MasterData{ get { return instance._masterData; } }
		#endregion

		#region MasterData
		private static void GetWWW(List<string> downloads, List<string> errors)
		{
			// Only the last name in the list is fetched; the list shrinks as each download
			// finishes or fails.
			var model = downloads.Last();
			// The current short date in the query string makes the URL change once per day.
			var url = string.Format("{0}/{1}.json?{2}", MasterURL, model, DateTime.Now.ToShortDateString());
			ObservableWWW.GetWWW(url).
				DistinctUntilChanged( a => a.size).
					Subscribe( (www) => 
							{
								if(www.isDone)
								{
									Debug.LogFormat("www[{0}]: {1}", model, www.size);
									instance._downloadData[model] = www.text;
									downloads.Remove(model);
								}
							},
							(Exception error) => 
							{
								Debug.LogFormat("error[{1}]: {0}", error.ToString(), model);
								errors.Add(model);
								downloads.Remove(model);
							});
		}

		/// <summary>
		/// deployments must not be empty, because GetWWW calls Last on it. Progress is driven by
		/// polling downloads.Count every frame and reacting only when the count changes.
		/// </summary>
		private static void UpdateMasterData(string version, List<string> deployments, Action onComplete = null)
		{
			var dialog = UI.Dialog.Create(UI.DialogStyle.Progress, "マスターデータダウンロード");
			dialog.Show();
			var downloads = new List<string>(deployments);
			var errors = new List<string>();
			GetWWW(downloads, errors);
			
			IDisposable subscription = null;
			subscription = instance.
				UpdateAsObservable().
					Select( _ => downloads.Count).
						DistinctUntilChanged().
							Subscribe( count => 
					{
						// For example, with 4 models and 1 left, the progress is (4 - 1) / 4 =
						// 0.75.
						dialog.SetProgress( (float)(deployments.Count - count) / deployments.Count);
						if(errors.Count > 0)
						{
							// The remaining names join the failed ones, so the recursive retry
							// fetches everything not yet stored.
							errors.AddRange(downloads);
							subscription.Dispose();
							dialog.Dismiss();
							dialog = UI.Dialog.Create(UI.DialogStyle.OK, "エラーが発生しました。\nネットワーク環境を確認して\n【リトライ】を押してください。");
							dialog.SetButtonYes("リトライ", () => {
								UpdateMasterData(version, errors, onComplete);
							});
							dialog.Show();
						}
						else if(count == 0)
						{
							dialog.SetProgress(1.0f);
							// Deployment waits one frame after the bar shows full.
							SystemManager.CallWaitForOneFrame( () => {
								dialog.Dismiss();
								MasterData.DeploymentJsonData(version, instance._downloadData);
								subscription.Dispose();
								if(onComplete != null) onComplete();
							});
						}
						else
						{
							GetWWW(downloads, errors);
						}
					});
		}

		public static void LoadingMasterData(Action onComplete)
		{
			instance._masterData = new Hostesses.MasterData();
			if(Utility.MasterDataBase.IsExist())
			{
				MasterData.Load();
				MasterDataVersion( (masterVersion) => 
					{
						// A failed version request yields an empty string, which goes through this
						// same comparison.
						if(masterVersion != MasterData.Version)
						{
							Debug.Log("Diff : " + masterVersion + " : " + MasterData.Version);
							UpdateMasterData( masterVersion, Hostesses.MasterData.DeployMembers(), onComplete);
						}
						else
						{
							if(onComplete != null) onComplete();
						}
					});
			}
			else
			{
				MasterDataVersion( (masterVersion) => 
				{
					UpdateMasterData( masterVersion, Hostesses.MasterData.DeployMembers(), onComplete);
				});
			}
		}

		public static void MasterDataVersion(Action<string> onComplete = null)
		{
			// The response body is used as the version as-is and compared as an exact string.
			ObservableWWW.Get( VersionURL + string.Format("?{0}", DateTime.Now.ToShortDateString())).
			Subscribe( (version) => 
			{
				if(onComplete != null) onComplete(version);
			}, 
			(error) => {
				if(onComplete != null) onComplete(string.Empty);
			});
		}
		#endregion

		#region OnApplication
		void OnApplicationQuit()
		{
			if(_saveData != null)
			{
				_saveData.Save();
			}
		}
		/// <summary>
		/// Saves only when the app goes to the background; resuming does nothing.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if(!pauseStatus)
			{
			}
			else
			{
				if(_saveData != null)
				{
					_saveData.Save();
				}
			}
		}
		#endregion
	}
}
