/*
 * Plays the game's BGM and sound effects by name. There is no audio device: it records what plays.
 * The SE and BGM switches that OptionScene toggles are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALRERA.Manager
{
	public class SoundManager : SingletonMonoBehaviour<SoundManager>
	{
		/// <summary>
		/// Each switch is stored as an int, 1 for on and 0 for off, and a key that was never
		/// written reads as on.
		/// </summary>
		const string PrefKeySound = "SoundManager.IsSoundOn";
		const string PrefKeyBGM = "SoundManager.IsBGMOn";

		/// <summary>Every sound effect played, in order.</summary>
		public static readonly List<string> PlayedSE = new List<string>();
		/// <summary>
		/// CurrentBGM keeps its name after StopBGM or FadeOutBGM, so that ReStartBGM can resume it.
		/// </summary>
		public static string CurrentBGM { get; private set; }
		public static float BGMVolume { get; private set; }
		public static bool IsBGMPlaying { get; private set; }
		public static string LoopSE { get; private set; }

		public static bool IsSoundOn { get { return PlayerPrefs.GetInt(PrefKeySound, 1) == 1; } }
		public static bool IsBGMOn { get { return PlayerPrefs.GetInt(PrefKeyBGM, 1) == 1; } }

		/// <summary>
		/// Each switch writes the opposite of what it reads now. It leaves IsBGMPlaying as it is
		/// until the next PlayBGM or ReStartBGM.
		/// </summary>
		public static void SwitchSound() { PlayerPrefs.SetInt(PrefKeySound, IsSoundOn ? 0 : 1); }
		public static void SwitchBGM() { PlayerPrefs.SetInt(PrefKeyBGM, IsBGMOn ? 0 : 1); }

		/// <summary>
		/// The delay is not read. While sound is off, nothing is recorded.
		/// </summary>
		public static void PlaySE(string name, float delay = 0f)
		{
			if (IsSoundOn) PlayedSE.Add(name);
		}

		/// <summary>
		/// While sound is off, LoopSE stays as it was, but StopLoopSE clears it whatever the switch
		/// says.
		/// </summary>
		public static void PlayLoopSE(string name) { if (IsSoundOn) LoopSE = name; }
		public static void StopLoopSE() { LoopSE = null; }

		public static void PlayBGM(string name, float volume = 1f)
		{
			CurrentBGM = name;
			BGMVolume = volume;
			// The name and volume are kept even with BGM off, so turning BGM on and calling
			// ReStartBGM plays this track.
			IsBGMPlaying = IsBGMOn;
		}

		/// <summary>
		/// Nothing plays until some PlayBGM has set a track, even with BGM on.
		/// </summary>
		public static void ReStartBGM() { IsBGMPlaying = IsBGMOn && CurrentBGM != null; }
		public static void StopBGM() { IsBGMPlaying = false; }
		/// <summary>
		/// Playing ends at once, the same as StopBGM.
		/// </summary>
		public static void FadeOutBGM(float time) { IsBGMPlaying = false; }
	}

	public enum TutorialIndex
	{
		Introduction,
		CabaretNotification,
		Cabaret_Rui,
		Cabaret_Suzuka,
		Cabaret_Hana,
		Cabaret_Shizuku,
		Complete,
	}

	public enum TutorialSubIndex
	{
		CabaretMenuStart,
		CabaretMenuComplete,
		HomeSlot,
		SlotEntrance,
		Slot,
		Complete,
	}
}
