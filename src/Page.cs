/*
 * Base for full-screen pages. UiControl.ShowPage calls OnFinishShow once the page is on screen.
 */
using UnityEngine;

public class Page : UiObject {
    public virtual void OnFinishShow() { }
}
