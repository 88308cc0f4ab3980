/*
 * Identifies a stored file by name and style index, ordered, compared and hashed on both, and
 * writes raw bytes to disk. GetUniqueFileName picks a random name outside a given list,
 * GetStyleDirectoryName names the style folder, and SaveDataToFile creates the folder, removes any
 * existing file, then writes, logging each failure through RcLogger and returning instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RaceCon.Common;

namespace DraroTorRaceCon.DDUXEditor.Model.Types
{
    public class FileType : IEquatable<FileType>, IComparable, IComparable<FileType>
    {
        /// <summary>
        /// Shared instance with a null Filename and StyleIndex 0.
        /// </summary>
        public static readonly FileType Empty = new FileType();

        /// <summary>
        /// Retries random names until one is absent from prohibitedNames, matched by case-sensitive
        /// List.Contains; the extension is appended as given, so it needs its leading dot, e.g.
        /// ".png" turns a random stem such as "abcdefgh" into "abcdefgh.png".
        /// </summary>
        public static string GetUniqueFileName(List<string> prohibitedNames, string extension)
        {
            string filename;
            do
            {
                filename = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + extension;
            }
            while (prohibitedNames.Contains(filename));

            return filename;
        }


        public FileType(string filename, uint styleIndex)
        {
            Filename = filename;
            StyleIndex = styleIndex;
        }

        private FileType() { }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (!(obj is FileType))
            {
                throw new ArgumentException("Object must be of type FileType");
            }

            return CompareTo((FileType)obj);
        }

        /// <inheritdoc />
        public int CompareTo(FileType other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            // Ordering ignores case but Equals is case-sensitive, so "A.png" and "a.png" with the
            // same style compare as 0 yet are unequal.
            var result = string.Compare(Filename, other.Filename, StringComparison.InvariantCultureIgnoreCase);
            if (result != 0)
            {
                return result;
            }

            return StyleIndex.CompareTo(other.StyleIndex);
        }

        /// <inheritdoc />
        public bool Equals(FileType other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Filename, other.Filename) && StyleIndex.Equals(other.StyleIndex);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return ReferenceEquals(this, obj) || (obj.GetType() == GetType()) && Equals((FileType) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starting from 0 makes the first step just the Filename hash; the uint StyleIndex
                // is then mixed in by an unchecked cast to int.
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (Filename != null ? Filename.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) StyleIndex;
                return hashCode;
            }
        }

        public string Filename { get; }
        public uint StyleIndex { get; }

        public string GetStyleDirectoryName()
        {
            // StyleIndex 3 gives "style3".
            return $"style{StyleIndex}";
        }


        /// <summary>
        /// Writes to basePath combined with the filename argument, not the Filename property.
        /// </summary>
        public void SaveDataToFile(string basePath, byte[] data, string filename)
        {
            if (!Directory.Exists(basePath))
            {
                try
                {
                    Directory.CreateDirectory(basePath);
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, $"Error while creating the necessary sub directory for files \"{basePath}\": {ex.Message}");
                    return;
                }
            }

            var savePath = Path.Combine(basePath, filename);
            if (File.Exists(savePath))
            {
                // If the old file cannot be removed, the error is logged and nothing is written.
                var result = IOOperation.SaveFileDelete(savePath, 3);
                if (!result.IsSuccess)
                {
                    RcLogger.Error(this, $"Unable to delete the file \"{savePath}\": {result.Message}");
                    return;
                }
            }

            try
            {
                using (var fs = new FileStream(savePath, FileMode.Create, FileAccess.Write))
                {
                    // Any exception here, including one from a null data array, is logged and
                    // swallowed, so callers cannot tell that the save failed.
                    fs.Write(data, 0, data.Length);

                    // Flush the Saves to the File
                    fs.Flush();
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, $"An error occurred while saving the file {savePath}.", ex);
            }
        }
    }
}
