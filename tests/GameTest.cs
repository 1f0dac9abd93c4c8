// Shared set-up: a fresh engine and fresh game singletons for every test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every scene test; xUnit builds a new instance per test, so the constructor's reset runs
/// before each one and Dispose resets the engine after it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        // For every type without a namespace in the game's assembly, nulls each static field whose
        // type is that same type, skipping readonly and const ones, so each singleton's next
        // instance is created afresh.
        foreach (Type t in typeof(GameData).Assembly.GetTypes().Where(t => t.Namespace == null))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
        // Clears every non-public instance field of IapManager.instance; the cast requires each
        // such field to be a HashSet<string>.
        foreach (FieldInfo f in typeof(IapManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            ((HashSet<string>)f.GetValue(IapManager.instance)).Clear();
        // The share test reads share.png back from this folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
    }

    public void Dispose() { Engine.Reset(); }

    protected static GameObject Find(string path) { return Engine.Find(path); }
    protected static void Click(string path) { Engine.Click(Find(path)); }
    protected static bool Printed(string text) { return Engine.printed.Any(l => l.Contains(text)); }
    protected static void NoExceptions() { Assert.DoesNotContain(Engine.printed, l => l.StartsWith("Exception")); }
    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        // One step lets the new scene's start-up code run before the caller asserts.
        Engine.Step();
    }
}
