/*
 * Drives one reel strip through SlotReelScroll, whose RollPosition.y decreases as the reel turns.
 * StartRotation moves a stopped reel to Rolling, and Stop moves it to Sliding and chooses a target
 * symbol index. Update then keeps scrolling each frame until the symbol index at the stop line
 * equals that target, snaps to an item boundary and sets the reel to stopped. The symbol sequence
 * in _patterns also sizes the scroll's items in Awake and fills them through
 * OnUpdateSlotReelPattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

using JALRERA.Utility;

namespace JALRERA.Slot
{
    public class SlotReel : MonoBehaviour
    {
        #region Property

        /// <summary>
        /// 記述する場合、『シークエンス順にパターン名を記載』
        /// </summary>
        [Header("SlotReel")]
        [SerializeField]
        private List<SlotReelPatternType> _patterns;
        /// <summary>
        /// スクロールの管理クラス
        /// </summary>
        [SerializeField]
        private SlotReelScroll _slotReelScroll;

        /// <summary>
        /// 空パターンの時に停止させるパターンの候補
        /// </summary>
        [SerializeField]
        private List<SlotReelPatternType> _emptyPatterns;

        /// <summary>
        /// パターンの初期化済みフラグ
        /// trueの場合はパターンの更新を行わない
        /// </summary>
        public bool IsPatternInited;

        /// <summary>
        /// 停止させるパターン
        /// </summary>
        public SlotReelPatternType StopPattern;

        /// <summary>
        /// リールの状態の初期値は停止
        /// </summary>
        [SerializeField]
        private ReelState _reelState = ReelState.Stoped;
        /// <summary>
        /// リールの回転スピード
        /// </summary>
        [SerializeField, Range(-50f, 50f)]
        private float _scrollSpeed = -40f;

        /// <summary>
        /// 停止インデックス
        /// </summary>
        private int _stopIndex = -1;

        #endregion

        #region Property

        /// <summary>
        /// リールの停止のフラグを判定に使用
        /// </summary>
        public bool IsStop => _reelState == ReelState.Stoped;

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            if (_patterns != null)
            {
                // The scroll creates one item for each entry in the sequence.
                _slotReelScroll.InstantateItemCount = _patterns.Count;
            }
        }

        /// <summary>
        /// スクロールの演出と停止の判定
        /// フレーム時間毎に実行
        /// </summary>
        private void Update()
        {
            // 回転
            if (_reelState == ReelState.Rolling)
            {
                RotateReel();
            }
            // 停止位置に到達するまで回転を続ける
            else if (_reelState == ReelState.Sliding)
            {
                // Index of the symbol now at the stop line. Items scrolled are y / -ItemHeight,
                // wrapped by the sequence length, rounded up and counted back from the end. With
                // 10 symbols, ItemHeight 100 and y = -250, this gives 2.5, rounded up to 3, so the
                // index is 7.
                int index = _patterns.Count - (int)Math.Ceiling(_slotReelScroll.RollPosition.y / -_slotReelScroll.ItemHeight % _patterns.Count);

                if (_stopIndex == index)
                {
                    if (_slotReelScroll.RollPosition.y % -_slotReelScroll.ItemHeight != 0)
                    {
                        float snappedY = _slotReelScroll.RollPosition.y;
                        // Snaps forward to the next item boundary. C#'s remainder keeps the
                        // dividend's sign, so y = -250 with ItemHeight 100 gives -50, and snappedY
                        // becomes -250 - (100 - 50) = -300.
                        snappedY -= _slotReelScroll.ItemHeight + snappedY % -_slotReelScroll.ItemHeight;
                        _slotReelScroll.RollPosition = Vector3.up * snappedY;
                    }

                    // 停止
                    _reelState = ReelState.Stoped;
                }
                else
                {
                    // 停止位置まで回転
                    RotateReel();
                }
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// スロットリールの回転の挙動を行うメソッド
        /// </summary>
        private void RotateReel()
        {
            // Moves by twice _scrollSpeed each frame, so the default of -40 moves 80 units down
            // per frame.
            _slotReelScroll.RollPosition += Vector3.up * _scrollSpeed * 2;

            // Past a whole number of strip lengths (item count times 1000), y resets to 0. This
            // keeps the value bounded while leaving the wrapped index almost the same.
            if (_slotReelScroll.RollPosition.y < -_slotReelScroll.ItemHeight * (_slotReelScroll.InstantateItemCount * 1000))
            {
                Vector3 position = _slotReelScroll.RollPosition;
                position.y = 0;
                _slotReelScroll.RollPosition = position;
            }
        }

        /// <summary>
        /// 滑るパターン
        /// Sliding Pattern
        /// </summary>
        private void Sliding()
        {
            if (StopPattern == SlotReelPatternType.Empty)
            {
                // An Empty draw stops on a symbol from _emptyPatterns chosen by RandomGet.
                StopPattern = _emptyPatterns.RandomGet();
            }

            var patternList = new List<SlotReelPatternType>(_patterns);
            int index = patternList.Count - (int)Math.Ceiling(_slotReelScroll.RollPosition.y / -_slotReelScroll.ItemHeight % patternList.Count);
            // Keeps only indexes below the current one, so FindLastIndex finds the nearest earlier
            // occurrence, which is reached first because the index counts down as the reel turns.
            patternList.RemoveRange(index, patternList.Count - index);

            int stopIndex = patternList.FindLastIndex(row => row == StopPattern);

            // With no earlier occurrence, the search covers the whole sequence and takes the last
            // match.
            if (stopIndex == -1)
            {
                patternList = new List<SlotReelPatternType>(_patterns);
                stopIndex = patternList.FindLastIndex(row => row == StopPattern);
            }

            _stopIndex = stopIndex;
            int sliding = 0;

            // 滑り量の計算
            if (_stopIndex < index)
            {
                sliding = index - _stopIndex;
            }
            else
            {
                // Wrapped distance. With 10 symbols, index 7 and target 8, this gives 10 + 7 - 8 =
                // 9 items.
                sliding = Mathf.Abs(_patterns.Count + index - _stopIndex);
            }

            if (sliding > 3)
            {
                // A slide longer than 3 moves the strip back by moveValue items, so fewer items
                // remain to pass. Sliding 9 with 10 symbols gives 10 - 9 + 3 = 4.
                int moveValue = _patterns.Count - sliding + 3;
                Vector2 position = _slotReelScroll.RollPosition;
                position.y += _slotReelScroll.ItemHeight * moveValue;
                _slotReelScroll.RollPosition = position;
            }
        }

        /// <summary>
        /// 回転開始
        /// スタートボタンで使用する。
        /// </summary>
        public void StartRotation()
        {
            if (IsStop)
            {
                _reelState = ReelState.Rolling;
                // -1 means no target until Stop picks one.
                _stopIndex = -1;
            }
        }

        /// <summary>
        /// コールストップ
        /// ストップボタン使用時
        /// </summary>
        public void Stop()
        {
            // Only a Rolling reel can be stopped, so presses while it is Sliding or stopped are
            // ignored.
            if (_reelState == ReelState.Rolling)
            {
                _reelState = ReelState.Sliding;
                Sliding();
            }
        }

        /// <summary>
        /// 各パターンオブジェクトの画像を更新
        /// </summary>
        /// <param name="index">パターンのインデックス</param>
        /// <param name="pattern">更新するパターンオブジェクト</param>
        public void OnUpdateSlotReelPattern(int index, SlotReelPattern pattern)
        {
            // Once IsPatternInited is set, items keep their current images.
            if (IsPatternInited == true)
            {
                return;
            }

            // index must lie within _patterns, whose count set the number of items in Awake.
            pattern.UpdatePattern(index, _patterns[index]);
        }

        #endregion
    }
}
