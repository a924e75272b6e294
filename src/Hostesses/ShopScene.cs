/*
 * Shop screen. The character greeting shows first, with the default UI camera switched off in
 * Start. When the greeting's callback runs, the character and the window are hidden, the default
 * camera is switched back on, and the shop list opens for the current cast. Closing that list
 * unloads the scene.
 */
using JALRERA.Manager;
using JALRERA.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace JALRERA.Hostesses
{
    public class ShopScene : BaseScene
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

            UIManager.DefaultCamera.enabled = false;
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();

            _messageWindow.Show(CharacterMessage.GetRow("Shop", "Default"), () =>
            {
                _messageWindow.gameObject.SetActive(false);
                _imgCharacter.gameObject.SetActive(false);
                UIManager.DefaultCamera.enabled = true;

                ShopList.ShowContents(Casts.CurrentRow()).OnCloseComplete += () =>
                {
                    UIManager.UnloadCurrentScene();
                };
            });
        }
    }
}
