using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RaceCon.Model.Devices
{
    public abstract partial class Device
    {
        /// <summary>
        /// Checks the channels a recording block map records from this device against the
        /// device's limits, rate by rate (the most channels each rate may take); the reasons for a
        /// refusal are appended to <paramref name="details"/>, one a line.
        /// </summary>
        public bool CheckRecordingLimits(RecordingBlockMap map, StringBuilder details)
        {
            var channelsPerRate = new Dictionary<SamplingRateTypesLog, int>();
            foreach (SamplingRateTypesLog rate in Enum.GetValues(typeof(SamplingRateTypesLog)).Cast<SamplingRateTypesLog>().Distinct())
            {
                map.getRateCount(this, rate, out _, out int countMax);
                if (countMax > 0)
                {
                    channelsPerRate[rate] = countMax;
                }
            }
            var reasons = new List<string>();
            bool ok = CheckRecordingLimits(channelsPerRate, reasons);
            reasons.ForEach(reason => details.AppendLine(reason));
            return ok;
        }
    }
}
