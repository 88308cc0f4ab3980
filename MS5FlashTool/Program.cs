using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Common.Logging;

using GardeVik.Win32;

using RaceCon.Common;
using RaceCon.Common.GuiLayer;
using RaceCon.GuiLayer;
using ApplicationPaths = RaceCon.Common.ApplicationPaths;

namespace MS5FlashTool
{
    /// <summary>
    /// Entry class. Main registers the embedded-assembly resolver before AppMain runs, so that
    /// later code can use types from the embedded DLLs.
    /// </summary>
    internal static class Program
    {
        #region Constant strings

        /// <summary>
        /// 1 Gigabyte (1 GB).
        /// </summary>
        private const double ONE_GB = 1073741824;

        /// <summary>
        /// The minimal free space on disk required for RaceCon.
        /// </summary>
        private const long MIN_FREE_SPACE = (long)ONE_GB;

        /// <summary>
        /// The assembly name prefix, which denotes that an assembly should be loaded from embedded resources instead.
        /// </summary>
        private const string EMBEDDED_PREFIX = "MS5FlashTool.Embedded";

        #endregion

        #region Member variables

        /// <summary>
        /// The main form.
        /// </summary>
        private static GuiLayer.MS5FlashDlg mMs5FlashDlg;

        #endregion // Member variables

        #region Dynamic loading of embedded assemblies handling

        /// <summary>
        /// Loads the assembly with the specified name (including version) from embedded resources (file).
        /// <para/>
        /// Since used DLLs are extracted at compile time and stored as embedded resources, the path namespace 
        /// needs to be adjusted accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns>The assembly or <c>null</c> if an error occurred.</returns>
        private static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Declared outside the try block so that the finally block can dispose the stream on
            // every path.
            Stream stream = null;

            try
            {
                // determine assembly name and prepend path namespace
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.{1}.dll", EMBEDDED_PREFIX, new AssemblyName(args.Name).Name));
                // The stream is null when no resource named "MS5FlashTool.Embedded.<simple
                // name>.dll" exists. The handler then returns null and the runtime reports the
                // load failure.
                if (stream != null)
                {
                    // Assembly.Load(byte[]) needs the whole image, so the entire resource is
                    // buffered.
                    byte[] modAssemblyRaw = new byte[stream.Length];
                    _ = stream.Read(modAssemblyRaw, 0, modAssemblyRaw.Length);
                    RcLogger.DebugFormat(typeof(Program), "Loaded assembly {0} from embedded resources.", args.Name);

                    // Note: It works for all used assemblies provided AND verified by RaceCon
                    return Assembly.Load(modAssemblyRaw);
                }
            }
            catch (Exception e)
            {
                RcLogger.ErrorFormat(typeof(Program), string.Format("Unable to load the assembly {0} from embedded resources.", args.Name), e);
                // Returning null instead of rethrowing leaves the failure to the runtime, which
                // raises its normal load exception at the call site.
                return null;
            }
            finally
            {
                stream?.Dispose();
            }

            return null;
        }

        #endregion // Dynamic loading of embedded assemblies handling

        #region Exception handler

        /// <summary>
        /// Event handler for all unhandled exceptions (thread exception type)
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments of the exception.</param>
        private static void OnApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Resolve the exception as it should be either an Autosar exception or an inner invocation exception
            Exception ex = e.Exception.InnerException == null ? e.Exception : e.Exception.InnerException;

            // Log the exception and than close all loggers properly
            // Note: As this exception is not caught ins some way higher up the source of it is probably unknown
            //       (mostly due to asynchronous stuff)
            RcLogger.Fatal(typeof(Program), App.Properties.Resources.strCaughtException, ex);
            // The message is shown before the loggers shut down, so the user sees the error even
            // if logging fails later.
            _ = TaskDialog.MessageBox(App.Properties.Resources.strCaughtException, ex.Message, TaskDialogButtons.Ok, SysIcons.Error);

            // Pending log output is flushed before Environment.Exit ends the process with exit
            // code 1.
            LogConfiguration.ShutdownRepository();
            Environment.Exit(1);
        }

        /// <summary>
        /// Event handler for all unhandled exceptions, even if not type thread exception.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments of the exception.</param>
        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Resolve the exception as it should be either an Autosar exception or an inner invocation exception
            Exception ex = e.ExceptionObject as Exception;
            // Only one level of InnerException is unwrapped. Deeper nesting stays wrapped.
            ex = ex.InnerException != null ? ex.InnerException : ex;

            // Log the exception and than close all loggers properly
            // Note: As this exception is not caught ins some way higher up the source of it is probably unknown
            //       (mostly due to asynchronous stuff)
            RcLogger.Fatal(typeof(Program), App.Properties.Resources.strCaughtException, ex);
            // Same sequence as the UI-thread handler: log, tell the user, flush the loggers, then
            // exit.
            _ = TaskDialog.MessageBox(App.Properties.Resources.strCaughtException, ex.Message, TaskDialogButtons.Ok, SysIcons.Error);

            LogConfiguration.ShutdownRepository();
            Environment.Exit(1);
        }

        #endregion // Exception handler

        /// <summary>
        /// Wrapper around the main method.
        /// </summary>
        private static void AppMain()
        {
            // Load the license file
            _ = LicenseVerifier.LoadStandardLicense();

            // Check for valid license, first
            if (!LicenseVerifier.LicenseProperties.FlashDevice)
            {
                // Without the FlashDevice licence feature the method returns at this point, before
                // exception handlers, logging or the main form are set up.
                _ = TaskDialog.MessageBox(App.Properties.Resources.strLicenseInvalidFlashTitle, App.Properties.Resources.strLicenseInvalidFlashDesc, TaskDialogButtons.Ok, SysIcons.Error);
                return;
            }

            // Both calls must happen before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += OnApplicationThreadException;

            // Add the event handler for handling all other unhandled exceptions.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            // Re-configure the log4net logging according to the 
            //    settings of RaceCon.Common Assembly - NOTE: Overwrite any former configurations
            // Needs to be done early as the RcSettings class relies on log4net initialization
            LogConfiguration.ReconfigureLog4NetLogging(RcSettings.Default.LogDepth);

            // General startup info logging
            // Note: Dump all info here as intial high level debugging is the primary use case
            RcLogger.InfoFormat(
                typeof(Program),
                "Start of {0}\n" +
                "CommandLine:{1}\t\t\n" +
                "Operating system:{2}\n" +
                "ProcessorCount:\t{3}\n" +
                "Workingset:\t\t{4}\n" +
                "CLR Version:\t\t{5}\n" +
                "Monitor count:\t{6}\n" +
                "Running as {7} process",
                string.Format("{0}({1})",
                              Application.ProductName,
                              Application.ProductVersion),
                Environment.CommandLine,
                Interop.GetOsVersion()?.ToString() + (Interop.Is64BitOS ? " (64Bit)" : " (32Bit)"),
                Environment.ProcessorCount,
                ((Environment.WorkingSet) / 1024000).ToString("N0") + " MBytes",
                Environment.Version,
                SystemInformation.MonitorCount,
                Interop.Is64BitProcess ? "64 Bit" : "32 Bit");

            // Check if enough space on temp drive
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(ApplicationPaths.GetTemporaryDirectory()).Substring(0, 1));
            // MIN_FREE_SPACE is 1073741824 bytes, which is 1 GB. Only the drive letter is taken
            // from the temp path root, e.g. "C" from "C:\".
            if (drive.AvailableFreeSpace < MIN_FREE_SPACE)
            {
                string freeSpace = string.Format(App.Properties.Resources.strDriveFullDesc, Path.GetPathRoot(ApplicationPaths.GetTemporaryDirectory()), (ONE_GB / ONE_GB).ToString(System.Globalization.CultureInfo.InvariantCulture));
                _ = TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strTempDriveFailedMain, freeSpace, TaskDialogButtons.Ok, SysIcons.Error);
                return;
            }

            // Start and run the flash tool dialog - Show thread safe
            mMs5FlashDlg = new GuiLayer.MS5FlashDlg();
            // Blocks until the main form closes. Settings are saved only after that.
            Application.Run(mMs5FlashDlg);

            // Save RaceCon settings
            SettingsResultType sr = RcSettings.Save();
            // A failed save is only logged, and the process still exits normally.
            if (!sr.IsSuccess)
            {
                RcLogger.ErrorFormat(typeof(Program), "Error while saving RaceCon settings: {0}", sr.Message);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // the assembly resolve event is called when the .NET Framework can't resolve an assembly reference given to it
            // it allows loading of assemblies from alternate locations dynamically
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;

            // Set before any dialog is shown so that TaskDialog can find the main form by this
            // name.
            TaskDialog.MainFormName = "MS5FlashDlg";

            // AppMain is kept as a separate method so that the types it uses are resolved only
            // after the AssemblyResolve handler above is registered.
            AppMain();
        }
    }
}
