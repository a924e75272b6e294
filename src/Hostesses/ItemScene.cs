/*
 * Item screen that shows an interstitial ad on Start when the system allows one. Once assets load,
 * it opens the item list and unloads this scene when that list finishes closing.
 */
using JALRERA.Manager;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
    public class ItemScene : BaseScene
    {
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

            TweenBaseObject<ItemList>.ShowContents().OnCloseComplete += () =>
            {
                UIManager.UnloadCurrentScene();
            };
        }
    }
}
