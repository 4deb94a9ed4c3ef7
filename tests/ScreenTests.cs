/*
 * UI tests cover message and confirm dialogs under each tween, layers loaded from resources, page
 * lookup by type, the fade overlays, and the custom button's press and click. TestLayer and
 * TestPage are empty subclasses. They exist only as type arguments for the generic layer and page
 * calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TestLayer : Layer {
}

public class ScreenTests : GameTest {
    private static MessageDialog ShownMessage() {
        return UiControl.Inst.GetComponentsInChildren<MessageDialog>().Single();
    }

    /// <summary>
    /// Every tween must give the same outcome. Input is blocked while the dialog shows, then the
    /// dialog sits at y 0 with full scale. After an answer it rests at the reference-resolution
    /// height with its backdrop off. The confirm reuses the same dialog with the two-button row.
    /// The answers string records the callbacks in order: "ok1" then "cancel2".
    /// </summary>
    [Theory]
    [InlineData(DialogShowType.None)]
    [InlineData(DialogShowType.MoveTopDown)]
    [InlineData(DialogShowType.Scale)]
    public void MessageAndConfirmDialogsCallBackOkOrCancel(DialogShowType tween) {
        Host.Run(0.1f);
        var ui = UiControl.Inst;
        var dialog = ShownMessage();
        dialog.tween = tween;
        var backdrop = ui.messageDialogParent.GetComponent<UnityEngine.UI.Image>();
        var answers = "";
        ui.ShowMessage("hello", () => answers += "ok1");
        Assert.False(ui.eventSystem.enabled);
        Host.Run(0.6f);
        Assert.True(ui.eventSystem.enabled && backdrop.enabled);
        Assert.Equal(0f, dialog.transform.localPosition.y);
        Assert.Equal(Vector3.one, dialog.content.transform.localScale);
        Assert.Equal("hello", dialog.message.text);
        Assert.True(dialog.buttonOk.activeSelf && !dialog.buttonOkCancel.activeSelf);
        PlayScene.ClickDialog("Ok");
        Host.Run(0.6f);
        Assert.Equal("ok1", answers);
        Assert.Equal(ui.canvasScaler.referenceResolution.y, dialog.transform.localPosition.y);
        Assert.False(backdrop.enabled);

        ui.ShowConfirm("sure?", () => answers += "ok2", () => answers += "cancel2");
        Host.Run(0.6f);
        Assert.Same(dialog, ShownMessage());
        Assert.True(!dialog.buttonOk.activeSelf && dialog.buttonOkCancel.activeSelf);
        PlayScene.ClickDialog("Cancel");
        Host.Run(0.6f);
        Assert.Equal("ok1cancel2", answers);
    }

    /// <summary>
    /// Two show calls for the same layer must produce one instance. After hiding, the Unity object
    /// is destroyed within a frame and lookup returns null.
    /// </summary>
    [Fact]
    public void ALayerIsShownOnceFoundAndHidden() {
        var prefab = Host.Prefab("TestLayer");
        prefab.AddComponent<TestLayer>();
        Host.AddResource("Layer/TestLayer", prefab);
        var ui = UiControl.Inst;
        ui.ShowLayer<TestLayer>();
        ui.ShowLayer<TestLayer>();
        Host.Run(0.1f);
        var layer = ui.GetLayer<TestLayer>();
        Assert.NotNull(layer);
        Assert.Same(layer, ui.layerParent.GetComponentsInChildren<TestLayer>().Single());
        ui.HideLayer<TestLayer>();
        Host.Frame();
        Assert.True(layer == null);
        Assert.Null(ui.GetLayer<TestLayer>());

        // Hidden while still loading: dropped when the load ends, or the newer show kept.
        ui.ShowLayer<TestLayer>();
        ui.HideLayer<TestLayer>();
        Host.Run(0.1f);
        Assert.Empty(ui.layerParent.GetComponentsInChildren<TestLayer>());
        ui.ShowLayer<TestLayer>();
        ui.HideLayer<TestLayer>();
        ui.ShowLayer<TestLayer>();
        Host.Run(0.1f);
        Assert.Same(ui.GetLayer<TestLayer>(), ui.layerParent.GetComponentsInChildren<TestLayer>().Single());
        // After the overlapping shows and hides, the event system must be enabled again.
        Assert.True(ui.eventSystem.enabled);
    }

    /// <summary>
    /// GetPage matches on the exact type. Once the play page is up, GetPage&lt;TestPage&gt; is
    /// still null. The black fade is off by then, and the white flash ends within 0.2 s.
    /// </summary>
    [Fact]
    public void PagesSwitchBehindFadesAndGetPageChecksTheType() {
        var ui = UiControl.Inst;
        Assert.Null(ui.GetPage<PlayPage>());
        StartRun();
        Assert.NotNull(ui.GetPage<PlayPage>());
        Assert.Null(ui.GetPage<TestPage>());
        Assert.False(ui.black.enabled);

        ui.Flash();
        Assert.True(ui.white.enabled);
        Host.Run(0.2f);
        Assert.False(ui.white.enabled);
    }

    /// <summary>
    /// Repeated pointer-down and pointer-up calls must count as one press. The button shrinks to
    /// 0.85 while held. The click fires only after the 0.2 s release, with one click sound, once
    /// the scale is back to 1.
    /// </summary>
    [Fact]
    public void ACustomButtonShrinksWhilePressedThenClicksWithASound() {
        var button = new GameObject("Button").AddComponent<CustomButton>();
        button.onClick = new UnityEngine.UI.Button.ButtonClickedEvent();
        var clicks = 0;
        button.onClick.AddListener(() => clicks++);
        Assert.NotNull(SoundControl.Inst);
        var data = new PointerEventData(UiControl.Inst.eventSystem);
        button.OnPointerDown(data);
        button.OnPointerDown(data);
        Host.Run(0.2f);
        Assert.Equal(0.85f * Vector3.one, button.transform.localScale);
        button.OnPointerUp(data);
        button.OnPointerUp(data);
        Assert.Equal(0, clicks);
        Host.Run(0.2f);
        Assert.Equal(1, clicks);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Equal(1, Count("[audio] click"));
    }
}

public class TestPage : Page {
}
