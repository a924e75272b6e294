/*
 * Album thumbnail for one still, drawn the same way as CastStillListRow. Tapping a released still
 * creates a CastStillList on the default canvas and, a frame later, shows it and fills it from
 * this still. Tapping a locked still shows an OK dialog on how it is earned: by buying the premium
 * story for special stills, or otherwise by unlocking the still's chapter.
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
		public class CastStillRow : ContentChildren<CastStillRow>
		{
			#region inspector

			[SerializeField]
			private RawImage _imgStill;

			[SerializeField]
			private Button _btnContents;

			#endregion

			#region  fields

			private CastStillsRow _stillsRow;

			#endregion

			#region ProtectedMemberFunctions

			private void Start ()
			{
				_btnContents.OnClickAsObservable ().Subscribe (_ => {
					SoundManager.PlaySE ("OK");
					if (_stillsRow.IsReleased ()) {
						var castStillList = ContentChildren<CastStillList>.Create ();
						castStillList.SetParent (UIManager.DefaultCanvas.transform);
						// ContentsUpdate uses the cover-flow object that CastStillList.Start
						// creates, so the fill waits a frame for Start to have run.
						SystemManager.CallWaitForOneFrame (() => {
							castStillList.Show ();
							castStillList.ContentsUpdate (_stillsRow);
						});
					} else {
						var dialog = Dialog.Create (DialogStyle.OK, _stillsRow.IsSpecial ? "プレミアムストーリー購入で獲得！" : string.Format ("{0}章のストーリー解放で獲得！", _stillsRow.Chapter));
						dialog.Show ();
					}
				});
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastStillsRow stillsRow)
			{
				_stillsRow = stillsRow;


				if (_stillsRow.IsReleased ()) {
					_imgStill.LoadingTexture (string.Format ("sprites/casts/album/still"), _stillsRow.FileName);
				} else {
					_imgStill.LoadingTexture (string.Format ("sprites/casts/album/still"), "Empty");
				}
			}

			#endregion
		}
	}
}
