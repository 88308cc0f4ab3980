/*
 * Presents a list of file location records to configuration post processing as a set of files
 * keyed by target name, with reads and writes going to each record's source path on disk. Every
 * lookup takes the first record whose TargetFile equals the requested name. A name with no match
 * is added as a new record holding the bytes in a memory stream, not as a file. Removal only
 * clears TargetFile, so the record stays in the list but drops out of lookups and name listings.
 * The list passed to the constructor is the one modified, so the caller sees every change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RaceCon.Core.RemoteFileConfiguration;

namespace RaceCon.ConfigurationPostProcessing
{
    /// <summary>
    /// Implementation of platform configuration post processor operations.
    /// </summary>
    public class PostProcessorOperations : MarshalByRefObject, IPlatformConfigurationPostProcessorOperations
    {
        //*****************************************************************************
        // published events
        //*****************************************************************************

        /// <summary>
        /// Happens when an error is reported.
        /// </summary>
        public event EventHandler<string> ErrorReported;

        /// <summary>
        /// Happens when a warning is reported.
        /// </summary>
        public event EventHandler<string> WarningReported;

        //*****************************************************************************
        // private members
        //*****************************************************************************

        private List<IConfigurationFileBuilder.LocationInfo> Files;

        /// <summary>
        /// Tries to find a matching temp file for a given file name.
        /// </summary>
        private string TryFindTempFile(string fileName)
        {
            if (fileName == null)
            {
                return null;
            }

            // If several records share a target name, only the first counts; null also comes back
            // when nothing matches.
            return Files.Where(locationInfo => locationInfo.TargetFile == fileName)
                .Select(locationInfo => locationInfo.SourceFile)
                .FirstOrDefault();
        }

        //*****************************************************************************
        // constructors
        //*****************************************************************************

        /// <summary>
        /// C'tor
        /// </summary>

        public PostProcessorOperations(List<IConfigurationFileBuilder.LocationInfo> Files)
        {
            // The list is stored without copying.
            this.Files = Files;
        }

        //*****************************************************************************
        // interface implementation
        //*****************************************************************************

        public void AddOrChangeConfigurationFile(string fileName, byte[] data)
        {
            string TempFile = TryFindTempFile(fileName);
            // An existing match is overwritten in place on disk.
            if (TempFile != null)
            {
                File.WriteAllBytes(TempFile, data);
            }
            else
            {
                this.Files.Add(new IConfigurationFileBuilder.LocationInfo(IConfigurationFileBuilder.Checksum.NO_CRC_CHECK, fileName, false, new MemoryStream(data), 0));
            }
        }

        public byte[] GetConfigurationFile(string fileName)
        {
            string TempFile = TryFindTempFile(fileName);

            // An unknown or removed name gives null rather than an exception.
            if (TempFile == null)
            {
                return null;
            }

            return File.ReadAllBytes(TempFile);
        }

        public IEnumerable<string> GetConfigurationFileNames()
        {
            // Removed records have a null target and are filtered out, and ToList returns a
            // snapshot.
            return Files.Select(locationInfo => locationInfo.TargetFile).Where(targetFile => targetFile != null).ToList();
        }

        public void RemoveConfigurationFile(string fileName)
        {
            if (fileName == null)
            {
                return;
            }

            int matchingLocationInfoIndex = Files.FindIndex(locationInfo => locationInfo.TargetFile == fileName);
            if (matchingLocationInfoIndex >= 0)
            {
                // Only the first match is cleared, so a second record with the same name becomes
                // the one later lookups find.
                Files[matchingLocationInfoIndex].TargetFile = null;
            }
        }

        public void ReportError(string message)
        {
            // With no subscribers the message is dropped.
            ErrorReported?.Invoke(this, message);
        }

        public void ReportWarning(string message)
        {
            WarningReported?.Invoke(this, message);
        }
    }
}
