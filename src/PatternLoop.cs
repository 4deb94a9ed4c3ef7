/*
 * Endless road: it spawns patternCount copies end to end along z and moves them back by speed each
 * frame. When the nearest copy passes -patternLength, it is moved behind the last one and the
 * array is rotated, so index 0 stays the nearest.
 */
using UnityEngine;

public class PatternLoop : MonoBehaviour
{
	public GameObject patternPrefab;
	private GameObject[] patternArray;
	public float speed;

	public float patternLength = 1f;
	public int patternCount = 5;

	void Start()
	{
		patternArray = new GameObject[patternCount];
		var position = Vector3.zero;
		for (int i = 0; i < patternCount; i++) {
			var go = Common.AddChild (patternPrefab, null);
			go.transform.position = position;
			patternArray [i] = go;
			position.z += patternLength;
		}
	}

	void Update()
	{
		if (speed > 0) {
			// Runs in reverse so a Swap at i 0, the final iteration, cannot shift copies still to
			// be moved this frame.
			for (int i = patternCount - 1; i >= 0; i--) {
				var go = patternArray [i];
				go.transform.Translate (0, 0, -speed * Time.deltaTime);

				// swap
				if (i == 0) {
					// Only index 0 needs checking since the array stays ordered by z; e.g. with
					// length 1 and 5 copies, the one passing -1 moves to one unit beyond the last.
					if (go.transform.position.z < -patternLength) {
						Swap ();
					}
				}
			}
		}
	}

	private void Swap()
	{
		var start = patternArray [0];
		var end = patternArray [patternCount - 1];
		start.transform.position = end.transform.position + new Vector3 (0f, 0f, patternLength);
		// swap
		for (int i = 0; i < patternCount - 1; i++) {
			patternArray [i] = patternArray [i + 1];
		}
		patternArray [patternCount - 1] = start;
	}
}
