/*
 * Defines a transformation-chain junction with a fixed name, a serialised visibility flag that
 * defaults to false, and a load hook that moves its box when an older project is opened.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Junction element in the chain; Visible is a plain field with no change notification.
    /// </summary>
    public sealed class Concentrator : TransformationItem
    {
        private bool mVisible;

        public Concentrator()
        { }
        public Concentrator(System.Drawing.Rectangle bounds)
            : base(bounds)
        { }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Concentrator"; }
        }

        [DefaultValue(false)]
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // The base check runs first, and its result is kept so that a change found there or
            // here makes the method return true.
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001 && !(parentElement is Pin))
            {
                // Concentrators whose parent is a Pin are skipped. Any other is shifted down by
                // 100, so Y 122 becomes 222, and the method returns true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
