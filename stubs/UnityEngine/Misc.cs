// Stand-in for Unity's Application, Screen, Debug, RuntimePlatform, UnityException, the script attributes,
// ISerializationCallbackReceiver and AndroidJavaClass/AndroidJavaObject (no engine and no device here:
// a Java call is logged and returns the default value, as on a desktop).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        /// <summary>Stand-in-only: set by Quit(); the start ends when it is true.</summary>
        public static bool QuitRequested;

        /// <summary>The program's folder.</summary>
        public static string dataPath
        {
            // Unity points this at the game's data folder, not at the program's own folder.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        /// <summary>The GAME_DATA_PATH environment variable if set, else the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity uses a per-user folder chosen by the platform instead of an environment
                // variable or the working folder.
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Directory.GetCurrentDirectory() : path;
            }
        }

        /// <summary>
        /// This stub always reports LinuxPlayer, whereas Unity reports the platform that is
        /// actually running, such as Android on a phone.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit()
        {
            // This only sets the flag, whereas Unity's Quit closes the player.
            QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub always reports 1080 by 1920, whereas Unity gives the current screen size in
        /// pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("WARNING: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public sealed class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>AddComponent adds the required components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>No Java here: each call is logged and gives the default value.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        internal AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava: " + m_ClassName + "." + methodName + Args(args) + " (no device)");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava: " + m_ClassName + "." + fieldName + " (no device)");
            return default(T);
        }

        public void Dispose()
        {
        }

        static string Args(object[] args)
        {
            if (args == null || args.Length == 0) return "()";
            var parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++) parts[i] = args[i] == null ? "null" : args[i].ToString();
            return "(" + string.Join(", ", parts) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            Debug.Log("AndroidJava: class " + className + " (no device)");
        }
    }
}
