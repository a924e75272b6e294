/*
 * A panel holding a web view, opened over the default canvas through UIManager's web-view list.
 * Closing it (its close button or the page's own close) removes it and calls onClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using JALRERA.Manager;

namespace JALRERA.UI
{
	public class WebViewPanel : MonoBehaviour
	{
		[SerializeField] private UniWebView _webView;
		[SerializeField] private Button _btnClose;

		private Action _onClose;

		public UniWebView WebView { get { return _webView; } }

		public static WebViewPanel CreatePanel()
		{
			var panel = Instantiate(UIManager.WebViewPanelPrefab).GetComponent<WebViewPanel>();
			panel.transform.SetParent(UIManager.DefaultCanvas.transform, false);
			UIManager.ShowWebView(panel);
			return panel;
		}

		public void ShowWeb(string url, bool canClose, bool showToolBar, bool showSpinner, Action onClose = null)
		{
			_onClose = onClose;
			_btnClose.gameObject.SetActive(canClose);
			_btnClose.OnClickAsObservable().Subscribe(_ => _webView.Close());
			_webView.OnWebViewClosed += view => Close();
			_webView.Load(url);
			_webView.Show();
		}

		void Close()
		{
			SoundManager.PlaySE("Cancel");
			UIManager.DismissWebView(this);
			if (_onClose != null) _onClose();
		}
	}

	public static class WebViewExtensions
	{
		/// <summary>Fits the view to size, top pixels below the canvas top and bottom above its bottom.</summary>
		public static void AutoWebViewInsets(this UniWebView webView, RectTransform canvas, int top, int bottom, Vector2 size)
		{
			float height = Mathf.Min(size.y, canvas.rect.height - top - bottom);
			webView.Frame = new Rect((canvas.rect.width - size.x) / 2f, top, size.x, height);
		}
	}
}
