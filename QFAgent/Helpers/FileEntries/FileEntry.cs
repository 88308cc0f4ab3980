/*
 * Wraps each entry of a zip archive in an object that the report form can list, include or
 * exclude, and preview. The factory picks TextFileEntry for a fixed set of text extensions and
 * BinaryFileEntry for every other extension. Callers then call InitializeByZipData, because
 * ZipfileData, and with it FileName, is unset until then. A text entry extracts and decodes its
 * whole content during that call, while a binary entry only reports its name, kind and size.
 */
using System;
using System.IO;
using System.Text;

namespace QFAgent.Helpers.FileEntries
{
    /// <summary>
    /// One file of the report archive: its zip entry, whether it goes into the sent report, and its preview.
    /// </summary>
    public abstract class FileEntry
    {
        public ZipStorer.ZipFileEntry ZipfileData { get; private set; }

        public string FileName => ZipfileData.FilenameInZip;

        public bool IncludeInDumpFile { get; set; } = true;

        public abstract string FileType { get; }

        /// <summary>
        /// Text that the report content dialog shows for this file.
        /// </summary>
        public abstract string PreviewText { get; }

        /// <summary>
        /// The match ignores case, so ".LOG" and ".log" both give a text entry. An empty extension
        /// falls to the binary default, and a null extension throws.
        /// </summary>
        public static FileEntry CreateInstanceByFileType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".txt":
                case ".log":
                case ".xml":
                case ".ini":
                case ".config":
                case ".csv":
                    return new TextFileEntry();
                default:
                    return new BinaryFileEntry();
            }
        }

        public virtual void InitializeByZipData(ZipStorer.ZipFileEntry entry, ZipStorer zip)
        {
            ZipfileData = entry;
        }
    }

    public class TextFileEntry : FileEntry
    {
        private string mText = string.Empty;

        public override string FileType => "Text file";

        public override string PreviewText => mText;

        public override void InitializeByZipData(ZipStorer.ZipFileEntry entry, ZipStorer zip)
        {
            base.InitializeByZipData(entry, zip);
            using (MemoryStream stream = new MemoryStream())
            {
                // The entry is extracted in full into memory and decoded as UTF-8, so the
                // ZipStorer must still be open when this runs.
                zip.ExtractFile(entry, stream);
                mText = Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    public class BinaryFileEntry : FileEntry
    {
        /// <summary>
        /// Only the .mdmp extension, in any letter case, is labelled as a memory dump.
        /// </summary>
        public override string FileType => string.Equals(Path.GetExtension(FileName), ".mdmp", StringComparison.OrdinalIgnoreCase) ? "Memory dump" : "Binary file";

        /// <summary>
        /// For example, an entry "a.bin" of 12345 bytes previews as "a.bin", a line break, then
        /// "Binary file: 12,345 bytes". The group separator follows the current culture.
        /// </summary>
        public override string PreviewText => string.Format("{0}{1}{2}: {3:N0} bytes", FileName, Environment.NewLine, FileType, ZipfileData.FileSize);
    }
}
