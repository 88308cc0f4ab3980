using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.Core.RemoteFileConfiguration;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The checksums of a platform's configuration files: its checksum builder runs after the
    /// platform's own builders, keeps one checksum per file type, and on a real build writes them
    /// into the platform's crc.xml.
    /// </summary>
    public abstract partial class Platform
    {
        private ChecksumFileBuilder mChecksumFileBuilder;

        private ChecksumFileBuilder ChecksumBuilder => mChecksumFileBuilder ?? (mChecksumFileBuilder = new ChecksumFileBuilder(this));

        private PostProcessingPluginFileBuilder mPluginFileBuilder;

        /// <summary>Runs the description's post-processing plugin (if any) on the files the platform's builders made.</summary>
        private PostProcessingPluginFileBuilder PluginFileBuilder => mPluginFileBuilder ?? (mPluginFileBuilder = new PostProcessingPluginFileBuilder(this));

        /// <summary>The checksums of the last build, indexed by <see cref="IConfigurationFileBuilder.Checksum"/>.</summary>
        [XmlIgnore]
        public uint[] ConfigurationChecksums => ChecksumBuilder.ConfigurationChecksums;

        /// <summary>The platform's own builder, its post-processing plugin, then its checksum builder; null when it builds no files.</summary>
        public override IConfigurationFileBuilder ConfigurationFileBuilder =>
            LegacyConfigurationFileBuilder is IConfigurationFileBuilder builder
                ? new CompositeConfigurationFileBuilder(new IConfigurationFileBuilder[] { builder, PluginFileBuilder, ChecksumBuilder })
                : null;

        /// <summary>
        /// The files of the program archive's static folder (CopyToDevice), each with its path on
        /// the device: its path below that folder.
        /// </summary>
        public IEnumerable<(string fsPath, string DevicePath)> EnumerateStaticFiles()
        {
            string folder = StaticFilesFolder;
            if (folder == null || !Directory.Exists(folder))
                return Enumerable.Empty<(string, string)>();
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => (f, f.Substring(folder.Length + 1).Replace('\\', '/')));
        }

        /// <summary>The manifest of the static files (device path and checksum of each), beside their folder.</summary>
        [XmlIgnore]
        public string ChecksumFileFullPath => StaticFilesFolder == null ? null : Path.Combine(Path.GetDirectoryName(StaticFilesFolder), "RcCopyFM.txt");

        private string StaticFilesFolder =>
            string.IsNullOrEmpty(PathToStaticFiles) ? null : Path.GetFullPath(PathToStaticFiles).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }
}
