/*
 * Stores the roster's sort order, sort key and release filter in PlayerPrefs and applies them. The
 * popup restores the saved choices into its toggles and saves each new choice as the user changes
 * it. The static DataSort reads the same three keys, so StaffList can sort without the popup being
 * open.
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
	public class StaffSort : TweenBaseObject<StaffSort>
	{
		/// <summary>
		/// Enum values equal the indices in the matching toggle lists and the ints saved in
		/// PlayerPrefs.
		/// </summary>
		public enum SortOrder
		{
			ASC = 0,
			DESC = 1
		}

		public enum SortOption
		{
			Rare = 0,
			Type = 1,
			Name = 2,
			Release = 3
		}

		public enum ReleaseHidden
		{
			Off = 0,
			On = 1
		}

		[Header("Staff Sort")]

		[SerializeField]
		List<Toggle>	_toggleOrders;
		[SerializeField]
		List<Toggle>	_toggleOptions;
		[SerializeField]
		List<Sprite>	_toggleImages;
		[SerializeField]
		Toggle	_toggleHidden;

		protected override void Start() 
		{
			base.Start ();

			// Restored before subscribing, so the handlers below start from the saved toggles.
			OrderUpdate ();

			_toggleOrders.ForEach(toggle => {
				toggle.OnValueChangedAsObservable().Subscribe(isOn => {
					// The chosen toggle is locked and greyed so it can't be picked again; saving
					// happens only while the popup is shown and only for the toggle turned on.
					toggle.interactable = !isOn;
					toggle.GetComponentsInChildren<Graphic>().ToList().ForEach(g => {
						g.color = isOn ? Color.gray : Color.white;
					});
					if(IsShown && isOn) {
						SoundManager.PlaySE("Select");
						PlayerPrefs.SetInt("SortOrder", _toggleOrders.IndexOf(toggle));
					}
				});
			});

			_toggleOptions.ForEach(toggle => {
				toggle.OnValueChangedAsObservable().Subscribe(isOn => {
					toggle.interactable = !isOn;
					toggle.GetComponentsInChildren<Graphic>().ToList().ForEach(g => {
						g.color = isOn ? Color.gray : Color.white;
					});
					if(IsShown && isOn) {
						SoundManager.PlaySE("Select");
						PlayerPrefs.SetInt("SortOption", _toggleOptions.IndexOf(toggle));
					}
				});
			});

			_toggleHidden.OnValueChangedAsObservable ().Subscribe (isOn => {
				if(IsShown)
				{
					SoundManager.PlaySE("Select");
					_toggleHidden.GetComponent<Image>().sprite = _toggleImages[isOn ? 1 : 0];
					// Turning the toggle on stores ReleaseHidden.Off, the value that makes
					// DataSort drop unreleased members; OrderUpdate reads it back the same way.
					PlayerPrefs.SetInt("ReleaseHidden", (int)(isOn ? ReleaseHidden.Off : ReleaseHidden.On));
				}
			});
		}

		void OrderUpdate()
		{
			// With nothing saved, all three read 0: ascending, by Rare, with unreleased members
			// hidden.
			SortOrder order = (SortOrder)PlayerPrefs.GetInt ("SortOrder", (int)SortOrder.ASC);
			SortOption option = (SortOption)PlayerPrefs.GetInt ("SortOption", (int)SortOption.Rare);
			ReleaseHidden hidden = (ReleaseHidden)PlayerPrefs.GetInt ("ReleaseHidden", (int)ReleaseHidden.Off);

			_toggleOrders [(int)order].isOn = true;
			_toggleOrders [(int)order].interactable = false;
			_toggleOptions [(int)option].isOn = true;
			_toggleOptions [(int)option].interactable = false;
			_toggleHidden.isOn = hidden == ReleaseHidden.Off;
			_toggleHidden.GetComponent<Image>().sprite = _toggleImages[hidden == ReleaseHidden.Off ? 1 : 0];
		}

		public static List<CharactersRow> DataSort()
		{
			SortOrder order = (SortOrder)PlayerPrefs.GetInt ("SortOrder", (int)SortOrder.ASC);
			SortOption option = (SortOption)PlayerPrefs.GetInt ("SortOption", (int)SortOption.Rare);
			ReleaseHidden hidden = (ReleaseHidden)PlayerPrefs.GetInt ("ReleaseHidden", (int)ReleaseHidden.Off);

			// Off keeps only released rows; On keeps all of them.
			var filterRows = Characters.Rows ().FindAll (row => {
				return (hidden == ReleaseHidden.Off) ? row.IsRelease() : true;
			});

			var isASC = order == SortOrder.ASC;
			filterRows.Sort ((row1, row2) => {
				int value = 0;
				switch (option) {
				case SortOption.Name:
					value = isASC ? row1.Name.CompareTo (row2.Name) : row2.Name.CompareTo (row1.Name);
					break;
				case SortOption.Rare:
					value = isASC ? row1.Rare.CompareTo (row2.Rare) : row2.Rare.CompareTo (row1.Rare);
					break;
				case SortOption.Release:
					value = isASC ? row1.ReleaseDate().CompareTo (row2.ReleaseDate()) : row2.ReleaseDate().CompareTo (row1.ReleaseDate());
					break;
				case SortOption.Type:
					value = isASC ? row1.Type.CompareTo (row2.Type) : row2.Type.CompareTo (row1.Type);
					break;
				} 
				// Ties fall back to ID in the same direction, so equal keys still get a fixed
				// order; two Rare 3 rows appear by ascending ID under ASC.
				return value == 0 ? (isASC ? row1.ID.CompareTo (row2.ID) : row2.ID.CompareTo (row1.ID)) : value;
			});

			return filterRows;
		}
	}
}
