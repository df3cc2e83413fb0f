// Stand-in for the unhollower runtime (Il2CppSystem, UnhollowerRuntimeLib): the managed side of the
// game's own objects and delegates, as unhollowed code passes them. Plain objects here, no Il2Cpp.
namespace Il2CppSystem
{
    public class Object
    {
        public T Cast<T>() where T : Object => (T)this;
    }

    // A System delegate handed to the game as one of its own delegate types
    public class Delegate : Object
    {
        internal System.Delegate method;
    }

    public class Action : Delegate
    {
        public void Invoke() => ((System.Action)method)();
    }

    public class Action<T> : Delegate { }

    public class Action<T1, T2, T3> : Delegate
    {
        public void Invoke(T1 arg1, T2 arg2, T3 arg3) => ((System.Action<T1, T2, T3>)method)(arg1, arg2, arg3);
    }
}

namespace Il2CppSystem.Collections.Generic
{
    public class List<T> : Object { }
}

namespace UnhollowerRuntimeLib
{
    public static class DelegateSupport
    {
        // A T that calls the given delegate; null for null
        public static T ConvertDelegate<T>(System.Delegate @delegate) where T : Il2CppSystem.Delegate, new() =>
            @delegate == null ? null : new T { method = @delegate };
    }
}
