/*
 * Runs prize draws. Each draw first picks a staff member, then pays with tickets or credits
 * through save data, grants that staff member and plays a Spine animation. When the animation
 * completes, the staff's detail panel opens. _gachaCharacter carries the pick from the button
 * handler to the animation callback. On start the scene may offer a rewarded video: the back
 * button stays disabled until the greeting ends, then a yes/no dialog can play an ad that grants
 * five gacha tickets. A PlayerPrefs flag and the last reward time choose the greeting on later
 * visits.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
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
    public class GachaScene : BaseScene
    {
        [SerializeField] MessageWindow _messageWindow;

		[SerializeField] TweenAnimeObject _infoContents;
		[SerializeField] ScrollRect _infoContentsScroll;
		[SerializeField] Button _btnInformation;
		[SerializeField] Button _btnInfoClose;

		[SerializeField] Button _btnGachaTicket;
		[SerializeField] Button _btnGachaCredit;
		[SerializeField] Button _btnPurchase;        

		[Header("Gacha")]
        [SerializeField] GameObject _gachaPanel;
        [SerializeField] SkeletonGraphic _spineGachaScreen;
        /// <summary>
        /// Set by LotteryGacha and read again in GachaAnimationComplete. A null value means no
        /// staff member could be drawn.
        /// </summary>
        CharactersRow _gachaCharacter;

        /// <summary>
        /// Set to 1 when a video reward is granted and reset to 0 each time the offer dialog opens.
        /// </summary>
        const string PlayerPrefsKey_IsWatchedMovie = "PlayerPrefsKey_IsWatchedMovie";

        protected override void Start()
        {
            base.Start();

            if (SystemManager.CanInterstitialAdStart)
            {
                SystemManager.AdfurikunShowInterstitialAd();
            }

            // The scroll is clamped while the info panel tweens in and made elastic once it has
            // settled, with the view reset to the top.
            _infoContents.OnShowComplete += () => {
                _infoContentsScroll.movementType = ScrollRect.MovementType.Elastic;
                _infoContentsScroll.verticalNormalizedPosition = 1f;
            };
            _btnInformation.OnClickAsObservable().Subscribe(_ => {
                SoundManager.PlaySE ("OK");
                _infoContents.Show();
                _infoContentsScroll.movementType = ScrollRect.MovementType.Clamped;
            });
            _btnInfoClose.OnClickAsObservable ().Subscribe (_ => {
                _infoContents.Close();
                // After a 0.35 s delay following the close call, the scroll returns to the top,
                // ready for the next opening.
                SystemManager.CallWaitForSeconds(0.35f, ()=>{
                    _infoContentsScroll.verticalNormalizedPosition = 1f;
                });
            });
            
            _btnGachaTicket.OnClickAsObservable ().Subscribe (_ => {
                SoundManager.PlaySE ("OK");

				// The pick happens before payment, so if every staff member is at the level cap
				// nothing is spent. PlayGacha(false) pays with tickets, and a failed payment takes
				// the ticket-shortage path.
				if (LotteryGacha ()) {
                    if(DataManager.SaveData.PlayGacha(false))
                    {
                        _gachaCharacter.Get();                        
					    PlayGachaAnimation ();                        
				    }else{
						PlayGachaNotEnough (false);
				    }
				}
			});
            _btnGachaCredit.OnClickAsObservable ().Subscribe (_ => {
				// Same flow paid with credits. A failed payment here offers the credit shop
				// instead of a plain message.
				if (LotteryGacha ()) {
					if(DataManager.SaveData.PlayGacha(true))
					{
						_gachaCharacter.Get();                        
						PlayGachaAnimation ();                        
					}else{
						PlayGachaNotEnough (true);
					}
				}
			});
            
            _btnPurchase.OnClickAsObservable ().Subscribe (_ => {
                SoundManager.PlaySE ("OK");
                UIManager.LoadScene("Credit", true, 0f, true, null);
			});

			// The panel is activated just long enough to subscribe to the Spine completion event,
			// so the skeleton's AnimationState exists. It stays hidden until a draw plays.
			_gachaPanel.SetActive(true);
			_spineGachaScreen.AnimationState.Complete += GachaAnimationComplete;
			_gachaPanel.SetActive(false);

            // 広告系
            UI.BackCurrentScene backButton = null;
            // The video offer needs a completed tutorial, an available reward according to save
            // data, and a scenario-level check against 3.
            bool isRewardVideo = TutorialManager.IsCompleted() && DataManager.SaveData.CanMovieReward() && DataManager.SaveData.IsOverCastScenarioLevel(3);
            bool movieWatched = false;
            
            if (isRewardVideo)
            {
                // The back button is looked for among the message window's siblings and disabled,
                // so the player cannot leave before the offer dialog appears.
                backButton = this._messageWindow.transform.parent.GetComponentInChildren<BackCurrentScene>();
                if (backButton != null)
                {
                    backButton.GetComponent<Button>().interactable = false;
                }
            }
            else if (IsWatchedRewardMovie())
            {
                // When no offer is available but the flag says the last offer paid out, the
                // watched greeting appears only within an hour of that reward. For example, a
                // reward 50 minutes ago gives Adsensed, and one 61 minutes ago gives Default.
                if ((DateTime.Now - DataManager.SaveData.LastMovieReward).TotalHours <= 1)
                {
                    movieWatched = true;
                }
            }

            // movieWatched can only be true when isRewardVideo is false, so exactly one of the
            // three greetings is chosen.
            _messageWindow.Show(CharacterMessage.GetRow("Gacha", movieWatched ? "Adsensed" : isRewardVideo ? "Adsense" : "Default"),
                                () =>
                                {
                                    if ( isRewardVideo )
                                    {
                                        if (backButton != null)
                                        {
                                            backButton.GetComponent<Button>().interactable = true;
                                        }
                                        Utility.Analytics.Retention( "Adsense Gacha", "Open dialog", false);
                                        // The flag is cleared whenever an offer opens, so a
                                        // declined or failed offer cannot bring up the watched
                                        // greeting later.
                                        SetWatchedRewardMovie(false);

                                        Dialog dialog = Dialog.Create(DialogStyle.YesNo, "動画広告を再生しますか？\n\n<color=#ffaa99><size=46>動画を再生していただけると\n「ガチャチケット ×5」\nプレゼントさせていただきます！</size></color>");
                                        dialog.SetButtonYes(String.Empty, () => {
                                            Utility.Analytics.Retention( "Adsense Gacha", "Get reward", false);
                                            // Only AdClose grants the reward. The completion hook
                                            // is cleared on close and on failure, and the five
                                            // tickets and the watched flag are granted inside
                                            // ProvideMovieReward's callback.
                                            SystemManager.AdfurikunMovieAdStart(status => {
                                                switch (status)
                                                {
                                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                                                        SystemManager.ADFMovieCompletion = null;
                                                        DataManager.SaveData.ProvideMovieReward(() => {
                                                            SetWatchedRewardMovie(true);
                                                            Items.GetRow(ItemID.GachaTicket).Add(5);
                                                            Dialog.Create(DialogStyle.OK, "「ガチャチケット ×5」を\n受け取りました。").Show();
                                                        });
                                                        break;

                                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                                                    case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:
                                                        Dialog.Create(DialogStyle.OK, "動画広告の再生に失敗しました。").Show();
                                                        SystemManager.ADFMovieCompletion = null;
                                                        break;
                                                }
                                            });
                                        });
                                        dialog.SetButtonNo(String.Empty, () => {
                                            Utility.Analytics.Retention( "Adsense Gacha", "No thank you", false);
                                            // Declining is reported to save data through
                                            // EscapeMovieReward, and no reward is granted.
                                            DataManager.SaveData.EscapeMovieReward();
                                        });
                                        dialog.Show();
                                    }
                                });
        }

        bool IsWatchedRewardMovie()
        {
            return (PlayerPrefs.GetInt(PlayerPrefsKey_IsWatchedMovie, 0) == 1);
        }

        void SetWatchedRewardMovie(bool isWatch)
        {
            PlayerPrefs.SetInt(PlayerPrefsKey_IsWatchedMovie, (isWatch ? 1 : 0));
        }

        /// <summary>
        /// Handles completion of any animation on the gacha skeleton. It opens the detail panel for
        /// the drawn staff member, restarts the music faded out at draw time, and hides the panel.
        /// </summary>
        void GachaAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            var gachaDetail = TweenBaseObject<StaffDetail>.ShowContents ();
            gachaDetail.ContentsUpdate (_gachaCharacter , true);
            SoundManager.ReStartBGM ();
            _gachaPanel.SetActive (false);
        }

        /// <summary>
        /// Stores the pick from Characters.LotteryGet. A null pick shows the all-staff-at-level-cap
        /// dialog and returns false, which stops the click handler before payment.
        /// </summary>
        bool LotteryGacha(){
			_gachaCharacter = Characters.LotteryGet ();
			if (_gachaCharacter != null) {
                return true;
			} else {
                Dialog.Create(DialogStyle.OK, String.Format("全てのスタッフがレベルの上限に達しています。")).Show();                
                return false;
			}
		}
        /// <summary>
        /// The drawn staff member decides the animation through GachaRareAnime. It plays once on
        /// track 0, so its completion triggers GachaAnimationComplete.
        /// </summary>
        void PlayGachaAnimation(){
            SoundManager.PlaySE("GachaIn");
            SoundManager.PlaySE("GachaStart", 0.75f);
            SoundManager.PlaySE("GachaJingle", 1f);
            SoundManager.FadeOutBGM(0.3f);
            _gachaPanel.SetActive (true);
			_spineGachaScreen.AnimationState.SetAnimation(0, _gachaCharacter.GachaRareAnime(), false);
        }
        /// <summary>
        /// A credit shortfall opens a confirmation dialog that leads to the CreditList shop. A
        /// ticket shortfall only shows a message.
        /// </summary>
        void PlayGachaNotEnough(bool isCredit){
            if (isCredit) {
                Dialog.ShowDiaConfirm (() => {
                    UI.TweenBaseObject<CreditList>.ShowContents ();
                });
            } else {	
                Dialog.Create(DialogStyle.OK, "ガチャチケットが不足しています。\n<size=46>スロットで入手するか、キュレジットで引くことができます。</size>").Show();	
			}
		}
    }
}
