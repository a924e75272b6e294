/*
 * Fills one shop row from a present record and a cast record, then picks one of three layouts:
 * avatar items, items bought with money, or items bought with the other currency. ContentsUpdate
 * must run before the buttons do anything, because every click is ignored while no present is set.
 * All three purchase buttons lead to the same ShowDetail, which opens a detail panel with the same
 * two records. ShowDetail also passes this row's OnPurchaseCompletion on to that panel's
 * completion event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using JALRERA.UI;
using JALRERA.Utility;

namespace JALRERA.Hostesses{
	
	/// <summary>
	/// ショップリストの行.
	/// </summary>
	public class ShopListRow : ContentChildren<ShopListRow> {

		[SerializeField] private Image _imgBackground = null;

		/// <summary>
		/// アイコン.
		/// </summary>
		[SerializeField] private RawImage _imgIcon = null;

		/// <summary>
		/// 名前.
		/// </summary>
		[SerializeField] private Text _txtName = null;

		/// <summary>
		/// プレゼントの値段.
		/// </summary>
		[SerializeField] private Text _txtPriceValue = null;

		/// <summary>
		/// プレゼントの概要.
		/// </summary>
		[SerializeField] private Text _txtDescription = null;

		/// <summary>
		/// アバター用の表示する額.
		/// </summary>
		[SerializeField] private GameObject _avatarMoneyFrame = null;

		/// <summary>
		/// アバター用の表示する額のテキスト.
		/// </summary>
		[SerializeField] private Text _txtAvatarMoneyValue = null;

		/// <summary>
		/// アイコン画像郡（コイン、クレジットカード、プレゼントアイテム)
		/// </summary>
		[SerializeField] private List<Image> _imgIcons = null;

		/// <summary>
		/// クレジット購入用のボタン.
		/// </summary>
		[SerializeField] private Button _btnPurchaseCredit = null;

		/// <summary>
		/// 現金購入用のボタン.
		/// </summary>
		[SerializeField] private Button _btnPurchaseMoney = null;

		/// <summary>
		/// アバター購入用のボタン.
		/// </summary>
		[SerializeField] private Button _btnPurchaseAvatar = null;

		/// <summary>
		/// 購入済み.
		/// </summary>
		[SerializeField] private GameObject _frameSoldOut = null;

		/// <summary>
		/// 購入した時のコールバック.
		/// </summary>
		public System.Action OnPurchaseCompletion;

		private PresentsRow _presentsRow;
		private CastsRow _castsRow;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start() {
			// Only one button is visible at a time, but each is filtered on _presentsRow, so a
			// click before ContentsUpdate does nothing.
			this._btnPurchaseCredit.OnClickAsObservable()
				.Where(_ => this._presentsRow != null)
				.Subscribe(_ => {
					JALRERA.Manager.SoundManager.PlaySE("OK");
					this.ShowDetail();
				});

			this._btnPurchaseMoney.OnClickAsObservable()
				.Where(_ => this._presentsRow != null)
				.Subscribe(_ => {
					JALRERA.Manager.SoundManager.PlaySE("OK");
					this.ShowDetail();
				});

			this._btnPurchaseAvatar.OnClickAsObservable()
				.Where(_ => this._presentsRow != null)
				.Subscribe(_ => {
					JALRERA.Manager.SoundManager.PlaySE("OK");
					this.ShowDetail();
				});

            this._imgBackground.LoadingTexture("sprites/utility/rowbackground", "Normal");
        }

        /// <summary>
        /// 詳細を表示する
        /// </summary>
        private void ShowDetail(){
			// Each click builds a new detail panel rather than reusing one.
			var detail = ShopDetail.Create ();
			detail.ContentsUpdate(this._presentsRow, this._castsRow);
			detail.Show();
			detail.SetParent( JALRERA.Manager.UIManager.DefaultCanvas.transform );
			if(this.OnPurchaseCompletion != null){
				// The callback is read at click time, so OnPurchaseCompletion must be assigned
				// before the click to reach this panel.
				detail.OnPurchaseComplete += this.OnPurchaseCompletion;
			}
		}

		/// <summary>
		/// 内容を更新.
		/// </summary>
		/// <param name="presentsRow">Presents row.</param>
		/// <param name="castsRow">Casts row.</param>
		public void ContentsUpdate(PresentsRow presentsRow, CastsRow castsRow){
			// Both records must be non-null: the present is dereferenced below and castsRow.ID is
			// read for the sold-out check.
			this._presentsRow = presentsRow;
			this._castsRow = castsRow;
			
			this._imgIcon.LoadingTexture("sprites/presents", this._presentsRow.ID);
			this._txtName.text = string.Format("{0}", this._presentsRow.Name);
			this._txtDescription.text = this._presentsRow.Description;

			// Avatar items show two figures: Money in the avatar frame and Dia as the main price.
			// The description is hidden to make room.
			if(this._presentsRow.IsAvatar){
				this._avatarMoneyFrame.SetActive(true);
				this._txtAvatarMoneyValue.text = string.Format("{0}", this._presentsRow.Money.Numbers());
				this._txtDescription.gameObject.SetActive(false);
				// _imgIcons needs at least two entries: index 0 marks a Money price and index 1 a
				// Dia price.
				this._imgIcons[0].gameObject.SetActive(false);
				this._imgIcons[1].gameObject.SetActive(true);
				this._txtPriceValue.color = Colors.pink;
				this._txtPriceValue.text = string.Format("{0}", this._presentsRow.Dia.Numbers());
				this._btnPurchaseCredit.gameObject.SetActive(false);
				this._btnPurchaseMoney.gameObject.SetActive(false);
				this._btnPurchaseAvatar.gameObject.SetActive(true);
			}else{
				this._avatarMoneyFrame.SetActive(false);
				this._btnPurchaseAvatar.gameObject.SetActive(false);
				// For non-avatar items, IsMoney decides both the currency and the button. For
				// example, a Money item shows its Money value in yellow with icon 0 and the money
				// button.
				if(this._presentsRow.IsMoney()){
					this._btnPurchaseCredit.gameObject.SetActive(false);
					this._btnPurchaseMoney.gameObject.SetActive(true);
					this._txtPriceValue.text = string.Format("{0}", this._presentsRow.Money.Numbers());
					this._txtPriceValue.color = Color.yellow;
					this._imgIcons[0].gameObject.SetActive(true);
					this._imgIcons[1].gameObject.SetActive(false);
				}else{
					this._btnPurchaseCredit.gameObject.SetActive(true);
					this._btnPurchaseMoney.gameObject.SetActive(false);
					this._txtPriceValue.text = string.Format("{0}", this._presentsRow.Dia.Numbers());
					this._txtPriceValue.color = Colors.pink;
					this._imgIcons[0].gameObject.SetActive(false);
					this._imgIcons[1].gameObject.SetActive(true);
				}
			}

			// The mark is set on and off explicitly, so calling ContentsUpdate again with other
			// records never leaves a stale sold-out state.
			if(this._presentsRow.IsAvatarPurchared(castsRow.ID)){
				this._frameSoldOut.SetActive(true);
			}else{
				this._frameSoldOut.SetActive(false);
			}
		}

	}
}
