/*
 * Staff screen that runs the interstitial ad check on Start and opens the staff list once assets
 * load.
 */
using JALRERA.Manager;
using JALRERA.UI;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace JALRERA.Hostesses
{
    public class StaffScene : BaseScene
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

            if (TutorialManager.IsCompleted())
            {
                TweenBaseObject<StaffList>.ShowContents();
            }
            else
            {
                // During the tutorial the staff list is moved under the main canvas. Every frame
                // the scene also looks up a work list, and each time a different one is found, a
                // non-null one is moved under the main canvas as well.
                TweenBaseObject<StaffList>.ShowContents().SetParent(_mainCanvas.transform);

                this.UpdateAsObservable()
                    .Select(_ => FindObjectOfType<WorkingsList>())
                    .DistinctUntilChanged()
                    .Subscribe(workingsList => 
                    {
                        if(workingsList != null) workingsList.SetParent(_mainCanvas.transform);
                    });
            }
        }
    }
}
