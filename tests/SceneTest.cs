/*
 * Gives scene tests a shared base: the constructor resets the static engine, stores any loaded
 * level index in loaded, and registers a "wave" resource object. Static helpers then build objects
 * with optional circle colliders, players, owners with sliders and digit fonts, and Shown reads
 * back the digits a font displays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene and builds only what it needs, as a scene would.
public abstract class SceneTest
{
    protected static readonly AudioClip clip = new AudioClip { length = 1 };
    protected static readonly Vector2 origin = new Vector2(0, 0), right = new Vector2(1, 0);
    static readonly Sprite[] digits = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
    /// <summary>
    /// Stays -1 until the code under test loads a level; the handler set in the constructor writes
    /// the level index here.
    /// </summary>
    protected int loaded = -1;

    protected SceneTest()
    {
        // Must run before anything is built, or objects from the previous test would still be in
        // the static scene.
        Engine.Reset();
        Application.onLoadLevel = level => loaded = level;
        GameObject wave = Make(0, 0, 0.2f, true);
        wave.layer = 8;
        wave.AddComponent<Wave>();
        wave.AddComponent<LineRenderer>();
        wave.AddComponent<Rigidbody2D>();
        Resources.Add("wave", wave);
    }

    protected static Wave[] Waves => Object.FindObjectsOfType<Wave>();

    protected static GameObject Make(float x = 0, float y = 0, float radius = 0, bool trigger = false)
    {
        GameObject go = new GameObject("test");
        go.transform.position = new Vector3(x, y, 0);
        // A radius of 0 or less adds no collider at all.
        if (radius > 0)
        {
            CircleCollider2D c = go.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = trigger;
        }
        return go;
    }

    protected static GameObject Player(float x = 0, float y = 0)
    {
        GameObject player = Make(x, y, 0.5f);
        player.tag = Tags.player;
        player.AddComponent<Rigidbody2D>();
        return player;
    }

    protected static SleepingOwnerScript Owner(float x, float tolerance)
    {
        SleepingOwnerScript owner = Make(x).AddComponent<SleepingOwnerScript>();
        owner.tolerance = tolerance;
        owner.noiseSlider = Make().AddComponent<Slider>();
        return owner;
    }

    protected static Font MakeFont(int length)
    {
        GameObject go = Make();
        Font font = go.AddComponent<Font>();
        font.spriteNumbers = digits;
        // The new Images have no sprite yet, and Shown skips those.
        font.numbers = Enumerable.Range(0, length).Select(i => go.AddComponent<Image>()).ToArray();
        return font;
    }

    protected static string Shown(Font font) =>
        string.Concat(font.numbers.Where(i => i.sprite != null).Select(i => System.Array.IndexOf(digits, i.sprite)));
}
