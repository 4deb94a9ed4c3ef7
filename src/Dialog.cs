/*
 * Base for modal dialogs. ClickOk and ClickCancel hand the dialog to UiControl.HideDialog, which
 * runs okCallback or cancelCallback after the hide animation. The tween field picks that
 * animation.
 */
using System;
using UnityEngine;

public class Dialog : UiObject {
    public GameObject content;

    public Action okCallback;
    public Action cancelCallback;

    public DialogShowType tween = DialogShowType.MoveTopDown;

    public virtual void OnFinishShow() { }

    public void ClickOk() {
        UiControl.Inst.HideDialog(this, true);
    }

    public void ClickCancel() {
        UiControl.Inst.HideDialog(this, false);
    }
}

public enum DialogShowType {
    None,
    MoveTopDown,
    Scale,
}
