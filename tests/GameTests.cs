using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerScriptTests : SceneTest
{
    /// <summary>
    /// Steps once so that the player has run Awake and Start before any input arrives.
    /// </summary>
    PlayerScript MakePlayer()
    {
        GameObject cam = Make();
        cam.tag = Tags.mainCamera;
        cam.AddComponent<Camera>();
        GameObject player = Player();
        player.AddComponent<AudioSource>().clip = clip;
        PlayerScript script = player.AddComponent<PlayerScript>();
        script.speed = 250;
        Engine.Step();
        return script;
    }

    /// <summary>
    /// Presses the left button at a screen point for one frame and returns only the wave points
    /// that appeared, by set difference with the points already out.
    /// </summary>
    Wave[] Click(float x, float y)
    {
        Wave[] before = Waves;
        Input.mousePosition = new Vector3(x, y, 0);
        Input.PressMouseButton(0);
        Engine.Step();
        return Waves.Except(before).ToArray();
    }

    /// <summary>
    /// A point's heading in degrees, where 0 lies along +x and negative values lie below it.
    /// </summary>
    static float Angle(Wave wave) => Mathf.Atan2(wave.direction.y, wave.direction.x) * Mathf.Rad2Deg;

    [Fact]
    public void ClickSendsWaveTowardMouse()
    {
        PlayerScript player = MakePlayer();
        Wave[] near = Click(460, 300); // 1 unit right of the player
        Wave[] far = Click(760, 300);  // 6 units right
        Assert.Equal(20, near.Length);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        // Arc 175 and strength 46.25 near, arc 50 and strength 77.5 far; the near ones have moved once.
        Assert.Equal(-83.125f, Angle(near[0]), 3);
        Assert.Equal(-23.75f, Angle(far[0]), 3);
        Assert.Equal(45.25f, near[0].life, 3);
        Assert.Equal(77.5f, far[0].life, 3);
        Assert.Equal(0.1f, near[0].transform.position.magnitude, 3);
        // Only the first point draws, and it holds all 20 positions of the line; the other points
        // have their renderers off.
        Assert.True(near[0].GetComponent<LineRenderer>().enabled);
        Assert.Equal(20, near[0].GetComponent<LineRenderer>().numPositions);
        Assert.False(near[1].GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void AxesMoveAimTurnsEscapeLeaves()
    {
        PlayerScript player = MakePlayer();
        Input.SetAxis("Vertical", -1);
        Input.mousePosition = new Vector3(340, 300, 0); // 1 unit left of the camera
        // Ten frames at 0.1 unit carry the player to (0, -1). From there the mouse point (-1, 0)
        // lies at 135 degrees, and the test expects the player turned to 45.
        Engine.Step(10);
        Assert.Equal(-1, player.transform.position.y, 3);
        Assert.Equal(45, player.transform.eulerAngles.z, 3);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(0, loaded);
    }
}

public class CameraFollowTests : SceneTest
{
    [Fact]
    public void MovesTowardTarget()
    {
        CameraFollow cam = Make().AddComponent<CameraFollow>();
        cam.target = Make(10).transform;
        Engine.Step();
        // One frame closes 0.25 of the 10-unit gap to the target, and z is set to -1.
        Assert.Equal(0.25f, cam.transform.position.x, 3);
        Assert.Equal(-1, cam.transform.position.z);
    }
}

public class WaveTests : SceneTest
{
    [Fact]
    public void PointsLastLifetimePlusOneSteps()
    {
        Wave.createWave(origin, Vector2.up, 270, 15, 20);
        // Points made outside a frame start in the first Step. With lifetime 20, twenty Steps keep
        // all 15 points, and the 21st removes them.
        Engine.Step(20);
        Assert.Equal(15, Waves.Length);
        Engine.Step();
        Assert.Empty(Waves);
    }
}

public class TurningVisibleTests : SceneTest
{
    SpriteRenderer Lit(float x)
    {
        GameObject go = Make(x, 0, 0.5f);
        go.AddComponent<TurningVisible>();
        return go.AddComponent<SpriteRenderer>();
    }

    [Fact]
    public void WaveLightsThenFades()
    {
        SpriteRenderer wall = Lit(1);
        Engine.Step();
        Assert.True(wall.color.a < 0.01f);
        Wave.createWave(origin, right, 10, 1, 40, true, false);
        // The single point moves 0.1 unit a frame from the origin and reaches the wall's circle at
        // x 1 within 5 frames.
        Engine.Step(5);
        Assert.True(wall.color.a > 0.9f);
        Engine.Step(100);
        // Alpha keeps falling below 0, because Color does not clamp.
        Assert.True(wall.color.a < 0);
    }

    [Fact]
    public void NearlyLitIgnoresWave()
    {
        SpriteRenderer wall = Lit(1);
        Engine.Step();
        // The wall is lit fully first, so a wave that reaches it then does not raise alpha past 1.
        wall.GetComponent<TurningVisible>().SetVisiblity(1);
        Wave.createWave(origin, right, 10, 1, 60, true, false);
        Engine.Step(5);
        Assert.True(wall.color.a <= 1);
    }

    [Fact]
    public void WaveThatDoesNotHitPassesInTheDark()
    {
        SpriteRenderer wall = Lit(1);
        // With the sixth argument false, the same wave passes the wall without lighting it.
        Wave.createWave(origin, right, 10, 1, 40, false, false);
        Engine.Step(5);
        Assert.True(wall.color.a < 0.01f);
    }

    [Fact]
    public void StartBrieflyVisibleShowsThenFades()
    {
        SpriteRenderer door = Lit(0);
        door.gameObject.AddComponent<StartBrieflyVisible>();
        // The door lights with no wave at all: it is bright by frame 50 and below 0 by frame 250.
        Engine.Step(50);
        Assert.True(door.color.a > 0.9f);
        Engine.Step(200);
        Assert.True(door.color.a < 0);
    }
}

public class WaveHitTests : SceneTest
{
    [Fact]
    public void DestroyWaveOpensGapInLine()
    {
        Make(1, 0, 0.1f).AddComponent<DestroyWave>();
        // Three points over 180 degrees head at -60, 0 and 60. Only the middle one runs along the
        // x axis into the curtain at (1, 0), so two points remain.
        Wave.createWave(origin, right, 180, 3, 40, true, false);
        Engine.Step(10);
        Assert.Equal(2, Waves.Length);
        // Each piece of the line is drawn by its own rightmost point.
        Assert.All(Waves.Select(w => w.GetComponent<LineRenderer>()), r => Assert.True(r.enabled && r.numPositions == 1));
    }

    [Fact]
    public void EmittingSoundRingsAndEchoesSilently()
    {
        GameObject bell = Make(1, 0, 0.1f);
        bell.AddComponent<EmittingSound>().soundBounce = clip;
        SleepingOwnerScript owner = Owner(1, 100);
        Wave.createWave(origin, right, 10, 1, 40, true, false);
        // The bell rings and sends 10 points with doesHit false, while the meter of the owner
        // sitting on the bell stays at 0.
        Engine.Step(10);
        Assert.True(bell.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(10, Waves.Count(w => !w.doesHit));
        Assert.Equal(0, owner.noiseSlider.value);
    }
}

public class SleepingOwnerTests : SceneTest
{
    static void Shout(int frames = 1)
    {
        Wave.createWave(origin, right, 360, 4, 40);
        Engine.Step(frames);
    }

    [Fact]
    public void NoiseWakesOwner()
    {
        SleepingOwnerScript owner = Owner(0, 30);
        Engine.Step();
        Shout();
        // One shout at the owner's spot adds 27.99, and a second shout brings the loss. With the
        // owner 6 units away, the same shout adds only 3.99.
        Assert.Equal(27.99f, owner.noiseSlider.value, 3);
        Assert.Equal(-1, loaded);
        Shout();
        Assert.Equal(4, loaded);
    }

    [Fact]
    public void DelayPutsOffTheLoss()
    {
        SleepingOwnerScript owner = Owner(0, 10);
        owner.SetDelay(5);
        Engine.Step();
        // Four frames after the shout the meter already reads the tolerance of 10, yet the loss
        // waits for the fifth frame.
        Shout(4);
        Assert.Equal(-1, loaded);
        Assert.Equal(10, owner.noiseSlider.value);
        Engine.Step();
        Assert.Equal(4, loaded);
    }

    [Fact]
    public void NoiseFallsOffWithDistance()
    {
        SleepingOwnerScript owner = Owner(6, 100);
        Engine.Step();
        Shout();
        Assert.Equal(3.99f, owner.noiseSlider.value, 3);
    }
}

public class FurnitureTests : SceneTest
{
    Furniture MakeFurniture()
    {
        GameObject shelf = Make(1);
        shelf.AddComponent<SpriteRenderer>();
        shelf.AddComponent<TurningVisible>();
        Furniture furniture = shelf.AddComponent<Furniture>();
        furniture.item = Make(1);
        furniture.fallenItem = Make(1);
        furniture.fallenItem.AddComponent<SpriteRenderer>();
        furniture.fallenItem.AddComponent<TurningVisible>();
        return furniture;
    }

    BumpDetector Bump(Furniture furniture)
    {
        BumpDetector bump = Make(1, 0, 0.5f).AddComponent<BumpDetector>();
        bump.transform.parent = furniture.transform;
        bump.soundBounce = clip;
        bump.onCollision.AddListener(furniture.DropStuff);
        return bump;
    }

    [Fact]
    public void PlayerBumpMakesWaveSoundAndDrop()
    {
        Furniture furniture = MakeFurniture();
        BumpDetector bump = Bump(furniture);
        Engine.Step();
        Player(0.2f);
        // Two frames are needed: the contact happens in the first, and the new points travel in
        // the second, which is why their lives read 19 and 39.
        Engine.Step(2);
        // An unset noise falls back to 20; the drop's own wave has 40.
        Assert.Equal(15, Waves.Count(w => w.life == 19));
        Assert.Equal(20, Waves.Count(w => w.life == 39));
        Assert.True(bump.GetComponent<AudioSource>().isPlaying);
        Assert.True(furniture.GetComponent<SpriteRenderer>().color.a > 0.9f);
    }

    [Fact]
    public void BumpIgnoresAllButPlayer()
    {
        BumpDetector bump = Bump(MakeFurniture());
        Engine.Step();
        // An untagged body overlapping the bump gets no points and no sound.
        Make(0.2f, 0, 0.5f).AddComponent<Rigidbody2D>();
        Engine.Step();
        Assert.Empty(Waves);
        Assert.False(bump.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void DropSwapsItemsWithOneWaveAndRotateTurnsItem()
    {
        Furniture furniture = MakeFurniture();
        Engine.Step();
        Assert.False(furniture.fallenItem.activeSelf);
        // A second DropStuff adds no points, so one drop's 20 points are all there are.
        furniture.DropStuff();
        furniture.DropStuff();
        Assert.Equal(20, Waves.Length);
        Assert.False(furniture.item.activeSelf);
        Assert.True(furniture.fallenItem.activeSelf);
        furniture.Rotate();
        Assert.Equal(90, furniture.item.transform.eulerAngles.z, 3);
    }
}

public class CreakingFloorBoardsTests : SceneTest
{
    [Fact]
    public void SteppingOnBoardsCreaks()
    {
        GameObject boards = Make(0, 0, 0.5f, true);
        boards.layer = 9;
        Physics2D.IgnoreLayerCollision(8, 9);
        boards.AddComponent<AudioSource>().clip = clip;
        boards.AddComponent<CreakingFloorBoards>();
        Player(0.5f);
        // One frame of overlap makes 15 points and the creak.
        Engine.Step();
        Assert.Equal(15, Waves.Length);
        Assert.True(boards.GetComponent<AudioSource>().isPlaying);
    }
}

public class TriggerEventTests : SceneTest
{
    int entered, stayed, exited;

    void Zone(bool key, bool once)
    {
        TriggerEvent zone = Make(0, 0, 1, true).AddComponent<TriggerEvent>();
        zone.useTag = true;
        zone.tags = new[] { Tags.player };
        zone.shouldPressKey = key;
        zone.oneTimeUse = once;
        zone.onEnter.AddListener(() => entered++);
        zone.onStay.AddListener(() => stayed++);
        zone.onExit.AddListener(() => exited++);
    }

    [Fact]
    public void ListedTagFiresEnterStayExit()
    {
        Zone(false, false);
        Make(0, 0, 0.5f).AddComponent<Rigidbody2D>();
        GameObject player = Player();
        // Two frames in the zone give one enter and one stay, and moving away gives one exit; the
        // untagged body adds nothing.
        Engine.Step(2);
        player.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Assert.Equal((1, 1, 1), (entered, stayed, exited));
    }

    [Fact]
    public void NeedsKeyAndFiresOnceWhenOneTimeUse()
    {
        Zone(true, true);
        Make(0, 0, 0.5f).AddComponent<Rigidbody2D>(); // an unlisted tag must not use it up
        Player();
        // Three frames without E count no stay. After that, only the first of two separate E
        // frames counts, because oneTimeUse spends the zone.
        Engine.Step(3);
        Assert.Equal(0, stayed);
        for (int i = 0; i < 2; i++)
        {
            Input.PressKey(KeyCode.E);
            Engine.Step();
        }
        Assert.Equal(1, stayed);
    }
}

public class StealableTests : SceneTest
{
    ScoreSystem score;

    Stealable Loot(Stealable.Type type)
    {
        GameObject end = Make();
        end.tag = Tags.endPoint;
        score = end.AddComponent<ScoreSystem>();
        GameObject go = Make();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>().clip = clip;
        Stealable loot = go.AddComponent<Stealable>();
        loot.pointsWorth = 100;
        loot.type = type;
        loot.stolenSprite = new Sprite();
        return loot;
    }

    [Fact]
    public void PressingEInZoneStealsOnce()
    {
        Stealable loot = Loot(Stealable.Type.Disappear);
        TriggerEvent zone = Make(0, 0, 1, true).AddComponent<TriggerEvent>();
        zone.onStay.AddListener(loot.Steal);
        Player();
        Engine.Step();
        for (int i = 0; i < 2; i++)
        {
            Input.PressKey(KeyCode.E);
            Engine.Step();
        }
        Assert.Equal(100, score.score);
        Assert.False(loot.gameObject.activeSelf);
        Assert.True(loot.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SpriteChangeSwapsSprite()
    {
        Stealable loot = Loot(Stealable.Type.SpriteChange);
        Engine.Step();
        loot.Steal();
        Assert.True(loot.gameObject.activeSelf);
        Assert.Same(loot.stolenSprite, loot.GetComponent<SpriteRenderer>().sprite);
        Assert.True(loot.GetComponent<AudioSource>().isPlaying);
    }
}

public class ScoreTests : SceneTest
{
    (CountDownTimer, ScoreSystem) Timer(float startTime)
    {
        GameObject end = Make();
        end.tag = Tags.endPoint;
        CountDownTimer timer = Make().AddComponent<CountDownTimer>();
        timer.startTime = startTime;
        MakeFont(3).transform.parent = timer.transform;
        return (timer, end.AddComponent<ScoreSystem>());
    }

    [Fact]
    public void TimerShowsTimeLeftAndFeedsScore()
    {
        (CountDownTimer timer, ScoreSystem score) = Timer(125.03f);
        Engine.Step();
        // 125.03 less one 0.02 frame is 125.01 s, which shows as 2 minutes 05 and is read back as
        // 205.
        Assert.Equal("205", Shown(timer.countDownText));
        Assert.Equal(125.01f, score.timeScore, 3);
    }

    [Fact]
    public void OutOfTimeLoses()
    {
        Timer(0.03f);
        // 0.03 s outlasts the first frame by 0.01, so time runs out, and the loss appears, only on
        // the second Step.
        Engine.Step();
        Assert.Equal(-1, loaded);
        Engine.Step();
        Assert.Equal(4, loaded);
    }

    [Fact]
    public void FinishSavesScores()
    {
        ScoreSystem score = Make().AddComponent<ScoreSystem>();
        score.AddToScore(50);
        score.timeScore = 10.2f;
        score.Finish();
        Engine.Step();
        // A time of 10.2 is saved rounded up to 11, and the final score is 11 + 50 = 61.
        Assert.Equal((11, 50, 61, 3), (PlayerPrefs.GetInt("Time Score"), PlayerPrefs.GetInt("Steal Score"), PlayerPrefs.GetInt("Final Score"), loaded));
    }

    [Fact]
    public void NegativeTimeCountsAsZero()
    {
        ScoreSystem score = Make().AddComponent<ScoreSystem>();
        score.AddToScore(50);
        score.timeScore = -5;
        score.Finish();
        // A negative time saves 0, so the final score is the steal score alone.
        Assert.Equal((0, 50), (PlayerPrefs.GetInt("Time Score"), PlayerPrefs.GetInt("Final Score")));
    }
}

public class MenuTests : SceneTest
{
    static Menu MakeMenu()
    {
        Menu menu = Make().AddComponent<Menu>();
        menu.levelOne = 2;
        menu.credits = 7;
        return menu;
    }

    /// <summary>
    /// Steps after acting, because a requested load takes effect only at the end of a frame.
    /// </summary>
    void Expect(int level, System.Action act)
    {
        act();
        Engine.Step();
        Assert.Equal(level, Application.loadedLevel);
    }

    [Fact]
    public void ShowsScoresAndMovesBetweenScreens()
    {
        PlayerPrefs.SetInt("Time Score", 11);
        PlayerPrefs.SetInt("Steal Score", 50);
        PlayerPrefs.SetInt("Final Score", 61);
        Menu menu = MakeMenu();
        menu.scoreWriteOut = new[] { MakeFont(4), MakeFont(4), MakeFont(4) };
        Engine.Step();
        Assert.Equal(new[] { "11", "50", "61" }, menu.scoreWriteOut.Select(Shown));
        // Each load destroys the scene, so a new Menu built after it reads the Space presses;
        // methods called on the first menu still request loads.
        Application.onLoadLevel = level => MakeMenu();
        Expect(5, menu.ControlsScreen);
        // Space moves from level 5 to 6, then from 6 to levelOne, which is 2.
        Expect(6, () => Input.PressKey(KeyCode.Space));
        Expect(2, () => Input.PressKey(KeyCode.Space));
        Expect(7, menu.Credits);
        Expect(7, menu.RestartLevel);
        Expect(0, menu.RestartGame);
        Expect(2, menu.StartGame);
        menu.Quit();
        Assert.True(Application.hasQuit);
    }
}
