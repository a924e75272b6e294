/*
 * Shows one cast member's profile page. ContentsUpdate(CastsRow) stores the row, then rebuilds the
 * images, the name, one profile row per question and which buttons are visible. The avatar and
 * album buttons open their own screens and give them the same row. The change button opens the
 * item screen for the mediator item; once the item is used, the row is selected and an OK dialog
 * rebuilds the page. Start wires the buttons once, so each handler reads _castsRow when it is
 * clicked, not when it was subscribed.
 */
using System;
using System.Linq;
using NAsoft_EasyFlow;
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
		public class CastDetail : BaseListContents<CastDetail>
		{
			#region inspector

			[Header("Button")]
			[SerializeField]
			private Button _btnAvater;

			[SerializeField]
			private Button _btnAlbum;

			[SerializeField]
			private Button _btnChange;

			[Header("Contents")]
			[SerializeField]
			private Image _imgBackground;

			[SerializeField]
			private RawImage _imgRibbon;

			[SerializeField]
			private Image _imgCast;

			[SerializeField]
			private Text _txtName;

			[SerializeField]
			private JALRERA.UI.uGUI.uGUIRichOutline _outlineName;

			[Header("Description")]
			[SerializeField]
			private GameObject _frameDesc;

			[SerializeField]
			private Text _txtDescTitle;

			[SerializeField]
			private Text _txtDescValue;

			#endregion

			#region  fields

			/// <summary>
			/// The row on show, set by ContentsUpdate(CastsRow) and read by all three button
			/// handlers, so it must be set before any click.
			/// </summary>
			private CastsRow _castsRow;

			#endregion

			#region ProtectedMemberFunctions

			protected override void Start ()
			{
				base.Start ();

				_btnAvater.OnClickAsObservable ().Subscribe (_ => {
					SoundManager.PlaySE ("OK");
					
					var avatarDetail = CastAvatar.ShowContents ();
					avatarDetail.CastsRow = _castsRow;
				});
				
		_btnAlbum.OnClickAsObservable ().Subscribe (_ => {
			SoundManager.PlaySE ("OK");
			
			var albumDetail = CastAlbum.ShowContents ();
			albumDetail.CastsRow = _castsRow;
				});

				_btnChange.OnClickAsObservable ().Subscribe (_ => {
					SoundManager.PlaySE ("OK");

					var itemDetail = ItemDetail.ShowContents ();
					itemDetail.ContentsUpdate (Items.GetRow (ItemID.BoysMediator), null, _castsRow);
					itemDetail.OnUseItemComplete += () => {
						// Selecting before the dialog means the ContentsUpdate run from the dialog
						// callback sees IsSelected() as true and leaves the change button hidden.
						_castsRow.Select ();

						var dialog = Dialog.Create (DialogStyle.OK, string.Format ("{0} に指名変更しました。", _castsRow.Name), obj => {
							ContentsUpdate ();
						});
						dialog.Show ();
					};
				});
			}

			#endregion


			#region PublicMemberFunctions

			/// <summary>
			/// Every button and frame is first reset to a fixed state, and the change button is
			/// turned back on at the end only for a cast that is enabled and not already selected.
			/// </summary>
			protected override void ContentsUpdate ()
			{
				base.ContentsUpdate ();

				_imgRibbon.LoadingTexture (string.Format ("sprites/casts/ribbons"), _castsRow.ID);
				_imgCast.LoadingTexture (string.Format ("sprites/casts/characters"), _castsRow.ID);
				_imgBackground.LoadingTexture (string.Format ("sprites/casts/panelbackground"), _castsRow.ID);

				_txtName.text = _castsRow.Name;
				_outlineName.effectColor = _castsRow.Color ();

				_btnAlbum.gameObject.SetActive (true);
				_btnAvater.gameObject.SetActive (true);
				_btnChange.gameObject.SetActive (false);
				_frameDesc.SetActive (false);
				_scrollRect.gameObject.SetActive (true);
				var castData = Casts.GetData (_castsRow.ID);
				// One CastProfileListRow per question row, each reading its answer from the same
				// castData.
				CastQuestions.Rows ().ForEach (row => {
					var castProfileListRow = ContentChildren<CastProfileListRow>.Create ();
					castProfileListRow.ContentsUpdate (castData, row);
					castProfileListRow.SetParent (_rectContentsParent);
				});

				if (!_castsRow.IsSelected ()) {
					if (_castsRow.Enable) {
						_btnChange.gameObject.SetActive (true);
					}
				}
			}

			/// <summary>
			/// Public entry point; the stored row is what the protected rebuild and the button
			/// handlers use.
			/// </summary>
			public void ContentsUpdate (CastsRow castsRow)
			{
				_castsRow = castsRow;
				ContentsUpdate ();
			}

			#endregion
		}
	}
}
