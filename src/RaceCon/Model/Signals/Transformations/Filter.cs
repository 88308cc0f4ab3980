/*
 * A filter stage whose only setting is whether it belongs to the raw switch. The flag is set once
 * from the constructor or during deserialization. Older projects get their box moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Represents a filter in the signal chain.
    /// </summary>
    public sealed class Filter : TransformationItem
    {
        private bool mBelongsToRawSwitch;

        public Filter()
        { }
        public Filter(System.Drawing.Rectangle bounds, bool belongsToRawSwitch)
            : base(bounds)
        {
            mBelongsToRawSwitch = belongsToRawSwitch;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Filter"; }
        }

        [DefaultValue(false)]
        public bool BelongsToRawSwitch
        {
            get { return mBelongsToRawSwitch; }
            // A plain field write: unlike settings that go through SetValue, changing this raises
            // no change notification.
            set { mBelongsToRawSwitch = value; }
        }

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
