using RaceCon.Common;

using System;
using System.Linq;
using System.Reflection;

using AppDomain = System.AppDomain;
using File = System.IO.File;

namespace RaceCon.ConfigurationPostProcessing;

/// <summary>Represents a task that returns the required plugin support version.</summary>
public class GetRequiredPluginSupport : Microsoft.Build.Utilities.Task
{
    /// <summary>Gets or sets the required plugin support version.</summary>
    [Microsoft.Build.Framework.Output]
    public string RequiredPluginSupport { get; set; }

    /// <summary>When overridden in a derived class, executes the task.</summary>
    /// <returns><see langword="true"/> if the task successfully executed; otherwise, <see langword="false"/>.</returns>
    public override bool Execute()
    {
        // The output is the version constant compiled into this assembly, so plugins built with
        // this task record the support version they were built against.
        RequiredPluginSupport = ConfigurationPostProcessingAssemblyInfo.AssemblyVersion;
        return true;
    }
}

internal class GetRequiredPluginSupportMetadataReader : MarshalByRefObject
{
    /// <summary>
    /// Returns null when the assembly carries no RequiredPluginSupport metadata; only the first
    /// matching attribute is used.
    /// </summary>
    public Version GetRequiredPluginSupport(string path)
    {
        // Loading the plugin assembly loads it into the current domain; a malformed version string
        // makes the Version constructor throw.
        return Assembly.LoadFrom(path)
            .CustomAttributes
            .Where(x => x.AttributeType == typeof(AssemblyMetadataAttribute) && x.ConstructorArguments[0].Value.ToString() == "RequiredPluginSupport")
            .Select(x => new Version(x.ConstructorArguments[1].Value.ToString()))
            .FirstOrDefault();
    }
}
