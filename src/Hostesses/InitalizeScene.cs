/*
 * Boot screen. Once the base scene reports its assets loaded, it runs the asset bundle coroutine,
 * starts the home music, loads master data and then save data, and only then reveals the start
 * button that Awake hid. Pressing start routes the player by tutorial state. A finished tutorial
 * goes to Home with the header shown. Otherwise the player goes to the tutorial talk scene or to
 * Introduction, with the header shown only if the save data counts as registered. Both routes show
 * the footer area before loading and the footer ad after the scene loads.
 */
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UnityEngine;
using System.Collections;

namespace JALRERA.Hostesses
{
    public class InitalizeScene : BaseScene
    {
        [SerializeField] UnityEngine.UI.Button _btnStart;

        protected override void Awake()
        {
            base.Awake();

            // Kept hidden until AssetLoaded has loaded master and save data, so the click handler
            // never reads save data before it exists.
            _btnStart.gameObject.SetActive(false);
            _btnStart.onClick.AddListener(() =>
            {
                SoundManager.PlaySE("OK", 0f);

                if (TutorialManager.IsCompleted())
                {
                    Analytics.Retention("Game Start", "Tutorial Completed", true);

                    SoundManager.PlayBGM("Home", 0.9f);
                    UIManager.ShowFooterArea(true);
                    UIManager.LoadScene("Home", false, 0f, true, () =>
                    {
                        SystemManager.ShowFooterAD(true);
                        UIManager.Header.Show(true);
                    });
                }
                else
                {
                    // An unregistered player is set to the introduction step of the tutorial and
                    // gets the home music here; a registered player keeps the stored tutorial
                    // step.
                    if (!DataManager.SaveData.IsRegister())
                    {
                        Analytics.Retention("Game Start", "User Registed", true);

                        DataManager.SaveData.TutorialIndex = TutorialIndex.Introduction;
                        SoundManager.PlayBGM("Home", 0.9f);
                    }
                    else
                    {
                        Analytics.Retention("Game Start", "New User Register", true);
                    }

                    UIManager.ShowFooterArea(true);
                    // IsCabaretClubTalk picks the tutorial's talk scene by name; any other
                    // unfinished state goes to Introduction.
                    UIManager.LoadScene(TutorialManager.IsCabaretClubTalk() ? TutorialManager.SceneNameCabaretClubTalk() : "Introduction", false, 0f, true, () =>
                    {
                        SystemManager.ShowFooterAD(true);
                        // The header stays hidden for a player who has not registered yet.
                        UIManager.Header.Show(DataManager.SaveData.IsRegister());
                    });
                }
            });
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();

            Analytics.Retention("AssetLoaded", string.Empty, true);

            // ToObservable turns the coroutine into a stream that fires when the coroutine ends,
            // so the music and data loading wait for the bundle step.
            LoadingAssetBundles().ToObservable(false).Subscribe(_ =>
            {
                SoundManager.PlayBGM("Home", 0.9f);
                // Save data loads inside the master-data callback, after master data is in place,
                // and the header refresh follows it.
                DataManager.LoadingMasterData(() =>
                {
                    DataManager.LoadSaveData(null);
                    UIManager.Header.ContentsUpdate();

                    _btnStart.gameObject.SetActive(true);
                });
            });
        }

        IEnumerator LoadingAssetBundles()
        {
            // With no bundle manager instance the coroutine ends at once and AssetLoaded carries
            // on straight away.
            if (AssetBundles.AssetBundleManager.Instance != null)
            {
                var dialog = Dialog.Create(DialogStyle.Progress, "ファイル更新中", null);
                dialog.Show();
                yield return new WaitForSeconds(0.1f);

                dialog.SetProgress(0f);
                string error = string.Empty;
                AssetBundles.LoadedAssetBundle asset = null;
                while (asset == null && string.IsNullOrEmpty(error))
                {
                    asset = AssetBundles.AssetBundleManager.GetLoadedAssetBundle("prefabs", out error);

                    yield return null;
                }
                if (!string.IsNullOrEmpty(error)) Debug.LogError(error);

                // Progress jumps from 0 to just under full, with no values reported in between.
                dialog.SetProgress(0.999f);
                yield return new WaitForSeconds(0.1f);

                // The short waits around the title change and the dismissal keep the dialog on
                // screen for a few frames.
                dialog.SetTitle("ファイル更新完了");
                yield return new WaitForEndOfFrame();
                dialog.Dismiss();
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
