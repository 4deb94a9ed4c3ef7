/*
 * Holds the curve offset that objects push into their materials. While playing, its x eases toward
 * a random target and, on reaching it, picks a new one on the opposite side, so the road swings
 * back and forth.
 */
using UnityEngine;

public class CurvedControl : ReferenceSingleton<CurvedControl>
{
	private float targetX;

	public Vector3 curVect = Vector3.zero;

	public bool playing;

	public float maxX = 10f;
	public float speedX = 2f;

	void Start()
	{
		// Starts somewhere in the middle half of the range.
		curVect.x = Random.Range (-maxX / 2f, maxX / 2f);
	}

	void Update()
	{
		if (playing) {
			Common.Follow (ref curVect.x, targetX, speedX);
			// Exact equality is reliable here because Follow snaps onto the target.
			if (curVect.x == targetX) {
				if (targetX < 0f) {
					targetX = Random.Range (maxX / 2f, maxX);
				} else {
					targetX = Random.Range (-maxX, -maxX / 2f);
				}
			}
		}
	}
}
