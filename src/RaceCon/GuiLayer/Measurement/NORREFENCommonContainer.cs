/*
 * Shared base for the measurement wrapper types; it adds removeNotFittingSource for dropping a
 * linked element that the subclass cannot display.
 */
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer.Measurement
{
    internal abstract class NORREFENCommonContainer : NORREFENBase
    {
        protected NORREFENCommonContainer(NORREFENMeasurementSheet sheet, MeasurementElement measurementElement, Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
        }

        /// <summary>
        /// Logs a caution that names the linked element, then removes the link between that element
        /// and this measurement element.
        /// </summary>
        protected void removeNotFittingSource(BoxElement linkedElement)
        {
            MessageModel.AddLogMessage(LogLevel.Caution, string.Format(App.Properties.Resources.strRemoveSourceCharMsg, linkedElement.getLogMessageName()), mMeasurementElement);
            BoxElement.mBox.removeLink(linkedElement, mMeasurementElement);
        }
    }
}
