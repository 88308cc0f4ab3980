/*
 * Binds exports of a native library into delegate fields and declares the enums and structs those
 * delegates marshal. The constructor resolves each export through CreateDelegate. One group of
 * delegates deals with partitions (init, partition info get and set, 64-bit write). The other
 * creates, formats, reads, flushes, names and destroys native info objects addressed by pointer.
 * The structs use sequential layout with fixed-length embedded arrays, so each must be built
 * through its sizing constructor before it is passed by reference.
 */
namespace RaceCon.DeviceLayer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The bare file name is not rooted, so the base constructor skips its existence check and
    /// leaves the search to the loader. It still throws ArgumentException if loading fails.
    /// </summary>
    internal sealed class BfsApi : DLLWrapper
    {
        internal BfsApi()
            : base("dllBfsApi.dll")
        {
            // CreateDelegate returns null for a missing export, so such an export only shows up as
            // a NullReferenceException when its field is invoked.
            this.partIO_init =
                this.CreateDelegate<PartIO_init>("BfsPartIO_init");
            this.partIO_getPartitionInfo =
                this.CreateDelegate<PartIO_getPartitionInfo>("BfsPartIO_getPartitionInfo");
            // Bound to the 64-bit export, matching the UInt64 partition address in PartIO_write.
            this.partIO_write =
                this.CreateDelegate<PartIO_write>("BfsPartIO_write64Bit");
            this.partIO_setPartitionInfo =
                this.CreateDelegate<PartIO_setPartitionInfo>("BfsPartIO_setPartitionInfo");
            this.create =
                this.CreateDelegate<Create>("BfsInfo_create");
            this.format =
                this.CreateDelegate<Format>("BfsInfo_format");
            this.destroy =
                this.CreateDelegate<Destroy>("BfsInfo_destroy");
            this.flushdir =
                this.CreateDelegate<FlushDir>("BfsInfo_flushDir");
            this.readinfo =
                this.CreateDelegate<ReadInfo>("BfsInfo_readInfo");
            this.getpartitionname =
                this.CreateDelegate<GetPartitionName>("BfsInfo_getPartitionName");
        }

        /// <summary>
        /// Returned directly by the native calls as an int-sized enum, so values must match the
        /// native codes one for one.
        /// </summary>
        internal enum InfoResult
        {
            OK = 0,                  // Everything is ok
            ERR = 1,                 // error
            ENULLPOINTER = 2,        // The used pointer is NULL
            EMEMALLOC = 3,           // Error during Memory allocation
            EOUTOFMEMORY = 4,        // not enough Memory for this execution
            EDIRINVALID = 5,         // Directory entry is not valid
            EBOOTINVALID = 6,        // Boot sector is not valid
            EBLOCKINVALID = 7,       // Block is not valid
            EMAXDIRENTRIES = 8,      // Maximum Number of directory entries already reached
            EFILENOTFOUND = 9,       // File not found
            EFILECLOSED = 10,        // File already closed
            EREAD = 11,              // Error during read
            EWRITE = 12,             // Error during write
            EOVERRUN = 13,           // Buffer not sufficient
            EDELETEFILE = 14,        // not possible to delete file
        }

        /// <summary>
        /// Returns a native pointer that the managed side stores as nint.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate nint Create(
            uint PartitionId,
            uint SessionId);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate InfoResult Destroy(nint handle);

        /// <summary>
        /// Passed by ref, so the marshaler copies the struct in and back out. Its embedded arrays
        /// must already have their declared lengths, which the bootsector(uint) constructor
        /// provides.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate InfoResult Format(
            nint handle,
            ref bootsector frmtInfo_ptr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate InfoResult ReadInfo(nint info);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate InfoResult FlushDir(nint handle);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate nint GetPartitionName(
            nint handle);

        /// <summary>
        /// Three uints, 12 bytes per entry. Sixteen of them make up the segment table of
        /// bootsector.
        /// </summary>
        internal struct segentry
        {
            internal uint startblock;                 // start block of the segment
            internal uint block_gran;                 // Granularity of the block 2^n factor, same factor for this mso
            internal uint numblocks;                  // Number of blocks beloging to this segment
        }

        /// <summary>
        /// OK is implicitly 0, matching the success code of the info results.
        /// </summary>
        internal enum PartIOResult
        {
            OK,
            ERR = 1,
            EINVALIDPARTITION = 2,
            EREADSECTOR = 3,
            EWRITESECTOR = 4,
        }

        /// <summary>
        /// LFN combines the four lowest bits: 0x01 | 0x02 | 0x04 | 0x08 gives 0x0F.
        /// </summary>
        [Flags]
        public enum FileAttributes
        {
            UNKWNON = 0,
            READ_ONLY = 0x01,
            HIDDEN_FILE = 0x02,
            SYSTEM_FILE = 0x04,
            VOLUME_NAME = 0x08,
            DIR_NAME = 0x10,
            ARCHIVE = 0x20,
            LFN = READ_ONLY | HIDDEN_FILE | SYSTEM_FILE | VOLUME_NAME
        }

        /// <summary>
        /// Marshaled size is 16 name bytes, a 4-byte attribute enum, four uints and 12 padding
        /// bytes: 16 + 4 + 16 + 12 = 48 bytes.
        /// </summary>
        internal struct direntry
        {
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 16)]
            internal byte[] name;

            internal FileAttributes attrib;           // Attributes

            internal uint blk_head;                   // first data block of file, 0=no blocks
            internal uint blk_tail;                   // last block, for faster append
            internal uint time;                       // time of creation or last modification
            internal uint size;                       // file size in bytes
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 12)]
            internal byte[] padding;

            /// <summary>
            /// The caller chooses the name array length; all numeric fields start at zero and the
            /// attribute at UNKWNON.
            /// </summary>
            internal direntry(int nameSize)
            {
                this.name = new byte[nameSize];
                this.attrib = FileAttributes.UNKWNON;
                this.blk_head = 0;
                this.blk_tail = 0;
                this.time = 0;
                this.size = 0;
                this.padding = new byte[12 * 2];
            }
        };

        /// <summary>
        /// Marshaled size is 4 uints (16), partname 16, num_segments 4, 16 segments of 12 (192), 69
        /// padding uints (276), crc and magic (8): 512 bytes in all.
        /// </summary>
        internal struct bootsector
        {
            internal uint bfsmagic;               // magic bytes, set to 'BFS2'
            internal uint blocksize;              // size of one block in bytes, 2^n
            internal uint numblocks;              // Number of blocks.
            internal uint attrib;                 // attributes
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 16)]
            internal byte[] partname;

            internal uint num_segments;             // Number of segments
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 16)]
            internal segentry[] segments;     // marco define segentnr is max number of segments in one MSO
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 69)]
            internal uint[] padding;                  // 69 * 4 = 256
            internal uint crc;
            internal uint magic;                  // magic must be set to 'ENDE'

            /// <summary>
            /// Allocates each embedded array at its declared length (16, 16 and 69), so the struct
            /// can be marshaled. Only num_segments takes the argument; everything else is zero.
            /// </summary>
            internal bootsector(uint numSegments)
            {
                this.bfsmagic = 0;
                this.blocksize = 0;
                this.numblocks = 0;
                this.attrib = 0;
                this.partname = new byte[16];
                this.num_segments = numSegments;
                this.segments = new segentry[16];
                this.padding = new uint[69];
                this.crc = 0;
                this.magic = 0;
            }
        }

        /// <summary>
        /// Four bytes, two ushorts and two uints fall on natural boundaries, so sequential layout
        /// gives 16 bytes with no gaps.
        /// </summary>
        internal struct PartInfo
        {
            internal byte Slot;
            internal byte Heads;
            internal byte Sectors;
            internal byte Type;
            internal ushort Cylinders;
            internal ushort Reserved;
            internal uint StartSector;
            internal uint Length;

            /// <summary>
            /// Reserved is left out of the text.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    "Slot={0} Heads={1} Sectors={2} Type={3} Cylinders={4} StartSector={5} Length={6}",
                    this.Slot,
                    this.Heads,
                    this.Sectors,
                    this.Type,
                    this.Cylinders,
                    this.StartSector,
                    this.Length);
            }
        }

        /// <summary>
        /// Pack = 1 gives the byte-exact 32-byte FAT directory entry layout with no padding. The
        /// fields stand in on-disk order, CreateTimeTenth at offset 13 right after NTRes.
        /// </summary>
        [StructLayout(
             LayoutKind.Sequential,
             CharSet = CharSet.None,
             Pack = 1)]
        internal struct FATDirEntry
        {
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 11)]
            internal byte[] Name;
            internal byte Attr;
            internal byte NTRes;
            internal byte CreateTimeTenth;
            internal ushort CreateTime;
            internal ushort CreateDate;
            internal ushort LastAccessDate;
            internal ushort FirstClusterHi;
            internal ushort WriteTime;
            internal ushort WriteDate;
            internal ushort FirstClusterLo;
            internal uint FileSize;

            /// <summary>
            /// The int argument is ignored. It only allows a constructor that allocates Name at its
            /// 11-byte length and zeroes the other fields.
            /// </summary>
            internal FATDirEntry(int a)
            {
                this.Name = new byte[11];
                this.Attr
                    = this.NTRes
                      = this.CreateTimeTenth
                        = Byte.MinValue;
                this.CreateTime
                    = this.WriteTime
                      = this.WriteDate
                        = this.CreateDate
                          = this.LastAccessDate
                            = this.FirstClusterHi
                              = this.FirstClusterLo
                                = ushort.MinValue;
                this.FileSize = uint.MinValue;
            }
        }

        /// <summary>
        /// With Pack = 1 the fields add up to 512 bytes: 62 bytes of header fields through
        /// FilSysType, 448 reserved bytes and the 2-byte MagicCode.
        /// </summary>
        [StructLayout(
             LayoutKind.Sequential,
             CharSet = CharSet.None,
             Pack = 1)]
        internal struct FATBootSector
        {
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 3)]
            internal byte[] jmpBoot;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 8)]
            internal byte[] OEMName;
            internal ushort BytsPerSec;
            internal byte SecPerClus;
            internal ushort RsvdSecCnt;
            internal byte NumFATs;
            internal ushort RootEntCnt;
            internal ushort TotSec16;
            internal byte Media;
            internal ushort FATSz16;
            internal ushort _SecPerTrk;
            internal ushort NumHeads;
            internal uint HiddSec;
            internal uint TotSec32;
            internal byte DrvNum;
            internal byte Reserved1;
            internal byte BootSig;
            internal uint VolID;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 11)]
            internal byte[] VolLab;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 8)]
            internal byte[] FilSysType;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 448)]
            internal byte[] Reserved;
            internal ushort MagicCode;

            /// <summary>
            /// Arrays get their declared lengths. Byte.MinValue converts implicitly to zero for the
            /// ushort fields.
            /// </summary>
            internal FATBootSector(int a)
            {
                this.jmpBoot = new byte[3];
                this.OEMName = new byte[8];
                this.BytsPerSec
                    = this.RsvdSecCnt
                      = this.RootEntCnt
                        = this.TotSec16
                          = this.FATSz16
                            = this._SecPerTrk
                              = this.NumHeads = Byte.MinValue;
                this.SecPerClus
                    = this.NumFATs
                      = this.Media
                        = this.DrvNum
                          = this.Reserved1
                            = this.BootSig = Byte.MinValue;
                this.HiddSec = this.TotSec32 = this.VolID = uint.MinValue;
                this.VolLab = new byte[11];
                this.FilSysType = new byte[8];
                this.Reserved = new byte[448];
                this.MagicCode = ushort.MinValue;
            }
        }

        /// <summary>
        /// With Pack = 1 and 16 root entries this marshals as 512 + 256 × 2 + 16 × 32 = 1536 bytes.
        /// </summary>
        [StructLayout(
             LayoutKind.Sequential,
             CharSet = CharSet.None,
             Pack = 1)]
        internal struct FAT
        {
            internal FATBootSector BS;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = 256)]
            internal ushort[] FATData;
            [MarshalAs(
                 UnmanagedType.ByValArray,
                 SizeConst = (int)16)]
            internal FATDirEntry[] RootDir;

            /// <summary>
            /// Every root directory slot gets an entry built by FATDirEntry(int), because a default
            /// entry would have a null Name array.
            /// </summary>
            internal FAT(int countRootDirs)
            {
                this.FATData = new ushort[256];
                this.RootDir = new FATDirEntry[countRootDirs];
                for (int i = this.RootDir.Length - 1; i >= 0; i--)
                {
                    this.RootDir[i] = new FATDirEntry(0);
                }

                // FATBootSector ignores its argument, so the boot sector does not depend on
                // countRootDirs.
                this.BS = new FATBootSector(countRootDirs);
            }
        }

        /// <summary>
        /// PartCount is passed by ref so the native side can write the partition count back. The
        /// bool marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate PartIOResult PartIO_init(
            ref byte PartCount,
            bool enableLargePartitions);

        /// <summary>
        /// Returns a plain uint rather than PartIOResult. The buffer goes as a raw pointer and
        /// length, so the caller must supply unmanaged memory of at least IoBuffer_len bytes for
        /// the whole call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate uint PartIO_write(
            uint PartId,
            UInt64 PartAddr,
            nint IoBuffer_ptr,
            uint IoBuffer_len);

        /// <summary>
        /// Passes the partition record by ref along with an opcode.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate PartIOResult PartIO_setPartitionInfo(
            ref PartInfo host_entry,
            uint opcode);

        /// <summary>
        /// The native side fills the caller's record in place through the ref parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate PartIOResult PartIO_getPartitionInfo(
            ref PartInfo host_entry);

        /// <summary>
        /// Assigned once in the constructor. Any of these is null if its export was not found.
        /// </summary>
        internal PartIO_init partIO_init;
        internal PartIO_write partIO_write;
        internal PartIO_setPartitionInfo partIO_setPartitionInfo;
        internal PartIO_getPartitionInfo partIO_getPartitionInfo;

        internal Create create;
        internal Format format;
        internal Destroy destroy;
        internal FlushDir flushdir;
        internal ReadInfo readinfo;
        internal GetPartitionName getpartitionname;
    }
}
