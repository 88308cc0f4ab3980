/*
 * Transformation item holding a quantization step, 0.1 by default. For projects saved before a set
 * version, it moves its box down by 100.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class Quantization : TransformationItem
    {
        /// <summary>
        /// There is no DefaultValue attribute, so the step is written to XML even when it is 0.1.
        /// </summary>
        private double mQuantizationValue = 0.1;

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name {
            get { return "Quantization"; }
        }

        /// <summary>
        /// Same migration as the sibling items: before mRCVersion2_5_0_1001, Y increases by 100
        /// (say 10 to 110) and the update flag is set. Otherwise the base result is kept.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten,
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }

        [Browsable(false)]
        public double QuantizationValue
        {
            get
            {
                return mQuantizationValue;
            }
            set
            {
                mQuantizationValue = value;
            }
        }

        #endregion Properties
    }
}
