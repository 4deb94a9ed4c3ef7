using UnityEngine;

/// <summary>
/// The scene's one instance of T, set in Awake; it goes with the scene.
/// </summary>
public class ReferenceSingleton<T> : MonoBehaviour where T : ReferenceSingleton<T>
{
	public static T Inst
	{
		get;
		private set;
	}

	void Awake()
	{
		Inst = (T)this;
		OnAwake ();
	}

	public virtual void OnAwake()
	{
	}
}
