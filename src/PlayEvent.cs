/*
 * Empty subclass giving the game its own event notifier; PlayControl sends GAME_OVER through it.
 */
using UnityEngine;

public class PlayEvent : EventNotifier<PlayEvent>
{
	
}
