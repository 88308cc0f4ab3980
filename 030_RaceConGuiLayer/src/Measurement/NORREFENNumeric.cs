using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Framework;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using RaceCon.Helpers;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Tools;

using App = RaceCon.Resources;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN Numeric base class for use with <see cref="MeasurementElement"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="NORREFENMeasurementSheet"/> to handle this class.
    /// </remarks>
    internal sealed class NORREFENNumeric : NORREFENBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="sheet">Reference to the parent measurement sheet.</param>
        /// <param name="me">Reference to the measurement element.</param>
        /// <param name="norrefenCtrl">Reference to the NORREFEN control.</param>
        public NORREFENNumeric(NORREFENMeasurementSheet sheet, MeasurementNumericElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // The numeric display reacts to no control events; its value is only pushed in
            // cyclicUpdateData.
            SetPropertiesCtrl();
        }

        /// <summary>
        /// Gets a list of toolstrip items to change the element type.
        /// </summary>
        /// <returns>List of toolstrip items</returns>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            // Offers every channel element type except the current one, so the menu never lists a
            // change to the same type.
            return (from x in NORREFENChannel.ChannelCanChangeTo where x.Item1 != MeasurementElement.GetType() select CreateChangeTo(x.Item1, x.Item2, x.Item3));
        }

        /// <summary>
        /// Sets the properties of the NORREFEN control with the values defined in the measurement element.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            DotMatrixDisplay NORREFENCntrl = (DotMatrixDisplay)NORREFENControl;
            MeasurementNumericElement ME = (MeasurementNumericElement)MeasurementElement;

            // The cast keeps only the low byte of the element's decimal places, so the element's
            // value must stay within 0..255.
            NORREFENCntrl.DecimalPlaces = (byte)ME.DecimalPlaces;
            NORREFENCntrl.NumberOfSegments = ME.NumberOfSegments;
            NORREFENCntrl.TextAlignment = ME.TextAlignment;
            NORREFENCntrl.SegmentShape = ME.SegmentShape;
            NORREFENCntrl.AlarmBlinking = ME.AlarmBlinking;
            NORREFENCntrl.AlarmLowEnabled = ME.AlarmLowEnabled;
            NORREFENCntrl.AlarmHighEnabled = ME.AlarmHighEnabled;
            NORREFENCntrl.AlarmLow = ME.AlarmLow;
            NORREFENCntrl.AlarmHigh = ME.AlarmHigh;
            NORREFENCntrl.AlarmHighColor = ME.AlarmHighColor;
            NORREFENCntrl.AlarmLowColor = ME.AlarmLowColor;
            NORREFENCntrl.TitleVisible = ME.TitleVisible;
            NORREFENCntrl.Title = ME.Title;
            NORREFENCntrl.TitleFont = ME.TitleFont;
            NORREFENCntrl.TitleForeColor = ME.TitleForeColor;
            NORREFENCntrl.TitleBackColor = ME.TitleBackColor;

            // The base call must precede the colour scheme, because base settings reapply segments
            // and would otherwise overwrite it.
            base.SetPropertiesCtrl();

            // MUST be set in the end; within SegmentsOn another SetCtrl is called...
            NORREFENCntrl.ColorScheme = ME.ColorScheme;
            // The scheme is switched away and back so the control treats the final assignment as a
            // change and repaints, even when the scheme was already set.
            NORREFENCntrl.ColorScheme = ColorSchemes.Default;
            NORREFENCntrl.ColorScheme = ME.ColorScheme;
        }

        /// <summary>
        /// Cyclic call for general cyclic update of e.g. measurement state and monitoring value or similar.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // call the base implementation (updates read statistics)
            base.cyclicUpdateData();

            // we need to return, if the source is not set or an invalid signal has come from other sources (channel/characteristic)
            var source = mCurrentlyLinkedSource as Channel; // only format the values supplied by channels (raw, physical MeasuredValue)
            // Only channels with a valid measured value update the display; characteristics or
            // invalid samples leave the last shown value.
            if (source != null && source.isMeasuredValueValid())
            {
                DotMatrixDisplay NORREFENCntrl = (DotMatrixDisplay)NORREFENControl;
                // Verbal conversions are read as raw and other channels as physical, rounded to
                // the display's decimal places; the format string is not used.
                source.getValueObject(source.isVerbalConversion() ? ValueObjectType.Raw : ValueObjectType.Physical, NORREFENCntrl.DecimalPlaces, out double val, out string format);

                NORREFENCntrl.Value = val;
            }
        }
    }
}
