/*
 * Collects crash evidence: an optional minidump of the process and a plain-text report, both
 * written to the unversioned app-data folder. BuildErrorReport assembles the report from five
 * sections in fixed order: system data, loaded assemblies, culture settings, the exception
 * analysis and a thread listing. Each section comes from one private helper that returns its own
 * string. saveCrashInformationsFile first asks the open main window for an emergency save and only
 * then writes the report, so a failure in either step ends in an error dialog and a null result.
 * The class keeps no state, and every call rereads process and system values.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Common.Logging;
using RaceCon.GuiLayer;
using GardeVik;
using GardeVik.Win32;
using System.IO;
using System.Reflection;
using Settings = Common.Properties.Settings;
using Resources = App.Properties.Resources;

namespace RaceCon.Common
{
  public static class QFAgent
  {
    /// <summary>
    /// Divisor that turns byte counts into the report's megabyte figures; integer division
    /// truncates, so 2,500,000 bytes print as 2.
    /// </summary>
    const long _1MByte = 1024000;

    /// <summary>
    /// Returns the dump's full path, or an empty string in these cases: dumps are switched off in
    /// settings, the target folder is absent, opening or writing the file throws, or MiniDump.Write
    /// returns false.
    /// </summary>
    public static string CreateMemoryDumpFile()
    {
      if ( ! Settings.Default.CreateMemorydumpOnCrash ) return String.Empty;
      if ( Directory.Exists(ApplicationPaths.UnversionedAppDataPath) )
      {
        // The name follows the pattern product_version_dump_dd_MM_yy_HH_mm_ss.mdmp, so two dumps
        // within the same second get the same name.
        string filename = string.Format("{0}_{1}_dump_{2}_{3}.mdmp",
                                        Application.ProductName,
                                        Application.ProductVersion,
                                        DateTime.Now.ToString("dd_MM_yy"),
                                        DateTime.Now.ToString("HH_mm_ss"));
        string absolutePath =
          Path.Combine(ApplicationPaths.UnversionedAppDataPath,
                      filename);
        try
        {
          // FileMode.Create truncates an existing file of that name, so a later dump replaces an
          // earlier one with the same name; the using block disposes the stream on every path,
          // including the early return.
          using ( FileStream fs = new FileStream(absolutePath,
                                                 FileMode.Create,
                                                 FileAccess.ReadWrite,
                                                 FileShare.Write) )
          {
            if ( MiniDump.Write(fs.SafeFileHandle) ) return absolutePath;
          }
        }
        catch (Exception ex)
        {
          // Errors are logged, not rethrown; the caller just receives an empty string.
          RcLogger.Error(typeof(MiniDump),
                         "Unable to create memory dump file.",
                         ex);
        }
      }
      return String.Empty;
    }

    /// <summary>
    /// Saves the open work through the main form, then writes the text report and returns its path;
    /// targetFilename is used only for the emergency save. A null exception yields a report marked
    /// as runtime feedback.
    /// </summary>
    public static string saveCrashInformationsFile(Exception exception,string targetFilename)
    {
      try
      {
        // The lookup yields null when no form named MainView is open or it is not an
        // ApplicationForm, and the emergency save is then skipped.
        var mainForm = Application.OpenForms["MainView"] as ApplicationForm;
        mainForm?.emergencySave(targetFilename);
        string infos = BuildErrorReport(exception);
        // The report file name is fixed, and StreamWriter overwrites an existing file, so each
        // report replaces the previous one.
        string reportTargetPath = Path.Combine(ApplicationPaths.UnversionedAppDataPath,Resources.strTextDumpFilename);
        using ( StreamWriter sw = new StreamWriter(reportTargetPath) )
        {
          sw.Write(infos);
        }
        return reportTargetPath;
      }
      catch
      {
        // The bare catch also covers a failing emergency save, in which case no report is written
        // at all.
        TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                              Application.ProductName,
                              String.Format(Resources.strQFAgentErrorMain,
                                            Application.ProductName),
                              Resources.strQFAgentErrorContent,
                              TaskDialogButtons.OKButton,
                              SysIcons.Error);
      }
      return null;
    }

    /// <summary>
    /// Each section is a title, a dashed underline, the helper's text and a line break; the order
    /// here is the order in the file.
    /// </summary>
    private static string BuildErrorReport(Exception ex)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("System Information:{0}--------------------{0}{1}{0}",
                      Environment.NewLine,
                      getSystemInformationData());
      sb.AppendFormat("Loaded Assemblies:{0}------------------{0}{1}{0}",
                      Environment.NewLine,
                      getAssemblyVersions());
      sb.AppendFormat("Language Settings:{0}------------------{0}{1}{0}",
                      Environment.NewLine,
                      getLanguageSettings());
      sb.AppendFormat("Raised Error Message:{0}---------------------{0}{1}{0}{0}",
                      Environment.NewLine,
                      ex == null ? "None - this is a runtime feedback" :
                      global::Common.ExceptionAnalyzer.ExceptionAnalyzer.GetExceptionInformation(ex));

      sb.AppendFormat("Threads:{0}---------------------{0}{1}{0}",
                      Environment.NewLine, getThreadTrace());
      sb.AppendLine();
      return sb.ToString();
    }

    /// <summary>
    /// Lists the process threads from the highest index down, one line each, then the thread pool's
    /// free worker and completion-port thread counts.
    /// </summary>
    private static string getThreadTrace()
    {
      StringBuilder sb = new StringBuilder();
      Process p = Process.GetCurrentProcess();
      ProcessThreadCollection threads = p.Threads;
      for ( int i = threads.Count - 1; i >= 0; i-- )
      {
        ProcessThread pt = threads[i];
        if ( pt == null ) continue; // Mono lists the threads without their details
        // Ids print as four hex digits, e.g. 300 becomes 012C, and start times are converted to
        // UTC; WaitReason is read only for waiting threads because the property throws for any
        // other state.
        sb.AppendFormat("{0}Id:{1:X4} state:{2}\t\treason:{3}\t\tstarted:{4}{5}",
                        (pt.Id == System.Threading.Thread.CurrentThread.ManagedThreadId) ? "*" : " ",
                        pt.Id,
                        pt.ThreadState,
                        (pt.ThreadState == System.Diagnostics.ThreadState.Wait) ?
                        pt.WaitReason.ToString() : "not waiting",
                        pt.StartTime.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss"),
                        Environment.NewLine);
      }
      int av_wt, av_pt;
      System.Threading.ThreadPool.GetAvailableThreads(out av_wt, out av_pt);
      sb.AppendFormat("{0}Available worker threads:{1}{0}Available port   threads:{2}{0}",
                      Environment.NewLine, av_wt, av_pt);
      return sb.ToString();
    }

    /// <summary>
    /// Builds name-value lines about time, product, process runtime and memory, platform, hardware,
    /// network, power and handle counts.
    /// </summary>
    private static string getSystemInformationData()
    {
      StringBuilder sb = new StringBuilder();
      DateTime now = DateTime.Now;
      Process p = Process.GetCurrentProcess();
      sb.AppendLine("Time:\t\t" + now.ToShortDateString() + " " + now.ToShortTimeString());
      sb.AppendLine("ProductName:\t" + Application.ProductName +
                    String.Format("({0})", Application.ProductVersion));
      Process proc = Process.GetCurrentProcess();
      // Uptime counts from the process start; processor time is the CPU time the process has
      // consumed; both are given in hours.
      sb.AppendFormat("Total uptime:\t{0:f1} hours\n", DateTime.Now.Subtract(proc.StartTime).TotalHours);
      sb.AppendFormat("Time used:\t{0:f2} hours\n", proc.TotalProcessorTime.TotalHours);
      sb.AppendLine("CLR Version:\t" + Environment.Version);
      // Working set, paged and virtual sizes all use the same truncating megabyte divisor.
      sb.AppendLine("Working set:\t" + (Environment.WorkingSet / _1MByte).ToString("N0") + " MBytes");
      sb.AppendLine("Paged memsize:\t" + (p.PagedMemorySize64 / _1MByte).ToString("N0") + " MBytes");
      sb.AppendLine("Virt. memsize:\t" + (p.VirtualMemorySize64 / _1MByte).ToString("N0") + " MBytes");
      sb.AppendLine("Running as:\t" + (Interop.Is64BitProcess ? "64 Bit" : "32 Bit") + " process\r\n");
      sb.AppendFormat("OS Version:\t{0}\r\n", Interop.GetOsVersion().ToString() + (Interop.Is64BitOS ? " (64Bit)" : " (32Bit)"));

      sb.AppendLine("Core's count:\t" + Environment.ProcessorCount.ToString());
      sb.AppendLine("Monitor Count:\t" + SystemInformation.MonitorCount.ToString());
      sb.AppendFormat("Network:\t\t{0}", SystemInformation.Network ? "available" : "none");
      // Only adapters that are up and support IPv4 are counted; without a network the line is
      // simply ended.
      if ( SystemInformation.Network )
      {
        int csize = 0;
        System.Net.NetworkInformation.NetworkInterface[] faces =
          System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        foreach ( System.Net.NetworkInformation.NetworkInterface face in faces )
        {
          if ( face.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up &&
               face.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) )
          {
            csize++;
          }
        }
        sb.AppendFormat(" ({0} active network adapters)\r\n", csize);
      }
      else
      {
        sb.AppendLine();
      }
      // Derived from the system tick count in milliseconds, e.g. 7,200,000 ms reads as 2.0 hours.
      sb.AppendFormat("System uptime:\t{0:f1} hours\r\n",
                      TimeSpan.FromMilliseconds((double)Environment.TickCount).TotalHours);

      try
      {
      PowerStatus powerStatus = SystemInformation.PowerStatus;
      sb.AppendFormat("PowerSupply:\t{0}\r\n",
                      powerStatus.PowerLineStatus == PowerLineStatus.Offline ?
                      "Battery" :
                      "Line");
      // The charge state is added only when running on battery.
      if ( powerStatus.PowerLineStatus == PowerLineStatus.Offline )
      {
        sb.AppendFormat("\nBatteryState:\t{0}\r\n", powerStatus.BatteryChargeStatus);
      }
      }
      catch ( NotImplementedException )
      {
        // Mono reads no power status: the report goes without it.
      }
      // Handle counts are read only when the process handle is non-zero.
      IntPtr handle = proc.Handle;
      if ( handle != IntPtr.Zero )
      {
        // The flag values match the labels printed below: 0 and 2 give current and peak GDI
        // objects, 1 and 4 give current and peak User objects.
        uint gdi = Interop.GetGuiResources(handle, 0u),
          gdiPeak = Interop.GetGuiResources(handle, 2),
          user = Interop.GetGuiResources(handle, 1),
          userPeak = Interop.GetGuiResources(handle, 4);
        sb.AppendFormat("\r\nUsed Resources:\r\nGDI Handles:\t{0} (Peak:{1})\r\n", gdi, gdiPeak);
        sb.AppendFormat("User Handles:\t{0} (Peak:{1})\r\n", user, userPeak);
        sb.AppendFormat("Handles:\t{0}\r\n", p.HandleCount);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Reports the application culture and the culture of the current input language.
    /// </summary>
    private static string getLanguageSettings()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Current culture: {0}{1}", Application.CurrentCulture, Environment.NewLine);
      sb.AppendFormat("Input Language:  {0}{1}", Application.CurrentInputLanguage.Culture, Environment.NewLine);
      return sb.ToString();
    }

    /// <summary>
    /// Lists the full name, including version, culture and public key token, of every assembly
    /// loaded in the current AppDomain.
    /// </summary>
    private static string getAssemblyVersions()
    {
      StringBuilder sb = new StringBuilder();
      foreach ( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
      {
        sb.AppendFormat("{0}{1}", asm.FullName, Environment.NewLine);
      }
      return sb.ToString();
    }
  }
}
