/*
 * Defines a predicted lap segment with a distance and a time, both saved as XML attributes. It
 * also defines a list type whose Clone builds new segment objects, so a copy can be edited without
 * touching the original.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class PredLapSegment
    {
        public PredLapSegment()
        {
        }

        public PredLapSegment(double segmentDistance, double segmentTime)
        {
            Distance = segmentDistance;
            Time = segmentTime;
        }

        [XmlAttribute]
        public double Distance { get; set; }

        [XmlAttribute]
        public double Time { get; set; }
    }

    public sealed class PredLapSegmentListType : List<PredLapSegment>, ICloneable
    {
        public object Clone()
        {
            PredLapSegmentListType copy = new PredLapSegmentListType();
            foreach (PredLapSegment segment in this)
            {
                // Each entry is rebuilt from its Distance and Time, so the copy shares no segment
                // objects with the original.
                copy.Add(new PredLapSegment(segment.Distance, segment.Time));
            }
            return copy;
        }
    }
}
