// Stand-in for the Unity engine (not Unity itself): the lifecycle, the frame loop, coroutines and
// scene loading. Engine.Frame, Engine.Load and Engine.Reset are the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
    }

    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
        /// <summary>The stand-ins' own work: each runs once a frame until it returns false.</summary>
        internal static readonly List<Func<bool>> tasks = new List<Func<bool>>();
        static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        internal static int pendingScene = -1, frameCount;
        internal static string sceneName;

        /// <summary>The scenes in build order: a name and the builder that makes its objects.</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

        /// <summary>Host hook: ends every object, time, input and the stand-ins' state, like a new launch.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
                DestroyNow(g);
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            tasks.Clear();
            pendingScene = -1;
            frameCount = 0;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
            Advertisements.Advertisement.Reset();
            ChartboostSDK.Chartboost.Reset();
            AdColony.Ads.Reset();
        }

        /// <summary>Host hook: loads a scene now, as the player does at launch.</summary>
        public static void Load(int index)
        {
            foreach (GameObject g in objects.Where(o => !o.transform.parent && !o.kept).ToList())
                DestroyNow(g);
            Time.timeSinceLevelLoad = 0;
            sceneName = Scenes[index].Key;
            loading = true;
            Scenes[index].Value();
            loading = false;
            foreach (MonoBehaviour b in sleeping.ToList())
                Wake(b);
            sleeping.Clear();
        }

        /// <summary>Host hook: one frame of dt unscaled seconds.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b && b.enabledCalled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // No LateUpdate pass follows Update in this stub, unlike Unity, which calls LateUpdate
            // on enabled behaviours after every Update pass.
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b && b.enabledCalled && b.started && b.enabled)
                    Call(b, "Update", null);
            }
            foreach (Coroutine c in routines.ToList())
            {
                if (routines.Contains(c) && c.frame < frameCount && Due(c))
                    Step(c);
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (Time.time >= i.due)
                {
                    invokes.Remove(i);
                    if (i.target)
                        Call(i.target, i.method, null);
                }
            }
            foreach (Func<bool> task in tasks.ToList())
            {
                if (!task())
                    tasks.Remove(task);
            }
            foreach (KeyValuePair<GameObject, float> d in destroys.ToList())
            {
                if (Time.time >= d.Value)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.Clear();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
        }

        /// <summary>
        /// Only WaitForSecondsRealtime delays a coroutine in this stub; any other yielded value,
        /// such as another Coroutine, resumes it on the next frame, whereas Unity waits for that
        /// coroutine to finish.
        /// </summary>
        static bool Due(Coroutine c)
        {
            WaitForSecondsRealtime w = c.wait as WaitForSecondsRealtime;
            return w == null || Time.unscaledTime >= c.until;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            WaitForSecondsRealtime w = c.wait as WaitForSecondsRealtime;
            if (w != null)
                c.until = Time.unscaledTime + w.waitTime;
        }

        /// <summary>Awake and OnEnable for every component of the object and its children that is
        /// now active; while a scene loads they wait until it is built.</summary>
        internal static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToList())
                Wake(c);
            foreach (Transform t in g.transform.children.ToList())
                Wake(t.gameObject);
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            GameObject g = c.gameObject;
            if (b == null || g.prefab || !b || !g.activeInHierarchy)
                return;
            if (loading)
            {
                if (!sleeping.Contains(b))
                    sleeping.Add(b);
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (!b)
                    return;
            }
            if (b.enabled && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        /// <summary>OnDisable for what was enabled in the hierarchy; its coroutines stop.</summary>
        internal static void Disable(GameObject g)
        {
            foreach (Transform t in g.transform.children.ToList())
                Disable(t.gameObject);
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                routines.RemoveAll(r => r.owner == b);
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Call(b, "OnDisable", null);
                }
            }
        }

        /// <summary>
        /// No OnDestroy is called in this stub, unlike Unity, which calls it on each awoken
        /// MonoBehaviour of a destroyed object.
        /// </summary>
        internal static void DestroyNow(GameObject g)
        {
            if (!g)
                return;
            if (g.activeInHierarchy)
                Disable(g);
            foreach (Transform t in g.transform.children.ToList())
                DestroyNow(t.gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            foreach (Component c in g.components)
                c.destroyed = true;
            objects.Remove(g);
            sleeping.RemoveAll(b => b.gameObject == g);
        }

        /// <summary>Host hook: turns an object built for a scene into a prefab, kept out of the scene.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            sleeping.RemoveAll(b => b.gameObject == g);
            g.prefab = true;
            foreach (Transform t in g.transform.children)
                Prefab(t.gameObject);
            return g;
        }

        internal static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            foreach (Component c in original.components)
            {
                Component n = c.GetType() == typeof(Transform) ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                if (n != copy.transform)
                    copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>Copies every component's fields, pointing references into the copied hierarchy
        /// at the copies.</summary>
        internal static void CopyFields(Dictionary<object, object> map)
        {
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (!(pair.Key is Component))
                    continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every field, private ones included, is copied in this stub, unlike Unity's
                    // Instantiate, which copies only serialized fields and leaves the rest at
                    // their initial values.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.DeclaringType == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion) || f.DeclaringType == typeof(MonoBehaviour))
                            continue;
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value != null && map.TryGetValue(value, out mapped))
                return mapped;
            Array array = value as Array;
            if (array != null && value.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>Calls a method by name as Unity does, public or not, with no argument or one.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            string key = b.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null)
                return;
            object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
                Start(b, routine);
        }

        /// <summary>Runs an action on the next frame.</summary>
        internal static void Later(Action action)
        {
            int frame = frameCount;
            tasks.Add(() =>
            {
                if (frameCount == frame)
                    return true;
                action();
                return false;
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        /// <summary>
        /// An unknown name gives index -1, which leaves pendingScene at -1, so nothing loads and
        /// nothing is reported; Unity logs an error for a scene that is not in the build.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.Scenes.FindIndex(s => s.Key == sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }
    }
}
