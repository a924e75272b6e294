/*
 * An information panel that scales in on Show and raises OnShowComplete when it has settled, and
 * scales out and hides on Close.
 */
using DG.Tweening;

namespace JALRERA.UI
{
	public class TweenAnimeObject : UnityEngine.MonoBehaviour
	{
		public event System.Action OnShowComplete = () => { };

		public void Show ()
		{
			gameObject.SetActive (true);
			transform.localScale = UnityEngine.Vector3.zero;
			transform.DOScale (UnityEngine.Vector3.one, 0.3f).SetEase (Ease.OutBack).OnComplete (() => OnShowComplete ());
		}

		public void Close ()
		{
			transform.DOScale (UnityEngine.Vector3.zero, 0.3f).SetEase (Ease.InBack).OnComplete (() => gameObject.SetActive (false));
		}
	}
}
