/*
 * Collects CRC32 checksums of configuration files into a fixed array with one slot per checksum
 * type, and marks the device changed when any slot differs from before. When asked, it also
 * serializes the array as XML into a temporary file and appends that file to the caller's list
 * under the name crc.xml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;

using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.Core.RemoteFileConfiguration
{
    internal sealed class ChecksumFileBuilder : IConfigurationFileBuilder
    {
        private Device mDevice;
        internal const string CRCFileName = "crc.xml";
        /// <summary>
        /// Indexed by the Checksum value of each file, with at least 21 entries guaranteed by the
        /// setter.
        /// </summary>
        private uint[] mConfigurationChecksums;

        public ChecksumFileBuilder(Device Device)
        {
            mDevice = Device;
            mConfigurationChecksums = new uint[21];
        }

        public uint[] ConfigurationChecksums
        {
            get
            {
                return mConfigurationChecksums;
            }
            set
            {
                // Null becomes 21 zeros. A shorter array is padded with zeros, so 5 values fill
                // slots 0 to 4 and leave the rest at 0. An array of 21 or more entries is stored
                // as given, without copying.
                if (value == null)
                {
                    mConfigurationChecksums = new uint[21];
                }
                else if (value.Length < 21)
                {
                    mConfigurationChecksums = new uint[21];
                    Array.Copy(value, mConfigurationChecksums, value.Length);
                }
                else
                {
                    mConfigurationChecksums = value;
                }
            }
        }

        public void BuildConfiguration(List<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
        {
            // Takes a snapshot first, then clears the array so that types missing from this file
            // list end up as 0 rather than keeping stale values.
            var oldChecksums = (uint[])ConfigurationChecksums.Clone();
            ConfigurationChecksums = new uint[ConfigurationChecksums.Length];

            foreach (var file in files)
            {
                if (file.Type != IConfigurationFileBuilder.Checksum.NO_CRC_CHECK)
                {
                    // A positive precomputed Crc is used directly; a zero one makes the file be
                    // read. When two files share a type, the later one wins.
                    ConfigurationChecksums[(int)file.Type] = file.Crc > 0
                        ? file.Crc
                        : Crc32.getChecksumFromFile(file.SourceFile, false);
                }
            }

            // Change notification fires only when at least one slot actually differs from the
            // snapshot.
            if (ConfigurationChecksums.SequenceEqual(oldChecksums) == false)
            {
                mDevice.changedBoxElementValue(new[] { mDevice });
            }

            if (!onlyForChecksums)
            {
                // create crc file only from for flashing copy operations so that
                // the files that should be copied are set during the flash task.
                // To make flashing faster, do not create this file via "send selected/send as" operations
                // because because the crcs are only required by flashing
                try
                {
                    // Adds to the same list the caller passed in, so the caller, and any later
                    // builder sharing the list, sees the crc.xml entry.
                    string tmpFile = ApplicationPaths.GetTemporaryFile();
                    using (FileStream stream = new FileStream(tmpFile, FileMode.Create, FileAccess.Write))
                    {
                        XmlSerializer xml = SafeXmlSerializerFactory.create(typeof(uint[]));
                        xml.Serialize(stream, ConfigurationChecksums);
                    }
                    files.Add(new IConfigurationFileBuilder.LocationInfo(tmpFile, CRCFileName, true));
                }
                catch (Exception ex)
                {
                    var msg = String.Format(App.Properties.Resources.strFailedWritingCRCMsg, ex.Message);
                    RcLogger.Fatal(typeof(ChecksumFileBuilder), $"{mDevice} text", ex);

                    MessageModel.AddLogMessage(LogLevel.Error, msg, mDevice, false);
                }
            }
        }
    }
}
