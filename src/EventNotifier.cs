/*
 * Keeps one lazily made instance per subclass T, holding one multicast delegate per event name.
 * Adding combines into it, removing takes one out, and Notify calls what is left, doing nothing
 * for an unknown or emptied name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A channel of named events: Notify reaches the listeners added under that name.
/// </summary>
public class EventNotifier<T> where T : EventNotifier<T>, new()
{
	private static T inst;

	public static T Inst
	{
		get
		{
			if (inst == null) {
				inst = new T ();
			}
			return inst;
		}
	}

	private Dictionary<string, Action> listeners = new Dictionary<string, Action> ();

	public void AddListener(string name, Action listener)
	{
		Action current;
		listeners.TryGetValue (name, out current);
		// A new name gives null, and null + listener is just listener. Adding a listener twice
		// makes it run twice.
		listeners [name] = current + listener;
	}

	public void RemoveListener(string name, Action listener)
	{
		Action current;
		if (listeners.TryGetValue (name, out current)) {
			listeners [name] = current - listener;
		}
	}

	public void Notify(string name)
	{
		Action current;
		if (listeners.TryGetValue (name, out current) && current != null) {
			current ();
		}
	}
}
