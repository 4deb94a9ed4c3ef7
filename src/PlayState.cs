/// <summary>
/// Ready is the state before a run starts; Play while driving; End after the crash.
/// </summary>
public enum PlayState
{
	Ready,
	Play,
	End,
}
