/*
 * Passes a scene name straight to SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public static class Scene
{
	public static void LoadScene(string name)
	{
		SceneManager.LoadScene (name);
	}
}
