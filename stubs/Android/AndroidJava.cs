// Stand-in for the engine's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaProxy): calls go to the device stand-ins by method name.
using System;
using System.Linq;
using System.Reflection;
using AndroidDevice;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal object m_Target;

        internal AndroidJavaObject(object target) { m_Target = target; }

        public AndroidJavaObject(string className, params object[] args) { m_Target = Device.Instance(className); }

        public void Call(string methodName, params object[] args) { Device.Invoke(m_Target, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Device.Convert<T>(Device.Invoke(m_Target, methodName, args)); }
        /// <summary>
        /// Does nothing in this stub; in Unity, Dispose releases the Java reference the object
        /// holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_ClassName;

        public AndroidJavaClass(string className) : base((object)null) { m_ClassName = className; }

        public T GetStatic<T>(string fieldName) { return Device.Convert<T>(Device.Static(m_ClassName, fieldName)); }
        public void CallStatic(string methodName, params object[] args) { Device.Invoke(Device.Static(m_ClassName, null), methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Device.Convert<T>(Device.Invoke(Device.Static(m_ClassName, null), methodName, args)); }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Called by the Java side: runs the C# method of that name.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException(javaInterface, methodName);
            m.Invoke(this, args);
            // This stub drops the method's result and returns null, whereas Unity passes the
            // return value back to Java.
            return null;
        }
    }
}
