/*
 * Holds one fault read from a byte buffer. createFromBuffer reads location, kind and duration as
 * 16-bit values and then one active byte, 7 bytes in all, and advances the caller's offset so
 * consecutive faults can be read in a loop. The text form is delegated to the attached device.
 * getKey packs kind and location into one 32-bit key, and IsValid requires a nonzero location.
 */
using System;
using RaceCon.DeviceLayer;
namespace RaceCon.Model
{
    /// <summary>
    /// Class to store one fault.
    /// </summary>
    [CoverageExcludeAttribute]
    public class SingleFault
    {
        #region Init

        /// <summary>
        /// 2 + 2 + 2 + 1 bytes, matching what createFromBuffer consumes.
        /// </summary>
        public const int FAULTSIZE = 7;

        #region private member

        ushort mLocationID; // Stacked location numbers.
        ushort mKindID; // Location independent kind number.
        ushort mDuration; // Duration of the fault.
        byte mActive;
        IDevice mDevice;

        #endregion

        #endregion

        #region public static
        /// <summary>
        /// BitConverter reads in the machine's byte order. If fewer than 7 bytes remain from
        /// offset, a read throws after offset has already been partly advanced.
        /// </summary>
        public static SingleFault createFromBuffer(byte[] buffer, IDevice device, ref int offset)
        {
            SingleFault faultV17 = new SingleFault();
            faultV17.LocationID = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.KindID = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.Duration = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            faultV17.Active = buffer[offset++];
            faultV17.Device = device;
            return faultV17;
        }
        #endregion

        #region public

        #region Overrride

        /// <summary>
        /// Get the string of the current fault.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Without a device there is nothing to format the fault, so an empty string is
            // returned.
            if (mDevice == null) return string.Empty;
            else
            {
                return mDevice.getSingleFaultString(this);
            }
        }
        #endregion

        #region properties

        public ushort LocationID
        {
            get
            {
                return mLocationID;
            }
            set
            {
                mLocationID = value;
            }
        }
        public ushort KindID
        {
            get
            {
                return mKindID;
            }
            set
            {
                mKindID = value;
            }
        }
        public ushort Duration
        {
            get
            {
                return mDuration;
            }
            set
            {
                mDuration = value;
            }
        }

        public byte Active
        {
            get
            {
                return mActive;
            }
            set
            {
                mActive = value;
            }
        }

        public IDevice Device
        {
            get
            {
                return mDevice;
            }
            set
            {
                mDevice = value;
            }
        }

        public bool IsValid
        {
            get
            {
                // A location of 0 marks the fault as invalid.
                return mLocationID > 0 ? true : false;
            }
        }
        #endregion

        #region methodes

        /// <summary>
        /// Create from Location and Kind a unique key of type uint32.
        /// </summary>
        /// <returns></returns>
        public uint getKey()
        {
            // Kind fills the upper 16 bits and location the lower 16, so KindID 0x0003 with
            // LocationID 0x0010 gives 0x00030010.
            return ((uint)(KindID) << 16) | LocationID;
        }
        #endregion

        #endregion
    }
}
