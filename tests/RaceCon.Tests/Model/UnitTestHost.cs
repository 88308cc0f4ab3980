using System.Reflection;
using System.Reflection.Emit;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace RaceCon.Tests.Model
{
    /// <summary>
    /// The program knows a unit-test run (UnitTestDetector, read by ApplicationPaths, the model and
    /// the device layer) by a loaded "nunit.framework" assembly. These tests run under xunit, so
    /// an empty assembly of that name is made before any of the program's types is touched.
    /// </summary>
    internal static class UnitTestHost
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void MarkUnitTestRun() =>
            System.AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("nunit.framework"), AssemblyBuilderAccess.Run);
    }

    [Xunit.CollectionDefinition("Project model", DisableParallelization = true)]
    public class ProjectModelCollection { }
}
