/*
 * One purchasable pack. Setting DiasRow fills the title with the pack's Count, the description,
 * and the price formatted by Numbers() followed by 円, and special packs get pink outlines. The
 * purchase button plays a sound and passes the row's Identifier to PurchaseManager.BuyItem, and
 * Start loads the shared row background.
 */
using JALRERA.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using JALRERA.UI.uGUI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CreditListRow : ContentChildren<CreditListRow>
		{
			#region inspector

			[SerializeField]
			private Image _imgBackground;

			[SerializeField]
			private Text _txtTitle;

			[SerializeField]
			private Text _txtDescription;

			[SerializeField]
			private Text _txtPrice;

			[SerializeField]
			private Button _btnPurchase;

			#endregion

			#region  fields

			private DiasRow _diasRow;

			#endregion

			#region  properties

			/// <summary>
			/// Write-only: assigning it refreshes the texts at once. CreditList sets it right after
			/// Create, before this row's Start has run.
			/// </summary>
			public DiasRow DiasRow {
				set {
					_diasRow = value;
					ContentsUpdate ();
				}
			}

			#endregion

			#region ProtectedMemberFunctions

			private void Start ()
			{
				_btnPurchase.OnClickAsObservable ().Subscribe (_ => {
					SoundManager.PlaySE ("OK");
					// Only the identifier is passed on; the purchase flow itself is handled by
					// PurchaseManager.
					PurchaseManager.BuyItem (_diasRow.Identifier);
				});

				_imgBackground.LoadingTexture ("sprites/utility/rowbackground", "Normal");
			}

			#endregion

			#region PublicMemberFunctions

			private void ContentsUpdate ()
			{
				_txtTitle.text = string.Format ("キュレジット ×{0}", _diasRow.Count);
				_txtDescription.text = string.Format ("{0}", _diasRow.Description);
				_txtPrice.text = string.Format ("{0}円", _diasRow.Price.Numbers ());

				if (_diasRow.Special) {
					_txtTitle.GetComponent<uGUIRichOutline> ().effectColor = Colors.pink;
					_txtDescription.GetComponent<uGUIRichOutline> ().effectColor = Colors.pink;
					_txtPrice.GetComponent<uGUIRichOutline> ().effectColor = Colors.pink;

				}
			}

			#endregion
		}
	}
}
