using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// one data folder for the whole test run, set before anything reads it: the game takes its document path once
static class Game
{
    /// <summary>
    /// The process id in the name keeps two test processes out of each other's folder.
    /// </summary>
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rsq-tests-" + System.Environment.ProcessId);

    /// <summary>
    /// A module initializer runs before any other code in this assembly, so the path is set before
    /// the game first reads it.
    /// </summary>
    [ModuleInitializer]
    internal static void Init() { Application.DataFolder = DataFolder; }

    // a new install on a new process: nothing saved, the game's statics as they start, a fresh player
    public static void Fresh()
    {
        foreach (string entry in Directory.GetFileSystemEntries(DataFolder))
            if (Directory.Exists(entry)) Directory.Delete(entry, true); else System.IO.File.Delete(entry);
        // each singleton anew (a scene object's registers as it wakes), but the application object, whose parts the start
        // registers again: the old install's sockets may still call on it from their threads as they close
        foreach (System.Type type in typeof(rsqMain).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (f.FieldType == type && type != typeof(midetorApplication) && !f.IsInitOnly && !f.IsLiteral && !type.ContainsGenericParameters)
                    f.SetValue(null, typeof(Component).IsAssignableFrom(type) ? null : System.Activator.CreateInstance(type, true));
        // The loop resets after the statics, so no frame runs with the old install's objects.
        Loop.Reset();
    }

    public static string File(string name) { return Path.Combine(midetorApplication.I.DocumentPath, name); }
}
