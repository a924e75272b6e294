/*
 * Shows one still on a cover: the still's own file when it is released, otherwise the image named
 * "Empty" from the same folder. Unlike CastStillRow, it has no click handling.
 */
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastStillListRow : ContentChildren<CastStillListRow>
		{
			#region inspector

			[SerializeField]
			private RawImage _imgStill;

			#endregion

			#region  fields

			private CastStillsRow _stillsRow;

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastStillsRow stillsRow)
			{
				_stillsRow = stillsRow;


				if (_stillsRow.IsReleased ()) {
					_imgStill.LoadingTexture (string.Format ("sprites/casts/album/still"), _stillsRow.FileName);
				} else {
					_imgStill.LoadingTexture (string.Format ("sprites/casts/album/still"), "Empty");
				}
			}

			#endregion
		}
	}
}
