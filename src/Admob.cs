using UnityEngine;

/// <summary>
/// Stands in for the ad network's interstitials, which are not rebuilt here: loading readies one,
/// showing it only logs that it was shown.
/// </summary>
public class Admob : PersistentSingleton<Admob>
{
	private bool loaded;

	public void LoadInterstitial()
	{
		loaded = true;
	}

	/// <summary>
	/// Shows on every third game over (see GameUtil.EnableShowInterstitial); a shown one is used
	/// up until the next load.
	/// </summary>
	public void ShowInterstitial()
	{
		if (loaded && GameUtil.EnableShowInterstitial ()) {
			loaded = false;
			Debug.Log ("Admob: interstitial shown");
			Analytic.Inst.LogEvent (EventLogDefine.NEW_INTERSTITIAL);
		}
		GameUtil.EndCount++;
	}
}
