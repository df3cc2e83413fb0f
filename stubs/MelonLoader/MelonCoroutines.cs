// Stand-in for MelonLoader's coroutines: routines a mod starts, resumed on the engine's frames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelonLoader;

public static class MelonCoroutines
{
    private static readonly List<IEnumerator> running = new();

    // Runs the routine to its first yield at once
    public static void Start(IEnumerator routine)
    {
        if (routine.MoveNext()) running.Add(routine);
    }

    // A frame: each routine whose wait has passed goes on to its next yield
    internal static void Resume()
    {
        foreach (IEnumerator routine in running.ToArray())
            if (!(routine.Current is WaitForSecondsRealtime wait && wait.keepWaiting) && !routine.MoveNext())
                running.Remove(routine);
    }
}
