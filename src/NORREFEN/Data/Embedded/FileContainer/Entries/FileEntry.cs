/*
 * Holds one file stored in the container as an index record plus its raw bytes. An entry is built
 * in one of two ways. Built from a disk file, it fills the record with an 8.3 name, a FAT
 * timestamp, the length and a CRC32 of the contents. Read back from a container buffer by
 * ReadEntry, it has the record's own CRC32 checked and, unless only the index is wanted, the CRC32
 * of the copied contents too. A terminator entry, recognized by its reserved Id, sorts after all
 * others in FileEntryComparer and is refused by SaveFile, which writes Data into a folder and
 * restores the timestamp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using NORREFEN.Common;
using NORREFEN.Common.Security.Cryptography;

using NORREFEN.Common.IO;

namespace NORREFEN.Data.Embedded.FileContainer.Entries {
    using System;
using System.Diagnostics;
using System.IO;
  [DebuggerDisplay("Name = {Entry.Name}, Offset = {Entry.Offset}, Length = {Entry.Length}, IsTerminator = {IsTerminator}")]
  public class FileEntry
  {
    /// <summary>
    /// Reserved Id, UInt16.MaxValue, which IsTerminator tests for and CreateTerminator assigns.
    /// </summary>
    private const UInt16 TerminatorId = 65535;

    private FileIndexEntry indexEntry;
    private byte[] data;

    internal static FileEntry CreateTerminator()
    {
      // The terminator carries an empty array rather than null, and its other index fields keep
      // their defaults.
      return new FileEntry {indexEntry = new FileIndexEntry {Id = TerminatorId}, data = new Byte[] {}};
    }

    public FileIndexEntry IndexEntry
    {
      get { return indexEntry; }
      set { indexEntry = value; }
    }

    public byte[] Data
    {
      get { return data; }
      set { data = value; }
    }

    public Boolean IsTerminator
    {
      // An entry with a null index record counts as not a terminator.
      get { return indexEntry != null && indexEntry.Id == TerminatorId; }
    }

    private FileEntry() {}

    public FileEntry(String fileName)
    {
      indexEntry = new FileIndexEntry();

      var fi = new FileInfo(fileName);

      UInt16 lastWriteTime = 0;
      UInt16 lastWriteDate = 0;

      // Packs the local last-write time into 16-bit FAT time and date words, which SaveFile
      // converts back.
      DateTimeOperations.GetFATDateTimeFromDateTime(fi.LastWriteTime, out lastWriteTime, out lastWriteDate);

      indexEntry.Name = NORREFEN.Common.IO.PathOperations.GetEightPointThreeFileName(fileName);

      indexEntry.LastWriteTime = lastWriteTime;
      indexEntry.LastWriteDate = lastWriteDate;

      data = System.IO.File.ReadAllBytes(fileName);

      // The cast keeps only the low 32 bits of the byte count, and Offset is left at its default
      // of zero.
      indexEntry.Length = (UInt32)data.LongLength;

      // CRC32 over the whole contents, which ReadEntry recomputes to verify copied data.
      indexEntry.FileChecksum = (UInt32)CRC32.Calculate(data, 0, data.Length);
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    internal static FileEntry ReadEntry(byte[] data, Int32 startPosition, EntryMapper formatInfo, Boolean indexOnly, out Int32 endPosition)
    {
      if (data == null)
        throw new ArgumentNullException("data");

      if (formatInfo == null)
        throw new ArgumentNullException("formatInfo");

      FileEntry resultEntry = null;
      FileEntry fileEntry;

      endPosition = startPosition;

      // A record that would run past the buffer's end yields null with endPosition unchanged, so a
      // caller can stop scanning without an exception.
      if (startPosition + formatInfo.FileEntrySize > data.Length)
        return resultEntry;

      Byte[] readData = new Byte[formatInfo.FileEntrySize];

      Buffer.BlockCopy(data, startPosition, readData, 0, formatInfo.FileEntrySize);

      fileEntry = new FileEntry();

      fileEntry.IndexEntry = formatInfo.ParseEntry(readData);

      // The entry checksum covers every byte of the record except the final four: with a
      // FileEntrySize of 32, bytes 0 to 27 are hashed and compared with the parsed EntryChecksum.
      Byte[] toChecksumData = new Byte[readData.Length - 4];

      Buffer.BlockCopy(readData, 0, toChecksumData, 0, toChecksumData.Length);

      uint entryChecksum = (UInt32)CRC32.Calculate(toChecksumData, 0, toChecksumData.Length);

      if (fileEntry.IndexEntry.EntryChecksum != entryChecksum)
        throw new InvalidChecksumException("Checksum of the entry at position " + startPosition.ToString() + " is not valid.");

      // With indexOnly set, Data stays null and no content checks run, so SaveFile throws until
      // data is loaded.
      if (!indexOnly)
      {
        // Offset is a position in the same buffer that holds the records, so the contents must end
        // within it.
        if ((fileEntry.IndexEntry.Offset + fileEntry.IndexEntry.Length) > data.Length)
          throw new InvalidDataException("File entry '" + fileEntry.IndexEntry.Name + "' exceeds a full length of data stream");

        fileEntry.Data = new Byte[fileEntry.IndexEntry.Length];

        Buffer.BlockCopy(data, (Int32)fileEntry.IndexEntry.Offset, fileEntry.Data, 0, (Int32)fileEntry.IndexEntry.Length);

        UInt32 fileChecksum = (UInt32)CRC32.Calculate(fileEntry.Data, 0, fileEntry.Data.Length);

        if (fileEntry.IndexEntry.FileChecksum != fileChecksum)
          throw new InvalidChecksumException("Checksum of the file '" + fileEntry.IndexEntry.Name + "' is not valid.");
      }

      // Advances by exactly one record, for example from 64 to 96 when FileEntrySize is 32,
      // wherever the contents lie.
      endPosition = endPosition + formatInfo.FileEntrySize;

      resultEntry = fileEntry;

      return resultEntry;
    }

    public Boolean SaveFile(String outputFolderName, out String errorMessage)
    {
      Boolean result;

      Boolean invalidArguments = false;

      if (String.IsNullOrEmpty(outputFolderName))
        throw new ArgumentNullException("outputFolderName");

      if (Data == null)
        throw new InvalidOperationException("Some files aren't loaded to memory. To load files to memory use ReadFileData or ReadFileDataOnly methods.");

      // A Data size that differs from the recorded Length, or a terminator, gives false with a
      // message instead of an exception.
      invalidArguments = invalidArguments || Data.Length != IndexEntry.Length;
      invalidArguments = invalidArguments || IsTerminator;

      if (invalidArguments)
      {
        errorMessage = "Some arguments are wrong";

        return false;
      }

      errorMessage = null;

      try
      {
        String fullFolderName = System.IO.Path.GetFullPath(outputFolderName);
        // The trailing separator stops a sibling folder from passing the prefix test: for output
        // folder C:\out the prefix is C:\out\, so C:\outer\a.txt does not match.
        String folderPrefix = fullFolderName.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
          ? fullFolderName
          : fullFolderName + System.IO.Path.DirectorySeparatorChar;

        // Resolving the combined path collapses .. segments and rooted names, so the prefix test
        // sees where the file would land.
        String fileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullFolderName, IndexEntry.Name));

        if (!fileName.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
        {
          errorMessage = "File name '" + IndexEntry.Name + "' does not point into the output folder.";

          result = false;

          return result;
        }

        System.IO.File.WriteAllBytes(fileName, Data);

        // The timestamp is set after writing because WriteAllBytes updates the last-write time
        // itself.
        System.IO.File.SetLastWriteTime(fileName, DateTimeOperations.GetDateTimeFromFATDateTime(indexEntry.LastWriteTime, IndexEntry.LastWriteDate));
      }
      catch (Exception e)
      {
        // Any path or I/O failure becomes a false result carrying the exception's message.
        errorMessage = e.Message;

        result = false;

        return result;
      }

      result = true;

      return result;
    }
  }
}
