// Stand-in for the Adfurikun ad SDK (banner, interstitial, movie reward, movie interstitial).
// No ad network: each call is logged, and a started movie answers on the next frames through the
// SendMessage callback on the source object that the game registered.
using System.Collections;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
	static void Log(string call) { Calls.Add(call); Debug.Log("Adfurikun: " + call); }
	public void showBannerAd(int index) { Log("showBannerAd " + index); }
	public void hideBannerAd(int index) { Log("hideBannerAd " + index); }
	public void showIntersAd(GameObject source, int index) { Log("showIntersAd " + index); }

	/// <summary>Plays a movie that ends at once: sends each status to source.callback as the SDK does.</summary>
	internal static void PlayMovie(MonoBehaviour host, GameObject source, string callback, string kind, params int[] statuses)
	{
		Log("play " + kind);
		host.StartCoroutine(Answer(source, callback, kind, statuses));
	}

	static IEnumerator Answer(GameObject source, string callback, string kind, int[] statuses)
	{
		foreach (var status in statuses)
		{
			yield return null;
			if (source != null) source.SendMessage(callback, new ArrayList { status, "", kind }, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }
	GameObject _source;
	public void setMovieRewardSrcObject(GameObject source) { _source = source; }
	public bool isPreparedMovieReward() { return _source != null; }
	public void playMovieReward()
	{
		AdfurikunUtility.PlayMovie(this, _source, "MovieRewardCallback", "MovieReward",
			(int)ADF_MovieStatus.StartPlaying, (int)ADF_MovieStatus.FinishedPlaying, (int)ADF_MovieStatus.AdClose);
	}
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }
	GameObject _source;
	public void setMovieInterstitialSrcObject(GameObject source) { _source = source; }
	public bool isPreparedMovieInterstitial() { return _source != null; }
	public void playMovieInterstitial()
	{
		AdfurikunUtility.PlayMovie(this, _source, "MovieInterstitialCallback", "MovieInterstitial",
			(int)ADF_MovieStatus.StartPlaying, (int)ADF_MovieStatus.FinishedPlaying, (int)ADF_MovieStatus.AdClose);
	}
}
