/*
 * Gives a UI element a press effect and its own click event: pointer down shrinks it to 0.85 of
 * its starting scale, pointer up grows it back, and onClick fires only when that grow-back tween
 * completes, followed by a reset and the shared sound. The enableDown and enableUp flags allow one
 * down and then one up, and OnEnable restores both flags and the scale.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private const float SMALL_SCALE = 0.85f;
    private const float SCALE_TIME = 0.1f;

    public Button.ButtonClickedEvent onClick;
    private Vector3 originScale;
    private bool enableDown, enableUp;

    public static Action playSound;
    public bool disableSound;

    private void Awake() {
        originScale = transform.localScale;
    }

    private void OnEnable() {
        ResetState();
    }

    private void ResetState() {
        transform.localScale = originScale;
        enableDown = true;
        enableUp = false;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (enableDown) {
            enableDown = false;
            enableUp = true;
            LeanTween.scale(gameObject, SMALL_SCALE * originScale, SCALE_TIME).setEase(LeanTweenType.easeOutSine).setIgnoreTimeScale(true);
        }
    }

    /// <summary>
    /// A release anywhere counts as a click, because Unity sends pointer up to the object that
    /// received pointer down, even if the pointer has left it.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (enableUp) {
            enableUp = false;
            LeanTween.scale(gameObject, originScale, SCALE_TIME).setEase(LeanTweenType.easeOutSine).setIgnoreTimeScale(true).setOnComplete(() => {
                if (onClick != null) {
                    onClick.Invoke();
                }
                // ResetState runs after onClick, so presses during the grow-back tween are ignored.
                ResetState();

                if (!disableSound && playSound != null) {
                    playSound();
                }
            });
        }
    }
}
