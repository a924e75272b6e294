/*
 * Panels opened from Home, Work and Option: the release bonus notice, the work list and the
 * banner row of the option screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using JALRERA.UI;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
	/// <summary>Tells of the staff member that is still to be released; closed by its button.</summary>
	public class ReleaseBonusPanel : TweenBaseObject<ReleaseBonusPanel>
	{
		[SerializeField] private Text _txtName;

		protected override void Start()
		{
			base.Start();
			_txtName.text = Characters.GetKajita().Name;
		}
	}

	/// <summary>Every work, as WorkScene shows them; dispatching is done from the staff list.</summary>
	public class WorkList : BaseListContents<WorkList>
	{
		protected override void ContentsUpdate()
		{
			base.ContentsUpdate();
			Works.Rows().ForEach(worksRow =>
			{
				var row = ContentChildren<WorkingsListRow>.Create();
				row.ContentsUpdate(null, worksRow, null);
				row.SetParent(_rectContentsParent);
			});
		}
	}

	/// <summary>One banner from the banner list: its image, opening its URL when tapped.</summary>
	public class SQBanners : ContentChildren<SQBanners>
	{
		[SerializeField] private RawImage _imgBanner;
		[SerializeField] private Button _btnBanner;

		private string _url;

		public IDictionary BannerData
		{
			set
			{
				_url = (string)value["url"];
				_imgBanner.LoadingTexture((string)value["image"]);
			}
		}

		void Start()
		{
			_btnBanner.OnClickAsObservable().Subscribe(_ => Application.OpenURL(_url));
		}
	}
}
