// Stand-ins for the screen-effect and view plug-ins: EMTransition and UguiFadeTextureStream (timed
// transitions on the frame clock that raise their completion), UniWebView (a web view that logs the
// URLs it loads and raises its load/close events), EasyFlow_UGUI (a cover-flow list) and
// InfiniteScroll (a recycling scroll list). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EMTransition : MonoBehaviour
{
	public float duration = 0.5f;
	public UnityEvent onTransitionComplete = new UnityEvent();
	float _left = -1f;

	public void Play() { _left = duration; }

	void Update()
	{
		if (_left < 0f) return;
		_left -= Time.deltaTime;
		if (_left <= 0f)
		{
			_left = -1f;
			onTransitionComplete.Invoke();
		}
	}
}

public class UguiFadeTextureStream : MonoBehaviour
{
	public float duration = 1f;
	float _left;
	public bool IsPlaying { get { return _left > 0f; } }
	public void Play() { _left = duration; }
	void Update() { if (_left > 0f) _left -= Time.deltaTime; }
}

public class UniWebView : MonoBehaviour
{
	public static readonly List<string> LoadedUrls = new List<string>();
	public string url;
	public Rect Frame;
	public bool IsShown { get; private set; }
	public event Action<UniWebView, string> OnLoadBegin = delegate { };
	public event Action<UniWebView, bool, string> OnLoadComplete = delegate { };
	public event Action<UniWebView> OnWebViewClosed = delegate { };

	public void Load(string address)
	{
		url = address;
		LoadedUrls.Add(address);
		Debug.Log("UniWebView.Load " + address);
		OnLoadBegin(this, address);
		StartCoroutine(Loaded());
	}

	System.Collections.IEnumerator Loaded()
	{
		yield return null;
		// Every load succeeds one frame later, whatever the address; UniWebView reports failure
		// for pages it cannot load.
		OnLoadComplete(this, true, null);
	}

	public void Show() { IsShown = true; }
	public void Hide() { IsShown = false; }
	public void Stop() { StopAllCoroutines(); }
	public void Close()
	{
		IsShown = false;
		OnWebViewClosed(this);
	}
}

namespace NAsoft_EasyFlow
{
	public class EasyFlowSaveData
	{
		public int beginFlowIndex;
	}

	public class EasyFlow_UGUI : MonoBehaviour
	{
		public EasyFlowSaveData saveData = new EasyFlowSaveData();
		public List<RectTransform> coverList = new List<RectTransform>();
		public int SelectedIndex { get; private set; }

		public void ChangeCoverCount(int count)
		{
			while (coverList.Count > count)
			{
				Destroy(coverList[coverList.Count - 1].gameObject);
				coverList.RemoveAt(coverList.Count - 1);
			}
			while (coverList.Count < count)
			{
				var cover = new GameObject("Cover" + coverList.Count).AddComponent<RectTransform>();
				cover.SetParent(transform, false);
				coverList.Add(cover);
			}
		}

		/// <summary>Ends a drag: the flow settles on the begin index, kept within the covers.</summary>
		public void _OnMouseUp()
		{
			SelectedIndex = Mathf.Clamp(saveData.beginFlowIndex, 0, Mathf.Max(0, coverList.Count - 1));
		}
	}
}

public class InfiniteScroll : UnityEngine.EventSystems.UIBehaviour
{
	public enum Direction { Vertical, Horizontal }
	public RectTransform itemPrototype;
	public Direction direction;
	public int InstantateItemCount = 9;
	protected float diffPreFramePosition;
	protected int currentItemNo;
	protected float itemHeight;

	RectTransform _rectTransform;
	protected RectTransform rectTransform
	{
		get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
	}

	protected float anchoredPosition
	{
		get { return direction == Direction.Vertical ? -rectTransform.anchoredPosition.y : rectTransform.anchoredPosition.x; }
	}

	protected float itemScale
	{
		get { return direction == Direction.Vertical ? itemPrototype.rect.height : itemPrototype.rect.width; }
	}

	protected virtual void Start() { }
	protected virtual void Update() { }
}
