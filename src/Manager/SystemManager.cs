/*
 * Wires the game's platform services together and gives the rest of the game static entry points
 * to them. On Start it hides the footer banner, registers this GameObject as the target for reward
 * and interstitial movie ad results, clears pending notifications and installs the purchase
 * handler that grants credits. Ad playback is a two-step handshake: a start method stores the
 * caller's completion in a static delegate, and the matching callback later passes each status to
 * it. Most static members reach the scene object through Instance, and many features stay off
 * until TutorialManager reports the tutorial as complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALRERA.Utility;
using JALRERA.UI;
using JALRERA.Hostesses;
using SA.Common.Models;

namespace JALRERA.Manager
{
	/// <summary>
	/// システムマネージャ
	/// </summary>
	public class SystemManager : SingletonMonoBehaviour<SystemManager>
	{
		/// <summary>
		/// Ad components are assigned in the Inspector. ADF, ADFMovie and ADFMovieInterstitial read
		/// them through Instance, so they can only be used once the singleton exists.
		/// </summary>
		[Header("AD: Adfurikun")]
		[SerializeField]
		AdfurikunUtility _adfurikunUtility = null;

		[Header("AD: AdfurikunMovie")]
		[SerializeField]
		AdfurikunMovieRewardUtility _adfurikunMovie = null;

		[Header("AD: AdfurikunMovieInterstitial")]
		[SerializeField]
		AdfurikunMovieInterstitialUtility _adfurikunMovieInterstitial = null;

		/// <summary>
		/// アフリくんAD インスタンス
		/// </summary>
		public static AdfurikunUtility ADF
		{
			get
			{
				return Instance._adfurikunUtility;
			}
		}

		/// <summary>
		/// アフリくんムービー広告 インスタンス
		/// </summary>
		public static AdfurikunMovieRewardUtility ADFMovie
		{
			get
			{
				return Instance._adfurikunMovie;
			}
		}

		/// <summary>
		/// アフリくんムービーインタースティシャル広告 インスタンス
		/// </summary>
		public static AdfurikunMovieInterstitialUtility ADFMovieInterstitial
		{
			get
			{
				return Instance._adfurikunMovieInterstitial;
			}
		}

		/// <summary>
		/// The default handlers let these events be invoked with no subscribers: closing a detail
		/// dialog defaults to refused, and quitting defaults to allowed. Once handlers are added, a
		/// multicast Func returns only the last handler's result.
		/// </summary>
		public static event Func<bool> CloseDetailDialogHandler = () => false;
		public static event Func<bool> QuitCheckHandler = () => true;

		public static bool IsStarted = false;

		public delegate void ADFMovieInterstitalDelegate(AdfurikunMovieInterstitialUtility.ADF_MovieStatus status);
		/// <summary>
		/// Holds the caller's completion between AdfurikunMovieInterstitialAdStart and
		/// MovieInterstitialCallback. It is not cleared after a callback, so it keeps receiving
		/// statuses until the next start replaces it.
		/// </summary>
		public static ADFMovieInterstitalDelegate ADFMovieInterstitialCompletion;
		public delegate void ADFMovieDelegate(AdfurikunMovieRewardUtility.ADF_MovieStatus status);
		public static ADFMovieDelegate ADFMovieCompletion;

		void Start()
		{
			ADF.hideBannerAd(0);
			ADFMovie.setMovieRewardSrcObject(gameObject);
			ADFMovieInterstitial.setMovieInterstitialSrcObject(gameObject);
			AllResetLocalNotification();

			AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;

			// Runs for each completed purchase. The product id looks up the store item for
			// analytics, with its price string parsed as a double. The matching Dias row then
			// grants its credits, and a dialog shows the granted count. Special rows also set the
			// first-purchase flag and refresh the CreditList found in the scene.
			PurchaseManager.Init((productId) =>
			{
				var item = PurchaseManager.Instance.ProductList[productId];
				Analytics.Purchase(item.id, productId, item.title, double.Parse(item.price), 1, item.currencyCode, "Dia");
				DiasRow row = Dias.Rows().Find(r => r.Identifier == productId);
				row.Add();
				Dialog dialog = Dialog.Create(DialogStyle.OK, string.Format("「キュレジット ×{0}」 追加しました！", row.Count), null);
				dialog.Show();
				if (row.Special)
				{
					IsFirstDiaItemPurcharse = true;
					GameObject.FindObjectOfType<CreditList>().UpdateContents();
				}
			});

			// Set last, after the ad targets and the purchase handler are in place.
			IsStarted = true;
		}

		void OnEnable()
		{
		}

		void OnDisable()
		{
		}

		void Update()
		{
			// On Android the back button arrives as KeyCode.Escape, so this is the back-to-quit
			// path.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				UnityEngine.Debug.Log("KeyCode.Escape");
				// 「QuitCheckHandler」がfalseを返す場合は、何もしない
				if (QuitCheckHandler.Invoke())
                {
					ShowQuitDialog();
                }
			}
		}

		/// <summary>
		/// アプリケーションポーズ
		/// </summary>
		/// <param name="pauseStatus">true なら pause</param>
		void OnApplicationPause(bool pauseStatus)
		{
            // Notifications are scheduled when the app goes to the background and cancelled on
            // resume, so they only fire while the app is not in the foreground.
            if (pauseStatus)
            {
				Notifications.Scheduling();
			}
			else
			{
				AllResetLocalNotification();
			}
		}

		/// <summary>
		/// Scheme対応で、Openする
		/// </summary>
		/// <param name="url"></param>
		public static void OpenTwitter(string url)
		{
			CantSchemeOpenTwitter(url);
		}

		/// <summary>
		/// Schemeが効かない端末
		/// </summary>
		/// <param name="url"></param>
		public static void CantSchemeOpenTwitter(string url)
		{
			// Only the Twitter scheme value is handled, by opening the web URL instead. Any other
			// url does nothing.
			if (url == AppData.SCHEME_TWITTER)
			{
				Application.OpenURL(AppData.URL_TWITTER);
			}
		}

		/// <summary>
		/// パッケージチェック結果
		/// </summary>
		/// <param name="result"></param>
		private void OnPackageCheckResult(AN_PackageCheckResult result)
		{
			if (result.IsSucceeded)
			{
				string name = result.packageName;
			}
		}

		public static void CallWaitForOneFrame(Action act)
		{
			// The action runs in a coroutine on the singleton. It is dropped if the manager's
			// GameObject is disabled or destroyed before it fires.
			Instance.StartCoroutine(DoCallWaitForOneFrame(act));
		}

		static System.Collections.IEnumerator DoCallWaitForOneFrame(Action act)
		{
			yield return null;
			act.Invoke();
		}

		public static void CallWaitForSeconds(float seconds, Action act)
		{
			Instance.StartCoroutine(DoCallWaitForSeconds(seconds, act));
		}

		static System.Collections.IEnumerator DoCallWaitForSeconds(float seconds, Action act)
		{
			yield return new WaitForSeconds(seconds);
			act.Invoke();
		}

		/// <summary>
		/// 全リセットローカル通知
		/// </summary>
		public static void AllResetLocalNotification()
		{
			// Cancelling is skipped until save data is loaded and the tutorial is complete, so the
			// call from Start does nothing before data exists.
			if (DataManager.Instance != null && DataManager.SaveData != null && TutorialManager.IsCompleted())
			{
				AndroidNotificationManager.Instance.CancelAllLocalNotifications();
			}
		}

		/// <summary>
		/// 通知権限リクエスト
		/// </summary>
		public static void RequestNotificationPermissions()
		{
			PermissionsManager pm = PermissionsManager.Instance;
			if(!PermissionsManager.IsPermissionGranted(AN_Permission.WRITE_EXTERNAL_STORAGE))
            {
				pm.RequestPermissions(new AN_Permission[] { AN_Permission.WRITE_EXTERNAL_STORAGE });
			}
		}

		/// <summary>
		/// スケジュールローカル通知
		/// </summary>
		public static void AddLocalNotification(string title, string message, int seconds)
		{
			// Before the tutorial is complete the request is dropped. seconds is the delay handed
			// to the Android scheduler.
			if (TutorialManager.IsCompleted())
			{
				AndroidNotificationManager.Instance.ScheduleLocalNotification(title, message, seconds);
			}
		}

		/// <summary>
		/// ダイアログを閉められるか
		/// </summary>
		/// <returns></returns>
		public static bool CheckCloseDetailDialog()
		{
			// Returns false when no handler is attached.
			return CloseDetailDialogHandler != null ? CloseDetailDialogHandler() : false;
		}

		/// <summary>
		/// テクスチャ取得処理
		/// </summary>
		/// <param name="name">テクスチャ名</param>
		/// <param name="onCompletion">テクスチャ取得後の処理</param>
		private System.Collections.IEnumerator LoadingCapture(string name, System.Action<Texture2D> onCompletion)
		{
			var www = new WWW("file://" + GetScreenShotPath(name));
			Debug.Log(www.url);
			while (www.isDone == false)
			{
				yield return null;
			}
			onCompletion(www.texture);
		}

		public static void TakeCapture(string name, System.Action<Texture2D> onCompletion)
		{
			Instance.StartCoroutine(Instance._TakeCapture(onCompletion));
		}

		private System.Collections.IEnumerator _TakeCapture(System.Action<Texture2D> onCompletion)
		{
			// ReadPixels must run after rendering has finished, hence the wait for the end of the
			// frame. The read rectangle starts 167 pixels up from the bottom, because Unity's
			// screen origin is bottom-left, so those bottom rows are left out. For example, a
			// 1080x1920 screen yields a 1080x1753 texture.
			yield return new WaitForEndOfFrame();
			Texture2D texture = new Texture2D(Screen.width, Screen.height - 167);
			texture.ReadPixels(new Rect(0, 167, Screen.width, Screen.height - 167), 0, 0);
			texture.Apply();
			onCompletion(texture);
		}

		private static string GetScreenShotPath(string name)
		{
			string path = string.Empty;
			// Both mobile platforms use persistentDataPath. Every other platform falls back to
			// DataPath.BaseDirectory, each under a datas subfolder.
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					path = Application.persistentDataPath + "/datas/" + name;
					break;
				case RuntimePlatform.IPhonePlayer:
					path = Application.persistentDataPath + "/datas/" + name;
					break;
				default:
					path = DataPath.BaseDirectory() + "/datas/" + name;
					break;
			}
			return path;
		}

		/// <summary>
		/// 終了チェックのダイアログ表示
		/// </summary>
		public static void ShowQuitDialog()
		{
			// The analytics session is ended while the dialog is open and restarted only if the
			// player declines. Yes quits without restoring it.
			IGAWorksManager.Session(false);
			var message = string.Format("「{0}」を\n終了しますか？", AppData.APP_NAME_FULL);
			var dialog = Dialog.Create(DialogStyle.YesNo, message);
			dialog.SetButtonYes(string.Empty, () => Application.Quit());
			dialog.SetButtonNo(string.Empty, () => IGAWorksManager.Session(true));
			dialog.Show();
		}

		/// <summary>
		/// ネットワークのリトライ確認ダイアログ
		/// </summary>
		public static void ShowNetWorkRetryDialog(string title = "", System.Action Retry = null, System.Action Cancel = null)
        {
			// Without a Cancel action the dialog has only the Retry-labelled OK button. An empty
			// title falls back to the default network error text.
			Dialog dialog = Dialog.Create(Cancel == null ? DialogStyle.OK : DialogStyle.YesNo, title == string.Empty ? "ネットワークエラー" : title);
			dialog.SetButtonYes("リトライ", () =>
			{
				if(Retry != null)
				{
					Retry();
				}
			});
			if(Cancel != null)
			{
				dialog.SetButtonNo("キャンセル", () =>
				{
					Cancel();
				});
			}
			dialog.Show();
		}

		public static void ShowNetWorkErrorDialog(string title = "", System.Action OK = null)
		{
			Dialog dialog = Dialog.Create(DialogStyle.OK, title == string.Empty ? "ネットワーク接続エラー\nネットワーク環境を確認してください。" : title);
			dialog.SetButtonYes(string.Empty, () =>
			{
				if(OK != null)
				{
					OK();
				}
			});
			dialog.Show();
		}

		/// <summary>
		/// ネットワーク接続
		/// </summary>
		public static void NetworkConnection
			(
				string url,
				System.Action<WWW> Done,
				bool retry = true, // リトライされたかどうか
				System.Action ConnectError = null,
				System.Action<WWW> Fail = null,
				System.Action Disposed = null
			)
        {
			// The offline check happens before any request is made. Offline, request failure and
			// disposal all follow the same order. A caller-supplied handler wins. Otherwise,
			// retry=true shows a retry dialog whose button calls NetworkConnection again with
			// identical arguments, and retry=false shows a plain error dialog.
			if (Application.internetReachability == NetworkReachability.NotReachable)
            {
				if (ConnectError != null)
                {
					ConnectError();
				}
				else if (retry)
                {
					ShowNetWorkRetryDialog(string.Empty, () => NetworkConnection(url, Done, retry, ConnectError, Fail, Disposed), null);
                }
				else
                {
					ShowNetWorkErrorDialog();
				}
				return;
			}

			DebugEx.EditorCode(() => UnityEngine.Debug.Log("Network Connection: [" + url + "]"));
			WWWClient request = new WWWClient(SystemManager.instance, url);
			// Timeout in seconds for WWWClient.
			request.Timeout = 120f;
			request.OnDone = (WWW www) => {
				DebugEx.EditorCode(() => UnityEngine.Debug.Log("Network Connection Result: [" + www.text + "]"));
				if (Done != null)
                {
					Done(www);
				}
			};
			request.OnFail = (WWW www) => {
				if (Fail != null)
                {
					Fail(www);
				}
				else if (retry)
                {
					ShowNetWorkRetryDialog(string.Empty, () => NetworkConnection(url, Done, retry, ConnectError, Fail, Disposed), null);
				}
				else
                {
					ShowNetWorkErrorDialog();
				}
			};
			request.OnDisposed = () => {
				if (Disposed != null)
				{
					Disposed();
				}
				else if (retry)
				{
					ShowNetWorkRetryDialog(string.Empty, () => NetworkConnection(url, Done, retry, ConnectError, Fail, Disposed), null);
				}
				else
				{
					ShowNetWorkErrorDialog();
				}
			};
			request.Request();
		}

		/// <summary>
		/// エンディング読み込んだかのフラグ保存
		/// </summary>
		/// <returns></returns>
		public static bool CanProvideEndRoll()
        {
			// Returns true only on the first call, because the flag is written before returning.
			// Later calls see 1 and return false.
			if (PlayerPrefs.GetInt("PrefKey.EndRoll", 0) != 1)
			{
				PlayerPrefs.SetInt("PrefKey.EndRoll", 1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// レビュー報酬を得れるか
		/// </summary>
		/// <returns></returns>
		public static bool CanProvideAppReviewReward(int currentLevel, int startLevel = 11, int maxLevel = 100)
        {
			// Passes while no review reward has been given, and only if the stored threshold is
			// within maxLevel and reached by currentLevel (startLevel stands in when nothing is
			// stored). With the defaults, a first call at level 12 checks 11 <= 100 and 11 <= 12,
			// stores 12 and returns true. ShowProvideAppReviewDialog then raises the threshold to
			// 13, so the next prompt waits for level 13.
			if (
				PlayerPrefs.GetInt("PrefKey.ReviewRewarded", 0) != 1
				&& PlayerPrefs.GetInt("PrefKey.ReviewLevel", startLevel) <= maxLevel
				&& PlayerPrefs.GetInt("PrefKey.ReviewLevel", startLevel) <= currentLevel
			   )
            {
				PlayerPrefs.SetInt("PrefKey.ReviewLevel", currentLevel); // １回ラウンド条件判定を通らせない
				return true;
			}
			return false;
		}

		/// <summary>
		/// ダイヤアイテムか最初にキュレジットを購入した人
		/// </summary>
		public static bool IsFirstDiaItemPurcharse
		{
			get
			{

				return PlayerPrefs.GetInt("PrefKey.OnlyDiaItem", 0) == 1;
			}
			set
			{
				// Setting false is ignored, so once raised the flag cannot be cleared through this
				// property.
				if (value)
				{
					PlayerPrefs.SetInt("PrefKey.OnlyDiaItem", 1);
				}
			}
		}

		/// <summary>
		/// アプリ評価促進ダイアログ表示
		/// </summary>
		public static void ShowProvideAppReviewDialog(System.Action onReward, System.Action onClose)
		{
			// The threshold is raised before the dialog appears, so it advances even if the player
			// dismisses everything. Its default of 11 is independent of
			// CanProvideAppReviewReward's startLevel argument.
			PlayerPrefs.SetInt("PrefKey.ReviewLevel", PlayerPrefs.GetInt("PrefKey.ReviewLevel", 11) + 1);
			var message = string.Format("「{0}」を\n楽しくプレイされていますか？", AppData.APP_NAME_FULL);
			var dialog = Dialog.Create(DialogStyle.YesNo, message);
			dialog.SetButtonYes(string.Empty, () =>
			{
				Dialog dlg = Dialog.Create(DialogStyle.YesNo, "アプリの評価をお願いします！<size=40>\nアプリの評価を書いて頂くとお礼として\n<color=magenta>キュレジットを１つ</color>プレゼント致します。</size>");
				dlg.SetButtonYes(string.Empty, () =>
				{
					// Yes opens the store page, marks the reward as given, then runs onReward
					// before onClose.
					Application.OpenURL(AppData.URL_APP_DOWNLOAD);
					PlayerPrefs.SetInt("PrefKey.ReviewRewarded", 1);
					if (onReward != null)
					{
						onReward();
					}
					if (onClose != null)
					{
						onClose();
					}
				});
				dlg.SetButtonNo(string.Empty, onClose);
				dlg.Show();
			});
			dialog.SetButtonNo(string.Empty, () =>
			{
				Dialog dlg = Dialog.Create(DialogStyle.YesNo, "アプリに問題がある場合は\nこちらでお問い合わせください。");
				dlg.SetButtonYes(string.Empty, () =>
				{
					// Players who say they are not enjoying the app are offered the support mail
					// instead of the store page.
					SendMail("ご意見・ご要望");
					if (onClose != null)
					{
						onClose();
					}
				});
				dlg.SetButtonNo(string.Empty, onClose);
				dlg.Show();
			});
			dialog.Show();
		}

		/// <summary>
		/// メール送信
		/// </summary>
		public static void SendMail(string subjects = "")
		{
			string lineEnd = "\n";
			string notice = "---------以下の内容はそのままで---------" + lineEnd;
			string subject = AppData.APP_NAME_FULL + " : " + subjects;
			string os = SystemInfo.operatingSystem;
			string model = SystemInfo.deviceModel;
			string body = lineEnd + lineEnd + notice + lineEnd;
			body += "Device   : " + model + lineEnd;
			body += "OS       : " + os + lineEnd;
			body += "Ver      : " + AppData.BUNDLE_VERSION + lineEnd;
			body += "Language : " + Application.systemLanguage.ToString() + lineEnd;
			// Escaping keeps spaces, line breaks and Japanese text intact inside the mailto URI.
			body = System.Uri.EscapeDataString(body);
			subject = System.Uri.EscapeDataString(subject);
			Application.OpenURL("mailto:" + AppData.MAIL_SUPPORT + "?subject=" + subject + "&body=" + body);
		}

		/// <summary>
		/// お知らせ情報表示
		/// </summary>
		public static void ShowInformation(bool isSplashShow = true, System.Action onClose = null)
		{
			WebViewPanel panel = WebViewPanel.CreatePanel();
			panel.ShowWeb(AppData.URL_APP_INFO, true, false, true, onClose);
			panel.WebView.AutoWebViewInsets(UIManager.DefaultCanvas.GetComponent<RectTransform>(), 485, 0, new Vector2(900, 850));
		}

		/// <summary>
		/// お知らせ
		/// </summary>
		public static void SetInformation(bool isLock)
		{
			if (isLock)
			{
				// Locking stores today's short date. CanShowInformation compares against it, so
				// the notice stays hidden for the rest of that calendar day. Unlocking deletes the
				// key.
				PlayerPrefs.SetString("PrefKey.Informations",System.DateTime.Now.ToShortDateString());
			}
			else
			{
				PlayerPrefs.DeleteKey("PrefKey.Informations");
			}
		}

		public static bool CanShowInformation()
		{
			Debug.Log(PlayerPrefs.GetString("PrefKey.Informations") + " : " + System.DateTime.Now.ToShortDateString());
			// With no stored date the comparison does not match today, so the notice shows.
			return PlayerPrefs.GetString("PrefKey.Informations") != System.DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// アフリくん用 Header 表示・非表示
		/// </summary>
		/// <param name="shown"></param>
		public static void ShowHeaderAD(bool shown)
		{
			// Banner slot 1 is the header and slot 0 the footer. Both methods do nothing until the
			// main tutorial is complete.
			if (TutorialManager.IsCompleted())
			{
				if (shown)
				{
					ADF.showBannerAd(1);
				}
				else
				{
					ADF.hideBannerAd(1);
				}
			}
		}

		/// <summary>
		/// アフリくん用 Footer 表示・非表示
		/// </summary>
		/// <param name="shown"></param>
		public static void ShowFooterAD(bool shown)
		{
			if (TutorialManager.IsCompleted())
			{
				if (shown)
				{
					ADF.showBannerAd(0);
				}
				else
				{
					ADF.hideBannerAd(0);
				}
			}
		}

		/// <summary>
		/// インタースティシャル広告開始できるかチェック
		/// </summary>
		public static bool CanInterstitialAdStart
		{
			get
			{
				// Requires the cast scenario level to be over 10 and the review reward to have
				// been granted.
				return DataManager.SaveData.IsOverCastScenarioLevel(10) && PlayerPrefs.GetInt("PrefKey.ReviewRewarded", 0) == 1;
			}
		}

		/// <summary>
		/// アフリくんインタースティシャル広告表示
		/// </summary>
		public static void AdfurikunShowInterstitialAd()
		{
			// Needs both the main and sub tutorials to be complete.
			if (TutorialManager.IsCompleted() && TutorialManager.IsSubCompleted())
			{
				ADF.showIntersAd(instance.gameObject, 0);
			}
		}

		/// <summary>
		/// インタースティシャル動画広告表示回数
		/// </summary>
		static int IntersMovieAdCounter = 4;

		/// <summary>
		/// インタースティシャル動画広告開始できるかチェック
		/// </summary>
		public static bool CanIntersMovieAdStart
		{
			get
			{
				// Reading this property changes state: each eligible read increments the counter,
				// and only every fifth read returns true. Because the counter starts at 4, the
				// first eligible read reaches 5 and succeeds. After the reset to 0, the next four
				// reads return false.
				if (DataManager.SaveData.IsOverCastScenarioLevel(10))
				{
					IntersMovieAdCounter++;
					if (IntersMovieAdCounter >= 5)
					{
						IntersMovieAdCounter = 0;//0から始める
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// アフリくんインタースティシャル動画広告開始
		/// </summary>
		public static void AdfurikunMovieInterstitialAdStart(ADFMovieInterstitalDelegate completion)
		{
			// In the editor no ad plays, so AdClose is reported at once to let callers continue
			// their flow.
			if (Application.isEditor)
			{
				if (completion != null)
				{
					completion(AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose);
				}
                return;
            }

			if (ADFMovieInterstitial.isPreparedMovieInterstitial())
			{
				// The completion is stored after play starts, and MovieInterstitialCallback passes
				// statuses to it. If no ad is prepared, the completion is called at once with
				// NotPrepared and is not stored.
				ADFMovieInterstitial.playMovieInterstitial();
				ADFMovieInterstitialCompletion = completion;
			}
			else
			{
				completion(AdfurikunMovieInterstitialUtility.ADF_MovieStatus.NotPrepared);
			}
		}

		private void MovieInterstitialCallback(System.Collections.ArrayList vars)
		{
			// vars[0] holds the status and vars[2] a string used as the analytics label. The
			// completion receives every status. Only AdClose also restores portrait orientation
			// and logs retention.
			AdfurikunMovieInterstitialUtility.ADF_MovieStatus status = (AdfurikunMovieInterstitialUtility.ADF_MovieStatus)vars[0];

			if(ADFMovieInterstitialCompletion != null)
			{
				ADFMovieInterstitialCompletion(status);
			}
			if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose)
			{
				Screen.orientation = ScreenOrientation.Portrait;
				JALRERA.Utility.Analytics.Retention("AdfurikunMovieInterstitalAD : " + (string)vars[2], status.ToString("G"), false);
			}
		}

		/// <summary>
		/// アフリくん動画広告開始
		/// </summary>
		public static void AdfurikunMovieAdStart(ADFMovieDelegate completion)
		{
			// Same handshake as the interstitial version, but without the editor shortcut.
			if (ADFMovie.isPreparedMovieReward())
			{
				ADFMovie.playMovieReward();
				ADFMovieCompletion = completion;
			}
			else
			{
				completion(AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared);
			}
		}


		private void MovieRewardCallback(System.Collections.ArrayList vars)
		{
			// Mirrors MovieInterstitialCallback for reward movies. It forwards each status to
			// ADFMovieCompletion and restores portrait on AdClose.
			AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)vars[0];
			if (ADFMovieCompletion != null)
			{
				ADFMovieCompletion(status);
			}
			if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose)
			{
				Screen.orientation = ScreenOrientation.Portrait;
				JALRERA.Utility.Analytics.Retention("AdfurikunMovieAD : " + (string)vars[2], status.ToString("G"), false);
			}
		}
	}
}
