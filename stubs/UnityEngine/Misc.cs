/* Stand-in for UnityEngine's Time (simulated: 1/60 s frames, 0.02 s fixed steps), Application, SystemLanguage, Debug
   (prints a line), the script attributes, and placeholders for UnityEngine.Assertions, .Internal and .SocialPlatforms. */
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double fixedNow;
        internal static float frameDelta;
        internal static bool inFixed;

        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time => (float)(inFixed ? fixedNow : now);

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public enum SystemLanguage
    {
        English
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Always English here, whereas Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>
        /// Only prints the URL, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => EngineLoop.Print("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => EngineLoop.Print("Warning: " + message);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Empty in this stub, whereas Unity's Assert has checks such as IsTrue and AreEqual.
    /// </summary>
    public static class Assert
    {
    }
}

namespace UnityEngine.Internal
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExcludeFromDocsAttribute : Attribute
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
