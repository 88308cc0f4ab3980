using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Container for canconfig-definitions
    /// </summary>
    public sealed class CanRow : BoxElement
    {
        /// <summary>
        /// Value of the row counter for this box
        /// </summary>
        private long mRowCounterValue;

        /// <summary>
        /// Default ctor
        /// </summary>
        public CanRow()
        {            
        }

        /// <summary>
        /// Used to create a row with a preset multiplexer value.
        /// </summary>
        internal CanRow(long rowCounterValue)
        {
            mRowCounterValue = rowCounterValue;
        }

        [XmlIgnore]
        public override string Name { get => "CAN row " + (getParentIndex<CanRow>() + 1); set { } }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override bool canDelete()
        {
            // At least one row must remain in the parent, so the last row cannot be deleted.
            return !IsProtected(false) && Parent != null && Parent.getDirectBoxElementList<CanRow>().Count > 1;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        /// <summary>
        /// Get the value of specified Row counter
        /// </summary>
        /// <remarks>The row-counter is on the same digital output as the multiplexer. The values can be from 0, ..., Multiplexer- 1</remarks>
        [DefaultValue(0)]
        public long RowCounterValue
        {
            get => mRowCounterValue;
            set => SetValue(ref mRowCounterValue, value);
        }
    }
}
