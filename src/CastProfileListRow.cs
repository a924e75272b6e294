/*
 * One line of a cast's profile: the title is the question row's Value and the value is that
 * question's answer for the given CastData. Both pass through string.Format, so a null answer
 * shows as empty text.
 */
using JALRERA.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastProfileListRow : ContentChildren<CastProfileListRow>
		{
			#region inspector

			[SerializeField]
			private Text _txtTitle;

			[SerializeField]
			private Text _txtValue;

			#endregion


			#region  fields

			private CastQuestionsRow _castQuestionsRow;

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastData castData, CastQuestionsRow castQuestionsRow)
			{
				_castQuestionsRow = castQuestionsRow;
				_txtTitle.text = string.Format ("{0}", _castQuestionsRow.Value);
				_txtValue.text = string.Format ("{0}", _castQuestionsRow.CastAnswer (castData));
			}

			#endregion
		}
	}
}
