/*
 * A daily bonus panel that fully restores tickets each time it starts, slides in from above, and
 * plays a scale-in on the get image. After that it shows an OK dialog, and closing the dialog
 * dismisses the panel. iTween reaches OnStartAnimation, OnCompleteAnimation and CloseComplete by
 * method name on this GameObject, so renaming any of them breaks the sequence.
 */
namespace JALRERA.UI
{
	/// <summary>
	/// ログインボーナスパネル.
	/// </summary>
	public class DailyBonusPanel : TweenBaseObject<DailyBonusPanel>
	{
		[UnityEngine.SerializeField] private UnityEngine.UI.Text _txtValue;
		[UnityEngine.SerializeField] private UnityEngine.UI.RawImage _imgItem;
		[UnityEngine.SerializeField] private UnityEngine.UI.RawImage _imgGet;

		private System.Action _onComplete;

		protected override void Start ()
		{
			base.Start ();
			_btnClose.enabled = false;
			ContentsUpdate ();
		}
		protected void ContentsUpdate ()
		{
			// キャバクラチケット全回復
			Manager.DataManager.SaveData.RecoveryTicket();
			// The get image stays hidden until PlayGetAnimation activates it at scale zero.
			_imgGet.gameObject.SetActive (false);
			PlayGetAnimation (()=>{
				Dialog.Create(DialogStyle.OK, "「キャバクラチケット」を\n全回復しました！", _=>Dismiss ()).Show ();
			});
		}
		protected override void ShowAnimation ()
		{
			// The panel starts 2000 units above and slides to local y 100 in one second.
			_animationContents.transform.localPosition = new UnityEngine.Vector2 (0, 2000);
			iTween.MoveTo (_animationContents.gameObject, iTween.Hash (
				"y", 100f,
				"islocal", true,
				"time", 1f,
				"easeType", iTween.EaseType.easeOutCubic
			));
		}
		protected override void CloseAnimation ()
		{
			iTween.MoveTo (_animationContents.gameObject, iTween.Hash (
				"y", 2000f,
				"islocal", true,
				"time", 1f,
				"oncomplete", "CloseComplete",
				"oncompletetarget", gameObject,
				"easeType", iTween.EaseType.easeOutCubic
			));
		}
		private void PlayGetAnimation (System.Action onComplete)
		{
			_onComplete = onComplete;
			_imgGet.gameObject.SetActive (true);
			_imgGet.transform.localScale = UnityEngine.Vector3.zero;
			// After a one-second delay the image scales to one over one second with an elastic
			// ease; when the tween begins, OnStartAnimation first enlarges it to three times its
			// size.
			iTween.ScaleTo (_imgGet.gameObject, iTween.Hash (
				"scale", UnityEngine.Vector3.one,
				"islocal", true,
				"delay", 1f,
				"time", 1f,
				"onstart", "OnStartAnimation",
				"onstarttarget", gameObject,
				"oncomplete", "OnCompleteAnimation",
				"oncompletetarget", gameObject,
				"easeType", iTween.EaseType.easeOutElastic
			));
		}
		private void OnStartAnimation(){
			_imgGet.transform.localScale = UnityEngine.Vector3.one * 3f;
		}
		private void OnCompleteAnimation ()
		{
			// The scale is snapped to exactly one before the stored callback runs.
			_imgGet.transform.localScale = UnityEngine.Vector3.one;
			if (_onComplete != null) {
				_onComplete ();
			}
		}
	}

}
