/*
 * Back button that plays the cancel sound, switches the BGM to Home and loads the Home scene in
 * Single mode, which clears UIManager's scene stack.
 */
using JALRERA.Manager;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace JALRERA.UI
{
	[RequireComponent(typeof(Button))]
	public class BackRootScene : ContentChildren<BackRootScene>
	{
		private Button _button;

		protected override void Awake ()
		{
			base.Awake ();
			_button = GetComponent<Button> ();
		}

		// Use this for initialization
		void Start ()
		{
			_button.OnClickAsObservable ().Subscribe ((_) => {
				SoundManager.PlaySE("Cancel", 0f); 
				SoundManager.PlayBGM("Home", 0.9f);
				UIManager.LoadScene("Home");
			});
		}
	}
}
