using System;
using System.IO;
using System.Linq;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Suggestions for the KWP flash input: the files that belong with a chosen one are looked for
    /// in its folder, first under the same base name, else as the only file of that kind there.
    /// </summary>
    internal static class FlashUtil
    {
        private static readonly string[] DataExtensions = { ".hex", ".s19", ".bin" };

        public static string FindFWDataFile(string cnfFile) => FindBeside(cnfFile, DataExtensions);

        public static string FindSeedKeyDLL(string fwFile) => FindBeside(fwFile, ".seed", ".dll");

        public static string FindA2l(string fwFile) => FindBeside(fwFile, ".a2l");

        public static string FindDataFile(string file) => FindBeside(file, DataExtensions);

        /// <summary>Null when the folder holds no such file or several without a matching name.</summary>
        private static string FindBeside(string file, params string[] extensions)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            if (folder == null || !Directory.Exists(folder))
                return null;
            string[] candidates = Directory.GetFiles(folder)
                .Where(f => extensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
                .Where(f => !string.Equals(Path.GetFullPath(f), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase))
                .ToArray();
            string baseName = Path.GetFileNameWithoutExtension(file);
            return candidates.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase))
                ?? (candidates.Length == 1 ? candidates[0] : null);
        }
    }
}
