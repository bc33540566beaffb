// Stand-in for Unity's bridge to Java on Android: AndroidJavaClass finds the C# class of the same full
// name (the device and SDK stand-ins in stubs/Android) and calls its static members by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type type;
        protected readonly object instance;

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        protected object Invoke(string methodName, object[] args)
        {
            // Methods are matched by name and argument count only, and the first match wins;
            // arguments are converted with Convert.ChangeType. Unity instead builds a JNI
            // signature from the argument types.
            BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in " + type.FullName);
            object[] converted = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            try { return m.Invoke(instance, converted); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null) { }

        private static Type Find(string className)
        {
            Type t = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            object value = f != null ? f.GetValue(null) : type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return value is T typed ? typed : (T)(object)new AndroidJavaObject(value.GetType(), value);
        }
    }
}
