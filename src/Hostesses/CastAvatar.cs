/*
 * Outfit changer for one cast, with a dress list and an accessory list. Setting CastsRow rebuilds
 * both lists from the released avatars of each AvatarType and gives each row the toggle group of
 * its type. The change button writes each group's active toggle back into the cast's avatar data
 * and then rebuilds. The shop button opens the shop for this cast and rebuilds when it closes, so
 * newly bought items appear.
 */
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace JALRERA.Hostesses
{
    /// <summary>
    /// Each value's integer indexes _toggleGroups and picks the parent list, so Dress must stay 0
    /// and Accessory 1; each value's name is also its key in AvatarData.
    /// </summary>
    public enum AvatarType
    {
        Dress,
        Accessory
    }

    public class CastAvatar : BaseListContents<CastAvatar>
    {
        [SerializeField] Image _imgBackground;
        [SerializeField] UnityEngine.UI.Button _btnShop;
        [SerializeField] UnityEngine.UI.Button _btnChange;

        [Header("AvatarListContents")]
        [SerializeField] RectTransform _rectDressParent;
        [SerializeField] RectTransform _rectAccessoryParent;

        /// <summary>
        /// One group per AvatarType, in enum order.
        /// </summary>
        [SerializeField] List<ToggleGroup> _toggleGroups;

        private CastsRow _castsRow;
        public CastsRow CastsRow
        {
            set
            {
                _castsRow = value;
                ContentsUpdate();
            }
        }

        protected override void Start()
        {
            base.Start();
            
            _btnShop.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);

                ShopList.ShowContents(_castsRow).OnCloseComplete += ContentsUpdate;
            });

            _btnChange.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);

                // The confirmation dialog is shown before the avatar data is written.
                Dialog.Create(DialogStyle.OK, string.Format("アバターを変更しました！"), null).Show();

                List<AvatarType> types = new List<AvatarType>((AvatarType[])Enum.GetValues(typeof(AvatarType)));
                types.ForEach(type =>
                {
                    ToggleGroup group = _toggleGroups[(int)type];
                    string id = string.Empty;

                    // A group with no active toggle stores an empty ID for its type. Otherwise the
                    // ID comes from the CastAvatarRow that owns the active toggle; for example,
                    // with nothing ticked under Accessory, "" is written to
                    // AvatarData["Accessory"].
                    if (group.ActiveToggles().FirstOrDefault() != null)
                    {
                        CastAvatarsRow avatarsRow = group.ActiveToggles().FirstOrDefault().GetComponentInParent<CastAvatarRow>().CastAvatarsRow;
                        id = avatarsRow.ID;
                    }

                    Casts.GetData(_castsRow.ID).AvatarData[type.ToString("G")] = id;
                });

                ContentsUpdate();
            });
        }

        protected override void ContentsUpdate()
        {
            _rectDressParent.RemoveChildrens();
            _rectAccessoryParent.RemoveChildrens();

            _imgBackground.LoadingTexture("sprites/casts/panelbackground", _castsRow.ID);

            List<AvatarType> types = new List<AvatarType>((AvatarType[])Enum.GetValues(typeof(AvatarType)));
            types.ForEach(type =>
            {
                CastAvatars.ReleasedRows(_castsRow.ID, type.ToString("G")).ForEach(avatar =>
                {
                    var row = ContentChildren<CastAvatarRow>.Create();
                    row.ContentsUpdate(_castsRow, avatar);

                    row.ToggleGroup = _toggleGroups[(int)type];
                    // Dress goes to the dress list; any other type goes to the
                    // accessory list.
                    row.SetParent(type == AvatarType.Dress ? _rectDressParent : _rectAccessoryParent);
                });
            });
        }
    }

    /// <summary>
    /// One avatar entry in the list, whose toggle starts on when the avatar is the one selected for
    /// the cast.
    /// </summary>
    public class CastAvatarRow : ContentChildren<CastAvatarRow>
    {
        [SerializeField] Toggle _toggleContents;
        [SerializeField] UnityEngine.UI.RawImage _imgAvatar;
        [SerializeField] UnityEngine.UI.Text _txtSelected;
        [SerializeField] GameObject _isWearingIcon;

        CastsRow _castsRow;
        CastAvatarsRow _castAvatarsRow;

        public bool IsOn
        {
            get
            {
                return _toggleContents.isOn;
            }
        }

        public ToggleGroup ToggleGroup
        {
            set
            {
                _toggleContents.group = value;
            }
        }

        public CastAvatarsRow CastAvatarsRow
        {
            get
            {
                return _castAvatarsRow;
            }
        }

        void Start()
        {
            // Changes are ignored until ContentsUpdate has supplied both rows. A ticked Dress
            // toggle is made non-interactable, so a dress can't be cleared by tapping it again;
            // accessories can be switched off.
            _toggleContents.OnValueChangedAsObservable()
                .Where(_ => _castsRow != null && _castAvatarsRow != null)
                .Subscribe(isOn =>
                {
                    _txtSelected.enabled = isOn;

                    if (_castAvatarsRow.Type == "Dress") _toggleContents.interactable = !isOn;
                });
        }

        public void ContentsUpdate(CastsRow castsRow, CastAvatarsRow castAvatarsRow)
        {
            _castsRow = castsRow;
            _castAvatarsRow = castAvatarsRow;

            // Default avatars load from the per-type avatar folder and other avatars from the
            // presents folder; both use the present ID as the texture key.
            _imgAvatar.LoadingTexture(_castAvatarsRow.IsDefault() ? "sprites/casts/avatar/" + _castAvatarsRow.TypeToLower() : "sprites/presents", _castAvatarsRow.PresentID);

            bool selected = _castAvatarsRow.IsSelectedAvatar(_castsRow.ID);
            // The wearing icon shows the stored selection and does not follow later toggle
            // changes, unlike the Selected text.
            _isWearingIcon.SetActive(_castAvatarsRow.IsSelectedAvatar(_castsRow.ID));
            // When this changes isOn, the value-changed stream updates the Selected text and the
            // dress interactability, provided Start has already subscribed.
            _toggleContents.isOn = selected;
        }
    }
}
