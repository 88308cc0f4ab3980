/*
 * Abstract base for electrical gain transformation items. It fixes the displayed name, and each
 * subclass must report its gain as text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public abstract class ElectricalGainBase : TransformationItem
    {
        protected ElectricalGainBase() { }
        protected ElectricalGainBase(Rectangle bounds) : base(bounds) { }

        #region Properties

        /// <summary>
        /// The getter always returns the fixed label, but the setter still forwards to the base, so
        /// an assigned name is stored and never read back here. XmlIgnore keeps the name out of the
        /// XML.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public sealed override string Name
        {
            get { return "Electrical gain"; }
            set { base.Name = value; }
        }

        #endregion

        public abstract string getGainStr();
    }
}
