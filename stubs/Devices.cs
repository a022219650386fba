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
        private readonly string name;

        public AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string methodName, params object[] args)
        {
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
