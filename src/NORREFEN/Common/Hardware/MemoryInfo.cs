/*
 * Reports physical memory figures for the current machine on Windows or Unix. The constructor runs
 * a platform-specific shell script once to get the total, then picks a free-memory reader for the
 * platform and starts a below-normal-priority background thread. That thread reads free memory
 * about once a second and derives Usage as a percentage of the total. Reader failures stop the
 * thread and zero the live values. Dispose signals the thread through a shared flag and waits for
 * it to finish.
 */
using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;
using NORREFEN.Common.Threading;
using System;
using System.Diagnostics;
using System.Threading;

namespace NORREFEN.Common.Hardware
{
    /// <summary>
    /// Provides reading memory information.
    ///<para />
    /// All memory values are in bytes.
    ///</summary>
    public sealed class MemoryInfo : IDisposable
    {
        /// <summary>
        /// Assigned by GetHelper before the refresh thread starts, because the thread calls it on
        /// every pass.
        /// </summary>
        private PhysicalMemoryReader memoryInfoHelper;
        private Thread infoRefreshThread;

        #region Public members

        /// <summary>
        /// Set just before the thread starts and cleared either by Dispose or by the thread itself
        /// after a failed read; the loop checks it once per pass.
        /// </summary>
        private bool infoRefreshThreadRunning = false;

        /// <summary>
        /// Creation.
        /// </summary>
        public MemoryInfo()
        {
            InitializeHardwareInfo();
        }

        /// <summary>
        /// Gets free available physical memory.
        /// </summary>
        public long FreePhysicalMemory { get; private set; }

        /// <summary>
        /// Name of memory.
        /// </summary>
        public string Name { get { return ""; } }

        /// <summary>
        /// Gets total size of physical memory.
        /// </summary>
        public long TotalPhysicalMemory { get; private set; }

        /// <summary>
        /// Gets current memory usage.
        /// </summary>
        public float Usage { get; private set; }

        /// <summary>
        /// Gets name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads total physical memory, identificates operating system
        /// helper and starts the refresh thread.
        /// </summary>
        private void InitializeHardwareInfo()
        {
            // Order matters, since the thread needs both the total and the reader. A failure skips
            // the later steps, and the empty catch means the constructor never throws, leaving
            // properties at their defaults.
            try
            {
                ReadTotalPhysicalMemory();

                GetHelper();

                StartRefreshThread();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads total physical memory.
        /// </summary>
        private void ReadTotalPhysicalMemory()
        {
            // Reset first so the total stays 0 if the script or the parse fails.
            TotalPhysicalMemory = 0;

            try
            {
                string args = string.Empty;

                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Win32NT:
                        args = ResourceStrings.MemoryInfoTotalPhysicalMemoryWindows;
                        break;

                    case PlatformID.Unix:
                        args = ResourceStrings.MemoryInfoTotalPhysicalMemoryUnix;
                        break;

                    default:
                        throw new NotSupportedException(ResourceStrings.NotSupportedOperatingSystem);
                }

                // The script output is parsed as-is, without trimming, so any surrounding
                // whitespace or text makes long.Parse throw.
                var result = CommonProcessAssistant.RunShellScriptAndGetResult(@"GetTotalPhysicalMemory", args);
                TotalPhysicalMemory = long.Parse(result);
            }
            catch (Exception e)
            {
                Trace.TraceWarning(MessageAssistant.ToErrorMessage("Cannot read memory information.", e));
                throw;
            }
        }

        /// <summary>
        /// Gets appropriate helper depending on current operating system.
        /// </summary>
        private void GetHelper()
        {
            PlatformID platform;

            try
            {
                platform = Environment.OSVersion.Platform;

                if (platform == PlatformID.Win32NT)
                {
                    memoryInfoHelper = new WindowsFreeMemoryReader();
                }
                else if (platform == PlatformID.Unix)
                {
                    memoryInfoHelper = new UnixFreeMemoryReader();
                }
                else
                {
                    throw new NotSupportedException(ResourceStrings.NotSupportedOperatingSystem);
                }
            }
            catch (Exception e)
            {
                Trace.TraceWarning(MessageAssistant.ToErrorMessage("Cannot identificate operating system platform helper.", e));
                throw;
            }
        }

        /// <summary>
        /// Starts a new thread to read memory info periodically in the
        /// background.
        /// </summary>
        private void StartRefreshThread()
        {
            infoRefreshThread = new Thread(RefreshThreadEntryPoint);
            infoRefreshThread.Name = "Hardware MemoryInfo refresh thread. Computer hardware " + Name;
            infoRefreshThread.Priority = ThreadPriority.BelowNormal;
            infoRefreshThreadRunning = true;
            infoRefreshThread.Start();
        }

        /// <summary>
        /// Thread entry point.
        /// </summary>
        private void RefreshThreadEntryPoint()
        {
            while (true)
            {
                try
                {
                    FreePhysicalMemory = memoryInfoHelper.ReadFreePhysicalMemory();

                    // Example: with a total of 8,000,000,000 and 2,000,000,000 free, 100 / 8e9 *
                    // 2e9 = 25, so Usage = 75.
                    Usage = 100.0f - ((100.0f / TotalPhysicalMemory) * FreePhysicalMemory);

                    // Values are read before sleeping, so the first sample is available right
                    // after the thread starts.
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    // Any read failure ends polling for good; free memory and usage drop to 0
                    // rather than keeping stale values.
                    infoRefreshThreadRunning = false;
                    FreePhysicalMemory = 0;
                    Usage = 0;

                    Trace.TraceWarning("MemoryInfo:RefreshThreadEntryPoint()" + MessageAssistant.ToErrorMessage(ResourceStrings.HardwareInfoRefreshThreadError, e));
                }

                // When Dispose clears the flag during the sleep, the loop exits only after the
                // sleep finishes.
                if (infoRefreshThreadRunning == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Object destruction.
        /// </summary>
        public void Dispose()
        {
            infoRefreshThreadRunning = false;

            // Blocks until the thread reports Stopped or Aborted, which can take up to about one
            // refresh interval because of the sleep.
            CommonThreadAssistant.WaitForStatus(infoRefreshThread, System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Aborted);

            infoRefreshThread = null;
            memoryInfoHelper = null;

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
