/*
 * A modal dialog that Create builds from a style, a title and a completion callback; SetStyle
 * turns the one prefab into a yes/no, OK, progress, share, event, input or message-only layout.
 * Show registers the dialog with the UI manager and scales the frame in. Dismiss scales it out;
 * when that ends, ShowFinished passes the input text or null to the callback and removes the
 * dialog. Dismiss acts only once per Show.
 */
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using JALRERA.Utility;

namespace JALRERA.UI
{
	/// <summary>
	/// ダイアログ.
	/// </summary>
	public class Dialog : ContentChildren<Dialog>
	{
		[UnityEngine.Header ("Commons")]
		[UnityEngine.SerializeField] private DialogStyle dialogStyle;
		[UnityEngine.SerializeField] private UnityEngine.UI.RawImage imgBackground;
		[UnityEngine.SerializeField] private UnityEngine.GameObject dialogFrame;
		[UnityEngine.SerializeField] private UnityEngine.UI.Text txtTitle;
		[UnityEngine.SerializeField] private UnityEngine.GameObject lineSpacer;
		[UnityEngine.Header("Contents")]
		[UnityEngine.SerializeField] private UnityEngine.RectTransform rtKeyValuesParent;
		[UnityEngine.SerializeField] private ProgressBar progressBar;
		[UnityEngine.SerializeField] private ShareItems shareItems;

		[UnityEngine.Header ("Type: MessageOnly")]
		[UnityEngine.SerializeField] private UnityEngine.UI.Button btnOnlyFrame;

		[UnityEngine.Header("Type: InputField")]
		[UnityEngine.SerializeField] private UnityEngine.UI.InputField inputField;

		[UnityEngine.Header("Type: Buttons")]
		[UnityEngine.SerializeField] private UnityEngine.GameObject YesNoButton;
		[UnityEngine.SerializeField] private UnityEngine.UI.Button btnYes;
		[UnityEngine.SerializeField] private UnityEngine.UI.Text txtYes;
		[UnityEngine.SerializeField] private UnityEngine.UI.Button btnNo;
		[UnityEngine.SerializeField] private UnityEngine.UI.Text txtNo;

		[UnityEngine.Header("Type: Special")]
		[UnityEngine.SerializeField] private UnityEngine.GameObject specialParent;
		[UnityEngine.SerializeField] private UnityEngine.UI.Button btnSpecial;

		private System.Action<object> _onComplete;

		/// <summary>
		/// True from Show until Dismiss starts; it gates Dismiss and tells ShowFinished whether
		/// Show ran again during the close.
		/// </summary>
		private bool isShown;

		/// <summary>
		/// Shows a yes/no notice whose Yes button gets a new label and runs onClickYes; No keeps
		/// its default label.
		/// </summary>
		public static Dialog ShowDiaConfirm(System.Action onClickYes){
			Dialog dialog = Dialog.Create(DialogStyle.YesNo,"<size=52>キュレジットが不足しています。</size>", null);
			dialog.SetButtonYes("確認", onClickYes);
			dialog.Show();
			return dialog;
		}
		public static Dialog ShowMoneyConfirm(){
			Dialog dialog = Dialog.Create(DialogStyle.OK, "マニーが不足しています。\nスタッフを仕事に派遣するか、スロットでマニーを稼ぎましょう。", null);
			dialog.Show();
			return dialog;
		}
		public static Dialog ShowItemConfirm(System.Action onClickYes){
			Dialog dialog = Dialog.Create(DialogStyle.YesNo,"アイテムが不足しています。", null);
			dialog.SetButtonYes("確認", onClickYes);
			dialog.Show();
			return dialog;
		}
		/// <summary>
		/// The setter wraps the value so that every share result also dismisses the dialog, and the
		/// getter returns that wrapper; a null value throws when a share completes.
		/// </summary>
		public System.Action<bool, ShareType> ShareCompletion{
			get{ 
				return shareItems.ShareCompletion;
			}
			set{
				shareItems.ShareCompletion = (isSucceeded, type)=>{
					value (isSucceeded, type);
					Dismiss ();
				};
			}
		}
		public System.Action<object> OnComplete{
			set{_onComplete = value;}
		}
		public string InputFieldText{
			get{
				// Empty when the prefab has no input field.
				return this.inputField != null ? this.inputField.text : string.Empty;
			}
		}

		public static Dialog Create (DialogStyle style = DialogStyle.YesNo, string title = "", System.Action<object> onComplete = null)
		{
			Dialog dialog;
			// OK dialogs come from the DialogSystem prefab; every other style uses the prefab
			// named Dialog.
			if (style == DialogStyle.OK) {
				UnityEngine.GameObject prefab = Manager.AssetsManager.LoadingAsset<UnityEngine.GameObject> ("prefabs", "DialogSystem");
				dialog = UnityEngine.Object.Instantiate (prefab).GetComponent<Dialog>();
			} else {
				dialog = ContentChildren<Dialog>.Create ();
			}
			dialog.SetTitle (title);
			dialog.SetStyle (style);
			dialog.OnComplete = onComplete;
			// The dialog closes on a tap on the frame or one second after Create, whichever comes
			// first, and the isShown guard ignores the later call; the timer starts at
			// Create, not at Show.
			if (style == DialogStyle.MessageOnly){
				dialog.btnOnlyFrame.enabled = true;
				dialog.btnOnlyFrame.OnClickAsObservable().Subscribe (_=> dialog.Dismiss ()).AddTo (dialog.gameObject);
				Manager.SystemManager.CallWaitForSeconds (1f, ()=>dialog.Dismiss());
			}
			return dialog;
		}
		public void SetTitle (string title)
		{
			txtTitle.text = title;
		}

		public void SetStyle (DialogStyle style)
		{
			// Each call first restores the yes/no defaults (labels はい and いいえ plus click sounds),
			// and the switch then changes only what its style needs.
			dialogStyle = style;
			YesNoButton.SetActive (true);
			lineSpacer.SetActive (false);
			txtYes.text = "はい";
			btnYes.onClick.AddListener (()=>{
				Manager.SoundManager.PlaySE("OK", 0f);
			});
			txtNo.text = "いいえ";
			btnNo.onClick.AddListener (()=>{
				Manager.SoundManager.PlaySE("Cancel", 0f);
			});
			switch (dialogStyle) {
			case DialogStyle.YesNo:
				break;
			case DialogStyle.OK:
				txtYes.text = "OK";
				btnNo.gameObject.SetActive (false);
				break;
			case DialogStyle.Progress:
				progressBar.gameObject.SetActive (true);
				YesNoButton.SetActive (false);
				break;
			case DialogStyle.Share:
				btnNo.gameObject.SetActive (false);
				shareItems.gameObject.SetActive (true);
				shareItems.ShareText	 = AppData.SHARE_MESSAGE;
				shareItems.ShareTextureURL	= AppData.URL_IMAGE_ICON;
				txtYes.text = "閉じる";
				break;
			case DialogStyle.Events:
				specialParent.gameObject.SetActive (true);
				btnSpecial.onClick.AddListener (()=>{
					Manager.SoundManager.PlaySE("OK", 0f);
				});
				break;
			case DialogStyle.InputField:
				this.inputField.gameObject.SetActive (true);
				btnNo.gameObject.SetActive (false);
				txtYes.text = "OK";
				// Each frame checks whether the field has text, and DistinctUntilChanged writes
				// interactable only when that changes: an empty field disables Yes on the first
				// frame, and typing one character enables it. AddTo ends the subscription with the
				// GameObject.
				this.UpdateAsObservable ()
					.Select(_=>!string.IsNullOrEmpty(this.inputField.text))
					.DistinctUntilChanged()
					.Subscribe(hasText=>{
						this.btnYes.interactable = hasText;
					})
					.AddTo (this.gameObject);
				break;
			case DialogStyle.MessageOnly:
				lineSpacer.SetActive (false);
				YesNoButton.SetActive (false);
				break;
			}
		}
		public void SetProgress (float progress)
		{
			// Ignored unless the bar is active, which in SetStyle only the Progress style
			// arranges.
			if (this.progressBar.isActiveAndEnabled) {
				this.progressBar.Progress = progress;
			}
		}
		public void SetKeyValues (Dictionary<string,string> keyValues,int width = 800)
		{
			// Rows are appended and never cleared, so a second call adds to the first; width
			// becomes each row's LayoutElement minWidth.
			if (this.rtKeyValuesParent.childCount == 0) {
				rtKeyValuesParent.gameObject.SetActive (true);
			}
			foreach (var keyValue in keyValues) {
				DialogKeyValueText child = DialogKeyValueText.Create (keyValue.Key, keyValue.Value,width);
				child.SetParent (this.rtKeyValuesParent.transform);
			}
		}
		public void SetButtonYes (string text = "", System.Action click = null)
		{
			// An empty label keeps the current text, and the callback is added alongside the
			// existing click sound rather than replacing it.
			if (text != string.Empty) {
				txtYes.text = text;
			}
			if (click != null) {
				this.btnYes.onClick.AddListener (()=>{
					if (click != null){
						click();
					}
				});
			}
		}
		public void SetButtonNo (string text = "", System.Action click = null)
		{
			if (text != string.Empty) {
				txtNo.text = text;
			}
			if (click != null) {
				this.btnNo.onClick.AddListener (()=>{
					if (click != null){
						click();
					}
				});
			}
		}
		public void SetButtonEvent (string text = "", System.Action click = null)
		{
			if (text != string.Empty) {
				// The label is the first Text found on or under the special button.
				this.btnSpecial.GetComponentInChildren<UnityEngine.UI.Text>().text = text;
			}
			if (click != null) {
				this.btnSpecial.onClick.AddListener (()=>{
					if (click != null){
						click();
					}
				});
			}
		}
		public void Show ()
		{
			this.isShown = true;
			Manager.UIManager.ShowDialog (this);
			// The frame scales from zero to full size in half a second with an overshoot ease.
			dialogFrame.transform.localScale = UnityEngine.Vector3.zero;
			iTween.ScaleTo (dialogFrame, iTween.Hash (
				"scale", UnityEngine.Vector3.one,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutBack
			));
		}
		public void Dismiss ()
		{
			if(isShown){
				btnYes.enabled = false;
				btnNo.enabled = false;
				this.isShown = false;
				// Any running tween on the frame, such as an unfinished show, is disabled so it
				// cannot fight the shrink.
				if (dialogFrame.GetComponent<iTween> ()) {
					dialogFrame.GetComponent<iTween> ().enabled = false;
				}
				// iTween calls ShowFinished by name on this GameObject when the 0.4-second shrink
				// ends.
				iTween.ScaleTo (dialogFrame, iTween.Hash (
					"scale", UnityEngine.Vector3.zero,
					"time", 0.4f,
					"easetype", iTween.EaseType.easeInQuint,
					"oncomplete", "ShowFinished",
					"oncompletetarget", gameObject
				));
			}
		}
		public void ShowFinished ()
		{
			if (_onComplete != null) {
				if (dialogStyle == DialogStyle.InputField) {
					_onComplete (InputFieldText);
				} else {
					_onComplete (null);
				}
			}
			// If Show ran again during the shrink, isShown is true and the dialog stays
			// registered.
			if (!this.isShown) {
				Manager.UIManager.DismissDialog (this);
			}
		}
	}

}

/// <summary>
/// A key/value row for SetKeyValues, created from the prefab named DialogKeyValueText.
/// </summary>
public class DialogKeyValueText : JALRERA.UI.ContentChildren<DialogKeyValueText>
{
	[UnityEngine.SerializeField] private UnityEngine.UI.Text _txtKey;
	[UnityEngine.SerializeField] private UnityEngine.UI.Text _txtValue;
	[UnityEngine.SerializeField] private UnityEngine.UI.LayoutElement _layoutElement;

	public static DialogKeyValueText Create (string key, string value, int width = 800)
	{
		DialogKeyValueText instance = JALRERA.UI.ContentChildren<DialogKeyValueText>.Create ();
		instance._txtKey.text = key;
		instance._txtValue.text = value;
		instance._layoutElement.minWidth = width;
		return instance;
	}
}
