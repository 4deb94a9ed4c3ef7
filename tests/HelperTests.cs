/*
 * Exercises the game's helper code through a component that adds nothing to ObjectPool: timed
 * actions, the Common static helpers, weighted random draws, blinking text, ListPool hand-out,
 * DragVector directions and PlayEvent listeners keyed by name. Time moves only through Host.Frame
 * and Host.Run, so each assertion reads the state after a known amount of simulated time. The
 * random seed set by GameTest makes the draw counts repeatable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Probe : ObjectPool {
}

public class HelperTests : GameTest {
    private readonly Probe probe;

    public HelperTests() {
        probe = new GameObject("Probe").AddComponent<Probe>();
    }

    [Fact]
    public void RunUtilTimesActionsAndStopsOnAbort() {
        var calls = new List<string>();
        probe.RunAfter(0.1f, () => calls.Add("after"));
        var each = probe.RunEachFrame(() => calls.Add("frame"));
        probe.RunEvery(0.05f, () => calls.Add("every"));
        probe.RunDelayFrame(0, () => calls.Add("now"));
        probe.RunDelayFrame(2, () => calls.Add("second"));
        // RunEachFrame, RunEvery and a zero-frame RunDelayFrame all fire once during the call
        // itself, before any frame; the two-frame delay waits for the second Host.Frame.
        Assert.Equal(new[] { "frame", "every", "now" }, calls);
        Host.Frame();
        Assert.DoesNotContain("second", calls);
        Host.Frame();
        Assert.Contains("second", calls);
        Host.Run(0.06f);
        Assert.Single(calls, "after");
        // Six per-frame calls are the immediate one, two single frames and three from Run(0.06f);
        // with after firing at 0.1 s and every firing a second time, these counts hold for frames
        // of 0.02 s.
        Assert.Equal(6, calls.Count(c => c == "frame"));
        Assert.Equal(2, calls.Count(c => c == "every"));
        each.Abort();
        Host.Frame();
        Assert.Equal(6, calls.Count(c => c == "frame"));

        var steps = new List<float>();
        var done = 0;
        probe.RunLerp(0.05f, t => steps.Add(t), () => done++);
        Host.Run(0.1f);
        // Steps of 0.4 are 0.02 s frames over the 0.05 s length; a third step would reach 1.2, and
        // the test expects the last value to be exactly 1.
        Assert.Equal(new[] { 0f, 0.4f, 0.8f, 1f }, steps.Select(t => (float)Math.Round(t, 2)));
        var aborted = probe.RunLerp(1f, t => steps.Add(t), () => done++);
        aborted.Abort();
        Host.Frame();
        // One frame cannot finish a 1 s lerp, so done reaches 2 only if aborting it still runs its
        // completion callback.
        Assert.Equal(2, done);

        probe.gameObject.SetActive(false);
        var never = probe.RunAfter(0f, () => calls.Add("inactive"));
        Host.Frame();
        // On an inactive object the zero-delay action neither runs nor is dropped, so CanDo stays
        // true.
        Assert.True(never.CanDo());
        Assert.DoesNotContain("inactive", calls);
    }

    [Fact]
    public void CommonMovesShowsAndCallsAsTold() {
        Common.Show(probe.gameObject, false);
        // Hiding parks the object at local x = 10000; showing it again resets its local position
        // to zero.
        Assert.Equal(10000f, probe.transform.localPosition.x);
        Common.Show(probe.gameObject, true);
        Assert.Equal(Vector3.zero, probe.transform.localPosition);
        // A null object is accepted without an exception.
        Common.SetActive(null, false);
        Common.SetActive(probe.gameObject, false);
        Assert.False(probe.gameObject.activeSelf);

        var child = Common.AddChild(probe, probe.transform);
        Assert.Same(probe.transform, child.transform.parent);
        Common.SetX(child.transform, 7f);
        Common.ClampX(child.transform, -2f, 2f);
        // The x of 7 set just before is clamped to the upper bound of 2.
        Assert.Equal(2f, child.transform.localPosition.x);

        Action trigger = () => child.name = "called";
        // The first call runs the delegate and clears the reference, so the second call does
        // nothing.
        Common.CallTrigger(ref trigger);
        Common.CallTrigger(ref trigger);
        Assert.Null(trigger);
        Assert.Equal("called", child.name);

        var value = 0f;
        // Follow moves by at most speed times the frame time: 20 × 0.02 = 0.4 toward 0.5, then
        // only the remaining 0.1 without overshoot, then 10 × 0.02 = 0.2 toward -1, giving 0.3.
        Common.Follow(ref value, 0.5f, 20f);
        Assert.Equal(0.4f, value, 0.0001);
        Common.Follow(ref value, 0.5f, 20f);
        Assert.Equal(0.5f, value);
        Common.Follow(ref value, -1f, 10f);
        Assert.Equal(0.3f, value, 0.0001);

        var sum = 0;
        Common.ForEach(new[] { 1, 2 }, i => sum += i);
        // A null collection is skipped, so the sum is 1 + 2 + 3 = 6.
        Common.ForEach((int[])null, i => sum += 10);
        Common.ForEach(new List<int> { 3 }, i => sum += i);
        Assert.Equal(6, sum);

        // Screenshot returns the path of the file it wrote.
        Assert.True(File.Exists(Common.Screenshot("shot.png")));
    }

    [Fact]
    public void RandDrawsByWeightAndBlinkTextEndsCleared() {
        // With weights 0, 1 and 0, every draw gives index 1.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(1, Common.Rand(0, 1, 0)));
        var counts = new int[3];
        for (var i = 0; i < 2000; i++) counts[Common.Rand(80, 15, 5)]++;
        // For weights 80, 15 and 5 over 2000 draws the expected counts are 1600 and 100.
        Assert.InRange(counts[0], 1500, 1700);
        Assert.InRange(counts[2], 50, 150);

        var text = probe.gameObject.AddComponent<Text>();
        probe.StartCoroutine(Common.BlinkText(text, "Go"));
        Assert.Equal("Go", text.text);
        // The text shows at once, clears after 0.2 s, returns at 0.4 s and is left empty once the
        // blinking ends within the next second.
        Host.Run(0.2f);
        Assert.Equal("", text.text);
        Host.Run(0.2f);
        Assert.Equal("Go", text.text);
        Host.Run(1f);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void AListPoolHandsOutHiddenOnesUntilFull() {
        var pool = new ListPool<Probe>();
        pool.Add(probe, null, 2);
        // A count of 2 makes the pool offer two available objects.
        Assert.Equal(2, pool.AvailableList().Count);
        var one = pool.FindOne();
        one.Show();
        // A shown object is no longer handed out, so once both are shown FindOne gives null.
        Assert.NotSame(one, pool.FindOne());
        pool.FindOne().Show();
        Assert.Null(pool.FindOne());
        Assert.Empty(pool.AvailableList());
    }

    [Fact]
    public void DragVectorReadsFourDirectionsAndSettles() {
        var drag = probe.gameObject.AddComponent<DragVector>();
        var data = new PointerEventData(UiControl.Inst.eventSystem) { pressPosition = new Vector2(500, 500) };
        drag.OnPointerDown(data);
        // From the press at (500, 500), a move of (-100, +200) reads as left and up, and (+400,
        // -400) as right and down.
        data.position = new Vector2(400, 700);
        drag.OnDrag(data);
        Assert.True(drag.IsLeft && drag.IsUp && !drag.IsRight && !drag.IsDown);
        data.position = new Vector2(900, 100);
        drag.OnDrag(data);
        Assert.True(drag.IsRight && drag.IsDown);
        // With no drag for a second the vector settles back to zero; releasing the pointer also
        // leaves it at zero.
        Host.Run(1f);
        Assert.Equal(Vector2.zero, drag.Vector);
        data.position = new Vector2(800, 100);
        drag.OnDrag(data);
        drag.OnPointerUp(data);
        Assert.Equal(Vector2.zero, drag.Vector);
    }

    [Fact]
    public void EventNotifierReachesOnlyThatNamesListeners() {
        var heard = "";
        Action a = () => heard += "a";
        PlayEvent.Inst.AddListener("ONE", a);
        PlayEvent.Inst.AddListener("TWO", () => heard += "b");
        PlayEvent.Inst.Notify("ONE");
        PlayEvent.Inst.RemoveListener("ONE", a);
        // ONE has no listener after the removal and a name never registered raises no error, so
        // only the first Notify is heard.
        PlayEvent.Inst.Notify("ONE");
        PlayEvent.Inst.Notify("NONE");
        Assert.Equal("a", heard);
    }
}
