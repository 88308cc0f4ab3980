using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model.MeasurementElements
{
    ///<summary>Element displaying a single cell of a measurement array.</summary>
    public sealed class MeasurementSingleArrayCell : MeasurementChannelElement
    {
        /// <summary>
        /// The cell index has no range check here and is stored as an XML attribute that is left
        /// out when it is 0.
        /// </summary>
        private int mArrayIndex;

        ///<summary>Public constructor</summary>
        public MeasurementSingleArrayCell()
        { }

        /// <summary>
        /// public constructor
        /// </summary>
        public MeasurementSingleArrayCell(string name, string description, Rectangle bounds, string unit, int[] cellWidth, uint decimalCount, int arrayIndex)
            : base(name, description, bounds, unit, cellWidth, decimalCount)
        {
            mArrayIndex = arrayIndex;
        }

        /// <summary>Specifies the cell index of the measurement array.</summary>
        [XmlAttribute]
        [Browsable(false)]
        [DefaultValue(0)]
        public int ArrayIndex
        {
            get { return mArrayIndex; }
            set { mArrayIndex = value; }
        }
    }
}
