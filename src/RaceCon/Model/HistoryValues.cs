/*
 * Time-stamped double samples held in a list type that can also act as its own comparer, ordering
 * samples by time.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public struct HistoryValue
    {
        /// <summary>
        /// The timestamp is fixed at construction, while Value stays writable.
        /// </summary>
        public readonly DateTime Time;
        public double Value;

        public HistoryValue(DateTime timeStamp, double value)
        {
            this.Time = timeStamp;
            this.Value = value;
        }
    }

    public sealed class HistoryValues : List<HistoryValue>, IComparer<HistoryValue>
    {
        /// <summary>
        /// Compares Time only, so passing this instance to Sort orders samples chronologically, and
        /// equal times compare as 0.
        /// </summary>
        public int Compare(HistoryValue x, HistoryValue y)
        {
            return x.Time.CompareTo(y.Time);
        }
        public HistoryValues()
        {
        }
        public HistoryValues(int capacity) : base(capacity)
        {
        }
    }
}
