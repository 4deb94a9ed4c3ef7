/*
 * Persistent controller for the UI stack: one current page, modal dialogs over it, named overlay
 * layers, and full-screen black and white images for fades and flashes. Prefabs load by type name
 * from "Page", "Dialog" or "Layer" paths through ObjectLoader. Types cached in objectDict are
 * parked off screen at HidePositionY instead of being destroyed. Each dialog show and hide turns
 * the EventSystem off and turns it back on only in the animation's completion callback, so input
 * returns only when that callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiControl : PersistentSingleton<UiControl> {
    // ================================================== 
    // CONST
    // ================================================== 

    private const float MOVE_DIALOG_TIME = 0.3f;
    /// <summary>
    /// Scale dialogs grow from SMALL_DIALOG_SCALE, which is zero size, to full size, and shrink
    /// back to it on hide.
    /// </summary>
    private const float SCALE_DIALOG_TIME = 0.4f;
    private const float SMALL_DIALOG_SCALE = 0f;

    private const float HIDE_PAGE_TIME = 0.2f;
    private const float SHOW_PAGE_TIME = 0.15f;

    // ================================================== 
    // VARIABLE
    // ================================================== 

    public Camera uiCamera;
    public CanvasScaler canvasScaler;
    public EventSystem eventSystem;

    /// <summary>
    /// Each dialog's parent must carry an Image, which ShowDialog and HideDialog use as the dim
    /// backdrop they enable and fade.
    /// </summary>
    public Transform pageParent, dialogParent, layerParent;
    /// <summary>
    /// MessageDialog is cached under this parent at Start, so its backdrop is this transform's
    /// Image, not the one on dialogParent.
    /// </summary>
    public Transform messageDialogParent;

    public Image black, white;

    /// <summary>
    /// The page most recently shown. The next SwitchPage passes it to HidePage as the outgoing
    /// page.
    /// </summary>
    public Page CurrentPage { get; set; }

    /// <summary>
    /// Keyed by type name. It holds cached objects that HidePage and HideDialog park instead of
    /// destroying, and only CacheObject adds to it.
    /// </summary>
    private Dictionary<string, GameObject> objectDict = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by layer type name. A null value marks a layer whose load is still in progress.
    /// </summary>
    private Dictionary<string, Layer> layerDict = new Dictionary<string, Layer>();

    // ================================================== 
    // TRANSITION UI
    // ================================================== 

    private void Start() {
        // Once this load finishes, message dialogs are reused. If one is requested before then, a
        // separate copy is loaded and later destroyed on hide.
        CacheObject<MessageDialog>("Dialog", messageDialogParent);
    }

    public void ShowDialog<T>(Action okCallback, params object[] param) where T : Dialog {
        ShowDialog<T>(okCallback, null, param);
    }

    public void ShowDialog<T>(Action okCallback, Action cancelCallback, params object[] param) where T : Dialog {
        // Input stays off until the show tween's callback runs, so taps cannot reach the dialog
        // mid-animation.
        EnableEventSystem(false);

        GetObject<T>("Dialog", dialogParent, (T dialog) => {
            // OnShow runs before the callbacks are assigned. Until the next step positions it, the
            // dialog sits at HidePositionY, either because it was just created there or because it
            // was parked there.
            dialog.OnShow(param);
            dialog.okCallback = okCallback;
            dialog.cancelCallback = cancelCallback;

            Action callback = () => {
                EnableEventSystem(true);
                dialog.OnFinishShow();
            };

            var darkLayer = dialog.transform.parent.GetComponent<Image>();
            darkLayer.enabled = true;

            var tweenType = LeanTweenType.easeOutBack;
            // Positioning waits one frame after the dialog is ready. MoveTopDown then slides it
            // from HidePositionY down to y = 0 with an overshooting ease.
            RunUtil.RunDelayFrame(this, 1, () => {
                switch (dialog.tween) {
                    case DialogShowType.None:
                        // None snaps the dialog to y = 0 and runs the callback at once, so input
                        // returns in the same frame.
                        SetDialogPosition(dialog, 0, callback);
                        break;

                    case DialogShowType.MoveTopDown:
                        MoveDialog(dialog, 0, tweenType, callback);
                        // The backdrop fade has an empty callback; only the dialog tween's
                        // callback restores input.
                        Fade(darkLayer, 0, 1, MOVE_DIALOG_TIME, tweenType, () => {});
                        break;

                    case DialogShowType.Scale:
                        SetDialogPosition(dialog, 0, null);
                        // Scale first places the dialog at y = 0, then grows its content from 0 to
                        // 1 over 0.4 s while the backdrop fades in over the same time.
                        ScaleDialog(dialog, SMALL_DIALOG_SCALE * Vector3.one, Vector3.one, tweenType, SCALE_DIALOG_TIME, callback);
                        Fade(darkLayer, 0, 1, SCALE_DIALOG_TIME, tweenType, () => {});
                        break;
                }
            });
        });
    }

    public void HideDialog(Dialog dialog, bool ok) {
        // The reverse of ShowDialog: input stays off while the dialog leaves the way it came in.
        EnableEventSystem(false);
        // OnHide runs before the animation, while the dialog is still visible.
        dialog.OnHide();

        var darkLayer = dialog.transform.parent.GetComponent<Image>();
        Action callback = () => {
            darkLayer.enabled = false;
            // Cached dialogs are moved off screen for reuse; others are destroyed.
            if (objectDict.ContainsKey(dialog.GetType().Name)) {
                SetDialogPosition(dialog, HidePositionY, null);
            } else {
                Destroy(dialog.gameObject);
            }
            EnableEventSystem(true);
            // The chosen callback runs last, after input is back on and the dialog is parked or
            // destroyed, so a callback that opens another dialog starts from a settled state.
            ActionUtil.Call(ok ? dialog.okCallback : dialog.cancelCallback);
        };

        var tweenType = LeanTweenType.easeInSine;
        switch (dialog.tween) {
            case DialogShowType.None:
                callback();
                break;

            case DialogShowType.MoveTopDown:
                // MoveTopDown slides back up to HidePositionY with an ease-in, and the backdrop
                // fades out over the same 0.3 s.
                MoveDialog(dialog, HidePositionY, tweenType, callback);
                Fade(darkLayer, 1, 0, MOVE_DIALOG_TIME, tweenType, () => {});
                break;

            case DialogShowType.Scale:
                // Scale shrinks the content to zero and leaves it there. The next show restores it
                // by writing the from value first.
                ScaleDialog(dialog, Vector3.one, SMALL_DIALOG_SCALE * Vector3.one, tweenType, SCALE_DIALOG_TIME, callback);
                Fade(darkLayer, 1, 0, SCALE_DIALOG_TIME, tweenType, () => {});
                break;
        }
    }

    private void ScaleDialog(Dialog dialog, Vector3 from, Vector3 to, LeanTweenType tweenType, float time, Action callback) {
        RectTransform rect = dialog.content.GetComponent<RectTransform>();
        // Writing from before tweening means content left at scale 0 by its last hide starts the
        // show from the correct value.
        rect.localScale = from;
        LeanTween.scale(rect, to, time).setEase(tweenType).setOnComplete(callback).setIgnoreTimeScale(true);
    }

    public void CacheDialog<T>() where T : Dialog {
        CacheObject<T>("Dialog", dialogParent);
    }

    /// <summary>
    /// A duplicate key is ignored, so the first object cached for a type stays cached.
    /// </summary>
    private void AddToDict(Dictionary<string, GameObject> dict, string key, GameObject go) {
        if (!dict.ContainsKey(key)) {
            dict.Add(key, go);
        }
    }

    /// <summary>
    /// Zero offsets make the rect fill its anchor area exactly.
    /// </summary>
    private void FullAnchor(RectTransform rect) {
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    private void SetDialogPosition(Dialog dialog, float y, Action callback) {
        dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
        ActionUtil.Call(callback);
    }

    private void MoveDialog(Dialog dialog, float y, LeanTweenType tweenType, Action callback) {
        // Ignoring time scale keeps dialog tweens running even when Time.timeScale is 0.
        LeanTween.moveLocalY(dialog.gameObject, y, MOVE_DIALOG_TIME).setEase(tweenType).setOnComplete(callback).setIgnoreTimeScale(true);
    }

    private void EnableEventSystem(bool enable) {
        eventSystem.enabled = enable;
    }

    private float HidePositionY {
        // This is the off-screen y: one reference-resolution height from the anchor. For example,
        // a 1080×1920 reference parks objects at y = 1920.
        get { return canvasScaler.referenceResolution.y; }
    }

    public void ShowMessage(string message, Action okCallback) {
        // Message dialogs get no cancel callback; OK runs okCallback.
        ShowDialog<MessageDialog>(okCallback, message, MessageDialogType.Message);
    }

    public void ShowConfirm(string message, Action okCallback, Action cancelCallback) {
        ShowDialog<MessageDialog>(okCallback, cancelCallback, message, MessageDialogType.Confirm);
    }

    // ================================================== 
    // PAGE
    // ================================================== 

    /*
     * HIDE -> SHOW
     */

    private void HidePage<T>(T page, bool transition, Action callback) where T : Page {
        // page is null on the first switch, when no page has been shown yet.
        if (page != null) {
            page.OnHide();
        }

        Action fadeCallback = () => {
            if (page != null) {
                var key = typeof(T).Name;
                if (objectDict.ContainsKey(key)) {
                    page.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, HidePositionY);
                } else {
                    Destroy(page.gameObject);
                }
            }

            ActionUtil.Call(callback);
        };

        // Without a transition, the hide happens at once. With one, the page is parked or
        // destroyed only after the screen is fully black.
        if (transition) FadeToBlack(HIDE_PAGE_TIME, fadeCallback);
        else fadeCallback();
    }

    private void ShowPage<T>(T page, bool transition, Action callback) where T : Page {
        // CurrentPage is set before the fade-in starts, so GetPage returns the new page at once.
        CurrentPage = page;
        page.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        
        Action fadeCallback = () => {
            page.OnFinishShow();
            ActionUtil.Call(callback);
        };

        // With a transition, OnFinishShow waits until the black overlay reaches alpha 0 and is
        // disabled.
        if (transition) FadeToTransparent(SHOW_PAGE_TIME, fadeCallback);
        else fadeCallback();
    }

    public void SwitchPage<T>(params object[] param) where T : Page {
        SwitchPage<T>(null, false, param);
    }

    public void SwitchPageTransition<T>(params object[] param) where T : Page {
        SwitchPage<T>(null, true, param);
    }

    public void SwitchPageTransition<T>(Action midCallback, params object[] param) where T : Page {
        SwitchPage<T>(midCallback, true, param);
    }

    /// <summary>
    /// The order is: hide the old page (fading to black if transition is set), call midCallback
    /// while the screen is covered, fetch or load the new page, call its OnShow with param, then
    /// place it at y = 0 and fade back in.
    /// </summary>
    public void SwitchPage<T>(Action midCallback, bool transition, params object[] param) where T : Page {
        HidePage(CurrentPage, transition, () => {
            ActionUtil.Call(midCallback);
            
            GetObject<T>("Page", pageParent, (T page) => {
                page.OnShow(param);
                ShowPage(page, transition, () => {});
            });
        });
    }

    private void CreateObject<T>(string path, Transform parent, Action<T> callback) where T : UiObject {
        var name = typeof(T).Name;

        // For example, T = MessageDialog under path "Dialog" loads "Dialog/MessageDialog". The
        // callback receives the object already stretched, parked at HidePositionY, and past
        // OnCreate.
        ObjectLoader.CreateAsync(this, path + "/" + name, parent, (GameObject go) => {
            var rect = go.GetComponent<RectTransform>();
            FullAnchor(rect);
            rect.anchoredPosition = new Vector2(0, HidePositionY);

            var uiObject = go.GetComponent<T>();
            // OnCreate runs once per instance, here, before any OnShow.
            uiObject.OnCreate();
            ActionUtil.Call(callback, uiObject);
        });                                   
    }

    private void GetObject<T>(string path, Transform parent, Action<T> callback) where T : UiObject {
        var name = typeof(T).Name;
        if (objectDict.ContainsKey(name)) {
            // A cached object is passed to the callback before this method returns. A new one
            // arrives whenever ObjectLoader delivers it.
            ActionUtil.Call(callback, objectDict[name].GetComponent<T>());
        } else {
            CreateObject<T>(path, parent, callback);
        }
    }

    private void CacheObject<T>(string path, Transform parent) where T : UiObject {
        var key = typeof(T).Name;
        if (!objectDict.ContainsKey(key)) {
            // The type is registered only after the load completes. A second call before then
            // starts a second load, and AddToDict keeps whichever arrives first.
            CreateObject<T>(path, parent, (T obj) => AddToDict(objectDict, key, obj.gameObject));
        }
    }

    public T GetPage<T>() where T : Page {
        if (CurrentPage != null) {
            try {
                // Returns null when the current page is not a T.
                return CurrentPage as T;
            } catch (InvalidCastException e) {
                return null;
            }
        }

        return null;
    }

    /*
     * used for both page and dialogs
     */
    private void Fade(Image image, float from, float to, float time, LeanTweenType tweenType, Action callback) {
        // Sets the start alpha directly, then tweens the rectTransform's alpha to the target while
        // ignoring time scale.
        ImageAlpha(image, from);
        LeanTween.alpha(image.rectTransform, to, time).setEase(tweenType).setOnComplete(() => ActionUtil.Call(callback)).setIgnoreTimeScale(true);
    }

    public void FadeToTransparent(float time, Action callback = null) {
        black.enabled = true;
        // Once black reaches alpha 0 it is disabled, so it no longer draws over the UI.
        Fade(black, 1, 0, time, LeanTweenType.linear, () => {
            black.enabled = false;
            ActionUtil.Call(callback);
        });
    }

    public void FadeToBlack(float time, Action callback = null) {
        black.enabled = true;
        // Leaves black enabled at alpha 1 until a later FadeToTransparent uncovers the screen, as
        // ShowPage does after a transition.
        Fade(black, 0, 1, time, LeanTweenType.linear, callback);
    }

    private void ImageAlpha(Image image, float alpha) {
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }

    public void ShowLayer<T>(params object[] param) where T : Layer {
        var key = typeof(T).Name;
        if (!layerDict.ContainsKey(key)) {
            // A null placeholder marks the load as pending, so repeated calls for the same type do
            // nothing until HideLayer removes the key.
            layerDict.Add(key, null);
            EnableEventSystem(false);
            GetObject<T>("Layer", layerParent, (T layer) => {
                // A layer hidden while it was loading, or loaded twice, is dropped.
                if (!layerDict.ContainsKey(key) || layerDict[key] != null) {
                    Destroy(layer.gameObject);
                    EnableEventSystem(true);
                    return;
                }
                // Layers appear at y = 0 with no animation.
                layer.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                layerDict[key] = layer;
                layer.OnShow(param);
                EnableEventSystem(true);
            });
        }
    }

    public void HideLayer<T>() where T : Layer {
        var key = typeof(T).Name;
        if (layerDict.ContainsKey(key)) {
            // A layer still loading has a null entry; its load drops it when it ends.
            var layer = layerDict[key];
            if (layer != null) {
                layer.OnHide();
                // Unlike pages and dialogs, a hidden layer is destroyed rather than parked off
                // screen.
                Destroy(layer.gameObject);
            }
            layerDict.Remove(key);
        }
    }

    public T GetLayer<T>() where T : Layer {
        var key = typeof(T).Name;
        if (layerDict.ContainsKey(key)) {
            // Returns null while the layer is still loading, because its entry is the placeholder.
            return (T)layerDict[key];
        }

        return null;
    }

    /*
     * Other visual
     */
    public void Flash() {
        // White rises to alpha 0.25 over 0.08 s, holds for 0.01 s, drops to 0 in 0.01 s, and is
        // then disabled. Unlike the other tweens here, these follow time scale.
        white.enabled = true;

        ImageAlpha(white, 0);

        var tweenType = LeanTweenType.easeInSine;
        LeanTween.alpha(white.rectTransform, 0.25f, 0.08f).setEase(tweenType).setOnComplete(() => {
            LeanTween.delayedCall(0.01f, () => {
                LeanTween.alpha(white.rectTransform, 0, 0.01f).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
                    white.enabled = false;
                });
            });
        });
    }
}
