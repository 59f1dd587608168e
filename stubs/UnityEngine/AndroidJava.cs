// Stand-in for the Unity engine (UnityEngine): the bridge to Java on Android. The Java class is
// the loaded .NET class whose full name is the Java name; GetStatic reads its static field or
// property, Call invokes a method by name with the arguments; a missing class throws as JNI would.
using System;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly object target;
        internal readonly Type javaClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = FindClass(className);
            target = Activator.CreateInstance(javaClass, args);
        }

        internal AndroidJavaObject(object target, Type javaClass)
        {
            this.target = target;
            this.javaClass = javaClass;
        }

        internal static Type FindClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className, false);
                if (type != null) return type;
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic;

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value, value.GetType());
            return (T)Messages.Convert(value, typeof(T));
        }

        object Read(string fieldName, BindingFlags kind)
        {
            FieldInfo field = javaClass.GetField(fieldName, Members | kind);
            if (field != null) return field.GetValue(target);
            PropertyInfo property = javaClass.GetProperty(fieldName, Members | kind);
            if (property != null) return property.GetValue(target);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        object Invoke(string methodName, BindingFlags kind, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo method in javaClass.GetMethods(Members | kind))
            {
                ParameterInfo[] parameters = method.GetParameters();
                // The first method with this name and argument count is taken, whatever its
                // parameter types, while Unity matches a signature built from the arguments'
                // types.
                if (method.Name != methodName || parameters.Length != args.Length) continue;
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++) converted[i] = Messages.Convert(args[i], parameters[i].ParameterType);
                try
                {
                    return method.Invoke(target, converted);
                }
                catch (TargetInvocationException e)
                {
                    // The inner exception is rethrown as it is, while Unity reports a Java
                    // exception from the call as an AndroidJavaException.
                    throw e.InnerException ?? e;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, BindingFlags.Instance, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(methodName, BindingFlags.Instance, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, BindingFlags.Static, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(methodName, BindingFlags.Static, args)); }
        public FieldType Get<FieldType>(string fieldName) { return Wrap<FieldType>(Read(fieldName, BindingFlags.Instance)); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Wrap<FieldType>(Read(fieldName, BindingFlags.Static)); }

        /// <summary>
        /// This does nothing here, while Unity's Dispose frees the reference held into the Java VM.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base((object)null, FindClass(className)) { }
    }
}
