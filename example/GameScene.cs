using System;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene, wiring fields as the inspector would, then runs frames from
/// typed lines and tells what the screen shows.
/// </summary>
public class GameScene
{
    public const int AttractableLayer = 8;

    public Camera Camera;
    public CinemachineFramingTransposer Framing;
    public CinemachineBasicMultiChannelPerlin Perlin;
    public PlayerController Player;
    public EnemyController[] Enemies;
    public ViewBase[] Views;
    public HUDView Hud;
    public TMP_Text HudTime;
    public TMP_Text DebugTimerText;
    public Slider DebugTimerBar;

    /// <summary>
    /// Destroys whatever the engine holds and builds the scene afresh.
    /// </summary>
    public static GameScene Build()
    {
        Engine.Reset();
        GameScene scene = new GameScene();

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));
        scene.Camera = camera.AddComponent<Camera>();
        scene.Framing = camera.AddComponent<CinemachineFramingTransposer>();
        scene.Perlin = camera.AddComponent<CinemachineBasicMultiChannelPerlin>();
        SetField(camera.AddComponent<CameraManager>(), "virtualCamera", camera.AddComponent<CinemachineVirtualCamera>());

        GameObject player = new GameObject("Player");
        player.AddComponent<CharacterController>();
        GameObject anchor = Child("Rotation Anchor", player, Vector3.zero);
        BoxCollider attackBox = Child("Attack Box", anchor, new Vector3(1.5f, 0, 0)).AddComponent<BoxCollider>();
        attackBox.size = new Vector3(2, 2, 2);
        attackBox.isTrigger = true;
        Child("Sprite", player, Vector3.zero).AddComponent<SpriteRenderer>();
        scene.Player = player.AddComponent<PlayerController>();
        scene.Player.animator = player.AddComponent<Animator>();
        scene.Player.attackVFX = Child("Attack VFX", anchor, Vector3.zero);
        scene.Player.vacummingVFX = Child("Vacuum VFX", anchor, Vector3.zero);
        scene.Player.attackVFX.SetActive(false);
        scene.Player.vacummingVFX.SetActive(false);
        scene.Player.moveSpeed = 5;
        scene.Player.mainCamera = scene.Camera;
        scene.Player.rotationAnchor = anchor.transform;
        scene.Player.attackCollider = attackBox;
        scene.Player.attackThreshold = 0.1f;
        SetField(scene.Player, "attractableLayer", (LayerMask)(1 << AttractableLayer));
        player.AddComponent<BillboardController>();

        scene.Enemies = new[]
        {
            Enemy("Enemy 1", 1, new Vector3(2, 0, -1), new Vector3(2, 0, 1)),
            Enemy("Enemy 2", 2, new Vector3(-6, 0, 6), new Vector3(6, 0, 6), new Vector3(6, 0, 3)),
        };

        GameObject family = new GameObject("Family") { tag = "HappinessSink" };
        family.transform.position = new Vector3(0, 0, -6);
        BoxCollider sink = family.AddComponent<BoxCollider>();
        sink.size = new Vector3(3, 2, 2);
        sink.isTrigger = true;

        GameObject hud = new GameObject("HUD");
        scene.Hud = hud.AddComponent<HUDView>();
        scene.Hud.laughText = Child("Laughter", hud, Vector3.zero).AddComponent<TMP_Text>();
        scene.Hud.sadnessText = Child("Sadness", hud, Vector3.zero).AddComponent<TMP_Text>();
        scene.Hud.familyMemberText = Child("Family Member", hud, Vector3.zero).AddComponent<TMP_Text>();
        scene.Hud.familyNeedsText = Child("Family Needs", hud, Vector3.zero).AddComponent<TMP_Text>();
        scene.HudTime = TextTimer("Time", hud, out TextTimerController roundTimer);
        scene.Hud.timerController = roundTimer;

        GameManager manager = new GameObject("Game Manager").AddComponent<GameManager>();
        manager.mainMenu = new GameObject("Main Menu").AddComponent<MainMenuView>();
        manager.tutorial = new GameObject("Tutorial").AddComponent<TutorialView>();
        manager.gameOver = new GameObject("Game Over").AddComponent<GameOverView>();
        manager.credits = new GameObject("Credits").AddComponent<CreditsView>();
        manager.hud = scene.Hud;
        manager.playerController = scene.Player;
        manager.gameplayState = new GameObject("Gameplay").AddComponent<GameplayState>();
        manager.gameplayState.hud = scene.Hud;
        manager.gameplayState.enemies = scene.Enemies;
        manager.gameplayState.familyMembersNeeds = new[] { 10, 10 };
        scene.Views = new ViewBase[] { manager.mainMenu, manager.tutorial, scene.Hud, manager.gameOver, manager.credits };
        foreach (ViewBase view in scene.Views)
        {
            view.HideView();
        }

        GameObject timers = new GameObject("Timer Manager");
        scene.DebugTimerText = TextTimer("Debug Text Timer", timers, out TextTimerController debugTimer);
        GameObject bar = Child("Debug Progress Bar", timers, Vector3.zero);
        scene.DebugTimerBar = bar.AddComponent<Slider>();
        bar.AddComponent<ProgressBarTimerView>();
        TimerManager timerManager = timers.AddComponent<TimerManager>();
        SetField(timerManager, "textTimer", debugTimer);
        SetField(timerManager, "progressTimer", bar.AddComponent<ProgressBarTimerController>());
        return scene;
    }

    /// <summary>
    /// Runs the frames of a line `[frames] [KeyCode names held]`, e.g. `30 RightArrow`.
    /// </summary>
    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        KeyCode[] held = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
        for (int frames = int.Parse(words.FirstOrDefault() ?? ""); frames > 0; frames--)
        {
            Engine.RunFrame(held);
        }
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public string Describe()
    {
        ViewBase shown = Views.FirstOrDefault(view => view.gameObject.activeSelf);
        string hud = shown == Hud
            ? $" | {Hud.laughText.text}, {Hud.sadnessText.text}, {Hud.familyMemberText.text}, {Hud.familyNeedsText.text}, time {HudTime.text}"
            : "";
        string enemies = string.Join(" | ", Enemies.Select(enemy =>
            $"{enemy.name} {enemy.transform.position}{(enemy.SuckingState() ? " stunned" : "")}"));
        return $"{(shown == null ? "no view" : shown.name)}{hud} | player {Player.transform.position} {Player.currentAction}"
            + $" | camera distance {Framing.m_CameraDistance:0.00}, shake {Perlin.m_AmplitudeGain:0.00} | {enemies}"
            + $" | debug timer {DebugTimerText.text}, bar {DebugTimerBar.value:0.00}";
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        return child;
    }

    private static EnemyController Enemy(string name, float speed, params Vector3[] waypoints)
    {
        GameObject enemy = new GameObject(name) { layer = AttractableLayer };
        enemy.transform.position = waypoints[0];
        SWS.splineMove movement = enemy.AddComponent<SWS.splineMove>();
        movement.waypoints = waypoints;
        movement.speed = speed;
        enemy.AddComponent<BoxCollider>();
        GameObject sprite = Child("Sprite", enemy, Vector3.zero);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<EnemyView>();
        EnemyController controller = enemy.AddComponent<EnemyController>();
        controller.animator = enemy.AddComponent<Animator>();
        controller.rotationAnchor = Child("Rotation Anchor", enemy, Vector3.zero).transform;
        enemy.AddComponent<BillboardController>();
        return controller;
    }

    private static TMP_Text TextTimer(string name, GameObject parent, out TextTimerController timer)
    {
        GameObject timerObject = Child(name, parent, Vector3.zero);
        TMP_Text text = timerObject.AddComponent<TMP_Text>();
        timerObject.AddComponent<TextTimerView>();
        timer = timerObject.AddComponent<TextTimerController>();
        return text;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the inspector does.
    /// </summary>
    private static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
