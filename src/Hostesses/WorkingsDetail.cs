/*
 * A confirmation panel for sending one staff member on one job, showing the base pay, type bonus
 * and total. ContentsUpdate fills the panel and shows it. The Yes button dispatches the work, runs
 * the completion callback, and then dismisses the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.Utility;
using JALRERA.Hostesses;
using JALRERA.UI;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class WorkingsDetail : TweenBaseObject<WorkingsDetail> 
	{
		[Header("Workings Detail")]
		[SerializeField] RawImage _imgIcon;
		[SerializeField] Text _txtCharacterName;
		[SerializeField] Text _txtWorkName;
		[SerializeField] Text _txtWorkTime;
		[SerializeField] Text _txtBaseReward;
		[SerializeField] Text _txtBonusReward;
		[SerializeField] Text _txtBonusValue;
		[SerializeField] Text _txtTotalReward;
		[SerializeField] Button _btnYes;

		WorksRow _worksRow;
		CharactersRow _charactersRow;

		Action _onCompletion;
	
		protected override void Start () 
		{
			base.Start ();
			this._btnYes.OnClickAsObservable().Subscribe (_ => {
				SoundManager.PlaySE("OK" , 0.0f);
				// Relies on ContentsUpdate having set both rows before the button is pressed.
				this._charactersRow.DispatchWork(this._worksRow.ID);
				if (this._onCompletion != null) this._onCompletion();
				Dismiss();
			});
		}

		public void ContentsUpdate(CharactersRow charactersRow,WorksRow worksRow,Action onCompletion=null)
		{
			this._charactersRow = charactersRow;
			this._worksRow = worksRow;
			this._onCompletion = onCompletion;
			this._imgIcon.LoadingTexture ("sprites/staff/characters", this._charactersRow.ID);
			this._txtCharacterName.text = this._charactersRow.Name;
			this._txtWorkName.text = this._worksRow.Name;
			this._txtWorkTime.text = this._worksRow.Minute.Times ();
			this._txtBaseReward.text = string.Format ("{0}" ,this._worksRow.Money.Numbers ());

			// The bonus applies only when the character's type matches the job's type or the
			// character is a balance type.
			if (this._charactersRow.Type == this._worksRow.Type || _charactersRow.IsBalanceType()) 
			{
				if (this._charactersRow.WorkingBonus() > 0.0f) 
				{
					// With Money 1000 and a bonus of 0.2, this shows +200, the P0 format gives a
					// whole-number percentage, and the total below is 1200.
					this._txtBonusReward.text = string.Format ("+{0}" ,(this._worksRow.Money * this._charactersRow.WorkingBonus()).Numbers ());
					this._txtBonusValue.text = string.Format ("{0}UP", this._charactersRow.WorkingBonus().ToString("P0"));
				} 
				else 
				{
					this._txtBonusReward.text ="なし";
					this._txtBonusValue.text = string.Empty;
				}
				// A bonus of zero or less still goes into this total, even though the bonus labels
				// show the fixed text.
				this._txtTotalReward.text = string.Format("{0}" , (this._worksRow.Money * (1.0f +this._charactersRow.WorkingBonus())).Numbers ());
			} 
			else 
			{
				this._txtBonusReward.text ="なし";
				this._txtBonusValue.text = string.Empty;
				// The total reuses the already formatted base text.
				this._txtTotalReward.text = this._txtBaseReward.text;
			}
			Show ();
		}
	}
}
