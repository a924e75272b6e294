/*
 * Lists the current orders as toggles in one group and, once the popup has closed, hands the
 * chosen OrdersRow to SelectedOrdersRow.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class OrderList : BaseListContents<OrderList>
	{
		[Header("Contents")]

		[SerializeField]
		Button			_btnEnter;
		[SerializeField]
		Text			_txtEnterTitle;
		[SerializeField]
		ToggleGroup		_toggleGroup;

		public Action<OrdersRow>	SelectedOrdersRow;

		protected override void Start()
		{
			base.Start ();

			// Polled each frame, but DistinctUntilChanged updates the enter button only when the
			// any-selected state flips.
			gameObject.UpdateAsObservable().Select (_ => _toggleGroup.AnyTogglesOn()).DistinctUntilChanged ().Subscribe (isSelected => {
				_btnEnter.interactable = isSelected;
				_txtEnterTitle.color = isSelected ? Color.white : Color.gray;
			});

			_btnEnter.OnClickAsObservable ().Subscribe (_ => {
				SoundManager.PlaySE("TalkSelected");
				Close(() => {
					if(SelectedOrdersRow != null)
						SelectedOrdersRow( _rectContentsParent.GetComponentsInChildren<OrderListRow>().ToList().Find(row => row.IsOn).OrdersRow);
				});
			});
		}

		protected override void ContentsUpdate()
		{
			base.ContentsUpdate ();

			Orders.CurrentCastRows ().ForEach (ordersRow => {
				
				OrderListRow orderListRow = ContentChildren<OrderListRow>.Create();
				// Sharing one group lets at most one order be on.
				orderListRow.ToggleGroup = _toggleGroup;
				orderListRow.ContentsUpdate (ordersRow);
				orderListRow.SetParent(_rectContentsParent);
			});
		}
	}
}
