namespace RaceCon.ConfigurationPostProcessing;

using System.Collections.Generic;

/// <summary>
/// Defines a method to process RaceCon user platform configuration files.
/// </summary>
/// <remarks>
/// The assembly can optionally specify the minimum required ConfigurationPostProcessing.dll version in its metadata: &lt;AssemblyMetadata("RequiredPluginSupport", "x.x.x.x")&gt;.
/// </remarks>
public interface IPlatformConfigurationPostProcessor
{
    /// <summary>
    /// Processes the platform configuration.
    /// </summary>
    /// <param name="operations">Provides methods to access and edit platform configuration files.</param>
    void Process(IPlatformConfigurationPostProcessorOperations operations);
}

/// <summary>
/// Defines methods to access and edit RaceCon user platform configuration files.
/// </summary>
public interface IPlatformConfigurationPostProcessorOperations
{
    /// <summary>
    /// Gets the configuration file names of the platform.
    /// </summary>
    /// <returns>The platform configuration file names.</returns>
    IEnumerable<string> GetConfigurationFileNames();

    /// <summary>
    /// Gets the file data of the specified platform configuration file.
    /// </summary>
    /// <returns>The platform configuration file data.</returns>
    /// <param name="fileName">The platform configuration file name.</param>
    byte[] GetConfigurationFile(string fileName);

    /// <summary>
    /// Adds a new configuration file or overwrites an existing one.
    /// </summary>
    /// <param name="fileName">The platform configuration file name.</param>
    /// <param name="data">The platform configuration file data.</param>
    void AddOrChangeConfigurationFile(string fileName, byte[] data);

    /// <summary>
    /// Removes the configuration file.
    /// </summary>
    /// <param name="fileName">The platform configuration file name.</param>
    void RemoveConfigurationFile(string fileName);

    /// <summary>
    /// Reports a configuration processing error.
    /// </summary>
    /// <param name="message">The error message.</param>
    void ReportError(string message);

    /// <summary>
    /// Reports a configuration processing warning.
    /// </summary>
    /// <param name="message">The warning message.</param>
    void ReportWarning(string message);
}
