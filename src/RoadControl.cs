using UnityEngine;

public class RoadControl : ReferenceSingleton<RoadControl>
{
	public PatternLoop patternLoop;

	void Update()
	{
		// The road stops at once on game over even though the car's speed value is kept.
		if (ReferenceSingleton<PlayControl>.Inst.playState == PlayState.Play) {
			patternLoop.speed = ReferenceSingleton<CarControl>.Inst.Speed;
		} else {
			patternLoop.speed = 0;
		}
	}
}
