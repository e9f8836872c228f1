// Stand-in for the Unity engine (not Unity itself): time, input, saved preferences, the log, web
// requests, waits, the plain components and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows the host's stepped unscaled time rather than the wall clock, unlike Unity, where
        /// it counts real seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>The host sets the input for one frame; it is cleared when the frame ends.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        /// <summary>
        /// An axis that was never set gives 0 in this stub, while Unity throws for an axis missing
        /// from its input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>Host hook.</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>Host hook.</summary>
        public static void SetTouches(params Touch[] current)
        {
            touches = current;
        }

        internal static void Clear()
        {
            axes.Clear();
            touches = new Touch[0];
        }
    }

    /// <summary>Kept in a small file in the working directory, written at each Set.</summary>
    public static class PlayerPrefs
    {
        public const string path = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        static string Get(string key, char type)
        {
            string v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v.Substring(1) : null;
        }

        static void Set(string key, char type, string value)
        {
            Values[key] = type + value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(path);
        }

        internal static void Reload()
        {
            values = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    /// <summary>A real HTTP GET that honours the usual proxy settings; it is done before the
    /// constructor returns, so a coroutine that yields it goes on in the next frame.</summary>
    public class WWW : IDisposable
    {
        public string error { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// Unlike Unity's WWW, the body is thrown away and no text or bytes are exposed; a failed
        /// status becomes error as the code and reason phrase, and any exception becomes its
        /// innermost message.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }

        /// <summary>The response is read whole in the constructor, so nothing is left to release.</summary>
        public void Dispose()
        {
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8f) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
