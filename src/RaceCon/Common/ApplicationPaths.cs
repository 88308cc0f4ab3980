using Common;
using Common.Properties;
using RaceCon.Common.Licensing;
using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime;

namespace RaceCon.Common
{
    /// <summary>
    /// Helper class that contains all paths that are used in the whole RaceCon application
    /// </summary>
    public sealed class ApplicationPaths
    {
        #region Private definitions

        /// <summary>
        /// Only the Type is kept, and it is passed to RcLogger as the log source for every message
        /// from this class.
        /// </summary>
        private static readonly Type logger = typeof(ApplicationPaths);

        /// <summary>
        /// This file name is placed directly under UnversionedAppDataPath by
        /// GetEmergencyProjectPath.
        /// </summary>
        private const string EmergencyProjectName  = "RCEmergencyProject.rlp";
        /// <summary>
        /// Suffix appended to a type name to form the settings key that holds that type's last
        /// clone folder.
        /// </summary>
        private const string CLONE_PATH_END        = "LastClonePath";
        /// <summary>
        /// Suffix appended to a type name to form the settings key that holds that type's last
        /// configuration file folder.
        /// </summary>
        private const string CONFIG_PATH_END       = "LastConfigurationFilePath";
        /// <summary>
        /// Subfolder of UnversionedAppDataPath under which each process gets its own temporary
        /// folder, named by process id.
        /// </summary>
        private const string TemporaryPathPart     = "Temp";
        /// <summary>
        /// Every remembered-folder property falls back to the user's Documents folder when its
        /// stored value is no longer a folder.
        /// </summary>
        private static readonly string mDefaultPath= Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// These values are only defaults. Outside unit tests, the static constructor replaces them
        /// with the entry assembly's company and product version, so CompanyName also decides the
        /// shared data folder name.
        /// </summary>
        public static readonly string CompanyName  = "Ixdalin Motorsport";
        public static readonly string ProductName  = "RaceCon";
        public static readonly string ProductVersion = "9999.9.9.9";

        /// <summary>
        /// Holds the computed temporary directory path to keep us from iterating over the filesystem frequently
        /// </summary>
        private static string mTemporaryDirectory;

        /// <summary>
        /// A DriveInfo instance that represents the drive containing the unversioned application data
        /// </summary>
        private static readonly DriveInfo mTempDriveInfo;

        #region OpenFileDialog

        /// <summary>
        /// Open file dialog instance
        /// </summary>
        private static System.Windows.Forms.OpenFileDialog mOpenFileDlg;

        #endregion

        #region SaveFileDialog

        /// <summary>
        /// Safe file dialog instance
        /// </summary>
        private static System.Windows.Forms.SaveFileDialog mSaveFileDlg;

        #endregion

        #region FolderBrowserDialog

        /// <summary>
        /// Folder benowser dialog instance
        /// </summary>
        private static System.Windows.Forms.FolderBrowserDialog mFolderBrowserDlg;

        #endregion

        #region Print dialog

        /// <summary>
        /// Print dialog instance
        /// </summary>
        private static System.Windows.Forms.PrintDialog mPrintDlg;

        #endregion Print dialog
        /// <summary>
        /// The minimal free space (in bytes) used for the temporary folder
        /// </summary>
        private const long MIN_FREE_SPACE = 1 * 1024 * 1024 * 1024;

        #endregion

        /// <summary>
        /// The application data path that does not depend on the application version
        /// </summary>
        public static readonly string UnversionedAppDataPath;

        #region Properties

        /// <summary>
        /// Gets or sets the full path of the last export or import path that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastExportImportPath
        {
            // A stored folder that has since been deleted or renamed is replaced by the default
            // and written back, so later reads skip the check.
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastExportImportPath))
                {
                    RcSettings.Default.AppLastExportImportPath  = mDefaultPath;
                }

                return RcSettings.Default.AppLastExportImportPath ;
            }
            set
            {
                try
                {
                    // ToDirectory receives mDefaultPath as its fallback argument. Failures are
                    // logged rather than passed to the caller.
                    RcSettings.Default.AppLastExportImportPath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastExportImportPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastSyslogPath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the last syslog directory that was used,
        /// otherwise it returns the log file path.
        /// </summary>
        public static string AppLastSyslogPath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastSyslogPath))
                {
                    // Unlike the other remembered folders, the syslog folder falls back to the log
                    // folder and not to Documents.
                    RcSettings.Default.AppLastSyslogPath  = LogFilePath;
                }

                return RcSettings.Default.AppLastSyslogPath ;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastSyslogPath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastRecordingPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastSyslogPath = LogFilePath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the main recording path that was used or that is going to
        /// be used, otherwise it returns the default path.
        /// </summary>
        public static string AppLastRecordingPath
        {
            // When the stored folder is missing, the recordings subfolder of the shared data
            // folder is created and remembered. If that fails, Documents is used instead.
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastRecordingPath))
                {
                    // Init the Last Recording Path with a default value
                    try
                    {
                        // strRecordingsDir comes from settings, so the default recordings folder
                        // moves if that setting changes.
                        string recordingsPathDefault = Path.Combine(UnversionedAppDataPath, RcSettings.Default.strRecordingsDir);
                        if (!Directory.Exists(recordingsPathDefault))
                        {
                            Directory.CreateDirectory(recordingsPathDefault);
                        }
                        RcSettings.Default.AppLastRecordingPath = recordingsPathDefault;
                    }
                    catch (Exception eX)
                    {
                        RcLogger.Error(logger, "Error storing the value for the AppLastRecordingPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                        RcSettings.Default.AppLastRecordingPath  = mDefaultPath;
                    }
                }

                return RcSettings.Default.AppLastRecordingPath ;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastRecordingPath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error setting the AppLastRecordingPath value.", eX);
                }
            }
        }

        /// <summary>
        /// Gets the path of the last WD server path that was used,
        /// otherwise it returns the default projects path.
        /// </summary>
        public static string AppLastWdServerPath
        {
            // This property has no setter. It falls back to the same "<product> <Projects>" folder
            // under Documents that AppLastProjectPath uses, and creates it if needed.
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastWDServerPath))
                {
                    try
                    {
                        string projectsPathDefault = Path.Combine(mDefaultPath, ProductName + " " + App.Properties.Resources.strProjects);
                        if (!Directory.Exists(projectsPathDefault))
                        {
                            Directory.CreateDirectory(projectsPathDefault);
                        }
                        RcSettings.Default.AppLastWDServerPath = projectsPathDefault;
                    }
                    catch (Exception eX)
                    {
                        RcLogger.Error(logger, "Error storing the value for the AppLastWdServerPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                        RcSettings.Default.AppLastWDServerPath = mDefaultPath;
                    }
                }

                return RcSettings.Default.AppLastWDServerPath;
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last exported logger table that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastExportLoggerTablePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastExportLoggerTablePath))
                {
                    RcSettings.Default.AppLastExportLoggerTablePath  = mDefaultPath;
                }

                return RcSettings.Default.AppLastExportLoggerTablePath ;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastExportLoggerTablePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error setting the AppLastExportLoggerTablePath value.", eX);
                }
            }
        }

        /// <summary>
        /// This follows the same pattern as the other remembered folders: a missing folder resets
        /// to Documents, and values are reduced to their folder before storing.
        /// </summary>
        public static string AppLastActionWpSavePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastActionWpSavePath))
                {
                    RcSettings.Default.AppLastActionWpSavePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastActionWpSavePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastActionWpSavePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error setting the AppLastActionWpSavePath value.", eX);
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last parameter file that was saved or loaded (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastActionExportParFilePath
        {
            // The property name differs from its settings key. Reads and writes go to
            // AppLastActionSaveLoadParFilePath.
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastActionSaveLoadParFilePath))
                {
                    RcSettings.Default.AppLastActionSaveLoadParFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastActionSaveLoadParFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastActionSaveLoadParFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error setting the AppLastActionExportParFilePath value.", eX);
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last configuration file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastConfigFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastConfigurationFilePath))
                {
                    RcSettings.Default.AppLastConfigurationFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastConfigurationFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastConfigurationFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastConfigFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastConfigurationFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last export file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastExportFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastExportFilePath))
                {
                    RcSettings.Default.AppLastExportFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastExportFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastExportFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastExportFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastExportFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last DBC file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastDbcFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastDbcFilePath))
                {
                    RcSettings.Default.AppLastDbcFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastDbcFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastDbcFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastDbcFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastDbcFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last status block INI file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastStatusBlockIniFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastStatusBlockIniFilePath))
                {
                    RcSettings.Default.AppLastStatusBlockIniFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastStatusBlockIniFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastStatusBlockIniFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastStatusBlockIniFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastStatusBlockIniFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last background image file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastBackgroundImageFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastBackgroundImageFilePath))
                {
                    RcSettings.Default.AppLastBackgroundImageFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastBackgroundImageFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastBackgroundImageFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastBackgroundImageFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastBackgroundImageFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last log file that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastLogFilePath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastLogFilePath))
                {
                    RcSettings.Default.AppLastLogFilePath = mDefaultPath;
                }

                return RcSettings.Default.AppLastLogFilePath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastLogFilePath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastLogFilePath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastLogFilePath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the full path of the last justage data that was used (if any),
        /// otherwise it returns a default value.
        /// </summary>
        public static string AppLastJustageDataPath
        {
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastJustageDataPath))
                {
                    RcSettings.Default.AppLastJustageDataPath = mDefaultPath;
                }

                return RcSettings.Default.AppLastJustageDataPath;
            }
            set
            {
                try
                {
                    RcSettings.Default.AppLastJustageDataPath = value.ToDirectory(mDefaultPath);
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastJustageDataPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastJustageDataPath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Gets root path where the license should be stored
        /// </summary>
        public static string LicensePath
        {
            // Licences live in the shared, version-independent data folder, so every installed
            // version sees the same store.
            get { return Path.Combine(UnversionedAppDataPath, "Licenses"); }
        }

        /// <summary>
        /// Gets the root path where logs should be stored
        /// </summary>
        public static string LogFilePath
        {
            // The log folder is derived on each call and is not created here.
            get { return Path.Combine(UnversionedAppDataPath, "Logs"); }
        }

        /// <summary>
        /// Gets or sets the full path of the last project that was loaded or saved to,
        /// otherwise it returns the default path.
        /// </summary>
        public static string AppLastProjectPath
        {
            // The default project folder is "<ProductName> <localised Projects>" under Documents,
            // and it is created on demand.
            get
            {
                // check first if the directory exists
                if (!Directory.Exists(RcSettings.Default.AppLastProjectPath))
                {
                    try
                    {
                        string projectsPathDefault = Path.Combine(mDefaultPath, ProductName + " " + App.Properties.Resources.strProjects);
                        if (!Directory.Exists(projectsPathDefault))
                        {
                            Directory.CreateDirectory(projectsPathDefault);
                        }

                        RcSettings.Default.AppLastProjectPath = projectsPathDefault;
                    }
                    catch (Exception eX)
                    {
                        RcLogger.Error(logger, "Error storing the value for the AppLastProjectPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                        RcSettings.Default.AppLastProjectPath = mDefaultPath;
                    }
                }

                return RcSettings.Default.AppLastProjectPath;
            }
            // A null or empty value is ignored and the previous project folder is kept.
            set
            {
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // An empty fallback is passed here, unlike the other setters, which pass
                        // Documents.
                        RcSettings.Default.AppLastProjectPath = value.ToDirectory("");
                    }
                }
                catch (Exception eX)
                {
                    RcLogger.Error(logger, "Error storing the value for the AppLastProjectPath setting. Assuming the default path \"" + mDefaultPath + "\".", eX);
                    RcSettings.Default.AppLastProjectPath = mDefaultPath;
                }
            }
        }

        /// <summary>
        /// Last path for the visibilites
        /// </summary>
        public static string AppLastVisibilitiesPath
        {
            // An empty setting and a setting that points to a folder that no longer exists both
            // resolve to the last project folder.
            get
            {
                string lastVisibilitiesPath = RcSettings.Default.AppLastVisibilitiesPath;

                // with empty settings string, use project path
                string path = string.IsNullOrEmpty(lastVisibilitiesPath) ? AppLastProjectPath : lastVisibilitiesPath;

                // is the path still valid?
                return Directory.Exists(path) ? path : AppLastProjectPath;
            }
            // The value is stored as given, with no folder check or reduction. Validation happens
            // only when the property is read.
            set
            {
                RcSettings.Default.AppLastVisibilitiesPath = value;
            }
        }
        #endregion

        /// <summary>
        /// The order matters here. CompanyName must be resolved before UnversionedAppDataPath is
        /// built, and that path must exist before the licence store is created beneath it.
        /// </summary>
        static ApplicationPaths()
        {
            try
            {
                string appDataPath;

                // Init the application version
                if (!UnitTestDetector.IsRunningFromUnitTest)
                {
                    // Use the entry assembly to being able to get correctly the version information 
                    Assembly ass = Assembly.GetEntryAssembly();
                    // CodeBase is a file URI, and LocalPath turns it into a file system path that
                    // FileVersionInfo accepts.
                    string location = new Uri(ass.CodeBase).LocalPath;
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(location);
                    ProductVersion = fvi.ProductVersion;
                    AssemblyCompanyAttribute attr = ass.GetCustomAttribute<AssemblyCompanyAttribute>();
                    CompanyName = attr.Company;
                }

                // CommonApplicationData is shared by all users of the machine, so this folder is
                // not per user.
                appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                UnversionedAppDataPath = Path.Combine(appDataPath, CompanyName, ProductName);

                // Only the first character of the root, the drive letter, is kept. DriveInfo
                // accepts a bare letter, for example "C".
                mTempDriveInfo = new DriveInfo(Path.GetPathRoot(UnversionedAppDataPath).Substring(0, 1));

                // Create directories if they don't exist
                Directory.CreateDirectory(UnversionedAppDataPath);
                // This runs once per process, as part of type initialisation.
                EnsureLicenseStore();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ensures that on the first start that available license files are copied into the new
        /// license store
        /// </summary>
        private static void EnsureLicenseStore()
        {
            // An existing store is taken to mean the first-start copy already happened. It is
            // never repeated, even if the store is empty.
            if (Directory.Exists(LicensePath))
            {
                return;
            }

            Directory.CreateDirectory(LicensePath);
            // Get existing license files in app directory...
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Licence files are looked for next to the executing assembly, and only those
            // LicenseVerifier accepts are copied.
            foreach (string lic in Directory.GetFiles(directory, "*.lic"))
            {
                // ... check if that license is valid...
                if (LicenseVerifier.GetAndCheckLicense(lic) != null)
                {
                    // ... and try to copy it to the license store.
                    var newPath = Path.Combine(LicensePath, Path.GetFileName(lic));
                    try
                    {
                        // File.Copy without overwrite fails if a file with that name already
                        // exists. That failure is swallowed like any other copy failure.
                        File.Copy(lic, newPath);
                        // If the file implies the default license, set it here
                        if (Path.GetFileName(newPath).Equals("RaceCon.lic", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the file name is stored, not the full path, so readers resolve
                            // it against LicensePath.
                            RcSettings.Default.LicenseFile = Path.GetFileName(newPath);
                        }
                    }
                    catch
                    {
                        // ... We fail silently, at least we can then still use the app
                    }
                }
            }


        }
        #region Last "Save As" paths related methods

        /// <summary>
        /// Gets the file path with a random file name inside the temporary directory.
        /// </summary>
        /// <returns>A complete random file path</returns>
        public static string GetTemporaryFile()
        {
            // The random name is created inside the per-process temporary folder, and the file
            // itself is not created.
            return Path.Combine(GetTemporaryDirectory(), Path.GetRandomFileName());
        }

        /// <summary>
        /// Returns a directory path that is temporary for the current process.<br/>
        /// Subsequent calls to this function will return the same path again.
        /// </summary>
        /// <returns>A temporary directory path terminated by the operating system's DirectorySeparatorChar</returns>
        public static string GetTemporaryDirectory()
        {
            // The path is computed once and cached. The folder is not created here.
            if (String.IsNullOrEmpty(mTemporaryDirectory))
            {
                // Using the process id keeps concurrent instances apart, for example
                // "...\Temp\4711\".
                mTemporaryDirectory = Path.Combine(UnversionedAppDataPath, TemporaryPathPart, Process.GetCurrentProcess().Id.ToString());
                if (!mTemporaryDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    mTemporaryDirectory = mTemporaryDirectory + Path.DirectorySeparatorChar;
                }
            }
            return mTemporaryDirectory;
        }

        /// <summary>
        /// This creates a uniquely named subfolder of the process temporary folder. It returns an
        /// empty string on any failure, and the caller must check for that.
        /// </summary>
        public static string CreateTemporaryDirectory()
        {
            string tmp = GetTemporaryFile();
            // A leftover folder with the same random name is removed first. SaveDirectoryDelete is
            // given 3 as an argument.
            if (Directory.Exists(tmp))
            {
                IOOperationResult result = IOOperation.SaveDirectoryDelete(tmp, 3);
                if (!result.IsSuccess)
                {
                    RcLogger.Error(logger, "An error occured while deleting a temporary directory: " + result.Message);
                    return String.Empty;
                }
            }
            try
            {
                Directory.CreateDirectory(tmp);
            }
            catch (Exception eX)
            {
                RcLogger.Error(logger, "An error occured while creating a temporary directory", eX);
                return String.Empty;
            }

            return tmp;
        }

        /// <summary>
        /// This resolves the settings key holding the folder last used for a type's configuration
        /// files. Underscores in the type name are dropped, and the key is looked up in three
        /// forms. Null means no key matched.
        /// </summary>
        internal static string GetLastConfigFilePathProperty(Type t)
        {
            string type = t.Name.Replace("_", String.Empty);
            string name = type + CONFIG_PATH_END;

            try
            {
                // Indexing settings throws when no property has that name, so the exception is
                // used as the existence test.
                object tmp = global::Common.Properties.Settings.Default[name];
                return name;
            }
            catch
            {
                // try prefix removal
                name = name.Replace("Device", String.Empty).Replace("PlatformLogger", String.Empty);
                try
                {
                    object tmp = global::Common.Properties.Settings.Default[name];
                    return name;
                }
                catch
                {
                    // try prefix addition
                    name = "Logger" + name;
                    try
                    {
                        object tmp = global::Common.Properties.Settings.Default[name];
                        return name;
                    }
                    catch
                    { }
                }
            }

            return null;
        }

        /// <summary>
        /// Types without a matching setting get Documents.
        /// </summary>
        public static string GetLastConfigFilePath(Type t)
        {
            string name = GetLastConfigFilePathProperty(t);
            if (!String.IsNullOrEmpty(name))
            {
                return (string)global::Common.Properties.Settings.Default[name];
            }
            return mDefaultPath;
        }

        public static void SetLastConfigFilePath(Type t, string path)
        {
            string name = GetLastConfigFilePathProperty(t);
            if (!String.IsNullOrEmpty(name))
            {
                // Only the folder part of the given path is stored. Types without a matching
                // setting are silently ignored.
                global::Common.Properties.Settings.Default[name] = IOOperation.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// This works like GetLastConfigFilePathProperty but only tries the plain and reduced
        /// names, without the "Logger" prefix.
        /// </summary>
        internal static string GetLastClonePathProperty(Type t)
        {
            string type = t.Name.Replace("_", String.Empty);
            string name = type + CLONE_PATH_END;

            try
            {
                object tmp = global::Common.Properties.Settings.Default[name];
                return name;
            }
            catch
            {
                // try prefix removal
                name = name.Replace("Device", String.Empty).Replace("PlatformLogger", String.Empty);
                try
                {
                    object tmp = global::Common.Properties.Settings.Default[name];
                    return name;
                }
                catch
                { }
            }

            return null;
        }

        public static string GetLastClonePath(Type t)
        {
            string name = GetLastClonePathProperty(t);
            if (!String.IsNullOrEmpty(name))
            {
                return (string)global::Common.Properties.Settings.Default[name];
            }
            return mDefaultPath;
        }

        public static void SetLastClonePath(Type t, string path)
        {
            string name = GetLastClonePathProperty(t);
            if (!String.IsNullOrEmpty(name))
            {
                global::Common.Properties.Settings.Default[name] = IOOperation.GetDirectoryName(path);
            }
        }

        #endregion


        #region Public handling methods

        /// <summary>
        /// This returns the first non-empty name whose extension ends with the given text, ignoring
        /// case. A null array or no match gives an empty string.
        /// </summary>
        public static string GetFileNameForFileType(string[] fileNames, string extension)
        {
            try
            {
                foreach (string fileName in fileNames)
                {
                    if ( (!String.IsNullOrEmpty(fileName)) && (Path.GetExtension(fileName).EndsWith(extension, StringComparison.OrdinalIgnoreCase)) )
                    {
                        return fileName;
                    }
                }
            }
            catch (Exception eX)
            {
                RcLogger.Error(logger, "Error while getting the file name for the given file type \"" + extension + "\"", eX);
            }
            return String.Empty;
        }
        #endregion


        public static string GetEmergencyProjectPath()
        {
            return Path.Combine(UnversionedAppDataPath, EmergencyProjectName);
        }

        /// <summary>
        /// A 32-bit process on 64-bit Windows has its own copy of the system folder, so SystemX86
        /// is chosen in that case.
        /// </summary>
        public static string GetSystemFolder()
        {
            Environment.SpecialFolder folder;
            if (Environment.Is64BitProcess || !Environment.Is64BitOperatingSystem)
            {
                // For 64-bit processes (or 32-bit processes on a 32-bit operating system) 32-bit system binaries live here
                folder = Environment.SpecialFolder.System;
            }
            else
            {
                // For 32-bit processes on a 64-bit system 32-bit system binaries live here
                folder = Environment.SpecialFolder.SystemX86;
            }

            return Environment.GetFolderPath(folder);
        }

        #region Temporary directory related functions

        /// <summary>
        /// Checks if the drive referenced to by <see cref="UnversionedAppDataPath"/> is usable as a temporary drive and
        /// asks the user if a fallback should be used.
        /// The following checks are made:<ul>
        /// <li>The drive exists and is ready (accessible)</li>
        /// <li>The drive has a minimum of (currently) 1 GB free space</li>
        /// <li>The test operation on the drive is successful (e.g. the user can access or create the
        /// directory containing temporary data and delete temporary files from the directory)</li></ul>
        /// </summary>
        /// <param name="parentWnd">An optional window that is used as a parent (see <see cref="System.Windows.Forms.MessageBox.Show"/>)</param>
        /// <returns>
        /// true if the drive is ok or the user decided to ignore the issue,<br/>
        /// false if the drive is unusable and the user does not want to continue with the enhanced check deactivated. 
        /// </returns>
        public static bool IsTempDriveAvailable(System.Windows.Forms.IWin32Window parentWnd = null)
        {
            /* The enhanced check is done to ensure that the drive can be used for temporary storage including recording,
             * caching, cloning or any other task. This census uses to be on the same drive as UnversionedAppDataPath.
             * Please note that path root includes the terminating backslash (e.g. 'D:\\'). And only the root is really 
             * needed to obtain temp database and free space. */
            string tempDrive = Path.GetPathRoot(ApplicationPaths.GetTemporaryDirectory());

            /* If the drive cannot be accessed, creation of directories fails or no temp files can be deleted, abort. */
            if (mTempDriveInfo == null)
            {
                // A missing DriveInfo means the static constructor failed before setting it. This
                // always yields false, or false silently in unit tests.
                return ShowErrorWithContinueQuestionBlindly(string.Format(App.Properties.Resources.strTempDriveNotAvailDesc, tempDrive), parentWnd);
            }
            // MIN_FREE_SPACE is 1 * 1024 * 1024 * 1024 = 1,073,741,824 bytes, which is 1 GB.
            if (mTempDriveInfo.AvailableFreeSpace < MIN_FREE_SPACE)
            {
                // This is the same threshold in gigabytes, used only for the message text.
                long MIN_FREE_SPACE_TMP = 1;
                RcLogger.Warn(typeof(ApplicationPaths), string.Format(App.Properties.Resources.strErrDrive, tempDrive, MIN_FREE_SPACE_TMP));
                // Without a parent window, the user only sees a warning and the check passes. With
                // a parent window, the user answers Yes or No.
                if (parentWnd == null)
                {
                    return ShowFreeSpaceWarningBlindly(App.Properties.Resources.strTemporaryDriveIsLowOnDiskSpace, 
                        string.Format(App.Properties.Resources.strErrDrive, tempDrive, MIN_FREE_SPACE_TMP));
                }
                else
                {
                    return ShowFreeSpaceWarningWithParent(App.Properties.Resources.strTemporaryDriveIsLowOnDiskSpace,
                            string.Format(App.Properties.Resources.strErrDrive + " " + App.Properties.Resources.strErrDriveHint, tempDrive, MIN_FREE_SPACE_TMP), 
                            parentWnd);
                }
            }

            try
            {
                // The probe uses the system temp folder, not the application's temporary folder.
                // Only an IOException is turned into an answer, and other exceptions propagate.
                string filename = Path.GetTempFileName();
                File.Delete(filename);
            }
            catch (IOException eX)
            {
                return ShowErrorWithContinueQuestionBlindly(string.Format(App.Properties.Resources.strTempDriveNotUsable, tempDrive, eX.Message), parentWnd);
            }
            return true;
        }

        /// <summary>
        /// Evaluates whether it is safe to print (actual) warning and question to the user or rather to ignore it due to 
        /// unit tests or system restrictions
        /// </summary>
        /// <param name="doShow">Actions executed only if it's safe to print messages; may return a result (perform question) 
        /// or not (warning)</param>
        /// <returns>True if the action returns true; False, if the action return false or is skipped entirely</returns>
        internal static bool IsSafeToPrint(Func<bool> doShow)
        {
            // Never show temp drive dialogs in unit tests - there is no user to act
            return !UnitTestDetector.IsRunningFromUnitTest && doShow();
        }

        /// <summary>
        /// The user is only informed here, with an OK button. The result is always false.
        /// </summary>
        private static bool ShowErrorWithContinueQuestionBlindly(string content, System.Windows.Forms.IWin32Window parentWnd)
        {
            return IsSafeToPrint(() =>
            {
                System.Windows.Forms.MessageBox.Show(parentWnd, content, App.Properties.Resources.strTempDriveFailedMain, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            });
        }

        /// <summary>
        /// This is only a warning. The result is true when shown and false in unit tests.
        /// </summary>
        private static bool ShowFreeSpaceWarningBlindly(string mainInstruction, string content)
        {
            return IsSafeToPrint(() =>
            {
                System.Windows.Forms.MessageBox.Show(null, content, mainInstruction, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return true;
            });
        }

        /// <summary>
        /// The result is true only when the user answers Yes.
        /// </summary>
        private static bool ShowFreeSpaceWarningWithParent(string mainInstruction, string content, System.Windows.Forms.IWin32Window parentWnd)
        {
            return IsSafeToPrint(() =>
            {
                return System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(parentWnd, content, mainInstruction, 
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
            });
        }

        #endregion Temporary directory related functions

        #region Generic OpenFileDialog instances

        /// <summary>
        /// A single instance is shared by all callers and reset on each request. It is not
        /// thread-safe and is never disposed here.
        /// </summary>
        public static System.Windows.Forms.OpenFileDialog GetOpenFileDlg()
        {
            // Check if the instance exists
            if (mOpenFileDlg == null)
            {
                mOpenFileDlg = new System.Windows.Forms.OpenFileDialog();
            }

            // Reset title and file name
            mOpenFileDlg.Title = String.Empty;
            mOpenFileDlg.FileName = String.Empty;

            // FilterIndex is 1-based, so 0 still selects the first filter.
            mOpenFileDlg.Filter = App.Properties.Resources.strDefaultFileFilter;
            mOpenFileDlg.FilterIndex = 0;

            return mOpenFileDlg;
        }

        #endregion


        #region Generic SaveFileDialog instances

        public static System.Windows.Forms.SaveFileDialog GetSaveFileDlg()
        {
            // Check if the instance exists 
            if (mSaveFileDlg == null)
            {
                mSaveFileDlg = new System.Windows.Forms.SaveFileDialog();
            }

            // Reset title and file name
            mSaveFileDlg.Title = String.Empty;
            mSaveFileDlg.FileName = String.Empty;

            // Restore filter
            mSaveFileDlg.Filter = App.Properties.Resources.strDefaultFileFilter;
            mSaveFileDlg.FilterIndex = 0;
            // The default extension is cleared so that one caller's extension does not carry over
            // to the next.
            mSaveFileDlg.DefaultExt = String.Empty;

            return mSaveFileDlg;
        }

        #endregion


        #region Generic FolderBrowserDialog instances

        /// <summary>
        /// Only the description and the new-folder button are reset. SelectedPath stays from the
        /// previous use.
        /// </summary>
        public static System.Windows.Forms.FolderBrowserDialog GetFolderBrowsDialog()
        {
            // Check if the instance exists 
            if (mFolderBrowserDlg == null)
            {
                mFolderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            }

            // Reset title
            mFolderBrowserDlg.Description = String.Empty;

            // Show new folder button
            mFolderBrowserDlg.ShowNewFolderButton = true;

            return mFolderBrowserDlg;
        }
        #endregion

        #region PrintDialog instance

        /// <summary>
        /// Get the custom print dialog for the application
        /// </summary>
        /// <returns></returns>
        public static System.Windows.Forms.PrintDialog GetPrintDialog()
        {
            // If new instant of the print dialog
            if (mPrintDlg == null)
            {
                // Create print dialog
                mPrintDlg = new System.Windows.Forms.PrintDialog();

                // Set the use extention of the dialog
                mPrintDlg.UseEXDialog = true;
            }

            // Settings chosen by earlier callers stay on the shared instance because nothing is
            // reset here.
            return mPrintDlg;
        }

        #endregion
    }
}
