/*
 * Channel reference for the THEN part of a condition source function. Its name carries the
 * ChannelRefIndex, so sibling references at different indices get different names.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ConditionSourceFunctionTHENChannelRef : ConditionSourceFunctionBaseChannelRef
    {
        /// <summary>
        /// For serialization purposes only!
        /// </summary>
        private ConditionSourceFunctionTHENChannelRef() { }
        /// <param name="index">ChannelRef index</param>
        public ConditionSourceFunctionTHENChannelRef(int index) : base(index) { }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                // An index of 1 gives "ConditionSourceFunctionTHENChannelRef_1".
                return string.Format("ConditionSourceFunctionTHENChannelRef_{0}", ChannelRefIndex);
            }
        }
    }
}
