using UnityEngine;

/// <summary>
/// One instance of T that survives scene loads. A second one is destroyed; where none exists, the
/// first use creates it.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
{
	private static T inst;

	public static T Inst
	{
		get
		{
			if (inst == null) {
				new GameObject (typeof(T).Name).AddComponent<T> ();
			}
			return inst;
		}
	}

	void Awake()
	{
		if (inst != null && inst != this) {
			Destroy (gameObject);
			return;
		}
		inst = (T)this;
		DontDestroyOnLoad (gameObject);
		OnAwake ();
	}

	protected virtual void OnAwake()
	{
	}
}
