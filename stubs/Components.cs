// Stand-in for Unity's physics, rendering, animation, audio and UI components (not Unity itself):
// they hold and remember what the scripts set on them; the host (Engine) moves the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // How deep the two boxes reach into each other on each axis.
        internal Vector2 Depth(BoxCollider2D other)
        {
            Vector2 d = transform.position - other.transform.position;
            return new Vector2((size.x + other.size.x) / 2 - Math.Abs(d.x), (size.y + other.size.y) / 2 - Math.Abs(d.y));
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 depth = Depth(other);
            return depth.x > 0 && depth.y > 0;
        }
    }

    // The 3D bounding volume that a confiner takes.
    public class Collider : Component { }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        // The first box on one of the mask's layers that the circle touches, else null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Engine.Active<BoxCollider2D>().FirstOrDefault(box =>
            {
                Vector2 half = box.size / 2, center = box.transform.position;
                float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0);
                float dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
                return (layerMask & (1 << box.gameObject.layer)) != 0 && dx * dx + dy * dy <= radius * radius;
            });
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public string state;

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        /// <summary>
        /// The trigger stays true in values permanently here, unlike Unity's Animator, which clears
        /// it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        /// <summary>
        /// The state changes at once and the duration is ignored, unlike Unity, which blends over
        /// that time.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => state = stateName;
    }

    public class AudioClip : Object { }

    // Playing is printed, and the one-shot clips are remembered.
    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        public float volume = 1, pitch = 1;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("♪ " + name);
        }

        public void Pause()
        {
            if (isPlaying)
            {
                Console.WriteLine("♪ " + name + " (pause)");
            }
            isPlaying = false;
        }

        public void UnPause() => isPlaying = true;

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Console.WriteLine("♪ " + clip.name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// Setting value here neither clamps it nor raises an event, unlike Unity's Slider, which
        /// fires onValueChanged.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
