/*
 * A coroutine on mono asks Resources for the prefab and waits for the request. It passes the asset
 * and parent to Common.AddChild, then hands the result to callback if one is given.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads prefabs from Resources without blocking and instantiates them.
/// </summary>
public static class ObjectLoader {
    public static void CreateAsync(MonoBehaviour mono, string path, Transform parent, Action<GameObject> callback) {
        mono.StartCoroutine(_CreateAsync(path, parent, callback));
    }

    private static IEnumerator _CreateAsync(string path, Transform parent, Action<GameObject> callback) {
        var request = Resources.LoadAsync<GameObject>(path);
        yield return request;
        var go = Common.AddChild((GameObject)request.asset, parent);
        ActionUtil.Call(callback, go);
    }
}
