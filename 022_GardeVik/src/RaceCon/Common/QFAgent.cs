/*
 * Gathers a plain-text crash report about the running process and machine, and writes it to disk
 * after first asking the main window to save its work. saveCrashInformationsFile is the only
 * public entry point. It calls BuildErrorReport, which joins sections from the private helpers in
 * a fixed order: system, assemblies, language, exception and threads. The helpers share no state;
 * each reads the current process, Environment, SystemInformation or the thread pool afresh when
 * called. Any exception along the way is caught and shown to the user in a message box instead of
 * propagating.
 */
namespace RaceCon.Common
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net.NetworkInformation;
    using System.Runtime.Versioning;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using App.Properties;

    using GardeVik.Win32;

    using RaceCon.GuiLayer;

    /// <summary>
    /// Provides information about the current on system state using the
    /// information that al .Net Environment class provides including some
    /// invokes of the Win32 API.
    /// </summary>
    public static class QFAgent
    {
        /// <summary>
        /// Divisor for the megabyte figures in the report; integer division truncates, so a working
        /// set of 5,000,000 bytes prints as 4 (5,000,000 / 1,024,000 = 4.88).
        /// </summary>
        private const long _1MByte = 1024 * 1000;

        /// <summary>
        /// Writes the crash information into a file. The file is located in the unversioned application data
        /// directory. This approach used, because the current user does not always have write access to the startup
        /// directory.
        /// </summary>
        public static string saveCrashInformationsFile(Exception exception, string targetFilename)
        {
            try
            {
                // Looks up the open form by name; if it is absent or not an ApplicationForm, the
                // cast yields null and the emergency save is skipped.
                var mainForm = Application.OpenForms["MainView"] as ApplicationForm;
                if (mainForm != null)
                {
                    // Runs before the report is built, so user data is saved first; if it throws,
                    // control jumps to the catch below and no report file is written.
                    mainForm.emergencySave(targetFilename);
                }

                var info = BuildErrorReport(exception);

                //Write to UnversionedAppData so that the Process of restarting the app does not override the file!
                var path = Path.Combine(ApplicationPaths.UnversionedAppDataPath, Resources.strTextDumpFilename);
                // Overwrites any earlier report at the same path.
                File.WriteAllText(path, info);

                return path;
            }
            catch
            {
                // Failures in saving, building or writing all end here; the user is told and the
                // method returns null instead of a path.
                TaskDialog.MessageBox(
                    string.Format(Resources.strQFAgentErrorMain, Application.ProductName),
                    Resources.strQFAgentErrorContent,
                    TaskDialogButtons.OK,
                    SysIcons.Error);
            }
            return null;
        }

        private static string BuildErrorReport(Exception ex)
        {
            var report = new StringBuilder();
            report.AppendFormat("System Information:{0}--------------------{0}{1}{0}", Environment.NewLine, getSystemInformationData());
            report.AppendFormat("Loaded Assemblies:{0}------------------{0}{1}{0}", Environment.NewLine, getAssemblyVersions());
            report.AppendFormat("Language Settings:{0}------------------{0}{1}{0}", Environment.NewLine, getLanguageSettings());
            // A null exception is accepted and produces a placeholder text, so the same report can
            // serve as feedback without a crash.
            report.AppendFormat("Raised Error Message:{0}---------------------{0}{1}{0}{0}", Environment.NewLine, ex == null ? "None - this is a runtime feedback" : ExceptionAnalyzer.GetExceptionInformation(ex));
            report.AppendFormat("Threads:{0}---------------------{0}{1}{0}", Environment.NewLine, getThreadTrace());
            report.AppendLine();

            return report.ToString();
        }

        private static String getThreadTrace()
        {
            var builder = new StringBuilder();
            var proc = Process.GetCurrentProcess();
            var threads = proc.Threads;
            // Walks the process thread collection from the last index down to the first.
            for (var i = threads.Count - 1; i >= 0; i--)
            {
                var pThread = threads[i];
                // WaitReason is queried only for threads in the Wait state, because
                // System.Diagnostics raises InvalidOperationException for it otherwise; start
                // times are written in UTC.
                builder.AppendFormat(
                    "{0}Id:{1:X4} state:{2}\t\treason:{3}\t\tstarted:{4}{5}",
                    pThread.Id == Thread.CurrentThread.ManagedThreadId ? "*" : " ",
                    pThread.Id,
                    pThread.ThreadState,
                    pThread.ThreadState == System.Diagnostics.ThreadState.Wait ? pThread.WaitReason.ToString() : "not waiting",
                    pThread.StartTime.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss"),
                    Environment.NewLine);
            }
            int availableWorkerThreads;
            int availablePortThreads;
            // Appends the thread pool's free worker and I/O completion port thread counts after
            // the per-thread list.
            ThreadPool.GetAvailableThreads(out availableWorkerThreads, out availablePortThreads);
            builder.AppendFormat(
                "{0}Available worker threads:{1}{0}Available port   threads:{2}{0}",
                Environment.NewLine,
                availableWorkerThreads,
                availablePortThreads);

            return builder.ToString();
        }

        private static string getSystemInformationData()
        {
            var outString = new StringBuilder();
            var now = DateTime.Now;
            var proc = Process.GetCurrentProcess();
            outString.AppendLine("Time:\t\t" + now.ToShortDateString() + " " + now.ToShortTimeString());

            outString.AppendLine("ProductName:\t" + Application.ProductName + string.Format("({0})", Application.ProductVersion));
            var me = Process.GetCurrentProcess();

            // Uptime runs from the process start time to now, so a process started 90 minutes ago
            // prints 1.5 hours; time used is the total CPU time across all threads.
            outString.AppendFormat("Total uptime:\t{0:f1} hours\n", DateTime.Now.Subtract(me.StartTime).TotalHours);
            outString.AppendFormat("Time used:\t{0:f2} hours\n", me.TotalProcessorTime.TotalHours);
            outString.AppendLine("CLR Version:\t" + Environment.Version);
            outString.AppendLine("Working set:\t" + (Environment.WorkingSet / _1MByte).ToString("N0") + " MBytes");
            outString.AppendLine("Paged memsize:\t" + (proc.PagedMemorySize64 / _1MByte).ToString("N0") + " MBytes");
            outString.AppendLine("Virt. memsize:\t" + (proc.VirtualMemorySize64 / _1MByte).ToString("N0") + " MBytes");
            outString.AppendLine("Running as:\t" + (Environment.Is64BitProcess ? "64 Bit" : "32 Bit") + " process\r\n");
            outString.AppendFormat("OS Version:\t{0}\r\n", Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " (64Bit)" : " (32Bit)"));
            outString.AppendLine("Core's count:\t" + Environment.ProcessorCount);
            outString.AppendLine("Monitor Count:\t" + SystemInformation.MonitorCount);
            outString.AppendFormat("Network:\t\t{0}", SystemInformation.Network ? "available" : "none");

            if (SystemInformation.Network)
            {
                var counter = 0;
                var pNetworkInterface = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var pNic in pNetworkInterface)
                {
                    // Counts only adapters that are up and support IPv4; all other adapters are
                    // ignored.
                    if (pNic.OperationalStatus == OperationalStatus.Up && pNic.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        counter++;
                    }
                }
                outString.AppendFormat(" ({0} active network adapters)\r\n", counter);
            }
            else
            {
                // Ends the Network line when no adapter count is appended.
                outString.AppendLine();
            }
            // GetTickCount64 returns milliseconds since system start, so 5,400,000 ms becomes 1.5
            // hours.
            outString.AppendFormat("System uptime:\t{0:f1} hours\r\n", TimeSpan.FromMilliseconds(Kernel32Imports.GetTickCount64()).TotalHours);

            var status = SystemInformation.PowerStatus;
            // Only an Offline power line counts as battery; Online and Unknown both print as Line,
            // and the battery state is added only in the battery case.
            outString.AppendFormat("PowerSupply:\t{0}\r\n", status.PowerLineStatus == PowerLineStatus.Offline ? "Battery" : "Line");
            if (status.PowerLineStatus == PowerLineStatus.Offline)
            {
                outString.AppendFormat("\nBatteryState:\t{0}\r\n", status.BatteryChargeStatus);
            }

            var hMe = proc.Handle;
            // Handle counts are gathered only when a non-zero process handle is obtained.
            if (hMe != IntPtr.Zero)
            {
                var gdiGuiResources = Interop.GetGuiResources(hMe, 0);
                var gdiPeakGuiResources = Interop.GetGuiResources(hMe, 2);

                var userGuiResources = Interop.GetGuiResources(hMe, 1);
                var userPeakGuiResources = Interop.GetGuiResources(hMe, 4);

                outString.AppendFormat("\r\nUsed Resources:\r\nGDI Handles:\t{0} (Peak:{1})\r\n", gdiGuiResources, gdiPeakGuiResources);
                outString.AppendFormat("User Handles:\t{0} (Peak:{1})\r\n", userGuiResources, userPeakGuiResources);
                outString.AppendFormat("Handles:\t{0}\r\n", proc.HandleCount);
            }

            return outString.ToString();
        }

        private static string getLanguageSettings()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("Current culture: {0}{1}", Application.CurrentCulture, Environment.NewLine);
            sb.AppendFormat("Input Language:  {0}{1}", Application.CurrentInputLanguage.Culture, Environment.NewLine);
            return sb.ToString();
        }

        private static string getAssemblyVersions()
        {
            var outString = new StringBuilder();

            // Lists the full name, including version, of every assembly loaded into the current
            // AppDomain, one per line, in the order GetAssemblies returns them.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                outString.AppendFormat("{0}{1}", assembly.FullName, Environment.NewLine);
            }
            return outString.ToString();
        }
    }
}
