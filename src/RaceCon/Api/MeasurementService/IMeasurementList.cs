/*
 * One timestamped batch of measured values, identified by device id and measurement list id.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Api.MeasurementService
{
    public interface IMeasurementList
    {
        uint DeviceId { get; }
        ushort MeasurementListId { get; }

        DateTime Timestamp { get; }

        IEnumerable<double> Measurements { get; }
    }
}
