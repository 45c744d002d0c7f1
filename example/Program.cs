// The host's part that Unity's editor and scene files play: it builds each scene from code, fills
// the scripts' fields as the inspector would, and plays typed keys a line at a time.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const int groundLayer = 8;
    /// <summary>
    /// The only words Run accepts as held keys. One other word anywhere in a line rejects the whole
    /// line, and no frame is played.
    /// </summary>
    static readonly string[] keys = { "RightArrow", "LeftArrow", "Jump", "Crouch", "Escape", "y" };
    /// <summary>
    /// The behaviour whose public parameterless methods "click" calls. Each scene build replaces
    /// it: Menu, the level's LevelMenu, or MenuVictoria.
    /// </summary>
    static MonoBehaviour buttons;
    static Transform player, camera;
    static Slider slider;

    public static void Main(string[] args)
    {
        // Enumerable.Contains on the argument array, so only an argument that is exactly
        // "Movimiento" picks the Movimiento controller.
        Setup(args.Contains("Movimiento"));
        Engine.Open("Menu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Registers the scenes; with movimiento the player moves with Movimiento and CharacterController2D.</summary>
    public static void Setup(bool movimiento)
    {
        Register("Menu", BuildMenu);
        foreach (var level in new[] { "Level1", "Level2", "Level3" }) Register(level, () => BuildLevel(movimiento));
        // The victory scene holds only this behaviour and no player, so Run prints just the time
        // and the scene name there.
        Register("Victory", () => buttons = new GameObject("menuVictoria").AddComponent<MenuVictoria>());
    }

    /// <summary>
    /// Wraps each builder so that the player and camera references are cleared first. Otherwise a
    /// menu or victory scene loaded after a level would still print the old level's positions.
    /// </summary>
    static void Register(string scene, Action build) => SceneManager.Register(scene, () =>
    {
        player = camera = null;
        build();
    });

    /// <summary>`click HANDLER` presses a button; `KEY... [N]` holds the keys for N frames; then the state is printed.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            // Type.GetMethod with only a name finds public methods only, so a private handler
            // counts as no button.
            var handler = buttons.GetType().GetMethod(words[1]);
            if (handler == null)
            {
                Console.WriteLine("no button " + words[1]);
                return;
            }
            handler.Invoke(buttons, null);
        }
        else
        {
            // A trailing number is a frame count. "RightArrow Jump 3" holds both keys for 3
            // frames, and "40" alone holds nothing for 40 frames. An empty line holds nothing for
            // one frame. A count of 0 or less plays no frame but still prints the state.
            bool counted = words.Length > 0 && int.TryParse(words[^1], out _);
            var held = counted ? words[..^1] : words;
            var unknown = held.FirstOrDefault(word => !keys.Contains(word));
            if (unknown != null)
            {
                Console.WriteLine("unknown word " + unknown);
                return;
            }
            // The count is parsed again from the last word; it stops early once a handler or key
            // has made the game quit.
            for (int frames = counted ? int.Parse(words[^1]) : 1; frames > 0 && !Engine.quit; frames--) Engine.Frame(held);
        }
        var state = $"[{Time.time:0.00}] {SceneManager.GetActiveScene().name}";
        // camera and slider are set only by BuildLevel, together with player, so this test is
        // enough to guard all three.
        if (player != null) state += $" player={Show(player.position)} camera={Show(camera.position)} timer={slider.value:0.00}";
        Console.WriteLine(state);
    }

    static string Show(Vector3 at) => $"({at.x:0.00}, {at.y:0.00})";

    static void BuildMenu()
    {
        var menu = new GameObject("menu").AddComponent<Menu>();
        // Each public GameObject field of Menu gets a hidden panel named after the field, so
        // printed lines such as "shows comicImage1" carry the field's name.
        foreach (var field in typeof(Menu).GetFields().Where(f => f.FieldType == typeof(GameObject))) field.SetValue(menu, Panel(field.Name));
        buttons = menu;
    }

    /// <summary>
    /// The ground runs from x -5 to 45. The player starts at 0, the notebook lies at 6, a low ceiling
    /// spans 10 to 16, the nurse patrols between 22 and 28 and the door stands at 34.
    /// </summary>
    static void BuildLevel(bool movimiento)
    {
        // Centre x 20 and width 50 give -5 to 45, and centre y -0.5 and height 1 put its top at y
        // 0. Layer 8 matches the mask 1 << 8 = 256 given to the ground checks below.
        Box(Thing("ground", 20, -0.5f, "Scenario"), 50, 1, 0).gameObject.layer = groundLayer;
        // Width 6 around x 13 spans 10 to 16. Base y 1.5 plus offset 1.75 puts the box's centre at
        // 3.25, so it covers 1.5 to 5. A standing player, 0 to 2, reaches into it, and a crouching
        // one, 0 to 1, fits under it.
        Box(Thing("ceiling", 13, 1.5f, "Scenario"), 6, 3.5f, 1.75f).gameObject.layer = groundLayer;
        GameObject panelLibreta = Panel("panelLibreta"), panelNoLibreta = Panel("panelNoLibreta"), panelGameOver = Panel("panelGameOver");

        var me = Thing("player", 0, 0, "Player");
        var body = me.AddComponent<Rigidbody2D>();
        var animator = me.AddComponent<Animator>();
        // The lower box spans y 0 to 1 and the upper one 1 to 2. The upper one is handed to the
        // controllers to disable while crouching.
        Box(me, 1, 1, 0.5f);
        var upper = Box(me, 1, 1, 1.5f);
        // The sound script's clip fields get clips named after the fields, so playing one prints
        // "plays" with the field name, as in "plays aterrizar".
        var sound = Clips(me.AddComponent<personajeSonido>());
        sound.audioPersonaje = me.AddComponent<AudioSource>();
        if (movimiento)
        {
            var controller = me.AddComponent<CharacterController2D>();
            // 1 << 8 gives a mask of 256, which selects only the ground and ceiling layer.
            Serialize(controller, "m_WhatIsGround", (LayerMask)(1 << groundLayer));
            // The ground check sits 0.1 above the feet, and the ceiling check at y 2, the top of
            // the upper box.
            Serialize(controller, "m_GroundCheck", Thing("GroundCheck", 0, 0.1f, parent: me).transform);
            Serialize(controller, "m_CeilingCheck", Thing("CeilingCheck", 0, 2, parent: me).transform);
            Serialize(controller, "m_CrouchDisableCollider", upper);
            var movement = me.AddComponent<Movimiento>();
            movement.controller = controller;
            movement.animator = controller.animator = animator;
            // The events are created and wired here, so that landing and crouch changes raised by
            // the controller reach Movimiento's handlers.
            controller.OnLandEvent = new UnityEvent();
            controller.OnLandEvent.AddListener(movement.OnLanding);
            controller.OnCrouchEvent = new CharacterController2D.BoolEvent();
            controller.OnCrouchEvent.AddListener(movement.OnCrouching);
        }
        else
        {
            var move = me.AddComponent<MovePlayer>();
            move.jumpForce = 400;
            // Walking and current speed both start at 5; the tests expect speedForce to drop to 2
            // while crouched and to return to 5 afterwards.
            move.speedForce = move.walkforce = 5;
            move.crouchForce = 2;
            move.animator = animator;
            move.colliderToDisable = upper;
            // Thin trigger boxes at the feet and at the head, 0.8 wide and 0.2 high, tell the
            // movement script about the ground and the ceiling through trigger messages.
            Box(Thing("LandCheck", 0, 0, parent: me), 0.8f, 0.2f, 0, true).gameObject.AddComponent<LandCheck>().player = me;
            Box(Thing("CielingCheck", 0, 2, parent: me), 0.8f, 0.2f, 0, true).gameObject.AddComponent<CielingCheck>().player = me;
        }

        // The notebook is a trigger 0.6 wide at x 6, with its offset raising it to cover y 0.3 to
        // 0.9.
        Box(Thing("libreta", 6, 0, "Libreta"), 0.6f, 0.6f, 0.6f, true);
        var closed = Thing("puertacerrada", 34, 0, "PuertaCerrada");
        Box(closed, 1, 0.6f, 0.6f, true);
        var open = Panel("puertaabierta");
        var door = Clips(closed.AddComponent<puertaAbierta>());
        door.audioA = closed.AddComponent<AudioSource>();
        door.player = me;
        door.puertaabierta = open;
        door.puertacerrada = closed;
        var action = me.AddComponent<CharacterAction>();
        action.panelLibreta = panelLibreta;
        action.panelNoLibreta = panelNoLibreta;
        action.puertacerrada = closed;
        action.puertaabierta = open;

        // The nurse has a body and two boxes of equal size. The solid one, covering 0 to 1.5, lets
        // it stand on the ground, and the trigger one reports contact with the player.
        var nurse = Thing("enfermera", 25, 0);
        nurse.AddComponent<Rigidbody2D>();
        Box(nurse, 1, 1.5f, 0.75f);
        Box(nurse, 1, 1.5f, 0.75f, true);
        var patrol = nurse.AddComponent<enfermera>();
        patrol.moveSpeed = 2;
        // The waypoints are objects of their own, not children of the nurse, so they stay at 22
        // and 28 while it moves.
        patrol.leftWayPoint = Thing("leftWayPoint", 22, 0).transform;
        patrol.rightWayPoint = Thing("rightWayPoint", 28, 0).transform;
        patrol.panelGameOver = panelGameOver;

        var control = Thing("controller", 0, 0);
        var game = control.AddComponent<GameManager>();
        game.player = me;
        game.panelGameOver = panelGameOver;
        game.slider = slider = Thing("slider", 0, 0).AddComponent<Slider>();
        // A 30 s timer that starts full.
        game.timerMax = game.timeRemaining = 30;
        var pause = control.AddComponent<LevelMenu>();
        pause.panel = Panel("panel");
        pause.controller = control;
        // During a level, "click" goes to the pause menu, as with "click OnContinue".
        buttons = pause;

        var view = Thing("camera", 0, 3);
        // localPosition is a field of Transform, so its z can be set in place. The camera starts
        // at height 3 and depth -10.
        view.transform.localPosition.z = -10;
        // player is set last, so Run prints positions only once the whole level has been built.
        view.AddComponent<CameraControl>().playerPos = player = me.transform;
        camera = view.transform;
    }

    static GameObject Thing(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        var thing = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the top level; for a child, x and y below are
        // relative to the parent.
        thing.transform.parent = parent?.transform;
        thing.transform.localPosition = new Vector3(x, y, 0);
        return thing;
    }

    /// <summary>A blank placeholder for a panel or picture, hidden at first.</summary>
    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        // The build runs with Engine.building set, so hiding these prints no "hides" line.
        panel.SetActive(false);
        return panel;
    }

    static Collider2D Box(GameObject thing, float width, float height, float above, bool trigger = false)
    {
        var box = thing.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, above);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Fills each clip field with a clip named after it, with no sound.</summary>
    static T Clips<T>(T script)
    {
        // Only public AudioClip fields are found. Each gets a fresh clip whose name is the field's
        // name.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip))) field.SetValue(script, new AudioClip { name = field.Name });
        return script;
    }

    /// <summary>Sets a private serialized field, as Unity's serializer does.</summary>
    static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
