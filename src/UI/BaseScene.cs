/*
 * Base of the scene root objects. Start waits one frame for the scene's assets, then raises
 * AssetLoaded, where each scene runs its own setup.
 */
using System.Collections;

namespace JALRERA.UI
{
	public class BaseScene : UnityEngine.MonoBehaviour
	{
		[UnityEngine.Header("BaseScene")]
		[UnityEngine.SerializeField] protected UnityEngine.Camera _mainCamera;
		[UnityEngine.SerializeField] protected UnityEngine.Canvas _mainCanvas;

		protected virtual void Awake ()
		{
		}

		protected virtual void Start ()
		{
			StartCoroutine (_WaitAssetLoaded ());
		}

		private IEnumerator _WaitAssetLoaded ()
		{
			yield return null;
			AssetLoaded ();
		}

		protected virtual void AssetLoaded ()
		{
		}
	}
}
