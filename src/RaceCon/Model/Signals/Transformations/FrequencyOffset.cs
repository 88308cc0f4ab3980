/*
 * Holds an integer frequency offset, which starts at 0. The property is a plain field wrapper, and
 * older projects get their box moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// An frequency offset in the signal chain.
    /// </summary>
    public sealed class FrequencyOffset : TransformationItem
    {

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Frequency offset";
            }
        }

        [Browsable(false)]
        [DefaultValue(0)]
        public int FrequencyOffsetValue
        {
            get
            {
                return mFrequencyOffsetValue;
            }
            set
            {
                // Assignment bypasses SetValue, so no value or configuration change is raised.
                mFrequencyOffsetValue = value;
            }
        }
        /// <summary>
        /// Defaults to 0, matching DefaultValue(0), so XmlSerializer writes it only when the value
        /// is non-zero.
        /// </summary>
        private int mFrequencyOffsetValue;

        public FrequencyOffset()
        { }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down and sets the result to true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
