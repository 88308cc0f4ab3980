/*
 * Extends SingleFault with a 32-bit timestamp and an occurrence count, read from a 12-byte record.
 * The createFromBuffer here hides the base method with new, so the static type used at the call
 * site decides which record layout is read.
 */
using System;
using RaceCon.DeviceLayer;

namespace RaceCon.Model
{
    [CoverageExcludeAttribute]
    public sealed class SingleFaultV17 : SingleFault
    {
        #region Init

        /// <summary>
        /// 2 + 2 + 4 + 2 + 1 + 1 bytes, hiding the base value of 7.
        /// </summary>
        public new const int FAULTSIZE = 12;

        #region private member

        uint mDateTime; // Date and time related to a fault.
        byte mOccurrences; // For how many running cycles the fault is already set.

        #endregion

        #endregion
        #region public static

        /// <summary>
        /// The field order differs from the base layout: the 4-byte timestamp sits between kind and
        /// duration, and occurrences comes before active.
        /// </summary>
        public new static SingleFaultV17 createFromBuffer(byte[] buffer, IDevice device, ref int offset)
        {
            SingleFaultV17 faultV17 = new SingleFaultV17();
            faultV17.LocationID = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.KindID = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.DateTime = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            faultV17.Duration = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.Occurrences = buffer[offset++];
            faultV17.Active = buffer[offset++];
            faultV17.Device = device;
            return faultV17;
        }

        #endregion

        #region public


        public uint DateTime
        {
            get
            {
                return mDateTime;
            }
            set
            {
                mDateTime = value;
            }
        }


        public byte Occurrences
        {
            get
            {
                return mOccurrences;
            }
            set
            {
                mOccurrences = value;
            }
        }
        /// <summary>
        /// Method to get the date and time of the fault.
        /// </summary>
        /// <returns></returns>
        public System.DateTime getDateTime()
        {
            // The stored value is a count of seconds added to
            // MeasuringDeviceController.mDateTimeBase, so 3600 gives one hour after that base.
            return MeasuringDeviceController.mDateTimeBase.Add(TimeSpan.FromSeconds(this.mDateTime));
        }

        #endregion

    }
}
