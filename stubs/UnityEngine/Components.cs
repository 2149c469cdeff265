// Stand-in for the game engine's components (the engine itself can't be had here), with only the
// members that src/ and its host call. Nothing is drawn or heard: renderers keep what they are given
// and a sound only counts down its clip's length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // Orthographic, on a screen of 800 x 600 pixels centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / 600;
            return new Vector3(transform.position.x + (position.x - 400) * unitsPerPixel, transform.position.y + (position.y - 300) * unitsPerPixel, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        internal float timeLeft;

        public bool isPlaying => timeLeft > 0;

        public void Play() => PlayOneShot(clip);

        // As in the engine, nothing plays on an object that is not active in the hierarchy.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && gameObject.activeInHierarchy)
                timeLeft = Math.Max(timeLeft, clip.length);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public Transform transform => collider.transform;
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        public int numPositions;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => this.positions = positions;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        float current;

        // Clamped to 0..maxValue, as in the engine.
        public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }
}
