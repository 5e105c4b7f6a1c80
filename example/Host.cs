// The engine's part: builds the three scenes from the project's classes, with blank placeholder art and
// sounds, runs the frames (1/60 s each) for each command, and says what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // What the screen shows of the scene loaded.
    public static PlayerStats player;
    public static Slider hpBar, trailBar;
    public static TMP_Text keysText;
    public static GameObject mainPanel, door, heldHat, pauseMenu, postProcessing;
    public static Health dummy;
    public static readonly Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
    /// <summary>
    /// Maps a button name to the panel that must be active in the hierarchy for `click NAME` to
    /// work, and to the action it runs; a later Button call with the same name replaces the earlier
    /// one.
    /// </summary>
    private static readonly Dictionary<string, (GameObject panel, Action onClick)> buttons = new Dictionary<string, (GameObject, Action)>();

    // Loads scene 0 and runs its first frame.
    public static void Start()
    {
        // Engine.Frame builds a pending scene by calling SceneManager.builder, so the builder has
        // to be set before the first load.
        SceneManager.builder = Build;
        SceneManager.LoadScene(0);
        // If the load is pending, the first frame builds the scene at its end, and the second
        // frame gives the new objects their Awake and Start.
        Engine.Frame();
        Engine.Frame();
    }

    // `KEY... [N]`, `mouse X Y` or `click NAME`; answers with the status line.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A last word that is a positive integer is a frame count: "D 30" gives 30, while "D", "D
        // 0" and "D -2" give 0; the mouse branch ignores this count.
        int frames = words.Length > 0 && int.TryParse(words[^1], out int n) && n > 0 ? n : 0;
        // Words other than the count are parsed as KeyCode names in any case; Enum.TryParse also
        // accepts numbers such as "3", so words that do not start with a letter are turned into
        // None; "space d 10" gives [Space, D] and 10 frames.
        List<KeyCode> keys = words.SkipLast(frames > 0 ? 1 : 0).Select(w => Enum.TryParse(w, true, out KeyCode k) && char.IsLetter(w[0]) ? k : KeyCode.None).ToList();
        // This is checked before the key branch, so the None keys made from "mouse" and its
        // numbers do no harm.
        if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Input.mousePosition = new Vector3(x, y);
            Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "click" && buttons.TryGetValue(words[1], out var button) && button.panel.activeInHierarchy)
        {
            // The action runs between frames; the two frames after it let a scene load it asks for
            // be built and then started, as in Start.
            button.onClick();
            Engine.Frame();
            Engine.Frame();
        }
        else if (words.Length > 0 && !keys.Contains(KeyCode.None))
        {
            // The keys are held for max(frames, 1) frames, so GetKeyDown is true only in the first
            // of them, because Frame copies held into last at its end.
            keys.ForEach(k => Input.held.Add(k));
            for (int i = 0; i < Math.Max(frames, 1); i++)
            {
                Engine.Frame();
            }
            // Releasing the keys and running one more frame gives the scripts their GetKeyUp.
            Input.held.Clear();
            Engine.Frame();
        }
        else
        {
            return $"not understood: {line}";
        }
        return Status();
    }

    public static string Status()
    {
        // Reads the object's own active flag, not activeInHierarchy, so a child can show as shown
        // while its parent is hidden.
        static string Shown(GameObject g) => g.activeSelf ? "shown" : "hidden";
        if (SceneManager.current == 0)
        {
            return $"scene 0, menu: {(mainPanel.activeSelf ? "main panel" : "settings")}, " + string.Join(", ", toggles.Select(t => $"{t.Key} {(t.Value.isOn ? "on" : "off")}"))
                + $", music volume {AudioManager.instance.musicVolume}, sfx volume {AudioManager.instance.sfxVolume}";
        }
        if (SceneManager.current == 1)
        {
            // The player test uses Object's bool conversion, which is false once the object has
            // been destroyed, so a removed player prints "gone" instead of failing.
            return $"scene 1: player {(player ? $"at {player.transform.position} hp {player.hp}" : "gone")}, health bar {hpBar.value:0.##} trailing {trailBar.value:0.##}, "
                + $"keys {keysText.text}, door {Shown(door)}, held hat {Shown(heldHat)}, dummy hp {dummy.hp}, pause menu {Shown(pauseMenu)}, post-processing {Shown(postProcessing)}";
        }
        return "scene 2: the end (Space or click OK)";
    }

    /// <summary>
    /// Engine.Frame calls this after it has removed the old scene's root objects; clearing buttons
    /// first means only the new scene's buttons can be clicked.
    /// </summary>
    public static void Build(int scene)
    {
        buttons.Clear();
        if (scene == 0)
        {
            Menu();
        }
        else if (scene == 1)
        {
            Level();
        }
        else
        {
            // Every scene number other than 0 and 1 builds this end screen, with a single OK
            // button.
            GameObject end = Make("The End");
            Button(end, "OK", end.AddComponent<ReturnToMainMenu>().OK);
        }
    }

    /// <summary>
    /// Set fills fields by their names as strings and throws MissingFieldException if a name
    /// matches no field, so these strings have to follow the fields of the scripts.
    /// </summary>
    private static void Menu()
    {
        GameObject audio = Make("Audio Manager");
        AudioSource music = Make("Music", audio.transform).AddComponent<AudioSource>();
        music.clip = new AudioClip("theme");
        audio.AddComponent<AudioManager>().Set("musicSource", music).Set("sfxSource", Make("SFX", audio.transform).AddComponent<AudioSource>());
        // The click sound is the only entry in list 0, so each menu button plays it with
        // PlaySfx(0).
        AudioPlayer clicks = Make("Clicks").AddComponent<AudioPlayer>().Set("sfxs", new List<SoundList> { new SoundList { sounds = { Sound("click") } } });

        MainMenu menu = Make("Menu").AddComponent<MainMenu>();
        mainPanel = Make("Main Panel", menu.transform);
        GameObject settings = Make("Settings Panel", menu.transform);
        // The settings panel starts hidden, so Status reports "main panel", and Back and the
        // toggle buttons are refused until Settings is clicked.
        settings.SetActive(false);
        menu.Set("mainMenu", mainPanel).Set("setting", settings);
        Button(mainPanel, "Play", () => { clicks.PlaySfx(0); menu.Play(); });
        Action swap = () => { clicks.PlaySfx(0); menu.ToggleSetting(); };
        Button(mainPanel, "Settings", swap);
        Button(settings, "Back", swap);
        // Each entry gives the toggle's object name, which is also its button name and its key in
        // toggles, then the MainMenu field it fills and the handler that listens to it.
        var wiring = new (string, string, Action<bool>)[] { ("Music", "musicToggle", menu.ToggleMusic), ("SFX", "sfxToggle", menu.ToggleSFX),
            ("Fullscreen", "fullscreenToggle", menu.ToggleFullscreen), ("PostProcessing", "postProcessingToggle", menu.TogglePostProcessing) };
        foreach ((string name, string field, Action<bool> handler) in wiring)
        {
            // toggles is never cleared, so building scene 0 again replaces these four entries by
            // name.
            Toggle toggle = toggles[name] = Make(name, settings.transform).AddComponent<Toggle>();
            toggle.onValueChanged.AddListener(handler);
            menu.Set(field, toggle);
            // A click on a toggle's name plays the click sound and then flips isOn.
            Button(settings, name, () => { clicks.PlaySfx(0); toggle.isOn = !toggle.isOn; });
        }
    }

    private static void Level()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // Prefabs wait under an inactive holder; their copies run.
        GameObject prefabs = Make("Prefabs");
        // Children of an inactive holder are not active in the hierarchy, so Engine.Live leaves
        // them out and they get no Awake or Update; Instantiate gives each copy no parent, so the
        // copies run.
        prefabs.SetActive(false);
        GameObject popup = Make("Popup", prefabs.transform);
        popup.AddComponent<DestroyAfterTime>().Set("start", true).Set("time", 1f);
        GameObject sparkle = Effect("Sparkle", prefabs.transform), burst = Effect("Fire Burst", prefabs.transform);
        GameObject hat = Make("Hat", prefabs.transform);
        hat.AddComponent<ConicalHat>().Set("trail", hat.AddComponent<TrailRenderer>()).Set("popup", popup);
        hat.AddComponent<Rigidbody2D>();
        Box(hat, 0.5f, 0.5f);
        GameObject fireball = Make("Fireball", prefabs.transform);
        fireball.AddComponent<Fireball>().Set("speed", 4f).Set("fx", burst);
        fireball.AddComponent<Rigidbody2D>();
        Box(fireball, 0.5f, 0.5f);

        // Ground is centred at y = -0.5 and is 1 high, so its top is at y = 0; it is on layer 3,
        // the layer matched by the groundLayer mask 1 << 3 = 8 set below.
        Box(Make("Ground", null, 3, -0.5f), 30, 1).gameObject.layer = 3;
        Box(Make("Left Wall", null, -9.5f, 3), 1, 6);
        Box(Make("Right Wall", null, 16.5f, 3), 1, 6);

        // Placed at y = 0.5 with a box 1 high, the player's feet rest on y = 0, where the ground
        // check below sits at local y = -0.5.
        GameObject body = Make("Player", null, 0, 0.5f);
        body.tag = "Player";
        Rigidbody2D rb = body.AddComponent<Rigidbody2D>();
        Box(body, 0.8f, 1);
        GameObject sprite = Make("Sprite", body.transform);
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite("player");
        Animator animator = sprite.AddComponent<Animator>();
        // Slot 0 of fxes is left null and only slots 1 and 2 hold particle systems.
        ParticlePlayer fx = body.AddComponent<ParticlePlayer>().Set("fxes", new[] { null, Particles("Jump Dust", body.transform), Particles("Air Dust", body.transform) });
        PlayerMovement movement = body.AddComponent<PlayerMovement>().Set("speed", 5f).Set("jumpHeight", 7f).Set("extraJumpsValue", 1);
        movement.Set("groundCheck", Make("Ground Check", body.transform, 0, -0.5f).transform).Set("groundLayer", (LayerMask)(1 << 3))
            .Set("sprite", sprite.transform).Set("animator", animator).Set("fxPlayer", fx)
            .Set("jumpSfx", Sound("jump")).Set("hurtSfx", Sound("hurt")).Set("landSfx", Sound("land")).Set("deathSfx", new[] { Sound("death") });
        body.AddComponent<PlayerController>().Set("rb", rb).Set("movement", movement).Set("orientation", body.transform).Set("animator", animator);
        player = body.AddComponent<PlayerStats>();
        player.maxHp = 5;
        GameObject aim = Make("Aim", body.transform, 0, 0.375f);
        aim.AddComponent<RotateTowardMouse>();
        GameObject hands = Make("Hands", body.transform);
        heldHat = Make("Held Hat", hands.transform, 0, 0.375f);
        // The target and the launch point are children of Aim, so their positions follow Aim when
        // it is rotated toward the mouse.
        hands.AddComponent<HatLauncher>().Set("hat", hat).Set("sprite", heldHat.transform).Set("target", Make("Hat Target", aim.transform, 0.5f, 0.25f).transform)
            .Set("point", Make("Launch Point", aim.transform, 1, 0).transform).Set("orientation", body.transform).Set("anchor", aim.transform)
            .Set("sfx", new[] { Sound("throw", 0.9f, 1.1f) }).Set("upwardForce", 5f).Set("forwardForce", 12f);

        // The HUD comes after the player, so it shows the hp of the same frame.
        GameObject hud = Make("Health Bar");
        hpBar = Make("HP", hud.transform).AddComponent<Slider>();
        trailBar = Make("Trail", hud.transform).AddComponent<Slider>();
        player.Set("healthBar", hud.AddComponent<HealthBarGUI>().Set("hpSlider", hpBar).Set("placeholderSlider", trailBar));

        // Centred at y = 1.5 with a height of 3, the dummy spans y = 0 to 3 and so stands on the
        // ground.
        GameObject target = Make("Dummy", null, -7, 1.5f);
        Box(target, 1, 3);
        dummy = target.AddComponent<Health>();
        dummy.maxHp = 3;
        GameObject trap = Make("Fire Trap", null, -2, 6);
        trap.AddComponent<FireLauncher>().Set("start", 1f).Set("rate", 2f).Set("direction", new Vector2(0, -1)).Set("point", trap.transform).Set("fireball", fireball);

        GameObject gate = Make("Gate", null, 2, 3);
        // The bridge starts hidden as a child of the gate.
        Make("Bridge", gate.transform).SetActive(false);
        Particles("Gate Sparks", gate.transform);
        GameObject lever = Make("Switch", null, 2, 0.5f);
        // The switch is a trigger, so the player passes through it.
        Box(lever, 0.5f, 1, true);
        lever.AddComponent<SpriteRenderer>().sprite = new Sprite("switch off");
        lever.AddComponent<TriggerToActive>().Set("sprite", new Sprite("switch on")).Set("_object", gate).Set("fx", new[] { Sound("switch") }).Set("activeSfx", Sound("power"));

        door = Make("Door", null, 13, 1);
        // The door starts hidden; the LevelController below gets it together with maxKeys = 2, and
        // two keys are placed after that.
        door.SetActive(false);
        Box(door, 1, 2, true);
        Animator transition = Make("Transition").AddComponent<Animator>();
        // Animator is a Behaviour, so with enabled false the engine runs none of its Start,
        // FixedUpdate or Update.
        transition.enabled = false;
        door.AddComponent<Door>().Set("transition", transition).Set("sfx", Sound("door")).room = 2;
        keysText = Make("Keys Text").AddComponent<TMP_Text>();
        Make("Level").AddComponent<LevelController>().Set("door", door).Set("text", keysText).maxKeys = 2;
        foreach ((float x, float y) in new[] { (4f, 0.5f), (6f, 2.5f) })
        {
            GameObject key = Make("Key", null, x, y);
            Box(key, 0.5f, 0.5f, true);
            key.AddComponent<Key>().Set("fx", sparkle).Set("popup", popup).Set("sfx", new[] { Sound("key") });
        }

        GameObject exit = Make("Exit", null, 11, 0.5f);
        Particles("Exit Sparks", exit.transform);
        // Box returns the collider, so the teleporter's script is added through its gameObject; it
        // is given the exit at (11, 0.5) as its pos.
        Box(Make("Teleporter", null, 8.5f, 0.5f), 0.5f, 1, true).gameObject.AddComponent<TriggerToTeleport>().Set("pos", exit.transform).Set("sfx", Sound("teleport"));

        postProcessing = Make("Post Processing");
        pauseMenu = Make("Pause Menu");
        // The pause menu starts hidden, so its Play and MainMenu buttons can be clicked only once
        // it has been shown.
        pauseMenu.SetActive(false);
        InGameSetting setting = Make("In Game Setting").AddComponent<InGameSetting>().Set("pp", postProcessing).Set("pauseMenu", pauseMenu);
        Button(pauseMenu, "Play", setting.Play);
        Button(pauseMenu, "MainMenu", setting.MainMenu);
    }

    /// <summary>
    /// SetParent keeps the world position, and a new object is at the origin, so setting
    /// localPosition after parenting makes x and y relative to the parent, or world coordinates
    /// when the parent is null.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    private static Collider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        Collider2D box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    private static ParticleSystem Particles(string name, Transform parent) => Make(name, parent).AddComponent<ParticleSystem>();

    private static GameObject Effect(string name, Transform parent)
    {
        ParticleSystem effect = Particles(name, parent);
        effect.playOnAwake = true;
        effect.gameObject.AddComponent<DestroyAfterTime>().Set("start", true).Set("time", 1f);
        return effect.gameObject;
    }

    private static Sound Sound(string clip, float minPitch = 1, float maxPitch = 1) =>
        new Sound { clip = new AudioClip(clip), setting = new SoundSetting { minPitch = minPitch, maxPitch = maxPitch } };

    /// <summary>
    /// The button is only recorded in the table; Command runs its action when the panel is active.
    /// </summary>
    private static void Button(GameObject panel, string name, Action onClick) => buttons[name] = (panel, onClick);
}
