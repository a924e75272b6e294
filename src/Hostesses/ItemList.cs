/*
 * Refreshes the shop list through the base class, then adds one ItemListRow under the contents
 * parent for each row Items.ShopRows returns, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class ItemList : BaseListContents<ItemList>
	{
		protected override void ContentsUpdate ()
		{
			base.ContentsUpdate ();

			Items.ShopRows().ForEach(itemsRow =>
				{
					var itemListRow = ContentChildren<ItemListRow>.Create();
					itemListRow.ContentsUpdate(itemsRow);
					itemListRow.SetParent(_rectContentsParent);
				});
		}
	}
}
