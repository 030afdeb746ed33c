// Stand-in for the Unity engine (UnityEngine): the plain engine types and attributes these scripts name.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int Max(int a, int b) => a > b ? a : b;
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard error and ignores context, which Unity uses to link the logged
        /// message to that object.
        /// </summary>
        public static void LogError(object message, Object context = null) => Console.Error.WriteLine(message);
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.UIElements
{
    public class VisualElement { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
