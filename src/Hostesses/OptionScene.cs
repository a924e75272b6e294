/*
 * Options screen wired up entirely in Start. It fills in the version text, the sound button
 * labels, the share settings and the saved name, starts fetching the JALRERA banners, and
 * subscribes each button to its action. Each subscribed button plays the OK sound effect before
 * acting, either directly or through OpenPlatformWebView. The sound and BGM toggles flip the
 * setting in SoundManager and then rewrite their label from the new state. Banners come from a
 * JSON list fetched over the network, and each of the three failure callbacks shows the same
 * network error dialog.
 */
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using MiniJSON;
using UniRx;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace JALRERA.Hostesses
{
    public class OptionScene : BaseScene
    {
        [Header("Contents")]
        [SerializeField] UnityEngine.UI.Button _btnTweet;
        [SerializeField] InputField _inputNameValue;
        [SerializeField] UnityEngine.UI.Button _btnNameChange;
        [SerializeField] UnityEngine.UI.Button _btnToggleSE;
        [SerializeField] UnityEngine.UI.Text _txtButtonSE;
        [SerializeField] UnityEngine.UI.Button _btnToggleBGM;
        [SerializeField] UnityEngine.UI.Text _txtButtonBGM;
        [SerializeField] UnityEngine.UI.Button _btnNotice;
        [SerializeField] UnityEngine.UI.Button _btnHowToUse;
        [SerializeField] UnityEngine.UI.Button _btnContuctUs;

        [Header("Share")]
        [SerializeField] ShareItems _shareItems;

        [Header("Banner")]
        [SerializeField] RectTransform _bannerParents;
        [SerializeField] SQBanners _bannersItemPrefab;

        [Header("Thank's")]
        [SerializeField] UnityEngine.UI.Button _btnWebSQ;
        [SerializeField] UnityEngine.UI.Button _btnWebAzana;

        [Header("Version")]
        [SerializeField] UnityEngine.UI.Text _txtVersion;

        protected override void Start()
        {
            base.Start();

            if (SystemManager.CanInterstitialAdStart)
            {
                SystemManager.AdfurikunShowInterstitialAd();
            }

            _txtVersion.text = "バージョン " + AppData.BUNDLE_VERSION;

            // Each label names the action the button will take, so it reads OFF while sound is on
            // and ON while it is off.
            _txtButtonSE.text = SoundManager.IsSoundOn ? "OFF" : "ON";
            _txtButtonBGM.text = SoundManager.IsBGMOn ? "OFF" : "ON";

            _shareItems.ShareText = AppData.SHARE_MESSAGE;
            _shareItems.ShareTextureURL = AppData.URL_IMAGE_ICON;
            _shareItems.ShareCompletion = ShareCompletion;

            // A null saved name becomes an empty field rather than null text.
            _inputNameValue.text = string.IsNullOrEmpty(DataManager.SaveData.Name) ? string.Empty : DataManager.SaveData.Name;

            UpdateSQBanners();

            _btnTweet.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);
                SystemManager.OpenTwitter(AppData.SCHEME_TWITTER);
            });

            _btnNameChange.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);

                // ChangeName decides whether the typed name is accepted; the confirmation appears
                // only when it returns true, and it shows the stored name.
                if (DataManager.SaveData.ChangeName(_inputNameValue.text))
                {
                    Dialog.Create(DialogStyle.OK, string.Format("名前を「{0}」に\n変更しました。", DataManager.SaveData.Name), null).Show();
                }
            });
            _btnToggleSE.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);
                SoundManager.SwitchSound();
                _txtButtonSE.text = SoundManager.IsSoundOn ? "OFF" : "ON";
            });
            _btnToggleBGM.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);
                SoundManager.SwitchBGM();
                _txtButtonBGM.text = SoundManager.IsBGMOn ? "OFF" : "ON";
                // BGM is restarted or stopped right after the switch, so playback follows the new
                // setting without leaving the screen.
                if (SoundManager.IsBGMOn) SoundManager.ReStartBGM();
                else SoundManager.StopBGM();
            });
            _btnNotice.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);
                SystemManager.ShowInformation(false, () => { });
            });

            _btnHowToUse.OnClickAsObservable().Subscribe(_ =>
            {
                OpenPlatformWebView(AppData.URL_APP_HOWTOUSE);
            });
            _btnContuctUs.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.PlaySE("OK", 0f);
                SystemManager.SendMail(string.Empty);
            });

            _btnWebSQ.OnClickAsObservable().Subscribe(_ =>
            {
                OpenPlatformWebView(AppData.URL_SQ_INC);
            });
            _btnWebAzana.OnClickAsObservable().Subscribe(_ =>
            {
                OpenPlatformWebView(AppData.URL_AZANA);
            });
        }

        /// <summary>
        /// Plays the OK sound, then hands the URL to Application.OpenURL, which opens it with the
        /// system handler.
        /// </summary>
        private void OpenPlatformWebView(string url)
        {
            SoundManager.PlaySE("OK", 0f);
            Application.OpenURL(url);
        }

        /// <summary>
        /// Logs a share to analytics only on success, tagged with the share type's enum name;
        /// failed shares are not recorded.
        /// </summary>
        private void ShareCompletion(bool isSucceeded, ShareType type)
        {
            if (isSucceeded)
            {
                Analytics.Retention("Share", type.ToString("G"), false);
            }
        }

        private void UpdateSQBanners()
        {
            // Old banners are cleared before the request, so repeated calls don't stack
            // duplicates.
            _bannerParents.RemoveChildrens();

            SystemManager.NetworkConnection(AppData.URL_JSON_SQBANNERS,
                www =>
                {
                    // Expects a JSON array of objects; each object is handed to its own banner
                    // instance as BannerData.
                    var bannerList = Json.Deserialize(www.text) as System.Collections.IList;

                    foreach (System.Collections.IDictionary item in bannerList)
                    {
                        var banner = Instantiate(_bannersItemPrefab);
                        banner.BannerData = item;

                        // Unity's destroyed-object comparison applies here, so a response that
                        // arrives after the parent is gone does not attach the banner.
                        if (_bannerParents != null)
                        {
                            banner.SetParent(_bannerParents.transform);
                        }
                    }
                },
                true,
                () =>
                {
                    // All three failure callbacks show the same banner error dialog with an empty
                    // close action.
                    SystemManager.ShowNetWorkErrorDialog("バナーの取得に失敗しました。", () =>
                    {

                    });
                },
                fail =>
                {
                    SystemManager.ShowNetWorkErrorDialog("バナーの取得に失敗しました。", () =>
                    {

                    });
                },
                () =>
                {
                    SystemManager.ShowNetWorkErrorDialog("バナーの取得に失敗しました。", () =>
                    {

                    });
                });
        }
    }
}
