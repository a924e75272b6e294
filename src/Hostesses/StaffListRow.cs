/*
 * Shows one staff member in the roster and handles taps on it. A short tap on a released member
 * opens the work list, collects finished work, or shows the time item for unfinished work. Holding
 * for more than 20 frames opens StaffDetail instead. WorkingsCondition calls back when work
 * completes, and the row then switches to a money display.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class StaffListRow : ContentChildren<StaffListRow>
	{
		[SerializeField]
		Button		_btnStaff;
		[SerializeField]
		Image		_imgBaseBG;
		[SerializeField]
		RawImage	_imgIcon;
		[SerializeField]
		Image		_imgIconFrame;
		[SerializeField]
		Image		_imgTypeBG;
		[SerializeField]
		Text		_txtLevel;
		[SerializeField]
		Text		_txtName;
		[SerializeField]
		WorkingsCondition	_workingsCondition;

		CharactersRow	_charactersRow;
		public CharactersRow	CharactersRow
		{
			get{ return _charactersRow;}
			set{ _charactersRow = value;}
		}

		/// <summary>
		/// Set by the owning list; it receives the money bonus of finished work just before that
		/// work is marked finished.
		/// </summary>
		public Action<int>	OnGetBonus;

		public void ContentsUpdate(CharactersRow charactersRow = null)
		{
			if (charactersRow != null)
				_charactersRow = charactersRow;

			// Unreleased members show only empty backgrounds, with no name, level, icon or working
			// panel.
			var isShow = _charactersRow.IsRelease();
			_imgIcon.enabled = isShow;
			_txtName.enabled = isShow;
			_txtLevel.enabled = isShow;
			if (isShow) {
				_txtName.text = _charactersRow.Name;
				_txtLevel.text = _charactersRow.IsLevelMax() ? "Max" : string.Format("Lv.{0}", _charactersRow.CurrentLevel());
				_imgIcon.LoadingTexture("sprites/staff/characters", _charactersRow.ID);
				_imgIconFrame.LoadingTexture("sprites/staff/iconframe", "Normal");
				_imgTypeBG.LoadingTexture("sprites/staff/iconbackground", _charactersRow.BGType());
				_imgBaseBG.LoadingTexture ("sprites/staff/background", _charactersRow.IsWorking() ? "Empty" : "Normal");
				_workingsCondition.gameObject.SetActive(true);
				_workingsCondition.CharactersRow = _charactersRow;
			} else {
				_workingsCondition.gameObject.SetActive(false);
				_imgBaseBG.LoadingTexture("sprites/staff/background", "Empty");
				_imgTypeBG.LoadingTexture("sprites/staff/iconbackground", "Empty");
				_imgIconFrame.LoadingTexture("sprites/staff/iconframe", "Empty");
			}
		}

		void OnWorkingsComplete(Workings workings)
		{
			// Only rows showing a released member are switched, and an enabled name marks that
			// state.
			if (_txtName.enabled) {
				_txtName.enabled = false;
				_txtLevel.enabled = false;
				_imgIcon.LoadingTexture ("sprites/staff/characters", "ID_Money");
				_imgBaseBG.LoadingTexture("sprites/staff/background", "Money");
				_imgTypeBG.LoadingTexture("sprites/staff/iconbackground", "Money");
				_imgIconFrame.LoadingTexture("sprites/staff/iconframe", "Normal");
			}
		}

		void Start ()
		{
			_workingsCondition.OnWorkingsComplete = OnWorkingsComplete;

			bool isLongTap = false;

			var clickObserver = _btnStaff.OnClickAsObservable ()
				.Where (_ => _charactersRow != null)
				.Select (_ => _charactersRow.Workings());

			clickObserver.Subscribe (workings => {
				// The click arrives on release, after the hold counter has run, so a long press
				// sets isLongTap and this check skips the tap action. An unreleased row is always
				// ignored.
				if (_charactersRow.IsRelease() && !isLongTap) {
					if (workings == null) {
						SoundManager.PlaySE("OK");
						var staffWorkingsList = TweenBaseObject<WorkingsList>.ShowContents();
						// The callback redraws this row after the work list has been used.
						staffWorkingsList.ContentsUpdate(_charactersRow, () => {
							ContentsUpdate();
						});
					} else {
						if (workings.IsFinished()) {
							SoundManager.PlaySE("Yui");
							if(OnGetBonus != null)
								OnGetBonus(workings.MoneyBonus());
							// The bonus is reported before Finished is called, and the row is
							// redrawn afterwards.
							workings.Finished();
							ContentsUpdate(_charactersRow);
						} else {
							SoundManager.PlaySE("OK");
							var itemDetail = TweenBaseObject<ItemDetail>.ShowContents();
							itemDetail.ContentsUpdate(Items.GetRow(ItemID.TimeSmooth), workings, null);
						}
					}
				}
			});

			// Emits a tick each frame from pointer down until pointer up. Repeat resubscribes
			// after each release, so the Scan count restarts at 1 on every press.
			var longtapObserver = _btnStaff.UpdateAsObservable ()
				.SkipUntil (_btnStaff.OnPointerDownAsObservable ())
				.TakeUntil (_btnStaff.OnPointerUpAsObservable ());
				
			longtapObserver.Select (_ => 1)
				.Scan ((sum, addCount) => sum + addCount)
				.Repeat ()
				.Subscribe (totalCount => {
					if(_charactersRow != null && _charactersRow.IsRelease())
					{
						if (totalCount <= 20) {
							isLongTap = false;
						} else if (totalCount > 20) {
							isLongTap = true;

							// Only frame 21 opens the detail, so a long hold opens it once.
							if (totalCount == 21) {
								SoundManager.PlaySE ("OK");
								TweenBaseObject<StaffDetail>.ShowContents ().ContentsUpdate (_charactersRow);
							}
						}
					}
				});
		}
	}
}
