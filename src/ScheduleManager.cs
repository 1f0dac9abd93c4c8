using System;
using System.Collections;
using UnityEngine;

// Runs an action later, on a runner object kept across scenes.
public class ScheduleManager : MonoBehaviour
{
    private static ScheduleManager runner;

    // Runs action after delay, times times, delay apart. Time is never scaled here, so
    // ignoreTimeScale changes nothing.
    public static void Schedule(Action action, float delay, bool ignoreTimeScale, int times)
    {
        if (runner == null)
        {
            runner = new GameObject("ScheduleManager").AddComponent<ScheduleManager>();
            DontDestroyOnLoad(runner.gameObject);
        }
        runner.StartCoroutine(Run(action, delay, times));
    }

    static IEnumerator Run(Action action, float delay, int times)
    {
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
