/*
 * Lists what the player owns for one character, with one tab for held presents and one for avatars
 * bought for that character. ContentsUpdate(castsRow) stores the character, runs the base list
 * refresh, and sets the title and tab images for the active tab. It then adds one ShopItemListRow
 * per owned entry, or shows an empty notice. While the screen is shown, tab toggles set the shop
 * type from their list index and rebuild the list.
 */
using UniRx;
using UnityEngine.UI;

namespace JALRERA.Hostesses
{
    public class ShopItemList : UI.BaseListContents<ShopItemList>
    {
        #region DataMember

        //    ~ Contents ~
        [UnityEngine.Header("Contents")]
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text                    _txtTitle;
        [UnityEngine.SerializeField]
        System.Collections.Generic.List<UnityEngine.UI.Toggle> _toggleTabs;
        [UnityEngine.SerializeField]
        System.Collections.Generic.List<UnityEngine.UI.Image>  _imageTabs;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtEmpty;
        [UnityEngine.SerializeField]
        UnityEngine.UI.RawImage _imgEmpty;

        CastsRow                _castsRow;
        ShopType                _shopType;

        #endregion


        #region Properties

        bool _isPresent
        {
            get
            {
                return this._shopType == ShopType.Present;
            }
        }

        #endregion


        #region Unity Methods

        protected override void Start()
        {
            this._escapeContentsUpdate = true;

            base.Start();

            //  ~  バナータブ ~
            this._toggleTabs
                .ForEach(toggle =>
                {
                    toggle
                        .OnValueChangedAsObservable()
                        .Subscribe(isOn =>
                        {
                            // The selected tab becomes non-interactable so it can't be tapped
                            // again, and the other tab is re-enabled.
                            toggle.interactable = !isOn;
                            if (this.IsShown)
                            {
                                // The tab index is cast straight to ShopType, so _toggleTabs must
                                // match that order, with index 0 as the present tab. The tab
                                // switching off and the one switching on both rebuild the list,
                                // but only switching on plays the sound.
                                this._shopType = (ShopType)this._toggleTabs.IndexOf(toggle);
                                this.ContentsUpdate(this._castsRow);
                                if(isOn)
                                {
                                    Manager.SoundManager.PlaySE("OK");
                                }
                            }
                        });
                });

            //  初期バナー
            this._shopType = ShopType.Present;
            this.ContentsUpdate(this._castsRow);
        }

        #endregion


        #region Custom Methods

        public void ContentsUpdate(CastsRow castsRow)
        {
            this._castsRow = castsRow;

            this.ContentsUpdate();
            _txtTitle.text = this._isPresent ? "プレゼントの数" : "アバターの数";

            // Index 0 of _imageTabs is the present tab and index 1 the avatar tab; the active tab
            // loads the On sprite and the other the Off sprite.
            Utility.UGUIExtensions.LoadingTexture(_imageTabs[(this._isPresent ? 0 : 1)], "sprites/utility/tab", "On");
            Utility.UGUIExtensions.LoadingTexture(_imageTabs[(this._isPresent ? 1 : 0)], "sprites/utility/tab", "Off");

            // Presents are every held present, not tied to the character; avatars are only those
            // bought for this character's ID.
            var presentsRows = this._isPresent ? Presents.HoldPresentRows() : Presents.PurcharedAvatarRows(this._castsRow.ID);

            // Null and an empty list both lead to the empty notice.
            if (presentsRows != null && presentsRows.Count > 0)// ショップアイテムがあるなら
            {
                _txtEmpty.enabled = false;
                _imgEmpty.enabled = false;
                presentsRows
                    .ForEach((presentsRow) =>
                    {
                        var shopItemListRow = UI.ContentChildren<ShopItemListRow>.Create();
                        shopItemListRow.ContentsUpdate(presentsRow, this._castsRow);
                        shopItemListRow.SetParent(_rectContentsParent);
                    });
            }
            else
            {
                _txtEmpty.enabled = true;
                _imgEmpty.enabled = true;
                _txtEmpty.text = (_isPresent ? "プレゼント": "アバター") + "を持っていません。";
            }
        }
        #endregion
    }
}
