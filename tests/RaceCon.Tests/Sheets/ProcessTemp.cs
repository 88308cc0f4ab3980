using System.IO;
using System.Reflection;
using RaceCon.Common;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// ApplicationPaths builds the per-process temp folder from the entry assembly's company, which
    /// the test host does not carry (its UnitTestDetector looks for NUnit only): point it at the
    /// machine's temp folder, as the program's start would at its own.
    /// </summary>
    internal static class ProcessTemp
    {
        internal static void Ensure()
        {
            var field = typeof(ApplicationPaths).GetField("mTemporaryDirectory", BindingFlags.Static | BindingFlags.NonPublic);
            if (string.IsNullOrEmpty((string)field.GetValue(null)))
                field.SetValue(null, Path.Combine(Path.GetTempPath(), "RaceConTests") + Path.DirectorySeparatorChar);
        }
    }
}
