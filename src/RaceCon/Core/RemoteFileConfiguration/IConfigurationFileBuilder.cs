/*
 * Describes the files of a configuration upload: BuildConfiguration works on a caller-supplied
 * list of LocationInfo entries, and each entry pairs a target file with its source, size and CRC
 * under a Checksum kind. The constructors either compute the CRC from a stream or a file, take it
 * as given, or skip it with NO_CRC_CHECK. With onlyForChecksums the stream is only measured and
 * checksummed, and no temporary source file is written.
 */
using System.Collections.Generic;
using System.IO;

namespace RaceCon.Core.RemoteFileConfiguration
{
    public interface IConfigurationFileBuilder
    {
        void BuildConfiguration(List<LocationInfo> files, bool onlyForChecksums = true);

        public sealed class LocationInfo
        {
            internal Checksum Type;
            internal int Offset;
            internal long Size;

            internal uint Crc;
            internal string TargetFile;
            internal string SourceFile;
            internal bool SourceFileIsTempFile;

            internal LocationInfo() { }

            /// <summary>
            /// A crc of 0 means the CRC is computed from the stream unless the type is
            /// NO_CRC_CHECK, so a real checksum of 0 cannot be passed in; Size is set from
            /// ms.Length in every case.
            /// </summary>
            internal LocationInfo( Checksum type, string targetFile, bool onlyForChecksums, MemoryStream ms, uint crc = 0 )
            {
                Type = type;
                TargetFile = targetFile;
                Crc = crc;
                Size = ms.Length;
                if ( Type != Checksum.NO_CRC_CHECK && crc == 0 )
                {
                    Crc = Common.Crc32.getChecksumFromStream( ms );
                }
                if ( !onlyForChecksums )
                {
                    // Only when the entry is meant to be sent is the stream content written to a
                    // new temporary file, which is then marked through SourceFileIsTempFile.
                    SourceFile = Common.ApplicationPaths.GetTemporaryFile();
                    File.WriteAllBytes(SourceFile, ms.ToArray());
                    SourceFileIsTempFile = true;
                }
            }

            /// <summary>
            /// Reads the source file to compute its CRC, so the file must exist when the entry is
            /// built; Size is left at 0.
            /// </summary>
            internal LocationInfo( Checksum type, string sourceFile, string targetFile)
            {
                SourceFile = sourceFile;
                TargetFile = targetFile;
                Type = type;
                Crc = Common.Crc32.getChecksumFromFile( sourceFile );
            }

            internal LocationInfo( Checksum type, string sourceFile, string targetFile, uint crc )
            {
                SourceFile = sourceFile;
                TargetFile = targetFile;
                Type = type;
                Crc = crc;
            }

            /// <summary>
            /// Entry without a checksum: Crc stays 0 and, by default, the source is marked as a
            /// temporary file.
            /// </summary>
            internal LocationInfo( string sourceFile, string targetFile, bool sourceFileIsTempFile = true)
            {
                SourceFile = sourceFile;
                TargetFile = targetFile;
                Type = Checksum.NO_CRC_CHECK;
                SourceFileIsTempFile = sourceFileIsTempFile;
            }
        }

        /// <summary>
        /// Kind of file an entry describes; NO_CRC_CHECK is the one value the constructors treat
        /// specially.
        /// </summary>
        public enum Checksum
        {
            DAT01 = 0,
            DCP01 = 1,
            DAT03 = 2,
            DCP03 = 3,
            DAT02 = 4,
            WDSERVER_INI = 5,
            DISPLAY = 6,
            EVENTS = 7,
            CHANNELS = 8,
            APPLICATION = 9,
            XMLDAT02 = 10,
            XMLDAT01 = 11,
            XMLDAT03 = 12,
            CONFIG = 13,
            RACETRACKS = 14,
            POSTPROCESSINGPLUGIN = 15,
            PIN_CFG = 16,
            ABS_MENU = 17,
            DLP_XML_CONFIG = 18,
            STATIC_FILES_MANIFEST = 19,
            // the recording's DCP file in the PPM4 format
            Dcp4 = 20,
            NO_CRC_CHECK = 21,
        }
    }
}
