// Stand-in for the game engine's value types and static services (UnityEngine): vectors, Mathf,
// Random, Time, Input, Application, Screen, Debug, Resources and the attributes the scripts use.
// Not the engine: a plain replacement, driven by EngineLoop.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Engine value types and static services written as plain C#, with time that moves only
    /// through the internal Time.Advance, in fixed 1/60 s frames.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Holds a rotation as Euler angles.
    /// </summary>
    public struct Quaternion
    {
        /// <summary>
        /// Unlike Unity's Quaternion, which stores x, y, z and w, this one keeps Euler angles.
        /// </summary>
        internal Vector3 mEulerAngles;

        internal Quaternion(Vector3 eulerAngles)
        {
            mEulerAngles = eulerAngles;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        public static void InitState(int seed)
        {
            sRandom = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return sRandom.Next(min, max);
        }
    }

    /// <summary>
    /// Frames of a fixed 1/60 s. time and deltaTime follow timeScale; the unscaled values don't.
    /// </summary>
    public static class Time
    {
        internal const float FRAME = 1f / 60;
        internal static double sTime;
        private static double sRealtime;

        public static float timeScale { get; set; } = 1;

        public static float time
        {
            get { return (float)sTime; }
        }

        public static float deltaTime
        {
            get { return FRAME * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FRAME; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)sRealtime; }
        }

        public static int renderedFrameCount { get; private set; }

        /// <summary>
        /// Unlike Unity, every frame is FRAME long, so deltaTime never varies and
        /// realtimeSinceStartup grows by FRAME per call, not with the wall clock.
        /// </summary>
        internal static void Advance()
        {
            sTime += deltaTime;
            sRealtime += FRAME;
            renderedFrameCount++;
        }

        internal static void Reset()
        {
            sTime = 0;
            timeScale = 1;
        }
    }

    public static class Input
    {
        internal static bool sMouseDown;

        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can report a press here, while Unity reports the other mouse buttons
            // too.
            return button == 0 && sMouseDown;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, ChineseSimplified, Czech,
        Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath { get; internal set; } = Path.GetFullPath("save");

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// The machine's UI language: zh gives ChineseSimplified, others their English name.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    return SystemLanguage.ChineseSimplified;
                }
                SystemLanguage language;
                string english = culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName;
                return Enum.TryParse(english, out language) ? language : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 720 by 1280, unlike Unity, which reports the real screen or window size.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/&lt;path&gt;.xml beside the program as a TextAsset; null when missing.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            // Only a TextAsset from an .xml file loads, while Unity's Resources.Load also takes
            // other asset types and other text extensions.
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so unlike Unity, adding a script does not add the components it
        /// requires.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
