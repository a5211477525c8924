// Stand-in for Unity's UnityEngine.SystemInfo, WWW, AndroidJavaObject and AndroidJavaClass. The device
// is a plain PC: WWW reads local files (a path or file:// address) and calls no network (any other
// address is logged and fails), and there is no Android Java VM to reach.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => "PC";
    }

    public class WWW : CustomYieldInstruction
    {
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;
        public string text => Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!path.Contains("://") && File.Exists(path))
                bytes = File.ReadAllBytes(path);
            else if (path.Contains("://"))
            {
                Debug.Log("WWW " + url + ": no network");
                error = "no network";
            }
            else
                error = "file not found: " + path;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("AndroidJavaObject is only supported on Android"); }
        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
