/*
 * Turns full paths into relative ones and back using Uri arithmetic, normalises a trailing
 * directory separator, tests whether a path is rooted and fetches a file's short 8.3 name. The
 * methods are independent static helpers that share no state.
 */
using System;
using System.IO;
using System.Linq;
namespace NORREFEN.Common.IO
{
    /// <summary>
    /// Path operations
    /// </summary>
    public static class PathOperations
    {
        /// <summary>Creates the relative path.</summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="relativeRoot">The relative root.</param>
        /// <returns></returns>
        public static string CreateRelativePath(string fullPath, string relativeRoot)
        {
            string relativePath;
            // Both arguments must be absolute, or the Uri constructor throws UriFormatException.
            // MakeRelativeUri measures from the root's last '/' segment, so a root without a
            // trailing separator is treated as a file: root C:\a\b with full path C:\a\b\c.txt
            // gives "b/c.txt".
            Uri fullUri = new Uri(fullPath, UriKind.Absolute);
            // Use UriKind.Absolute instead of UriKind.Relative, to avoid dependency on base folder        
            var rootUri = new Uri(relativeRoot, UriKind.Absolute);
            // Make relative path 
            relativePath = rootUri.MakeRelativeUri(fullUri).ToString();
            // Convert to local file system path    
            relativePath = Uri.UnescapeDataString(relativePath);
            // The Uri result uses '/' and percent escapes; after unescaping, '/' becomes the
            // platform separator, so "b/c.txt" becomes "b\c.txt" on Windows.
            string relativePathOSpecific = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return relativePathOSpecific;
        }
        /// <summary>Creates the absolute path.</summary>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="relativeRoot">The relative root. /Folder/File.ext</param>
        /// <returns></returns>

        public static string CreateAbsolutePath(string relativePath, string relativeRoot)
        {
            // The root is treated as a file path and only its directory is used: root C:\a\f.ext
            // with "..\x.txt" combines to C:\a\..\x.txt, and GetFullPath collapses it to C:\x.txt.
            // A rooted relativePath makes Path.Combine return it unchanged.
            relativeRoot = Path.GetDirectoryName(relativeRoot);
            var combinedPath = Path.Combine(relativeRoot, relativePath);
            return Path.GetFullPath(new Uri(combinedPath).LocalPath);
        }
        public static string AddTraiilingDirectorySeparator(string path)
        {
            string sep2 = Path.DirectorySeparatorChar.ToString();
            string sep1 = Path.AltDirectorySeparatorChar.ToString();
            // Trailing whitespace is removed first, so the check sees the real last character.
            path = path.TrimEnd();

            if (path.EndsWith(sep2) || path.EndsWith(sep1))
            {
                return path;
            }
            else if (path.Contains(sep1))
            {
                // A path that already uses the alternate separator keeps that style, so "C:/a"
                // becomes "C:/a/"; any other path gets the primary separator.
                return path + sep1;
            }
            else
            {
                return path + sep2;
            }
        }

        public static bool IsPathAbsolute(string path)
        {
            return System.IO.Path.IsPathRooted(path);
        }

        public static string GetEightPointThreeFileName(string fullPath)
        {
            // A missing file throws, while null is kept for a failed native call.
            if (System.IO.File.Exists(fullPath) == false)
                throw new FileNotFoundException();
            System.Text.StringBuilder shortFilename = new System.Text.StringBuilder(260);
            // The buffer holds 260 characters; a zero result counts as failure, and only the
            // file-name part of the short path is returned.
            int result = InteropOperations.GetShortPathName(fullPath, shortFilename, shortFilename.Capacity);
            bool isSuccess = result != 0;
            if (isSuccess)
            {
                string fileName = Path.GetFileName(shortFilename.ToString());
                return fileName;
            }
            else
            {
                return null;
            }
        }
    }
}
