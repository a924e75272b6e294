/*
 * Lists every job as a row for one staff member. Each row's dispatch ends in DispatchWorker, which
 * closes the list and then calls the caller's completion callback.
 */
using System;
using UnityEngine;
using JALRERA.Utility;
using JALRERA.UI;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class WorkingsList : BaseListContents<WorkingsList> 
	{
		Action _onCompletion;

		protected override void Start ()
		{
			// Set before base.Start so that the base class sees it.
			this._escapeContentsUpdate = true;
			base.Start ();
		}

		public void ContentsUpdate(CharactersRow charactersRow,Action onCompletion)
		{
			base.ContentsUpdate ();
			this._onCompletion = onCompletion;

			Works.Rows().ForEach (worksRow =>
			{
				var row = ContentChildren<WorkingsListRow>.Create();
				row.ContentsUpdate(charactersRow ,worksRow ,DispatchWorker);
				row.SetParent(this._rectContentsParent);
			});
		}

		public void DispatchWorker()
		{
			Dismiss ();
			if (this._onCompletion != null) this._onCompletion ();
		}
	}
}
