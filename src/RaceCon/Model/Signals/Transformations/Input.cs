/*
 * Generic input transformation item that only fixes its display name; the hardware interface and
 * dual input items build on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public class Input : TransformationItem
    {
        public Input() { }
        
        public Input(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Input"; }
        }

        #endregion
    }
}
