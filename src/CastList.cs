/*
 * Lists every cast as a CastListRow and rebuilds the list whenever the current cast changes, for
 * example after the change item is used on the detail page. Closing the list unloads the current
 * scene.
 */
using System;
using System.Linq;
using JALRERA.Manager;
using JALRERA.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastList : BaseListContents<CastList>
		{
			#region ProtectedMemberFunctions

			protected override void Start ()
			{
				base.Start ();

				OnCloseComplete += () => {
					UIManager.UnloadCurrentScene ();
				};

				var currentCast = Casts.CurrentRow ();
				// Polls Casts.CurrentRow() each frame. DistinctUntilChanged passes the first value
				// at once, and comparing it with the value captured above skips that first pass,
				// so the list is rebuilt only on a real change.
				this.UpdateAsObservable ().Select (_ => Casts.CurrentRow ()).DistinctUntilChanged ().Subscribe (castsRow => {
					if (currentCast != castsRow) {
						currentCast = castsRow;
						ContentsUpdate ();
					}
				});
			}

			#endregion

			#region PublicMemberFunctions

			protected override void ContentsUpdate ()
			{
				base.ContentsUpdate ();

				Casts.Rows ().ForEach (row => {
					var castListRow = ContentChildren<CastListRow>.Create ();
					castListRow.ContentsUpdate (row);
					castListRow.SetParent (_rectContentsParent);
				});
			}

			#endregion
		}

	}
}
