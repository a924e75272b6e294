/*
 * Fills a staff detail popup from a CharactersRow. ContentsUpdate sets the icon, texts, stars and
 * bonus, then branches. From gacha it hides the working-condition panel and plays a new-get or
 * level-up effect; otherwise it hands the row to the WorkingsCondition panel.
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
	public class StaffDetail : TweenBaseObject<StaffDetail>
	{
		
		[Header("Staff Detail")]

		[SerializeField]
		RawImage		_imgIcon;
		[SerializeField]
		Text			_txtCharacterName;
		[SerializeField]
		Text			_txtCharacterDescription;
		[SerializeField]
		Text			_txtLevelValue;
		[SerializeField]
		Text			_txtTypeValue;
		[SerializeField]
		Text			_txtBonusValue;
		[SerializeField]
		List<RawImage>	_imgStars;
		[SerializeField]
		WorkingsCondition	_workingsCondition;

		[Header("Effect")]
		[SerializeField]
		Animator		_animatorLevelUp;
		[SerializeField]
		Animator		_animatorNewGet;

		public void ContentsUpdate(CharactersRow charactersRow, bool isGacha = false)
		{
			_imgIcon.LoadingTexture("sprites/staff/characters", charactersRow.ID);
			_txtCharacterName.text = charactersRow.Name;
			_txtCharacterDescription.text = string.Format("特技：{0}\n{1}", charactersRow.Skill, charactersRow.Description);
			_txtLevelValue.text = charactersRow.IsLevelMax() ? "Max" : string.Format("{0} / 10", charactersRow.CurrentLevel());
			_txtTypeValue.text = charactersRow.Type;
			_txtTypeValue.color = charactersRow.TypeColor();
			// The bonus is shown as a whole-number percent, so 0.15 becomes a 15 percent figure
			// followed by UP; zero or less leaves the text blank.
			if (charactersRow.WorkingBonus() > 0)
				_txtBonusValue.text = string.Format("{0}UP", charactersRow.WorkingBonus().ToString("P0"));
			else
				_txtBonusValue.text = string.Empty;
			// Star i is shown only when i is below Rare, so Rare 3 lights the first three images.
			_imgStars.ForEach(image => image.enabled = _imgStars.IndexOf(image) < charactersRow.Rare);

			_workingsCondition.gameObject.SetActive (isGacha == false);

			if (isGacha) {
				var isLevelUp = false;
				if (charactersRow.CurrentLevel () == 1) {
					_animatorNewGet.gameObject.SetActive (true);
				} else if (charactersRow.CurrentLevel () > 1) {
					_animatorLevelUp.gameObject.SetActive (true);
					// Each particle renderer's shader is looked up again by its own name and
					// reassigned.
					_animatorLevelUp.GetComponentsInChildren<ParticleSystem>().ToList().ForEach (ps => {
						Renderer renderer = ps.GetComponent<Renderer> ();
						renderer.material.shader = Shader.Find(renderer.material.shader.name);
					});
					isLevelUp = true;
				}
				// Only the level-up case turns the level and bonus text yellow; a first get leaves
				// them white.
				_txtLevelValue.color = isLevelUp ? Color.yellow : Color.white;
				_txtBonusValue.color = isLevelUp ? Color.yellow : Color.white;
			} else {
				_workingsCondition.CharactersRow = charactersRow;
			}
		}
	}
}
