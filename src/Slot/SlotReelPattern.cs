/*
 * Shows one reel symbol: UpdatePattern loads the image for a pattern type from sprites/patterns,
 * and Start hides the index text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using JALRERA.Utility;

namespace JALRERA.Slot
{
    public class SlotReelPattern : UIBehaviour
    {
        #region Property

        /// <summary>
        /// パターンの画像を持っているトランスフォーム
        /// </summary>
        [SerializeField]
        private RectTransform _rectTransform;
        /// <summary>
        /// デバック用のテキスト
        /// </summary>
        [SerializeField]
        private Text _txtIndex;
        /// <summary>
        /// パターンの画像
        /// </summary>
        [SerializeField]
        private RawImage _imgPattern;
        [SerializeField]
        private RawImage _imgBackground;

        /// <summary>
        /// パターンの画像を持っているトランスフォーム
        /// </summary>
        public RectTransform RectTransform => _rectTransform;

        #endregion

        #region Method

        protected override void Start()
        {
            base.Start();
            _txtIndex.enabled = false;
        }

        /// <summary>
        /// リールの種類に応じて、パターン名に一致する画像を探して設定する
        /// </summary>
        /// <param name="index">n番目</param>
        /// <param name="type">パターンの種類</param>
        public void UpdatePattern(int index, SlotReelPatternType type)
        {
            // The file number is the type's absolute value modulo 100, formatted to three digits.
            // A value of 105 gives Pattern005, and 7 gives Pattern007.
            var fileNumber = Mathf.Abs((int)type) % 100;
            
            // An empty completion callback is passed, so nothing runs after the load.
            _imgPattern.LoadingTexture("sprites/patterns", fileNumber.ToString("Pattern000"), () => { });
        }

        #endregion
    }
}
