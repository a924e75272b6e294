/*
 * One chapter button in a cast's story list. ContentsUpdate decides whether the chapter is
 * unlocked and styles the row to match, and a click opens CastStoryDetail for that chapter.
 */
using System;
using System.Linq;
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
		public class CastStoryRow : ContentChildren<CastStoryRow>
		{
			#region inspector

			[SerializeField]
			private Image _imgBackground;

			[SerializeField]
			private Text _txtChapter;

			[SerializeField]
			private Button _btnContents;

			#endregion

			#region  fields

			private int _index;
			private CastData _castData;

			#endregion

			#region ProtectedMemberFunctions

			private void Start ()
			{
				// Clicks arriving before ContentsUpdate has supplied data are dropped here.
				_btnContents.OnClickAsObservable ().Where (_ => {
					return _castData != null;
				}).Subscribe (_ => {
					SoundManager.PlaySE ("OK");
					var detail = CastStoryDetail.ShowContents ();
					detail.ContentsUpdate (_castData, _index);

				});
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastData castData, int index)
			{
				_castData = castData;
				_index = index;
				// A chapter is unlocked when its number is below the chapter of the cast's current
				// scenario level. With Chapter 4, chapters 1 to 3 are enabled and chapter 4 is
				// not. Chapter 10 skips this test and unlocks only at max level.
				var enable = _index < _castData.ScenarioLevelsRow ().Chapter;
				if (index == 10) {
					enable = _castData.IsLevelMax ();
				}
				// Disabling only the Button component keeps a locked row visible while its clicks
				// are ignored.
				_btnContents.enabled = enable;
				_txtChapter.text = string.Format ("{0}章", _index);
				_txtChapter.color = enable ? Colors.lightYellow : Color.white;
				_imgBackground.LoadingTexture (string.Format ("sprites/casts/album/storybg"), enable ? "Normal" : "Empty");
			}

			#endregion
		}
	}
}
