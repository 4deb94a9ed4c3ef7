/*
 * Shared gameplay constants; STOP_POSITION_Z is the z behind which scrolling enemies and coins
 * hide themselves.
 */
using UnityEngine;

public static class GamePlayConst
{
	public const string TAG_COIN = "Coin";
	public const string TAG_ROCKET = "Rocket";

	public const float STOP_POSITION_Z = -10f;

	public static int[] RocketCost = new int[]{ 100, 1000, 10000 };
}
