/*
 * Declares two small UI contracts for measurement elements: an ACX characteristic that can be
 * reset to its reference value, and an element that offers menu items to swap itself out.
 */
namespace RaceCon.GuiLayer.Measurement
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using NORREFEN.Ixdalin.Controls;
    using NORREFEN.Ixdalin.Designer;
    using NORREFEN.Ixdalin.Designer.Common;
    using NORREFEN.Ixdalin.Designer.XL;

    using DevExpress.XtraBars;

    using RaceCon.Common;
    using RaceCon.Core;
    using RaceCon.Licensing;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;


    internal interface IACXCharacteristic
    {
        /// <summary>
        /// Callers may omit the point list, in which case it arrives as null.
        /// </summary>
        void resetToReferenceValue(IList<Point> points = null);
    }
}
