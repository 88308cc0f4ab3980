using System;
using System.Linq;
using RaceCon.A2L;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// The points of an A2L axis (AXIS_PTS) on one page of an ECU's memory image. Values are
    /// converted through the axis's conversion and written at its address in the data type and
    /// byte order its record layout gives; a number of points placed before them is written too.
    /// </summary>
    public sealed class AxisValue
    {
        private readonly Ecu mEcu;
        private readonly A2LAxisPts mAxisPts;
        private readonly DevicePage mPage;

        public AxisValue(Ecu ecu, A2LAxisPts axisPts, DevicePage page)
        {
            mEcu = ecu;
            mAxisPts = axisPts;
            mPage = page;
        }

        /// <summary>
        /// Writes the points; false when there are more than the axis holds or the memory image
        /// has no page at its address.
        /// </summary>
        public bool setValues(double[] values, ValueObjectFormat format)
        {
            if (values == null || (mAxisPts.MaxAxisPts > 0 && values.Length > mAxisPts.MaxAxisPts) || mEcu.DeviceMemory == null)
            {
                return false;
            }
            A2LCompuMethod method = mAxisPts.RefCompuMethod ?? A2LCompuMethod.Default;
            DataTypes type = mAxisPts.RefRecordLayout?.AxisPtsX.DataType ?? DataTypes.FLOAT64;
            bool isFloat = type == DataTypes.FLOAT32 || type == DataTypes.FLOAT64;
            var data = values.SelectMany(v => toBytes(format == ValueObjectFormat.Physical ? method.ToRaw(v, isFloat) : v, type));

            A2LAblDataType count = mAxisPts.RefRecordLayout?.NoAxisPts[0] ?? default(A2LAblDataType);
            if (count.Position > 0 && count.Position < mAxisPts.RefRecordLayout.AxisPtsX.Position)
            {
                data = toBytes(values.Length, count.DataType).Concat(data);
            }
            return mEcu.DeviceMemory.setData(mPage, mAxisPts.Address, data.ToArray());
        }

        private byte[] toBytes(double value, DataTypes type)
        {
            byte[] bytes;
            switch (type)
            {
                case DataTypes.FLOAT32: bytes = BitConverter.GetBytes((float)value); break;
                case DataTypes.FLOAT64: bytes = BitConverter.GetBytes(value); break;
                default: bytes = BitConverter.GetBytes((long)Math.Round(value)).Take(type.GetDataWidthInBytes()).ToArray(); break;
            }
            if (mAxisPts.ByteOrder == ByteOrders.BigEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
