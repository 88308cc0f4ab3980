/*
 * Checks that BfsApi's private FATDirEntry structure marshals from a raw 32-byte FAT directory
 * entry, with each field read back from its on-disk offset. The entry type is reached by its
 * nested type name, and its non-public fields are read through reflection.
 */
using System;
using System.Runtime.InteropServices;
using RaceCon.DeviceLayer;
using Xunit;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// FAT structures of the BFS card marshalled to and from their on-disk bytes.
    /// </summary>
    public class BfsApiTests
    {
        [Fact]
        public void Fat_directory_entry_reads_its_fields_from_their_on_disk_offsets()
        {
            // "README  TXT", archive, created 12:00:01.00 (time 0x6000, tenth 100) on 2025-01-01
            // (date 0x5A21), last access 2025-01-02 (0x5A22), cluster 2, 5 bytes.
            var disk = new byte[32];
            System.Text.Encoding.ASCII.GetBytes("README  TXT").CopyTo(disk, 0);
            disk[11] = 0x20;
            disk[13] = 100;
            // BitConverter writes in the machine's byte order, the same order in which
            // PtrToStructure reads the 16- and 32-bit fields back.
            BitConverter.GetBytes((ushort)0x6000).CopyTo(disk, 14);
            BitConverter.GetBytes((ushort)0x5A21).CopyTo(disk, 16);
            BitConverter.GetBytes((ushort)0x5A22).CopyTo(disk, 18);
            BitConverter.GetBytes((ushort)2).CopyTo(disk, 26);
            BitConverter.GetBytes(5u).CopyTo(disk, 28);

            Type entryType = typeof(BFSDevice).Assembly.GetType("RaceCon.DeviceLayer.BfsApi+FATDirEntry", true);
            // A size other than 32 bytes would shift the later fields away from their offsets.
            Assert.Equal(32, Marshal.SizeOf(entryType));
            IntPtr ptr = Marshal.AllocHGlobal(32);
            try
            {
                Marshal.Copy(disk, 0, ptr, 32);
                // The bytes are copied into unmanaged memory because PtrToStructure reads from a
                // pointer.
                object entry = Marshal.PtrToStructure(ptr, entryType);
                Func<string, object> field = name => entryType.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(entry);

                Assert.Equal((byte)100, field("CreateTimeTenth"));
                Assert.Equal((ushort)0x6000, field("CreateTime"));
                Assert.Equal((ushort)0x5A21, field("CreateDate"));
                Assert.Equal((ushort)0x5A22, field("LastAccessDate"));
                Assert.Equal((ushort)2, field("FirstClusterLo"));
                Assert.Equal(5u, field("FileSize"));
            }
            finally
            {
                // The unmanaged buffer is freed even when an assertion throws.
                Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
