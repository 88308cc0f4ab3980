/*
 * A product stage with no settings beyond its bounds. It keeps a constant name, and older projects
 * get their box moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Product : TransformationItem
    {
        public Product()
        { }
        public Product(System.Drawing.Rectangle bounds)
            : base(bounds)
        { }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            // Read-only override, so the name is always "Product".
            get { return "Product"; }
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
