using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Interface for device with data logging abilities 
    /// </summary>
    public interface IDataLogger
    {
        /// <summary>
        /// gets an enum for keeping track the recording format
        /// </summary>
        RecordingFormats RecordingFormat { get; }
        /// <summary>
        /// Limits for splitting recordings into several files, one by size and one by time.
        /// </summary>
        int FileFragmentationSize { get; set; }
        int FileFragmentationTime { get; set; }
        LoggingTarget Logging2TargetPartition { get; set; }
        /// <summary>
        /// Maximum file count on the first and second measurement partition.
        /// </summary>
        uint MaxFileCntPart1 { get; set; }
        uint MaxFileCntPart2 { get; set; }
        OutingCounterModes OutingCounterMode { get; set; }
        string StatusBlockIniFile { get; set; }

        /// <summary>
        /// Returns the recording container that matches the given dat file type.
        /// </summary>
        LoggingContainer getRecordingByDatFile(RecType datFile);

        /// <summary>
        /// Gets the maximum possible count of files on a device's measurement partition.
        /// </summary>
        /// <param name="measPartitionIndex">Zero-based index of the partition (always 0 for single file system devices).</param>
        /// <returns></returns>
        uint GetMaxFilesOnMeasPartition(uint measPartitionIndex);

        /// <summary>
        /// Gets the maximum possible count of files for all devices measurement partitions.
        /// </summary>
        /// <param name="measPartitionIndex">Zero-based index of the partition (always 0 for single file system devices).</param>
        /// <returns></returns>
        uint[] GetMeasPartitionMaxFileCounts(uint measPartitionIndex);
    }
}
