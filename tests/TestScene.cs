using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in player for each test, and the few steps a scene does for the game's objects.</summary>
public abstract class TestScene : IDisposable
{
    protected readonly List<string> errors = new List<string>();

    protected TestScene()
    {
        Host.Reset();
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "standin-tests", Guid.NewGuid().ToString("N"));
        CollectErrors();
    }

    /// <summary>Collects the errors and exceptions that the log receives, until the host is reset.</summary>
    protected void CollectErrors()
    {
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
        };
    }

    /// <summary>The errors the log received, less the "Failed to ..." ones that GameBehaviour logs when no Steam client runs.</summary>
    protected List<string> UnexpectedErrors()
    {
        return errors.FindAll(e => !e.StartsWith("Failed to"));
    }

    /// <summary>Adds a component to a new object, sets its inspector fields, as a scene holds it.</summary>
    protected static T Place<T>(string name, Action<T> inspector = null) where T : Component
    {
        T component = null;
        Host.Build(() =>
        {
            component = new GameObject(name).AddComponent<T>();
            inspector?.Invoke(component);
        });
        return component;
    }

    /// <summary>Runs frames until the condition holds; fails after a minute of game time.</summary>
    protected static void RunUntil(Func<bool> condition)
    {
        for (int frame = 0; !condition(); frame++)
        {
            if (frame > 1800) throw new TimeoutException("the condition never held");
            Host.Step();
        }
    }

    /// <summary>A port on this machine that no server listens on, for a test's own stand-in server.</summary>
    protected static int FreePort()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Sets a private [SerializeField] field, the class's own or a base class's, as the inspector does.</summary>
    protected static void Serialized(object component, string field, object value)
    {
        Type type = component.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).SetValue(component, value);
    }

    /// <summary>An object of one of the host's private serializable settings classes, its fields set, as the inspector holds it.</summary>
    protected static object Config(object host, string type, params object[] fields)
    {
        object config = Activator.CreateInstance(host.GetType().GetNestedType(type, BindingFlags.NonPublic), true);
        for (int i = 0; i < fields.Length; i += 2) Serialized(config, (string)fields[i], fields[i + 1]);
        return config;
    }

    /// <summary>An array of one of the host's private settings classes, holding the given objects.</summary>
    protected static Array Configs(object host, string type, params object[] configs)
    {
        Array array = Array.CreateInstance(host.GetType().GetNestedType(type, BindingFlags.NonPublic), configs.Length);
        for (int i = 0; i < configs.Length; i++) array.SetValue(configs[i], i);
        return array;
    }

    /// <summary>The compass heading of a direction in degrees, clockwise from world forward (z) about the up axis.</summary>
    protected static float Heading(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }

    /// <summary>An object with an AudioSource that holds a blank clip of the given length, as a scene holds a sound.</summary>
    protected static AudioSource Sound(string name, float length = 1f)
    {
        AudioSource source = new GameObject(name).AddComponent<AudioSource>();
        source.clip = new AudioClip(name, length);
        return source;
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(Host.PersistentDataPath)) Directory.Delete(Host.PersistentDataPath, true);
    }
}

/// <summary>Pumps UpdateAction every frame, as GameBehaviour.Update does in the game.</summary>
public class UpdateActionPump : MonoBehaviour
{
    void Update()
    {
        UpdateAction.Update();
    }
}
