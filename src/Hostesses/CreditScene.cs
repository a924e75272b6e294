/*
 * Shows the CreditList panel once assets load, after possibly showing an interstitial ad on start,
 * and unloads this scene when that panel finishes closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Diagnostics;
using UniRx.Triggers;
using Live2D.Cubism.Framework.MouthMovement;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Framework.Expression;
using JALRERA.Manager;
using JALRERA.UI;


namespace JALRERA.Hostesses
{
    public class CreditScene : BaseScene
    {
        protected override void Start()
        {
            base.Start ();

            if (SystemManager.CanInterstitialAdStart) {
				SystemManager.AdfurikunShowInterstitialAd ();
			}
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded ();
            UI.TweenBaseObject<CreditList>.ShowContents().OnCloseComplete += ()=>
            {
				UIManager.UnloadCurrentScene ();
			};
        }
    }
}
