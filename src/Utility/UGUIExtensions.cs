/*
 * Extension helpers for UI objects: set a layer on a whole hierarchy, fill Image and RawImage from
 * AssetsManager or from a URL through WWWClient, build a sprite from a texture, and destroy all
 * children of a transform. With a callback, the asset load is asynchronous and the image stays
 * hidden until the asset arrives; without one, the load is synchronous.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JALRERA.Manager;

namespace JALRERA.Utility
{
	public static class UGUIExtensions
	{
		public static void ChangeLayer(this GameObject self, string layerName)
		{
			self.layer = LayerMask.NameToLayer(layerName);
			// Recurses depth-first, so every descendant gets the same layer, not just the direct
			// children.
			foreach(Transform tf in self.transform)
			{
				ChangeLayer(tf.gameObject, layerName);
			}
		}
		
		public static void LoadingTexture(this Image image, string assetBundle, string fileName, Action onComplete = null)
		{
			if(onComplete != null)
			{
				// The image is hidden only on the callback path, because the async load may finish
				// frames later.
				image.enabled = false;
				AssetsManager.LoadingAsset<Sprite>(assetBundle, fileName, (Sprite sprite) => {
					// Unity's overloaded null check also catches an image destroyed while loading;
					// in that case neither the sprite nor onComplete is applied.
					if(image != null)
					{
						image.enabled = true;
						image.sprite = sprite;
						onComplete();
					}
				});
			}
			else
			{
				image.sprite = AssetsManager.LoadingAsset<Sprite>(assetBundle, fileName);
			}
		}
		public static void LoadingTexture(this RawImage image, string assetBundle, string fileName, Action onComplete = null)
		{
			// Unlike the Image overload, this hides the image on both paths; the synchronous
			// branch re-enables it once the texture is set.
			image.enabled = false;
			if(onComplete != null)
			{
				AssetsManager.LoadingAsset<Texture>(assetBundle, fileName, (Texture texture) => {
					if(image != null)
					{
						image.enabled = true;
						image.texture = texture;
						onComplete();
					}
				});
			}
			else
			{
				image.texture = AssetsManager.LoadingAsset<Texture>(assetBundle, fileName);
				image.enabled = true;
			}
		}

		public static void LoadingTexture(this Image image, string url, Action completion = null)
		{
			var client = new WWWClient( image, url);
			client.Timeout = 120;
			image.enabled = false;
			client.OnDone = (www)=>
			{
				SetSprite( image, www.texture);
				image.enabled = true;
				if(completion != null)
				{
					completion();
				}
			};
			client.Request();
		}
		public static void LoadingTexture(this RawImage image, string url, Action completion = null)
		{
			var client = new WWWClient( image, url);
			client.Timeout = 120;
			image.enabled = false;
			client.OnDone = (www)=>
			{
				image.texture = www.texture;
				image.enabled = true;
				if(completion != null)
				{
					completion();
				}
			};
			client.Request();
		}

		public static void SetSprite(this Image image, UnityEngine.Object obj)
		{
			var texture = obj as Texture2D;
			// Uses the whole texture as the sprite rect, with a centred pivot.
			image.sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f,0.5f));
		}

		public static void RemoveChildrens(this RectTransform rt)
		{
			RemoveChildrens(rt.transform);
		}
		public static void RemoveChildrens(this Transform t)
		{
			foreach( Transform child in t )
			{
				// Destroy is deferred to the end of the frame, so destroying children while
				// iterating them works, but they still exist until then.
				GameObject.DestroyObject(child.gameObject);
			}
		}
	}
}
