/*
 * Small UI pieces the scripts use: the dialog styles and positions, the list scroll state, the
 * progress bar, the share buttons, the login-bonus row and the rich outline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using JALRERA.Utility;

namespace JALRERA.UI
{
	public enum DialogStyle { OK, YesNo, Progress, Share, Events, InputField, MessageOnly }

	public enum Position { Top, Bottom, Right }

	public enum ScrollState { Wait, BeginDrag, EndDrag }

	public enum ShareType { Twitter, Line, Other }

	/// <summary>A bar whose fill follows Progress, 0 to 1.</summary>
	public class ProgressBar : MonoBehaviour
	{
		[SerializeField] private Image _imgBar;

		public float Progress
		{
			get { return _imgBar.rectTransform.anchorMax.x; }
			set { _imgBar.rectTransform.anchorMax = new Vector2(Mathf.Clamp01(value), 1); }
		}
	}

	/// <summary>
	/// One button per share target. The device's share sheet is not here: a share is logged and
	/// reported as done through ShareCompletion.
	/// </summary>
	public class ShareItems : MonoBehaviour
	{
		[SerializeField] private Button _btnTwitter;
		[SerializeField] private Button _btnLine;
		[SerializeField] private Button _btnOther;

		public string ShareText;
		public string ShareTextureURL;
		public Action<bool, ShareType> ShareCompletion;

		void Start()
		{
			_btnTwitter.OnClickAsObservable().Subscribe(_ => Share(ShareType.Twitter));
			_btnLine.OnClickAsObservable().Subscribe(_ => Share(ShareType.Line));
			_btnOther.OnClickAsObservable().Subscribe(_ => Share(ShareType.Other));
		}

		void Share(ShareType type)
		{
			Manager.SoundManager.PlaySE("OK");
			Debug.Log(string.Format("Share[{0}]: {1} {2}", type, ShareText, ShareTextureURL));
			if (ShareCompletion != null) ShareCompletion(true, type);
		}
	}

	public class LoginBonusData
	{
		public int Day;
		public bool IsGet;
		public bool IsCurrent;
		public Hostesses.ItemID ItemID;
	}

	/// <summary>One day of the login bonus: its day, item and collected mark.</summary>
	public class LoginBonusPanelRow : MonoBehaviour
	{
		[SerializeField] private Text _txtDay;
		[SerializeField] private RawImage _imgItem;
		[SerializeField] private RawImage _imgGet;

		private LoginBonusData _data;

		public LoginBonusData Data
		{
			get { return _data; }
			set
			{
				_data = value;
				_txtDay.text = string.Format("{0}日目", _data.Day);
				_imgItem.LoadingTexture("sprites/items", _data.ItemID.ToString("G"));
				_imgGet.gameObject.SetActive(_data.IsGet);
			}
		}

		/// <summary>Stamps the collected mark, then calls onComplete.</summary>
		public void PlayGetAnimation(Action onComplete)
		{
			_imgGet.gameObject.SetActive(true);
			_imgGet.transform.localScale = Vector3.one * 3f;
			_imgGet.transform.DOScale(Vector3.one, 0.5f).OnComplete(() => onComplete());
		}
	}
}

namespace JALRERA.UI.uGUI
{
	/// <summary>The name outline; a plain Outline whose effectColor the rows set.</summary>
	public class uGUIRichOutline : Outline { }
}
