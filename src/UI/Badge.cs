/*
 * Count badge that hides its own GameObject whenever its text is null or empty.
 */
using JALRERA.Manager;
using UnityEngine;
using UnityEngine.UI;
using JALRERA.Utility;

namespace JALRERA.UI
{
	public class Badge : ContentChildren<Badge>
	{
		[SerializeField]
		private Outline _outline;

		[SerializeField]
		private Text _txtValue;

		// バッジの文字列
		[SerializeField]
		private string _value;

		public string Value {
			get { return _value; } 
			set { 
				_value = value; 
				_txtValue.text = _value;
				gameObject.SetActive (string.IsNullOrEmpty (_value) == false);
			} 
		}

		/// <summary>
		/// Counts above zero are formatted with Numbers. Zero or a negative count clears Value,
		/// which deactivates the badge. Example: 5 shows it, 0 hides it.
		/// </summary>
		public void SetBadgeCount(int value = 0)
		{
			// バッジの数値が0以下ならバッジを削除
			if (value > 0) {
				Value = value.Numbers ();
			} else {
				Value = string.Empty;
			}
		}

		public void SetColor(Color color) {
			_outline.effectColor = color;
			_txtValue.color = color;
		}
	}
}
