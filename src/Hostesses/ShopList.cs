/*
 * Shop screen for one character, with tabs for presents and that character's avatars, a banner,
 * and a button that opens the owned-items list. ShowContents creates the screen and stores the
 * character before Start runs, because Start loads the banner by the character's ID. Switching
 * tabs sets the shop type from the toggle's index and rebuilds the rows. Avatar rows rebuild the
 * list again after a purchase.
 */
using UniRx;
using UnityEngine.UI;

namespace JALRERA.Hostesses
{
    public class ShopList : UI.BaseListContents<ShopList>
    {
        #region DataMember

        [UnityEngine.SerializeField]
        UnityEngine.UI.RawImage                     _imgBanner;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button                       _btnBanner;
        [UnityEngine.SerializeField]
        System.Collections.Generic.List<Toggle>     _toggleBanners;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button                       _btnShopItemList;

        ShopType                                    _shopType;
        CastsRow                                    _castsRow;

        #endregion


        #region Properties

        private bool _isPresent
        {
            get
            {
                return this._shopType == ShopType.Present;
            }
        } 

        #endregion


        #region Unity Methods

        /// <summary>
        /// Creates, fills and attaches the screen in one call; _castsRow is assigned first because
        /// Start reads it.
        /// </summary>
        public static ShopList ShowContents(CastsRow castsRow)
        {
            var shopList       = UI.ContentChildren<ShopList>.Create();
            shopList._castsRow  = castsRow;
            shopList.Show();
            shopList.SetParent(Manager.UIManager.DefaultCanvas.transform);

            return shopList;
        }

        protected override void Start()
        {
            base.Start();
            Utility.UGUIExtensions.LoadingTexture(_imgBanner, "sprites/shop/banner", this._castsRow.ID);

            //  ~  商品リストタブ ~
            this._btnShopItemList
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    Manager.SoundManager.PlaySE("OK");

                    ShopItemList.ShowContents()
                        .ContentsUpdate(this._castsRow);
                }); 

            // A banner tap selects the second toggle, the avatar tab, and while the screen is
            // shown the toggle handler then rebuilds the list.
            this._btnBanner
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    this._toggleBanners[(int)ShopType.Avatar].isOn = true;
                });
            //  ~  メッセージタブ ~
            this._toggleBanners
                .ForEach(toggle =>
                {
                    toggle
                        .OnValueChangedAsObservable()
                        .Subscribe(isOn =>
                        {
                            toggle.interactable = !isOn;
                            if(this.IsShown)
                            {
                                this._shopType = (ShopType)this._toggleBanners.IndexOf(toggle);

                                // A tab switched off has its animator reset to Normal one frame
                                // later, so it drops the highlighted look left by the tap.
                                if (!isOn)
                                {
                                    Manager.SystemManager.CallWaitForOneFrame(() =>
                                    {
                                        toggle.animator.ResetTrigger("Highlighted");
                                        toggle.animator.SetTrigger("Normal");
                                    });
                                }
                                else
                                {
                                    Manager.SoundManager.PlaySE("OK");
                                }
                                this.ContentsUpdate();
                            }
                        });
                });
            //  初期バナー
            this._shopType = ShopType.Present;
            this.ContentsUpdate();
        }


        protected override void ContentsUpdate()
        {
            base.ContentsUpdate();

            // Builds one ShopListRow per entry: every catalogue present, or the avatars AvatarRows
            // returns for this character's ID with true.
            var presentsRows = this._isPresent ? Presents.PresentRows() : Presents.AvatarRows(this._castsRow.ID, true);
            if (presentsRows != null && presentsRows.Count > 0)
            {
                presentsRows
                .ForEach((presentsRow) =>
                {
                    var shopListRow = UI.ContentChildren<ShopListRow>.Create();
                    shopListRow.ContentsUpdate(presentsRow, this._castsRow);
                    shopListRow.SetParent(_rectContentsParent);

                    // After an avatar is bought, its row calls back into this method, so the list
                    // is rebuilt with the new state.
                    if (presentsRow.IsAvatar)
                    {
                        shopListRow.OnPurchaseCompletion = ContentsUpdate;
                    }
                });
            }
        } 
        #endregion
    }
}
