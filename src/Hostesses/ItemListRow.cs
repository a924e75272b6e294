/*
 * One shop entry. ContentsUpdate fills the icon, name, price and description according to the item
 * type. The purchase button opens an ItemShopDetail for this row's item. For Money and MovieReward
 * items it calls ContentsUpdate again when that detail closes, so the row re-reads
 * MoneyItems.GetCurrentRow or CanSpecialReward.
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
	public class ItemListRow : ContentChildren<ItemListRow> 
	{
		[SerializeField]
		private Image _imgBackground;

		[SerializeField]
		private RawImage _imgItem;
		[SerializeField]
		private Text _txtName;
		[SerializeField]
		private Text _txtPrice;
		[SerializeField]
		private Text _txtDescription;
		[SerializeField]
		private RawImage _imgCredit;
		[SerializeField]
		private Text _txtPurchase;
		[SerializeField]
		private Button _btnPurchase;
		[SerializeField]
		private GameObject _frameSoldOut;

		private ItemsRow _itemsRow;

		private void Start()
		{
			_btnPurchase
				.OnClickAsObservable()
				.Where(_ => _itemsRow != null)
				.Subscribe(_ =>
				{
					SoundManager.PlaySE("OK");

					var detail = TweenBaseObject<ItemShopDetail>.ShowContents();
					detail.ItemsRow = _itemsRow;

					if (_itemsRow.GetItemID() == ItemID.Money || _itemsRow.GetItemID() == ItemID.MovieReward)
					{
						detail.OnCloseComplete += () =>
						{
							ContentsUpdate(_itemsRow);
						};
					}
				});

			_imgBackground.LoadingTexture("sprites/utility/rowbackground", "Normal");
		}

		public void ContentsUpdate(ItemsRow itemsRow)
		{
			_itemsRow = itemsRow;
			_imgItem.LoadingTexture("sprites/items", _itemsRow.ID);
			_txtDescription.text = _itemsRow.Description;

			switch (_itemsRow.GetItemID())
			{
				// Default rows show "Name × Value" and take their price from Dia.
				default:
					_txtName.text = string.Format("{0} × {1}", _itemsRow.Name, _itemsRow.Value);
					_txtPrice.text = string.Format("{0}", _itemsRow.Dia);
					break;

				// Hides the price block and credit icon and relabels the button. When no special
				// reward is available, it shows the sold-out frame and replaces the description
				// with a waiting message.
				case ItemID.MovieReward:
					_txtName.text = string.Format("{0}", _itemsRow.Name);
					_txtPrice.transform.parent.gameObject.SetActive(false);
					_imgCredit.gameObject.SetActive(false);
					_txtPurchase.text = "視聴";
					if (!DataManager.SaveData.CanSpecialReward())
					{
						_frameSoldOut.SetActive(true);
						_txtDescription.text = "入荷までしばらくお待ちください...";
					}
					break;

				// The name and price come from the current money level row: its level and money
				// amount go into the name, and its Value becomes the price.
				case ItemID.Money:
					var currentRow = MoneyItems.GetCurrentRow();
					_txtName.text = string.Format("{0} Lv.{1} {2}マニー", _itemsRow.Name, currentRow.Level, currentRow.Money.Numbers());
					_txtPrice.text = string.Format("{0}", currentRow.Value);
					break;
			}
		}
	}
}
