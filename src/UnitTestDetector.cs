/*
 * Detects once whether an NUnit framework assembly is loaded and exposes that as a flag.
 */
using System;
using System.Runtime.CompilerServices;

public sealed class CoverageExcludeAttribute : Attribute { }

public static class UnitTestDetector
{
    private static readonly bool mRunningFromUnitTest;

    static UnitTestDetector()
    {
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
            // Only assemblies already loaded when the static constructor runs are checked; the
            // name prefix match ignores case.
            if (a.FullName.ToLowerInvariant().StartsWith("nunit.framework"))
            {
                mRunningFromUnitTest = true;
                break;
            }
        }
    }

    public static bool IsRunningFromUnitTest => mRunningFromUnitTest;
}
