using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Condition input reference holding its condition slot and whether it is inverted.
    /// </summary>
    public sealed class ConditionChannelRef : BaseChannelRef
    {
        public ConditionChannelRef()
        { }

        /// <summary>
        /// Both values are fixed at creation, and the name does not include the index.
        /// </summary>
        public ConditionChannelRef(int index, bool inverted)
        {
            ConditionIndex = index;
            IsInvert = inverted;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "condition channel";
            }
        }

        /// <value>
        /// this value is set implicitly and should never change
        /// </value>
        [Browsable(false)]
        [DefaultValue(0)]
        public int ConditionIndex { get; set; }

        /// <value>
        /// this value is set implicitly and should never change
        /// </value>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsInvert { get; set; }
    }
}
