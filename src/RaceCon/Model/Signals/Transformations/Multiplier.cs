/*
 * A multiplier stage with no settings beyond its bounds. It keeps a constant name, and older
 * projects get their box moved down on load.
 */
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Multiplier : TransformationItem
    {
        public Multiplier()
        { }
        public Multiplier(System.Drawing.Rectangle bounds)
            : base(bounds)
        { }

        [XmlIgnore]
        public override string Name
        {
            get { return "Multiplier"; }
            // Assignments, including the ones made during deserialization, are discarded.
            set { /* Read only */ }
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
