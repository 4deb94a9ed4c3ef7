/*
 * OnAwake puts two AudioSources on one object: one for one-shot sounds and one looping for music.
 * Clips are loaded from Resources on every call, and OnAwake also points CustomButton's click
 * sound at PlaySound("click").
 */
using UnityEngine;

/// <summary>
/// Plays sounds and the looped background music, loaded by name from Resources/Sound.
/// </summary>
public class SoundControl : PersistentSingleton<SoundControl>
{
	private AudioSource soundSource;
	private AudioSource bgmSource;

	protected override void OnAwake ()
	{
		soundSource = gameObject.AddComponent<AudioSource> ();
		bgmSource = gameObject.AddComponent<AudioSource> ();
		bgmSource.loop = true;
		CustomButton.playSound = () => {
			PlaySound ("click");
		};
	}

	private AudioClip Load(string name)
	{
		return Resources.Load<AudioClip> ("Sound/" + name);
	}

	public void PlaySound(string name)
	{
		soundSource.PlayOneShot (Load (name));
	}

	public void PlayBgm(string name)
	{
		bgmSource.clip = Load (name);
		bgmSource.Play ();
	}

	public void StopBgm()
	{
		bgmSource.Stop ();
	}
}
