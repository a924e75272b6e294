/*
 * A navigation bar button whose icon and click action are assigned from code: setting ButtonType
 * loads the icon sprite, and setting OnClick hooks the button up to the stored action.
 */
namespace JALRERA.UI
{
	/// <summary>
	/// バーボタンアイテム.
	/// </summary>
	public class BarButtonItem : ContentChildren<BarButtonItem>
	{
		[UnityEngine.SerializeField] private UnityEngine.UI.Button _barButton;
		[UnityEngine.SerializeField] private UnityEngine.UI.Image _imgButton;

		private IconType	_buttonType;
		private System.Action	_onClick;

		public enum IconType{
			Menu = 0,
			Back,
			Cancel,
			No,
			Notice,
			Mail,
			FriendInvite,
			Save,
			Share,
			Edit,
			Message,
			Join,
			Delete,
			Feeling,
		}
		public IconType ButtonType{
			set{
				_buttonType = value;

				_imgButton.enabled = true;
				// The sprite is looked up by the enum member's name, so IconType.Back loads the
				// sprite named "Back" from sprites/icons/system.
				_imgButton.sprite = Manager.AssetsManager.LoadingAsset<UnityEngine.Sprite> ("sprites/icons/system", _buttonType.ToString ("G"));
			}
			get{ return _buttonType; }
		}
		public System.Action OnClick{
			set{
				_onClick = value;

				// The listener reads _onClick at click time, so assigning null leaves a click that
				// does nothing. The listener from an earlier assignment is replaced, not added to.
				_barButton.onClick.RemoveAllListeners ();
				_barButton.onClick.AddListener (()=>{
					if (_onClick != null){
						_onClick ();
					}
				});
			}
			get{return _onClick;}		
		}
	}
}
