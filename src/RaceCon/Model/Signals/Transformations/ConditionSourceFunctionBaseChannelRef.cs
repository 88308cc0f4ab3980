using System.ComponentModel;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Semi-base class which adds ChannelRef indizes to those channel refs. This class is considered to be a
    /// base class solely for sub-classes, do not use this in any other context.
    /// </summary>
    public abstract class ConditionSourceFunctionBaseChannelRef : BaseChannelRef
    {
        /// <summary>
        /// For serialization purposes only!
        /// </summary>
        protected ConditionSourceFunctionBaseChannelRef()
        { }

        /// <param name="index">ChannelRef index</param>
        public ConditionSourceFunctionBaseChannelRef(int index)
        {
            ChannelRefIndex = index;
        }

        /// <summary>
        /// The index defaults to 0 and is written into the subclass names.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public int ChannelRefIndex { get; set; }
    }
}
