/*
 * Flashes firmware from a program data file onto an ECU over K-Line using KWP2000, and can also
 * read ECU identification strings. A caller builds an instance with a CNF file, data file path,
 * seed-key library path, ECU type and baud rate, subscribes to mFlashEvents, then calls Start,
 * which runs the whole job on its own thread. That thread registers a client with the native
 * wrapper, opens the data file and, per ECU type, runs one or more FlashSegment passes; each pass
 * may bring up and unlock the K-Line session, then erases, downloads and verifies one CNF memory
 * area. Status, progress, errors, cancel polls and the final exit all go through that one event,
 * whose handlers run on the flash thread. ValidateCNF and getEcuId are static and need no
 * instance.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using RaceCon.Common;

using RaceCon.FileWriter;

using App.Properties;
using RaceCon.DeviceLayer.Cpal;
using static RaceCon.DeviceLayer.Cpal.Wrapper;
using static RaceCon.DeviceLayer.Cpal.KwpWrapper;

namespace RaceCon.DeviceLayer.FlashEcu
{
    public sealed class KWPFwFlash
    {
        #region private members
        /// <summary>
        /// Supplies addresses, timing, baud-rate codes, routine numbers and memory areas for every
        /// step; the constructor does not validate it, ValidateCNF is the separate check.
        /// </summary>
        private readonly CNFFile mCNFFile;
        private readonly string mHexFile;
        /// <summary>
        /// Path handed to SeedKeyWrapper; when it is null or empty, unlockECU skips security access
        /// entirely.
        /// </summary>
        private readonly string mSeedFile;
        /// <summary>
        /// Chooses which program sequence flashECUThread runs.
        /// </summary>
        private readonly EcuType mEcu;
        /// <summary>
        /// Target K-Line speed in baud; it must equal a BaudRate entry in the CNF list, or
        /// InitKLine fails before touching the bus.
        /// </summary>
        private readonly uint mBaudRate;
        #endregion


        #region internal datatypes
        /// <summary>
        /// Selects what VerifyMemSegment computes over the downloaded bytes and appends to the
        /// check routine's start data: 4 bytes for CRC32, 2 bytes for CRC16 and CSM16.
        /// </summary>
        private enum CheckMethod
        {
            CRC16 = 0,
            CRC32,
            CSM16
        }

        /// <summary>
        /// Selects between the single-segment MS3/MS4 sequence and the three-segment MS15 sequence.
        /// </summary>
        public enum EcuType
        {
            [Description("MS3.x/MS4.x")]
            MS3_4 = 0,
            [Description("MS15")]
            MS15 = 1
        }
        #endregion

        #region public datatypes        
        public enum FlashStatus
        {
            STARTING_COMMUNICATION = 0,             // set during kline flash and generic KWP remote init
            FLASHING_PA = 1,                        // set during ms15 pa flash
            FLASHING_INTERNAL = 2,                  // set during internal MS3Pro or MS15 processor flash
            FLASHING_EXTERNAL = 3                   // set only during external MS15 processor flash
        }

        /// <summary>
        /// FlashSegment sends these through SendStep in this order for each segment.
        /// </summary>
        public enum Step
        {
            ERASING_FLASH_CONTENTS = 0,
            DOWNLOADING_DATA = 1,
            VERIFING_CHECKSUM = 2
        }

        /// <summary>
        /// Each Update flag, and Error, Finished and ResetFailed, marks which fields of one event
        /// carry meaning; every Send method sets exactly one group, and an instance with no flag
        /// set is a cancel poll from CheckCancel.
        /// </summary>
        public sealed class FlashEventArgs : EventArgs
        {
            public bool UpdateStatus;
            public FlashStatus Status;

            public bool UpdateStep;
            public Step Step;

            public bool UpdateProgress;
            public int Progress;

            public bool UpdateAddress;
            public uint EndAddress, CurrentAddress;

            public bool Error;
            public string ErrorTitle, ErrorMessage, ErrorDetails;

            public bool Finished;

            /// <summary>
            /// Only read back by CheckCancel; a handler sets it to true on a cancel poll, and the
            /// running start-up step then returns false without an error event.
            /// </summary>
            public bool CancelWanted;

            /// <summary>
            /// Set only by ProgramMS3And4 when both reset requests fail; that run still counts as
            /// successful.
            /// </summary>
            public bool ResetFailed;
        }

        public delegate void FlashEventHandler(object sender, FlashEventArgs e);
        #endregion


        #region ControlEvents
        /// <summary>
        /// Single channel for status, step, progress, address, error, exit and cancel polls;
        /// handlers are invoked synchronously on the flash thread, so a slow handler slows the
        /// transfer.
        /// </summary>
        public event FlashEventHandler mFlashEvents;
        #endregion

        #region event handler
        /// <summary>
        /// Returns at once; flashing continues on a new foreground thread, which keeps the process
        /// alive until it ends, and the end is signalled by a Finished event rather than by a
        /// return value.
        /// </summary>
        public void Start()
        {
            var t = new System.Threading.Thread(new System.Threading.ThreadStart(flashECUThread));
            t.Name = "KWP Flash Thread";
            t.Priority = System.Threading.ThreadPriority.AboveNormal;
            t.Start();
        }
        #endregion

        #region local members
        /// <summary>
        /// Native session handle from CpalApi_RegisterClient; it stays zero until registration
        /// succeeds and is shared by all flash steps on the flash thread.
        /// </summary>
        private IntPtr mKWP = IntPtr.Zero;

        /// <summary>
        /// Owns the session lifetime: on every exit path the finally block stops communication,
        /// deregisters the client and sends Finished, so subscribers see Finished after any error
        /// event.
        /// </summary>
        private void flashECUThread()
        {
            // Header addresses come from the CNF; InitKLine later replaces the header with its own
            // format.
            tPcalClient mClient = new tPcalClient()
            {
                eInterface = EBmsComIntType.ELRONEX_BOX,
                eProtocol = EBmsProtType.KWP2000,
                kwpHeader = new KwpHeaderDefinition()
                {
                    Source = this.mCNFFile.TesterAddress,
                    Target = this.mCNFFile.EcuAddress
                }
            };

            bool result;

            try
            {
                RcLogger.Info(this, string.Format(
                    "KWP2000 flash begins, CNF {0}, Hex {1}, Seed {2}, Baudrate is {3}",
                    this.mCNFFile, this.mHexFile, this.mSeedFile, this.mBaudRate));

                // Registration must come first, because every later wrapper call takes mKWP.
                mKWP = Wrapper.CpalApi_RegisterClient(ref mClient);

                if (IntPtr.Zero == mKWP)
                {
                    RcLogger.Error(this, "unable to start new KWP session");
                    this.SendError("K-Line", "The ELRONEX-Box interface could not be opened.", "CpalApi_RegisterClient() did not succeed.");
                    return;                  
                }

                // The file is opened after registration; a null result is reported as an error and
                // the finally block still cleans up the session.
                IDataFile file = DataFileBase.openDataFile(this.mHexFile);

                if (null == file)
                {
                    this.SendError("Program Data File", "The program data file does not contain valid data. ",
                        string.Format(Resources.strFileWrongFormatFailedMsg, this.mHexFile));

                    return;
                }

                // An enum value outside both cases is only logged; no error event is sent, so
                // subscribers just see Finished.
                switch (mEcu)
                {
                    case EcuType.MS3_4:
                        result = ProgramMS3And4(file);
                        break;
                    case EcuType.MS15:
                        result = ProgramMS15(file);
                        break;
                    default:
                        result = false;
                        RcLogger.Error(this, "unkown ECU type specified");
                        break;
                }


                // The result only chooses the log line; the step that failed has already sent its
                // error event.
                if (result)
                    RcLogger.Info(this, "finished without error");
                else
                    RcLogger.Error(this, "an error occurred during flashing");
            }
            finally
            {
                // Also runs when registration failed, in which case the stop and deregister calls
                // receive a zero handle.
                KwpWrapper.Kwp2kApi_StopCommunication(mKWP);

                Wrapper.CpalApi_DeregisterClient(ref mClient, mKWP);
                this.SendExit();
            }
        }

        /// <summary>
        /// Seed-key exchange: requests a seed with the CNF access mode, turns it into a key through
        /// the seed-key library and sends the key under access mode plus one. Returns true without
        /// any exchange when the access mode is 1 or no seed file is set; returns false on a
        /// rejected seed request, a seed length other than 2 or 4, or any exception.
        /// </summary>
        private bool unlockECU(A2L.KWPConfiguration.SecurityAccessType secAcc)
        {
            // Receives the seed; datalength reports how many of these bytes are valid.
            byte[] data = new byte[20];
            byte datalength = 0;

            if (1 == secAcc.AccessMode || string.IsNullOrEmpty(this.mSeedFile))
                return true;

            if (eKwpReturnValue.KWP_SUCCESS == Kwp2kApi_SecurityAccess(mKWP, (byte)secAcc.AccessMode, null, 0, data, ref datalength))
            {
                RcLogger.InfoFormat(this, "{0}: Unlocking oer kwp", this.mEcu);

                System.Text.StringBuilder mFormattedResult = new System.Text.StringBuilder();

                // The library input is text: the seed-and-key method number followed by each seed
                // byte in decimal, space separated, e.g. method 3 with seed 0x12 0xAB gives "3 18
                // 171".
                mFormattedResult.Append(secAcc.SeedAndKeyMethod);

                for (int i = 0; i < datalength; ++i)
                {
                    mFormattedResult.AppendFormat(" {0}", data[i]);
                }

                try
                {
                    using (var mObj = new SeedKeyWrapper(this.mSeedFile))
                    {
                        // The uint returned here is what is sent back to the ECU as the key.
                        uint outseed = mObj.getSeed(mFormattedResult.ToString());

                        byte[] outkey;
                        // Key width follows seed width: a 2-byte seed gets the low 16 bits, a
                        // 4-byte seed all 32; BitConverter uses machine byte order, little-endian
                        // on x86 and x64, so 0x1234 goes out as 0x34 0x12.
                        switch (datalength)
                        {
                            case 2:
                                outkey = BitConverter.GetBytes((ushort)outseed);
                                break;
                            case 4:
                                outkey = BitConverter.GetBytes(outseed);
                                break;
                            default:
                                return false;
                        }

                        byte outlen = 0;

                        // The key goes out under the next access mode, e.g. seed request 0x03 then
                        // key 0x04; the reply carries no data, hence the null receive buffer.
                        return KwpWrapper.Kwp2kApi_SecurityAccess(mKWP,
                            (byte)(secAcc.AccessMode + 1), outkey,
                            (byte)outkey.Length, null, ref outlen) == eKwpReturnValue.KWP_SUCCESS;
                    }
                }
                catch
                {
                    // Any exception from loading or calling the seed-key library counts as a
                    // failed unlock; the using block has disposed the wrapper by then.
                    return false;
                }
        }

            // Reached when the seed request itself is rejected.
            return false;
        }
        #endregion

        #region ValidateCNF

        /// <summary>
        /// ECU types without a case pass validation unchanged.
        /// </summary>
        public static bool ValidateCNF(CNFFile cnf, EcuType ecu)
        {
            switch (ecu)
            {
                case EcuType.MS3_4:
                    return ValidateMS3And4(cnf);
                case EcuType.MS15:
                    return ValidateMS15(cnf);
                default:
                    return true;
            }
        }

        #endregion

        #region ECUID
        /// <summary>
        /// Opens its own short-lived session, reads identification record 0x81, parses it as a
        /// table of record ids, then reads every listed record with format 6 and appends its text
        /// lines to id. Returns false if registration, K-Line start-up or any read fails; lines
        /// added before a failing read stay in id. Only the first timing entry is used, so the CNF
        /// must contain one.
        /// </summary>
        internal static bool getEcuId(CNFFile cnf, List<string> id)
        {
            tPcalClient mClient = new tPcalClient()
            {
                eInterface = EBmsComIntType.ELRONEX_BOX,
                eProtocol = EBmsProtType.KWP2000,
                kwpHeader = new KwpHeaderDefinition()
                {
                    Source = cnf.TesterAddress,
                    Target = cnf.EcuAddress
                }
            };

            IntPtr mKWP = IntPtr.Zero;

            // Shared by every identification read; 256 bytes covers any length a byte-sized buflen
            // can report.
            byte[] buffer = new byte[256];            

            try
            {
                mKWP = Wrapper.CpalApi_RegisterClient(ref mClient);

                if (IntPtr.Zero == mKWP)                 
                    return false;                

                // Stops any session left on the handle before a fresh one is configured.
                KwpWrapper.Kwp2kApi_StopCommunication(mKWP);

                KwpHeaderDefinition hDef = new KwpHeaderDefinition();
                // Same header and timing setup as InitKLine, done here without cancel polling.
                hDef.Format = 0x80;
                hDef.Source = cnf.TesterAddress;
                hDef.Target = cnf.EcuAddress;
                hDef.LengthByte = true;
                KwpWrapper.Kwp2kApi_SetKwpHeader(mKWP, hDef);

                tKWP2K_TIMEDEF tDef = new tKWP2K_TIMEDEF();
                tDef.wP1Max = cnf.TimingParamList[0].p1Max;
                tDef.wP2Min = cnf.TimingParamList[0].p2Min;
                tDef.wP2Max = cnf.TimingParamList[0].p2Max;
                tDef.wP3Min = cnf.TimingParamList[0].p3Min;
                tDef.wP3Max = cnf.TimingParamList[0].p3Max;
                tDef.wP4Min = cnf.TimingParamList[0].p4Min;
                KwpWrapper.Kwp2kApi_SetTimingDefinition(mKWP, tDef);

                // Start-up always runs at 10400 baud; no CNF baud rate is used on this path.
                Wrapper.CpalApi_SetTransferSpeed(mKWP, 10400);

                // 5 attempts to init kline interface followed by kwp init
                bool success = false;
                // Each attempt waits 500 ms first and 100 ms between fast init and
                // StartCommunication; the loop stops at the first success.
                for (int z = 0; ((z < 5) && (success == false)); ++z)
                {
                    System.Threading.Thread.Sleep(500);

                    if (Wrapper.CpalApi_KlineFastInit(mKWP))
                    {
                        System.Threading.Thread.Sleep(100);
                        if (eKwpReturnValue.KWP_SUCCESS == KwpWrapper.Kwp2kApi_StartCommunication(mKWP))
                            success = true;
                    }
                }

                if (!success)
                    return false;

                byte buflen = 0;
                if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_ReadEcuIdentification(mKWP, 0x81, buffer, ref buflen))
                    return false;

                // Record table layout: a count byte N that spans N bytes including itself, an id
                // byte, then N-2 bytes whose low nibbles add up to the record length, with the
                // high nibble of the last byte as the record format. Example: 03 91 62 gives id
                // 0x91, format 6, length 2, and the next byte starts a new group.
                int expected = 0;           // number of ecu ids that should follpw
                bool version = false;        // next byte indicates ecu id type
                bool data = false;          // next byte indicates the exchange (assume at least 2 exchanged between kwp ecu and tester)

                byte eftbyte = 0;           // type of exchange
                int eftlength = 0;      // length of the structure
                var eft = new List<IdDescriptor>();
                for (int i = 0; i < buflen; ++i)
                {
                    if (expected == 0)
                    {
                        expected = buffer[i];
                        version = true;
                        data = false;
                        eftlength = 0;
                    }
                    else if (version)
                    {
                        eftbyte = buffer[i];
                        version = false;
                        data = true;
                    }
                    else if (data)
                    {
                        byte nib1 = (byte)((buffer[i] & 0xF0) >> 4);
                        byte nib2 = (byte)(buffer[i] & 0x0F);
                        eftlength += nib2;
                        // Only the last byte of a group adds a descriptor, so with several data
                        // bytes only the final high nibble sets the format while every low nibble
                        // adds to the length.
                        if (expected == 1)
                        {
                                eft.Add(new IdDescriptor(eftbyte, nib1, (byte)eftlength));
                        }
                    }

                    // Decremented for every byte, the count byte included, which is why N covers
                    // the whole group.
                    expected--;
                }

                // Now parse the types
                for (int i = 0; i < eft.Count; ++i)
                {
                    // Only format 6 records are read, and their bytes are decoded as ASCII text.
                    if (eft[i].format == 6)
                    {
                        // buflen comes back with this record's length, and the same buffer is
                        // reused for each record.
                        if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_ReadEcuIdentification(mKWP, eft[i].id, buffer, ref buflen))
                            return false;

                        // field to HW or SW version
                        var s = Encoding.ASCII.GetString(buffer, 0, buflen);
                        var ptSplitChar = new[] { '\x000A' };
                        // Splits on line feed (0x0A), so one record can yield several
                        // identification strings.
                        var sSplit = s.Split(ptSplitChar);

                        foreach (var str in sSplit)
                        {
                            s = Regex.Replace(str, "[\x00-\x1F]", "");   // removes control characters
                            s = s.Trim();

                            // Keeps only pieces longer than two characters once control characters
                            // and surrounding whitespace are removed, dropping empty lines and
                            // short fragments.
                            if (s.Length > 2)
                                id.Add(s);
                        }
                    }
                }

            }
            finally
            {
                // Runs for every exit path, including the early returns above.
                KwpWrapper.Kwp2kApi_StopCommunication(mKWP);

                if (mKWP != IntPtr.Zero)
                    Wrapper.CpalApi_DeregisterClient(ref mClient, mKWP);
            }


            return true;
        }
        #endregion

        #region Program MS3 and MS4 / 15 cNF

        /// <summary>
        /// validate (some) teams of the KWP/virtual ECU agains the expected list of projects
        /// </summary>
        private static bool ValidateGeneral(CNFFile cnf, string prjlist)
        {
            // check project name
            string projname = cnf.ProjectName;
            // Set when the CNF project name equals one entry of the '|'-separated resource list
            // exactly and case-sensitively, e.g. a list "P1|P2" accepts only "P1" or "P2".
            string valid = null;

            string[] arrlist = prjlist.Split('|');
            foreach (string p in arrlist)
            {
                if (projname == p)
                    valid = p;
            }

            if (valid == null)
            {
                RcLogger.Warn(typeof(KWPFwFlash), "CNF project doesn't match expected list");
                return false;
            }

            // check tester and ecu addresses
            if (cnf.TesterAddress < 0x00 || cnf.TesterAddress > 0xFF ||
                cnf.EcuAddress < 0x00 || cnf.EcuAddress > 0xFF ||
                cnf.EcuAddress == cnf.TesterAddress)
            {
                // Both addresses must fit in one byte and differ, since they become the source and
                // target of the KWP header.
                RcLogger.WarnFormat(typeof(KWPFwFlash), "CNF tester/ECU address is not valid ({0:x}/{1:x})", cnf.TesterAddress, cnf.EcuAddress);
                return false;
            }

            // pending timeout
            if (cnf.PendingTimeout <= 0 || cnf.PendingTimeout > 600000)
            {
                // Accepts 1 to 600000 ms; FlashSegment still replaces anything below 2000 with
                // 30000.
                RcLogger.WarnFormat(typeof(KWPFwFlash), "CNF PendingTimeout is not valid ({0})", cnf.PendingTimeout);
                return false;
            }

            // timing parameters
            if (cnf.TimingParamList.Length < 1)
            {
                // FlashSegment, InitKLine and getEcuId read TimingParamList[0] without a check of
                // their own.
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain timing parameter list");
                return false;
            }

            // baud rates
            if (cnf.BaudRateList.Length < 1)
            {
                // At least one entry is needed for InitKLine to find a baud-rate code.
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain baudrate list");
                return false;
            }

            // security access
            if (cnf.SecurityAccessMode.SeedAndKeyMethod < 1 || cnf.SecurityAccessMode.AccessMode < 0 || cnf.SecurityAccessMode.AccessMode > 255)
            {
                // The seed-and-key method must be at least 1 and the access mode must fit in a
                // byte, because unlockECU sends it as a byte.
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain security access method");
                return false;
            }

            // ecu routings
            if (cnf.LocalRoutineErase.Number < 1 || cnf.LocalRoutineErase.Number > 255 || cnf.LocalRoutineErase.ErrorCode < 1 || cnf.LocalRoutineErase.ErrorCode > 255)
            {
                // Routine numbers and pending error codes must fit in one byte, because they are
                // sent as routine identifiers and compared with the one-byte server error code.
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain a valid erase routine definition");
                return false;
            }

            if (cnf.LocalRoutineCheck.Number < 1 || cnf.LocalRoutineCheck.Number > 255 || cnf.LocalRoutineCheck.ErrorCode < 1 || cnf.LocalRoutineCheck.ErrorCode > 255)
            {
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain a valid check routine definition");
                return false;
            }

            return true;
        }

        /// <summary>
        /// MS3/MS4 flashing uses only area index 0, so one entry in each area list is enough.
        /// </summary>
        private static bool ValidateMS3And4(CNFFile cnf)
        {
            // memory segments
            if (cnf.EraseMemAreas.Length < 1 || cnf.SourceMemAreas.Length < 1 || cnf.DestMemAreas.Length < 1)
            {
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain any memory segments");
                return false;
            }

            return ValidateGeneral(cnf, Resources.strValidMS3And4Projects);
        }

        /// <summary>
        /// MS15 flashing indexes areas 0, 2 and 3, so each list needs four entries.
        /// </summary>
        private static bool ValidateMS15(CNFFile cnf)
        {
            // memory segments
            if (cnf.EraseMemAreas.Length < 4 || cnf.SourceMemAreas.Length < 4 || cnf.DestMemAreas.Length < 4)
            {
                RcLogger.Warn(typeof(KWPFwFlash), "CNF does not contain sufficent memory segments (expect 4)");
                return false;
            }

            return ValidateGeneral(cnf, Resources.strValidMS15Projects);
        }
        #endregion

        #region Checksum
        /// <summary>
        /// Plain byte sum modulo 65536 over the first len bytes; e.g. 0xFF, 0xFF, 0x02 sum to
        /// 0x0200, and 300 bytes of 0xFF give 76500, which wraps to 0x2AD4.
        /// </summary>
        private static ushort Checksum16(byte[] buffer, int len)
        {
            ushort csm16 = 0;
            for (uint i = 0; i < len; ++i)
                csm16 += buffer[i];

            return csm16;
        }
        #endregion


        #region Constructor / Destructor
        /// <summary>
        /// Only stores the arguments; no I/O happens until Start.
        /// </summary>
        public KWPFwFlash(CNFFile cnfFile, string hexFile, string seedFile, EcuType ecu, uint baudRate)
        {
            this.mCNFFile = cnfFile;
            this.mHexFile = hexFile;
            this.mSeedFile = seedFile;
            this.mEcu = ecu;
            this.mBaudRate = baudRate;
        }
        #endregion
        #region MS3 and MS4 Program

        /// <summary>
        /// Flashes CNF area 0 with CRC32 verification after a full K-Line start-up, then asks for
        /// reset type 0x01 and, if that is rejected, 0x90. A failed reset only raises a ResetFailed
        /// event and still returns true.
        /// </summary>
        private bool ProgramMS3And4(IDataFile hexfile)
        {
            // flash the processor
            this.SendStatus(FlashStatus.STARTING_COMMUNICATION);
            if (!this.FlashSegment(hexfile, 0, CheckMethod.CRC32, true, FlashStatus.FLASHING_INTERNAL))
                return false;

            // reset the processor
            if (eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x01) &&
                eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x90))
            {
                this.SendResetFailed();
            }

            return true;
        }
        #endregion

        #region MS15 Program
        /// <summary>
        /// Runs three segment passes in a fixed order: area 2 for the PA chip, a reset, area 0
        /// after a new K-Line start-up, area 3 in that same session, then a final reset. All passes
        /// use the 16-bit byte sum, and here a failed reset is sent as an error and ends the run.
        /// </summary>
        private bool ProgramMS15(IDataFile hexfile)
        {
            // flash the PA-Chip using MS3/4 CNF sections
            this.SendStatus(FlashStatus.STARTING_COMMUNICATION);
            if (!this.FlashSegment(hexfile, 2, CheckMethod.CSM16, true, FlashStatus.FLASHING_PA))
                return false;

            // After this reset the next pass runs InitKLine again, because it is called with init
            // true, before it erases.
            if (eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x01) &&
                eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x90))
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Reset ECU", "Unable to reset the ECU.", "EcuReset(): " + lastreject);
                return false;
            }

            // flash the Processor Pages 0x600 - 0x7FF using CNF MS3 and MS4 sections
            if (!this.FlashSegment(hexfile, 0, CheckMethod.CSM16, true, FlashStatus.FLASHING_INTERNAL))
                return false;

            // flash the external [processor] pages 0x800 - 0x87FFF using CNF MS15 extenal section
            if (!this.FlashSegment(hexfile, 3, CheckMethod.CSM16, false, FlashStatus.FLASHING_EXTERNAL))
                return false;

            // reset the processor
            if (eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x01) &&
                eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_EcuReset(this.mKWP, 0x90))
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Reset ECU", "Unable to reset the ECU.", "EcuReset(): " + lastreject);
                return false;
            }

            return true;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// One full pass over CNF area index segment: checks that the source and destination areas
        /// have equal length, reads the source bytes from the data file, optionally runs InitKLine,
        /// then erases the erase area, downloads to the destination area and verifies it with
        /// method. Data is read at the source address and written at the destination address, which
        /// may differ. Any step that fails has already sent its error, so this only returns false.
        /// </summary>
        private bool FlashSegment(IDataFile hexfile, int segment, CheckMethod method, bool init, FlashStatus status)
        {
            // validate memory segment matching
            uint srclen = (mCNFFile.SourceMemAreas[segment].EndAddress - mCNFFile.SourceMemAreas[segment].StartAddress) + 1;
            // Both lengths are inclusive, e.g. 0x8000 to 0xFFFF is 0x8000 bytes.
            uint dstlen = (mCNFFile.DestMemAreas[segment].EndAddress - mCNFFile.DestMemAreas[segment].StartAddress) + 1;
            if (srclen != dstlen)
            {
                this.SendError("CNF file contents", "The CNF file contents are not valid.", "Source length " + srclen + " and destination length " + dstlen + " do not match.");
                return false;
            }

            // set max pending timeout
            uint pendingtimeout = mCNFFile.PendingTimeout < 2000 ? 30000 : mCNFFile.PendingTimeout;

            // read data bytes
            byte[] buffer;
            // Reads exactly srclen bytes starting at the source start address; the pending timeout
            // computed above is 30000 ms whenever the CNF gives less than 2000 ms, otherwise the
            // CNF value.
            if (!hexfile.getDataBytes(mCNFFile.SourceMemAreas[segment].StartAddress, srclen, out buffer))
            {
                this.SendError("HEX file contents", "The HEX file is not a valid program firmware file for this ECU.", "The source file " + this.mHexFile + "does not contain enough data.");
                return false;
            }

            // init kline
            if (init && !this.InitKLine())
                return false;

            // erase flash content
            this.SendStatus(status);
            this.SendStep(Step.ERASING_FLASH_CONTENTS);
            RcLogger.InfoFormat(this, "Erasing flash mem from {0:X8} to {1:X8}",
                                mCNFFile.EraseMemAreas[segment].StartAddress, mCNFFile.EraseMemAreas[segment].EndAddress);

            // The erase uses its own area, which need not match the destination area.
            if (!this.EraseMemSegment(mCNFFile.EraseMemAreas[segment].StartAddress, mCNFFile.EraseMemAreas[segment].EndAddress, pendingtimeout))
                return false;

            // download data
            RcLogger.Info(this, "begin download");
            this.SendStep(Step.DOWNLOADING_DATA);
            // Passes dstlen, equal to srclen by the check above, so the whole buffer is sent.
            if (!this.DownloadMemSegment(mCNFFile.DestMemAreas[segment].StartAddress, dstlen, buffer))
                return false;

            // verify flash content
            RcLogger.Info(this, "verifing flash contents");
            this.SendStep(Step.VERIFING_CHECKSUM);
            // The checksum runs over the destination range length, which equals the buffer length.
            if (!this.VerifyMemSegment(mCNFFile.DestMemAreas[segment].StartAddress, mCNFFile.DestMemAreas[segment].EndAddress, pendingtimeout, buffer, method))
                return false;

            return true;
        }

        // erase mem segment: keep trying until timeout or erase complete
        private bool EraseMemSegment(uint startaddress, uint endaddress, uint timeout)
        {
            // The erase runs in two phases with a separate deadline of timeout ms each: start the
            // erase routine, then poll its result. Addresses are sent as 3 bytes each, big-endian,
            // using only the low 24 bits, e.g. 0x00801234 becomes 80 12 34.
            uint koffResult;

            // set start parameters
            byte[] startRoutineData = new byte[6];
            startRoutineData[0] = (byte)((startaddress & 0x00FF0000) >> 16);
            startRoutineData[1] = (byte)((startaddress & 0x0000FF00) >> 8);
            startRoutineData[2] = (byte)((startaddress & 0x000000FF));
            startRoutineData[3] = (byte)((endaddress & 0x00FF0000) >> 16);
            startRoutineData[4] = (byte)((endaddress & 0x0000FF00) >> 8);
            startRoutineData[5] = (byte)((endaddress & 0x000000FF));

            // attempt to start ecu erase
            byte datalength = 0;
            // GetTickCount64 counts milliseconds, so the deadline lies timeout ms from now.
            ulong exp = Kernel32Imports.GetTickCount64() + timeout;
            while (exp >= Kernel32Imports.GetTickCount64())
            {
                datalength = 0;
                koffResult = (uint)Kwp2kApi_StartRoutineByLocalIdentifier(this.mKWP, mCNFFile.LocalRoutineErase.Number, startRoutineData, 6, null, ref datalength);

                // 0 is success; any other wrapper result ends with an error unless it is 1, 2 or 3
                // together with server error code 0x78, the KWP2000 response-pending code, in
                // which case the start request is sent again.
                if (koffResult == 0)
                    break;

                byte errorCode = Kwp2kApi_GetLastServerErrorCode(this.mKWP);

                if ((koffResult == 1 || koffResult == 2 || koffResult == 3) && 0x78 == errorCode)
                    continue;

                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Erase memory", "Unable to erase the program firmware memory on the ECU.", "StartRoutineByLocalIdentifier(): " + lastreject);
                return false;
            }

            // Only reached by break or by the deadline passing, and a passed deadline here is
            // reported as a timeout.
            if (exp < Kernel32Imports.GetTickCount64())
            {
                this.SendError("Erase memory", "The erase program firmware command exceeded the allowed time limit.", string.Format("The operation timed out in {0}s.", timeout / 1000));
                return false;
            }

            // attempt to get erase result
            byte[] requestRoutineData = new byte[20];

            // Fresh deadline for the result poll.
            exp = Kernel32Imports.GetTickCount64() + timeout;
            while (exp >= Kernel32Imports.GetTickCount64())
            {
                datalength = 0;
                koffResult = (uint)Kwp2kApi_RequestRoutineResultsByLocalIdentifier(this.mKWP, mCNFFile.LocalRoutineErase.Number, null, 0, requestRoutineData, ref datalength);

                if (koffResult == 0)
                    break;

                byte errorCode = Kwp2kApi_GetLastServerErrorCode(this.mKWP);

                // Here the retry code is the CNF erase ErrorCode rather than 0x78, so the CNF
                // decides which negative response means the erase is still running.
                if ((koffResult == 1 || koffResult == 2 || koffResult == 3) && mCNFFile.LocalRoutineErase.ErrorCode == errorCode)
                    continue;

                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Erase memory", "Status check of the erase program firmware command failed.", "RequestRoutineResultsByLocalIdentifier():" + lastreject);
                return false;
            }

            if (exp < Kernel32Imports.GetTickCount64())
            {
                this.SendError("Erase memory", "The erase program firmware command exceeded the allowed time limit.", string.Format("The operation timed out in {0}s.", timeout / 1000));
                return false;
            }

            return true;
        }

        // verify: return true if comparison is okay
        private bool VerifyMemSegment(uint startaddress, uint endaddress, uint timeout, byte[] buffer, CheckMethod method)
        {
            // Starts the CNF check routine with the address range plus a checksum of buffer, then
            // polls its result for up to ten times the pending timeout, e.g. 30000 ms gives 300000
            // ms. The start request itself is sent once, with no pending retry.
            uint koffResult;

            byte[] startRoutineData = new byte[10];
            // Base length is the six address bytes; the switch adds 4 for CRC32 or 2 for CRC16 and
            // CSM16, and startRoutineData has room for the largest case.
            byte length = 6;

            startRoutineData[0] = (byte)((startaddress & 0x00FF0000) >> 16);
            startRoutineData[1] = (byte)((startaddress & 0x0000FF00) >> 8);
            startRoutineData[2] = (byte)((startaddress & 0x000000FF));
            startRoutineData[3] = (byte)((endaddress & 0x00FF0000) >> 16);
            startRoutineData[4] = (byte)((endaddress & 0x0000FF00) >> 8);
            startRoutineData[5] = (byte)((endaddress & 0x000000FF));

            switch (method)
            {
                case CheckMethod.CRC32:
                    length += 4;
                    // Checksum length is endaddress - startaddress + 1, matching the downloaded
                    // byte count; the 32-bit result goes out big-endian.
                    uint crc = Crc32.CRC32(buffer, (endaddress - startaddress + 1), 0);
                    startRoutineData[6] = (byte)((crc & 0xFF000000) >> 24);
                    startRoutineData[7] = (byte)((crc & 0x00FF0000) >> 16);
                    startRoutineData[8] = (byte)((crc & 0x0000FF00) >> 8);
                    startRoutineData[9] = (byte)((crc & 0x000000FF));
                    break;
                case CheckMethod.CRC16:
                    length += 2;
                    ushort crc16 = Crc16.CRC16(buffer, (endaddress - startaddress + 1), 0xFFFF);
                    startRoutineData[6] = (byte)((crc16 & 0xFF00) >> 8);
                    startRoutineData[7] = (byte)((crc16 & 0x00FF));
                    break;

                case CheckMethod.CSM16:
                    length += 2;
                    // Example: if the segment bytes sum to 0x2AD4 modulo 65536, bytes 6 and 7
                    // become 0x2A and 0xD4.
                    ushort csm16 = Checksum16(buffer, (int)(endaddress - startaddress) + 1);

                    startRoutineData[6] = (byte)((csm16 & 0xFF00) >> 8);
                    startRoutineData[7] = (byte)((csm16 & 0x00FF));
                    break;

                default:
                    this.SendError("Invalid check method", "RaceCon encountered an unexpected program state.", "An invalid checksum method was specified for flash verification.");
                    return false;
            }

            // attempt to start verify
            byte datalength = 0;
            koffResult = (uint)Kwp2kApi_StartRoutineByLocalIdentifier(this.mKWP, mCNFFile.LocalRoutineCheck.Number, startRoutineData, length, null, ref datalength);
            if (koffResult != 0)
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Verify data", "Unable to verify the contents of the program firwmare memory.", "StartRoutineByLocalIdentifier(): " + lastreject);
                return false;
            }

            byte[] requestRoutineData = new byte[20];
            ulong exp = Kernel32Imports.GetTickCount64() + (timeout * 10);
            while (exp >= Kernel32Imports.GetTickCount64())
            {
                koffResult = (uint)Kwp2kApi_RequestRoutineResultsByLocalIdentifier(this.mKWP, mCNFFile.LocalRoutineCheck.Number, null, 0, requestRoutineData, ref datalength);

                // routine success
                if (koffResult == 0)
                    break;

                byte errorCode = Kwp2kApi_GetLastServerErrorCode(this.mKWP);

                // Retries while the server error equals the CNF check ErrorCode.
                if ((koffResult == 1 || koffResult == 2 || koffResult == 3) && mCNFFile.LocalRoutineCheck.ErrorCode == errorCode)
                    continue;
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Verify data", "Unable to verify the contents of the program firwmare memory.",
                    "RequestRoutineResultsByLocalIdentifier(): " + lastreject);
                return false;
            }

            if (exp < Kernel32Imports.GetTickCount64())
            {
                this.SendError("Erase memory", "The verify program firmware command exceeded the allowed time limit.", string.Format("The operation timed out in {0}s.", timeout / 1000));
                return false;
            }

            return true;
        }

        // download data to the ECU
        private bool DownloadMemSegment(uint startaddress, uint len, byte[] buffer)
        {
            // Sends RequestDownload for the whole range, then TransferData blocks of at most 220
            // bytes in order, then RequestTransferExit. Progress percent and the current address
            // are reported after each block.
            uint koffResult;

            // One past the last byte written; used only for address events.
            uint endaddress = startaddress + len;
            // attempt to download flash content

            koffResult = (uint)Kwp2kApi_RequestDownload(this.mKWP, startaddress, len, 0);
            if (koffResult != 0)
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Request download", "Unable to download program firmware content.", "RequestDownload(): " + lastreject);
                return false;
            }

            // change length to include only length byte for following calls
            var hdef = new KwpHeaderDefinition
            {
                Format = 0x00,
                Source = mCNFFile.TesterAddress,
                Target = mCNFFile.EcuAddress,
                LengthByte = true
            };
            // The header stays in this format after the download returns, so the following verify
            // and a following segment with init false both run with it; InitKLine sets the earlier
            // format again.
            Kwp2kApi_SetKwpHeader(this.mKWP, hdef);

            // max 220 byte per exchange with hdef
            int exBlockSize = mCNFFile.MaxLength < 10 ? 220 : mCNFFile.MaxLength;
            // Block size is the CNF MaxLength capped at 220, with anything below 10 replaced by
            // 220; e.g. 64 stays 64 and 500 becomes 220.
            exBlockSize = exBlockSize > 220 ? 220 : exBlockSize;

            uint remlen = len;
            int oldpercent = -1;

            while (remlen > 0)
            {
                // The last block takes whatever is left; e.g. len 1000 with 220-byte blocks sends
                // 220, 220, 220, 220, 120.
                int thislen = (int)(remlen > exBlockSize ? (uint)exBlockSize : remlen);
                byte[] tbuffer = new byte[thislen];

                // len - remlen is the offset of the bytes already sent.
                Array.Copy(buffer, (len - remlen), tbuffer, 0, thislen);

                koffResult = (uint)Kwp2kApi_TransferData(this.mKWP, tbuffer, (byte)thislen);

                if (koffResult != 0)
                {
                    StringBuilder lastreject = new StringBuilder(256);
                    Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                    this.SendError("Request download", "Unable to download program firmware content.", "TransferData(): " + lastreject);
                    return false;
                }

                remlen -= (uint)thislen;
                // Percent of bytes sent, in integer math, reported only when it changes; the
                // 1000-byte example reports 22, 44, 66, 88 and 100.
                int percent = ((int)(len - remlen) * 100) / (int)len;

                if (percent != oldpercent)
                {
                    RcLogger.Info(this, "downloaded " + percent + "%");

                    this.SendProgress(percent);
                    oldpercent = percent;
                }

                // The current address is endaddress minus what remains, reaching endaddress after
                // the last block; the call after the loop repeats that final value, and is the
                // only address event when len is 0.
                this.SendAddress(endaddress - remlen, endaddress);
            }

            this.SendAddress(endaddress, endaddress);

            // Closes the transfer; failure here fails the segment even though every data block was
            // accepted.
            if (eKwpReturnValue.KWP_SUCCESS != Kwp2kApi_RequestTransferExit(this.mKWP, null, 0))
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError("Transfer exit", "Unable to complete download of program firmware content.", "RequestTransferExit(): " + lastreject);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Brings the K-Line session from idle to an unlocked diagnostic session at mBaudRate: find
        /// the baud-rate code, stop any session, set header and timing, fast init and start at
        /// 10400 baud, check with five TesterPresent calls, stop and restart once more, unlock,
        /// start the diagnostic session, switch the interface to mBaudRate and check again, with
        /// one full fallback at 10400. Polls for cancel between most steps; a cancel returns false
        /// without an error event.
        /// </summary>
        private bool InitKLine()
        {
            int index;

            uint result;
            byte baudRateCode = 0;

            for (index = 0; index < mCNFFile.BaudRateList.Length; ++index)
            {
                // Packs i into bits 5 and up and adds k, e.g. i 2 and k 3 give 0x43; if several
                // entries match, the last one wins, and a result of 0 is taken as no match.
                if (mCNFFile.BaudRateList[index].BaudRate == this.mBaudRate)
                    baudRateCode = (byte)((mCNFFile.BaudRateList[index].i << 5) + mCNFFile.BaudRateList[index].k);
            }

            if (baudRateCode == 0)
            {
                this.SendError("CNF file contents", "The selected baudrate does not exist.", "The baudrate selected in the dialog does not match any entries in the CNF file.");
                return false;
            }

            // enable interface
            if (CheckCancel())
                return false;
            // Stops whatever session is on the handle so the setup below starts from idle; its
            // result is ignored.
            KwpWrapper.Kwp2kApi_StopCommunication(this.mKWP);
            if (CheckCancel())
                return false;

            // change length to include all bytes for next 2 calls
            KwpHeaderDefinition hdef = new KwpHeaderDefinition();
            hdef.Format = 0x80;
            hdef.Source = mCNFFile.TesterAddress;
            hdef.Target = mCNFFile.EcuAddress;
            hdef.LengthByte = true;
            KwpWrapper.Kwp2kApi_SetKwpHeader(this.mKWP, hdef);

            tKWP2K_TIMEDEF tdef = new tKWP2K_TIMEDEF();
            // Only the first timing entry is used.
            tdef.wP1Max = mCNFFile.TimingParamList[0].p1Max;
            tdef.wP2Min = mCNFFile.TimingParamList[0].p2Min;
            tdef.wP2Max = mCNFFile.TimingParamList[0].p2Max;
            tdef.wP3Min = mCNFFile.TimingParamList[0].p3Min;
            tdef.wP3Max = mCNFFile.TimingParamList[0].p3Max;
            tdef.wP4Min = mCNFFile.TimingParamList[0].p4Min;
            KwpWrapper.Kwp2kApi_SetTimingDefinition(this.mKWP, tdef);

            bool success;

            // Start-up always happens at 10400 baud; mBaudRate is applied only after the
            // diagnostic session is accepted.
            Wrapper.CpalApi_SetTransferSpeed(this.mKWP, 10400);

            if (CheckCancel())
                return false;

            // 5 attempts to init kline interface followed by kwp init
            for (index = 0, success = false; ((index < 5) && (success == false)); ++index)
            {
                System.Threading.Thread.Sleep(500);
                if (Wrapper.CpalApi_KlineFastInit(this.mKWP))
                {
                    if (CheckCancel())
                        return false;
                    System.Threading.Thread.Sleep(100);
                    if (eKwpReturnValue.KWP_SUCCESS == KwpWrapper.Kwp2kApi_StartCommunication(this.mKWP))
                        success = true;
                    if (CheckCancel())
                        return false;
                }
            }

            if (!success)
            {
                this.SendError("K-Line", "The ELRONEX-Box K-Line interface could not be initialized.", "KlineFastInit()/StartCommunication() did not succeed.");
                return false;
            }


            // 5 attempts to confirm successful communication
            for (index = 0; index < 5; ++index)
            {
                if (CheckCancel())
                    return false;
                // All five TesterPresent calls must succeed; a single failure ends start-up.
                if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_TesterPresent(this.mKWP))
                {
                    this.SendError("Tester present", "Communications check with ECU failed.", "TesterPresent() did not succeed.");
                    return false;
                }
            }
            // After the check the session is stopped, and a second fast init and start follow.
            if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_StopCommunication(this.mKWP))
            {
                this.SendError("Stop communication", "The shutdown of the ELRONEX-Box K-Line failed.", "StopCommunication() did not succeed.");
                return false;
            }
            if (CheckCancel())
                return false;

            // re-init kline
            if (!Wrapper.CpalApi_KlineFastInit(this.mKWP))
            {
                this.SendError("K-Line", "The re-initialization of the ELRONEX-Box K-Line after shutdown failed.", "KlineFastInit() did not succeed.");
                return false;
            }
            if (CheckCancel())
                return false;

            // re-start kwp communication
            if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_StartCommunication(this.mKWP))
            {
                if (CheckCancel())
                    return false;
                // One retry: wait a second, fast init again, start again; a second failure is
                // final.
                System.Threading.Thread.Sleep(1000);

                // Restart failed - try it again with another KLine re-init:
                if (!Wrapper.CpalApi_KlineFastInit(this.mKWP))
                {
                    this.SendError("K-Line", "The re-initialization of the ELRONEX-Box K-Line after shutdown failed.", "KlineFastInit() attempt(2) did not succeed.");
                    return false;
                }
                if (CheckCancel())
                    return false;

                if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_StartCommunication(this.mKWP))
                {
                    this.SendError("K-Line", "The restart of the K-Line communication failed.", "StartCommunication() did not succeed.");
                    return false;
                }
            }
            if (CheckCancel())
                return false;

            // Copies only the access mode and seed-key method from the CNF into the type unlockECU
            // takes.
            var secAcc = new A2L.KWPConfiguration.SecurityAccessType
            {
                AccessMode = this.mCNFFile.SecurityAccessMode.AccessMode,
                SeedAndKeyMethod = this.mCNFFile.SecurityAccessMode.SeedAndKeyMethod
            };

            if (!unlockECU(secAcc))
            {
                this.SendError(Resources.strKWPFlashDiagTitle, "Failed to unlock ECU", string.Empty);
                return false;
            }

            if (CheckCancel())
                return false;

            // switch session
            RcLogger.Info(this, "Switching to flash diagnostic session");
            eKwpReturnValue koffKwpResult;
            // Passes both the packed baud-rate code and the numeric rate; the interface speed
            // itself changes only afterwards.
            koffKwpResult = KwpWrapper.Kwp2kApi_StartDiagnosticSession(this.mKWP, this.mCNFFile.DiagMode, baudRateCode, this.mBaudRate);
            result = (uint)koffKwpResult;
            if (koffKwpResult !=
                eKwpReturnValue.KWP_SUCCESS)
            {
                StringBuilder lastreject = new StringBuilder(256);
                Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                this.SendError(Resources.strKWPFlashDiagTitle, "Unable to start the required diagnostic session on ECU.", "StartDiagnosticSession(): " + lastreject);
                return false;
            }

            // change the communication speed

            if (CheckCancel())
                return false;

            // The interface follows the ECU to mBaudRate only after the ECU has accepted the
            // session.
            if (!Wrapper.CpalApi_SetTransferSpeed(this.mKWP, mBaudRate))
            {
                this.SendError("Set baudrate", "Could not configure ELRONEX-Box K-Line interface for the desired baudrate.", "Failed to set baudrate to " + mBaudRate + ".");
                return false;
            }

            RcLogger.Info(this, "successfully changed baudrate to " + mBaudRate);

            if (CheckCancel())
                return false;

            // test communication
            if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_TesterPresent(this.mKWP))
            {
                // retry with normal baudrate
                if (CheckCancel())
                    return false;
                // Fallback when the first TesterPresent at the new rate fails: wait 3 s, return to
                // 10400 baud, redo fast init and start up to five times, request the diagnostic
                // session again, switch speed and check once more. No second unlock is done on
                // this path.
                RcLogger.Info(this, "having starting difficulties, trying again...");

                System.Threading.Thread.Sleep(3000);
                if (CheckCancel())
                    return false;

                if (!Wrapper.CpalApi_SetTransferSpeed(this.mKWP, 10400))
                {
                    this.SendError("Set baudrate", "Could not configure ELRONEX-Box K-Line interface for the desired baudrate.", "Failed to set baudrate to 10400.");
                    return false;
                }

                for (index = 0, success = false; ((index < 5) && (false == success)); ++index)
                {
                    if (CheckCancel())
                        return false;

                    System.Threading.Thread.Sleep(500);
                    if (Wrapper.CpalApi_KlineFastInit(this.mKWP))
                    {
                        if (CheckCancel())
                            return false;
                        System.Threading.Thread.Sleep(100);
                        if (eKwpReturnValue.KWP_SUCCESS == KwpWrapper.Kwp2kApi_StartCommunication(this.mKWP))
                            success = true;
                    }
                }

                if (!success)
                {
                    this.SendError("K-Line", "The ELRONEX-Box K-Line interface could not be initialized.", "KlineFastInit()/StartCommunication() did not succeed.");
                    return false;
                }

                if (CheckCancel())
                    return false;

                koffKwpResult = KwpWrapper.Kwp2kApi_StartDiagnosticSession(this.mKWP, mCNFFile.DiagMode, baudRateCode, mBaudRate);
                result = (uint)koffKwpResult;

                if (eKwpReturnValue.KWP_SUCCESS != koffKwpResult)
                {
                    StringBuilder lastreject = new StringBuilder(256);
                    Kwp2kApi_GetLastNegativeResponse(this.mKWP, lastreject);
                    this.SendError(Resources.strKWPFlashDiagTitle, "Unable to start the required diagnostic session on ECU.", "StartDiagnosticSession(): " + lastreject);
                    return false;
                }

                if (CheckCancel())
                    return false;


                if (!Wrapper.CpalApi_SetTransferSpeed(this.mKWP, mBaudRate))
                {
                    this.SendError("Set baudrate", "Could not configure ELRONEX-Box K-Line interface for the desired baudrate.", "Failed to set baudrate to " + this.mBaudRate + ".");
                    return false;
                }

                if (CheckCancel())
                    return false;

                if (eKwpReturnValue.KWP_SUCCESS != KwpWrapper.Kwp2kApi_TesterPresent(this.mKWP))
                {
                    this.SendError("Tester present", "Communications check with ECU failed.", "TesterPresent() did not succeed.");
                    return false;
                }
            }

            return true;
        }

        // public send events

        private void SendStatus(FlashStatus id)
        {
            var e = new FlashEventArgs
            {
                // show status
                UpdateStatus = true,
                Status = id
            };

            // Reads the event field once, so the null check and the call use the same delegate
            // even if a handler is removed meanwhile; every Send method uses this pattern.
            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        private void SendStep(Step id)
        {
            var e = new FlashEventArgs
            {
                // show step
                UpdateStep = true,
                Step = id
            };

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        private void SendProgress(int value)
        {
            var e = new FlashEventArgs
            {
                // show progress
                UpdateProgress = true,
                Progress = value
            };

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        private void SendAddress(uint current, uint end)
        {
            var e = new FlashEventArgs
            {
                // set address
                UpdateAddress = true,
                CurrentAddress = current,
                EndAddress = end
            };

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        private void SendError(string title, string message, string details)
        {
            var e = new FlashEventArgs
            {
                // an error occured
                Error = true,
                ErrorTitle = title,
                ErrorMessage = message,
                ErrorDetails = details
            };

            // Errors are logged before subscribers are told.
            RcLogger.ErrorFormat(this, title + ": " + message);

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Sent once, from the finally block of flashECUThread, as the last event of a run.
        /// </summary>
        private void SendExit()
        {
            var e = new FlashEventArgs
            {
                // finished
                Finished = true
            };

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Raised instead of SendError, so the run can still report success.
        /// </summary>
        private void SendResetFailed()
        {
            var e = new FlashEventArgs
            {
                // Reset ECU failed
                ResetFailed = true
            };

            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
        }
        /// <summary>
        /// Cancel poll: raises an event with no flag set and returns whatever a handler wrote into
        /// CancelWanted; with no subscribers it returns false.
        /// </summary>
        private bool CheckCancel()
        {
            var e = new FlashEventArgs();
            var mEvent = this.mFlashEvents;
            mEvent?.Invoke(this, e);
            return e.CancelWanted;
        }

        /// <summary>
        /// One entry of the identification record table parsed in getEcuId: record id, format
        /// nibble and summed length.
        /// </summary>
        private sealed class IdDescriptor
        {
            internal readonly byte id;
            internal readonly byte format;
            internal byte length;
            internal IdDescriptor(byte initId, byte initFormat, byte initLength)
            {
                this.id = initId;
                this.format = initFormat;
                this.length = initLength;
            }
        }

        #endregion
    }
}
