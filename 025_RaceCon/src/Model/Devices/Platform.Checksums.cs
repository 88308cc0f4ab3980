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

        /// <summary>The checksums of the last build, indexed by <see cref="IConfigurationFileBuilder.Checksum"/>.</summary>
        [XmlIgnore]
        public uint[] ConfigurationChecksums => ChecksumBuilder.ConfigurationChecksums;

        /// <summary>The platform's own builder followed by its checksum builder; null when it builds no files.</summary>
        public override IConfigurationFileBuilder ConfigurationFileBuilder =>
            LegacyConfigurationFileBuilder is IConfigurationFileBuilder builder
                ? new CompositeConfigurationFileBuilder(new IConfigurationFileBuilder[] { builder, ChecksumBuilder })
                : null;
    }
}
