/*
 * One selectable order row: a toggle wrapper that shows the order's name and price and keeps the
 * OrdersRow for the list to read back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class OrderListRow : ContentChildren<OrderListRow>
	{
		[SerializeField]
		Toggle	_toggleContents;
		[SerializeField]
		Text	_txtOrderName;
		[SerializeField]
		Text	_txtOrderPrice;

		OrdersRow	_ordersRow;

		public bool	IsOn
		{
			get{ return _toggleContents.isOn;}
		}

		public ToggleGroup ToggleGroup
		{
			set{ _toggleContents.group = value;}
		}

		public OrdersRow	OrdersRow {
			get { return _ordersRow; }
		}

		void Start()
		{
			_toggleContents.OnValueChangedAsObservable ().Subscribe (isOn => {
				// The sound plays only when the toggle turns on, not when the group turns it off.
				if(isOn)
					SoundManager.PlaySE("Select");
			});
		}

		public void ContentsUpdate(OrdersRow ordersRow)
		{
			_ordersRow = ordersRow;

			_txtOrderName.text = _ordersRow.Name;
			// Drinks are pink and every other order is orange.
			_txtOrderName.color = _ordersRow.IsDrink() ? Colors.pink : Colors.orange;
			_txtOrderPrice.text = _ordersRow.Money.Numbers();
		}
	}
}
