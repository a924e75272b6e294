/*
 * Bottom action menu built from a prefab. Create instantiates it and wires the cancel button to
 * Dismiss, AddButton appends option buttons, and Show registers the sheet with UIManager and
 * slides it up. Its buttons stay disabled while it moves and are re-enabled when the show tween
 * ends. Dismiss slides it below the screen, and when that tween ends UIManager removes and
 * destroys it.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using JALRERA.Manager;
using UnityEngine;
using System;

namespace JALRERA.UI
{
	public class ActionSheet : ContentChildren<ActionSheet>
	{
		public enum SheetStyle : int
		{
			Normal,
		}

		[Header("Commons")]
		[SerializeField]
		private SheetStyle _style;

		[SerializeField]
		private RawImage _imgBackground;

		[SerializeField]
		private GameObject _actionSheetFrame;

		[SerializeField]
		private Text _txtTitle;

		[SerializeField]
		private GameObject _lineSpacer;
		[SerializeField]
		private RectTransform _actionSheetButtonsParent;

		[SerializeField]
		private ActionSheetButton _cancelButton;

		[SerializeField]
		private GameObject _prefabActionSheetButton;

		private List<ActionSheetButton> _actionSheetButtons = new List<ActionSheetButton> ();


		public Text TextTitle {
			get{ return _txtTitle; }
		}

		public SheetStyle Style { 
			get { return _style; } 
			set { _style = value; } 
		}

		public ActionSheetButton CancelButton {
			get{ return _cancelButton; }
		}

		/// <summary>
		/// The returned sheet is not on screen until Show is called.
		/// </summary>
		public static ActionSheet Create(SheetStyle style = SheetStyle.Normal , string title = "") {
			
			var go = GameObject.Instantiate (UIManager.ActionSheetPrefab);
			var sheet = go.GetComponent<ActionSheet> ();

			sheet.TextTitle.text = title;
			sheet.Style = style;
			sheet.CancelButton.OnClick.AddListener (sheet.Dismiss);

			return sheet;
		}

		/// <summary>
		/// The frame starts height units lower and moves back to its laid-out position. iTween
		/// calls OnShowComplete by name on this object, so renaming that method would leave the
		/// buttons disabled.
		/// </summary>
		public void Show() {
			UIManager.ShowActionSheet (this);

			this.EnableSetChildrens<ActionSheetButton>(false);

			// 画面下に隠している高さを取得
			var height = _actionSheetFrame.GetComponent<RectTransform> ().sizeDelta.y;
			// ポップアップを表示させる
			iTween.MoveFrom (_actionSheetFrame, iTween.Hash (
				"y", -height
				, "time", 0.5f
				, "easetype", iTween.EaseType.easeOutBack
				, "oncomplete", "OnShowComplete"
				, "oncompletetarget", this.gameObject
			));
		}

		public void Dismiss() {

			// ボタンを一度無効化しておく
			this.EnableSetChildrens<ActionSheetButton>(false);

			// もし表示中のアニメーションがあったらとめておく
			if (_actionSheetFrame.GetComponent<iTween> ()) {
				// Stopping a running show tween keeps it from fighting the dismiss tween.
				_actionSheetFrame.GetComponent<iTween> ().enabled = false;
			}

			// 閉じる際には画面外まで落とす
			var height = _actionSheetFrame.GetComponent<RectTransform> ().sizeDelta.y;
			// ポップアップを画面外へ移動させる
			iTween.MoveTo (_actionSheetFrame, iTween.Hash (
				"y", -height
				, "time", 0.4f
				, "easetype", iTween.EaseType.easeInQuint
				, "oncomplete", "OnDismissComplete"
				, "oncompletetarget", this.gameObject
			));
		}

		/// <summary>
		/// Each button's click first starts Dismiss and then runs onClick, in the order the
		/// listeners were added.
		/// </summary>
		public ActionSheetButton AddButton(string title , Color color , Action onClick = null , ActionSheetButton.ButtonStyle style = ActionSheetButton.ButtonStyle.Normal) {
			var actionSheetButton = GameObject.Instantiate (_prefabActionSheetButton).GetComponent<ActionSheetButton> ();
			actionSheetButton.TextTitle.text = title;
			actionSheetButton.Color = color;
			actionSheetButton.OnClick.AddListener (Dismiss);
			if (onClick != null) {
				actionSheetButton.OnClick.AddListener (onClick.Invoke);
			}
			actionSheetButton.Style = style;
			actionSheetButton.SetParent (_actionSheetButtonsParent);
			_actionSheetButtons.Add (actionSheetButton);

			return actionSheetButton;
		}

		public void HideCancelButton(bool isHidden) {
			_cancelButton.gameObject.SetActive (!isHidden);
		}


		public void OnShowComplete() {
			this.EnableSetChildrens<ActionSheetButton>(true);
		}

		/// <summary>
		/// Called by name from iTween at the end of the dismiss tween; this is what destroys the
		/// sheet.
		/// </summary>
		public void OnDismissComplete() {
			UIManager.DismissActionSheet (this);
		}
	}
}
