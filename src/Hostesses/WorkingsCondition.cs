/*
 * Shows a staff member's current job: its name, a countdown text and gauge while it runs, and the
 * earned money once it ends. Assigning CharactersRow loads the job and sets up the frames. Start
 * then checks at most once per second and redraws only when the remaining time changes. When the
 * job is finished, it hands the job to OnWorkingsComplete.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using JALRERA.UI;
using JALRERA.Hostesses;
using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
	public class WorkingsCondition : ContentChildren<WorkingsCondition>
	{
		[Header("Name")]
		[SerializeField] GameObject _frameWorkName;
		[SerializeField] Text _txtWorkName;

		[Header("Time")]
		[SerializeField] GameObject _frameWorkTime;
		[SerializeField] Image _imgWorkGauge;
		[SerializeField] Text _txtWorkTime;

		[Header("Money")]
		[SerializeField] GameObject _frameMoney;
		[SerializeField] Text _txtMoneyValue;

		Workings _workings;
		CharactersRow _charactersRow;

		Action<Workings> _onWorkingsComplete;
	
		// Property

		public Workings Workings{ get{ return this._workings; } }

		public CharactersRow CharactersRow
		{
			set
			{
				this._charactersRow = value;

				this.UpdateCharacter ();
			}
		}

		public Action<Workings> OnWorkingsComplete
		{
			set
			{
				this._onWorkingsComplete = value;
			}
		}

		// Workings
		public void UpdateWorkings () 
		{
			// Needs CharactersRow to be assigned first. A null result means there is no job, and
			// the update loop in Start skips that case.
			this._workings = _charactersRow.Workings ();
		}

		// Character Update
		void UpdateCharacter () 
		{
			UpdateWorkings ();

			this._frameWorkName.SetActive(true);

			if (_workings != null) 
			{
				this._txtWorkName.text = this._workings.Work ().Name;
				this._frameWorkTime.SetActive(true);
			} 
			else 
			{
				// With no job, the name frame shows a fixed label and the time frame is hidden.
				// The money frame is optional, which is why it is null-checked everywhere.
				this._txtWorkName.text = "待機中";
				this._frameWorkTime.SetActive(false);
				if (this._frameMoney != null)this._frameMoney.SetActive(false);
			}
		}

		void Start()
		{
			this.UpdateAsObservable()
				.Where (_ => this._workings != null)
				.ThrottleFirst(TimeSpan.FromSeconds(1))
				.Select(_ => this._workings.TimeLimit())
				.DistinctUntilChanged()
				.Subscribe (timeLimit => {
					if (this._workings.IsFinished ()) 
					{
						// A forced finish waits 2.5 seconds before the money frame replaces the
						// name and time frames; a normal finish does this at once.
						SystemManager.CallWaitForSeconds (this._workings.IsForceFinished () ? 2.5f : 0.0f, () => {

							if (this._frameMoney != null)
							{
								this._frameMoney.SetActive (true);
								this._txtMoneyValue.text = this._workings.MoneyBonus ().Numbers ();
							}
							this._frameWorkName.SetActive (false);
							this._frameWorkTime.SetActive (false);

							if (this._onWorkingsComplete != null)
							{
                                this._onWorkingsComplete(this._workings);
							}
						});
					} 
					else 
					{
						// Until the tutorial is completed, StartTime is reset to now on each tick.
						if (!TutorialManager.IsCompleted ()) this._workings.StartTime = System.DateTime.Now;

						if (this._frameMoney != null)this._frameMoney.SetActive(false);
						this._frameWorkName.SetActive(true);
						this._frameWorkTime.SetActive(true);

						this._txtWorkTime.text = timeLimit.Times ();

						// This is the ratio of timeLimit to the job's Minute. For example,
						// timeLimit 15 with Minute 60 gives 0.25, so the gauge's anchorMax.x
						// becomes 0.75; it reaches 0 as the ratio reaches 1.
						float remainingRatio = (float)timeLimit / this._workings.Work().Minute;
						this._imgWorkGauge.rectTransform.anchorMax = new Vector2 (1.0f - remainingRatio, 1.0f);
					}
				});
		}
	}
}
