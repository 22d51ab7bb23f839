/*
 * Tests boot the game with Start, drive it through Commands lines and read what it prints from the
 * captured output, and the constructor does all the resetting before that. Dispose releases the
 * capture and deletes the prefs file. Exceptions the game logs are collected so that a test can
 * assert there were none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh: its own PlayerPrefs file, the engine and the scripts'
/// static fields as at start, standard output captured.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Holds the static field values as read the first time any test ran; they are shared by all
    /// tests in the process and written back by each constructor.
    /// </summary>
    static Dictionary<FieldInfo, object> initial;
    protected readonly StringWriter output = new StringWriter();
    protected readonly Commands commands;
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    protected readonly List<string> exceptions = new List<string>();

    protected GameTest()
    {
        // Invariant culture keeps printed numbers such as (11.00, -3.00) the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        ResetStatics();
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        UnityEngine.Purchasing.UnityPurchasing.answerPaid = false;
        Application.logMessageReceived += OnLog;
        commands = new Commands(output);
    }

    void OnLog(string message, string stackTrace, LogType type)
    {
        if (type == LogType.Exception) exceptions.Add(message + "\n" + stackTrace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Console.SetOut(console);
        File.Delete(prefs);
    }

    static void ResetStatics()
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Player).Assembly.GetTypes())
            {
                // Static fields of open generic types can't be read without type arguments.
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(all))
                {
                    // Constants and readonly fields are left out because they can't be written
                    // back.
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initial)
        {
            // A list is replaced by a new instance from its parameterless constructor, so items an
            // earlier test added don't carry over; other values go back as the same value or
            // reference.
            object value = pair.Value is IList ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value;
            pair.Key.SetValue(null, value);
        }
    }

    /// <summary>Starts the game as the player does, with these preferences already saved.</summary>
    protected void Start(params string[] savedPrefs)
    {
        File.WriteAllLines(prefs, savedPrefs);
        Commands.Boot();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) commands.Run(line);
    }

    /// <summary>What these commands print.</summary>
    protected string Said(params string[] lines)
    {
        // Marks the output length first, so only the text this call prints is returned.
        int from = output.GetStringBuilder().Length;
        Run(lines);
        return output.ToString().Substring(from);
    }

    /// <summary>What `show` prints now.</summary>
    protected string Screen() { return Said("show"); }

    protected static T Get<T>(string name) where T : Component
    {
        GameObject go = Commands.Find(name);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }
}
