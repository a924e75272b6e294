/*
 * One job row in the dispatch list. ContentsUpdate lays the row out as locked or released. A click
 * opens WorkingsDetail for the same character and job, and confirming there calls this row's
 * completion callback, which WorkingsList sets to its DispatchWorker.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using JALRERA.UI;
using JALRERA.Manager;
using JALRERA.Hostesses;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
	public class WorkingsListRow : ContentChildren<WorkingsListRow> 
	{
		[SerializeField] Image _imgBackground;
		[SerializeField] GameObject _frameNormal;
		[SerializeField] Button _btnWorkings;
		[SerializeField] Text _txtWorkName;
		[SerializeField] GameObject _frameWorksIcon;
		[SerializeField] List<RawImage> _worksFrame;
		[SerializeField] Text _txtTypeValue;
		[SerializeField] Text _txtTimeValue;
		[SerializeField] Text _txtMoneyValue;
		[SerializeField] GameObject _imgRock;

		WorksRow _worksRow;
		CharactersRow _charactersRow;

		Action _onCompletion;
	
		// Property

		public WorksRow WorksRow 
		{ 
			get { return this._worksRow; } 
			set { this._worksRow= value; } 
		}

		public CharactersRow CharactersRow
		{
			get { return this._charactersRow; } 
			set { this._charactersRow= value; } 
		}

		void Start()
		{			
			// Ignores clicks until ContentsUpdate has set both rows.
			this._btnWorkings.OnClickAsObservable().Where(_ => this._charactersRow != null && this._worksRow != null).Subscribe (_ => {
				SoundManager.PlaySE("OK" , 0.0f);
				var detail = WorkingsDetail.ShowContents();
				// The detail panel calls this only from its Yes button, after the work is
				// dispatched.
				detail.ContentsUpdate(this._charactersRow, this._worksRow,()=> {
					if (this._onCompletion != null) this._onCompletion();
				});
			});
		}

		public void ContentsUpdate(CharactersRow charactersRow,WorksRow worksRow,Action onCompletion)
		{
			this._charactersRow = charactersRow;
			this._worksRow = worksRow;
			this._onCompletion = onCompletion;

			bool released = this._worksRow.IsReleased ();
			// For a locked job, the button component is disabled, and the lock image and Empty
			// background are shown instead of the details.
			this._btnWorkings.enabled = released;
			this._frameNormal.SetActive(released);
			this._frameWorksIcon.SetActive (released);
			this._imgRock.SetActive(!released);

			this._imgBackground.LoadingTexture("sprites/works/background", released ? "Normal" : "Empty");

			if (released) 
			{
				this._txtWorkName.text = this._worksRow.Name;
				this._txtTypeValue.text = this._worksRow.Type;
				this._txtTypeValue.color = this._worksRow.TypeColor ();

				this._worksFrame.ForEach (img => {
					// Each image gets the icon for its position in the list, found with IndexOf.
					img.LoadingTexture ("sprites/works/frame", worksRow.WorkIconName (this._worksFrame.IndexOf (img),false));
				});

				this._txtTimeValue.text = this._worksRow.Minute.Times ();
				this._txtMoneyValue.text = this._worksRow.Money.Numbers ();

				// A released job still stays non-interactable when CanDispatchWorker is false.
				// Interactable is set only for released jobs.
				this._btnWorkings.interactable = this._worksRow.CanDispatchWorker ();
			}
		}
	}
}
