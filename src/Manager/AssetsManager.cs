/*
 * Loads assets by bundle name and path. When the AssetBundleManager singleton exists it prefers an
 * already-loaded AssetBundle; otherwise it falls back to Resources at "bundleName/filePath". The
 * synchronous overloads return the asset directly. The callback overloads run a coroutine on the
 * AssetsManager singleton and hand the result to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using System.Linq;


namespace JALRERA.Manager
{
	/// <summary>
	/// Each name is also the Resources subfolder used by the fallback; for example, Sprites_Shop
	/// with "icon" loads the Resources path sprites/shop/icon.
	/// </summary>
	public class AssetBundleNames
	{
		public const string Prefabs = "prefabs";
		public const string Spines = "spines";
		public const string Sounds_BGM = "sounds/bgm";
		public const string Sounds_SE = "sounds/se";
		public const string Sounds_LoopSE = "sounds/loopse";
		public const string Sprites_Works = "sprites/works";
		public const string Sprites_Friends = "sprites/friends";
		public const string Sprites_Shop = "sprites/shop";
		public const string Sprites_Tutorial = "sprites/tutorial";
	}

	public class AssetsManager : SingletonMonoBehaviour<AssetsManager>
	{
		/// <summary>
		/// 一時的にロードしたいアセットのみ使う、静的メソッド。
		/// </summary>
		public static T LoadingAsset<T>(string assetBundleName, string filePath) where T : UnityEngine.Object
		{
			if(SingletonMonoBehaviour<AssetBundleManager>.Instance != null)
			{
				string error = string.Empty;
				var asset = AssetBundleManager.GetLoadedAssetBundle (assetBundleName, out error);
		    	// Falls through to Resources if the bundle isn't loaded, reported an error, or
		    	// lacks this path.
		    	if (asset != null && string.IsNullOrEmpty(error) && asset.m_AssetBundle.Contains(filePath)) 
		    	{
					return asset.m_AssetBundle.LoadAsset<T>(filePath);
		    	}
			}
			return Resources.Load<T>(assetBundleName + '/' + filePath);
		}
		public static List<T> LoadingAllAssets<T>(string assetBundleName) where T : UnityEngine.Object
		{
			if(SingletonMonoBehaviour<AssetBundleManager>.Instance != null)
			{
				string error = string.Empty;
				var asset = AssetBundleManager.GetLoadedAssetBundle (assetBundleName, out error);
				if (asset != null && string.IsNullOrEmpty(error)) 
				{
					var list = asset.m_AssetBundle.LoadAllAssets<T>().ToList();
					// ToList never returns null, so the Resources fallback is reached only when
					// the bundle is not loaded or had an error.
					if(list != null) return list;
				}
			}
			return Resources.LoadAll<T>(assetBundleName).ToList();
		}
		/// <summary>
		/// 一時的にロードしたい（非同期）アセットのみ使う、静的メソッド。
		/// </summary>
		public static void LoadingAsset<T>(string assetBundleName, string filePath, System.Action<T> loadingCompletion) where T : UnityEngine.Object
		{	
			// Static entry point; it needs a live AssetsManager instance to host the coroutine.
			SingletonMonoBehaviour<AssetsManager>.Instance.StartCoroutine(SingletonMonoBehaviour<AssetsManager>.Instance._LoadingAsset(assetBundleName, filePath, loadingCompletion));
		}
	    private IEnumerator _LoadingAsset<T>(string assetBundleName, string filePath, System.Action<T> loadingCompletion) where T : UnityEngine.Object
		{
			if(SingletonMonoBehaviour<AssetBundleManager>.Instance != null)
			{
				string error = string.Empty;
				LoadedAssetBundle asset = null;
		    	// Polls once per frame until the bundle is reported loaded, with no limit on how
		    	// long it waits.
		    	while(asset == null)
		    	{
			    	asset = AssetBundleManager.GetLoadedAssetBundle (assetBundleName, out error);
					yield return null;
				}
		    	// When an error came back, the coroutine ends without calling loadingCompletion.
		    	if (asset != null && string.IsNullOrEmpty(error)) 
		    	{
			    	// No Contains check is done here, unlike in the synchronous overload.
			    	var bundleRequest = asset.m_AssetBundle.LoadAssetAsync<T>(filePath);
			        while (!bundleRequest.isDone) 
			        {
			            yield return null;
			        }
			        loadingCompletion ((T)bundleRequest.asset);
		    	}
			}
			else
			{
				// This fallback is used only when no AssetBundleManager exists; a bundle that is
				// present but lacks the path is not retried from Resources.
				var request = Resources.LoadAsync<T>(assetBundleName + '/' + filePath);
				while (!request.isDone) 
		        {
		            yield return null;
		        }
		        loadingCompletion ((T)request.asset);
			}
			yield return null;
		}

		/// <summary>
		/// 一時的にロードしたい（非同期）アセットのみ使う、静的メソッド。
		/// </summary>
		public static void LoadingAllAssets<T>(string assetBundleName, System.Action<List<T>> loadingCompletion) where T : UnityEngine.Object
		{	
			SingletonMonoBehaviour<AssetsManager>.Instance.StartCoroutine(SingletonMonoBehaviour<AssetsManager>.Instance._LoadingAllAssets<T>(assetBundleName, loadingCompletion));
		}
	    private IEnumerator _LoadingAllAssets<T>(string assetBundleName, System.Action<List<T>> loadingCompletion) where T : UnityEngine.Object
		{
			if(SingletonMonoBehaviour<AssetBundleManager>.Instance != null)
			{
				string error = string.Empty;
				LoadedAssetBundle asset = null;
		    	while(asset == null)
		    	{
			    	asset = AssetBundleManager.GetLoadedAssetBundle (assetBundleName, out error);
					yield return null;
				}
		    	if (asset != null && string.IsNullOrEmpty(error)) 
		    	{
			    	var bundleRequest = asset.m_AssetBundle.LoadAllAssetsAsync<T>();
			        while (!bundleRequest.isDone) 
			        {
			            yield return null;
			        }
			        // allAssets is a UnityEngine.Object array; OfType keeps only the assets of
			        // type T.
			        loadingCompletion (bundleRequest.allAssets.OfType<T>().ToList());
		    	}
			}
			else
			{
				// This load is synchronous. StartCoroutine runs a coroutine up to its first yield
				// immediately, so the callback fires before LoadingAllAssets returns.
				loadingCompletion (Resources.LoadAll<T>(assetBundleName).ToList());
			}
		}
	}
}
