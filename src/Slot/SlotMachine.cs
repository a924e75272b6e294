/*
 * Runs one slot session. StartUp wires every button, the debug panel and an auto-play loop, and it
 * must run once before play, with SelectedRate already set so that bets and payouts use the chosen
 * rate. A start press goes through FinishCheck, charges the bet, draws the outcome and its staging
 * row in LotteryPattern, and starts all reels. Each stop press stops one reel and plays the
 * staging for that stop's ordinal, and after the third stop the win is paid one frame later in
 * AllStopSlotReel. Daily spin counts are keyed by the date string captured in StartUp, and
 * FinishCheck can end the session or extend it through a reward video.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;

using JALRERA.Utility;

namespace JALRERA.Slot
{
    public class SlotMachine : MonoBehaviour
    {
        #region Property

        /// <summary>
        /// スロット終了ボタン
        /// </summary>
        [SerializeField]
        private Button _btnFinish;

        /// <summary>
        /// 情報パネルの表示ボタン
        /// </summary>
        [SerializeField]
        private Button _btnInfo;

        /// <summary>
        /// Auto Play ボタン
        /// </summary>
        [SerializeField]
        private Button _btnAuto;

        /// <summary>
        /// 情報パネル
        /// </summary>
        [Header("Information")]
        [SerializeField]
        private UI.TweenAnimeObject _panelInfo;
        /// <summary>
        /// 情報パネルを閉じるボタン
        /// </summary>
        [SerializeField]
        private Button _btnInfoClose;
        /// <summary>
        /// 情報パネルのアプリ紹介ページボタン
        /// </summary>
        [SerializeField]
        private Button _btnCatPanel;

        // スロット本体
        [Header("SlotBase")]
        /// <summary>
        /// 「スタート」のボタン
        /// </summary>
        [SerializeField]
        private Button _btnStart;
        /// <summary>
        /// リールを止めるボタン
        /// </summary>
        [SerializeField]
        private List<Button> _btnStops;
        /// <summary>
        /// リール
        /// </summary>
        [SerializeField]
        private List<SlotReel> _slotReels;

        /// <summary>
        /// 獲得時の表示
        /// </summary>
        [SerializeField]
        private Text _txtCreditWin;
        /// <summary>
        /// 獲得金
        /// </summary>
        [SerializeField]
        private Text _txtCredit;
        /// <summary>
        /// 残りのスロットの回数テキスト
        /// </summary>
        [SerializeField]
        private Text _txtRotateCounter;

        /// <summary>
        /// スロット終了パネル
        /// </summary>
        [Header("Slot Finish")]
        [SerializeField]
        private Hostesses.SlotFinishPanel _finishPanel;

        // 演出
        [Header("Animation")]
        /// <summary>
        /// 演出その１
        /// </summary>
        [SerializeField]
        private Spine.Unity.SkeletonGraphic _spineSlotScreen;
        /// <summary>
        /// 演出その２
        /// </summary>
        [SerializeField]
        private Spine.Unity.SkeletonGraphic _spineSlotEffect;
        /// <summary>
        /// 演出その３
        /// </summary>
        [SerializeField]
        private Animator _animerorText;
        /// <summary>
        /// 演出その４
        /// </summary>
        [SerializeField]
        private Animator _animerorLight;
        /// <summary>
        /// 「GO GO!」ランプ
        /// </summary>
        [SerializeField]
        private Animator _animetorGoGo;

        // デバッグ関係
        [Header("Debug")]
        /// <summary>
        /// デバッグパネル
        /// </summary>
        [SerializeField]
        private GameObject _debugPanel;
        /// <summary>
        /// デバッグ情報のテキスト
        /// </summary>
        [SerializeField]
        private Text _txtDebug;
        /// <summary>
        /// Auto Playのトグル
        /// </summary>
        [SerializeField]
        private Toggle _toggleAutoPlay;
        /// <summary>
        /// Debug toggles that override the drawn outcome in LotteryPattern in debug builds. When
        /// several are on, Ticket wins over Bar, and Bar wins over Seven.
        /// </summary>
        [SerializeField]
        private Toggle _toggleSevenFlag;
        [SerializeField]
        private Toggle _toggleBarFlag;
        [SerializeField]
        private Toggle _toggleTicketFlag;

        #endregion

        #region Field

        /// <summary>
        /// Auto Playのフラグ
        /// </summary>
        private bool _isAutoPlay;
        /// <summary>
        /// リールのパターン
        /// </summary>
        private SlotReelPatternType _lotteryPattern;
        /// <summary>
        /// Bet per spin and payout multiplier, used as the enum's integer value. It is changed only
        /// through SelectedRate.
        /// </summary>
        private Hostesses.SlotRate _selectedRate = Hostesses.SlotRate.Rate_100;
        /// <summary>
        /// Staging row whose Start, Stop1 to Stop3 and AllStop lists drive the effects. StartUp
        /// seeds it with the first table row, and LotteryPattern replaces it on every spin.
        /// </summary>
        private Hostesses.SlotStagingsRow _slotStagingsRow;
        /// <summary>
        /// Spins started while the slot tutorial is active. From three on, each full stop hands
        /// control back to the tutorial talk.
        /// </summary>
        private int _tutorialCounter;
        /// <summary>
        /// Set 0.1 s after a BigStart effect and cleared when all reels stop. While it is set,
        /// Lamp, GoGo and SpineMaris effects reset the screen animation to SevenStop2.
        /// </summary>
        private bool _isBigStart;
        /// <summary>
        /// True from the full stop until the next spin, so a late BigStart leaves _isBigStart off.
        /// </summary>
        private bool _isAllStop;
        /// <summary>
        /// Today's short date string, captured once in StartUp and passed to every daily counter
        /// call, so all calls in one session use the same day key.
        /// </summary>
        private string _currentDateTimeStamp = string.Empty;

        #endregion

        #region Property

        /// <summary>
        /// リールが回っているかどうか
        /// </summary>
        private bool IsStart
        {
            get
            {
                // True while any reel is Rolling or Sliding. A reel still sliding toward its
                // target symbol counts as started.
                return _slotReels.Find(reel => reel.IsStop == false) != null;
            }
        }

        /// <summary>
        /// レート
        /// </summary>
        public Hostesses.SlotRate SelectedRate
        {
            set
            {
                // Write-only. The rate is read when the bet is charged, in FinishCheck's money
                // test and again in the payout, so a change made mid-spin applies to that spin's
                // payout.
                _selectedRate = value;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// スロットの初期化
        /// </summary>
        public void StartUp()
        {
            // Day key for the rotate counter and limit checks. It is set before UpdateCounter,
            // which reads it.
            _currentDateTimeStamp = DateTime.Today.ToShortDateString();
            UpdateCounter();

            // 演出の初期化
            _slotStagingsRow = Hostesses.SlotStagings.Rows().First();

            // Stop buttons stay off until 0.5 s after a spin starts. The stop-ordinal count below
            // depends on them being enabled all together.
            _btnStops.ForEach(button =>
            {
                button.interactable = false;
            });

            // チュートリアル状態であれば「終了」ボタンは非表示にする
            if (Manager.TutorialManager.IsSlotTutorialStart())
            {
                _btnFinish.gameObject.SetActive(false);
            }
            // スロット終了
            else
            {
                // When the finish panel is already shown, the screen goes straight to Home.
                // Otherwise it loads the Casino scene, then Home, and marks Casino as the current
                // scene in the last callback.
                _btnFinish.OnClickAsObservable().Subscribe(_ =>
                {
                    if(_finishPanel.gameObject.activeSelf)
                    {
                        Manager.SoundManager.PlaySE("Cancel");
                        Manager.SoundManager.PlayBGM("Home", 0.9f);
                        Manager.UIManager.LoadScene("Home", false, 0f, true, null);
                    }
                    else
                    {
                        Manager.UIManager.LoadScene("Casino", false, 0f, true, () =>
                        {
                            Manager.UIManager.LoadScene("Home", true, 0.0f, false, () =>
                            {
                                Manager.UIManager.CurrentSceneSet("Casino");
                            });
                        });
                    }
                });
            }

            // 情報パネルの表示
            _btnInfo.OnClickAsObservable().Subscribe(_ =>
            {
                Manager.SoundManager.PlaySE("OK");
                _panelInfo.Show();
            });

            // 情報パネルの非表示
            _btnInfoClose.OnClickAsObservable().Subscribe(_ =>
            {
                Manager.SoundManager.PlaySE("Cancel");
                _panelInfo.Close();
            });

            // Disabling the Button component blocks clicks, but the subscription below stays
            // wired.
            _btnCatPanel.enabled = false;
            _btnCatPanel.OnClickAsObservable().Subscribe(_ =>
            {
                Manager.SoundManager.PlaySE("OK");

                var dialog = UI.Dialog.Create(UI.DialogStyle.YesNo, "アプリの紹介ページに移動しますか？");

                // Only the Yes button is given an action, which opens the app page. The other
                // choice just closes the dialog.
                dialog.SetButtonYes(string.Empty,
                    () =>
                    {
                        UnityEngine.Application.OpenURL(Utility.AppData.URL_APP_CAT_PAGE);
                    });

                dialog.Show();
            });

            // AUTO PLAY ボタンの初期設定
            _btnAuto.interactable = Manager.TutorialManager.IsSubCompleted();
            // Auto Play ボタンの処理
            _btnAuto.OnClickAsObservable().Subscribe(_ =>
            {
                Manager.SoundManager.PlaySE("OK");

                // Opens the auto-play item detail. Auto-play turns on only when the item use
                // completes, not on the button press itself.
                var item = UI.TweenBaseObject<Hostesses.ItemDetail>.ShowContents();
                item.ContentsUpdate(Hostesses.Items.GetRow(Hostesses.ItemID.SlotAutoPlay));
                item.OnUseItemComplete += () =>
                {
                    _isAutoPlay = true;
                };
            });

            // スタートボタン
            _btnStart.OnClickAsObservable().Subscribe(_ =>
            {
                if (IsStart == false)
                {
                    // Both buttons are disabled before the spin. If FinishCheck stops the spin, they
                    // stay as FinishCheck or its dialogs leave them.
                    _btnStart.interactable = false;
                    _btnFinish.interactable = false;

                    StartSlotReel();
                }
            });

            // リール停止ボタン
            _btnStops.ForEach(button =>
            {
                button.OnClickAsObservable().Select(_ =>
                {
                    // Stop ordinal is the number of already-disabled stop buttons plus one,
                    // counted before this button is disabled. With all three enabled, the first
                    // press gives 0+1=1, the next 2 and the last 3, whatever order the reels are
                    // stopped in.
                    return _btnStops.FindAll(b => b.interactable == false).Count + 1;
                }).Subscribe(count =>
                {
                    Manager.SoundManager.PlaySE("Stop");
                    button.interactable = false;

                    // Buttons and reels are matched by index, so _btnStops and _slotReels must
                    // have the same length and order.
                    int index = _btnStops.IndexOf(button);

                    // The reel is stopped before the staging runs, so by the time ordinal 3 defers
                    // the payout, all reels have their slide targets.
                    _slotReels[index].Stop();
                    StopSlotReel(count, index);
                });
            });

            // uGUI で作成したデバックパネルのアクティブ
            if (Application.isEditor && UnityEngine.Debug.isDebugBuild)
            {
                _debugPanel.SetActive(true);
                _txtDebug.text = string.Empty;

                // AUTO PLAY UI
                _toggleAutoPlay.OnValueChangedAsObservable().Subscribe((isOn) =>
                {
                    // Debug auto-play only takes effect once the sub tutorial is complete, and the
                    // Auto button is disabled while it is on.
                    if (Manager.TutorialManager.IsSubCompleted())
                    {
                        _btnAuto.interactable = !isOn;
                        _isAutoPlay = isOn;
                    }
                });
            }
            else
            {
                _debugPanel.SetActive(false);
            }

            // AutoPlay
            this.gameObject.UpdateAsObservable()
                .Where(_ => _isAutoPlay)
                .ThrottleFirst(TimeSpan.FromSeconds(0.25)).Subscribe(_ =>
                {
                    // Runs at most once per 0.25 s while auto-play is on. Each tick either presses
                    // Start or stops one reel, so successive stops are at least that far apart.
                    if (Manager.TutorialManager.IsSubCompleted())
                    {
                        _btnAuto.interactable = !_isAutoPlay;
                    }

                    // Start is pressed only when no reel turns and Start is enabled. After
                    // FinishCheck ends the session, Start stays off, so auto-play stops spinning
                    // without clearing _isAutoPlay.
                    if (!IsStart && _btnStart.interactable)
                    {
                        _btnStart.onClick.Invoke();
                    }
                    else if (IsStart)
                    {
                        // Takes the first enabled stop button, so auto-play stops reels in list
                        // order. Before the 0.5 s timer enables them, nothing is found and the
                        // tick does nothing.
                        Button button = _btnStops.Find(b => b.interactable == true);
                        if (button != null)
                        {
                            button.onClick.Invoke();
                        }
                    }
                });
        }


        /// <summary>
        /// スロット終了の判断
        /// </summary>
        /// <returns>スロットが終了するかどうか</returns>
        private bool FinishCheck()
        {
            // 本日の回転数の上限
            if (Manager.DataManager.SaveData.IsSlotTodayRotateLimitOver(_currentDateTimeStamp))
            {
                // Daily limit branch. The finish button's state comes from IsSlotLimitOverToday
                // for this day key, and the finish panel opens after 1 s with a restart callback.
                _btnFinish.interactable = Manager.DataManager.SaveData.IsSlotLimitOverToday(_currentDateTimeStamp);

                Manager.SystemManager.CallWaitForSeconds(1f, () =>
                {
                    _finishPanel.ShowFinish(_currentDateTimeStamp, false, reStart =>
                    {
                        if (reStart)
                        {
                            // A restart plays a reward video. AdClose grants 5 gacha tickets,
                            // records today's extension and reopens Start once the dialog is
                            // dismissed. FailedPlaying and NotPrepared show an error and enable
                            // finishing, and any other status is ignored.
                            Manager.SystemManager.AdfurikunMovieAdStart(status =>
                            {
                                switch (status)
                                {
                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                                        Hostesses.Items.GetRow(Hostesses.ItemID.GachaTicket).Add(5);
                                        Manager.DataManager.SaveData.SlotLimitOverToday(_currentDateTimeStamp);

                                        UI.Dialog.Create(UI.DialogStyle.OK, "100ゲーム追加されました。", obj =>
                                        {
                                            _finishPanel.gameObject.SetActive(false);
                                            _btnFinish.interactable = false;
                                            _btnStart.interactable = true;
                                            // Refreshes the remaining count after the extension
                                            // has been recorded.
                                            UpdateCounter();
                                        }).Show();

                                        Manager.SystemManager.ADFMovieCompletion = null;
                                        break;

                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:
                                        UI.Dialog.Create(UI.DialogStyle.OK, "動画広告の再生に失敗しました。").Show();
                                        _btnFinish.interactable = true;
                                        Manager.SystemManager.ADFMovieCompletion = null;
                                        break;
                                }
                            });
                        }
                        else
                        {
                            // Declining the video leaves Start off and only enables finishing.
                            _btnFinish.interactable = true;
                        }
                    });
                });

                // True tells both callers to stop: StartSlotReel skips the spin, and
                // AllStopSlotReel leaves Start disabled.
                return true;
            }
            // 金額がベットの額を超えていないか
            else if (Manager.DataManager.SaveData.Money < (int)_selectedRate)
            {
                _btnFinish.interactable = true;

                Manager.SystemManager.CallWaitForSeconds(1f, () =>
                {
                    _finishPanel.ShowFinish(_currentDateTimeStamp, true, null);
                });

                return true;
            }

            return false;
        }

        private void UpdateCounter()
        {
            // Shows today's remaining spins from save data, formatted by Numbers. It runs at
            // start-up, after each count-up and after an extension.
            _txtRotateCounter.text = Manager.DataManager.SaveData.SlotTodayRemainingRotateCount(_currentDateTimeStamp).Numbers();
        }

        /// <summary>
        /// リールスタート
        /// スロットの回転などの挙動を開始します。
        /// </summary>
        private void StartSlotReel()
        {
            // スロットの終了の判断
            if (FinishCheck())
            {
                // Returning here charges no coins and counts no spin, and the buttons stay as the
                // click handler and FinishCheck set them.
                return;
            }

            // 回数計算
            Manager.DataManager.SaveData.SlotRotateCountUp(_currentDateTimeStamp);
            // The spin is counted before the bet is charged, and both happen before any reel
            // moves.
            UpdateCounter();

            // 掛け金の計算
            Manager.DataManager.SaveData.MoneyPayment((int)_selectedRate);

            // Clears the previous win display for the new spin.
            _txtCredit.text = string.Empty;
            _txtCreditWin.enabled = false;

            _isAllStop = false;

            // パターンの設定を行う。
            LotteryPattern();
            // LotteryPattern above must run before the reels start and before StopSlotReel(0),
            // because it sets each reel's StopPattern and the staging row that ordinal 0 plays.
            _animerorLight.SetTrigger("Start");
            _animetorGoGo.SetBool("GoGo", false);
            _spineSlotScreen.AnimationState.SetAnimation(0, "Normal", false);
            // 各リールの回転と停止の準備
            _slotReels.ForEach(reel =>
            {
                // StartRotation acts only on a stopped reel and clears its previous stop target.
                reel.StartRotation();
            });

            Manager.SoundManager.PlaySE("Start");
            Manager.SoundManager.PlaySE("StartJingle");
            Manager.SoundManager.PlayLoopSE("ReelRoll");

            // リールを止めるボタンの有効
            Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(wait =>
            {
                // All three buttons are enabled at once, which the stop-ordinal count in StartUp
                // relies on.
                _btnStops.ForEach((button) =>
                {
                    button.interactable = true;
                });
            });

            // Ordinal 0 plays the Start staging list from the row LotteryPattern just chose.
            StopSlotReel(0);

            if(Manager.TutorialManager.IsSlotTutorialStart())
            {
                // Counts tutorial spins for the hand-off check in AllStopSlotReel.
                _tutorialCounter++;
            }
        }

        /// <summary>
        /// リール停止
        /// リールの停止時の挙動に関する処理。
        /// </summary>
        /// <param name="currentStop">現在の停止回数</param>
        private void StopSlotReel(int currentStop, int buttonIndex = 0)
        {
            // The ordinal picks the staging list: 0 is Start, and 1 to 3 are the first to third
            // stop. Any other value plays nothing and schedules nothing.
            switch (currentStop)
            {
                case 0:
                    _txtDebug.text += string.Format("\nStart : ");
                    // Here buttonIndex is the default 0, so a SpineMaris effect in the Start list
                    // plays Seven_LeelStop1.
                    StagingsEffect(_slotStagingsRow.Start, buttonIndex);
                    break;

                case 1:
                    _txtDebug.text += string.Format("\n第１停止 : ");
                    StagingsEffect(_slotStagingsRow.Stop1, buttonIndex);
                    break;

                case 2:
                    _txtDebug.text += string.Format("\n第２停止 : ");
                    StagingsEffect(_slotStagingsRow.Stop2, buttonIndex);
                    break;

                case 3:
                    _txtDebug.text += string.Format("\n第３停止 : ");
                    StagingsEffect(_slotStagingsRow.Stop3, buttonIndex);
                    break;
            }

            // 次の１フレームに行われるため、
            // リールの演出の処理が早いと滑る処理の前に
            // リールの滑る位置の修正が行われて
            // 停目のズレが起きますので、
            // 1フレームだけリールの滑る位置の計算を
            // 待つ処理を行うようにしました。
            if (currentStop == 3)
            {
                // Only the third stop schedules AllStopSlotReel, so the payout and end checks run
                // once per spin.
                Manager.SystemManager.CallWaitForOneFrame(AllStopSlotReel);
            }
        }

        /// <summary>
        /// 演出の実行
        /// </summary>
        /// <param name="effectIDs">演出の名前</param>
        /// <param name="buttonIndex">ボタンのインデックス</param>
        private void StagingsEffect(List<string> effectIDs, int buttonIndex = -1)
        {
            string debug = string.Empty;

            // Each ID is looked up in the effect table and dispatched by its Type. Types not
            // matched below do nothing but are still written to the debug text.
            foreach (var id in effectIDs)
            {
                var effect = Hostesses.SlotEffects.GetRow(id);

                debug += $"[{effect.Type} : {effect.Value}] ";

                switch (effect.Type)
                {
                    case "Lamp":
                        _animerorLight.SetTrigger(effect.Value);
                        // While _isBigStart is set, the screen animation is reset to SevenStop2
                        // after this effect.
                        if(_isBigStart)
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "SevenStop2", false);
                        }
                        break;

                    case "GoGo":
                        // Values other than Gogo_On and Gogo_Off leave the GoGo lamp unchanged.
                        if(effect.Value == "Gogo_On")
                        {
                            _animetorGoGo.SetBool("GoGo", true);
                        }
                        else if (effect.Value == "Gogo_Off")
                        {
                            _animetorGoGo.SetBool("GoGo", false);
                        }
                        if (_isBigStart)
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "SevenStop2", false);
                        }
                        break;

                    case "Spine":
                        if(effect.Value == "Start")
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "Jump", false);
                            // Jump plays once, then JumpStay loops after it with no delay.
                            _spineSlotScreen.AnimationState.AddAnimation(0, "JumpStay", true, 0f);
                        }
                        else if(effect.Value == "BigStart")
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "SevenStop1", false);
                            // The flag is set 0.1 s later, so later effects in this same list do
                            // not yet force SevenStop2, and not once the reels have all stopped.
                            Manager.SystemManager.CallWaitForSeconds(0.1f, () =>
                            {
                                if (!_isAllStop) _isBigStart = true;
                            });
                        }
                        else if(effect.Value == "BigSeven")
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "SevenStop3", false);
                        }
                        else
                        {
                            // Any other value is used directly as the name of a one-shot screen
                            // animation.
                            _spineSlotScreen.AnimationState.SetAnimation(0, effect.Value, false);
                        }
                        break;

                    case "SpineMaris":
                        // The reel number in the animation name is buttonIndex + 1. Stop button
                        // indexes 0 to 2 give 1 to 3, and the AllStop call, with its default of
                        // -1, gives 0.
                        _spineSlotEffect.AnimationState.SetAnimation(0, "Seven_LeelStop" + (buttonIndex + 1), false);
                        if(_isBigStart)
                        {
                            _spineSlotScreen.AnimationState.SetAnimation(0, "SevenStop2", false);
                        }
                        break;
                }
            }

            _txtDebug.text += debug;
        }

        /// <summary>
        /// 全てのリールが止まった時の後処理
        /// 獲得処理、演出と効果音など。
        /// </summary>
        private void AllStopSlotReel()
        {
            // Ends the ReelRoll loop started in StartSlotReel.
            Manager.SoundManager.StopLoopSE();

            switch (_lotteryPattern)
            {
                // 空
                case SlotReelPatternType.Empty:
                    break;

                // チケット
                case SlotReelPatternType.Ticket:
                    _txtCreditWin.enabled = true;
                    _txtCredit.text = "ガチャチケット";
                    Hostesses.Items.GetRow(Hostesses.ItemID.GachaTicket).Add(1);
                    break;

                // 払出し
                default:
                    int payout = 0;
                    // The payout row is found by the enum name, so each paying pattern needs a
                    // SlotPatterns row whose Type equals that name.
                    var slotPattern = Hostesses.SlotPatterns.Rows().Find(a => a.Type == _lotteryPattern.ToString("G"));
                    // Coins won are the row's Payout times the rate's integer value. For example,
                    // a Payout of 5 at a rate worth 100 gives 500.
                    payout = slotPattern.Payout * (int)_selectedRate;

                    _txtCreditWin.enabled = true;
                    _txtCredit.text = payout.Numbers();

                    Manager.DataManager.SaveData.Money += payout;
                    break;
            }

            // Cleared before the AllStop effects run, so they do not force SevenStop2.
            _isBigStart = false;
            _isAllStop = true;

            _txtDebug.text += string.Format("\n完全停止 : ");
            // AllStop effects pass no index, so buttonIndex is -1 here.
            StagingsEffect(_slotStagingsRow.AllStop);

            // 演出用パネルの発光
            _animerorText.ResetTrigger("Normal");
            // ResetTrigger clears a pending Normal trigger. The Empty pattern
            // fires nothing new, and any other pattern fires the trigger named after it.
            if (_lotteryPattern != SlotReelPatternType.Empty)
            {
                _animerorText.SetTrigger(_lotteryPattern.ToString("G"));
            }

            _txtDebug.text += $"[Text : {_lotteryPattern.ToString("G")}]";

            // Empty and Ticket play no win sound here, and Bar and Seven share the GoGo sound.
            switch (_lotteryPattern)
            {
                case SlotReelPatternType.BlownCat:
                    Manager.SoundManager.PlaySE("BlownCat");
                    break;
                case SlotReelPatternType.Cherry:
                    Manager.SoundManager.PlaySE("Cherry");
                    break;
                case SlotReelPatternType.Yui:
                    Manager.SoundManager.PlaySE("Yui");
                    break;
                case SlotReelPatternType.FootStamp:
                    Manager.SoundManager.PlaySE("FootStamp");
                    break;
                case SlotReelPatternType.Ticket:
                    break;
                case SlotReelPatternType.Bar:
                case SlotReelPatternType.Seven:
                    Manager.SoundManager.PlaySE("GoGo");
                    break;
            }

            // Start and Finish reopen only when the session may go on. Otherwise FinishCheck has
            // already set them.
            if(!FinishCheck())
            {
                _btnStart.interactable = true;
                _btnFinish.interactable = true;
            }

            // From the third tutorial spin on, every full stop turns auto-play off and reopens the
            // tutorial talk found in the scene.
            if (3 <= _tutorialCounter && Manager.TutorialManager.IsSlotTutorialStart())
            {
                _isAutoPlay = false;
                UnityEngine.Object.FindObjectOfType<Hostesses.Talk.UtageTalkIntroduction>().OpenTutorial();
            }
        }

        /// <summary>
        /// 抽選
        /// </summary>
        private void LotteryPattern()
        {
            // Draws the outcome for the current rate and takes the staging row from the same table
            // row.
            var patternRow = Hostesses.SlotPatterns.LotteryGet(_selectedRate);
            _lotteryPattern = patternRow.EnumType();

            _slotStagingsRow = patternRow.GetStagings();

            // デバック
            if(UnityEngine.Debug.isDebugBuild)
            {
                if(_toggleTicketFlag.isOn)
                {
                    _lotteryPattern = SlotReelPatternType.Ticket;
                }
                else if(_toggleBarFlag.isOn)
                {
                    _lotteryPattern = SlotReelPatternType.Bar;
                }
                else if(_toggleSevenFlag.isOn)
                {
                    _lotteryPattern = SlotReelPatternType.Seven;
                }


                // After the debug overrides, the staging row is looked up again by the pattern's
                // name, taking the first row with that Type.
                _slotStagingsRow = Hostesses.SlotPatterns.Rows().Find(row => row.Type == _lotteryPattern.ToString("G")).GetStagings();

                // Replaces the debug text at each spin, and StopSlotReel and StagingsEffect then
                // append to it.
                _txtDebug.text = $"レート : [Rate : {_selectedRate.ToString("G")}]\n抽選役 : [Pattern : {_lotteryPattern.ToString("G")}]";
                _txtDebug.text += $"\n演出 : [ID : {_slotStagingsRow.ID}]";
            }

            _slotReels.ForEach(reel =>
            {
                // Every reel gets the same target pattern, and each reel uses it only when its
                // Stop is called.
                reel.StopPattern = _lotteryPattern;
            });
        }

        #endregion
    }
}
