/*
 * Base hooks: UiControl calls OnCreate after loading, OnShow with the caller's parameters, and
 * OnHide before removal.
 */
using UnityEngine;

public class UiObject : MonoBehaviour {
    public virtual void OnCreate() {}
    public virtual void OnShow(params object[] param) {}
    public virtual void OnHide() {}
}
