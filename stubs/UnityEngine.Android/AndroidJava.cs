// Stand-in for the engine's AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy and AndroidJavaException (not the engine's code):
// a plain stand-in device that knows only the Java classes the game's scripts call; any other class throws, as on a phone without it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>A Java object: its class name and the fields the stand-in device keeps for it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        internal List<AndroidJavaObject> items; // a java.util.List's elements

        /// <summary>new AndroidJavaObject("android.content.Intent").</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            AndroidDevice.Construct(this, args ?? Array.Empty<object>());
        }

        /// <summary>An object the device itself hands out.</summary>
        internal AndroidJavaObject(DeviceMade marker, string className) { this.className = className; }

        internal sealed class DeviceMade { internal static readonly DeviceMade Mark = new DeviceMade(); }

        public void Call(string methodName, params object[] args) =>
            AndroidDevice.Invoke(this, methodName, args ?? Array.Empty<object>());

        public T Call<T>(string methodName, params object[] args) =>
            Convert<T>(AndroidDevice.Invoke(this, methodName, args ?? Array.Empty<object>()));

        public void CallStatic(string methodName, params object[] args) =>
            AndroidDevice.InvokeStatic(className, methodName, args ?? Array.Empty<object>());

        public T CallStatic<T>(string methodName, params object[] args) =>
            Convert<T>(AndroidDevice.InvokeStatic(className, methodName, args ?? Array.Empty<object>()));

        public T Get<T>(string fieldName)
        {
            if (!fields.TryGetValue(fieldName, out var value))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + className);
            return Convert<T>(value);
        }

        public T GetStatic<T>(string fieldName) => Convert<T>(AndroidDevice.GetStatic(className, fieldName));

        public virtual void Dispose() { }

        public override string ToString() =>
            fields.TryGetValue("uriString", out var text) ? (string)text : className;

        static T Convert<T>(object value)
        {
            if (value == null) return default;
            if (value is T same) return same;
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(DeviceMade.Mark, className)
        {
            AndroidDevice.RequireClass(className);
        }
    }

    /// <summary>A C# object standing in for a Java interface; Java calls its methods by name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Calls this proxy's C# method of that name (public or private) with the arguments.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? Array.Empty<object>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName || method.GetParameters().Length != args.Length) continue;
                    object answer;
                    try { answer = method.Invoke(this, args); }
                    catch (TargetInvocationException e) { throw e.InnerException ?? e; }
                    catch (ArgumentException) { continue; } // argument types do not fit this overload
                    return answer as AndroidJavaObject;
                }
            }
            throw new AndroidJavaException("No such proxy method: " + GetType().Name + "." + methodName + " with " + args.Length + " argument(s)");
        }
    }
}
