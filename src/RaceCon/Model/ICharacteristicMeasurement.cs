using System;
using System.Windows.Forms;
using RaceCon.A2L;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface for all Calibration-Classes
    /// </summary>
    public interface ICharacteristicMeasurement : IMeasurement
    {
        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <returns>Size</returns>
        Int32 getSize();

        /// <summary>
        /// Checks and sets the adaptive data.
        /// </summary>
        void setAdaptiveData(byte[] buffer);

        /// <summary>
        /// Gets the maximum refreshrate in milliseconds
        /// </summary>
        Int64 getMaxRefreshRate();
    }

}
