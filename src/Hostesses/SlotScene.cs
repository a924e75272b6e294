/*
 * Slot screen. Once assets load, it starts the casino music, starts up the slot machine and pushes
 * the chosen rate to it; the rate starts as Rate_100.
 */
using UnityEngine;
using JALRERA.Manager;
using JALRERA.Slot;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
    public class SlotScene : BaseScene
    {
        [SerializeField] SlotMachine _slotMachine;

        private SlotRate _selectedRate = SlotRate.Rate_100;
        /// <summary>
        /// Setting the rate forwards it to the machine at once, so a rate picked after start-up
        /// takes effect immediately.
        /// </summary>
        public SlotRate SelectedRate
        {
            set
            {
                _selectedRate = value;
                UpdateRate();
            }
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();

            SoundManager.PlayBGM("Casino", 0.9f);

            _slotMachine.StartUp();
            UpdateRate();
        }

        private void UpdateRate()
        {
            _slotMachine.SelectedRate = _selectedRate;
        }
    }
}
