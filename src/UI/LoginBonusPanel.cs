/*
 * A login bonus panel that marks each day row as collected, current or upcoming from the saved
 * login day. It grants the current day's item and plays the current row's get animation. Half a
 * second later it shows an OK dialog, and closing that dialog dismisses the panel. The panel drops
 * in from 2000 units above to y 100 and leaves the same way.
 */
using System.Collections.Generic;
using JALRERA.Utility;

namespace JALRERA.UI
{
	/// <summary>
	/// ログインボーナスパネル.
	/// </summary>
	public class LoginBonusPanel : TweenBaseObject<LoginBonusPanel>
	{

		[UnityEngine.SerializeField]
		private List<LoginBonusPanelRow> _listBonusRows = new List<LoginBonusPanelRow> (7);

		protected override void Start ()
		{
			base.Start ();
			_btnClose.enabled = false;
			ContentsUpdate ();
		}

		protected void ContentsUpdate ()
		{
			// listupdate
			this._listBonusRows.ForEach (row => {
				// Day numbers come from list position via IndexOf, so each row must appear only
				// once; with CurrentLoginDay 3, days 1 and 2 are collected, day 3 is current and
				// later days are neither.
				int index = this._listBonusRows.IndexOf(row);
					int day = index + 1; // 表示用の日数
					this._listBonusRows [index].Data = new LoginBonusData () {
						Day = day,
						IsGet = Manager.DataManager.SaveData.CurrentLoginDay > day,
						IsCurrent = Manager.DataManager.SaveData.CurrentLoginDay == day,
						ItemID = Hostesses.LoginBonus.GetRow(day).GetItemID()
					};
			});
			// enable get bonus
			var bonus = Hostesses.LoginBonus.GetRow(Manager.DataManager.SaveData.CurrentLoginDay);
			var itemsRow = Hostesses.Items.GetRow(bonus.ItemID);
			// The item is granted each time ContentsUpdate runs, before any animation starts.
			itemsRow.Add(bonus.Value);
			// Find returns null when no row is current, for example with a login day of 0 or one
			// past the last row, and the call then throws.
			this._listBonusRows.Find (row => row.Data.IsCurrent).PlayGetAnimation (()=>{
				Manager.SystemManager.CallWaitForSeconds(0.5f,()=>{
					Dialog.Create (DialogStyle.OK, string.Format("<size=56>「{0} <size=44>× {1}</size>」\n獲得しました！</size>", itemsRow.Name, bonus.Value.Numbers()), _=>Dismiss()).Show();
				});
			});

		}

		protected override void ShowAnimation ()
		{
			_animationContents.transform.localPosition = new UnityEngine.Vector2 (0, 2000);
			iTween.MoveTo (_animationContents.gameObject, iTween.Hash (
				"y", 100f,
				"islocal", true,
				"time", 1f,
				"easeType", iTween.EaseType.easeOutCubic
			));
		}
		protected override void CloseAnimation ()
		{
			iTween.MoveTo (_animationContents.gameObject, iTween.Hash (
				"y", 2000f,
				"islocal", true,
				"time", 1f,
				"oncomplete", "CloseComplete",
				"oncompletetarget", gameObject,
				"easeType", iTween.EaseType.easeOutCubic
			));
		}


	}
}
