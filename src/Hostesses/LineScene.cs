/*
 * Screen whose only own logic is showing an interstitial ad on Start when the system allows one.
 */
using JALRERA.Manager;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
    public class LineScene : BaseScene
    {
        protected override void Start()
        {
            base.Start();

            if (SystemManager.CanInterstitialAdStart)
            {
                SystemManager.AdfurikunShowInterstitialAd();
            }
        }
    }
}
