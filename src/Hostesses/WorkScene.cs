/*
 * Work screen that runs the ad check on Start. Once assets load, it shows the character's default
 * work greeting; when the greeting finishes, the character is hidden and the work list opens,
 * unloading the scene when that list closes.
 */
using JALRERA.Manager;
using JALRERA.UI;
using UnityEngine;

namespace JALRERA.Hostesses
{
    public class WorkScene : BaseScene
    {
        [SerializeField] UnityEngine.UI.RawImage _imgCharacter;
        [SerializeField] MessageWindow _messageWindow;

        protected override void Start()
        {
            base.Start();

            if (SystemManager.CanInterstitialAdStart)
            {
                SystemManager.AdfurikunShowInterstitialAd();
            }
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();

            // Before the tutorial is completed, nothing opens here.
            if (TutorialManager.IsCompleted())
            {
                _messageWindow.Show(CharacterMessage.GetRow("Work", "Default"), () =>
                {
                    _messageWindow.gameObject.SetActive(false);
                    _imgCharacter.gameObject.SetActive(false);

                    TweenBaseObject<WorkList>.ShowContents().OnCloseComplete += UIManager.UnloadCurrentScene;
                });
            }
        }
    }
}
