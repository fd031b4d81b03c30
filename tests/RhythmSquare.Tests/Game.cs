using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// one data folder for the whole test run, set before anything reads it: the game takes its document path once
static class Game
{
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rsq-tests-" + System.Environment.ProcessId);

    [ModuleInitializer]
    internal static void Init() { Application.DataFolder = DataFolder; }

    public static void Fresh() { Loop.Reset(); }

    public static string File(string name) { return Path.Combine(midetorApplication.I.DocumentPath, name); }
}
