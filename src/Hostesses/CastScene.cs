/*
 * Shows the CastList panel once assets load and may show an interstitial ad on start. Each frame
 * it checks whether Cast is the current scene, and only when that answer changes does it switch
 * the camera and canvas on or off, so scenes opened on top draw alone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using JALRERA.Manager;
using JALRERA.UI;
using UniRx;
using UniRx.Triggers;

namespace JALRERA.Hostesses
{
    public class CastScene : BaseScene
    {
        protected override void AssetLoaded()
        {
            base.AssetLoaded ();
            TweenBaseObject<CastList>.ShowContents ();
        }
        protected override void Start()
        {
            base.Start ();

            if (SystemManager.CanInterstitialAdStart) {
				SystemManager.AdfurikunShowInterstitialAd ();
			}

            UniRx.Observable.DistinctUntilChanged(this.gameObject.UpdateAsObservable().Select(_ => UIManager.CurrentSceneName() == "Cast")).Subscribe(isCurrent =>
                {
                    this._mainCamera.enabled = isCurrent;
                    this._mainCanvas.enabled = isCurrent;
                });
        }
        public void SetCameraEnable(bool enable){
            this._mainCamera.enabled = enable;
        }
    }
}
