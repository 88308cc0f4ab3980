/*
 * Keeps an editable list of lap segment distances. LapSegmentListType is a List of LapSegment that
 * adds element-by-element cloning, ordered comparison and a duplicate-distance check. LapSegments
 * holds one such list and replaces it through SetValue.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Licensing;
using RaceCon.Common;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class LapSegment
    {
        public LapSegment()
        {
        }

        public LapSegment(double distance)
        {
            Distance = distance;
        }

        public double Distance { get; set; }
    }

    public sealed class LapSegmentListType : List<LapSegment>, ICloneable
    {
        /// <summary>
        /// Creates a new LapSegment for each entry, so editing a segment in the copy leaves the
        /// original list unchanged.
        /// </summary>
        public object Clone()
        {
            LapSegmentListType copy = new LapSegmentListType();
            foreach (LapSegment segment in this)
            {
                copy.Add(new LapSegment(segment.Distance));
            }
            return copy;
        }

        public override bool Equals(object obj)
        {
            LapSegmentListType other = obj as LapSegmentListType;
            // Lists of different length, or anything that is not a LapSegmentListType, never
            // compare equal; otherwise entries are compared pairwise in order.
            if (other == null || other.Count != Count)
                return false;

            for (int i = 0; i < other.Count; i++)
            {
                if (!other[i].Equals(this[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Checks whether any segment other than the one at index already has this distance. The
        /// difference must be below double.Epsilon, so in practice only an identical value matches,
        /// and an index outside the list checks every entry.
        /// </summary>
        public bool Contains(double distance, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                if (i != index && Math.Abs(this[i].Distance - distance) < double.Epsilon)
                    return true;
            }
            return false;
        }
    }

    public sealed class LapSegments : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Lap segments";
            }
        }

        public LapSegmentListType SegmentList
        {
            get
            {
                return mSegmentList;
            }
            set
            {
                SetValue(ref mSegmentList, value, DeviceConfigPart.SensorConfig);
            }
        }

        private LapSegmentListType mSegmentList = new LapSegmentListType();
    }
}
