/*
 * Abstract base for electrical offset items. Subclasses supply the offset label and the raw
 * minimum and maximum, and the base derives from these whether the range reaches below zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public abstract class ElectricalOffsetBase : TransformationItem
    {
        protected ElectricalOffsetBase() { }
        protected ElectricalOffsetBase(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public sealed override string Name
        {
            get { return "Electrical offset"; }
            set { base.Name = value; }
        }

        #endregion

        public abstract string getOffsetStr();
        public abstract double getRawMin();
        public abstract double getRawMax();

        /// <summary>
        /// True only when the raw minimum is strictly negative; a range that starts at 0 counts as
        /// non-negative.
        /// </summary>
        public bool isNegativeRange() => getRawMin() < 0; 
    }
}
