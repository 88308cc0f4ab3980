/*
 * A channel reference that carries a MathRefIndex, which is also built into its name.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class MathChannelRef : BaseChannelRef
    {
        /// <value>
        /// this value is set implicitly and should never change
        /// </value>
        [Browsable(false)]
        [DefaultValue(0)]
        public int MathRefIndex { get; set; }

        // for serializaziation only
        private MathChannelRef()
        { }
        public MathChannelRef(int index)
        {
            MathRefIndex = index;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                // An index of 1 gives "MathChannelRef_1", so each index yields a distinct name.
                return string.Format("MathChannelRef_{0}", MathRefIndex);
            }
        }
    }
}
