// Stands in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the game's Android
// activity behind "com.unity3d.player.UnityPlayer".currentActivity, with the three methods the game
// calls: GetAndroidID, GetAppVersionName, ShowSplashAdActivity. Anything else fails as on a phone.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == UnityPlayer && fieldName == "currentActivity")
                return (FieldType)(object)new AndroidJavaObject(Activity);
            throw new Exception("java.lang.NoSuchFieldError: no static field '" + fieldName + "' in class " + className);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName);
        }

        object Invoke(string methodName)
        {
            if (className == Activity)
            {
                switch (methodName)
                {
                    case "GetAndroidID": return AndroidId();
                    case "GetAppVersionName": return AppVersionName();
                    case "ShowSplashAdActivity":
                        Debug.Log("[Android] the splash ad activity would show now");
                        return null;
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + className);
        }

        /// <summary>Made once for this device and kept in Engine.DataDir, 16 hex digits like Settings.Secure.ANDROID_ID.</summary>
        static string AndroidId()
        {
            string path = Path.Combine(Engine.DataDir, "android_id.txt");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Engine.DataDir);
                File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
            }
            return File.ReadAllText(path);
        }

        /// <summary>The version the game was built with: the Game assembly's (else the entry assembly's).</summary>
        static string AppVersionName()
        {
            Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game")
                ?? Assembly.GetEntryAssembly();
            return game.GetName().Version.ToString(3);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
