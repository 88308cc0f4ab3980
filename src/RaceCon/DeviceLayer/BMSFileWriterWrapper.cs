/*
 * Buffers timestamped value arrays for blocks of a native file writer and writes them out oldest
 * first, holding back roughly a configured number of seconds of the newest data. The constructor
 * binds the library's exports into delegates. Create produces the file handle, and Open resolves
 * the master block, resets the recording state and opens the file. SetValues turns each sample
 * time into a tick offset from the first sample and appends it to a shared list. It then may start
 * a background task that writes every entry up to a cutoff, adding a master block row with the
 * time after each group of equal offsets. Close waits for any running task, writes everything
 * left, then closes the native file.
 */
namespace RaceCon.DeviceLayer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using GardeVik.Win32;
    using RaceCon.Common;

    internal sealed class BMSFileWriterWrapper : DLLWrapper
    {
        /// <summary>
        /// Open looks this block up by name. It receives one row per written time group, holding
        /// that group's offset in seconds.
        /// </summary>
        public const string BMSFileWriterMasterBlock = "Master";

        /// <summary>
        /// Read once when the type initializes, so later changes to the setting don't affect a
        /// running process.
        /// </summary>
        private static readonly int RecordingSecondsToKeepBuffered = RcSettings.Default.RecordingSecondsToKeepBuffered;

        private static BMSFileWriterWrapper mInstance;

        /// <summary>
        /// Gets the instance of this singleton
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Throws when BmsFileWriter.dll<br />
        ///      can't be found or loaded from the assembly path<br />
        /// </exception>
        // ReSharper disable UnusedMember.Global
        public static BMSFileWriterWrapper Instance
        {
            get
            {
                // If the constructor throws because the library can't be loaded, the field stays
                // null and the next access tries again.
                if (BMSFileWriterWrapper.mInstance == null)
                    BMSFileWriterWrapper.mInstance = new BMSFileWriterWrapper();
                return BMSFileWriterWrapper.mInstance;
            }
        }

        /// <summary>
        /// Returns the native file handle that callers pass to SetSchema, Open, GetBlock and Close.
        /// </summary>
        public readonly ProcCreate Create;

        private readonly ProcSetUrl SetUrl;

        public readonly ProcSetSchema SetSchema;

        private readonly ProcOpen OpenImpl;

        private readonly ProcClose CloseImpl;

        public readonly ProcGetBlock GetBlock;

        private readonly ProcSetValues SetValuesImpl;

        private readonly ProcSend SendImpl;

        /// <summary>
        /// Set by Open. Every time group the flush writes ends with a row sent to this block.
        /// </summary>
        private nint MasterBlock;

        /// <summary>
        /// Tick count of the first sample after Open. Zero means it is not yet captured, so the
        /// next SetValues call takes its time as the start.
        /// </summary>
        private long RecordStart;

        /// <summary>
        /// Entries are (offset in ticks, block handle, values). Producers append under a lock on
        /// the list itself. The flush takes a snapshot and clears the list, then puts the unwritten
        /// remainder back at the front.
        /// </summary>
        private readonly List<Tuple<long, nint, double[]>> WriteDataBuffer =
            new List<Tuple<long, nint, double[]>>();

        /// <summary>
        /// True while a background flush is scheduled or running. It is volatile because the
        /// producer thread and the flush task both read and write it.
        /// </summary>
        private volatile bool IsWriteToBMSAsync;

        /// <summary>
        /// Offset of the latest group the flush started. SetValues drops samples older than this,
        /// so no value lands behind rows already sent. It starts at minus the buffer seconds, so
        /// early samples pass.
        /// </summary>
        private long CurrentTimeDiff;

        /// <summary>
        /// All exports use cdecl. The Unicode variants marshal their strings as UTF-16.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate nint ProcCreate();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate bool ProcSetUrl(nint darabFile, string name);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate bool ProcSetSchema(nint darabFile, string schema);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool ProcOpen(nint darabFile);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ProcClose(nint darabFile, bool abort);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate nint ProcGetBlock(nint darabFile, string name);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool ProcSetValues(nint darabBlock, int count, double[] pData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool ProcSend(nint darabBlock);


        // ReSharper restore UnusedMember.Global

        #region ctor

        /// <summary>
        /// Opens BmsFileWriter.dll in executing directory
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// Throws when BmsFileWriter.dll<br />
        ///      can't be found in assembly path or can't be loaded<br />
        /// </exception>
        private BMSFileWriterWrapper()
            : base(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BmsFileWriter.dll"))
        {
            // Each export is resolved by name. A missing export yields a zero pointer, and
            // GetDelegateForFunctionPointer then throws, so construction fails.
            this.Create = (ProcCreate)Marshal.GetDelegateForFunctionPointer(Interop.GetProcAddress(
                                                                 this.mHandle, "DarabFileWriter_Create"),
                                                             typeof(ProcCreate));
            this.SetUrl = (ProcSetUrl)Marshal.GetDelegateForFunctionPointer(
                                                  Interop.GetProcAddress(this.mHandle, "DarabFileWriter_SetUrl"),
                                                  typeof(ProcSetUrl));
            this.SetSchema = (ProcSetSchema)Marshal.GetDelegateForFunctionPointer(Interop.GetProcAddress(
                                                                        this.mHandle, "DarabFileWriter_SetSchema"),
                                                                    typeof(ProcSetSchema));
            this.OpenImpl = (ProcOpen)Marshal.GetDelegateForFunctionPointer(
                                              Interop.GetProcAddress(this.mHandle, "DarabFileWriter_Open"),
                                              typeof(ProcOpen));
            this.CloseImpl = (ProcClose)Marshal.GetDelegateForFunctionPointer(
                                                Interop.GetProcAddress(this.mHandle, "DarabFileWriter_Close"),
                                                typeof(ProcClose));
            this.GetBlock = (ProcGetBlock)Marshal.GetDelegateForFunctionPointer(Interop.GetProcAddress(
                                                                      this.mHandle, "DarabFileWriter_GetBlock"),
                                                                  typeof(ProcGetBlock));
            this.SetValuesImpl = (ProcSetValues)Marshal.GetDelegateForFunctionPointer(
                                                        Interop.GetProcAddress(
                                                            this.mHandle, "DarabFileBlock_SetValues"),
                                                        typeof(ProcSetValues));
            this.SendImpl = (ProcSend)Marshal.GetDelegateForFunctionPointer(
                                              Interop.GetProcAddress(
                                                  this.mHandle, "DarabFileBlock_Send"),
                                              typeof(ProcSend));
        }

        #endregion

        /// <summary>
        /// Opens the created DARAB file to write data into
        /// </summary>
        /// <param name="darabFile">The ptr to the DARAB file</param>
        /// <param name="url">The path to the DARAB file</param>
        /// <returns>True if the file can be opened; otherwise false</returns>
        public bool Open(nint darabFile, string url)
        {
            this.MasterBlock = this.GetBlock(darabFile, BMSFileWriterMasterBlock);
            // If the URL is refused, the method returns before the start time and buffer below are
            // reset.
            if (!this.SetUrl(darabFile, url)) return false;
            // Zero makes the next SetValues call capture a new recording start.
            this.RecordStart = 0L;

            this.IsWriteToBMSAsync = false;
            this.WriteDataBuffer.Clear();

            // Result of the native open is returned as is.
            return this.OpenImpl(darabFile);
        }

        /// <summary>
        /// Writes every buffered entry whose offset is at or below maxTime, in ascending offset
        /// order, grouping entries with equal offsets. Whatever is beyond maxTime goes back into
        /// the shared buffer.
        /// </summary>
        private void TryToWriteBufferThread(long maxTime)
        {
            try
            {
                List<Tuple<long, nint, double[]>> dataBuffer;

                lock (this.WriteDataBuffer)
                {
                    // Copying and clearing under the lock lets producers keep appending while the
                    // slow native calls run without the lock held.
                    dataBuffer = new List<Tuple<long, nint, double[]>>(this.WriteDataBuffer);
                    this.WriteDataBuffer.Clear();
                }

                // Producers may append out of order, for example from different blocks, so the
                // snapshot is sorted by offset before groups are formed.
                dataBuffer.Sort(delegate(Tuple<long, nint, double[]> x, Tuple<long, nint, double[]> y)
                {
                    return x.Item1.CompareTo(y.Item1);
                });

                int i = 0;
                // Each pass handles one group, starting at index i, of entries that share the same
                // offset.
                for (; i < dataBuffer.Count;)
                {
                    long time = long.MinValue;
                    int count = 0;
                    // Counts the entries that share the first offset; the sorted order lets the
                    // scan stop at the first larger one. For offsets [5, 5, 7] with i = 0, time is
                    // 5 and count is 2.
                    for (int j = i; j < dataBuffer.Count; j++)
                    {
                        Tuple<long, nint, double[]> t = dataBuffer[j];
                        if (time == long.MinValue)
                        {
                            time = t.Item1;
                            // This is set at the start of a group, before the maxTime check, so it
                            // also applies when the group then stays unwritten.
                            this.CurrentTimeDiff = t.Item1;
                        }
                        else if (t.Item1 > time)
                        {
                            break;
                        }
                     
                        count++;
                    }

                    // The first group past the cutoff ends the loop; it and all later entries stay
                    // in dataBuffer.
                    if (time > maxTime)
                    {
                        break;
                    }
                     
                    // Sends each entry of the group to its own block, advancing i past them.
                    for (int j = 0; j < count; j++)
                    {
                        Tuple<long, nint, double[]> t = dataBuffer[i++];
                        this.SetValues(t.Item2, t.Item3);
                    }
                        

                    // Offset in ticks becomes seconds, for example 15,000,000 ticks gives 1.5.
                    double seconds = TimeSpan.FromTicks(time).TotalSeconds;

                    // The master row follows the group's block values and carries the group's
                    // time.
                    this.SetValues(this.MasterBlock, new[]
                   {
                       seconds
                   });
                }

                // After this, only unwritten entries remain.
                dataBuffer.RemoveRange(0, i);

                lock (this.WriteDataBuffer)
                {
                    // Putting the remainder at the front keeps it ahead of entries appended
                    // meanwhile. The next flush sorts the whole snapshot again anyway.
                    this.WriteDataBuffer.InsertRange(0, dataBuffer);
                }
            }
            catch
            {
            }
            finally
            {
                // Cleared in finally so a later call can schedule a new flush even after an
                // exception.
                this.IsWriteToBMSAsync = false;
            }
        }

        /// <summary>
        /// Without writeAll, this only checks the buffered span and may start a background flush.
        /// With writeAll, it waits for a running flush and then writes everything on the caller's
        /// thread.
        /// </summary>
        private void TryToWriteBuffer(bool writeAll = false)
        {
            if (!writeAll)
            {
                // A flush is already running, so this call adds nothing and returns.
                if (this.IsWriteToBMSAsync)
                {
                    return;
                }
             
                long minTime = long.MinValue;
                long maxTime = long.MaxValue;

                lock (this.WriteDataBuffer)
                {
                    if (this.WriteDataBuffer.Count == 0)
                    {
                        return;
                    }
                     

                    // The span is taken from the first and last list entries, that is, from append
                    // order rather than the true minimum and maximum.
                    minTime = this.WriteDataBuffer[0].Item1;
                    maxTime = this.WriteDataBuffer[this.WriteDataBuffer.Count - 1].Item1;
                }

                TimeSpan bufferedtime = TimeSpan.FromTicks(maxTime)
                                                .Subtract(TimeSpan.FromTicks(minTime));
                // With the setting at 10 and entries from 0 s to 12 s, the span of 12 exceeds 10
                // and a flush starts.
                if (bufferedtime.TotalSeconds > RecordingSecondsToKeepBuffered)
                {
                    lock (this.WriteDataBuffer)
                    {
                        // Checked again under the lock so that two callers which both passed the
                        // first check don't both start a task.
                        if (this.IsWriteToBMSAsync)
                        {
                            return;
                        }

                        this.IsWriteToBMSAsync = true;
                    }

                    // Cutoff is the first offset plus the span minus the setting. With first 0 s,
                    // span 12 s and setting 10, the cutoff is 2 s in ticks, leaving about 10 s
                    // buffered.
                    var bufferTime = minTime +
                                     TimeSpan.FromSeconds(bufferedtime.TotalSeconds -
                                                          RecordingSecondsToKeepBuffered).Ticks;
                    // LongRunning asks for a dedicated thread. The caller returns at once.
                    Task.Factory.StartNew(
                        () => this.TryToWriteBufferThread(bufferTime), TaskCreationOptions.LongRunning);
                    return;
                }

                return;
            }
            else
            {
                // Polls every 100 ms until the background flush clears the flag, so the final
                // flush never runs beside it.
                while (this.IsWriteToBMSAsync)
                {
                    Thread.Sleep(100);
                }
            }

            // write all buffered values
            this.TryToWriteBufferThread(long.MaxValue);
        }

        /// <summary>
        /// Flushes buffered data and closed the DARAB file
        /// </summary>
        /// <param name="darabFile">The ptr to the DARAB file</param>
        /// <param name="abort">Ignore buffered data</param>
        public void Close(nint darabFile, bool abort)
        {
            // Buffered data is written even when abort is true; abort only reaches the native
            // close.
            this.TryToWriteBuffer(true);
            this.CloseImpl(darabFile, abort);
        }

        /// <summary>
        /// Buffers the values and flushes the buffered values
        /// into the DARAB file when a part of the buffer exceeds a certain time span
        /// ( see RCSettings "RecordingSecondsToKeepBuffered" )
        /// </summary>
        /// <param name="time">The time of the data</param>
        /// <param name="darabBlock">The ptr to the block to write with</param>
        /// <param name="values">The data to buffer</param>
        public void SetValues(DateTime time, nint darabBlock, double[] values)
        {
            // Values for a zero block handle are dropped without buffering.
            if (darabBlock == IntPtr.Zero)
            {
                return;
            }
           
            // The first sample after Open fixes the time origin for all later offsets.
            if (this.RecordStart == 0L)
            {
                this.RecordStart = time.Ticks;
                this.CurrentTimeDiff = TimeSpan.FromSeconds(-RcSettings.Default.RecordingSecondsToKeepBuffered).Ticks;
            }

            var timeOffset = time.Ticks - this.RecordStart;
            // Samples earlier than the recording start are dropped.
            if (timeOffset < 0L)
            {
                return;
            }
             
            // Drops samples older than the group the flush last started, because rows after it may
            // already be sent.
            if (timeOffset < this.CurrentTimeDiff)
            {
                return;
            }
             
            lock (this.WriteDataBuffer)
            {
                // Add a tuple into the buffer list
                this.WriteDataBuffer.Add(new Tuple<long, nint, double[]>(timeOffset, darabBlock, values));
            }

            // Every append checks whether the buffered span now calls for a flush.
            this.TryToWriteBuffer();
        }

        private bool SetValues(nint darabBlock, double[] values)
        {
            // The short-circuit sends the block only if setting its values succeeded.
            return this.SetValuesImpl(darabBlock, values.Length, values) && this.SendImpl(darabBlock);
        }
    }
}
