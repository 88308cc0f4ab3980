using RaceCon.A2L;
using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface for all Measurement-Classes
    /// </summary>
    public interface IChannelMeasurement : IMeasurement
    {
        /// <summary>
        /// represents the desired measurement rate of the mesurement element.
        /// </summary>
        int DesiredMeasurementRate
        {
            // Rate that was requested; ActualMeasurementRate may differ from it.
            get;
        }

        /// <summary>
        /// represents the actual measurement rate of the mesurement element.
        /// </summary>
        int ActualMeasurementRate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the A2L datatype.
        /// </summary>
        DataTypes DataType
        {
            get;
        }

        /// <summary>
        /// Gets the format of the element.
        /// </summary>
        String Format
        {
            get;
        }

        /// <summary>
        /// Attribute used to hold latest valid raw value 
        /// </summary>
        double LastValidRawValue
        {
            // Last raw value that passed validation.
            set;
            get;
        }

        /// <summary>
        /// Writes a received byte value into a channel and returns the corresponding physical value.
        /// </summary>
        /// <param name="rawValue">Received raw value.</param>
        /// <param name="timeStamp">Timestamp of received raw value.</param>
        /// <param name="deviceByteOrder">ByteOrder of raw value</param>
        /// <param name="isMasterTimestamp">True if the new value is a master time stamp value.</param>
        /// <returns>Physical Value. If CompuMethod is invalid it returns 0.</returns>
        double setValue(Byte rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp = false);

        /// <summary>
        /// Writes a received 16-bit value into a channel and returns the corresponding physical value.
        /// </summary>
        /// <param name="rawValue">Received value.</param>
        /// <param name="timeStamp">Timestamp of received raw value.</param>
        /// <param name="deviceByteOrder">ByteOrder of raw value</param>
        /// <param name="isMasterTimestamp">True if the new value is a master time stamp value.</param>
        /// <returns>Physical Value. If CompuMethod is invalid it returns 0.</returns>
        Double setValue(UInt16 rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp = false);

        /// <summary>
        /// Writes a received 32-bit value into a channel and returns the corresponding physical value.
        /// </summary>
        /// <param name="rawValue">Received value.</param>
        /// <param name="timeStamp">Timestamp of received raw value.</param>
        /// <param name="deviceByteOrder">ByteOrder of raw value</param>
        /// <param name="isMasterTimestamp">True if the new value is a master time stamp value.</param>
        /// <returns>Physical Value. If CompuMethod is invalid it returns 0.</returns>
        double setValue(UInt32 rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp = false);

        /// <summary>
        /// Returns a short array of history value objects representing the 
        /// historical raw values and time stamps of the given channel.
        /// </summary>
        /// <param name="asPhysical">True to return physical values, false to get raw values.</param>
        /// <returns>a sequential ushort array of of received measurements within the last second.</returns>
        HistoryValue[] GetHistoryValues(Boolean asPhysical);

        /// <summary>
        /// Returns a short array of history value objects representing the 
        /// historical raw values and time stamps of the given channel.
        /// </summary>
        /// <param name="asPhysical">True to return physical values, false to get raw values.</param>
        /// <param name="fromKey">defines the time stamp to start recording data, 
        /// if set to <code>DateTime.MinValue</code> dumping behaviour will be reseted</param>
        /// <returns>a sequential ushort array of of received measurements within the last second.</returns>
        HistoryValue[] GetHistoryValues(Boolean asPhysical, DateTime fromKey);

        /// <summary>
        /// Returns the oldest history value of the given measurement channel.
        /// </summary>
        /// <returns>a histor value object representing the oldest value of the given channel.</returns>
        DateTime GetOldestHistoricValue();

        /// <summary>
        /// Returns the addressExteion of the given measurementChannel
        /// </summary>
        /// <returns>the addressExtension as byte</returns>
        Byte GetAddressExtension();

        /// <summary>
        /// Returns the total Size of the given measurementChannel in byte as DAQ-Entry-Widths
        /// </summary>
        /// <returns>a positive non-zero integer value</returns>
        UInt32 getDAQEntryWidthInByte();

        /// <summary>
        /// Returns the measurement element's rate
        /// </summary>
        /// <returns>the element's rate as double</returns>
        double getRate();

        /// <summary>
        /// Returns the measurement element's scale factor
        /// </summary>
        /// <returns>the element's scaling factor</returns>
        double getBias();

        /// <summary>
        /// Gets a physical value of given rawValue.
        /// If Compumethod is defined as Algebraic, formula will be evaluated.
        /// If Compumethod is defined as table, rawValue will be refer to code value.
        /// </summary>
        /// <param name="rawValue"></param>
        /// <returns>Physical value of given rawValue</returns>
        double toPhysical(Double rawValue);
    }

}
