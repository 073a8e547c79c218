// Stand-in for the Unity host (not Unity itself): the frame step of its player loop, a reset for
// tests, and the setting of serialized fields that a scene load does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60;
        public const float gravity = -9.81f;
        static float time;

        static readonly List<(IEnumerator routine, float until)> waiting = new List<(IEnumerator, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // One frame: Awake then Start once, physics, triggers, Update, then coroutines whose wait
        // is over.
        public static void Step()
        {
            foreach (MonoBehaviour mb in Active<MonoBehaviour>().Where(mb => !mb.awoken))
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            foreach (MonoBehaviour mb in Active<MonoBehaviour>().Where(mb => mb.enabled && !mb.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            Time.deltaTime = frameTime;
            Physics();
            Triggers();
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.enabled && mb.started && mb.gameObject.activeSelf && mb.gameObject)
                {
                    Send(mb, "Update");
                }
            }
            time += frameTime;
            foreach (var wait in waiting.Where(w => w.until <= time + 0.0001f).ToList())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
            Input.EndFrame();
            Debug.EndFrame();
        }

        public static void Play(float seconds)
        {
            for (int frames = (int)MathF.Round(seconds / frameTime); frames > 0; frames--)
            {
                Step();
            }
        }

        public static void Reset()
        {
            GameObject.all.Clear();
            waiting.Clear();
            touching.Clear();
            Input.Reset();
            time = 0;
        }

        // Sets a field, a private [SerializeField] one too, as a scene load does.
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        internal static List<T> Active<T>() => GameObject.all.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToList();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        internal static void Stop(IEnumerator routine) => waiting.RemoveAll(wait => wait.routine == routine);

        // Gravity and velocity move each body; a solid body is then pushed out of the solid boxes
        // it entered, along the shallower side, and stops moving that way.
        static void Physics()
        {
            List<BoxCollider2D> solids = Active<BoxCollider2D>().Where(box => !box.isTrigger).ToList();
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.velocity.y += gravity * body.gravityScale * frameTime;
                Transform t = body.transform;
                t.position += (Vector3)(body.velocity * frameTime);
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (!solids.Contains(own))
                {
                    continue;
                }
                foreach (BoxCollider2D solid in solids.Where(box => box != own && own.Overlaps(box)))
                {
                    Vector2 depth = own.Depth(solid);
                    if (depth.x < depth.y)
                    {
                        t.position.x += t.position.x < solid.transform.position.x ? -depth.x : depth.x;
                        body.velocity.x = 0;
                    }
                    else
                    {
                        t.position.y += t.position.y < solid.transform.position.y ? -depth.y : depth.y;
                        body.velocity.y = 0;
                    }
                }
            }
        }

        // A trigger and another box meet when they overlap and one of them has a body; both
        // objects hear of it on entry, each frame it lasts, and on exit.
        static void Triggers()
        {
            List<BoxCollider2D> boxes = Active<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Touch(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (var pair in touching.Where(pair => !now.Contains(pair)).ToList())
            {
                Touch(pair, "OnTriggerExit2D");
            }
            touching = now;
        }

        static void Touch((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            Tell(pair.a.gameObject, message, pair.b);
            Tell(pair.b.gameObject, message, pair.a);
        }

        static void Tell(GameObject go, string message, Collider2D other)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(mb, message, other);
            }
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            try
            {
                mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
