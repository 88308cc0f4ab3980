/*
 * Outcomes of an import. Each carries a Description with the message text that explains it to the
 * user, and Ok is the only success value.
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    public enum ImportResult
    {
        [Description("Successful")]
        Ok,
        [Description("The file to import does not exist or is not found.")]
        FileNotFound,
        [Description("The imported file is invalid.")]
        FileInvalid,
        /// <summary>
        /// VersionNotSupported is about the application version that wrote the file.
        /// DatabaseVersionNotSupported, next, is about the database version inside it.
        /// </summary>
        [Description("The version the import file is created with is newer than the current application version to import into. "
            + "The import functionality supports backward compatibility, but doesn't support forward compatibility!")]
        VersionNotSupported,
        [Description("The database version of import file is not supported.")]
        DatabaseVersionNotSupported,
        [Description("Import could not be completed due to license constraints.")]
        DifferentLicense,
        [Description("The import file contains logger devices. These are not supported to import into this version.")]
        LoggerNotSupported,
        [Description("The import file is a project file. Project files may not be imported.")]
        ProjectFileNotSupported,
        [Description("The import folder could not be created. Project files may not be imported.")]
        ImportFolderNotCreated,
        /// <summary>
        /// FileAccessDenied covers files that can only be read directly from a device.
        /// ErrorOpeningFile covers files that are locked or otherwise inaccessible.
        /// </summary>
        [Description("The import file is only accessible if directly read from a device.")]
        FileAccessDenied,
        [Description("The import file is not accessible or used by another process.")]
        ErrorOpeningFile,
    }
}
