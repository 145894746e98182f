// Stand-in for the Unity engine (UnityEngine.dll), not Unity: only the members that src/ and the console
// host call, with a plain player loop (PlayerLoop.Frame) that the host drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public enum Space
    {
        World
    }

    public class Object
    {
        // Clones the object with its components; fields that point at the original's own components point at
        // the clone's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.activeSelf = original.activeSelf;
            clone.transform.parent = parent;
            clone.transform.position = position;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }

            foreach (var copy in clone.components)
            {
                foreach (var f in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(copy) is Component c && c.gameObject == original)
                    {
                        f.SetValue(copy, clone.components[original.components.IndexOf(c)]);
                    }
                }
            }

            PlayerLoop.log.Add("+" + original.name);
            return clone;
        }

        // Takes effect at the end of the frame that is t seconds ahead.
        public static void Destroy(GameObject obj, float t = 0) => PlayerLoop.After(t, () => obj.destroyed = true);
    }

    public class GameObject : Object
    {
        public string name;

        public bool activeSelf = true;

        internal bool started, destroyed;

        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method by name, private or public, on each of the object's behaviours.
        public void SendMessage(string methodName)
        {
            foreach (var b in components.OfType<MonoBehaviour>())
            {
                b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        // Runs to the first yield now, then on once a frame while this object lives.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                PlayerLoop.coroutines.Add((this, routine));
            }
        }
    }

    public class Transform : Component
    {
        private Transform p;

        private readonly List<Transform> children = new();

        public Vector3 localPosition;

        public Vector3 position
        {
            get => p == null ? localPosition : p.position + localPosition;
            set => localPosition = p == null ? value : value - p.position;
        }

        // Nothing here rotates: every object keeps Quaternion.identity.
        public Vector3 right => new Vector3(1, 0, 0);

        public Transform parent
        {
            get => p;
            set
            {
                p?.children.Remove(this);
                p = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    // Orthographic 2D camera: orthographicSize world units from the screen's middle to its top.
    public class Camera : Component
    {
        public static Camera main;

        public float orthographicSize = 5f;

        private float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var d = w - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
        }
    }

    // Keeps the triggers set on it; one clip may end in an animation event, eventMethod sent to the object
    // clipLength seconds after eventClip is triggered.
    public class Animator : Component
    {
        public string lastTrigger, eventClip, eventMethod;

        public float clipLength;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            PlayerLoop.log.Add(gameObject.name + ":" + name);
            if (name == eventClip)
            {
                PlayerLoop.After(clipLength, () => gameObject.SendMessage(eventMethod));
            }
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class Input
    {
        public static Vector3 mousePosition;

        public static bool buttonDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        // Set by Quit; the host's loop stops on it.
        public static bool quit;

        public static void Quit() => quit = true;

        public static void OpenURL(string url) => PlayerLoop.log.Add("open " + url);
    }

    // The host's side: the scene's objects, what was seen and heard since the host last cleared the log
    // (triggers, "+name" for each clone, opened addresses), and one frame of Unity's player loop.
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new();

        public static readonly List<string> log = new();

        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();

        private static readonly List<(float at, Action act)> timed = new();

        private static float now;

        public static void NewScene()
        {
            objects.Clear();
            log.Clear();
            coroutines.Clear();
            timed.Clear();
            Cursor.visible = true;
            Input.buttonDown = false;
            Application.quit = false;
        }

        internal static void After(float t, Action act) => timed.Add((now + t, act));

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            foreach (var o in objects.Where(o => o.activeSelf).ToList())
            {
                if (!o.started)
                {
                    o.started = true;
                    o.SendMessage("Start");
                }

                o.SendMessage("Update");
            }

            foreach (var c in coroutines.ToList())
            {
                if (c.owner.gameObject.destroyed || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }

            foreach (var t in timed.Where(t => t.at <= now).ToList())
            {
                timed.Remove(t);
                t.act();
            }

            foreach (var o in objects.Where(o => o.destroyed).ToList())
            {
                objects.Remove(o);
                o.transform.parent = null;
            }

            Input.buttonDown = false;
        }
    }
}
