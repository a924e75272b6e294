/*
 * Top bar showing money, currency and gacha ticket counts as formatted numbers, plus one image per
 * club ticket. Start sets up four per-frame polls, each calling its own update method only when
 * its value changes, and then hides the header. Show toggles the whole object, and ContentsUpdate
 * refreshes all four displays at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class Header : ContentChildren<Header>
		{
			#region inspector

			[SerializeField]
			private Text _txtMoneyValue;

			[SerializeField]
			private Text _txtDiaValue;

			[SerializeField]
			private Text _txtGachaValue;

			/// <summary>
			/// One image per ticket slot; the number of lit images shows
			/// DataManager.SaveData.CabaretClubTicket.
			/// </summary>
			[SerializeField]
			private List<RawImage> _imgTikets;

			#endregion

			#region ProtectedMemberFunctions

			private void Start ()
			{
				// DistinctUntilChanged lets the first polled value through, so each display fills
				// on the header's first active frame and later only when its value changes.
				this.UpdateAsObservable().Select(_ => DataManager.SaveData.Money).DistinctUntilChanged().Subscribe(_ => {
					MoneyUpdate();
				});
				this.UpdateAsObservable().Select(_ => DataManager.SaveData.Dia).DistinctUntilChanged().Subscribe(_ => {
					DiaUpdate();
				});
				this.UpdateAsObservable().Select(_ => DataManager.SaveData.CabaretClubTicket).DistinctUntilChanged().Subscribe(_ => {
					TicketUpdate();
				});

		this.UpdateAsObservable().Select(_ => Items.GetRow(ItemID.GachaTicket).Count()).DistinctUntilChanged().Subscribe(_ => {
			GachaUpdate();
		});

				Show (false);
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate ()
			{
				DiaUpdate ();
				TicketUpdate ();
				MoneyUpdate ();
		GachaUpdate();
			}

			void MoneyUpdate ()
			{
				_txtMoneyValue.text = DataManager.SaveData.Money.Numbers ();
			}

			void DiaUpdate ()
			{
				_txtDiaValue.text = DataManager.SaveData.Dia.Numbers ();
			}

			void TicketUpdate ()
			{
				_imgTikets.ForEach (img => {
					// Slot i is white when i is below the ticket count and gray otherwise: with 5
					// images and 2 tickets, slots 0 and 1 are white and slots 2 to 4 are gray.
					img.color = _imgTikets.IndexOf (img) < DataManager.SaveData.CabaretClubTicket ? Color.white : Color.gray;
				});
			}

		void GachaUpdate(){
			_txtGachaValue.text = Items.GetRow(ItemID.GachaTicket).Count().Numbers();
		}

			/// <summary>
			/// While the object is inactive, the per-frame polls set up in Start do not run.
			/// </summary>
			public void Show (bool isShown)
			{
				this.gameObject.SetActive (isShown);
			}
			#endregion
		}
	}
}
