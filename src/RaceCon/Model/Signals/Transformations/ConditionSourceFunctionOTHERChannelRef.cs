/*
 * Channel reference for the OTHER part of a condition source function. Its name carries the
 * ChannelRefIndex, so sibling references at different indices get different names.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ConditionSourceFunctionOTHERChannelRef : ConditionSourceFunctionBaseChannelRef
    {
        /// <summary>
        /// For serialization purposes only!
        /// </summary>
        private ConditionSourceFunctionOTHERChannelRef() { }
        /// <param name="index">ChannelRef index</param>
        public ConditionSourceFunctionOTHERChannelRef(int index) : base(index) { }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                // An index of 0 gives "ConditionSourceFunctionOTHERChannelRef_0".
                return string.Format("ConditionSourceFunctionOTHERChannelRef_{0}", ChannelRefIndex);
            }
        }
    }
}
