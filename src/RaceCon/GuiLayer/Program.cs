using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using ObmeTor.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using MessageModel = RaceCon.Model.MessageModel;
using LogConfiguration = Common.Logging.LogConfiguration;

namespace RaceCon.GuiLayer
{

   /// <summary>
   /// Main Class for the RaceCon Software
   /// </summary>
   static class Program
   {
      #region Constants and static variables

      /// <summary>
      /// 20 * 1024 * 1024 = 20,971,520 bytes. Larger memory dumps are left out of the archive
      /// without notice.
      /// </summary>
      private const int MAX_MEMDMP_FILESIZE_FOR_UPLOAD = 20 * 1024*1024;

      private static readonly Type logger = typeof(Program);

      /// <summary>
      /// Prefix for all embedded files
      /// </summary>
      private const string EMBEDDED_PREFIX = "RaceCon.Embedded";

      /// <summary>
      /// a flag if the host activate an exception handler
      /// </summary>
      private static bool mAlreadyExceptionCaught;

      private static Process mQfAgentProcess;

      private static MainView mMainView;

      private static UInt64 mLastIdleTime;
      
      private static Mutex mSingleInstanceMutex;

      #endregion Constants and static variables

      public static string CreateAndSendFeedback(string feedbackProject)
      {
         try
         {
            // Only one agent runs at a time. The finally block still runs on this early return, so
            // the feedback project is deleted and logging is reconfigured anyway.
            if ((mQfAgentProcess != null) && (mQfAgentProcess.HasExited == false))
            {
               return string.Empty;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Logging stays shut down while the log files are packed; the finally block turns it
            // back on.
            LogConfiguration.Shutdown();

            string memDmpFile = QFAgent.CreateMemoryDumpFile();
            // A null exception makes the crash information file describe feedback rather than a
            // crash.
            string zipFile = StoreDump(QFAgent.saveCrashInformationsFile(null, feedbackProject), memDmpFile, feedbackProject);

            var startInfo = new ProcessStartInfo
            {
               FileName = Path.Combine(Application.StartupPath, App.Properties.Resources.strQFAgentFilename),
               Arguments = "\"" + zipFile + "\"",
               UseShellExecute = true,
            };

            // The handle is kept so later feedback calls and the crash handlers can see that the
            // agent is still running.
            mQfAgentProcess = Process.Start(startInfo);

            return zipFile;
         }
         finally
         {
            //restore the log4net delayed configuration here
            LogConfiguration.ReconfigureLog4NetLogging(RcSettings.Default.LogDepth);
            // The feedback project is removed on every path, including failure.
            IOOperation.SaveFileDelete(feedbackProject, 3);

            Cursor.Current = Cursors.Default;

         }
      }

      private static void Application_Exit(object sender, EventArgs e)
      {
         RcSettings.Save();
         FlashApi.ReleaseFlashApiService();
      }

      /// <summary>
      /// If RaceCon is already running bring it the the top and activate it. Otherwise launch it.
      /// </summary>
      /// <returns>bool true: launch, false: already running</returns>
      private static bool ActivateExistingMainWnd()
      {
         // When multiple instances are allowed no mutex is created. Main's finally then skips
         // releasing it and skips deleting the temporary directory.
         if (!RcSettings.Default.AppAllowMultipleInstances)
         {
            bool creatednew;

            mSingleInstanceMutex = new Mutex(true, Application.ProductName, out creatednew);
            if (!creatednew)
            {
               int currentProcessId = Process.GetCurrentProcess().Id;
               // If no other process with this name is found, start-up continues even though the
               // mutex already existed.
               Process instance = Process.GetProcesses().FirstOrDefault(x => x.ProcessName == Application.ProductName && x.Id != currentProcessId);
               if (instance != null)
               {
                  // Cleared so Main's finally neither releases a mutex this process does not own
                  // nor deletes a temporary directory in use by the running instance.
                  mSingleInstanceMutex = null;
                  // Minimizing and then restoring the window brings the running instance to the
                  // front.
                  Interop.ShowWindow(instance.MainWindowHandle, Interop.ShowWindowEnums.ShowMinimized);
                  Interop.ShowWindow(instance.MainWindowHandle, Interop.ShowWindowEnums.ShowNormal);
                  return false;
               }
            }
         }
         return true;
      }

      /// <summary>
      /// Insert the current activated Project as the next to load to the MRU list.
      /// The RaceCon update process needs the information to automatically load
      /// the previous project after the update.
      /// </summary>
      private static void SetNextProject2Load()
      {
         string lastProjectFile = Path.Combine(Application.StartupPath, RcSettings.Default.UpdateLastProjectFile);
         if (!File.Exists(lastProjectFile))
         {
            return;
         }
         string lastProject = IniFile.ReadIni(lastProjectFile, "lastproject", "path");
         if (string.IsNullOrEmpty(lastProject))
         {
            return;
         }
         System.Collections.Specialized.StringCollection mru = RcSettings.Default.MRUFiles;
         // Duplicates of the path already in the list are not removed.
         mru.Insert(0, lastProject);
         // The entry is cleared so the project is queued only once after an update.
         IniFile.WriteIni(lastProjectFile, "lastproject", "path", String.Empty);
      }

      /// <summary>
      /// Loop idle processing for RaceCon.
      /// Uses GetTickCount64, since it does not wrap around.
      /// Idle processing is interrupted while DialogUtils are running:
      ///    MessageBoxes, FileDialogs, etc.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private static void Application_Idle(object sender, EventArgs e)
      {
         //64-bit timer does not have a wraparound issue.
         if ((Kernel32Imports.GetTickCount64() - mLastIdleTime) > (ulong)RcSettings.GuiUpdateRate && ! DialogUtils.RunningInDialog)
         {
            mMainView?.onIdle();

            // The timestamp is taken after onIdle, so the interval counts from the end of the
            // previous update.
            mLastIdleTime = Kernel32Imports.GetTickCount64();
         }
      }

      /// <summary>
      /// Creates the default file location inside the user document of the RaceCon.
      /// A additional folder will be created in this folder that will be displayed as
      /// as RaceCon specific icon in any file dialog.
      /// Trys to ensure that no fatal error on that point could crash the programm.
      /// </summary>
      private static void CreateDocumentsFolder()
      {
         try
         {
            string docFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.ProductName + " Projects");
            // The check covers only the top folder. If an earlier run failed partway, the hidden
            // folder, icon and desktop.ini are not retried.
            if (Directory.Exists(docFolder))  //create the directory structure only once
            {
               return;
            }

            Directory.CreateDirectory(docFolder);
            string rcFolderPath = Path.Combine(docFolder, "_rc_folder");
            DirectoryInfo folder = Directory.CreateDirectory(rcFolderPath);
            folder.Attributes = FileAttributes.Hidden | FileAttributes.System;

            var fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            string sourceIcon = Path.Combine(fi.DirectoryName, "rc_folder.ico");
            string targetIcon = Path.Combine(rcFolderPath, "rc_folder.ico");

            // Any failure here is logged by the catch, and the remaining steps are skipped.
            File.Copy(sourceIcon, targetIcon);
            File.SetAttributes(targetIcon, FileAttributes.Hidden | FileAttributes.System);

            string desktopIni = Path.Combine(docFolder, "desktop.ini");

            // The icon path is formatted into the resource text at {0}.
            File.WriteAllText(desktopIni, string.Format(App.Properties.Resources.strDesktopIni, targetIcon));
            File.SetAttributes(desktopIni, FileAttributes.Hidden | FileAttributes.System);
         }
         catch (Exception ex)
         {
            RcLogger.Error(logger, "Error when creating RaceCon Projects folder in MyDocuments: ", ex);
         }
      }

      private static void UpdateMathConstantsFile()
      {
         try
         {
            string newFileName = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCMathConstants.xml");
            // The move runs at most once. If both files exist, the old one is left untouched.
            if (File.Exists(newFileName)) //file is already there 
            {
               return;
            }

            string oldFileName = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "MathConstants.xml");
            if (!File.Exists(oldFileName)) //old doesn't exist => nothing to do
            {
               return;
            }

            // Attributes are reset so a read-only or hidden file can be moved and the new one is
            // left writable.
            File.SetAttributes(oldFileName, FileAttributes.Normal);
            File.Move(oldFileName, newFileName);
            File.SetAttributes(newFileName, FileAttributes.Normal);
         }
#pragma warning disable CA1031 // Eat any exception, no side effects
         catch (Exception ex)
         {
            RcLogger.Error(logger, "Error copying math constants file: ", ex);
         }
#pragma warning restore CA1031
      }

      /// <summary>
      /// Threads that are created in the UI thread but are not it self the UI Threads itself
      /// are not able to accesses any UI component. Or it will raise a InvalidOperation Exception
      /// with the information:
      ///    Cross-thread operation not valid: Control 'component' accessed from a thread other than the thread it.
      /// Best Practice is, to create in it self on own UI Thread Context by calling Control.Invoke.
      /// But if a error handler is called, it is very difficult to know what hack created the error.
      /// Therefore the dump file will be saved in the thread that caused the error, which will raise the exception
      /// caused by the InvalidOperation.
      /// Unfortunately the Application.ThreadException callback will not be called in that specific case,
      /// therefore CurrentDomainUnhandledException catches this exception.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
      {
         // Only one level of InnerException is unwrapped.
         Exception ex = e.Exception.InnerException ?? e.Exception;
         if (ex is RcLicenseException licExc)
         {
            // License exceptions are reported in the message log, and the application keeps
            // running.
            MessageModel.AddLogMessage(LogLevel.Error, licExc.Message, licExc.BoxElement as BoxElement);
            return;
         }

         // Only one crash report is built at a time. A report is also skipped while an agent from
         // an earlier report is still running.
         if (mAlreadyExceptionCaught || (mQfAgentProcess != null && (mQfAgentProcess.HasExited == false)))
         {
            return;
         }

         // Idle updates stop so the main view is not refreshed while the crash is being handled.
         Application.Idle -= Application_Idle;

         if ((mQfAgentProcess != null) && (mQfAgentProcess.HasExited == true))
         {
            mQfAgentProcess = null;
         }

         mAlreadyExceptionCaught = true;

         // The outer exception is logged; the crash file gets the unwrapped one.
         RcLogger.Fatal(logger, App.Properties.Resources.strCaughtException, e.Exception);
         // The log repository is shut down before the log files are zipped.
         LogConfiguration.ShutdownRepository();

         string emergencysProject = ApplicationPaths.GetEmergencyProjectPath();
         string file = QFAgent.saveCrashInformationsFile(ex, emergencysProject);
         string memDmpFile = QFAgent.CreateMemoryDumpFile();
         string zipFile = StoreDump(file, memDmpFile, emergencysProject);

         if (!string.IsNullOrEmpty(file) && !string.IsNullOrEmpty(zipFile))
         {
            Splash.Fadeout();

            var startInfo = new ProcessStartInfo
            {
               FileName = Path.Combine(Application.StartupPath, App.Properties.Resources.strQFAgentFilename),
               Arguments = "\"" + zipFile + "\"",
               UseShellExecute = true,
            };
            mQfAgentProcess = Process.Start(startInfo);
            mAlreadyExceptionCaught = false;
         }

         // The process exits with code 1 whether or not the agent started. Environment.Exit does
         // not run pending finally blocks, so Main's cleanup is skipped.
         Environment.Exit(1);
      }

      private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
      {
         // Non-Exception objects thrown by other languages are ignored.
         if (!(e.ExceptionObject is Exception ex))
         {
            return;
         }

         ex = ex.InnerException ?? ex;
         if (ex is RcLicenseException licExc)
         {
            MessageModel.AddLogMessage(LogLevel.Error, licExc.Message, licExc.BoxElement as BoxElement);
            return;
         }

         if (mAlreadyExceptionCaught || (mQfAgentProcess != null && (mQfAgentProcess.HasExited == false)))
         {
            return;
         }

         if ((mQfAgentProcess != null) && (mQfAgentProcess.HasExited == true))
         {
            mQfAgentProcess = null;
         }

         mAlreadyExceptionCaught = true;

         Application.Idle -= Application_Idle;

         string emergencysProject = ApplicationPaths.GetEmergencyProjectPath();
         if (ex != null)
         {
            RcLogger.Fatal(logger, App.Properties.Resources.strCaughtException, ex);
            LogConfiguration.ShutdownRepository();

            string file = QFAgent.saveCrashInformationsFile(ex, emergencysProject);
            string memDmpFile = QFAgent.CreateMemoryDumpFile();
            string zipFile = StoreDump(file, memDmpFile, emergencysProject);

            if (!string.IsNullOrEmpty(file) && !string.IsNullOrEmpty(zipFile))
            {
               Splash.Fadeout();
               var startInfo = new ProcessStartInfo
               {
                  FileName = Path.Combine(Application.StartupPath, App.Properties.Resources.strQFAgentFilename),
                  Arguments = $"\"{zipFile}\"",
                  UseShellExecute = true,
               };
               mQfAgentProcess = Process.Start(startInfo);
            }
         }
         mAlreadyExceptionCaught = false;
         Environment.Exit(1);
      }

      /// <summary>
      /// Creates a zip file that includes all entries.
      /// The parameters can be null. Only existing files will be added to the zip file.
      /// </summary>
      /// <param name="dumpFile">Full path to the dump file that should be included. May not be null, can be empty.</param>
      /// <param name="memDmpFile">Full path to the memory dump file that should be included. May not be null, can be empty.</param>
      /// <param name="projectToInclude">Full path to the project that should be included.</param>
      /// <returns>Creates a zip file that includes all entries</returns>
      private static string StoreDump(string dumpFile, string memDmpFile, string projectToInclude)
      {
         // Zip entries are added by file name relative to the current directory. The directory is
         // restored in finally on every path.
         string saveDir = Environment.CurrentDirectory;

         try
         {
            //create the file name:
            //When we time out. We use QFDump, since we already know the cause.
            //When the user submits an error we use the filename
            //When an uncaught exception is thrown we use QFDump

            string type = string.IsNullOrEmpty(projectToInclude) ? "Dump" :
                                                                   Path.GetFileName(projectToInclude).StartsWith("Feedback") ? "Feedback" : "Dump";
            // The timestamp pattern dd_MM_yy_HH_mm_ss has one-second resolution, so two archives
            // built in the same second get the same name.
            string zipFileName = ApplicationPaths.ProductName + "_" + ApplicationPaths.ProductVersion + "_" + type + "_" + DateTime.Now.ToString("dd_MM_yy_HH_mm_ss") + ".zip";

            string logDirectory = ApplicationPaths.LogFilePath;
            if (!Directory.Exists(logDirectory))
            {
               Directory.CreateDirectory(logDirectory);
            }

            zipFileName = Path.Combine(logDirectory, zipFileName);

            // The memory dump, crash information file and project are looked up here by file name
            // only.
            Environment.CurrentDirectory = ApplicationPaths.UnversionedAppDataPath;

            using (var zip = new SafeZipFile())
            {
               //add the memory dump, if it is small enough
               if (!string.IsNullOrEmpty(memDmpFile) && File.Exists(memDmpFile))
               {
                  try
                  {
                     var fileinfo = new FileInfo(memDmpFile);
                     if (fileinfo.Length <= MAX_MEMDMP_FILESIZE_FOR_UPLOAD)
                     {
                        // Read or size errors for the memory dump are swallowed, so the rest of
                        // the archive is still built.
                        zip.AddFile(Path.GetFileName(memDmpFile));
                     }
                  }
                  catch
                  {
                     // ignored: when the file could not be zipped, just continue.
                  }
               }

               //add the crash information file
               if (!string.IsNullOrEmpty(dumpFile) && File.Exists(dumpFile))
               {
                  // Only the file name is used, so this file must be in UnversionedAppDataPath.
                  zip.AddFile(Path.GetFileName(dumpFile));
               }
               //add the screen dump
               if (mMainView != null)
               {
                  using (var bmp = ScreenCapture.Capture(mMainView.GetScaledBounds()))
                  {
                     // Capture gives null where the window cannot be captured (one reaching past the
                     // screen): the report goes without the picture.
                     if (bmp != null)
                     {
                        string scrFile = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCScreenDump.png");
                        bmp.Save(scrFile, System.Drawing.Imaging.ImageFormat.Png);
                        // The empty directory argument puts the screenshot at the archive root rather
                        // than under its full path.
                        zip.AddFile(scrFile, string.Empty);
                     }
                  }
               }
               var licenseDetails = new StringBuilder("License Information:" + Environment.NewLine + Environment.NewLine);
               string[] licFiles = Directory.GetFiles(ApplicationPaths.LicensePath, "*.lic", SearchOption.TopDirectoryOnly); 
               foreach (string licFile in licFiles)
               {
                  try
                  {
                      LicenseProperties licenseProperties = LicenseProperties.deserialize(File.ReadAllText(licFile));
                      licenseDetails.AppendLine(Path.GetFileName(licFile) + ": " + licenseProperties.LicenseName);
                  }
                  catch
                  {
                     // ignored: in case something goes wrong while reading the license file, ignoring is sufficient
                  }
               }
               // The entry is always added. Without readable license files it holds only the
               // header.
               zip.AddEntry("LicenseInformation.txt", licenseDetails.ToString());

               //add the project, if it exists
               string projectFile = Path.GetFileName(projectToInclude);
               // A null or empty project path, or a project outside UnversionedAppDataPath, is not
               // found and is left out.
               if (File.Exists(projectFile))
               {
                  zip.AddFile(projectFile);
               }
                
               // From here on log files are added by name relative to the log directory.
               Environment.CurrentDirectory = logDirectory;

               //add all log files, that include our log file name common prefix. This will also add all archived versions.
               string logFilePrefix = RcSettings.Default.LogFileName;
               foreach (string logFile in Directory.GetFiles(logDirectory, logFilePrefix + "*.*", SearchOption.TopDirectoryOnly))
               {
                  zip.AddFile(Path.GetFileName(logFile));
               }
               // The archive is written only here. An exception before this point writes nothing,
               // and the method returns null.
               zip.Save(zipFileName);
            }

            Environment.CurrentDirectory = ApplicationPaths.UnversionedAppDataPath;
            //delete files in the temp directory
            IOOperation.SaveFileDelete(dumpFile, 3);
            return zipFileName;
         }
         catch
         {
            // Callers treat null or empty as "no archive" and skip starting the agent.
            return null;
         }
         finally
         {
            Environment.CurrentDirectory = saveDir;
         }
      }

      #region Entry Point

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static void Main()
      {
         try
         {
            // User settings must load before the instance check, which reads
            // AppAllowMultipleInstances.
            if (!ApplicationPaths.IsTempDriveAvailable() || !RcSettings.LoadUserSettings() || !ActivateExistingMainWnd())
            {
               return;
            }

            // ConfigureUI also shows the splash screen that later steps write to.
            ConfigureUI(); //do this before creating any window (for speed and compatible rendering)

            if (!RaceCon.Common.Extensions.LoadRequiredFiles())
            {
               return;
            }

            RaceCon.Common.Extensions.ConfigureLogger();

            // The exception handlers are registered only after the logger is configured, because
            // they log through it.
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            Application.Idle += Application_Idle;
            Application.ApplicationExit += Application_Exit;

            // The resolver must be installed before any code needs an assembly embedded under
            // EMBEDDED_PREFIX.
            RaceCon.Common.Extensions.CreateAssemblyResolver(EMBEDDED_PREFIX);

            LicenseVerifier.LoadStartupLicense();

            LicenseProperties lic = LicenseVerifier.LicenseProperties;
            // Falls back to the configured license file name when the loaded license has no name.
            string licenseFile = string.IsNullOrEmpty(lic.LicenseName) ? RcSettings.Default.LicenseFile : lic.LicenseName;

            Splash.SetText(string.Format(App.Properties.Resources.strLicUse, licenseFile, lic.LicenseOwner));

            CreateDocumentsFolder();
            UpdateMathConstantsFile();
            // Runs before MainView is created so the queued project is at the head of the MRU
            // list.
            SetNextProject2Load();

            mMainView = new MainView();
            // The window made the UI thread's context current; the API backends and DialogUtils switch to it.
            GlobalSyncHandler.SetSyncHandler(SynchronizationContext.Current);
            Application.Run(mMainView);
         }
         catch (ObjectDisposedException disposedException)
         {
            RcLogger.Warn(logger, "caught Exception", disposedException);
         }
         finally
         {
            // Only a run that holds the single-instance mutex deletes the temporary directory.
            if (mSingleInstanceMutex != null)
            {
               mSingleInstanceMutex?.ReleaseMutex();
               RcLogger.Info(logger, Application.ProductName + " closed!");

               //make sure to delete the temporary working directory. Warn when this fails.
               string tmpDir = ApplicationPaths.GetTemporaryDirectory();
               IOOperationResult result = IOOperation.SaveDirectoryDelete(tmpDir, 3);
               if (!result.IsSuccess)
               {
                  RcLogger.Error(logger, "Unable to remove the temporary working directory \"" + tmpDir + "\": " + result.Message);
               }
            }
         }
      }

      private static void ConfigureUI()
      {
         try  //needed for win7
         {
            // DPI-unaware means Windows scales the windows as bitmaps on high-DPI displays.
            Interop.SetProcessDpiAwareness(Interop.ProcessDpiAwareness.PROCESS_DPI_UNAWARE);
         }
         catch (Exception)
         {
            // ignored
         }
         // These must run before any window is created. SetCompatibleTextRenderingDefault throws
         // once a window exists, which is why the splash comes after.
         Application.EnableVisualStyles();
         Application.SetCompatibleTextRenderingDefault(false);

         Splash.ShowSplash("Verifiying license...");
         DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.IxsaTec).Assembly);


         // The culture is en-US, but a copy of the user's number format is kept, so numbers follow
         // regional settings.
         Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US")
                                               { NumberFormat = (NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone() };
         // The UI culture follows the same en-US culture, which selects English resources.
         Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
         RcLogger.Debug(logger, $"Main thread culture is {Thread.CurrentThread.CurrentCulture}");
      }

      #endregion

   }
}
