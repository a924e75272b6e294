/*
 * Shows the purchase panel for one present or avatar for a given character and carries out the
 * purchase. ContentsUpdate stores the present and character rows and chooses between two layouts.
 * Ordinary presents are priced in either money or Dia and use one Yes button. Avatars show both
 * prices and offer separate Dia, money and cancel buttons. Each purchase path calls
 * PresentsRow.Purchase, shows a shortfall or success dialog, raises OnPurchaseComplete only on
 * success, and dismisses the panel.
 */
using UniRx;

namespace JALRERA.Hostesses
{
    public class ShopDetail : UI.TweenBaseObject<ShopDetail>
    {
        #region DataMember

        //    ~ Shop Detail ~
        [UnityEngine.Header("Shop Detail")]
        [UnityEngine.SerializeField]
        UnityEngine.UI.RawImage     _imgIcon;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text         _txtName;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text         _txtDescription;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text         _txtPriceTitle;
        [UnityEngine.SerializeField]
        System.Collections.Generic.List<UnityEngine.UI.Image> _imgPriceIcon;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text         _txtPriceValue;
        [UnityEngine.SerializeField]
        UnityEngine.GameObject      _frameNormalButtons;

        //    ~ Shop Detail:Avatar ~
        [UnityEngine.Header("Shop Detail:Avatar")]
        [UnityEngine.SerializeField]
        UnityEngine.GameObject      _avatarMoneyFrame;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text         _txtAvatarMoneyValue;
        [UnityEngine.SerializeField]
        UnityEngine.GameObject      _frameAvatarButtons;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button       _btnAvatarCredit;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button       _btnAvatarMoney;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button       _btnAvatarNo;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button       _btnYes;

        PresentsRow                 _presentsRow;
        CastsRow                    _castsRow;
        readonly System.Collections.Generic.List<System.IDisposable> _avatarSubscriptions = new System.Collections.Generic.List<System.IDisposable>();

        /// <summary>
        /// Starts as an empty handler, so it can be raised without a null check; it fires only
        /// after a successful purchase.
        /// </summary>
        public event System.Action  OnPurchaseComplete  = () => { };

        #endregion


        #region Unity Methods

        /// <summary>
        /// The Yes button serves the ordinary-present layout, and it does nothing until
        /// ContentsUpdate has supplied a present.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            //  ~ 購入ボタン ~
            this._btnYes
                .OnClickAsObservable()  //  決定ボタンがタップされて
                .Where(_ =>             //      プレゼントデータを持っているなら
                    this._presentsRow != null
                )
                .Subscribe(_ =>
                {
                    JALRERA.Manager.SoundManager.PlaySE("OK");

                    // Passes true, the same value the avatar Dia button uses. On failure the
                    // dialog depends on whether this present is priced in money or in Dia.
                    if (!this._presentsRow.Purchase(this._castsRow, true))//   所有Dia or Moneyが不足している場合
                    {
                        if (this._presentsRow.IsMoney())
                        {
                            UI.Dialog.ShowMoneyConfirm();
                        }
                        else
                        {
                            UI.Dialog.ShowDiaConfirm(() => { CreditList.ShowContents(); });
                        }
                    }
                    else
                    {
                        UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{this._presentsRow.Name} 」\n</size>購入しました。").Show();
                        this.OnPurchaseComplete();
                    }
                    // Closes in every outcome, including a shortfall, after opening the dialog for
                    // that outcome.
                    this.Dismiss();
                });
        }


        #endregion


        #region Custom Methods

        /// <summary>
        /// Must run before any purchase button is tapped, since both stored rows are used in the
        /// purchase calls. _imgPriceIcon needs at least two entries: index 0 is the money icon and
        /// index 1 the Dia icon, as the non-avatar branch shows.
        /// </summary>
        public void ContentsUpdate(PresentsRow presentsRow, CastsRow castsRow)
        {
            this._presentsRow = presentsRow;
            this._castsRow = castsRow;
            _txtName.text = $"「{this._presentsRow.Name}」";

            // Avatars show the money price in their own frame and the Dia price on the shared
            // price line, so both costs are visible at once.
            if (this._presentsRow.IsAvatar)
            {
                _avatarMoneyFrame.SetActive(true);
                _txtAvatarMoneyValue.text = Utility.Extensions.Numbers(this._presentsRow.Money);
                _txtDescription.gameObject.SetActive(false);
                _txtPriceTitle.text = "必要キュレジット";

                _imgPriceIcon[0].enabled = false;
                _imgPriceIcon[1].enabled = true;
                _txtPriceValue.text = Utility.Extensions.Numbers(this._presentsRow.Dia);

                _frameNormalButtons.SetActive(false);
                _frameAvatarButtons.SetActive(true);
                this._btnAvatarNo.gameObject.SetActive(true);
                // These buttons belong only to the avatar layout, so they are subscribed here,
                // in place of the previous showing's subscriptions. The Dia button passes true and
                // the money button false to Purchase, matching the Dia and money shortfall dialogs
                // each one opens.
                _avatarSubscriptions.ForEach(subscription => subscription.Dispose());
                _avatarSubscriptions.Clear();
                this._btnAvatarCredit
                    .OnClickAsObservable()
                    .Subscribe(_ =>
                    {
                        JALRERA.Manager.SoundManager.PlaySE("OK");

                        if (!this._presentsRow.Purchase(this._castsRow, true))//   所有Diaが不足している場合
                        {
                            UI.Dialog.ShowDiaConfirm(() => { CreditList.ShowContents(); });
                        }
                        else
                        {
                            UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{this._presentsRow.Name} 」\n</size>購入しました。").Show();
                            this.OnPurchaseComplete();
                        }
                        this.Dismiss();
                    }).AddTo(_avatarSubscriptions);
                this._btnAvatarMoney
                    .OnClickAsObservable()
                    .Subscribe(_ =>
                    {
                        JALRERA.Manager.SoundManager.PlaySE("OK");

                        if (!this._presentsRow.Purchase(this._castsRow, false))//   所有Moneyが不足している場合
                        {
                            UI.Dialog.ShowMoneyConfirm();
                        }
                        else
                        {
                            UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{this._presentsRow.Name} 」\n</size>購入しました。").Show();
                            this.OnPurchaseComplete();
                        }
                        this.Dismiss();
                    }).AddTo(_avatarSubscriptions);
                // Cancel invokes the inherited close button's click handlers, so it closes the
                // panel the same way the close button does.
                this._btnAvatarNo
                    .OnClickAsObservable()
                    .Subscribe(_ =>
                    {
                        this._btnClose.onClick.Invoke();
                    }).AddTo(_avatarSubscriptions);
            }
            else
            {
                _avatarMoneyFrame.SetActive(false);
                _frameNormalButtons.SetActive(true);
                _frameAvatarButtons.SetActive(false);
                this._btnAvatarNo.gameObject.SetActive(false);

                _txtDescription.gameObject.SetActive(true);
                _txtDescription.text = this._presentsRow.Description;
                // A present has one currency: IsMoney() sets the title, the enabled icon and the
                // price together. For example, a money present shows the money icon and its Money
                // value.
                _txtPriceTitle.text = this._presentsRow.IsMoney() ? "必要マニー" : "必要キュレジット";

                _imgPriceIcon[0].enabled = this._presentsRow.IsMoney();
                _imgPriceIcon[1].enabled = !this._presentsRow.IsMoney();
                _txtPriceValue.text = this._presentsRow.IsMoney() ? Utility.Extensions.Numbers(this._presentsRow.Money) : Utility.Extensions.Numbers(this._presentsRow.Dia);
            }
        } 

        #endregion
    }
}
