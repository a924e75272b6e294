/*
 * Full-screen cover-flow viewer of a cast's released stills. Start instantiates the EasyFlow
 * prefab, makes it the tweened content at zero scale, and destroys it when the close animation
 * completes. ContentsUpdate sizes the flow to the released stills, puts one CastStillListRow on
 * each cover, and starts on the still that was tapped.
 */
using System;
using System.Linq;
using NAsoft_EasyFlow;
using JALRERA.Manager;
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA
{
	namespace Hostesses
	{
		public class CastStillList : TweenBaseObject<CastStillList>
		{
			#region fields

			private EasyFlow_UGUI _easyFlow;

			#endregion

			#region ProtectedMemberFunctions

			protected override void Start ()
			{
				var prefab = AssetsManager.LoadingAsset<GameObject> ("prefabs", "EasyFlowHostesses3");
				_easyFlow = Instantiate (prefab).GetComponent<EasyFlow_UGUI> ();
				_animationContents = _easyFlow.gameObject;
				// Zero scale keeps the flow invisible until the show tween grows it.
				_animationContents.transform.localScale = Vector3.zero;

				base.Start ();

				OnCloseComplete += () => {
					DestroyObject (_easyFlow.gameObject);
				};
			}

			#endregion

			#region PublicMemberFunctions

			public void ContentsUpdate (CastStillsRow stillsRow)
			{
				var rows = CastStills.ReleasedRows (stillsRow.CastID);

				// The tapped still's position among the released stills: tapping the third
				// released still starts at index 2. IndexOf gives -1 if the row is not in that
				// list.
				_easyFlow.saveData.beginFlowIndex = rows.IndexOf (stillsRow);

				_easyFlow.ChangeCoverCount (rows.Count);
				_easyFlow.coverList.ForEach (cover => {
					cover.gameObject.layer = LayerMask.NameToLayer ("EasyFlow");
					cover.transform.RemoveChildrens ();
					var still = ContentChildren<CastStillListRow>.Create ();
					// Cover i gets rows[i], so covers and rows line up after
					// ChangeCoverCount(rows.Count).
					still.ContentsUpdate (rows [_easyFlow.coverList.IndexOf (cover)]);
					still.SetParent (cover.transform);

				});

				_easyFlow._OnMouseUp ();
			}

			#endregion
		}
	}
}
