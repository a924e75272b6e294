/*
 * Shows the detail panel for one shop item and carries out its Yes button. Assigning ItemsRow
 * stores the row and fills the panel at once through ContentsUpdate. ContentsUpdate picks one of
 * three layouts: the video-ad reward, the money top-up (priced from MoneyItems' current row), or
 * an ordinary item bought with Dia. The Yes handler, wired in Start, branches on the same item ID.
 * It either buys the item, or plays a video ad and then grants a weighted random reward through
 * LotteryMovieRewardItemGet. Every branch dismisses the panel once its result is known.
 */
using UniRx;

namespace JALRERA.Hostesses
{
    public class ItemShopDetail : UI.TweenBaseObject<ItemShopDetail>
    {
        #region DataMember

        //    ~ Shop Detail ~
        [UnityEngine.Header("Shop Detail")]
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtName;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtDescription;

        //    ~ Buy ~
        [UnityEngine.Header("Buy")]
        [UnityEngine.SerializeField]
        UnityEngine.GameObject  _frameBuy;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtBuyTitle;
        [UnityEngine.SerializeField]
        UnityEngine.UI.RawImage _imgBuyIcon;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtBuyValue;

        //    ~ Hold ~
        [UnityEngine.Header("Hold")]
        [UnityEngine.SerializeField]
        UnityEngine.GameObject  _frameHold;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtHoldTitle;
        [UnityEngine.SerializeField]
        UnityEngine.UI.RawImage _imgHoldIcon;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtHoldValue;

        //    ~ Credit ~
        [UnityEngine.Header("Credit")]
        [UnityEngine.SerializeField]
        UnityEngine.GameObject  _frameCredit;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtCreditValue;

        //    ~ Buttons ~
        [UnityEngine.Header("Buttons")]
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button   _btnYes;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtYes;

        /// <summary>
        /// Row shown by the panel; it is null until ItemsRow is set, and the Yes handler ignores
        /// taps while it is null.
        /// </summary>
        ItemsRow                _itemsRow;

        #endregion


        #region Properties

        /// <summary>
        /// Write-only: assigning a row redraws the panel straight away, so the value must not be
        /// null, because ContentsUpdate reads it at once.
        /// </summary>
        public ItemsRow ItemsRow
        {
            set
            {
                _itemsRow   = value;
                this.ContentsUpdate();
            }
        } 

        #endregion


        #region Unity Methods

        /// <summary>
        /// The Yes button is subscribed once for the panel's life, and the handler reads _itemsRow
        /// at tap time, so it always acts on the row most recently assigned.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            //  ~ 購入 ~
            this._btnYes
                .OnClickAsObservable()  //  決定ボタンがタップされて
                .Where(_ =>
                    this._itemsRow != null//      アイテムを渡されているなら
                )
                .Subscribe(_ =>
                {
                    JALRERA.Manager.SoundManager.PlaySE("OK");

                    switch (this._itemsRow.GetItemID())
                    {
                    case ItemID.Money:
                        // The top-up takes its price and amount from the current level's row in
                        // MoneyItems, not from _itemsRow; _itemsRow only supplies the name in the
                        // dialog.
                        var moneyItemsRow = MoneyItems.GetCurrentRow();
                        if (!moneyItemsRow.Purchase())//   所有Diaが不足している場合
                        {
                            // On a shortfall the Dia-confirm dialog opens, and its callback opens
                            // the credit list so the player can add Dia.
                            UI.Dialog.ShowDiaConfirm(() => { CreditList.ShowContents(); });
                        }
                        else
                        {
                            string money = Utility.Extensions.Numbers(moneyItemsRow.Money);
                            UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{this._itemsRow.Name} {money}」\n</size>追加しました。").Show();
                        }
                        // Dismissed whether or not the purchase went through.
                        Dismiss();
                        break;

                    case ItemID.MovieReward:
                        // The ad result arrives later through this callback, so the panel stays
                        // open until one of the handled states comes back.
                        JALRERA.Manager.SystemManager.AdfurikunMovieAdStart(state =>
                        {
                            switch (state)
                            {
                            // Only a closed ad grants a reward. The lottery and its dialog run
                            // inside ProvideSpecialReward's callback, then the completion handler
                            // kept on SystemManager is cleared and the panel closes.
                            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                                JALRERA.Manager.DataManager.SaveData.ProvideSpecialReward(() =>
                                {
                                    var rewardRow = this.LotteryMovieRewardItemGet();
                                    string rewardCount = Utility.Extensions.Numbers(rewardRow.Value);
                                    UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{rewardRow.Name} <size=44>× {rewardCount}</size>」\n</size>ゲットしました。").Show();
                                });
                                JALRERA.Manager.SystemManager.ADFMovieCompletion = null;
                                Dismiss();
                                break;

                            // Not-prepared and failed playback share one error dialog and the same
                            // cleanup as a close. Any other state leaves the panel open and the
                            // handler in place.
                            case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:
                            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                                UI.Dialog.Create(UI.DialogStyle.OK, "動画広告の再生に失敗しました。").Show();
                                JALRERA.Manager.SystemManager.ADFMovieCompletion = null;
                                Dismiss();
                                break;
                            }
                        });
                        break;

                    // Every other item is bought with its own row; the success dialog shows the
                    // per-purchase quantity from Value, e.g. Value 3 reads as "name × 3".
                    default:
                        if (!this._itemsRow.Purchase())//   所有Diaが不足している場合
                        {
                            UI.Dialog.ShowDiaConfirm(() => { CreditList.ShowContents(); });
                        }
                        else
                        {
                            string count = Utility.Extensions.Numbers(this._itemsRow.Value);
                            UI.Dialog.Create(UI.DialogStyle.OK, $"<size=60>「{this._itemsRow.Name} <size=44>× {count}</size>」\n</size>購入しました。").Show();
                        }
                        Dismiss();
                        break;
                    }
                });
        }

        #endregion


        #region Custom Methods

        /// <summary>
        /// Every branch reads _itemsRow first, so this needs a non-null row.
        /// </summary>
        private void ContentsUpdate()
        {
            switch (this._itemsRow.GetItemID())
            {
            // The video-ad reward has no price or holding, so the three value frames are hidden,
            // Yes reads as "watch" and the inherited close button is relabelled.
            case ItemID.MovieReward:
                _txtName.text = this._itemsRow.Name;
                _txtDescription.text = this._itemsRow.UseDescription;
                _txtName.text = $"{this._itemsRow.Name}";
                _txtYes.text = "見る";

                _frameBuy.SetActive(false);
                _frameHold.SetActive(false);
                _frameCredit.SetActive(false);

                this._btnClose.GetComponentInChildren<UnityEngine.UI.Text>().text = "やめる";
                break;

            // Money top-up: the name carries the current level, the buy line shows how much money
            // is added, the hold line shows the money already saved, and the credit line shows the
            // Dia cost from the level row. Both icons use the item's own texture.
            case ItemID.Money:
                var moneyItemsRow = MoneyItems.GetCurrentRow();
                _txtName.text = $"{this._itemsRow.Name} Lv.{moneyItemsRow.Level}";
                _txtDescription.text = this._itemsRow.UseDescription;
                _txtBuyTitle.text = "追加マニー";
                Utility.UGUIExtensions.LoadingTexture(_imgBuyIcon, "sprites/items", this._itemsRow.ID);

                _txtBuyValue.text = $"{Utility.Extensions.Numbers(moneyItemsRow.Money)}";
                _txtBuyValue.alignment = UnityEngine.TextAnchor.MiddleRight;
                _txtHoldTitle.text = "所有マニー";
                Utility.UGUIExtensions.LoadingTexture(_imgHoldIcon, "sprites/items", this._itemsRow.ID);

                _txtHoldValue.text = $"{Utility.Extensions.Numbers(Manager.DataManager.SaveData.Money)}";
                _txtHoldValue.alignment = UnityEngine.TextAnchor.MiddleRight;
                _txtCreditValue.text = $"{Utility.Extensions.Numbers(moneyItemsRow.Value)}";

                _txtYes.text = "追加する";
                break;

            // Ordinary items: buy shows the quantity per purchase (Value), hold shows how many are
            // owned (Count()) and credit shows the Dia price. This layout leaves the Yes label and
            // the frames as they are.
            default:
                this._txtName.text = this._itemsRow.Name;
                _txtDescription.text = this._itemsRow.Description;
                Utility.UGUIExtensions.LoadingTexture(_imgBuyIcon, "sprites/items", this._itemsRow.ID);

                _txtBuyValue.text = $"{Utility.Extensions.Numbers(this._itemsRow.Value)}";
                Utility.UGUIExtensions.LoadingTexture(_imgHoldIcon, "sprites/items", this._itemsRow.ID);

                _txtHoldValue.text = $"{Utility.Extensions.Numbers(this._itemsRow.Count())}";
                _txtCreditValue.text = $"{Utility.Extensions.Numbers(this._itemsRow.Dia)}";
                break;
            }
        } 

        /// <summary>
        /// 動画視聴報酬のアイテムを抽選して付与
        /// </summary>
        private ItemsRow LotteryMovieRewardItemGet()
        {
            // The weights add up to 100, so each is a percentage: 7% TicketRecovery, 3% Credit and
            // 30% each for the other three.
            var weights = new System.Collections.Generic.Dictionary<ItemID, int>
            {
                { ItemID.TicketRecovery, 7 },
                { ItemID.TimeSmooth, 30 },
                { ItemID.SlotAutoPlay, 30 },
                { ItemID.GachaTicket, 30 },
                { ItemID.Credit, 3 },
            };

            // The sum is computed, so the draw stays correct if the weights are changed.
            float total = 0f;
            foreach (var weight in weights)
            {
                total += weight.Value;
            }

            // Draws a point between 0 and total, then walks the entries, subtracting each weight
            // until the remainder drops below zero, so each entry claims a slice as wide as its
            // weight. With entries in the listed order, a draw of 20 becomes 13 after
            // TicketRecovery and -17 after TimeSmooth, so TimeSmooth wins.
            float lottery = UnityEngine.Random.Range(0f, total);
            // A new row is returned; only ID and Name are copied from the Items table, and Value
            // is then set to the amount granted.
            var rewardRow = new ItemsRow();
            foreach (var weight in weights)
            {
                lottery -= weight.Value;
                if (lottery < 0f)
                {
                    rewardRow.ID = Items.GetRow(weight.Key).ID;
                    rewardRow.Name = Items.GetRow(weight.Key).Name;
                    break;
                }
            }

            // Grants the drawn reward: TicketRecovery and SlotAutoPlay give 1, TimeSmooth and
            // GachaTicket give 3, each applied through Add(0) after Value is set. A Credit win
            // adds one Dia straight to save data instead.
            switch (rewardRow.GetItemID())
            {
            case ItemID.TicketRecovery:
                rewardRow.Value = 1;
                rewardRow.Add(0);
                break;

            case ItemID.TimeSmooth:
                rewardRow.Value = 3;
                rewardRow.Add(0);
                break;

            case ItemID.SlotAutoPlay:
                rewardRow.Value = 1;
                rewardRow.Add(0);
                break;

            case ItemID.GachaTicket:
                rewardRow.Value = 3;
                rewardRow.Add(0);
                break;

            case ItemID.Credit:
                rewardRow.Value = 1;
                Manager.DataManager.SaveData.AddDia(1);
                break;
            }
            return rewardRow;
        }

        #endregion
    }
}
