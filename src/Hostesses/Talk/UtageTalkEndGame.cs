/*
 * Plays the end of a talk: a curtain closes, the cast member and a message window slide in, a
 * farewell or ad message is shown, then the home scene loads, after an interstitial video when one
 * can start. Each step is chained through delayed callbacks, so ShowFinish is the only public
 * entry point and the order is fixed.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;
using Spine.Unity;
using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses.Talk
{
	public class UtageTalkEndGame : MonoBehaviour 
	{

        [Header("キャバ嬢")]
        [SerializeField] private GameObject _panelCharacter;
        [SerializeField] private GameObject _imgCharacter;
        [SerializeField] private MessageWindow _messageWindow;
        [SerializeField] private SkeletonGraphic _spineCurtain;

        private void Start()
        {
            // Both start hidden until ShowFinish reveals them step by step.
            _panelCharacter.gameObject.SetActive(false);
            _spineCurtain.gameObject.SetActive(false);
        }


        public void ShowFinish()
		{
            gameObject.SetActive(true);
            SystemManager.CallWaitForSeconds(1.25f, () =>
            {
                _spineCurtain.gameObject.SetActive(true);
                // Plays the close animation once on track 0; the handler is attached to this track
                // entry only.
                _spineCurtain.AnimationState.SetAnimation(0, "close", false).Complete += CurtainAnimationComplete;
            });
        }

        void CurtainAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // Completions on other tracks are ignored.
            if (trackIndex != 0) return;

            SystemManager.CallWaitForSeconds(0.25f, () =>
            {
                _panelCharacter.SetActive(true);
                // MoveFrom places each object 1000 units to the side on x and moves it back to its
                // laid-out position over one second, the character from the left and the window
                // from the right.
                iTween.MoveFrom(_imgCharacter.gameObject, iTween.Hash("x", -1000, "time", 1));
                iTween.MoveFrom(_messageWindow.gameObject, iTween.Hash("x", 1000, "time", 1));

                SystemManager.CallWaitForSeconds(1f, () =>
                {
                    //  広告メッセージを表示するか否か、判定する。
                    bool isAdMessage = SystemManager.CanIntersMovieAdStart;
                    // The flag read just above chooses both the message row and, after the message
                    // closes, whether the ad runs, so the two cannot disagree.
                    _messageWindow.Show(CharacterMessage.GetRow("CabaretClubTalk", isAdMessage ? "Adsense" : "Finish"), () =>
                    {
                        JALRERA.Manager.UIManager.PerticleCamera.enabled = true;

                        if (isAdMessage)
                        {
                            SystemManager.AdfurikunMovieInterstitialAdStart((status) =>
                            {
                                // Only failed, closed or unprepared statuses leave the scene; any
                                // other status is ignored. The completion hook is cleared before
                                // the home scene loads.
                                switch (status)
                                {
                                    case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FailedPlaying:
                                    case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose:
                                    case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.NotPrepared:
                                        SystemManager.ADFMovieInterstitialCompletion = null;
                                        SoundManager.PlayBGM("Home", 0.9f);
                                        UIManager.LoadScene("Home", false, 0f);
                                        break;
                                }

                            });
                        }
                        else
                        {
                            SoundManager.PlayBGM("Home", 0.9f);
                            UIManager.LoadScene("Home", false, 0f);
                        }

                    });
                });
            });
        }
	}
}
