using UnityEngine;

/// <summary>
/// The backdrop that stays across scenes.
/// </summary>
public class Background : PersistentSingleton<Background>
{
	public void Enable(bool enable)
	{
		gameObject.SetActive (enable);
	}
}
