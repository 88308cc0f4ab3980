/*
 * Channel reference for the IF part of a condition source function. Its name carries the
 * ChannelRefIndex, so sibling references at different indices get different names.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ConditionSourceFunctionIFChannelRef : ConditionSourceFunctionBaseChannelRef
    {
        /// <summary>
        /// For serialization purposes only!
        /// </summary>
        private ConditionSourceFunctionIFChannelRef() { }
        /// <param name="index">ChannelRef index</param>
        public ConditionSourceFunctionIFChannelRef(int index) : base(index) { }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                // An index of 2 gives "ConditionSourceFunctionIFChannelRef_2".
                return string.Format("ConditionSourceFunctionIFChannelRef_{0}", ChannelRefIndex);
            }
        }
    }
}
