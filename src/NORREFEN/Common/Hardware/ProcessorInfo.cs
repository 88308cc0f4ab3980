/*
 * Builds a processor description. At construction it gets the name once from a platform-specific
 * shell script, chooses the usage and temperature readers for the platform, and starts a
 * background thread. That thread polls both readers every second into Temperature and Usage. The
 * refresh flag is shared between the thread and Dispose, and clearing it ends the loop. If any
 * construction step throws, the remaining steps are skipped and the exception is swallowed.
 */
using System;
using System.Threading;

using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;
using NORREFEN.Common.Threading;

namespace NORREFEN.Common.Hardware
{
    /// <summary>
    /// Contains information about the processor.
    /// </summary>
    public sealed class ProcessorInfo : IDisposable
    {
        /// <summary>
        /// Set in DetermineProviders and read only by the refresh thread.
        /// </summary>
        private TemperatureReader _temperatureProvider;
        private UsageReaderBase _usageProvider;

        private Thread _refreshThread;
        /// <summary>
        /// The refresh loop continues while this is true. Dispose clears it, and so does the thread
        /// itself after a failed read.
        /// </summary>
        private bool _refreshFlag;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessorInfo" /> class.
        /// </summary>
        public ProcessorInfo()
        {
            // Order matters. The thread name uses Name, and the thread reads the providers, so
            // both must be set before it starts.
            try
            {
                DetermineProcessorName();
                DetermineProviders();

                StartHardwareInfoRefreshThread();
            }
            catch
            {
                /* No log entry needed. */
            }
        }

        /// <summary>
        /// Gets the core count.
        /// </summary>
        /// <value>
        /// The core count.
        /// </value>
        public int CoreCount
        {
            // Logical processor count reported by the runtime.
            get { return Environment.ProcessorCount; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        /// <value>
        /// The temperature.
        /// </value>
        public float Temperature { get; private set; }

        /// <summary>
        /// Gets the usage.
        /// </summary>
        /// <value>
        /// The usage.
        /// </value>
        public float Usage { get; private set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> (the processor <see cref="Name" />) that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> (the processor <see cref="Name" />) that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }

        private void DetermineProcessorName()
        {
            // This placeholder remains if the script fails, because the exception is rethrown
            // before Name is reassigned.
            Name = ResourceStrings.ProcessorInfoUnknownProcessorName;

            try
            {
                var result = string.Empty;

                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Win32NT:
                        result = ResourceStrings.ProcessorInfoCpuNameWindows;
                        break;
                    case PlatformID.Unix:
                        result = ResourceStrings.ProcessorInfoCpuNameUnix;
                        break;
                    default:
                        // Thrown inside the try, so it is logged below and then rethrown.
                        throw new NotSupportedException(ResourceStrings.NotSupportedOperatingSystem);
                }

                // The output arrives already trimmed of surrounding whitespace.
                Name = CommonProcessAssistant.RunShellScriptAndGetResult(@"GetProcessorName", result);
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.TraceWarning(MessageAssistant.ToErrorMessage("Determine Processor Name Operation Failed !", exception));

                throw;
            }
        }

        private void DetermineProviders()
        {
            PlatformID platformID;

            try
            {
                platformID = Environment.OSVersion.Platform;

                // Two separate checks. At most one can match, and on any other platform both
                // readers stay null.
                if (platformID == PlatformID.Win32NT)
                {
                    _usageProvider = new WindowsUsageReader();
                    _temperatureProvider = new WindowsTemperatureReader();
                }

                if (platformID == PlatformID.Unix)
                {
                    _usageProvider = new UnixUsageReader();
                    _temperatureProvider = new LinuxTemperatureReader();
                }

                // Only the usage reader is checked, because both are set together.
                if (_usageProvider == null)
                {
                    throw new NotSupportedException(ResourceStrings.NotSupportedOperatingSystem);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceWarning(MessageAssistant.ToErrorMessage("Determine Providers Operation Failed !", e));

                throw;
            }
        }

        private void StartHardwareInfoRefreshThread()
        {
            // BelowNormal priority keeps the polling thread behind normal work.
            _refreshThread = new Thread(RefreshHardwareInfo)
            {
                Name = "Processor Info - " + Name,
                Priority = ThreadPriority.BelowNormal
            };

            // Set before Start so the loop's first check does not end it at once.
            _refreshFlag = true;
            _refreshThread.Start();
        }

        private void RefreshHardwareInfo()
        {
            while (true)
            {
                try
                {
                    // Sleeping first means both properties stay 0 for about the first second.
                    Thread.Sleep(1000);

                    Temperature = _temperatureProvider.ReadTemperature();
                    Usage = _usageProvider.ReadValue();
                }
                catch (Exception exception)
                {
                    // Any failed read resets both values to 0 and stops polling for good. Nothing
                    // restarts the thread.
                    Temperature = 0;
                    Usage = 0;

                    _refreshFlag = false;

                    System.Diagnostics.Trace.TraceWarning("Processor Info - " + MessageAssistant.ToErrorMessage(ResourceStrings.HardwareInfoRefreshThreadError, exception));
                }

                // Checked after each pass, so Dispose takes effect within roughly one sleep plus
                // one read.
                if (!_refreshFlag)
                {
                    break;
                }
            }
        }

        public void Dispose()
        {
            _refreshFlag = false;
            // The flag is cleared first so the thread can leave its loop and reach one of the
            // states passed here.
            CommonThreadAssistant.WaitForStatus(_refreshThread, ThreadState.Stopped | ThreadState.Aborted);
            _refreshThread = null;

            _temperatureProvider = null;
            _usageProvider = null;

            GC.SuppressFinalize(this);
        }
    }
}
