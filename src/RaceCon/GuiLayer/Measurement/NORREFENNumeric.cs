/*
 * Connects a numeric measurement element to the DotMatrixDisplay control that shows it on a
 * measurement sheet. SetPropertiesCtrl copies the element's digit, alarm and title settings onto
 * the display. setPropertyMEAS and setPropertyCTRL apply one named edit to the element or to the
 * control and hand back the value they replaced. Menu items and ribbon buttons offer a change to
 * other element kinds, and cyclicUpdateData copies the linked source's current value into the
 * display. Every override calls its base version first, and the ribbon handlers must be registered
 * and unregistered in pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NORREFEN.Ixdalin.Controls;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Core;
using RaceCon.Model;
using RaceCon.Model.Signals;
using DevExpress.XtraBars;
using App.Properties;
using RaceCon.Model.MeasurementElements;
using RaceCon.Common;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// The property setters handle only names the base container did not take, so on a name both
    /// know, the base version wins.
    /// </summary>
    internal sealed class NORREFENNumeric : NORREFENCommonContainer, ISupportsElementChanging
    {
        public NORREFENNumeric(MeasurementBaseSheet sheet, MeasurementNumericElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // Runs after the base constructor has finished, so the fields passed to it are in
            // place before the control is configured.
            TrySetPropertiesCtrl();
        }

        public ToolStripMenuItem[] getElementAlternatives()
        {
            // One handler instance is shared by every menu item; only the Tag tells the items
            // apart.
            EventHandler handler = new EventHandler(onMeasurementElementChange);
            List<ToolStripMenuItem> ret = new List<ToolStripMenuItem>();

            // An is-check also matches subclasses, so an element derived from one of these types
            // never gets an item for its own base type.
            if (!(mMeasurementElement is MeasurementGaugeElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVCircularGauge, Resources.gauge_16, handler);
                // The Tag holds the target element type as a Type object, not an instance.
                mi.Tag = typeof(MeasurementGaugeElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementHorizBargraphElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVHorzGauge, Resources.horiz_bargraph_16, handler);
                mi.Tag = typeof(MeasurementHorizBargraphElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementTempElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVTempGauge, Resources.temp_16, handler);
                mi.Tag = typeof(MeasurementTempElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementVertBargraphElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVVertGauge, Resources.vert_bargraph_16, handler);
                mi.Tag = typeof(MeasurementVertBargraphElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementChannelElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVMeasLabel, Resources.muv_element_02_16x16, handler);
                mi.Tag = typeof(MeasurementChannelElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementBitElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuVBitLED, Resources.fehlerbit_element_16x16, handler);
                mi.Tag = typeof(MeasurementBitElement);
                ret.Add(mi);
            }
            if (!(mMeasurementElement is MeasurementZGChartElement)) {
                ToolStripMenuItem mi = new ToolStripMenuItem(Resources.strMuvOsci, Resources.chart_element_16x16, handler);
                mi.Tag = typeof(MeasurementZGChartElement);
                ret.Add(mi);
            }

            // There are seven candidate types. A current element that matches none of them gets
            // all seven items, and one that matches exactly one gets six.
            return ret.ToArray();
        }

        public override void RefreshRibbonContent(RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);

            // Each ribbon button is tied to the element type it converts to, in the same set of
            // seven types the context menu uses.
            AddChangeToItem(typeof(MeasurementGaugeElement), resources.btnCMChangeToCircular);
            AddChangeToItem(typeof(MeasurementHorizBargraphElement), resources.btnCMChangeToHorzBarGraph);
            AddChangeToItem(typeof(MeasurementTempElement), resources.btnCMChangeToTemperatur);
            AddChangeToItem(typeof(MeasurementVertBargraphElement), resources.btnCMChangeToVertBarGraph);
            AddChangeToItem(typeof(MeasurementBitElement), resources.btnCMChangeToBit);
            AddChangeToItem(typeof(MeasurementChannelElement), resources.btnCMChangeToChannel);
            AddChangeToItem(typeof(MeasurementZGChartElement), resources.btnCMChangeToChart);
            // The arrangement menu is enabled only when it ends up with at least one link after
            // the calls above. With zero links it stays visible but cannot be clicked.
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);

            // Each += adds one more subscription. Registering twice without unregistering makes
            // onChangeTo run twice for each click.
            resources.btnCMChangeToCircular.ItemClick += onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick += onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToBit.ItemClick += onChangeTo;
            resources.btnCMChangeToChart.ItemClick += onChangeTo;
            resources.btnCMChangeToChannel.ItemClick += onChangeTo;
        }

        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);

            // Each -= removes one subscription, and removing a handler that is not subscribed does
            // nothing, so an extra unregister is harmless.
            resources.btnCMChangeToCircular.ItemClick -= onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick -= onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToBit.ItemClick -= onChangeTo;
            resources.btnCMChangeToChart.ItemClick -= onChangeTo;
            resources.btnCMChangeToChannel.ItemClick -= onChangeTo;
        }

        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            // If the control is not a DotMatrixDisplay, or the element is not numeric, the
            // as-casts give null and no setting is copied at all.
            DotMatrixDisplay dmd = mNORREFENControl as DotMatrixDisplay;
            MeasurementNumericElement mel = mMeasurementElement as MeasurementNumericElement;

            if (dmd != null && mel != null) {
                // The element keeps a uint, but the display takes a byte. In an unchecked context,
                // values above 255 wrap around; for example, 300 becomes 44.
                dmd.DecimalPlaces = (byte)mel.DecimalPlaces;
                dmd.NumberOfSegments = mel.NumberOfSegments;
                dmd.ColorScheme = mel.ColorScheme;
                dmd.TextAlignment = mel.TextAlignment;
                dmd.SegmentShape = mel.SegmentShape;

                // Alarm limits and colours are copied as they are, with no check that AlarmLow is
                // below AlarmHigh.
                dmd.AlarmBlinking = mel.AlarmBlinking;
                dmd.AlarmLowEnabled = mel.AlarmLowEnabled;
                dmd.AlarmHighEnabled = mel.AlarmHighEnabled;
                dmd.AlarmLow = mel.AlarmLow;
                dmd.AlarmHigh = mel.AlarmHigh;
                dmd.AlarmHighColor = mel.AlarmHighColor;
                dmd.AlarmLowColor = mel.AlarmLowColor;

                dmd.TitleVisible = mel.TitleVisible;
                dmd.Title = mel.Title;
                dmd.TitleFont = mel.TitleFont;
                dmd.TitleForeColor = mel.TitleForeColor;
                dmd.TitleBackColor = mel.TitleBackColor;

                // The scheme is written to the default and then back to the element's value, after
                // the alarm and title settings. That makes the element's scheme the last property
                // the display receives.
                dmd.ColorScheme = default(ColorSchemes);
                dmd.ColorScheme = mel.ColorScheme;
            }
        }

        /// <summary>
        /// On success, valueOld holds the replaced value. If a cast below throws, valueOld has
        /// already been overwritten while the property keeps its old value, and the exception
        /// reaches the caller.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld)) { return true; }

            // The edit is applied to this container's own element, cast to the numeric type. A
            // non-numeric element makes every name unknown here.
            MeasurementNumericElement mel = mMeasurementElement as MeasurementNumericElement;

            if (mel == null) {
                return false;
            }

            switch (name) {
                case "DecimalPlaces": {
                        valueOld = mel.DecimalPlaces;
                        // Convert.ToUInt32 accepts any numeric box, such as the byte the control
                        // side uses. It throws on negative values or values above uint.MaxValue.
                        mel.DecimalPlaces = Convert.ToUInt32(valueNew);
                        return true;
                    }
                case "NumberOfSegments": {
                        valueOld = mel.NumberOfSegments;
                        // The unboxing casts from here on need valueNew boxed as exactly that
                        // type. For example, a boxed int passed for NumberOfSegments throws
                        // InvalidCastException.
                        mel.NumberOfSegments = (uint)valueNew;
                        return true;
                    }
                case "ColorScheme": {
                        valueOld = mel.ColorScheme;
                        mel.ColorScheme = (ColorSchemes)valueNew;
                        return true;
                    }
                case "TextAlignment": {
                        valueOld = mel.TextAlignment;
                        mel.TextAlignment = (HorizontalAlignment)valueNew;
                        return true;
                    }
                case "SegmentShape": {
                        valueOld = mel.SegmentShape;
                        mel.SegmentShape = (SegmentShapes)valueNew;
                        return true;
                    }

                case "AlarmBlinking": {
                        valueOld = mel.AlarmBlinking;
                        mel.AlarmBlinking = (bool)valueNew;
                        return true;
                    }
                case "AlarmLowEnabled": {
                        valueOld = mel.AlarmLowEnabled;
                        mel.AlarmLowEnabled = (bool)valueNew;
                        return true;
                    }
                case "AlarmHighEnabled": {
                        valueOld = mel.AlarmHighEnabled;
                        mel.AlarmHighEnabled = (bool)valueNew;
                        return true;
                    }
                case "AlarmLow": {
                        valueOld = mel.AlarmLow;
                        mel.AlarmLow = (double)valueNew;
                        return true;
                    }
                case "AlarmHigh": {
                        valueOld = mel.AlarmHigh;
                        mel.AlarmHigh = (double)valueNew;
                        return true;
                    }
                case "AlarmHighColor": {
                        valueOld = mel.AlarmHighColor;
                        mel.AlarmHighColor = (Color)valueNew;
                        return true;
                    }
                case "AlarmLowColor": {
                        valueOld = mel.AlarmLowColor;
                        mel.AlarmLowColor = (Color)valueNew;
                        return true;
                    }

                // Name matching is exact and case-sensitive. A false return tells the caller that
                // neither this class nor its base knows the property.
                default: {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Mirrors setPropertyMEAS but writes to the display control, which also accepts the alias
        /// names Decimals and Digits.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld)) { return true; }

            DotMatrixDisplay dmd = mNORREFENControl as DotMatrixDisplay;

            if (dmd == null) {
                return false;
            }

            switch (name) {
                case "DecimalPlaces":
                case "Decimals": {
                        valueOld = dmd.DecimalPlaces;
                        // Unlike the element side, this needs a boxed byte. A boxed uint or int
                        // here throws InvalidCastException instead of being converted.
                        dmd.DecimalPlaces = (byte)valueNew;
                        return true;
                    }
                case "NumberOfSegments":
                case "Digits": {
                        valueOld = dmd.NumberOfSegments;
                        // NumberOfSegments is a uint on both sides, so the same boxed value works
                        // for the element and for the control.
                        dmd.NumberOfSegments = (uint)valueNew;
                        return true;
                    }
                case "ColorScheme": {
                        valueOld = dmd.ColorScheme;
                        dmd.ColorScheme = (ColorSchemes)valueNew;
                        return true;
                    }
                case "TextAlignment": {
                        valueOld = dmd.TextAlignment;
                        dmd.TextAlignment = (HorizontalAlignment)valueNew;
                        return true;
                    }
                case "SegmentShape": {
                        valueOld = dmd.SegmentShape;
                        dmd.SegmentShape = (SegmentShapes)valueNew;
                        return true;
                    }

                case "AlarmBlinking": {
                        valueOld = dmd.AlarmBlinking;
                        dmd.AlarmBlinking = (bool)valueNew;
                        return true;
                    }
                case "AlarmLowEnabled": {
                        valueOld = dmd.AlarmLowEnabled;
                        dmd.AlarmLowEnabled = (bool)valueNew;
                        return true;
                    }
                case "AlarmHighEnabled": {
                        valueOld = dmd.AlarmHighEnabled;
                        dmd.AlarmHighEnabled = (bool)valueNew;
                        return true;
                    }
                case "AlarmLow": {
                        valueOld = dmd.AlarmLow;
                        dmd.AlarmLow = (double)valueNew;
                        return true;
                    }
                case "AlarmHigh": {
                        valueOld = dmd.AlarmHigh;
                        dmd.AlarmHigh = (double)valueNew;
                        return true;
                    }
                case "AlarmHighColor": {
                        valueOld = dmd.AlarmHighColor;
                        dmd.AlarmHighColor = (Color)valueNew;
                        return true;
                    }
                case "AlarmLowColor": {
                        valueOld = dmd.AlarmLowColor;
                        dmd.AlarmLowColor = (Color)valueNew;
                        return true;
                    }

                default: {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Any exception, whether from the base update, the source or the cast, ends this cycle's
        /// update without reaching the caller. The display then keeps showing its previous value.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            try {
                base.cyclicUpdateData();

                IDragDropChannelType ddsrc = mCurrentlyLinkedSource as IDragDropChannelType;

                // The display is written to only when the linked source is a channel type and
                // reports a valid measurement. Otherwise the last shown number stays in place.
                if (ddsrc != null && ddsrc.isMeasuredValueValid()) {
                    // This is a direct cast rather than as, so a control of another type throws
                    // here and the surrounding catch skips the update.
                    DotMatrixDisplay dmd = (DotMatrixDisplay)mNORREFENControl;
                    double value;

                    string unit;
                    // The display's own decimal places go to the source, so the value comes back
                    // at the precision that will be shown. Sources with verbal conversion give
                    // their raw value; all others give the physical one.
                    ddsrc.getValueObject(ddsrc.isVerbalConversion() ? ValueObjectType.Decimal : ValueObjectType.Physical, (int)dmd.DecimalPlaces,
                        out value, out unit);
                    // Only the number goes to the display; the unit returned by the source is not
                    // passed on.
                    dmd.Value = value;
                }
            }
            catch {
            }
        }
    }
}
