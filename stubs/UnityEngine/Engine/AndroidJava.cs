// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass (Unity engine): a device stand-in answering the statics the code reads.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        /// <summary>android.os.Build$VERSION.SDK_INT is 28 (Android 9); other fields read as their default.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "android.os.Build$VERSION" && fieldName == "SDK_INT" && typeof(T) == typeof(int))
            {
                return (T)(object)28;
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
