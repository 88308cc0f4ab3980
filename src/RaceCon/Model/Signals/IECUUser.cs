/*
 * Settable ECU variable data: name, description, unit group and unit, format, address, data type,
 * min and max, and factor and offset.
 */
using RaceCon.A2L;
using System;

namespace RaceCon.Model.Signals
{
    public interface IECUUser
    {
        string Name { get; set; }

        string Description { get; set; }

        string UnitGroup { get; set; }

        string Unit { get; set; }

        string Format { get; set; }

        UInt32 Address { get; set; }

        DataTypes DataType { get; set; }

        double Min { get; set; }

        double Max { get; set; }

        double Factor { get; set; }

        double Offset { get; set; }
    }
}
