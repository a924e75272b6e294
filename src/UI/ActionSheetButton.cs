/*
 * One option of an action sheet. Style picks the background sprite by enum value (Normal at index
 * 0, Cancel at index 1), and in Cancel style the image color is copied onto the title text
 * whenever either property changes.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace JALRERA.UI
{
	public class ActionSheetButton : ContentChildren<ActionSheetButton>
	{
		public enum ButtonStyle : int
		{
			Normal,
			Cancel
		}

		[SerializeField]
		private ButtonStyle _style;

		[SerializeField]
		private Button _btnButton;

		[SerializeField]
		private Image _imgButton;

		[SerializeField]
		private Text _txtTitle;

		[SerializeField]
		private List<Sprite> _buttonSprites;

		public ButtonStyle Style { 
			get { return _style; } 
			set { 
				_style = value;
				// _buttonSprites needs an entry for every style used; Cancel reads index 1.
				_imgButton.sprite = _buttonSprites [(int)_style];
				if (_style == ButtonStyle.Cancel) {
					_txtTitle.color = Color;
				}
			}
		}

		public Text TextTitle {
			get{ return _txtTitle; }
		}
	
		public Color Color {
			set {
				_imgButton.color = value;
				if (_style == ButtonStyle.Cancel) {
					_txtTitle.color = _imgButton.color;
				}
			}
			get {
				return _imgButton.color;
			}
		}

		public Button.ButtonClickedEvent OnClick {
			get{ return _btnButton.onClick; }
		}
	}
}
