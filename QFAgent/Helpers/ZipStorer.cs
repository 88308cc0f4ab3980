using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace QFAgent.Helpers
{
    /// <summary>
    /// Reads and changes the entries of a zip file; the archive work is handed on to System.IO.Compression.
    /// </summary>
    public class ZipStorer : IDisposable
    {
        public enum Compression : ushort
        {
            Store = 0,
            Deflate = 8
        }

        public class ZipFileEntry
        {
            public Compression Method;
            public string FilenameInZip;
            public long FileSize;
            public long CompressedSize;
            public DateTime ModifyTime;
            public string Comment;

            public override string ToString()
            {
                return FilenameInZip;
            }
        }

        private ZipArchive mArchive;

        public static ZipStorer Open(string filename, FileAccess access)
        {
            bool readOnly = access == FileAccess.Read;
            // Update mode needs a read/write stream. FileShare.None keeps the file locked until
            // Close disposes the archive, which also closes this stream.
            FileStream stream = new FileStream(filename, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, readOnly ? FileShare.Read : FileShare.None);
            return new ZipStorer { mArchive = new ZipArchive(stream, readOnly ? ZipArchiveMode.Read : ZipArchiveMode.Update) };
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            return mArchive.Entries.Select(e => new ZipFileEntry
            {
                // Compressed and stored entries can't be told apart through ZipArchive: a smaller size marks deflate.
                Method = e.CompressedLength < e.Length ? Compression.Deflate : Compression.Store,
                FilenameInZip = e.FullName,
                FileSize = e.Length,
                CompressedSize = e.CompressedLength,
                ModifyTime = e.LastWriteTime.LocalDateTime,
                Comment = string.Empty
            }).ToList();
        }

        public ZipFileEntry AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            // FileShare.ReadWrite lets a file that another process still holds open for writing be
            // read.
            using (FileStream stream = new FileStream(pathname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return AddStream(method, filenameInZip, stream, File.GetLastWriteTime(pathname), comment);
            }
        }

        public ZipFileEntry AddStream(Compression method, string filenameInZip, Stream source, DateTime modTime, string comment)
        {
            // Any method other than Store gets Optimal. An existing name is not replaced; a second
            // entry with that name is added.
            ZipArchiveEntry entry = mArchive.CreateEntry(filenameInZip, method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
            entry.LastWriteTime = modTime;
            // The size is how far the source moved. For example, position 100 read to 1600 gives
            // 1500. A non-seekable source reports 0, and CompressedSize is always left 0.
            long start = source.CanSeek ? source.Position : 0;
            using (Stream target = entry.Open())
            {
                source.CopyTo(target);
            }
            long size = source.CanSeek ? source.Position - start : 0;
            return new ZipFileEntry { Method = method, FilenameInZip = filenameInZip, FileSize = size, ModifyTime = modTime, Comment = comment };
        }

        public bool ExtractFile(ZipFileEntry zfe, Stream stream)
        {
            // Looked up by name, not by the object passed; false if no entry has that name. Output
            // goes to the stream's current position without rewinding.
            ZipArchiveEntry entry = mArchive.GetEntry(zfe.FilenameInZip);
            if (entry == null)
            {
                return false;
            }
            using (Stream source = entry.Open())
            {
                source.CopyTo(stream);
            }
            return true;
        }

        /// <summary>
        /// Removes the given entries from an archive opened for writing; the archive stays usable through zip.
        /// </summary>
        public static bool RemoveEntries(ref ZipStorer zip, List<ZipFileEntry> zfes)
        {
            foreach (ZipFileEntry zfe in zfes)
            {
                // ToList takes a copy because Delete changes Entries. Every entry with the name is
                // removed, duplicates included, and names with no match are skipped.
                foreach (ZipArchiveEntry entry in zip.mArchive.Entries.Where(e => e.FullName == zfe.FilenameInZip).ToList())
                {
                    entry.Delete();
                }
            }
            return true;
        }

        public void Close()
        {
            // Disposing writes pending Update-mode changes and closes the file. Setting mArchive
            // to null makes a second Close or Dispose do nothing.
            mArchive?.Dispose();
            mArchive = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
