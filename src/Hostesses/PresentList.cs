/*
 * Lists what the player can give the chosen cast member, either held presents or purchased
 * unreleased outfits, as toggle rows under two tabs. ContentsUpdate rebuilds the rows for the
 * stored cast and the current tab, and every tab change calls it again. A per-frame check enables
 * the enter button only while a row is selected and the list is not empty. Pressing enter closes
 * the list, then hands the selected row's data to OnSelectedPresentsRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.Manager;
using JALRERA.Utility;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
    public class PresentList : BaseListContents<PresentList>
    {
        [Header("Contents")]
        [SerializeField] private Button _btnEnter;
        [SerializeField] private Text _txtEnterTitle;
        [SerializeField] private ToggleGroup _toggleGroup;
        [SerializeField] private List<Toggle> _toggleTabs;
        [SerializeField] private List<Image> _imageTabs;
        [SerializeField] private Text _txtEmpty;
        [SerializeField] private RawImage _imgEmpty;
        public Action<PresentsRow> OnSelectedPresentsRow = null;

        private List<PresentsRow> _rows = new List<PresentsRow>();
        private CastsRow _castsRow = null;
        private ShopType _shopType = ShopType.Present;
        private bool _isPresent { get { return _shopType == ShopType.Present; } }

        // Use this for initialization
        protected override void Start()
        {
            // Set before base.Start() so the base class's startup already sees it.
            _escapeContentsUpdate = true;
            base.Start();

            // Polled every frame; DistinctUntilChanged passes only changes, so a change that
            // happens while hidden is not applied later unless the value flips again.
            gameObject.UpdateAsObservable()
                .Select(_ => _toggleGroup.AnyTogglesOn() && _rows.Count > 0)
                .DistinctUntilChanged()
                .Subscribe(isSelected =>
                    {
                        if (IsShown)
                        {
                            _btnEnter.interactable = isSelected;
                            _txtEnterTitle.color = isSelected ? Color.white : Color.gray;
                        }
                    });


            _btnEnter.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SoundManager.PlaySE("TalkSelected");
                    Close(() =>
                    {
                        if (OnSelectedPresentsRow != null)
                        {
                            // Finds the child row whose toggle is on; this relies on the enter
                            // button being enabled only while a toggle in the group is on.
                            var rows = _rectContentsParent.GetComponentsInChildren<PresentListRow>().ToList();
                            OnSelectedPresentsRow(rows.Find(row => row.IsOn).PresentsRow);
                        }
                    });
                });

            _toggleTabs.ForEach(toggle =>
            {
                toggle.OnValueChangedAsObservable()
                    .Subscribe(isOn =>
                    {
                        // Runs on every change event, on or off; the active tab cannot be clicked
                        // again, and the enter button stays off until the per-frame check sees a
                        // new selection.
                        toggle.interactable = !isOn;
                        _btnEnter.interactable = false;
                        if (IsShown)
                        {
                            // The tab's position in _toggleTabs is cast to ShopType, so the list
                            // order must follow the enum's numbering.
                            _shopType = (ShopType)_toggleTabs.IndexOf(toggle);
                            ContentsUpdate(_castsRow);

                            if (isOn)
                            {
                                SoundManager.PlaySE("OK");
                            }
                        }
                    });
            });
            // UniRx emits each toggle's current value on subscribe, so the handlers above have
            // already run once; this puts the tab back to presents afterwards.
            _shopType = ShopType.Present;
            ContentsUpdate(_castsRow);
        }

        public void ContentsUpdate(CastsRow castsRow)
        {
            _castsRow = castsRow;
            ContentsUpdate();

            _imageTabs[_isPresent ? 0 : 1].LoadingTexture("sprites/utility/tab", "On");
            _imageTabs[_isPresent ? 1 : 0].LoadingTexture("sprites/utility/tab", "Off");

            // The outfit tab reads _castsRow.ID, so a cast must have been passed in before that
            // tab is shown.
            _rows = _isPresent ? Presents.HoldPresentRows() : Presents.PurcharedNonReleasedAvatarRows(_castsRow.ID);
            if (_rows != null && _rows.Count > 0)
            {
                _txtEmpty.enabled = false;
                _imgEmpty.enabled = false;
                _rows.ForEach(presentsRow =>
                    {
                        var instance = ContentChildren<PresentListRow>.Create();
                        instance.ToggleGroup = _toggleGroup;
                        instance.ContentsUpdate(presentsRow);
                        instance.SetParent(_rectContentsParent);
                    });
            }
            else
            {
                _txtEmpty.enabled = true;
                _imgEmpty.enabled = true;
            }

            // New rows start unselected, which also lets the per-frame check disable the enter
            // button.
            _toggleGroup.SetAllTogglesOff();
        }
    }
}
