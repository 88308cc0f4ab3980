using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Digital input box.
    /// </summary>
    [Serializable]
    public sealed class InputDigital : Input
    {
        public InputDigital() { }
        
        public InputDigital(Rectangle bounds) : base(bounds) { }
        
        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Input digital"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            // Starts from the base result, so a change reported by the base is still returned even
            // when Y needs no move.
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion1_6_0_0)
            {
                // Skipped when Y is already 199, so doUpdate stays false.
                if (mBounds.Y != 199)
                {
                    // Only Y is written, directly to the field; for example (20, 150) becomes (20,
                    // 199).
                    mBounds.Y = 199;
                    doUpdate = true;
                }
            }
            return doUpdate;
    }

    #endregion Properties
    }
}
