using RaceCon.Common;

using System.Collections.Generic;
using System.Linq;

using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace RaceCon.ConfigurationPostProcessing;

/// <summary>Represents a task the packs and encrypts the plugin assembly.</summary>
public class PackAndEncrypt : Microsoft.Build.Utilities.Task
{
    /// <summary>Gets or sets the output path of the build.</summary>
    [Microsoft.Build.Framework.Required]
    public string OutputPath { get; set; }

    /// <summary>Gets or sets the assembly title.</summary>
    [Microsoft.Build.Framework.Required]
    public string AssemblyTitle { get; set; }

    /// <summary>When overridden in a derived class, executes the task.</summary>
    /// <returns><see langword="true"/> if the task successfully executed; otherwise, <see langword="false"/>.</returns>
    public override bool Execute()
    {
        // OutputPath is concatenated directly below, so it must end with a directory separator for
        // the zip and package to land inside outDir.
        string outDir = Path.GetDirectoryName(Path.GetFullPath(OutputPath));
        string zipPath = OutputPath + AssemblyTitle + ".zip";
        File.Delete(zipPath);
        string rcpPath = OutputPath + AssemblyTitle + ".rcp";

        // The zip itself also lies in outDir, so it is enumerated too unless absent at this point;
        // the previous package is excluded by name.
        IEnumerable<string> filesToZip = Directory.EnumerateFiles(outDir).Where(of => Path.GetFileName(of) != AssemblyTitle + ".rcp");
        var zip = new SafeZipFile(zipPath);
        zip.AddFiles(filesToZip, "");
        zip.Save();
        zip.Dispose();
        // The old package is removed first so the encryption writes a fresh file.
        File.Delete(rcpPath);
        EncryptDecryptFile.EncryptFile(zipPath, rcpPath);
        return true;
    }
}
