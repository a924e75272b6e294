/*
 * Base for UI pieces spawned from prefabs: Create instantiates the prefab named after the
 * component type, Awake caches its RectTransform, and SetParent then uses that cached transform to
 * attach it to a layout.
 */
using System.Linq;

namespace JALRERA.UI
{
	public class ContentChildren<TContent>:UnityEngine.MonoBehaviour 
	{
		protected UnityEngine.RectTransform rectTransform;

		public static TContent Create (){
			// For ContentChildren<Dialog>, this loads the prefab named "Dialog" from the prefabs
			// folder.
			UnityEngine.GameObject prefab = Manager.AssetsManager.LoadingAsset<UnityEngine.GameObject> ("prefabs", typeof(TContent).Name);
			return UnityEngine.Object.Instantiate (prefab).GetComponent<TContent>();
		}

		protected virtual void Awake ()
		{
			this.rectTransform = GetComponent<UnityEngine.RectTransform>();		
		}

		public void SetParent(UnityEngine.Transform t)
		{
			this.rectTransform.SetParent(t);
			this.rectTransform.localScale = UnityEngine.Vector3.one;
			this.rectTransform.localPosition = UnityEngine.Vector3.zero;
			// A zero sizeDelta makes a stretch-anchored element exactly fill its parent.
			this.rectTransform.sizeDelta = UnityEngine.Vector2.zero;
		}
		protected void EnableSetChildrens<T>(bool isEnable)where T:UnityEngine.MonoBehaviour{
			// GetComponentsInChildren also returns this object's own component and skips inactive
			// children.
			this.GetComponentsInChildren<T>().ToList().ForEach(button=>{
					button.enabled = isEnable;
			});
		}
		protected void InteractableSetChildrens<T>(bool interactable)where T:UnityEngine.UI.Selectable{
			this.GetComponentsInChildren<T>().ToList().ForEach(button=>{
					button.interactable = interactable;
			});
		}
	}
}
