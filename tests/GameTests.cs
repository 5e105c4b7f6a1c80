/*
 * Drives the game end to end through Host and Engine, then reads back what changed. Each test
 * starts from a reset engine, empty PlayerPrefs and console output captured in a StringWriter. It
 * then feeds Host.Command lines such as clicks, key names with a count, mouse positions and bare
 * frame counts. Sounds and effects are checked by counting printed lines that start with a given
 * text. Scene, object and component state comes from GameObject.Find, FindObjectsOfType and the
 * Host fields.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, run through the example's scenes and commands.
public class GameTests
{
    /// <summary>
    /// Holds everything printed since the constructor, so Heard counts are cumulative over the
    /// whole test.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. PlayerPrefs are
    /// emptied before Host.Start, so Start sees a first run. Output is redirected first, so lines
    /// printed during Start are counted too.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        Host.Start();
    }

    /// <summary>
    /// Reads the live position on each use, so it needs a player, which only exists once a level is
    /// loaded.
    /// </summary>
    private static Vector3 At => Host.player.transform.position;
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// This is a prefix match: Heard("effect ") counts every effect line. A trailing carriage
    /// return on a line does not affect StartsWith.
    /// </summary>
    private int Heard(string line) => log.ToString().Split('\n').Count(l => l.StartsWith(line));

    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Command(line);
        }
    }

    /// <summary>
    /// The second Start keeps PlayerPrefs, because only the constructor deletes them. So the
    /// toggles now follow the values the clicks wrote, not the first-run ones.
    /// </summary>
    [Fact]
    public void MenuWritesThePrefsOnTheFirstRunTogglesWriteThemBackAndALaterStartFollowsThem()
    {
        Assert.All(new[] { "Music", "SFX", "Fullscreen", "PostProcessing" }, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
        Assert.Equal("False False True True", string.Join(" ", Host.toggles.Values.Select(t => t.isOn)));
        Run("click Settings", "click Music", "click Fullscreen");
        Assert.False(Host.mainPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Fullscreen"));
        Assert.False(Screen.fullScreen);
        Run("click Back");
        Assert.True(Host.mainPanel.activeSelf);
        Engine.Reset();
        Host.Start();
        Assert.Equal("True False False True", string.Join(" ", Host.toggles.Values.Select(t => t.isOn)));
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void PlayLoadsTheFirstLevel()
    {
        Run("click Play");
        Assert.Equal(1, SceneManager.current);
        Assert.True(Host.player != null);
    }

    /// <summary>
    /// The four clicks give four click sounds, and the same AudioManager outlives the level load
    /// with no second copy. The SFX pref is set directly, and one frame passes before the next
    /// PlaySFX shows volume 0.
    /// </summary>
    [Fact]
    public void OneAudioManagerPlaysAtThePrefsVolumes()
    {
        AudioManager manager = AudioManager.instance;
        Run("click Settings", "click Music", "click Back", "click Play");
        Assert.Equal(4, Heard("sound click"));
        Assert.Same(manager, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        Assert.Equal(0, Find<AudioSource>("Music").volume);
        var sound = new Sound { clip = new AudioClip("test"), setting = new SoundSetting { minPitch = 0.5f, maxPitch = 0.6f, volume = 0.5f } };
        manager.PlaySFX(sound);
        AudioSource sfx = Find<AudioSource>("SFX");
        Assert.InRange(sfx.pitch, 0.5f, 0.6f);
        Assert.Equal(0.5f, sfx.volume);
        PlayerPrefs.SetInt("SFX", 0);
        Run("1");
        manager.PlaySFX(sound);
        Assert.Equal(0, sfx.volume);
    }

    /// <summary>
    /// Running right then briefly left ends near x 2, to two decimal places, and mirrors the
    /// sprite. Three jump keys in a row give only two jump sounds. After 90 frames the player lands
    /// once.
    /// </summary>
    [Fact]
    public void PlayerRunsFacesItsWayAndJumpsTwiceAtMost()
    {
        Run("click Play", "D 30", "A 6");
        Assert.Equal(2, At.x, 2);
        Assert.Equal(-1, GameObject.Find("Sprite").transform.localScale.x);
        Animator animator = Find<Animator>("Sprite");
        Input.held.Add(KeyCode.D);
        Engine.Frame();
        Assert.True(animator.GetBool("isRunning"));
        Input.held.Clear();
        Run("W", "UpArrow", "Space");
        Assert.Equal(2, Heard("sound jump"));
        Assert.True(Find<ParticleSystem>("Air Dust").isPlaying);
        Assert.True(animator.GetBool("isAir"));
        Run("90");
        Assert.Equal(1, Heard("sound land"));
        Assert.False(animator.GetBool("isAir"));
    }

    /// <summary>
    /// With aim.right pointing to -x and its up still upward, the aim has turned about the y axis.
    /// A turn about z would leave up pointing down. After 40 frames the dummy drops from 3 to 2 hp,
    /// and walking left catches the hat.
    /// </summary>
    [Fact]
    public void HatFliesAtTheMouseHurtsTheDummyAndIsCaught()
    {
        Run("click Play", "mouse -10 0");
        Transform aim = GameObject.Find("Aim").transform;
        Assert.Equal(-1, aim.right.x, 1);
        Assert.True((aim.rotation * Vector3.up).y > 0);
        Input.held.Add(KeyCode.J);
        Engine.Frame();
        Assert.True(Host.heldHat.transform.position.x < 0);
        Input.held.Clear();
        Run("Mouse0");
        ConicalHat hat = Assert.Single(Object.FindObjectsOfType<ConicalHat>());
        Assert.Equal(1, Heard("sound throw"));
        Assert.False(Host.heldHat.activeSelf);
        Assert.True(hat.GetComponent<TrailRenderer>().emitting);
        Run("40");
        Assert.Equal(2, Host.dummy.hp);
        Run("A 80");
        Assert.True(Host.heldHat.activeSelf);
        Assert.NotNull(GameObject.Find("Popup"));
        Assert.True(HatLauncher.instance.canLaunch);
    }

    /// <summary>
    /// A throw aimed down and left lands beyond x -6 and leaves the dummy at its full 3 hp.
    /// </summary>
    [Fact]
    public void SlowHatHurtsNothing()
    {
        Run("click Play", "mouse -10 -10", "Mouse0", "60");
        Assert.True(Object.FindObjectOfType<ConicalHat>().transform.position.x < -6);
        Assert.Equal(3, Host.dummy.hp);
    }

    /// <summary>
    /// After 20 frames the hat is still out, and after 20 more it is back. So a catch is held off
    /// for a while after the throw.
    /// </summary>
    [Fact]
    public void ThrownHatIsNotCaughtInItsFirstHalfSecond()
    {
        Run("click Play", "J", "20");
        Assert.False(Host.heldHat.activeSelf);
        Run("20");
        Assert.True(Host.heldHat.activeSelf);
    }

    /// <summary>
    /// No fireball exists 30 frames after arriving, but one does 5 frames later, falling at about
    /// -4 to whole-number precision. The trail bar sits between 4.1 and 4.9 after the hit, so it
    /// lags the hp bar at 4. The second hit arrives 119 to 121 frames after the first.
    /// </summary>
    [Fact]
    public void FireTrapShootsOnTimeAndEachHitCostsOneHp()
    {
        Run("click Play", "A 24", "30");
        Assert.Null(Object.FindObjectOfType<Fireball>());
        Run("5");
        Assert.Equal(-4, Object.FindObjectOfType<Fireball>().GetComponent<Rigidbody2D>().velocity.y, 0);
        for (int i = 0; i < 200 && Host.player.hp == 5; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(4, Host.player.hp);
        Assert.Equal(4, Host.hpBar.value);
        Assert.InRange(Host.trailBar.value, 4.1f, 4.9f);
        int frames = 0;
        while (Host.player.hp == 4 && frames++ < 300)
        {
            Engine.Frame();
        }
        Assert.InRange(frames, 119, 121);
        Assert.Equal(1, Heard("effect Fire Burst"));
    }

    /// <summary>
    /// Clamping is shown after a frame passes, not at assignment: 99 becomes 5 and 9 damage leaves
    /// 0. The == null check reports the destroyed component while the reference is still held. b
    /// stays unset because the last state name, Hurt, is kept by the caller and not per animator.
    /// Only a new name, Idle, plays.
    /// </summary>
    [Fact]
    public void PlayerDamageKnocksBackAndStopsMovementHpStaysInRangeAndStatesPlayOnChange()
    {
        Run("click Play");
        PlayerStats stats = Host.player;
        stats.TakeDamage(2, new Vector2(-3, 0), 0.5f);
        Run("10");
        Assert.Equal(3, stats.hp);
        Assert.True(At.x < -0.4f);
        Assert.False(PlayerController.Instance.movement.enabled);
        Run("30");
        Assert.True(PlayerController.Instance.movement.enabled);
        stats.hp = 99;
        Run("1");
        Assert.Equal(5, stats.hp);
        stats.TakeDamage(9);
        Run("1");
        Assert.Equal(0, stats.hp);
        Assert.Equal(0, Host.hpBar.value);
        Assert.True(stats == null);
        Animator a = new GameObject("A").AddComponent<Animator>(), b = new GameObject("B").AddComponent<Animator>();
        stats.ChangeAnimationState(a, "Hurt");
        stats.ChangeAnimationState(b, "Hurt");
        Assert.Equal("Hurt", a.state);
        Assert.Null(b.state);
        stats.ChangeAnimationState(b, "Idle");
        Assert.Equal("Idle", b.state);
    }

    /// <summary>
    /// Starting from maxHp 3, one damage leaves 2. Two more reach exactly 0, and that counts as
    /// dead.
    /// </summary>
    [Fact]
    public void DamageLowersHealthAndDamageThatReachesHpKills()
    {
        Health health = new GameObject("Target").AddComponent<Health>();
        health.maxHp = 3;
        Engine.Frame();
        health.TakeDamage(1);
        Assert.Equal(2, health.hp);
        Assert.False(health.isDead);
        health.TakeDamage(2);
        Assert.Equal(0, health.hp);
        Assert.True(health.isDead);
    }

    /// <summary>
    /// The door appears only at 2/2. Escape during the door transition pauses it, so 120 frames
    /// later the scene is still 1. Clicking Play in the pause menu resumes it, and scene 2 loads.
    /// </summary>
    [Fact]
    public void KeysCountOnceAndTheDoorLeadsOnOnlyWhenAllAreInAndTimeRuns()
    {
        Run("click Play", "mouse 10 -2", "J 10", "60");
        Assert.Equal("0/2", Host.keysText.text);
        Run("D 72");
        Assert.Equal("1/2", Host.keysText.text);
        Assert.False(Host.door.activeSelf);
        Assert.Single(Object.FindObjectsOfType<Key>());
        Assert.Equal(1, Heard("sound key"));
        Assert.Equal(1, Heard("effect Sparkle"));
        Assert.NotNull(GameObject.Find("Popup"));
        Run("W", "60");
        Assert.Equal("2/2", Host.keysText.text);
        Assert.True(Host.door.activeSelf);
        Run("D 60", "Escape", "120");
        Assert.Equal(1, Heard("sound door"));
        Assert.True(Find<Animator>("Transition").enabled);
        Assert.Equal(1, SceneManager.current);
        Run("click Play", "60");
        Assert.Equal(2, SceneManager.current);
    }

    /// <summary>
    /// Leaving and entering again keeps the bridge, and the switch sound stays at one.
    /// </summary>
    [Fact]
    public void SwitchFlipsItsObjectOnTheFirstEntryOnly()
    {
        Run("click Play", "D 24");
        Assert.NotNull(GameObject.Find("Bridge"));
        Assert.True(Find<ParticleSystem>("Gate Sparks").isPlaying);
        Assert.Equal("switch on", Find<SpriteRenderer>("Switch").sprite.name);
        Assert.Equal(1, Heard("sound power"));
        Run("A 24", "D 24");
        Assert.NotNull(GameObject.Find("Bridge"));
        Assert.Equal(1, Heard("sound switch"));
    }

    /// <summary>
    /// From x 7.5 the player ends near 11, to whole-number precision. A crate with its own body and
    /// collider at 8.5 stays at 8.5 after a frame.
    /// </summary>
    [Fact]
    public void TeleporterMovesOnlyThePlayer()
    {
        Run("click Play");
        Host.player.transform.position = new Vector3(7.5f, 0.5f);
        Run("D 6");
        Assert.Equal(11, At.x, 0);
        Assert.True(Find<ParticleSystem>("Exit Sparks").isPlaying);
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(8.5f, 0.5f);
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<Collider2D>();
        Run("1");
        Assert.Equal(8.5f, crate.transform.position.x);
        Assert.Equal(1, Heard("sound teleport"));
    }

    /// <summary>
    /// While paused, 30 frames of D leave x at 0. Resuming applies the PostProcessing pref that was
    /// changed meanwhile. Going to the main menu restores timeScale 1 and keeps a single
    /// AudioManager.
    /// </summary>
    [Fact]
    public void EscapePausesAndResumesAndMainMenuLeavesOneAudioManager()
    {
        AudioManager manager = AudioManager.instance;
        Run("click Play", "Escape", "D 30");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.pauseMenu.activeSelf);
        Assert.False(HatLauncher.instance.enabled);
        Assert.Equal(0, At.x);
        Run("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.True(HatLauncher.instance.enabled);
        Assert.True(Host.postProcessing.activeSelf);
        PlayerPrefs.SetInt("PostProcessing", 0);
        Run("Escape", "click Play");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Host.pauseMenu.activeSelf);
        Assert.False(Host.postProcessing.activeSelf);
        Run("Escape", "click MainMenu");
        Assert.Equal(0, SceneManager.current);
        Assert.Equal(1, Time.timeScale);
        Assert.Same(manager, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
    }

    /// <summary>
    /// LoadScene only marks the scene as pending, so one frame runs to load scene 2 before Space or
    /// OK is sent.
    /// </summary>
    [Fact]
    public void EndScreenReturnsToTheMenuOnSpaceOrOk()
    {
        SceneManager.LoadScene(2);
        Run("1", "Space");
        Assert.Equal(0, SceneManager.current);
        SceneManager.LoadScene(2);
        Run("1", "click OK");
        Assert.Equal(0, SceneManager.current);
    }

    /// <summary>
    /// The 60 frames before start is set do not count. Counting from start, 0.5 seconds falls
    /// between 25 and 35 frames.
    /// </summary>
    [Fact]
    public void TimedRemovalCountsFromStart()
    {
        DestroyAfterTime timer = new GameObject("Timer").AddComponent<DestroyAfterTime>();
        timer.time = 0.5f;
        Run("60");
        timer.start = true;
        Run("25");
        Assert.True(timer != null);
        Run("10");
        Assert.True(timer == null);
    }

    /// <summary>
    /// Slot 0 plays Jump Dust, while slot 1 prints nothing, so only one effect line appears.
    /// </summary>
    [Fact]
    public void EffectSlotsPlayAndAnEmptyOneIsSkipped()
    {
        Run("click Play");
        ParticlePlayer fx = Object.FindObjectOfType<ParticlePlayer>();
        fx.PlayFX(0);
        fx.PlayFX(1);
        Assert.Equal(1, Heard("effect "));
        Assert.True(Find<ParticleSystem>("Jump Dust").isPlaying);
    }
}
