using UnityEngine;

/// <summary>
/// Stands in for the analytics service, which is not rebuilt here: events go to the log.
/// </summary>
public class Analytic : PersistentSingleton<Analytic>
{
	private const string ONCE_PREFIX = "event_once_";

	public void LogEvent(string name)
	{
		Debug.Log ("Analytic: " + name);
	}

	/// <summary>
	/// Logs the event only the first time ever.
	/// </summary>
	public void LogEventOnce(string name)
	{
		if (PlayerSetting.GetInt (ONCE_PREFIX + name, 0) == 0) {
			PlayerSetting.SetInt (ONCE_PREFIX + name, 1);
			LogEvent (name);
		}
	}
}
