/*
 * Drives the home menu. After the tutorial, Start chains four popups: login bonus, daily bonus,
 * release bonus and app-review reward. Each popup calls the next through its onComplete callback,
 * whether or not it shows anything, and the chain ends with the greeting message or the slot
 * tutorial. Per-frame observers hide the camera and canvas while another scene is current and keep
 * the staff badge in step with the number of staff who have finished working. Returning from pause
 * reruns only the login and daily bonuses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Diagnostics;
using UniRx.Triggers;
using System;
using Live2D.Cubism.Framework.MouthMovement;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Framework.Expression;
using JALRERA.Manager;
using JALRERA.UI;


namespace JALRERA.Hostesses
{
    public class HomeScene : BaseScene
    {
        [SerializeField] MessageWindow _messageWindow;
        [SerializeField] GameObject _sampleAD;
        [SerializeField] GameObject _bannerFrame;
        [SerializeField] RawImage _imgBanner;
        [SerializeField] Badge _badgeStaff;

        Button _btnCasino;

        protected override void Start()        
        {
            base.Start();
            if(SystemManager.CanInterstitialAdStart)
            {
			    SystemManager.AdfurikunShowInterstitialAd();                
            }
            if(TutorialManager.IsCompleted())
            {
                if(TutorialManager.IsSlotTutorialStart() == false)
                {
                    // DistinctUntilChanged lets only changes through, so the camera and canvas
                    // switch once each time another scene becomes current or Home returns, not
                    // every frame.
                    UniRx.Observable.DistinctUntilChanged(this.gameObject.UpdateAsObservable().Select(_ => UIManager.CurrentSceneName() == "Home")).Subscribe(isCurrent =>
                    {
                        this._mainCamera.enabled = isCurrent;
                        this._mainCanvas.enabled = isCurrent;
                    });
                }
                
                ShowLoginBonus (()=>{
					ShowDailyBonus (()=>{
                        ShowReleaseBonus(() => {
                            ShowAppReviewDialog(() =>
                            {
                                ShowMessage ();
                            });
						});
					});
				});
            }
            // Runs whatever the tutorial state. The badge is only rewritten when the count of
            // finished staff changes.
            UniRx.Observable.DistinctUntilChanged(this.gameObject.UpdateAsObservable().Select(_ => Characters.WorkingFinishersRows().Count)).Subscribe(finishedCount =>{
                _badgeStaff.SetBadgeCount(finishedCount);
            });
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();
            UIManager.Header.Show(true);
            SoundManager.PlayBGM ("Home", 0.9f);
        }

        void ShowLoginBonus(Action onComplete)
        {
            DataManager.SaveData.ProvideLoginBonus(day =>
            {
                // A positive day means a login bonus was given: the panel shows and the chain
                // continues once it closes. A zero or negative day continues at once.
                if (0 < day)
                {
                    TweenBaseObject<LoginBonusPanel>.ShowContents().OnCloseComplete += onComplete;
                }else
                {
                    onComplete();
                }
            });
        }

        void ShowDailyBonus(Action onComplete)
        {
            DataManager.SaveData.ProvideDailyBonus(onReward => 
            {
                // The daily panel shows only when a reward was granted and the ticket count in
                // save data is not full. Otherwise the chain continues immediately.
                if (onReward && SaveData.MaxCabaretClubTicket > DataManager.SaveData.CabaretClubTicket)
                {
                    TweenBaseObject<DailyBonusPanel>.ShowContents().OnCloseComplete += onComplete;
                }
                else
                {
                    onComplete();
                }
            });
        }

        void ShowReleaseBonus(Action onComplete)
        {
            // The release bonus panel appears on every visit while the character returned by
            // GetKajita is not released.
            if(Characters.GetKajita().IsRelease() != true)
            {
                TweenBaseObject<ReleaseBonusPanel>.ShowContents().OnCloseComplete += onComplete;
            }else
            {
                onComplete();
            }
        }

        void ShowAppReviewDialog(Action onComplete)
        {
            // SystemManager decides eligibility from the current scenario level with the arguments
            // 11 and 100. Accepting adds one credit and shows a dialog before continuing, and the
            // other path continues without a reward.
            if(SystemManager.CanProvideAppReviewReward(Casts.CurrentData().ScenarioLevel, 11, 100))
            {
                SystemManager.ShowProvideAppReviewDialog(() => 
                {
                    Dialog.Create(DialogStyle.OK, "「キュレジット ×1」を\n獲得しました。").Show();
                    DataManager.SaveData.AddDia(1);
                    onComplete();
                }, onComplete);
            }else
            {
                onComplete();
            }
        }

        void ShowMessage()
		{
			// During the slot tutorial the greeting is skipped: the tutorial step moves to
			// HomeSlot, the message window is hidden, and the Introduction scene loads.
			if (TutorialManager.IsSlotTutorialStart ()) {
				TutorialManager.SubIndex = TutorialSubIndex.HomeSlot;
				if (_btnCasino != null) {
					_btnCasino.interactable = true;
					foreach (Transform trans in _btnCasino.transform) {
						trans.GetComponent<Graphic> ().color = Color.white;
					}
				}
				this._messageWindow.gameObject.SetActive (false);
				UIManager.LoadScene("Introduction", true, 0, false, ()=>{});
				return;
			}

			this._messageWindow.Show (CharacterMessage.GetRow("Home", "Default"), ()=>{
				
			});
		}

		void OnApplicationPause(bool pauseStatus)
		{
			// On resume only the login and daily bonuses are checked again; the release and review
			// popups are not.
			if (pauseStatus == false && TutorialManager.IsCompleted()) {
				ShowLoginBonus (()=>{
					ShowDailyBonus (()=>{
						ShowMessage ();
					});
				});
			}
		}

        /// <summary>
        /// Plays the click sound and loads the named scene with the same arguments used for other
        /// menu scenes. Once that scene is current, the observer in Start hides Home's camera and
        /// canvas.
        /// </summary>
        public void OnClickMenu(string sceneName)
        {
            SoundManager.PlaySE("OK");
            
            UIManager.LoadScene(sceneName, true, 0f, true, null);
        }
    }
}
