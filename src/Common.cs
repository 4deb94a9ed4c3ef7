/*
 * Static helpers for hiding by moving, spawning prefab children, easing a value toward a target,
 * weighted random draws, blinking a text and null-tolerant iteration. Follow steps by
 * Time.deltaTime, so callers invoke it once per Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

// utility for traditional development. Only common stuffs
public static class Common
{
	private const int HIDE_X = 10000;

	public static void Show(GameObject go, bool show)
	{
		if (go != null) {
			// Hides by moving 10000 along local x rather than deactivating, so the object's
			// scripts keep running.
			go.transform.localPosition = new Vector3 (show ? 0 : HIDE_X, 0, 0);
		}
	}

	public static void SetActive(GameObject go, bool active)
	{
		if (go != null) {
			go.SetActive (active);
		}
	}

	public static GameObject AddChild(GameObject prefab, Transform parent, Vector3 position,
		Vector3 euler, Vector3 scale)
	{
		var go = UnityEngine.Object.Instantiate (prefab);
		go.transform.SetParent (parent);
		go.transform.localPosition = position;
		go.transform.localEulerAngles = euler;
		go.transform.localScale = scale;
		return go;
	}

	public static GameObject AddChild(GameObject prefab, Transform parent)
	{
		return AddChild (prefab, parent, Vector3.zero, Vector3.zero, Vector3.one);
	}

	public static T AddChild<T>(T prefab, Transform parent) where T : Component
	{
		// Clones the component's GameObject and returns the T component on the copy.
		return AddChild (prefab.gameObject, parent).GetComponent<T> ();
	}
		
	public static string Screenshot(string name)
	{
		Application.CaptureScreenshot (name);
		return Application.persistentDataPath + "/" + name;
	}

	public static void CallTrigger(ref Action trigger)
	{
		if (trigger != null) {
			trigger ();
			// Cleared after the call, so each assigned trigger fires only once.
			trigger = null;
		}
	}

	public static void SetLocalX(Transform transform, float x)
	{
		var position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetX(Transform transform, float x)
	{
		var position = transform.position;
		position.x = x;
		transform.position = position;
	}

	public static void ClampX(Transform transform, float min, float max)
	{
		var position = transform.localPosition;
		position.x = Mathf.Clamp (position.x, min, max);
		transform.localPosition = position;
	}

	/// <summary>
	/// Moves value toward target by speed times deltaTime without overshoot, e.g. value 0, target
	/// 5, speed 10 and deltaTime 0.1 give 1. At the target the else branch subtracts and then snaps
	/// back, so the value stays exactly on target.
	/// </summary>
	public static void Follow(ref float value, float target, float speed)
	{
		if (value < target) {
			value += speed * Time.deltaTime;
			if (value > target) {
				value = target;
			}
		} else {
			value -= speed * Time.deltaTime;
			if (value < target) {
				value = target;
			}
		}
	}

	/// <summary>
	/// Draws an index with a chance in proportion to its weight, e.g. Rand (80, 15, 5).
	/// </summary>
	public static int Rand(params int[] weights)
	{
		var total = 0;
		for (int i = 0; i < weights.Length; i++) {
			total += weights [i];
		}
		// The integer Range excludes total, giving 0..total-1. For Rand(80, 15, 5), a draw of 87
		// leaves 7 after 80 and then -8 after 15, so the result is 1.
		var value = UnityEngine.Random.Range (0, total);
		for (int i = 0; i < weights.Length; i++) {
			value -= weights [i];
			if (value < 0) {
				return i;
			}
		}
		// Reached when no weight is positive: all zeros return the last index, and an empty array
		// returns -1.
		return weights.Length - 1;
	}

	/// <summary>
	/// Blinks the message for a moment, then clears the text.
	/// </summary>
	public static IEnumerator BlinkText(Text text, string message)
	{
		// Six steps of 0.2 s show the message on steps 0, 2 and 4 and blank it on 1, 3 and 5,
		// about 1.2 s in total.
		for (int i = 0; i < 6; i++) {
			text.text = i % 2 == 0 ? message : "";
			yield return new WaitForSeconds (0.2f);
		}
		text.text = "";
	}

	public static void ForEach<T>(T[] array, Action<T> action)
	{
		if (array != null && array.Length > 0) {
			for (int i = 0; i < array.Length; i++) {
				action (array [i]);
			}
		}
	}

	public static void ForEach<T>(List<T> list, Action<T> action)
	{
		if (list != null && list.Count > 0) {
			for (int i = 0; i < list.Count; i++) {
				action (list [i]);
			}
		}
	}
}
