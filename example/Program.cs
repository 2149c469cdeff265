// The host's part, which a loaded scene plays in the engine: builds one level from the game's
// scripts on the engine stand-in, then plays a run frame by frame. Art and sound are blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

AudioClip clip = new AudioClip { length = 0.5f };
// A sprite's place in this array is the digit that Shown reads back from a Font.
Sprite[] digits = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();

// An object gets a CircleCollider2D only for a positive radius, so objects made with the default
// 0, such as the camera, the timer and the meter, touch nothing.
GameObject Make(string name, float x, float y, float radius = 0, bool trigger = false)
{
    GameObject go = new GameObject(name);
    go.transform.position = new Vector3(x, y, 0);
    if (radius > 0)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
    }
    return go;
}

// Lit by the waves that reach it, dark otherwise.
GameObject Lit(GameObject go, Transform parent = null)
{
    go.AddComponent<SpriteRenderer>();
    go.AddComponent<TurningVisible>();
    go.transform.parent = parent;
    return go;
}

Font MakeFont(string name, int length)
{
    GameObject go = new GameObject(name);
    Font font = go.AddComponent<Font>();
    font.spriteNumbers = digits;
    font.numbers = Enumerable.Range(0, length).Select(i => go.AddComponent<Image>()).ToArray();
    return font;
}

// Reads a display back as text and skips slots with no sprite: slots holding digits[2], digits[0]
// and digits[5], then an empty one, give 205.
string Shown(Font font) => string.Concat(font.numbers.Where(i => i.sprite != null).Select(i => Array.IndexOf(digits, i.sprite)));

// The sonar's wave point, only ever cloned.
GameObject wave = Make("wave", 0, 0, 0.2f, true);
wave.layer = 8;
wave.AddComponent<Wave>();
wave.AddComponent<LineRenderer>();
wave.AddComponent<Rigidbody2D>();
// Adding the template to Resources takes it out of the scene, so it never runs or collides itself;
// only its clones do.
Resources.Add("wave", wave);

GameObject player = Make("Player", 0, 0, 0.5f);
player.tag = Tags.player;
player.AddComponent<PlayerScript>().speed = 250;
player.AddComponent<Rigidbody2D>();
player.AddComponent<AudioSource>().clip = clip;

GameObject cam = Make("Camera", 0, 0);
cam.tag = Tags.mainCamera;
cam.AddComponent<Camera>();
cam.AddComponent<CameraFollow>().target = player.transform;

SleepingOwnerScript owner = Make("Owner", 10, 8).AddComponent<SleepingOwnerScript>();
owner.tolerance = 20;
owner.noiseSlider = Make("Noise meter", 0, 0).AddComponent<Slider>();

Lit(Make("Wall", 2, 2, 0.5f));
Lit(Make("Wall", 14, 2, 0.5f));
Lit(Make("Door", 3, -2, 0.5f)).AddComponent<StartBrieflyVisible>();
Make("Curtain", -3, 0, 1).AddComponent<DestroyWave>();
Make("Clock", 0, -3, 0.5f).AddComponent<EmittingSound>().soundBounce = clip;

GameObject boards = Make("Floorboards", 4, 0, 0.5f, true);
boards.layer = 9;
// Keeps wave points (layer 8) and the floorboards (layer 9) from touching, while the player, on
// layer 0, still sets the boards off.
Physics2D.IgnoreLayerCollision(8, 9);
boards.AddComponent<AudioSource>().clip = clip;
boards.AddComponent<CreakingFloorBoards>();

GameObject shelf = Lit(Make("Shelf", 8, 1.5f, 0.5f));
Furniture furniture = shelf.AddComponent<Furniture>();
furniture.item = Lit(Make("Vase", 8, 2, 0.3f), shelf.transform);
furniture.fallenItem = Lit(Make("Broken vase", 8, 1, 0.3f), shelf.transform);
BumpDetector bump = Make("Shelf edge", 8, 0, 0.5f).AddComponent<BumpDetector>();
bump.transform.parent = shelf.transform;
bump.soundBounce = clip;
bump.noise = 25;
bump.onCollision.AddListener(furniture.DropStuff);

GameObject jewels = Make("Jewels", 12, 1.5f);
jewels.AddComponent<SpriteRenderer>();
jewels.AddComponent<AudioSource>().clip = clip;
Stealable loot = jewels.AddComponent<Stealable>();
loot.pointsWorth = 100;
TriggerEvent zone = Make("Jewels zone", 12, 0, 1.5f, true).AddComponent<TriggerEvent>();
zone.useTag = true;
zone.tags = new[] { Tags.player };
zone.onStay.AddListener(loot.Steal);

GameObject exit = Make("Exit", 16, 0, 0.5f, true);
exit.tag = Tags.endPoint;
ScoreSystem score = exit.AddComponent<ScoreSystem>();
TriggerEvent door = exit.AddComponent<TriggerEvent>();
door.useTag = true;
door.tags = new[] { Tags.player };
// With no key needed, walking into the exit finishes at once, and the tests show that Finish loads
// level 3.
door.shouldPressKey = false;
door.onEnter.AddListener(score.Finish);

CountDownTimer timer = Make("Timer", 0, 0).AddComponent<CountDownTimer>();
timer.startTime = 120;
Font clock = MakeFont("Timer digits", 3);
clock.transform.parent = timer.transform;

// Level 3 is the score screen, level 4 the lost level.
Font[] screen = null;
// Runs after a load has destroyed every object, so the score screen is built from nothing, and
// screen is kept for the last line of the run.
Application.onLoadLevel = level =>
{
    if (level == 3)
    {
        screen = new[] { MakeFont("Time", 4), MakeFont("Steal", 4), MakeFont("Final", 4) };
        Make("Score screen", 0, 0).AddComponent<Menu>().scoreWriteOut = screen;
    }
    else if (level == 4)
        Console.WriteLine("The owner woke up: the level is lost.");
};

void Walk(float x, float y, int frames)
{
    // Axes hold until they are set again, so each Walk sets both, and Walk(0, 0, n) stands still
    // for n frames.
    Input.SetAxis("Horizontal", x);
    Input.SetAxis("Vertical", y);
    Engine.Step(frames);
}

void Click(float x, float y)
{
    // With orthographic size 5 and the camera at the screen's centre, one pixel is 1/60 unit, so
    // (600, 360) aims 3.33 units right of the camera and 1 unit up.
    Input.mousePosition = new Vector3(x, y, 0);
    Input.PressMouseButton(0);
    // A press lasts only the next frame, so this single frame fires the sonar once while the
    // player stands still.
    Walk(0, 0, 1);
    Console.WriteLine($"Sonar: {UnityEngine.Object.FindObjectsOfType<Wave>().Length} wave points out, owner's noise {owner.noiseSlider.value:0.0} of {owner.tolerance}");
}

// The scripted run: look around, walk over the floorboards and into the shelf, steal, leave.
Engine.Step();
Click(600, 360);
Walk(0, 0, 30);
Click(200, 300);
Walk(0, 0, 30);
Click(400, 150);
Walk(0, 0, 30);
Console.WriteLine($"Timer shows {Shown(clock)}");
// At the 0.1 unit a frame that the tests measure for speed 250, this covers 12 units: over the
// floorboards at 4, into the shelf edge at 8 and on to the jewels zone at 12.
Walk(1, 0, 120);
Console.WriteLine($"By the loot: owner's noise {owner.noiseSlider.value:0.0}");
// E is down for the following frame only, and that is the frame in which the zone's onStay calls
// Steal.
Input.PressKey(KeyCode.E);
Walk(0, 0, 1);
// Five more units take the player past the exit at 16.
Walk(1, 0, 50);
// screen stays null if level 3 never loaded, for example when the owner woke first and level 4
// came instead.
if (screen != null)
    Console.WriteLine($"Score screen: time {Shown(screen[0])}, steal {Shown(screen[1])}, final {Shown(screen[2])}");
