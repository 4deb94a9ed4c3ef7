/*
 * Extension methods that schedule an action on a MonoBehaviour's coroutines and return a Run
 * handle: after a delay, every frame, at an interval, after a number of frames, or as a 0-to-1
 * lerp. The loops continue only while the handle still holds its action, so Abort, which clears
 * both action and lerpAction, stops them at their next check. If the MonoBehaviour is inactive, no
 * coroutine starts, but the handle is still returned.
 */
using System;
using System.Collections;
using UnityEngine;

public static class RunUtil {
    /// <summary>
    /// Every helper here accepts a null Run and then does nothing or returns false.
    /// </summary>
    public static void Abort(this Run run) {
        if (run != null) {
            run.action = null;
            run.lerpAction = null;
        }
    }

    public static void Do(this Run run) {
        if (run != null && run.action != null) {
            run.action();
        }
    }

    public static void Lerp(this Run run, float t) {
        if (run != null && run.lerpAction != null) {
            run.lerpAction(t);
        }
    }

    public static bool CanDo(this Run run) {
        return run != null && run.action != null;
    }

    public static bool CanLerp(this Run run) {
        return run != null && run.lerpAction != null;
    }

    // ================================================== 
    // RUN METHOD
    // ================================================== 
    public static Run RunAfter(this MonoBehaviour mono, float time, Action action) {
        var run = new Run(action);
        // The action runs after the delay only if the handle has not been aborted by then.
        if (mono.isActiveAndEnabled) mono.StartCoroutine(_After(time, run));
        return run;
    }

    private static IEnumerator _After(float time, Run run) {
        yield return new WaitForSeconds(time);
        run.Do();
    }

    public static Run RunEachFrame(this MonoBehaviour mono, Action action) {
        var run = new Run(action);
        if (mono.isActiveAndEnabled) mono.StartCoroutine(_EachFrame(run));
        return run;
    }

    private static IEnumerator _EachFrame(Run run) {
        while (run.CanDo()) {
            run.Do();
            yield return null;
        }
    }

    public static Run RunLerp(this MonoBehaviour mono, float duration, Action<float> action, Action callback = null) {
        var run = new Run(action);
        if (mono.isActiveAndEnabled) mono.StartCoroutine(_Lerp(duration, run, callback));
        return run;
    }

    private static IEnumerator _Lerp(float duration, Run run, Action callback) {
        var time = 0f;

        while (run.CanLerp()) {
            // For example, a duration of 0.5 with 0.25 s elapsed gives t = 0.5. Unless the handle
            // is aborted, the last call always sees exactly t = 1 before the break.
            var t = Mathf.Clamp01(time / duration);
            run.Lerp(t);

            if (t >= 1) break;
            yield return null;
            time += Time.deltaTime;
        }

        // The callback also fires when an abort ends the loop, because the loop simply exits. It
        // does not fire if the coroutine never started.
        if (callback != null) callback();
    }

    public static Run RunEvery(this MonoBehaviour mono, float duration, Action action) {
        var run = new Run(action);
        if (mono.isActiveAndEnabled) mono.StartCoroutine(_Every(duration, run));
        return run;
    }

    private static IEnumerator _Every(float duration, Run run) {
        // The action runs at once, then again after every duration seconds.
        while (run.CanDo()) {
            run.Do();
            yield return new WaitForSeconds(duration);
        }
    }

    public static Run RunDelayFrame(this MonoBehaviour mono, int frame, Action action) {
        var run = new Run(action);
        if (mono.isActiveAndEnabled) mono.StartCoroutine(_DelayFrame(frame, run));
        return run;
    }

    private static IEnumerator _DelayFrame(int frame, Run run) {
        // A frame count of 0 runs the action in the frame the coroutine starts. A count of 1 waits
        // one frame, as ShowDialog uses.
        for (var i = 0; i < frame; i++) {
            yield return null;
        }
        run.Do();
    }
}
