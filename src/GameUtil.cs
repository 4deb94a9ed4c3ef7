/*
 * Game helpers: pushing the curve offset into renderer materials, freezing or freeing a Rigidbody,
 * and saved scores and counters in PlayerPrefs or PlayerSetting.
 */
using UnityEngine;

public class GameUtil
{
	private const string BEST_SCORE = "best_score";
	private const string TOTAL_SCORE = "total_score";
	private const string END_COUNT = "end_count";

	public static void SetCurVect(MeshRenderer[] renderers, Vector3 vect)
	{
		for (int i = 0; i < renderers.Length; i++) {
			SetCurVect (renderers [i], vect);
		}
	}

	private static void SetCurVect(MeshRenderer renderer, Vector3 vect)
	{
		// Disabled renderers, such as coin meshes of another type, are skipped. Reading materials
		// gives the renderer its own instances, so the shared assets are left unchanged.
		if (renderer != null && renderer.enabled) {
			var materials = renderer.materials;
			for (int i = 0; i < materials.Length; i++) {
				materials [i].SetVector ("_QOffset", vect);
			}
		}
	}

	public static void EnablePhysic(Rigidbody rb, bool enable)
	{
		if (rb != null) {
			if (enable) {
				rb.constraints = RigidbodyConstraints.None;
			} else {
				// Freezing position and rotation keeps the body still; None lets forces act on it.
				rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			}
		}
	}

	public static void SetBestScore(int score)
	{
		PlayerPrefs.SetInt (BEST_SCORE, score);
	}

	public static int GetBestScore()
	{
		if (PlayerPrefs.HasKey (BEST_SCORE)) {
			return PlayerPrefs.GetInt (BEST_SCORE);
		}
		return 0;
	}

	public static int EndCount
	{
		get
		{
			if (PlayerPrefs.HasKey (END_COUNT)) {
				return PlayerPrefs.GetInt (END_COUNT);
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt (END_COUNT, value);
		}
	}

	public static bool EnableShowInterstitial()
	{
		// True when the saved end count is a multiple of 3, including 0.
		return EndCount % 3 == 0;
	}

	public static int TotalScore
	{
		get
		{
			return PlayerSetting.GetInt (TOTAL_SCORE, 0);
		}

		set
		{
			PlayerSetting.SetInt (TOTAL_SCORE, value);
		}
	}

	public static int GetTotalRocket()
	{
		return 3;
	}
}
