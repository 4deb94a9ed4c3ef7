/*
 * Show and hide pooling: each pooled component keeps a visibility flag, and subclasses add
 * placement and collider toggling. ListPool creates a fixed number of hidden copies and hands out
 * the first hidden one; it never grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public bool IsVisible
	{
		get;
		set;
	}

	public virtual void Show()
	{
		IsVisible = true;
	}

	public virtual void Hide()
	{
		IsVisible = false;
	}
}

public class ListPool<T> where T : ObjectPool
{
	private List<T> list = new List<T>();

	public void Add(T prefab, Transform parent, int max)
	{
		for (int i = 0; i < max; i++) {
			var t = Common.AddChild<T> (prefab, parent);
			t.Hide ();
			list.Add (t);
		}
	}

	/// <summary>
	/// Returns null when every item is visible. It does not mark the item visible, so two calls
	/// before Show return the same object.
	/// </summary>
	public T FindOne()
	{
		for (int i = 0; i < list.Count; i++) {
			var t = list [i];
			if (!t.IsVisible) {
				return t;
			}
		}
		return null;
	}

	public List<T> AvailableList()
	{
		var res = new List<T> ();
		for (int i = 0; i < list.Count; i++) {
			var t = list [i];
			if (!t.IsVisible) {
				res.Add (t);
			}
		}
		return res;
	}
}
