/*
 * Static facade over a single UIManager instance that owns the shared canvases, cameras and
 * EventSystem. Scene changes run as coroutines on that instance: input is blocked, a transition
 * covers the screen, and scenes load or unload while _additionalScenes keeps their order from root
 * to current. The transition is then lifted and input restored. Dialogs, action sheets and web
 * panels each sit in their own list, where the last entry counts as the topmost; Show adds an
 * entry, and Dismiss removes and destroys it. PickupUI and ResetPickupUI work as a pair through
 * the static enabledButtons list: one focuses input on a single control and the other undoes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALRERA.UI;
using JALRERA.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using JALRERA.Hostesses;

namespace JALRERA.Manager
{
	public class UIManager : SingletonMonoBehaviour<UIManager>
	{
		[SerializeField]
		private Header _header;

		[Header ("Default -------------------")]
		[SerializeField]
		private EventSystem _eventSystem;
		[SerializeField]
		private Camera _defaultCamera;
		[SerializeField]
		private Camera _perticleCamera;
		[SerializeField]
		private Canvas _defaultCanvas;
		[SerializeField]
		private RectTransform _pickupPanel;
		[SerializeField]
		private RectTransform _imgHandArrow;

		[Header ("SystemUI --------------------")]
		[SerializeField]
		private Canvas _systemUICanvas;

		[Header ("Dialog --------------------")]
		[SerializeField]
		private List<Dialog> _dialogContainer;

		[Header ("ActionSheet --------------------")]

		[SerializeField]
		private GameObject _actionSheetPrefab;

		[SerializeField]
		private List<ActionSheet> _actionSheetContainer;

		[Header ("WebView -------------------")]

		[SerializeField]
		private RectTransform _webViewCanvas;

		[SerializeField]
		private GameObject _webViewPanelPrefab;

		[SerializeField]
		private List<WebViewPanel> _panelContainer;

		[Header ("Transitions ---------------")]
		[SerializeField]
		private RectTransform _transitionParent;
		[SerializeField]
		private Image _blackFadePanel;

		/// <summary>
		/// Transitions played only while the black fade panel is inactive. Their end is observed
		/// solely through _isCloseScene, which OnTransitionComplete flips.
		/// </summary>
		[SerializeField]
		private List<EMTransition> _emTransitions;
		/// <summary>
		/// Scene stack: index 0 is the root loaded in Single mode and the last entry is the current
		/// scene. A non-additive load clears it, additive loads append to it, and unloads remove
		/// entries by name.
		/// </summary>
		private List<string> _additionalScenes = new List<string> ();
		private const float FadeDuration = 0.25f;

		/// <summary>
		/// Alternating flag that _fadeInOutAnimation waits on. Starting from true, a fade-in waits
		/// until it turns false, and the following fade-out waits until it turns true again.
		/// </summary>
		private bool _isCloseScene = true;

		/// <summary>
		/// Buttons that were enabled before a non-black PickupUI call, kept so that ResetPickupUI
		/// re-enables exactly those.
		/// </summary>
		private static List<Button> enabledButtons = new List<Button> ();

		public static Header Header { 
			get{ return SingletonMonoBehaviour<UIManager>.instance._header; }
		}

		/// <summary>
		/// Disabling the EventSystem blocks all UI input. The scene and fade coroutines set the
		/// same flag, so a value written here can be overwritten when one of them finishes.
		/// </summary>
		public static bool EventSystemEnable {
			get { return SingletonMonoBehaviour<UIManager>.instance._eventSystem.enabled;}
			set { SingletonMonoBehaviour<UIManager>.instance._eventSystem.enabled = value; }
		}

		public static Canvas DefaultCanvas {
			get { return SingletonMonoBehaviour<UIManager>.instance._defaultCanvas; }
		}

		public static RectTransform DefaultRectTransform {
			get { return SingletonMonoBehaviour<UIManager>.instance._defaultCanvas.GetComponent<RectTransform>(); }
		}

		public static Camera DefaultCamera {
			get { return SingletonMonoBehaviour<UIManager>.instance._defaultCamera; }
		}

		public static Camera PerticleCamera {
			get { return SingletonMonoBehaviour<UIManager>.instance._perticleCamera; }
		}

		/// <summary>
		/// With onBlack, a copy of target is placed over the dark pickup panel at the target's
		/// position and moved to the "Pickup" layer; its Button is disabled when isEnable is false,
		/// and the original stays where it was. Without onBlack, the panel is hidden and every
		/// other enabled Button is switched off instead. In both cases the hand arrow is placed
		/// beside the returned object, which is either the copy or the target itself.
		/// </summary>
		public static T PickupUI<T>(T target , bool onBlack = true , bool isEnable = true , Position position = Position.Top) where T : MonoBehaviour {

			SingletonMonoBehaviour<UIManager>.instance._pickupPanel.gameObject.SetActive (true);

			// ハイライトの取得
			T highlightObj = onBlack ? GameObject.Instantiate (target) : target;
			Button btnPickup = highlightObj.GetComponent<Button> ();

			// ハイライト先のRectを取得
			RectTransform highlightRect = highlightObj.GetComponent<RectTransform> ();

			if (onBlack) {
				SingletonMonoBehaviour<UIManager>.instance._pickupPanel.gameObject.SetActive (true);
				// ブラックパネル内に配置
				highlightRect.SetParent (SingletonMonoBehaviour<UIManager>.instance._pickupPanel);
				highlightRect.localScale = Vector3.one;

				highlightRect.pivot = Vector2.one * 0.5f;

				// サイズを調整
				highlightRect.sizeDelta = target.GetComponent<RectTransform> ().sizeDelta;

				Vector3 targetPos = target.transform.position;
				// Taking z from the hand arrow puts the copy on the same depth as the arrow drawn
				// beside it.
				targetPos.z = SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.transform.position.z;
				highlightObj.transform.position = targetPos;

				// レイヤー変更
				highlightObj.gameObject.ChangeLayer ("Pickup");

				if (!isEnable && btnPickup != null) {
					btnPickup.enabled = false;
				}
			
			} else {

				// ブラックパネルを閉じる
				SingletonMonoBehaviour<UIManager>.instance._pickupPanel.gameObject.SetActive (false);
				// 対象以外のボタンを押せないようにする
				enabledButtons = GameObject.FindObjectsOfType<Button> ()
				                           .ToList ()
				                           .FindAll ((button) => {
					return button.enabled;
				});
				// FindObjectsOfType returns only active objects, so buttons on inactive objects
				// are neither recorded nor disabled. The target's own button stays enabled; if the
				// target has no Button, every recorded button goes off.
				enabledButtons.ForEach ((button) => {
					if (btnPickup != null) {
						button.enabled = button == btnPickup;
					} else {
						button.enabled = false;
					}
				});

			}

			// 手の表示を描画
			SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.gameObject.SetActive (true);
			SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.transform.position = highlightObj.transform.position;

			// Only Top keeps the arrow above the highlight and upright. Any other Position puts it
			// below and flips it vertically, and Right also mirrors it horizontally.
			bool isTop = position == Position.Top;
			bool isRight = position == Position.Right;
			Vector3 localPosition = SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.transform.localPosition;
			SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.transform.localScale = new Vector3 (isRight ? -1 : 1, isTop ? 1 : -1, 1);
			// Example: with Position.Top, a 100-unit-tall highlight and an 80-unit-tall arrow move
			// the arrow up by 50 + 40 = 90 from the highlight's position, so their edges meet.
			localPosition.y += (highlightRect.rect.height / 2) * (isTop ? 1 : -1);
			localPosition.y += (SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.rect.height / 2) * (isTop ? 1 : -1);
			localPosition.z = 0;
			SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.transform.localPosition = localPosition;

			return highlightObj;
		} 

		/// <summary>
		/// Undoes PickupUI: hides the hand, re-enables the recorded buttons, skipping any destroyed
		/// since (Unity's null check), and empties the list. If the pickup panel is showing, it
		/// then calls RemoveChildrens on the panel and hides it. When nothing was picked up, only
		/// the arrow is hidden.
		/// </summary>
		public static void ResetPickupUI() {
			SingletonMonoBehaviour<UIManager>.instance._imgHandArrow.gameObject.SetActive (false);

			if (enabledButtons.Count > 0) {
				enabledButtons.ForEach ((button) => {
					if (button != null) {
						button.enabled = true;
					}
				});
				enabledButtons.Clear ();
			}

			if (SingletonMonoBehaviour<UIManager>.instance._pickupPanel.gameObject.activeSelf == true) {
				SingletonMonoBehaviour<UIManager>.instance._pickupPanel.RemoveChildrens ();
				SingletonMonoBehaviour<UIManager>.instance._pickupPanel.gameObject.SetActive (false);
			}
		}

		public static bool IsDialogShown {
			get { return SingletonMonoBehaviour<UIManager>.instance._dialogContainer.Count > 0;}
		}

		/// <summary>
		/// The dialog goes under the system UI canvas, and a zero sizeDelta makes its rect exactly
		/// its anchor area. The dialog added last is what LastDialog returns.
		/// </summary>
		public static void ShowDialog(Dialog dialog = null) {
			dialog.SetParent (SingletonMonoBehaviour<UIManager>.instance._systemUICanvas.transform);
			dialog.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
			SingletonMonoBehaviour<UIManager>.instance._dialogContainer.Add (dialog);
		}

		/// <summary>
		/// Removing a dialog that is not in the list does nothing to the list, but the object is
		/// still destroyed.
		/// </summary>
		public static void DismissDialog(Dialog dialog) {
			SingletonMonoBehaviour<UIManager>.instance._dialogContainer.Remove (dialog);
			GameObject.DestroyObject (dialog.gameObject);
		}

		public static Dialog LastDialog()  {
			if (UIManager.IsDialogShown == true) {
				return instance._dialogContainer.Last ();
			} else {
				return null;
			}
		}

		public static bool IsActionSheetShown {
			get { return SingletonMonoBehaviour<UIManager>.instance._actionSheetContainer.Count > 0; }
		}

		public static GameObject ActionSheetPrefab {
			get{ return SingletonMonoBehaviour<UIManager>.instance._actionSheetPrefab; }
		}

		/// <summary>
		/// Mirrors ShowDialog for action sheets; ActionSheet.Show calls it before starting the
		/// slide-in.
		/// </summary>
		public static void ShowActionSheet(ActionSheet actionSheet = null) {
			actionSheet.SetParent (SingletonMonoBehaviour<UIManager>.instance._systemUICanvas.transform);
			actionSheet.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
			SingletonMonoBehaviour<UIManager>.instance._actionSheetContainer.Add (actionSheet);
		}

		public static void DismissActionSheet(ActionSheet actionSheet) {
			SingletonMonoBehaviour<UIManager>.instance._actionSheetContainer.Remove (actionSheet);
			GameObject.DestroyObject (actionSheet.gameObject);
		}

		public static ActionSheet LastActionSheet() {
			if (UIManager.IsActionSheetShown == true) {
				return instance._actionSheetContainer.Last ();
			} else {
				return null;
			}
		}

		public static GameObject WebViewPanelPrefab {
			get{ return SingletonMonoBehaviour<UIManager>.instance._webViewPanelPrefab; }
		}

		public static bool IsWebViewShown {
			get { return SingletonMonoBehaviour<UIManager>.instance._panelContainer.Count > 0; }
		}

		/// <summary>
		/// Unlike dialogs and sheets, the panel is not re-parented here; its size is reset and it
		/// is recorded.
		/// </summary>
		public static void ShowWebView(WebViewPanel panel = null) {
			panel.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
			SingletonMonoBehaviour<UIManager>.instance._panelContainer.Add (panel);
		}

		public static void DismissWebView(WebViewPanel panel) {
			SingletonMonoBehaviour<UIManager>.instance._panelContainer.Remove (panel);
			GameObject.DestroyObject (panel.gameObject);
		}

		public static WebViewPanel LastWebView() {
			if (IsWebViewShown == true) {
				return SingletonMonoBehaviour<UIManager>.instance._panelContainer.Last ();
			} else {
				return null;
			}
		}

		/// <summary>
		/// When the checked host string appears after the first character of the URL, the page is
		/// handed to the system browser and the in-app load is stopped.
		/// </summary>
		void OnLoadBegine(UniWebView webView, string loadingUrl)
		{
			if (0 < loadingUrl.IndexOf("d.amoad.com"))
			{
				Application.OpenURL(loadingUrl);
				webView.Stop();
			}
		}

		// シーン名、追加ロードするか、ディレイ、アニメーション、ロード完了時のコールバック
		public static void LoadScene (string sceneName , bool isAdding = false , float delay = 0.0f , bool animation = true , Action onComplete = null) {
			// Returns at once; the load and onComplete run later in the instance's coroutine.
			SingletonMonoBehaviour<UIManager>.instance.StartCoroutine (SingletonMonoBehaviour<UIManager>.instance._LoadScene (sceneName, isAdding, delay, animation , onComplete));
		}
		// シーン名、ディレイ、アニメーション、アンロード完了時のコールバック
		public static void UnloadScene (string sceneName , float delay = 0.0f , bool animation = true , Action onComplete = null) {
			SingletonMonoBehaviour<UIManager>.instance.StartCoroutine (SingletonMonoBehaviour<UIManager>.instance._UnloadScene (sceneName, delay, animation , onComplete));
		}
		// 現在表示中のシーンをアンロード
		public static void UnloadCurrentScene () {
			UnloadCurrentScene (0.0f , true , null);
		}
		/// <summary>
		/// Unloads whichever scene is last in the stack. The stack must not be empty, because Last
		/// throws on an empty list.
		/// </summary>
		public static void UnloadCurrentScene (float delay = 0.0f , bool animation = true , Action onComplete = null) {
			UnloadScene (CurrentSceneName () , delay , animation , onComplete);
		}
		// 現在のベースシーンのシーン名を取得
		public static string RootSceneName() {
			// Linq First throws when no scene has been recorded, that is, before the first
			// LoadScene call.
			return SingletonMonoBehaviour<UIManager>.instance._additionalScenes.First ();
		}
		// 現在のシーン名を取得
		public static string CurrentSceneName() {
			return SingletonMonoBehaviour<UIManager>.instance._additionalScenes.Last ();
		}
		// 現在表示中のシーンをセット
		public static void CurrentSceneSet(string sceneName) {
			// Moves sceneName to the end of the stack. Example: [Home, A, B] with "A" becomes
			// [Home, B, A]; a name not in the stack is simply appended.
			SceneManager.SetActiveScene (SceneManager.GetSceneByName (sceneName));
			// 一番下に表示中のシーンを配置
			if (!SingletonMonoBehaviour<UIManager>.instance._additionalScenes.Last ().Equals (sceneName)) {
				SingletonMonoBehaviour<UIManager>.instance._additionalScenes.Remove (sceneName);
				SingletonMonoBehaviour<UIManager>.instance._additionalScenes.Add (sceneName);
			}
		}
		// 指定したシーンがロードされているか
		public static bool IsLoadedScene (string sceneName) {
			return SingletonMonoBehaviour<UIManager>.instance._additionalScenes.Contains (sceneName);
		}

		/// <summary>
		/// onInComplete runs while the screen is fully covered, so changes made in it are hidden.
		/// onOutComplete runs after input is restored.
		/// </summary>
		public static void FadeInOutAnimation(Action onInComplete = null , Action onOutComplete = null) {
			SingletonMonoBehaviour<UIManager>.instance.StartCoroutine (SingletonMonoBehaviour<UIManager>.instance._fadeInOut (onInComplete , onOutComplete));
		}

		public void OnTransitionStart() {
		}

		/// <summary>
		/// Each finished transition flips _isCloseScene, which releases the wait loop in
		/// _fadeInOutAnimation.
		/// </summary>
		public void OnTransitionComplete() {
			if (_isCloseScene == true) {
				_isCloseScene = false;
			} else {
				_isCloseScene = true;
			}
		}

		private IEnumerator _fadeInOut(Action onInComplete = null , Action onOutComplete = null) {

			// 入力をブロック.
			_eventSystem.enabled = false;
			// トランジションコンテナを表示
			_transitionParent.gameObject.SetActive (true);

			yield return _fadeInOutAnimation (true);

			if (onInComplete != null) {
				onInComplete ();
			}

			// ロードが完了するとフェードインして終了する.
			yield return _fadeInOutAnimation (false);

			// トランジションコンテナを非表示
			_transitionParent.gameObject.SetActive (false);

			// 入力設定を戻す.
			_eventSystem.enabled = true;

			if (onOutComplete != null) {
				onOutComplete ();
			}
		}

		/// <summary>
		/// isFadeOut true covers the screen; false uncovers it.
		/// </summary>
		private IEnumerator _fadeInOutAnimation(bool isFadeOut) {
			// 画像を表示していない場合のみアニメーションを変更する
			if (_blackFadePanel.gameObject.activeSelf == false) {
				_emTransitions.ForEach ((transition) => {
					transition.Play ();
				});
				// Waits until OnTransitionComplete flips the flag away from isFadeOut.
				while (_isCloseScene == isFadeOut) {
					yield return null;
				}
			} else {
				// 時間を設定.
				float duration = UIManager.FadeDuration;
				// 透明度を制御.
				Color fadeColor = _blackFadePanel.color;
				// すぐに色を反映.
				fadeColor.a = (isFadeOut == true) ? 0.0f : 1.0f;
				_blackFadePanel.color = fadeColor;
				// 再び不透明度を変更してフェードインアウト実行.
				while (duration > 0.0f) {
					duration -= Time.deltaTime;
					// Example: fading to black with 0.05 s left of 0.25 gives alpha 1 - 0.05 /
					// 0.25 = 0.8.
					fadeColor.a = (isFadeOut == true) ? 1.0f - (duration / UIManager.FadeDuration) : duration / UIManager.FadeDuration;
					_blackFadePanel.color = fadeColor;
					// 一周止める.
					yield return null;
				}
				// 最後にもう一回反映.
				fadeColor.a = (isFadeOut == true) ? 1.0f : 0.0f;
				// The last frame can push duration below zero, so alpha is pinned here to exactly
				// 1 or 0.
				_blackFadePanel.color = fadeColor;
				// 終了フラグを立てる
				_isCloseScene = !isFadeOut;
			}


		}

		/// <summary>
		/// An additive load of a scene already in the stack is skipped, while Single loads always
		/// run. onComplete is invoked in both cases.
		/// </summary>
		private IEnumerator _LoadScene(string sceneName, bool isAdding, float delay , bool animation , Action onComplete) {
			// 指定したシーンが既にロードされている場合は飛ばす
			bool canLoading = isAdding ? IsLoadedScene (sceneName) == false : true;

			if (canLoading == true) {
				// ブロック
				_eventSystem.enabled = false;
				// アニメーション
				if (animation == true) {
					// その他のアニメーションが完了してたらトランジションを開始する
					while (_transitionParent.gameObject.activeSelf == true) {
						// Waits until another load or fade has hidden the transition container;
						// this is why Start hides it first.
						yield return null;
					}
					// トランジションコンテナを表示
					_transitionParent.gameObject.SetActive (true);
					// ディレイ
					yield return new WaitForSeconds (delay);
					// フェードイン
					yield return _fadeInOutAnimation (true);
				}


			// ロード前に未使用アセットを一度解放する
				AsyncOperation unload = Resources.UnloadUnusedAssets ();
			while (unload.isDone == false) {
				yield return null;
			}

			// ルートにするシーンの場合はリストを削除する
			if (isAdding == false) {
				// Single mode replaces every loaded scene, so the stack restarts with this scene
				// as its root.
				_additionalScenes.Clear ();
			}
			// 現在のシーンを保存
			_additionalScenes.Add (sceneName);

			// 次の処理を行う前に1フレーム待つ.
			yield return new WaitForFixedUpdate();

				// The name is recorded before loading begins, so IsLoadedScene already reports it
				// and a second additive request for the same scene is skipped during the load.
				AsyncOperation operation = SceneManager.LoadSceneAsync (sceneName , isAdding ? LoadSceneMode.Additive : LoadSceneMode.Single);

			// 更新はシーン移行されるまで繰り返される.
			while (operation.isDone == false) {
				yield return null;
			}

			// 次の処理を行う前に1フレーム待つ.
			yield return new WaitForFixedUpdate();

				if (animation == true) {
					// フェードアウト
					yield return _fadeInOutAnimation (false);

					// トランジションコンテナを非表示
					_transitionParent.gameObject.SetActive (false);
				}

				// 現在のシーンを再生中にしておく
				if (isAdding == true) {
					// Making the added scene active means objects created afterwards belong to it.
					Scene newScene = SceneManager.GetSceneByName (sceneName);
					SceneManager.SetActiveScene (newScene);
				}
				
				// ブロック解除
				_eventSystem.enabled = true;
			}

			yield return null;

			if (onComplete != null) {
				onComplete.Invoke ();
			}

		}

		/// <summary>
		/// Names not in the stack are skipped, though onComplete still runs.
		/// </summary>
		private IEnumerator _UnloadScene(string sceneName, float delay , bool animation , Action onComplete) {
			// 指定したシーンがロードされていない場合は飛ばす
			bool canUnloading = IsLoadedScene (sceneName);

			if (canUnloading == true) {
				// ブロック
				_eventSystem.enabled = false;
				// アニメーション
				if (animation == true) {
					// トランジションコンテナを表示
					_transitionParent.gameObject.SetActive (true);
					// ディレイ
					yield return new WaitForSeconds (delay);
					// フェードイン
					yield return _fadeInOutAnimation (true);
				}

			// リストに登録されていたらアンロード
			if (UIManager.instance._additionalScenes.Remove (sceneName)) {
				// After unloading, the new last entry becomes the active scene. Example: [Home,
				// Shop] minus Shop leaves [Home], with Home active.
				AsyncOperation unload = SceneManager.UnloadSceneAsync (sceneName);
				// 更新はアンロードが終わるまで繰り返される.
				while (unload.isDone == false) {
					yield return null;
				}
				// 登録されていたシーンが残っていたらアクティブに戻す
				if (_additionalScenes.Count > 0) {
					SceneManager.SetActiveScene (SceneManager.GetSceneByName (CurrentSceneName ()));
				}
			}

			// 次の処理を行う前に1フレーム待つ.
			yield return new WaitForFixedUpdate();

				// 未使用アセットを解放する
				AsyncOperation operation = Resources.UnloadUnusedAssets ();
			while (operation.isDone == false) {
				yield return null;
			}

				// 次の処理を行う前に1フレーム待つ.
				yield return new WaitForFixedUpdate();

				if (animation == true) {
					// フェードアウト
					yield return _fadeInOutAnimation (false);

					// トランジションコンテナを非表示
					_transitionParent.gameObject.SetActive (false);
				}

				// ブロック解除
				_eventSystem.enabled = true;
			}

			yield return null;

			if (onComplete != null) {
				onComplete.Invoke ();
			}
		}

		void Start () {
			// Hidden at start so that the first _LoadScene does not wait on it forever.
			_transitionParent.gameObject.SetActive (false);
		}

		public GameObject SampleFotterAD;
		/// <summary>
		/// Shows or hides the object referenced by SampleFotterAD.
		/// </summary>
		public static void ShowFooterArea(bool isShow = true) {
			SingletonMonoBehaviour<UIManager>.instance.SampleFotterAD.gameObject.SetActive(isShow);
		}
	}
}
