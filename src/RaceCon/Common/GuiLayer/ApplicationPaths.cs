/*
 * Tracks the last folder used for each kind of file dialog in the application settings, and builds
 * machine-wide data, log, display, temp and emergency-project folders from the entry executable's
 * product info. The static constructor runs before any member is used. It sets the Personal-folder
 * fallback and the versionless data root, which the properties and path helpers then build on.
 * Getters check stored folders against the disk and write a fallback back into settings, so even a
 * read can change the settings. The type-keyed Get/Set pairs share one lookup that turns a type
 * name into a settings key. The temp helpers build one per-process folder lazily and make random
 * subfolders inside it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Common.Logging;

namespace RaceCon.Common.GuiLayer
{
   /// <summary>
   /// Static helper that keeps the folders last used in file dialogs (stored in settings) and
   /// builds the application data, log and temporary folders; all state is set up once in the
   /// static constructor.
   /// </summary>
   public class ApplicationPaths
   {
      /// <summary>
      /// Suffix added to a name derived from the type to form the settings key for the last clone
      /// folder. Neither this suffix nor CONFIG_PATH_END contains "Device" or "PlatformLogger", so
      /// the Replace calls in the lookups leave it intact.
      /// </summary>
      private const string CLONE_PATH_END = "LastClonePath";
      private const string CONFIG_PATH_END = "LastConfigurationFilePath";
      /// <summary>
      /// Name of the folder under the unversioned data path that holds one subfolder per running
      /// process.
      /// </summary>
      private const string TemporaryPathPart = "Temp";

      /// <summary>
      /// Set once in the static constructor; holds the company/product folder with the version
      /// segment already cut off.
      /// </summary>
      private static readonly string mUnversionedAppDataPath;
      /// <summary>
      /// The current user's Personal folder, read once. It is the usual fallback when a stored
      /// folder is missing or a write fails, and it is never checked for existence.
      /// </summary>
      private static readonly string mDefaultPath;
      /// <summary>
      /// Assigned only in the static constructor, either from the entry assembly or from fixed test
      /// values; together they name the data folder.
      /// </summary>
      public static readonly string CompanyName;
      public static readonly string ProductName;
      public static readonly string ProductVersion;
      /// <summary>
      /// Filled lazily by GetTemporaryDirectory and reused for the rest of the process.
      /// </summary>
      private static string mTemporaryDirectory;

      public static string AppLastExportImportPath
      {
         get
         {
            // Each AppLast* getter falls back to the Personal folder and writes that back to
            // settings when the stored folder no longer exists. Setters store only the directory
            // part, with the Personal folder as fallback.
            if (!Directory.Exists(RcSettings.Default.AppLastExportImportPath))
            {
               RcSettings.Default.AppLastExportImportPath = mDefaultPath;
            }

            // Returns whatever is now in settings, so the caller already sees the fallback that
            // the check above may just have written.
            return RcSettings.Default.AppLastExportImportPath;
         }

         set 
         { 
            try
            {
               RcSettings.Default.AppLastExportImportPath = value.ToDirectory(mDefaultPath);      
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastExportImportPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastSyslogPath = mDefaultPath;
            }
         }
      }

      public static string AppLastSyslogPath
      {
         get
         {
            // This one falls back to the log folder, not the Personal folder.
            if (!Directory.Exists(RcSettings.Default.AppLastSyslogPath))
            {
               // LogFilePath is not created here. If the "Logs" folder does not exist yet, the
               // check above fails again on the next read and this assignment repeats.
               RcSettings.Default.AppLastSyslogPath = LogFilePath;
            }

            return RcSettings.Default.AppLastSyslogPath;
         }

         set 
         { 
            try
            {
               // ToDirectory gets the Personal folder as its fallback here, while the getter and
               // the catch below use LogFilePath.
               RcSettings.Default.AppLastSyslogPath = value.ToDirectory(mDefaultPath);      
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastRecordingPath setting. Assuming the default path \"{0}\".", LogFilePath), ex);
               RcSettings.Default.AppLastSyslogPath = LogFilePath;
            }
         }
      }

      public static string AppLastRecordingPath
      {
         get
         {
            // If the stored folder is gone, the recordings folder under the unversioned data path
            // is used and created when needed. If that fails, the Personal folder is used.
            if(!Directory.Exists(RcSettings.Default.AppLastRecordingPath))
            {
               try
               {
                  // Example: with data root "<root>" and a recordings folder name "Recordings" in
                  // settings, the result is "<root>\Recordings".
                  var lastPathPointingToUnversionedAppDataPath = Path.Combine(UnversionedAppDataPath, RcSettings.Default.strRecordingsDir);
                  if (!Directory.Exists(lastPathPointingToUnversionedAppDataPath))
                  {
                     // CreateDirectory also makes any missing parents, so this still works if the
                     // data root was removed after startup.
                     Directory.CreateDirectory(lastPathPointingToUnversionedAppDataPath);
                  }
                  // The setting now points at a folder known to exist, so later reads skip this
                  // block.
                  RcSettings.Default.AppLastRecordingPath = lastPathPointingToUnversionedAppDataPath;
               }
               catch (Exception ex)
               {
                  RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastRecordingPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
                  // Any failure ends up here, whether Path.Combine rejects a null folder name or
                  // the folder cannot be created. The Personal folder is then stored without
                  // checking that it exists.
                  RcSettings.Default.AppLastRecordingPath = mDefaultPath;
               }
            }

            return RcSettings.Default.AppLastRecordingPath;
         }

         // On failure this setter only logs and keeps the previously stored folder.
         // AppLastWdServerPath, AppLastExportLoggerTablePath, AppLastActionWpSavePath and
         // AppLastActionExportParFilePath behave the same way. AppLastConfigFilePath,
         // AppLastExportFilePath, AppLastDbcFilePath and several others instead reset their own
         // setting.
         set 
         { 
            try
            {
               RcSettings.Default.AppLastRecordingPath = value.ToDirectory(mDefaultPath);      
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), "Error setting the AppLastRecordingPath value.", ex);
            }
         }
      }

      /// <summary>
      /// The getter builds the same projects folder under Personal as AppLastProjectPath but stores
      /// it in its own setting, so the two values can differ once either one is set.
      /// </summary>
      public static string AppLastWdServerPath
      {
         get
         {
            if (!Directory.Exists(RcSettings.Default.AppLastWDServerPath))
            {
               try
               {
                  // Uses "<ProductName> <projects text>" under the Personal folder, created when
                  // missing.
                  var lastWdServerProjectsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ProductName + " " + App.Properties.Resources.strProjects);

                  if (!Directory.Exists(lastWdServerProjectsPath))
                  {
                     Directory.CreateDirectory(lastWdServerProjectsPath);
                  }

                  // Stored only after the folder exists or has been created. A failure while
                  // creating it jumps to the catch, which stores the Personal folder instead.
                  RcSettings.Default.AppLastWDServerPath = lastWdServerProjectsPath;
               }
               catch (Exception ex)
               {
                  RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastWdServerPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
                  RcSettings.Default.AppLastWDServerPath = mDefaultPath;
               }
            }

            return RcSettings.Default.AppLastWDServerPath;
         }

         set
         {
            try
            {
               RcSettings.Default.AppLastWDServerPath = value.ToDirectory(mDefaultPath);
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), "Error setting the AppLastWdServerPath value.", ex);
            }
         }
      }

      /// <summary>
      /// Plain pattern: on read, a missing folder is replaced by the Personal folder; on a failed
      /// write, the setter only logs.
      /// </summary>
      public static string AppLastExportLoggerTablePath
      {
         get
         {
            if (!Directory.Exists(RcSettings.Default.AppLastExportLoggerTablePath))
            {
               RcSettings.Default.AppLastExportLoggerTablePath = mDefaultPath;
            }

            return RcSettings.Default.AppLastExportLoggerTablePath;
         }

         set 
         { 
            try
            {
               RcSettings.Default.AppLastExportLoggerTablePath = value.ToDirectory(mDefaultPath);      
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), "Error setting the AppLastExportLoggerTablePath value.", ex);
            }
         }
      }

      public static string AppLastActionWpSavePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), "Error setting the AppLastActionWpSavePath value.", ex);
            }
         }
      }

      /// <summary>
      /// The property name and its backing setting differ: this reads and writes
      /// AppLastActionSaveLoadParFilePath.
      /// </summary>
      public static string AppLastActionExportParFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), "Error setting the AppLastActionExportParFilePath value.", ex);
            }
         }
      }

      /// <summary>
      /// This property and the ones below it (export file, DBC, status block INI, background image,
      /// log file and Justage data) share one pattern. A read falls back to the Personal folder,
      /// and a failed write resets the setting to the Personal folder.
      /// </summary>
      public static string AppLastConfigFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastConfigFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastConfigurationFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastExportFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastExportFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastExportFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastDbcFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastDbcFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastDbcFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastStatusBlockIniFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastStatusBlockIniFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastStatusBlockIniFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastBackgroundImageFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastBackgroundImageFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastBackgroundImageFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastLogFilePath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastLogFilePath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastLogFilePath = mDefaultPath;
            }
         }
      }

      public static string AppLastJustageDataPath
      {
         get
         {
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
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastJustageDataPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               RcSettings.Default.AppLastJustageDataPath = mDefaultPath;
            }
         }
      }

      /// <summary>
      /// Product folder without the version part, so data kept here is shared across installed
      /// versions.
      /// </summary>
      public static string UnversionedAppDataPath
      {
         // The versionless folder. Nothing here creates it, but creating the versioned child in
         // the static constructor also creates this parent.
         get { return mUnversionedAppDataPath; }
      }

      public static string LogFilePath
      {
         // For example "<root>\Logs". Nothing in this class creates the folder.
         get { return Path.Combine(UnversionedAppDataPath, "Logs"); }
      }

      /// <summary>
      /// Same pattern for "&lt;root&gt;\Display". This property does not create the folder either.
      /// </summary>
      public static string DisplayFilePath
      {
         get { return Path.Combine(UnversionedAppDataPath, "Display"); }
      }

      /// <summary>
      /// Differs from the other AppLast* properties in two ways: its fallback is the projects
      /// folder rather than the Personal folder, and its setter ignores null or empty input.
      /// </summary>
      [CoverageExclude]
      public static string AppLastProjectPath
      {
         get
         {
            if (!Directory.Exists(RcSettings.Default.AppLastProjectPath))
            {
               try
               {
                  // Same projects folder as AppLastWdServerPath, created when missing.
                  var lastProjectsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ProductName + " " + App.Properties.Resources.strProjects);

                  if (!Directory.Exists(lastProjectsPath))
                  {
                     Directory.CreateDirectory(lastProjectsPath);
                  }

                  RcSettings.Default.AppLastProjectPath = lastProjectsPath;
               }
               catch (Exception ex)
               {
                  RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastProjectPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
                  RcSettings.Default.AppLastProjectPath = mDefaultPath;
               }
            }

            return RcSettings.Default.AppLastProjectPath;
         }

         set
         {
            try
            {
               // A null or empty value leaves the stored path unchanged.
               if (!string.IsNullOrEmpty(value))
               {
                  // ToDirectory is called here without a fallback argument, unlike in the other
                  // setters.
                  RcSettings.Default.AppLastProjectPath = value.ToDirectory();
               }
            }
            catch (Exception ex)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("Error storing the value for the AppLastProjectPath setting. Assuming the default path \"{0}\".", mDefaultPath), ex);
               // Reached when ToDirectory throws; the previously stored project folder is then
               // replaced by the Personal folder.
               RcSettings.Default.AppLastProjectPath = mDefaultPath;
            }
         }
      }

      /// <summary>
      /// Runs once, before the first access to any static member, so mDefaultPath and the data root
      /// are ready for every getter. If any step here throws, the type cannot be used, and each
      /// later access raises a TypeInitializationException.
      /// </summary>
      static ApplicationPaths()
      {
         mDefaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

         // Under unit tests there is no usable entry assembly, so fixed names and version are used
         // in its place.
         if (UnitTestDetector.IsRunningFromUnitTest)
         {
            ProductName = "RaceCon";
            ProductVersion = "9999.9.9.9";
            CompanyName = "Ixdalin Motorsport";
         }
         else
         {
            // Product name, version and company come from the entry executable's file version info
            // and company attribute, so the data folder follows the running application.
            var entry_assenbly = Assembly.GetEntryAssembly();
            var codebase = new Uri(entry_assenbly.CodeBase).LocalPath;
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(codebase);
            // The version comes from the file's version resource as a string and is used as a
            // folder name below.
            ProductVersion = fileVersionInfo.ProductVersion;
            ProductName = fileVersionInfo.ProductName;
            var parameterlessInfo = entry_assenbly.GetCustomAttribute<AssemblyCompanyAttribute>();
            CompanyName = parameterlessInfo.Company;
         }

         // Everything under CommonApplicationData is shared by all users of the machine.
         var appData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
         mUnversionedAppDataPath = Path.Combine(appData, CompanyName, ProductName, ProductVersion);         
         // Creating the versioned folder also creates its company and product parents. The
         // versioned folder stays on disk, even though the field ends up pointing at its parent.
         Directory.CreateDirectory(mUnversionedAppDataPath);

         // Cuts off the last path segment. In the example above, the result is
         // "C:\ProgramData\<company>\<product>". If the version string contained a separator, only
         // its last part would be removed.
         var i = mUnversionedAppDataPath.LastIndexOf(Path.DirectorySeparatorChar);
         if (i > -1)
         {
            mUnversionedAppDataPath = mUnversionedAppDataPath.Substring(0, i);
         }
      }

      /// <summary>
      /// Returns only a random name inside the temp folder; no file or folder is created.
      /// </summary>
      public static string GetTemporaryFile()
      {
         // GetRandomFileName yields a short random name such as "abcdefgh.ijk", which is placed
         // directly inside the per-process folder.
         return Path.Combine(GetTemporaryDirectory(), Path.GetRandomFileName());
      }

      /// <summary>
      /// Built once per run and cached. Each process gets its own folder, named after its process
      /// id, under "Temp". The result always ends with a directory separator. The folder is not
      /// created here.
      /// </summary>
      public static string GetTemporaryDirectory()
      {
         if (string.IsNullOrEmpty(mTemporaryDirectory))
         {
            // Example: data root "<root>" and process id 4321 give "<root>\Temp\4321".
            mTemporaryDirectory = Path.Combine(UnversionedAppDataPath, TemporaryPathPart, Process.GetCurrentProcess().Id.ToString());
            // Path.Combine adds no trailing separator, so one is appended here. Callers can then
            // append a file name by plain concatenation.
            if (!mTemporaryDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
               mTemporaryDirectory += Path.DirectorySeparatorChar;
         }           
         return mTemporaryDirectory;
      }

      /// <summary>
      /// Makes a new, randomly named subfolder of the process temp folder. Any existing folder with
      /// that name is deleted first. Returns an empty string if the delete or the create fails.
      /// </summary>
      public static string CreateTemporaryDirectory()
      {
         // The random name comes from GetTemporaryFile, so the new folder sits directly inside the
         // per-process temp folder. The existing-folder branch below only deals with a name clash.
         var path = GetTemporaryFile();
         if (Directory.Exists(path))
         {
            // SaveDirectoryDelete is a string extension that returns a result object; only its
            // IsSuccess and Message are used here.
            var result = path.SaveDirectoryDelete();
            if (!result.IsSuccess)
            {
               RcLogger.Error(typeof(ApplicationPaths), string.Format("An error occured while deleting a temporary directory: {0}", result.Message));
               return string.Empty;
            }
         }

         try
         {
            // Also creates "Temp" and the process-id folder if this is the first temp folder of
            // the run.
            Directory.CreateDirectory(path);
         }
         catch (Exception ex)
         {
            RcLogger.Error(typeof(ApplicationPaths), string.Format("An error occured while creating a temporary directory: {0}", ex));
            return string.Empty;
         }

         // Failure is signalled by an empty string, not null, so callers must test for that.
         return path;
      }

      /// <summary>
      /// GetLastConfigFilePath and SetLastConfigFilePath both resolve their key through this
      /// method, so reads and writes for a given type use the same setting.
      /// </summary>
      internal static string GetLastConfigFilePathProperty(Type t)
      {
         // Settings keys are built from the type name without underscores plus a fixed suffix.
         // Three names are tried in order: the plain name, the name with "Device" and
         // "PlatformLogger" removed, then that name with a "Logger" prefix. The first key the
         // settings accept wins. If none is accepted, null is returned.
         var name = t.Name.Replace("_", string.Empty);
         var property = name + CONFIG_PATH_END;
         try
         {
            // Reading the value only checks that the key exists; a missing key throws, and that
            // moves on to the next candidate.
            var tmp = global::Common.Properties.Settings.Default[property];
            return property;
         }
         catch
         {
            // Example for a type named "Foo_DevicePlatformLogger": the first try is
            // "FooDevicePlatformLoggerLastConfigurationFilePath", this line gives
            // "FooLastConfigurationFilePath", and the next fallback is
            // "LoggerFooLastConfigurationFilePath".
            property = property.Replace("Device", string.Empty).Replace("PlatformLogger", string.Empty);
            try
            {
               var tmp = global::Common.Properties.Settings.Default[property];
               return property;
            }
            catch
            {
               property = "Logger" + property;
               try
               {
                  var tmp = global::Common.Properties.Settings.Default[property];
                  return property;
               }
               catch
               { }
            }
         }

         // Reached only when all three lookups threw. Any exception type counts as a miss, not
         // only a missing key.
         return null;
      }

      public static string GetLastConfigFilePath(Type t)
      {
         var propertyName = GetLastConfigFilePathProperty(t);
         // If no settings key matches the type, the Personal folder is returned instead.
         if (!string.IsNullOrEmpty(propertyName))
         {
            // Returned as stored, with no Directory.Exists check unlike the AppLast* properties,
            // so a folder deleted since then comes back unchanged.
            return (string)global::Common.Properties.Settings.Default[propertyName];
         }
         else
         {
            return mDefaultPath;
         }
      }

      public static void SetLastConfigFilePath(Type t, string path)
      {
         var propertyName = GetLastConfigFilePathProperty(t);
         // If no settings key matches the type, nothing is stored. Only the directory part of the
         // path is kept.
         if (!string.IsNullOrEmpty(propertyName))
         {
            // Writes to Common's own Settings class, which is a different store from the
            // RcSettings used by the properties above.
            global::Common.Properties.Settings.Default[propertyName] = path.GetDirectoryName();
         }
      }

      /// <summary>
      /// Same lookup as GetLastConfigFilePathProperty, but with only two candidates; there is no
      /// "Logger" prefixed fallback.
      /// </summary>
      internal static string GetLastClonePathProperty(Type t)
      {
         // Builds keys the same way as for config paths but with the clone suffix. For
         // "Foo_Device" it tries "FooDeviceLastClonePath" first, then "FooLastClonePath".
         var name = t.Name.Replace("_", string.Empty);
         var property = name + CLONE_PATH_END;
         try
         {
            var tmp = global::Common.Properties.Settings.Default[property];
            return property;
         }
         catch
         {
            property = property.Replace("Device", string.Empty).Replace("PlatformLogger", string.Empty);
            try
            {
               var tmp = global::Common.Properties.Settings.Default[property];
               return property;
            }
            catch
            { }
         }

         // There is no "Logger"-prefixed attempt, so a type whose config key is found only under
         // that prefix gets null here.
         return null;
      }

      /// <summary>
      /// Falls back to the Personal folder when no key matches. A stored value is returned without
      /// an existence check.
      /// </summary>
      public static string GetLastClonePath(Type t)
      {
         var propertyName = GetLastClonePathProperty(t);
         if (!string.IsNullOrEmpty(propertyName))
         {
            return (string)global::Common.Properties.Settings.Default[propertyName];
         }
         else
         {
            return mDefaultPath;
         }
      }

      public static void SetLastClonePath(Type t, string path)
      {
         var propertyName = GetLastClonePathProperty(t);
         if (!string.IsNullOrEmpty(propertyName))
         {
            // Nothing is stored when no key matches, so a later GetLastClonePath for that type
            // keeps returning the Personal folder.
            global::Common.Properties.Settings.Default[propertyName] = path.GetDirectoryName();
         }
      }

      /// <summary>The function returns the first file name out of fileNames that has the given extension</summary>
      /// <param name="fileNames">The file names to search</param>
      /// <param name="extension">The extension the file name has to end with</param>
      /// <returns>Returns the matching file name or an empty string</returns>
      public static string GetFileNameForFileType(string[] fileNames, string @extension)
      {
         try
         {
            // Names are checked in array order, and the first match wins.
            for (int i=0;i< fileNames.Length;i++)
            {
               var fileName = fileNames[i];
               // GetExtension returns the extension with its dot, for example ".CSV". Matching is
               // a case-insensitive suffix test, so both "csv" and ".csv" match "data.CSV". A name
               // without an extension yields an empty string, which matches only an empty
               // extension argument.
               if (!string.IsNullOrEmpty(fileName) && System.IO.Path.GetExtension(fileName).EndsWith(extension, StringComparison.OrdinalIgnoreCase))
               {
                  return fileName;
               }
            }
         }
         catch (Exception ex)
         {
            // A null array, a null extension, or a name that GetExtension rejects ends up here.
            // The loop stops and the empty string below is returned.
            RcLogger.Error(typeof(ApplicationPaths), string.Format("Error while getting the file name for the given file type \"{0}\"", extension), ex);
         }

         return string.Empty;
      }

      public static string GetEmergencyProjectPath()
      {
         // The path is neither checked nor created here, so callers get it even if no such folder
         // or file exists.
         return Path.Combine(UnversionedAppDataPath, RcSettings.Default.EmergencyProjectName);
      }
    }    
}
