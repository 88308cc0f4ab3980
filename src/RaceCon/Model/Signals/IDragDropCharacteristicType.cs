using System;
using System.Collections.Generic;
using RaceCon.A2L;
using System.Drawing;

namespace RaceCon.Model.Signals
{
    ///<summary>
    ///Interface for all classes which can be accessed from Characteristic.
    ///</summary>
    public interface IDragDropCharacteristicType : IDragDropChannelType, IExtendedA2lName
    {
        /// <summary>
        /// gets the current value
        /// </summary>
        Characteristic.CharacteristicValue CurrentValue
        {
            // Current value, to be compared with RefValue when resetting.
            get;
        }

        /// <summary>
        /// gets the reference value
        /// </summary>
        Characteristic.CharacteristicValue RefValue
        {
            get;
        }

        ///<summary>
        /// Returns the type of the characteristic
        ///</summary>
        ///<returns>CLB_DIRECT, CLB_TEXT, CLB_CURV, CLB_MAP, CLB_MERGE, CLB_BLOB, CLB_NAMED, CLB_NBYTES, empty if unknown</returns>
        A2LCharacteristicType Type
        {
            // CLB_* kind of the characteristic.
            get;
        }

        ///<summary>
        /// Returns the number of the characteristic (ignoring direct access types)
        ///</summary>
        ///<returns>sequence number of characteristic, -1 if unknown</returns>
        UInt16 Number
        {
            // Sequence number of the characteristic.
            get;
        }

        /// <summary>
        /// base for indexes: 0 based for loggers, 1 for characteristic element in Ecu
        /// </summary>
        System.Int32 IndexBase
        {
            // 0 for loggers and 1 for ECU characteristics, so an index must be shifted by this
            // when mapping between them.
            get;
        }

        /// <summary>
        /// write value - all data types
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool writePhysicalValue(double value);

        /// <summary>
        /// Writes given value to this Characteristic. Value format and underlying value type is handled automatically.
        /// </summary>
        /// <param name="value">Value to write.</param>
        /// <param name="format">Format of value to write.</param>
        /// <returns>True, if value was set successfully, otherwise false.</returns>
        bool writeValue(Double value, ValueObjectFormat format);

        /// <summary>
        /// Writes given value to this Characteristic. Value format and underlying value type is handled automatically.
        /// </summary>
        /// <param name="value">Value to write.</param>
        /// <returns>True, if value was set successfully, otherwise false.</returns>
        bool writeValue(String value);


        /// <summary>
        /// modify a calibration value relative to its physical value
        /// </summary>
        /// <param name="increase">if <c>true</c> the value is increased, else decreased</param>
        bool IncDecRawValueAndWrite(bool increase);

        /// <summary>
        /// modify calibration values relative to its physical value - use it for curves/maps
        ///</summary>
        /// <param name="increase">if <c>true</c> the value is increased, else decreased</param>
        /// <param name="column">the column of the value to modify, for gaging, set to <code>-1</code></param>
        /// <param name="row">e row of the Value to modify, for gaging AND curve, set to <code>-1</code></param>
        bool IncDecRawValueAndWrite(bool increase, int column, int row);

        /// <summary>
        /// Writes value(s) in ECU
        /// </summary>
        /// <param name="points">Indeces of values to be written, all if <c>null</c></param>
        /// <returns>true if successfull</returns>
        bool write2ECU(IList<Point> points = null);

        /// <summary>
        /// gets the corresponding axis channel to a specific axis
        /// </summary>
        /// <param name="index">the index of the axis (0=x, 1=y)</param>
        /// <returns></returns>
        Channel getAxisChannel(int index);

        /// <summary>
        /// Determines if characteristic is readonly
        /// </summary>
        /// <returns>Returns true if readonly</returns>
        Boolean isReadOnly();

        /// <summary>
        /// Returns the hardlimits for this sensor or characteristic
        /// </summary>
        /// <param name="physical">true if physical values expected for calibration work</param>
        /// <param name="req">the determine the required hard limit type</param>
        /// <param name="lower">gets the lower hard limit</param>
        /// <param name="upper">gets the upper hard limit</param>
        void getHardLimits(Boolean physical, ValueRequestType req, ref double lower, ref double upper);

        /// <summary>
        /// Returns the increment for this characteristic
        /// </summary>
        /// <returns>the increment</returns>
        double getIncrements();

        /// <summary>
        /// Returns the increment for this dimension for this characteristic
        /// </summary>
        /// <param name="index">the dimension</param>
        /// <returns>the increment</returns>
        double getIncrements(int index);

        /// <summary>
        /// returns the mode of this Characteristic
        /// </summary>
        /// <returns>the mode</returns>
        MeasurementStartMode getMode();

        /// <summary>
        /// Determines, if data for this Characteristic is valid
        /// </summary>
        /// <returns>Returns true if data valid, false otherwise</returns>
        Boolean isDataValid();

        /// <summary>
        ///     Resets the points to reference value. Does nothing if reference value is not available.
        /// </summary>
        /// <param name="points">Indices of values to be resetted, all if <c>null</c></param>
        void resetToReferenceValue(IList<Point> points, A2LRequestType comAxis = A2LRequestType.FncValues);

        /// <summary>
        /// gets the corresponding A2LAxisDescription
        /// </summary>
        A2LAxisDescription getAxisDescription(int index);

        /// <summary>
        /// gets the CompuMethod 
        /// </summary>
        /// <returns></returns>
        A2LCompuMethod getA2LCompuMethod();
                

        /// <summary>
        /// gets the RecordLayout
        /// </summary>
        /// <returns></returns>
        A2LRecordLayout getA2LRecordLayout();

        /// <summary>
        /// Checks if a value is valid.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="req"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        Characteristic.ValueValidState checkValue(ref double value, ValueRequestType req, ValueObjectFormat format);

        /// <summary>
        /// gets the COM_Axis referenced by the given index
        /// </summary>
        /// <param name="index">index</param>
        /// <returns></returns>
        A2LAxisPts getCOMAxis(int index);

        /// <summary>
        /// Returns the characteristics that share the named COM axis.
        /// </summary>
        IDragDropCharacteristicType[] getReferencedCharsFromCOMAxis(String comAxisName);  
    }

}
