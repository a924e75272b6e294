/*
 * One row of the owned-items list: it shows a present's name, and either how many are held or, for
 * an avatar, whether it has been gifted to the given character or only bought.
 */
namespace JALRERA.Hostesses
{
    public class ShopItemListRow : UI.ContentChildren<ShopItemListRow>
    {
        #region DataMember

        [UnityEngine.SerializeField]
        UnityEngine.UI.Text _txtName;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text _txtCount;

        PresentsRow         _presentsRow;

        #endregion


        #region Properties

        public PresentsRow PresentsRow
        {
            get
            {
                return this._presentsRow;
            }
        }

        #endregion


        #region Custom Methods

        public void ContentsUpdate(PresentsRow presentsRow, CastsRow castsRow)
        {
            this._presentsRow = presentsRow;
            _txtName.text = this._presentsRow.Name;

            if (presentsRow.IsAvatar)
            {
                // The character row is read only here, to check release against that character's
                // ID.
                _txtCount.text = this._presentsRow.IsAvatarReleased(castsRow.ID) ? "プレゼント済み" : "購入済み";
            }
            else
            {
                _txtCount.text = "×" + Utility.Extensions.Numbers(this._presentsRow.HoldCount());
            }
        } 

        #endregion
    }
}
