// Stand-ins for devices (not rebuilt here): the phone's vibrator reached through Android's Java
// bridge (AndroidJavaClass, AndroidJavaObject), Handheld, and the iPhone's haptics (TapticPlugin).
// Each call that reaches a device is written as a line, such as "vibrator: vibrate 100".
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("handheld: vibrate");
    }

    // A Java object known by name: a static field or a service it hands out is an object named after it.
    public class AndroidJavaObject
    {
        // The vibrator's methods that return nothing, with their argument types; a call to any other
        // throws, as Java's NoSuchMethodError does.
        private static readonly string[] methods = { "vibrate(Int64)", "vibrate(Int64[],Int32)", "cancel()" };
        private readonly string name;

        public AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string methodName, params object[] args)
        {
            string signature = methodName + "(" + string.Join(",", args.Select(a => a.GetType().Name)) + ")";
            if (!methods.Contains(signature))
            {
                throw new MissingMethodException(name, signature);
            }
            Console.WriteLine(name + ": " + string.Join(" ", args.Select(a => a is long[] pattern ? string.Join(",", pattern) : a.ToString()).Prepend(methodName)));
        }

        public T Call<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(args[0].ToString());
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
    }
}

namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Heavy
    }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback) => Console.WriteLine("taptic: impact " + feedback);
    }
}
