/*
 * Each frame, scrolls the road pattern at the car's speed while playing and stops it otherwise.
 */
using UnityEngine;

public class RoadControl : ReferenceSingleton<RoadControl>
{
	public PatternLoop patternLoop;

	void Update()
	{
		if (PlayControl.Inst.playState == PlayState.Play) {
			patternLoop.speed = CarControl.Inst.Speed;
		} else {
			patternLoop.speed = 0;
		}
	}
}
