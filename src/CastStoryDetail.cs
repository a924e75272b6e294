/*
 * Confirmation panel for replaying one chapter of a cast's story. ContentsUpdate stores the cast
 * data and chapter number, shows the chapter in the title, and shows the special button only when
 * premium is released for that chapter. Each button first calls OpenChapterReflection with its own
 * flags (none, true, or true and true) and then OpenChapter, which hides the lobby camera and
 * canvas, fades the BGM over 0.3 seconds and loads the cast's talk scene.
 */
using System;
using JALRERA.Manager;
using JALRERA.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastStoryDetail : TweenBaseObject<CastStoryDetail>
		{
			#region inspector

			[SerializeField]
			private Text _txtTitle;

			[SerializeField]
			private Button _btnAllPlay;

			[SerializeField]
			private Button _btnLastPlay;

			[SerializeField]
			private Button _btnSpecialPlay;

			#endregion

			#region fields

			/// <summary>
			/// Chapter number used in the title and passed on unchanged: 3 gives the title
			/// "3章を再生します".
			/// </summary>
			private int _index;
			private CastData _castData;

			#endregion

			#region  ProtectedMemberFunctions

			protected override void Start ()
			{
				base.Start ();

				_btnAllPlay.OnClickAsObservable ().Subscribe (_ => {
					CabaretClubTalkScene.OpenChapterReflection (_castData.CastID, _index);
					OpenChapter ();
				});

				_btnLastPlay.OnClickAsObservable ().Subscribe (_ => {
					CabaretClubTalkScene.OpenChapterReflection (_castData.CastID, _index, true);
					OpenChapter ();
				});

				_btnSpecialPlay.OnClickAsObservable ().Subscribe (_ => {
					CabaretClubTalkScene.OpenChapterReflection (_castData.CastID, _index, true, true);
					OpenChapter ();
				});
			}

			/// <summary>
			/// Shared tail of all three buttons; the chapter choice has already been passed through
			/// OpenChapterReflection before this loads the scene.
			/// </summary>
			private void OpenChapter ()
			{
				SoundManager.PlaySE("OK");
				UIManager.DefaultCamera.enabled = false;
				UIManager.DefaultCanvas.enabled = false;
				SoundManager.FadeOutBGM (0.3f);
				UIManager.LoadScene (_castData.SceneNameCabaretClubTalk (), true, 0f, true, null);
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastData castData, int index)
			{
				_castData = castData;
				_index = index;
				_txtTitle.text = string.Format ("{0}章を再生します", _index);

				_btnSpecialPlay.gameObject.SetActive (_castData.IsPremiumReleased (index));
			}

			#endregion
		}
	}
}
