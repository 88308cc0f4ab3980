/*
 * Mutable holder for one container index record. It stores an Id, a name of up to 12 characters,
 * the Offset and Length of the contents within the container buffer, packed FAT last-write time
 * and date words, and CRC32 values for the contents and for the record. Every field is exposed
 * unchanged through a property without validation.
 */
using System;

using System.Runtime.InteropServices;

namespace NORREFEN.Data.Embedded.FileContainer.Entries
{
    using System;
using System.Runtime.InteropServices;
  public class FileIndexEntry
  {
    private UInt16 id;

    /// <summary>
    /// Marshals as an inline 13-character buffer whose last slot holds the terminating null,
    /// leaving room for a 12-character 8.3 name such as ABCDEFGH.TXT.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
    private String name = String.Empty;

    private UInt32 offset;
    private UInt32 length;
    private UInt16 lastWriteTime;
    private UInt16 lastWriteDate;
    private UInt32 fileChecksum;
    private UInt32 entryChecksum;

    public UInt16 Id
    {
      get { return id; }
      set { id = value; }
    }

    public String Name
    {
      get { return name; }
      set { name = value; }
    }

    public UInt32 Offset
    {
      get { return offset; }
      set { offset = value; }
    }

    public UInt32 Length
    {
      get { return length; }
      set { length = value; }
    }

    public UInt16 LastWriteTime
    {
      get { return lastWriteTime; }
      set { lastWriteTime = value; }
    }

    public UInt16 LastWriteDate
    {
      get { return lastWriteDate; }
      set { lastWriteDate = value; }
    }

    public UInt32 FileChecksum
    {
      get { return fileChecksum; }
      set { fileChecksum = value; }
    }

    public UInt32 EntryChecksum
    {
      get { return entryChecksum; }
      set { entryChecksum = value; }
    }
  }
}
