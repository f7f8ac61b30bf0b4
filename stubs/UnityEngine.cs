// Stand-in for the game engine: only the members that this project calls, and the frame loop that the
// host runs. It draws nothing; AndroidJavaObject prints what the native side would receive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Only null is false here; Unity also treats destroyed objects as false.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;
}

public class GameObject : Object
{
    public string name;
    public bool activeSelf = true;
    readonly List<MonoBehaviour> components = new();

    public GameObject(string name) => this.name = name;

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : MonoBehaviour => (T)AddComponent(typeof(T));

    public MonoBehaviour AddComponent(Type type)
    {
        // Unity calls Awake at once on AddComponent; this stub never calls Awake.
        var component = (MonoBehaviour)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        MonoBehaviour.starting.Add(component);
        return component;
    }

    /// <summary>
    /// A method that no component has is skipped silently, whereas Unity's default SendMessage logs
    /// an error.
    /// </summary>
    public void SendMessage(string methodName, string value = null) => components.ForEach(c => MonoBehaviour.Invoke(c, methodName, value));
}

public class MonoBehaviour : Object
{
    internal static readonly List<MonoBehaviour> starting = new();
    static readonly List<Coroutine> running = new();
    internal static double Now => Environment.TickCount64 / 1000.0;

    public GameObject gameObject;

    public static void NewScene()
    {
        starting.Clear();
        running.Clear();
        Application.quitting = false;
    }

    /// <summary>Runs frames for the given seconds, ending early after Application.Quit or once until holds.</summary>
    public static void RunFrames(float seconds, Func<bool> until = null)
    {
        double end = Now + seconds;
        while (Now < end && !Application.quitting && !(until?.Invoke() ?? false))
        {
            var started = starting.ToArray();
            starting.Clear();
            Array.ForEach(started, c => Invoke(c, "Start", null));
            Array.ForEach(running.ToArray(), co => co.Step());
            running.RemoveAll(co => co.done);
            System.Threading.Thread.Sleep(10);
        }
    }

    internal static void Invoke(object target, string methodName, string value)
    {
        var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var co = new Coroutine(routine);
        running.Add(co);
        co.Step();
        return co;
    }

    public void StopCoroutine(Coroutine co) => co.done = true;
}

public class Coroutine
{
    readonly IEnumerator routine;
    internal bool done;

    internal Coroutine(IEnumerator routine) => this.routine = routine;

    /// <summary>Whether what the routine last yielded has passed: a frame, the seconds, or the other coroutine.</summary>
    bool Ready => routine.Current switch
    {
        WaitForSeconds wait => MonoBehaviour.Now >= wait.until,
        Coroutine co => co.done,
        _ => true
    };

    internal void Step()
    {
        if (done || !Ready)
        {
            return;
        }
        try
        {
            done = !routine.MoveNext();
        }
        catch (Exception e)
        {
            done = true;
            Debug.LogError(e);
        }
    }
}

public class WaitForSeconds
{
    internal readonly double until;

    public WaitForSeconds(float seconds) => until = MonoBehaviour.Now + seconds;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Application
{
    public static string version = "1.0";
    public static string identifier = "com.example.panorama";
    internal static bool quitting;

    public static void Quit()
    {
        Debug.Log("Application.Quit");
        quitting = true;
    }
}

public static class SystemInfo
{
    /// <summary>
    /// Gives the machine name, not Unity's per-device identifier.
    /// </summary>
    public static string deviceUniqueIdentifier => Environment.MachineName;
}

public class AndroidJavaObject
{
    /// <summary>
    /// The class name is ignored and Call only prints; Unity would create that Java class and
    /// invoke its methods.
    /// </summary>
    public AndroidJavaObject(string className) { }

    public void Call(string methodName, params object[] args) => Console.WriteLine("native: " + methodName + "(" + string.Join(", ", args) + ")");

    public T Call<T>(string methodName, params object[] args)
    {
        Call(methodName, args);
        return default;
    }
}
