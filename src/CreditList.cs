/*
 * Lists the paid-currency packs as CreditListRow items. While
 * SystemManager.IsFirstDiaItemPurcharse is false, the first special pack is added at the top;
 * every non-special pack then follows in table order. UpdateContents makes the protected rebuild
 * callable from outside.
 */
using DG.Tweening;
using LitJson;
using Live2D.UnitySample;
using NAsoft_EasyFlow;
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.ExSpriteAnimationUGUI;
using JALRERA.Utility;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CreditList : BaseListContents<CreditList>
		{
			#region PublicMemberFunctions

			protected override void ContentsUpdate ()
			{
				base.ContentsUpdate ();

				if (!SystemManager.IsFirstDiaItemPurcharse) {
					var listRow = ContentChildren<CreditListRow>.Create ();
					// Find returns the first row marked Special, or null if there is none.
					listRow.DiasRow = Dias.Rows ().Find (row => {
						return row.Special;
					});
					listRow.SetParent (_rectContentsParent);

				}
				Dias.Rows ().FindAll (row => {
					return !row.Special;
				}).ForEach (row => {
					var listRow = ContentChildren<CreditListRow>.Create ();
					listRow.DiasRow = row;
					listRow.SetParent (_rectContentsParent);
				});

			}

			public void UpdateContents ()
			{
				ContentsUpdate ();
			}

			#endregion
		}
	}
}
