/*
 * Base of the panels shown over a screen. ShowContents creates the panel from its prefab on the
 * default canvas and shows it. Show plays ShowAnimation; Close plays CloseAnimation, whose end
 * calls CloseComplete, which raises OnCloseComplete, runs the close callback and hides the panel.
 * Dismiss closes the panel and then destroys it; the close button dismisses.
 */
using DG.Tweening;
using UniRx;

namespace JALRERA.UI
{
	public class TweenBaseObject<T> : ContentChildren<T> where T : TweenBaseObject<T>
	{
		[UnityEngine.Header("TweenBaseObject")]
		[UnityEngine.SerializeField] protected UnityEngine.GameObject _animationContents;
		[UnityEngine.SerializeField] protected UnityEngine.UI.Button _btnClose;

		public event System.Action OnCloseComplete = () => { };
		public bool IsShown { get; private set; }
		private System.Action _onClose;

		public static T ShowContents ()
		{
			T contents = Create ();
			contents.SetParent (Manager.UIManager.DefaultCanvas.transform);
			contents.Show ();
			return contents;
		}

		protected virtual void Start ()
		{
			if (_btnClose != null) {
				_btnClose.OnClickAsObservable ().Subscribe (_ => {
					Manager.SoundManager.PlaySE ("Cancel");
					Dismiss ();
				}).AddTo (this);
			}
		}

		public void Show ()
		{
			IsShown = true;
			gameObject.SetActive (true);
			ShowAnimation ();
		}

		public void Close (System.Action onClose = null)
		{
			if (!IsShown) {
				return;
			}
			IsShown = false;
			_onClose = onClose;
			CloseAnimation ();
		}

		public void Dismiss ()
		{
			Close (() => Destroy (gameObject));
		}

		protected virtual void ShowAnimation ()
		{
			_animationContents.transform.localScale = UnityEngine.Vector3.zero;
			_animationContents.transform.DOScale (UnityEngine.Vector3.one, 0.3f).SetEase (Ease.OutBack);
		}

		protected virtual void CloseAnimation ()
		{
			_animationContents.transform.DOScale (UnityEngine.Vector3.zero, 0.2f).SetEase (Ease.InBack).OnComplete (CloseComplete);
		}

		protected void CloseComplete ()
		{
			// The callbacks still read the panel's rows, so it is hidden after them (unless shown again or destroyed).
			var onClose = _onClose;
			_onClose = null;
			OnCloseComplete ();
			if (onClose != null) {
				onClose ();
			}
			if (this != null && !IsShown) {
				gameObject.SetActive (false);
			}
		}
	}
}
