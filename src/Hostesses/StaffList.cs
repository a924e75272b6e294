/*
 * Builds one StaffListRow per character once, then on each refresh fills them in order from
 * StaffSort.DataSort. The sort button opens StaffSort and refreshes the list when it closes, and
 * closing this list unloads the current scene. Rows report collected bonuses back through
 * OnGetBonus, which plays the collect effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class StaffList : BaseListContents<StaffList>
	{
		[Header("Contents")]

		[SerializeField]
		Button		_btnSort;
		[SerializeField]
		Animator	_getEffect;

		List<StaffListRow> Rows = new List<StaffListRow>();

		protected override void Start()
		{
			_rectContentsParent.RemoveChildrens ();

			Characters.Rows().ForEach (charactersRow => {
				
				StaffListRow staffListRow = ContentChildren<StaffListRow>.Create();
				staffListRow.OnGetBonus = OnGetBonus;
				staffListRow.SetParent(_rectContentsParent);
				Rows.Add (staffListRow);
			});
		
			base.Start ();

			_btnSort.OnClickAsObservable ().Subscribe (_ => {
				
				SoundManager.PlaySE ("OK");

				var staffSort = TweenBaseObject<StaffSort>.ShowContents ();
				staffSort.OnCloseComplete += ContentsUpdate;
			});

			OnCloseComplete += () => {
				UIManager.UnloadCurrentScene ();
			};
		}

		protected override void ContentsUpdate()
		{
			var sortedRows = StaffSort.DataSort ();
			Rows.ForEach (row => {
				var index = Rows.IndexOf (row);
				// The filter can return fewer rows than exist: with 30 rows and 12 results, rows
				// 12 to 29 are hidden.
				if (sortedRows.Count > index) {
					row.gameObject.SetActive (true);
					row.ContentsUpdate (sortedRows [index]);
				} else {
					row.gameObject.SetActive (false);
				}
			});
		}

		void OnGetBonus (int bonusMoney)
		{
			_getEffect.gameObject.SetActive (true);
			_getEffect.SetTrigger ("Pressed");
			// Particle shaders are looked up by name again and reassigned, as in StaffDetail.
			_getEffect.GetComponentsInChildren<ParticleSystem>().ToList().ForEach (ps => {
				var renderer = ps.GetComponent<Renderer>();
				renderer.material.shader = Shader.Find(renderer.material.shader.name);
			});
		}
	}
}
