/*
 * One tile in the cast list. ContentsUpdate loads the background, ribbon and character images
 * keyed by the cast's ID, sets the name and its outline color, and tints the pearl image to mark
 * the selected cast. Tapping an enabled cast opens CastDetail with this row. Tapping a disabled
 * one only shows an OK dialog announcing it for a later update.
 */
using System;
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastListRow : ContentChildren<CastListRow>
		{
			#region inspector

			[SerializeField]
			private Image _imgBackground;

			[SerializeField]
			private Button _btnContents;

			[SerializeField]
			private RawImage _imgSelectPerl;

			[SerializeField]
			private RawImage _imgRibbon;

			[SerializeField]
			private Text _txtName;

			[SerializeField]
			private JALRERA.UI.uGUI.uGUIRichOutline _outlineName;

			[SerializeField]
			private RawImage _imgCast;

			#endregion

			#region  fields

			/// <summary>
			/// Set by ContentsUpdate and read by the click handler, so a row must be filled before
			/// it is tapped.
			/// </summary>
			private CastsRow _castsRow;

			#endregion

			#region ProtectedMemberFunctions

			private void Start ()
			{
				_btnContents.OnClickAsObservable ().Subscribe (_ => {
					SoundManager.PlaySE ("OK");
					if (_castsRow.Enable) {
						var cast = CastDetail.ShowContents ();
						cast.ContentsUpdate (_castsRow);
					} else {
						var dialog = Dialog.Create (DialogStyle.OK, "今後のアップデートで新しく追加予定のキャバ嬢です。\n追加時期は「お知らせ」にて\n告知致します。");
						dialog.Show ();
					}


				});
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastsRow castsRow)
			{
				_castsRow = castsRow;
				_imgBackground.LoadingTexture (string.Format ("sprites/casts/background"), _castsRow.ID);
				_imgRibbon.LoadingTexture (string.Format ("sprites/casts/ribbons"), _castsRow.ID);
				_imgCast.LoadingTexture (string.Format ("sprites/casts/characters"), _castsRow.ID);
				_txtName.text = _castsRow.Name;
				_outlineName.effectColor = _castsRow.Color ();
				// Only the selected cast is tinted light yellow; every other tile stays white.
				_imgSelectPerl.color = _castsRow.IsSelected () ? Colors.lightYellow : Color.white;
			}


			#endregion
		}
	}
}
