using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using RaceCon.Common;
using RaceCon.Model;

namespace RaceCon.DeviceLayer
{
    #region Module B: BFSDevice

    /// <summary>
    /// This class wraps the BFS MS6 interface. The communication is established in RaceCon with the help of
    /// the FlashApplication. The communication can be:
    /// - USB: is supported by boss
    /// - FunkLAN: WLAN connection of the tablet (tablet -> dlogger)
    /// - LAN: LAN connection using the wifibox (tablet -> wifibox -> dlogger)
    /// </summary>
    public sealed class BFSDevice : MemoryDevice
    {
        /// <summary>
        /// Progress sequences of the card; the value is the last step a sequence reports (the card
        /// format reports steps 0 to 4, and 4 on every failure).
        /// </summary>
        private enum DataEvent
        {
            FormatSequence = 4
        }

        #region static members

        /// <summary>
        /// Packs a 12-bit FAT12 entry: two entries share three bytes, so entry n starts at byte n +
        /// n/2 (cluster 5 -&gt; byte 7). Odd entries take the upper 12 bits, even entries the lower
        /// 12.
        /// </summary>
        private static void C55FATSetNextCluster(ref BfsApi.FAT fat, ushort cluster, ushort nextCluster)
        {
            // C55SEFAT_NextLocation()
            int location = cluster + cluster / 2;
            // Odd cluster: shift the value into the high 12 bits and keep only the low nibble,
            // which belongs to the preceding even entry.
            if (cluster % 2 != 0)
            {
                nextCluster <<= 4;
                fat.FATData[location] = (ushort)(fat.FATData[location] & 0x0f);
            }
            else
            {
                // Even cluster: keep the value to 12 bits and preserve the top nibble, which
                // belongs to the following odd entry.
                nextCluster &= 0xfff;
                fat.FATData[location] = (ushort)(fat.FATData[location] & 0xf000);
            }

            // Merges the new entry into the preserved bits, so neighbouring entries in the same
            // word are kept unchanged.
            fat.FATData[location] = (ushort)(fat.FATData[location] | nextCluster); // 0xaaa << 4 = 0xaa0;
        }
        // ReSharper restore InconsistentNaming

        /// <summary>
        /// Magic number of BFS file system (bootsector.bfsmagic)
        /// </summary>
        private const uint BFS_BFSMAGIC = 'B' << 24 | 'F' << 16 | 'S' << 8 | '0';

        /// <summary>
        /// Volume name for new File System
        /// </summary>
        public const string strLoggerMeasDir = "meas:";

        /// <summary>
        /// Volume name for new File System
        /// </summary>
        public const string strLoggerConfigDir = "cfg:";

        /// <summary>
        /// Volume name for new File System
        /// </summary>
        public const string strLoggerSyslogDir = "syslog:";

        /// <summary>
        /// Total count of logfiles after formatting data partition
        /// </summary>
        public const uint CntFilesPer4BlocksInDir = 679;

        #endregion

        #region members

        private readonly System.Type logType = typeof(BFSDevice);

        /// <summary>
        /// If you create new partition or remove one the complete new partitioninfo structure is
        /// written. You must change ADRESS_ATTRIB_SCNADDRESS, ADRESS_CARDROOTCOUNTER etc. as well.
        /// </summary>
        private readonly UInt64[] mPartitionSizes = { 65536, 1048576, 1048576, 0 };

        /// <summary>
        /// Default file in each logger directories
        /// </summary>
        private static readonly string[] mDefaultFileNames = {"VorexBFS   ", "Do not     ", "use this   ", "Volume!    "};

        private const uint mFormatAttrib = 0xaffedead;
        private const uint mFormatCRC = 0xabbaacdc;
        private const uint mFormatMagic = 0xabcdabcd;

        /// <summary>
        /// volume label for first partition
        /// </summary>
        private const string mVolumeLabel = "VorexBFSFmt";

        /// <summary>
        /// filesystem type label for first partition
        /// </summary>
        private const string mFATSystemType = "FAT12   ";

        private readonly BfsApi mBfsApi = new BfsApi();

        /// <summary>
        /// 2147483648
        /// </summary>
        private const UInt64 SizeThatExceed2GB = 1024UL * 1024UL * 1024UL * 2UL;

        #endregion

        #region public methods

        public BFSDevice(EventHandler onBlockedFlashApi) : base(onBlockedFlashApi)
        {
        }

        /// <summary>
        /// Formats MS6 storage
        /// </summary>
        public void formatCard(uint maxFilesCnt)
        {
            Thread thread = new Thread(formatCardThread) {IsBackground = true, Name = "format"};
            thread.Start(maxFilesCnt);
        }

        #endregion

        #region DeviceController implementation

        public override void Dispose()
        {
            close();
        }

        public override bool close()
        {
            base.close();
            mBfsApi.Dispose();
            return true;
        }

        public override bool open()
        {
            return true;
        }

        public bool mountDataSource()
        {
            BfsApi.PartIOResult result;
            byte cardCnt = 0;
            if ((result = mBfsApi.partIO_init(ref cardCnt, CardSize64 > SizeThatExceed2GB)) !=
                BfsApi.PartIOResult.OK)
            {
                return false;
            }

            // The card only counts as mounted when exactly four partitions are reported, matching
            // the four slots written by formatCardThread.
            return cardCnt == 4;
        }

        #endregion

        #region private functions

        private void FATFormat(ref BfsApi.PartInfo partInfo)
        {
            var fat = new BfsApi.FAT(16);
            // Entries 0 and 1 are reserved in FAT12; entry 0 carries the media byte 0xf0 and entry
            // 1 is the end-of-chain marker.
            C55FATSetNextCluster(ref fat, 0, 0xff0);
            C55FATSetNextCluster(ref fat, 1, 0xfff);

            //
            // BootSector
            //
            fat.BS.jmpBoot[0] = 0xeb;
            fat.BS.jmpBoot[1] = 0x00;
            fat.BS.jmpBoot[2] = 0x90;

            string strOEMName = "MSWIN4.1";

            Array.Copy(Encoding.Default.GetBytes(strOEMName), fat.BS.OEMName, strOEMName.Length);
            fat.BS.BytsPerSec = 512; // bytes per sector
            fat.BS.SecPerClus = 8; // sectors per cluster
            fat.BS.RsvdSecCnt = 1; // reserved sectors incl. boot sector
            fat.BS.NumFATs = 2; // 2 x FAT
            fat.BS.RootEntCnt = 16; // maximum 16 entries in root directory -> 1 sector
            // Partition length is in 512-byte sectors and is cut to 16 bits, so this holds only
            // while partition 1 stays below 65536 sectors. Its 65536 bytes give 128 sectors.
            fat.BS.TotSec16 = (ushort)partInfo.Length;
            fat.BS.Media = 0xf0; // media type
            fat.BS.FATSz16 = 1; // sectors used by one FAT (file allocation table)
            fat.BS.BootSig = 0x29;
            // Only the low 32 bits of the tick count are kept, which is enough for a volume ID
            // that changes with every format.
            fat.BS.VolID = (uint) DateTime.Now.Ticks;

            Array.Copy(Encoding.Default.GetBytes(mVolumeLabel), fat.BS.VolLab, mVolumeLabel.Length);
            Array.Copy(Encoding.Default.GetBytes(mFATSystemType), fat.BS.FilSysType, mFATSystemType.Length);

            fat.BS.MagicCode = 0xaa55; //unused by Partner

            // size of root directory in sectors = (number of root directory entries * size of a root directory entry + (sector size - 1)) / sector size
            int rootDirSectors = (fat.BS.RootEntCnt*32 + (fat.BS.BytsPerSec - 1))/fat.BS.BytsPerSec;

            // first data sector = boot sectors + # of FATs * root directory sectors + size of root directory
            int firstDataSector = fat.BS.RsvdSecCnt + fat.BS.NumFATs*fat.BS.FATSz16 + rootDirSectors;

            // Root entry 0 holds the volume label (attribute 0x08); entries 1 to 4 hold the
            // default file names.
            Array.Copy(fat.BS.VolLab, fat.RootDir[0].Name, fat.BS.VolLab.Length);
            fat.RootDir[0].Attr = 0x08;
            for (int i = 0; i < mDefaultFileNames.Length; i++)
            {
                Array.Copy(Encoding.Default.GetBytes(mDefaultFileNames[i]), fat.RootDir[i + 1].Name,
                    mDefaultFileNames[i].Length);
            }

            // Write buffer to device
            int size = Marshal.SizeOf(typeof(BfsApi.FAT));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            // ToInt32 truncates pointers on a 64-bit process, so this relies on running as a
            // 32-bit process.
            var bPtr = new IntPtr(ptr.ToInt32());
            Marshal.StructureToPtr(fat, ptr, true);

            // Boot sector
            uint cOut = mBfsApi.partIO_write(partInfo.Slot, 0, bPtr, 512);
            bool allWritten = cOut == 512;

            // 1. FAT
            bPtr = new IntPtr(bPtr.ToInt32() + 512);
            // The same FAT buffer is written twice, to sectors 1 and 2, so both FAT copies match.
            cOut = mBfsApi.partIO_write(partInfo.Slot, 512, bPtr, 512);
            allWritten &= cOut == 512;

            // 2. FAT
            cOut = mBfsApi.partIO_write(partInfo.Slot, 1024, bPtr, 512);
            allWritten &= cOut == 512;

            // root directory
            bPtr = new IntPtr(bPtr.ToInt32() + 512);
            cOut = mBfsApi.partIO_write(partInfo.Slot, 1536, bPtr, 512);
            allWritten &= cOut == 512;

            // The buffer is freed only on the normal path; if a write throws, the memory is not
            // released.
            Marshal.FreeHGlobal(ptr);
            if (!allWritten)
            {
                throw new InvalidOperationException("partIO_write failed for partition " + partInfo.Slot);
            }
        }

        /// <summary>
        /// Formats only partition1 of card not the complete table. Rest of the table should already exist.
        /// </summary>
        private void formatCardThread(object state)
        {
            try
            {

                uint maxFilesCnt = (uint)state;
                notifyOnTransferProgress((int) DataEvent.FormatSequence, 0);

                // Partition 4 takes all remaining space after the three fixed partitions and a
                // 16384-byte reserve, so the sizes add up to the card size.
                mPartitionSizes[3] = CardSize64 - (mPartitionSizes[2] + mPartitionSizes[1] + mPartitionSizes[0]) -
                                     16384;

                // b) mPartitionSizes summe muss card - 16384
                UInt32 nextSector = 32;
                var partInfos = new BfsApi.PartInfo[4];
                for (int i = 0; i < partInfos.Length; i++)
                {
                    partInfos[i].Slot = (byte) (i + 1);
                    // The partition type 6 and slot numbers 1 to 4 are written in the same order
                    // as mPartitionSizes, so partitions lie back to back from sector 32.
                    partInfos[i].Type = 6;
                    partInfos[i].StartSector = nextSector;
                    partInfos[i].Length = (UInt32) (mPartitionSizes[i]/512);
                    BfsApi.PartIOResult ret;
                    if ((ret = mBfsApi.partIO_setPartitionInfo(ref partInfos[i], 0)) != BfsApi.PartIOResult.OK)
                    {
                        RcLogger.Error(logType,
                            string.Format("setPartitionInfo cmd ({0}) failed for partition {1}", ret, i + 1));
                        // Every failure path reports progress equal to DataEvent.FormatSequence,
                        // so listeners always see the sequence finish, even on an error.
                        notifyOnError(uint.MaxValue);
                        notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint) DataEvent.FormatSequence);
                        return;
                    }

                    nextSector += partInfos[i].Length;
                }

                FATFormat(ref partInfos[0]);
                notifyOnTransferProgress((int) DataEvent.FormatSequence, 1);
            
                string[] logDir = {strLoggerConfigDir, strLoggerSyslogDir, strLoggerMeasDir};
                for (int i = 0; i < logDir.Length; i++)
                {
                    uint timestamp = (uint) DateTime.Now.Ticks;
                    // Volumes 2, 3 and 4 get cfg:, syslog: and meas: in that order; the same index
                    // i + 1 selects each volume's partition length below.
                    IntPtr volume = mBfsApi.create((uint) i + 2, timestamp);
                    if (volume == IntPtr.Zero)
                    {
                        RcLogger.Error(logType, "create cmd failed for " + logDir[i]);
                        notifyOnError(uint.MaxValue);
                        notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint) DataEvent.FormatSequence);
                        return;
                    }

                    var bootSector = new BfsApi.bootsector(2);
                    Array.Copy(Encoding.Default.GetBytes(logDir[i]), bootSector.partname, logDir[i].Length);
                    bootSector.bfsmagic = BFS_BFSMAGIC;
                    bootSector.numblocks = bootSector.blocksize = 16384;
                    bootSector.attrib = mFormatAttrib;
                    bootSector.crc = mFormatCRC;
                    bootSector.magic = mFormatMagic;
                    for (int j = 0; j < bootSector.padding.Length; j++)
                    {
                        bootSector.padding[j] = mFormatAttrib;
                    }

                    bootSector.num_segments = 0x02;
                    bootSector.segments[0].startblock = 1;
                    bootSector.segments[0].block_gran = 1;
                    ref BfsApi.segentry segentry = ref bootSector.segments[0];
                    // cfg: and syslog: get 4 directory blocks. meas: gets 4 blocks per 679 files,
                    // rounded down; e.g. maxFilesCnt 2036 -> 2037/679 = 3 -> 12 blocks. Fewer than
                    // 678 files gives 0 blocks.
                    segentry.numblocks = i < logDir.Length - 1
                        ? //4 blocks for dir cfg: and syslog:, max_files / 679 * 4 for meas: 
                        4
                        : (maxFilesCnt + 1) / CntFilesPer4BlocksInDir*4;
                    bootSector.segments[1].startblock = bootSector.segments[0].startblock +
                                                        bootSector.segments[0].numblocks;
                    bootSector.segments[1].block_gran = 1;
                    // The data segment fills the rest of the partition: partition sectors / 32
                    // gives 16 KiB blocks (32 x 512), minus the blocks already used by the
                    // directory segment.
                    bootSector.segments[1].numblocks = (partInfos[i + 1].Length/32) - bootSector.segments[1].startblock;

                    BfsApi.InfoResult result;
                    if ((result = mBfsApi.format(volume, ref bootSector)) != BfsApi.InfoResult.OK)
                    {
                        RcLogger.Error(logType, string.Format("format cmd ({0}) failed for {1}", result, logDir[i]));
                        notifyOnError(uint.MaxValue);
                        notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint) DataEvent.FormatSequence);
                        return;
                    }

                    // Flush changes to boot sector
                    mBfsApi.flushdir(volume);

                    // Second flush is mandatory. Otherwise fileinf.num_fileinfs and fileinf.last_fileinf_ptr
                    // are not written after partDeinit.
                    mBfsApi.flushdir(volume);                   

                    // The handle is released before the next volume is created, and before the
                    // remount after the last one.
                    mBfsApi.destroy(volume);

                    // Reinit should not be done here but to avoid a timing issue the filesystem is mounted here.
                    if (4 == i + 2 && !mountDataSource())
                    {
                        RcLogger.Error(logType, "failed to (re)read the formatted device");
                        notifyOnError(uint.MaxValue);
                        notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint) DataEvent.FormatSequence);
                        return;
                    }
                    // Progress steps 2 to 4 follow step 1 for the FAT partition.
                    notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint)(i+2));
                }
            }
            catch (Exception e)
            {
                // Unexpected exceptions are logged and reported like the other failure paths.
                RcLogger.Error(logType, "generic formatCard error", e);
                notifyOnError(uint.MaxValue);
                notifyOnTransferProgress((int) DataEvent.FormatSequence, (uint) DataEvent.FormatSequence);
            }
        }

        #endregion
    }
    #endregion
}
