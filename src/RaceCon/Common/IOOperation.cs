using System;
using System.IO;
using System.Threading;

namespace RaceCon.Common
{
    /// <summary>
    /// File and directory operations that try again when the file system refuses for a moment
    /// (a virus scanner or indexer holding the file), and report instead of throwing.
    /// </summary>
    public static class IOOperation
    {
        /// <summary>
        /// Milliseconds between two tries.
        /// </summary>
        private const int RetryDelay = 100;

        public static string GetDirectoryName(this string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Creates the directory if needed and proves that a file can be written into it; throws
        /// otherwise.
        /// </summary>
        public static void EnsureDiretoryWriteable(string path)
        {
            Directory.CreateDirectory(path);
            string probe = Path.Combine(path, Path.GetRandomFileName());
            File.WriteAllBytes(probe, new byte[0]);
            File.Delete(probe);
        }

        public static IOOperationResult SaveFileDelete(this string path, int retries = 1)
        {
            return Try(retries, () =>
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            });
        }

        public static IOOperationResult SaveFileCopy(string source, string destination, bool overwrite = false, int retries = 1)
        {
            return Try(retries, () => File.Copy(source, destination, overwrite));
        }

        /// <summary>
        /// Moves a file, replacing the destination.
        /// </summary>
        public static IOOperationResult SaveFileMove(string source, string destination, int retries = 1)
        {
            return Try(retries, () =>
            {
                // a missing source fails the move and leaves the destination (the import's
                // rename of an old export's device.exp finds projectfile.xml already there)
                if (File.Exists(destination) && File.Exists(source))
                {
                    File.Delete(destination);
                }
                File.Move(source, destination);
            });
        }

        public static IOOperationResult SaveDirectoryDelete(this string path, int retries = 1)
        {
            return Try(retries, () =>
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            });
        }

        public static IOOperationResult SaveDirectoryMove(string source, string destination, int retries = 1)
        {
            return Try(retries, () => Directory.Move(source, destination));
        }

        /// <summary>
        /// Copies a directory's files (and, if recursive, its subdirectories) into another,
        /// replacing files of the same name.
        /// </summary>
        public static IOOperationResult SaveDirectoryCopy(string source, string destination, bool recursive = true, int retries = 1)
        {
            return Try(retries, () => CopyDirectory(new DirectoryInfo(source), destination, recursive));
        }

        private static void CopyDirectory(DirectoryInfo source, string destination, bool recursive)
        {
            Directory.CreateDirectory(destination);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(destination, file.Name), true);
            }
            if (recursive)
            {
                foreach (DirectoryInfo directory in source.GetDirectories())
                {
                    CopyDirectory(directory, Path.Combine(destination, directory.Name), true);
                }
            }
        }

        private static IOOperationResult Try(int retries, Action operation)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    operation();
                    return IOOperationResult.Success;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    if (attempt >= retries)
                    {
                        return new IOOperationResult(false, ex.Message);
                    }
                    Thread.Sleep(RetryDelay);
                }
                catch (Exception ex)
                {
                    return new IOOperationResult(false, ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// The outcome of an IOOperation: success, or the reason it failed.
    /// </summary>
    public sealed class IOOperationResult
    {
        public static readonly IOOperationResult Success = new IOOperationResult(true, string.Empty);

        public IOOperationResult(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public bool IsSuccess { get; }

        public string Message { get; }
    }
}
