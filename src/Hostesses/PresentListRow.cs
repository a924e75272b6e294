/*
 * Shows one entry of the present list as a toggle with a name and a held count, and keeps the
 * PresentsRow it was filled with so PresentList can read it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using JALRERA.Manager;
using JALRERA.Utility;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
    public class PresentListRow : ContentChildren<PresentListRow>
    {
        [SerializeField] private Toggle _toggleContents;
        [SerializeField] private Text _txtPresentName;
        [SerializeField] private Text _txtPresentPrice;

        private PresentsRow _presentsRow = null;
        public bool IsOn { get { return _toggleContents.isOn; } }
        public ToggleGroup ToggleGroup { set { _toggleContents.group = value; } }
        public PresentsRow PresentsRow { get { return _presentsRow; } }

        void Start()
        {
            // UniRx reports the current value on subscribe, so a toggle that is already on at
            // Start also plays the sound.
            _toggleContents.OnValueChangedAsObservable().Subscribe(isOn =>
            {
                if (isOn)
                {
                    SoundManager.PlaySE("Select");
                }
            });
        }

        public void ContentsUpdate(PresentsRow presentsRow)
        {
            _presentsRow = presentsRow;

            _txtPresentName.text = _presentsRow.Name;
            // プレゼントの在庫数表示
            if (presentsRow.IsAvatar)
            {
                // Outfits show no count; other presents show "×" followed by HoldCount() passed
                // through Extensions.Numbers.
                _txtPresentPrice.text = string.Empty;
            }
            else
            {
                _txtPresentPrice.text = "×" + Extensions.Numbers(_presentsRow.HoldCount());
            }
        }
    }
}
