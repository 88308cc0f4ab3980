using System.Windows.Forms;
using System.Drawing;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using RaceCon.Common;
using RaceCon.Framework;
using RaceCon.Interfaces;
using RaceCon.Model.Signals;
using RaceCon.Model.MeasurementElements;
using RaceCon.Helpers;
using RaceCon.Tools;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN Label base class for use with <see cref="MeasurementElement"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="NORREFENMeasurementSheet"/> to handle this class.
    /// </remarks>
    internal sealed class NORREFENLabel : NORREFENBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public NORREFENLabel(NORREFENMeasurementSheet sheet, MeasurementElement measurementElement, Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
            // The label has no linked value; it only mirrors the element's text and font settings.
            SetPropertiesCtrl();
        }

        /// <summary>
        /// Sets the properties of the NORREFEN control with the values defined in the measurement element.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            NORREFEN.Ixdalin.Controls.Label NORREFENCntrl = (NORREFEN.Ixdalin.Controls.Label)NORREFENControl;
            MeasurementLabelElement me = (MeasurementLabelElement)MeasurementElement;

            // Update settings of control in single steps due to bad behaviour of the control in error cases
            NORREFENCntrl.FontAutoSize = me.FontAutoSize;
            NORREFENCntrl.Font = me.Font;
            NORREFENCntrl.Text = me.Text;
            NORREFENCntrl.TextAlign = me.TextAlign;         
            base.SetPropertiesCtrl();
        }
    }

}
