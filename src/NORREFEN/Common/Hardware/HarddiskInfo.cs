using System;
using System.IO;

namespace NORREFEN.Common.Hardware
{
    /// <summary>
    /// Contains information about a hard disk.
    /// </summary>
    public sealed class HarddiskInfo : IDisposable
    {
        private DriveInfo _driveInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="HarddiskInfo" /> class.
        /// </summary>
        /// <param name="driveInfo">The drive information.</param>
        /// <exception cref="System.ArgumentNullException">driveInfo</exception>
        public HarddiskInfo(DriveInfo driveInfo)
        {
            _driveInfo = driveInfo ?? throw new ArgumentNullException(nameof(driveInfo));
        }

        /// <summary>
        /// Gets the free space.
        /// </summary>
        /// <value>
        /// The free space.
        /// </value>
        public long FreeSpace
        {
            // TotalFreeSpace counts all free space on the drive, ignoring per-user quotas. Each
            // access queries the drive again.
            get { return _driveInfo.TotalFreeSpace; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _driveInfo.Name; }
        }

        /// <summary>
        /// Gets the total size.
        /// </summary>
        /// <value>
        /// The total size.
        /// </value>
        public long TotalSize
        {
            get { return _driveInfo.TotalSize; }
        }

        /// <summary>
        /// Gets the usage.
        /// </summary>
        /// <value>
        /// The usage.
        /// </value>
        public float Usage
        {
            // This is a percentage. For example, a total of 500 with 125 free gives 100 - 25 = 75.
            // Float division with a TotalSize of 0 yields NaN or infinity instead of an exception.
            get { return 100f - 100f * FreeSpace / TotalSize; }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> (the harddisk <see cref="Name" />) that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> (the harddisk <see cref="Name" />) that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            // After Dispose, every property throws NullReferenceException.
            _driveInfo = null;

            GC.SuppressFinalize(this);
        }
    }
}
