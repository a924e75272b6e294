/*
 * Runs the casino lobby in one of three ways, chosen by tutorial state. During the slot tutorial
 * the stake list and message panel are hidden. If the sub tutorial is incomplete, a refusal
 * message plays and the scene returns to Home. Otherwise three stake buttons are wired to open the
 * Slot scene at their rate. Unlocks of the two higher stakes are kept as PlayerPrefs flags: Start
 * greys out locked buttons and, after the greeting, unlocks at most one newly qualifying stake.
 * CheckStartSlot gates every stake press against today's spin limit and the player's money, and
 * UpdateCounter shows today's remaining spins.
 */
using System.Collections.Generic;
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
using JALRERA.Utility;


namespace JALRERA.Hostesses
{
    public class CasinoScene : BaseScene
    {
        /// <summary>
        /// Enabled by CheckStartSlot while a refusal message plays and hidden outright in the
        /// slot-tutorial branch of Start.
        /// </summary>
        [SerializeField] RawImage _imgMessagePanel;
        [SerializeField] Text _txtRotateCounter;
        [SerializeField] MessageWindow _messageWindow;

        [SerializeField] RectTransform _rateContents;
        /// <summary>
        /// Start maps index 1 to Rate_1000, index 2 to Rate_10000 and every other index to
        /// Rate_100. The unlock flow also reaches into indices 1 and 2 directly, so the list order
        /// matters.
        /// </summary>
        [SerializeField] List<Button> _rateButtons;

        /// <summary>
        /// A value of 1 under these PlayerPrefs keys marks a stake as unlocked. A missing key reads
        /// as 0, so both stakes start locked on a fresh install.
        /// </summary>
        const string PlayerPrefsKey_IsRelease1000 = "PlayerPrefsKey_IsRelease1000";
        const string PlayerPrefsKey_IsRelease10000 = "PlayerPrefsKey_IsRelease10000";

        protected override void Start()
        {
            base.Start ();

            // The three branches are exclusive, and the slot-tutorial check wins over the
            // sub-tutorial check.
            if (TutorialManager.IsSlotTutorialStart()) {
                _rateContents.gameObject.SetActive (false);
                _imgMessagePanel.gameObject.SetActive (false);
            } else if (TutorialManager.IsSubCompleted () == false) {
                _rateContents.gameObject.SetActive (false);
                _messageWindow.Show(CharacterMessage.GetRow("Casino", "Inactive"), ()=>{
                    // The one-second wait runs after the refusal message. The scene-name check
                    // stops the unload from closing some other scene if the player has already
                    // left the casino.
                    SystemManager.CallWaitForSeconds(1.0f, ()=>{
                        if(UIManager.CurrentSceneName() == "Casino")
                        {
                            UIManager.UnloadCurrentScene();
                            SoundManager.PlayBGM("Home", 0.9f);
                        }
                    });
                });
            } else {
                _rateButtons.ForEach(button => {
                    // IndexOf returns the first match, so a button listed twice would get the
                    // first position's rate for both entries.
                    int index = _rateButtons.IndexOf(button);
                    SlotRate selectedRate = SlotRate.Rate_100;
                    switch (index) {
                    case 1:
                        selectedRate = SlotRate.Rate_1000;
                        break;
                    case 2:
                        selectedRate = SlotRate.Rate_10000;
                        break;
                    }

                    // selectedRate is captured per button, so each subscription starts the slot at
                    // its own rate.
                    button.OnClickAsObservable().Subscribe(_ => {
                        if (CheckStartSlot(selectedRate)) {
                            SoundManager.PlaySE("OK");
                            // Progress is saved before the scene change. SlotScene is looked up
                            // and handed the rate only in the load callback, once the scene
                            // exists.
                            DataManager.SaveData.Save();
                            UIManager.LoadScene("Slot", false, 0f, true, () => {
                                FindObjectOfType<SlotScene>().SelectedRate = selectedRate;
                            });
                        }
                    });

                    // Locked stakes keep their click subscription but are non-interactable and
                    // tinted grey. The unlock flow below restores them.
                    if (IsReleaseRate(selectedRate) == false) {
                        button.interactable = false;
                        button.GetComponentsInChildren<Graphic>().ToList().ForEach(g => g.color = Color.gray);
                    }
                });

                // The stake list starts off-screen to the left and slides in to x -255 only after
                // the greeting message completes.
                _rateContents.localPosition = new Vector3(-1000f, 300f, 0f);
                _messageWindow.Show(CharacterMessage.GetRow("Casino", "Default"), () => {
                    if (_rateContents != null) {
                        iTween.MoveTo(_rateContents.gameObject, iTween.Hash("position", new Vector3(-255f, 300f, 0f), "easetype", iTween.EaseType.easeOutBack, "delay", 0.25f, "time", 0.5f, "islocal", true));
                    }

                    // Because of the else-if, at most one stake unlocks per visit. If both
                    // qualify, the 1000 stake unlocks now and the 10000 stake on a later visit.
                    // The flag is written before the unlock message, so the unlock persists even
                    // if the scene closes mid-message.
                    if (IsReleaseRate(SlotRate.Rate_1000) == false && CanReleaseRate(SlotRate.Rate_1000)) {
                        ReleaseRate(SlotRate.Rate_1000);
                        if (_messageWindow != null) {
                            iTween.MoveTo(_messageWindow.gameObject, iTween.Hash("position", new Vector3(-517f, -400f, 0f), "easetype", iTween.EaseType.easeOutBack, "time", 0.4f, "islocal", true));
                        }
                        // The 0.4 s wait matches the duration of the message-window slide just
                        // started, so the unlock message appears once the window has moved down.
                        SystemManager.CallWaitForSeconds(0.4f, () => {
                            _messageWindow.Show(CharacterMessage.GetRow("Casino", "Release1000"), () => {
                                _rateButtons[1].interactable = true;
                                // Setting the colour back to white undoes the grey tint Start
                                // applied to locked buttons.
                                _rateButtons[1].GetComponentsInChildren<Graphic>().ToList().ForEach(g => g.color = Color.white);
                            });
                        });
                    } else if (IsReleaseRate(SlotRate.Rate_10000) == false && CanReleaseRate(SlotRate.Rate_10000)) {
                        ReleaseRate(SlotRate.Rate_10000);
                        if (_messageWindow != null) {
                            iTween.MoveTo(_messageWindow.gameObject, iTween.Hash("position", new Vector3(-517f, -400f, 0f), "easetype", iTween.EaseType.easeOutBack, "time", 0.4f, "islocal", true));
                        }
                        SystemManager.CallWaitForSeconds(0.4f, () => {
                            _messageWindow.Show(CharacterMessage.GetRow("Casino", "Release10000"), () => {
                                _rateButtons[2].interactable = true;
                                _rateButtons[2].GetComponentsInChildren<Graphic>().ToList().ForEach(g => g.color = Color.white);
                            });
                        });
                    } else if (_messageWindow != null) {
                        // With nothing to unlock, the message window slides off-screen to the
                        // left.
                        iTween.MoveTo(_messageWindow.gameObject, iTween.Hash("position", new Vector3(-1500f, -60f, 0f), "easetype", iTween.EaseType.easeOutBack, "time", 0.4f, "islocal", true));
                    }
                });
            }

            // Runs in every branch, including the tutorial and blocked cases.
            UpdateCounter();
        }
        protected override void AssetLoaded()
        {
            base.AssetLoaded ();
            SoundManager.PlayBGM("Casino", 0.9f);
        }

        /// <summary>
        /// Any rate other than 1000 and 10000, which is Rate_100 here, counts as unlocked.
        /// </summary>
        bool IsReleaseRate(SlotRate rate){
            switch (rate) {
			case SlotRate.Rate_1000:
				return PlayerPrefs.GetInt (PlayerPrefsKey_IsRelease1000, 0) == 1;
			case SlotRate.Rate_10000:
				return PlayerPrefs.GetInt (PlayerPrefsKey_IsRelease10000, 0) == 1;
			default:
				return true;
			}
        }
        /// <summary>
        /// Unlocking depends on scenario-level checks in save data: 30 for the 1000 stake and 50
        /// for the 10000 stake. Other rates always qualify.
        /// </summary>
        bool CanReleaseRate(SlotRate rate){
            switch (rate) {
			case SlotRate.Rate_1000:
				return DataManager.SaveData.IsOverCastScenarioLevel (30);
			case SlotRate.Rate_10000:
				return DataManager.SaveData.IsOverCastScenarioLevel (50);
			default:
				return true;
			}
        }
        /// <summary>
        /// Only writes the PlayerPrefs flag. The caller re-enables and recolours the matching
        /// button itself.
        /// </summary>
        void ReleaseRate(SlotRate rate){
            switch (rate) {
			case SlotRate.Rate_1000:
                PlayerPrefs.SetInt(PlayerPrefsKey_IsRelease1000, 1);
				break;
			case SlotRate.Rate_10000:
				PlayerPrefs.SetInt(PlayerPrefsKey_IsRelease10000, 1);
				break;
			default:
				
				break;
			}
        }

        /// <summary>
        /// Returns true when a spin may start. The daily limit is checked first, so a player who is
        /// out of both spins and money gets Finish, not Empty. Money is compared against the rate
        /// enum's integer value.
        /// </summary>
        bool CheckStartSlot(SlotRate selectedRate){
            var canStart = true;
            var isEmpty = false;
			if (DataManager.SaveData.IsSlotTodayRotateLimitOver (DateTime.Today.ToShortDateString ())) {
				isEmpty = false;
				canStart = false;
			} else if (DataManager.SaveData.Money < (int)selectedRate) {
				isEmpty = true;
				canStart = false;
			}

			// On refusal the stake list is hidden, and the message window slides in after 0.25 s
			// to show the reason.
			if (canStart == false) {
				this._imgMessagePanel.enabled = true;
                this._rateContents.gameObject.SetActive(false);
				SystemManager.CallWaitForSeconds (0.25f, () => {
					iTween.MoveTo (_messageWindow.gameObject, iTween.Hash ("position", new Vector3 (-517f, -60f, 0f), "easetype", iTween.EaseType.easeOutBack, "time", 0.4f, "islocal", true));
					_messageWindow.Show (CharacterMessage.GetRow("Casino", isEmpty?"Empty":"Finish"), () => {
						// Empty (too little money) restores the stake list with button scales
						// reset to one and slides the window away, so another stake can be picked.
						// Finish (daily limit reached) leaves the casino for Home.
						if(isEmpty){
							this._imgMessagePanel.enabled = false;
							this._rateButtons.ForEach(button => button.transform.localScale = Vector3.one);
							this._rateContents.gameObject.SetActive(true);
							iTween.MoveTo (_messageWindow.gameObject, iTween.Hash ("position", new Vector3 (-1500f, -60f, 0f), "easetype", iTween.EaseType.easeOutBack, "time", 0.4f, "islocal", true));
						}else{
							UIManager.UnloadCurrentScene ();
							SoundManager.PlayBGM ("Home", 0.9f);
						}
					});
				});
			}

			return canStart;
        }
        /// <summary>
        /// Shows today's remaining spin count, looked up by today's short date string and formatted
        /// through Numbers().
        /// </summary>
        public void UpdateCounter(){
            _txtRotateCounter.text = DataManager.SaveData.SlotTodayRemainingRotateCount(DateTime.Today.ToShortDateString()).Numbers();
        }
    }
}
