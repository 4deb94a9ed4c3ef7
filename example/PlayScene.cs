// The start's scene set-up, doing Unity's part on the engine stand-in: the persistent UI root,
// the prefabs (blank placeholder art), the "Play" scene's loader, touches and a line of state.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Hold time of a Steer drag. Host.Run(0.5) rounds 0.5 / 0.02 to 25 frames between the drag and the
/// release.
/// </summary>
public static class PlayScene {
    public const float SteerTime = 0.5f;

    /// <summary>
    /// Must run before Play is loaded. It registers clips and UI prefabs as resources, builds the
    /// UI root at once and makes the world prefabs. It then stores a builder that reuses those same
    /// prefab objects on every load of Play.
    /// </summary>
    public static void Setup() {
        // Stored under Sound/<name>, the path SoundControl builds in Load, so PlaySound("click")
        // finds the empty clip added here.
        foreach (var name in new[] { "coin", "gameover", "shoot", "click", "home" }) {
            Host.AddResource("Sound/" + name, new AudioClip { name = name });
        }
        // Resources.Load and LoadAsync look these paths up exactly, and any other path gives null.
        Host.AddResource("Page/PlayPage", PlayPagePrefab());
        Host.AddResource("Dialog/GameOverDialog", GameOverDialogPrefab());
        Host.AddResource("Dialog/MessageDialog", MessageDialogPrefab());
        // Host.LoadScene destroys every root object that is neither a prefab nor marked kept, so
        // this root outlives a scene load only if DontDestroyOnLoad reaches it.
        UiRoot();

        // A Host.Prefab root is never active in the hierarchy, so its components get no Awake or
        // OnEnable. Only Instantiate's copies, which lack the prefab flag, wake up.
        var road = Host.Prefab("Road");
        Mesh(road, "Tile");
        var enemy = Host.Prefab("Enemy");
        Mesh(enemy, "Body");
        // A solid box the same size as the car's in the Play builder; the coin and rocket boxes
        // below are triggers.
        Box(enemy, new Vector3(1.6f, 1.5f, 3.5f), false);
        enemy.AddComponent<Rigidbody>();
        var enemyControl = enemy.AddComponent<EnemyControl>();
        var coin = Host.Prefab("Coin");
        Box(coin, Vector3.one, true);
        var coinControl = coin.AddComponent<CoinControl>();
        // The three coin meshes hang under Spin, so coin and coinMeshes point into one tree, and
        // Instantiate remaps both to the copy's own objects.
        coinControl.coin = Child(coin, "Spin").transform;
        coinControl.coinMeshes = new[] {
            Mesh(coinControl.coin.gameObject, "Coin1"), Mesh(coinControl.coin.gameObject, "Coin2"), Mesh(coinControl.coin.gameObject, "Coin5")
        };
        var rocket = Host.Prefab("Rocket");
        Box(rocket, new Vector3(0.5f, 0.5f, 1.5f), true);
        var rocketControl = rocket.AddComponent<RocketControl>();
        rocketControl.rocket = Mesh(rocket, "Body").transform;

        // Runs after Host.LoadScene has destroyed the previous scene's roots, so each load builds
        // a fresh car, road, waves and controls.
        Host.AddScene("Play", () => {
            new GameObject("CurvedControl").AddComponent<CurvedControl>();

            var car = new GameObject("Car");
            var carControl = car.AddComponent<CarControl>();
            carControl.carTurn = car.AddComponent<CarTurn>();
            carControl.carTurn.rotateTransform = Mesh(car, "Body").transform;
            car.AddComponent<Rigidbody>();
            Box(car, new Vector3(1.6f, 1.5f, 3.5f), false);

            var roadControl = new GameObject("Road").AddComponent<RoadControl>();
            roadControl.patternLoop = roadControl.gameObject.AddComponent<PatternLoop>();
            roadControl.patternLoop.patternPrefab = road;
            // 12 tiles of 10 units make 120 units, the same as WaveControl's default spawnZ.
            roadControl.patternLoop.patternLength = 10f;
            roadControl.patternLoop.patternCount = 12;

            var waveControl = new GameObject("Waves").AddComponent<WaveControl>();
            // Only Awake has run so far. WaveControl's Start, which reads these prefabs, is sent
            // at the next Host.Frame.
            waveControl.enemyPrefab = enemyControl;
            waveControl.coinPrefab = coinControl;

            // Inactive until its prefab is set, as Unity sets fields before Awake.
            var play = new GameObject("PlayControl");
            play.SetActive(false);
            play.AddComponent<PlayControl>().rocketPrefab = rocketControl;
            // SetActive(true) runs Host.Sync, which sends PlayControl's Awake and OnEnable now,
            // with rocketPrefab already in place.
            play.SetActive(true);
        });
    }

    private static void UiRoot() {
        // Every part becomes a child of this root in the order made here; the four overlay images
        // start disabled.
        var root = new GameObject("UiRoot", typeof(RectTransform));
        var ui = root.AddComponent<UiControl>();
        ui.uiCamera = Child(root, "UiCamera").AddComponent<Camera>();
        ui.canvasScaler = root.AddComponent<CanvasScaler>();
        ui.eventSystem = Child(root, "EventSystem").AddComponent<EventSystem>();
        ui.pageParent = Child(root, "Pages").transform;
        ui.dialogParent = Overlay(root, "Dialogs").transform;
        ui.layerParent = Child(root, "Layers").transform;
        ui.messageDialogParent = Overlay(root, "MessageDialogs").transform;
        ui.black = Overlay(root, "Black");
        ui.white = Overlay(root, "White");
    }

    private static GameObject PlayPagePrefab() {
        var go = Host.Prefab("PlayPage");
        var page = go.AddComponent<PlayPage>();
        page.dragVector = Child(go, "DragVector").AddComponent<DragVector>();
        page.score = Child(go, "Score").AddComponent<Text>();
        page.speedUp = Child(go, "SpeedUp").AddComponent<Text>();
        page.rocketButton = Button(go, "RocketButton", page.ClickRocket);
        return go;
    }

    private static GameObject GameOverDialogPrefab() {
        var go = Host.Prefab("GameOverDialog");
        var dialog = go.AddComponent<GameOverDialog>();
        dialog.content = Child(go, "Content");
        dialog.score = Child(dialog.content, "Score").AddComponent<Text>();
        dialog.bestScore = Child(dialog.content, "BestScore").AddComponent<Text>();
        // These buttons are not stored; ClickDialog finds them by the names Ok and Cancel.
        Button(dialog.content, "Ok", dialog.ClickOk);
        Button(dialog.content, "Cancel", dialog.ClickCancel);
        return go;
    }

    private static GameObject MessageDialogPrefab() {
        var go = Host.Prefab("MessageDialog");
        var dialog = go.AddComponent<MessageDialog>();
        dialog.content = Child(go, "Content");
        dialog.message = Child(dialog.content, "Message").AddComponent<Text>();
        dialog.buttonOk = Child(dialog.content, "ButtonOk");
        // Both groups hold a button named Ok, and ClickDialog presses every one it finds.
        // GetComponentsInChildren skips objects switched off with SetActive(false), so only a
        // group left on gets pressed.
        Button(dialog.buttonOk, "Ok", dialog.ClickOk);
        dialog.buttonOkCancel = Child(dialog.content, "ButtonOkCancel");
        Button(dialog.buttonOkCancel, "Ok", dialog.ClickOk);
        Button(dialog.buttonOkCancel, "Cancel", dialog.ClickCancel);
        return go;
    }

    /// <summary>
    /// Each helper object gets a RectTransform and keeps local position zero and scale one, since
    /// worldPositionStays is false.
    /// </summary>
    private static GameObject Child(GameObject parent, string name) {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static Image Overlay(GameObject parent, string name) {
        var image = Child(parent, name).AddComponent<Image>();
        image.enabled = false;
        return image;
    }

    private static GameObject Button(GameObject parent, string name, UnityAction click) {
        var button = Child(parent, name).AddComponent<CustomButton>();
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    /// <summary>
    /// Each renderer gets its own new Material and is returned so callers can take its transform.
    /// </summary>
    private static MeshRenderer Mesh(GameObject parent, string name) {
        var renderer = Child(parent, name).AddComponent<MeshRenderer>();
        renderer.sharedMaterials = new[] { new Material() };
        return renderer;
    }

    private static void Box(GameObject go, Vector3 size, bool trigger) {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    // ==================================================
    // TOUCHES
    // ==================================================

    /// <summary>
    /// A drag across PlayPage's DragVector by dx screen widths, held for SteerTime, then released.
    /// </summary>
    public static void Steer(float dx) {
        var page = UiControl.Inst.GetPage<PlayPage>();
        // Does nothing while UiControl has no PlayPage.
        if (page == null) return;
        var target = page.dragVector;
        // Starts at the centre (540, 960). A dx of -0.5 moves it by -540 px to x 0, and a dx of
        // 0.5 moves it to x 1080.
        var data = Pointer();
        // Each event goes out only while Reaches holds, checked again after the 25-frame wait,
        // which may have changed it.
        if (Reaches(target)) target.OnPointerDown(data);
        data.position += new Vector2(dx * Screen.width, 0);
        if (Reaches(target)) target.OnDrag(data);
        Host.Run(SteerTime);
        // The release carries the moved position.
        if (Reaches(target)) target.OnPointerUp(data);
    }

    public static void Fire() {
        var page = UiControl.Inst.GetPage<PlayPage>();
        if (page != null) Click(page.rocketButton);
    }

    /// <summary>
    /// Presses and releases the button of that name on the dialog now on screen.
    /// </summary>
    public static void ClickDialog(string name) {
        foreach (var dialog in UiControl.Inst.GetComponentsInChildren<Dialog>()) {
            // Only a dialog whose local y is exactly 0 counts as on screen.
            if (dialog.transform.localPosition.y != 0) continue;
            foreach (var button in dialog.GetComponentsInChildren<CustomButton>()) {
                if (button.name == name) Click(button.gameObject);
            }
        }
    }

    /// <summary>
    /// target must carry a CustomButton. The press is held for 0.1 s (5 frames), then 0.2 s (10
    /// frames) run after the release before the call returns.
    /// </summary>
    public static void Click(GameObject target) {
        var button = target.GetComponent<CustomButton>();
        var data = Pointer();
        if (Reaches(button)) button.OnPointerDown(data);
        Host.Run(0.1f);
        if (Reaches(button)) button.OnPointerUp(data);
        Host.Run(0.2f);
    }

    private static PointerEventData Pointer() {
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // The press position and the current position both sit at the centre, so a press with no
        // drag has no movement.
        return new PointerEventData(UiControl.Inst.eventSystem) { position = center, pressPosition = center };
    }

    private static bool Reaches(Component target) {
        // A touch counts only while the event system is enabled and the target and all its parents
        // are active.
        return UiControl.Inst.eventSystem.enabled && target.gameObject.activeInHierarchy;
    }

    public static string State() {
        var play = PlayControl.Inst;
        // With no PlayControl, only the clock is shown. After 50 frames this reads t=1.00 home,
        // since Time.time is frames times 0.02.
        if (play == null) return string.Format("t={0:F2} home", Time.time);
        var car = CarControl.Inst;
        return string.Format("t={0:F2} state={1} speed={2:F1} x={3:F2} score={4} rockets={5}",
            Time.time, play.playState, car.Speed, car.transform.position.x, play.Score, play.RocketCount);
    }
}
