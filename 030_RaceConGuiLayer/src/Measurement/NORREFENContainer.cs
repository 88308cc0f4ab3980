using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using GardeVik;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN-container control.
    /// </summary>
    internal sealed class NORREFENContainer : NORREFENBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NORREFENContainer"/> class.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="measurementElement">The container element.</param>
        /// <param name="norrefenControl">The NORREFEN control.</param>
        public NORREFENContainer(NORREFENMeasurementSheet sheet, MeasurementContainerElement measurementElement, System.Windows.Forms.Control norrefenControl)
          : base(sheet, measurementElement, norrefenControl)
        {
            // The inner panel scrolls when child elements extend beyond the visible area.
            this.SetPropertiesCtrl();
            this.NORREFENControl.getChild<Panel>(false).AutoScroll = true;
        }

        /// <summary>
        /// Sets the properties to the better version of the control.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            var ctrl = (Container)this.NORREFENControl;
            var elementL = (MeasurementContainerElement)this.MeasurementElement;

            ctrl.PanelBackColor = elementL.BackColor;
            ctrl.PanelForeColor = elementL.ForeColor;
            ctrl.TitleVisible = elementL.TitleVisible;
            ctrl.Title = elementL.Title;
            ctrl.TitleFont = elementL.TitleFont;
            ctrl.TitleForeColor = elementL.TitleForeColor;
            ctrl.TitleBackColor = elementL.TitleBackColor;
            ctrl.BorderStyle = elementL.BorderStyle;
            ctrl.MissingDataSourceColor = elementL.MissingDataSourceColor;

            // The base settings are applied last, after the container-specific appearance.
            base.SetPropertiesCtrl();
        }
    }
}
