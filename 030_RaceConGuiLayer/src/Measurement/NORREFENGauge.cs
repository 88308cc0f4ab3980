/*
 * Binds gauge-type measurement elements to either a circular Gauge control or a linear GaugeLinear
 * control on a measurement sheet. When built, and whenever SetPropertiesCtrl runs, the element's
 * display settings are copied onto the control, and the element type picks circular,
 * thermometer-style or plain linear mode. Each cyclicUpdateData call pushes the linked channel's
 * current value into the control. A right-button drop of channels creates a ContextManagerGauge,
 * whose menu offers either Add or Replace and records the relinking as one command on CmdStack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;
using App.Properties;
using LordetecBhv;
using RaceCon.Common;
using RaceCon.Model;
using NORREFEN.Ixdalin.Designer.Common;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using MeasurementElement = RaceCon.Model.MeasurementElements.MeasurementElement;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// The element type and the control type must match: gauge elements need a Gauge control and
    /// all other elements a GaugeLinear, because the property setters and cyclicUpdateData cast
    /// NORREFENControl to the matching class and would throw InvalidCastException otherwise.
    /// </summary>
    sealed class NORREFENGauge : NORREFENBase
    {
        /// <summary>
        /// Convenience constructor
        /// Instantiates context menu manager
        /// </summary>
        /// <param name="sheet">Sheet this control is a part of</param>
        /// <param name="measurementElement">The model object for which this control is a view</param>
        /// <param name="norrefenControl">The actual control</param>
        public NORREFENGauge(NORREFENMeasurementSheet sheet, MeasurementElementTitled measurementElement, System.Windows.Forms.Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
            // Copies the model settings onto the control straight away, so the control matches the
            // element before the first data cycle.
            SetPropertiesCtrl();
        }

        /// <summary>
        /// Context menu built after a right-button drop; Labels holds the dropped items, and only
        /// its first key is used as the channel to link.
        /// </summary>
        private sealed class ContextManagerGauge : ContextManager
        {
            /// <summary>
            /// Links the dropped channel to this element and asks the user first if the element is
            /// already linked to a channel.
            /// </summary>
            private void addElement()
            {
                var ddChannel = Labels.getFirstKey() as IDragDropType;
                var measElem = NorrefenBase.MeasurementElement;
                // If the element rejects the dropped item, the menu action ends and no command is
                // recorded.
                if (!measElem.isValid(ddChannel))
                    return;

                var cmds = new List<ICmd>();
                var oldChannel = measElem.getRefElement<BoxElement>() as IDragDropType;
                // An existing link needs confirmation, and answering No leaves the model
                // unchanged. Answering Yes queues the removal before the add, so the command pair
                // swaps one channel for the other rather than leaving two links.
                if (oldChannel != null)
                {
                    if (DialogResult.No == TaskDialog.MessageBox("Replace Channel", String.Format(Resources.strReplaceChannel, oldChannel.Name, ddChannel.Name), TaskDialogButtons.YesNo, SysIcons.Question))
                        return;
                    cmds.Add(new CmdRemoveLink(measElem, oldChannel as BoxElement));
                }

                cmds.Add(new CmdAddLink(measElem, ddChannel as BoxElement));
                // Both steps go into one CmdActionList, described with the channel and element
                // names, so CmdStack receives them as a single entry.
                var cmd = new CmdActionList(cmds, String.Format(Resources.strLinkChn2ME, ddChannel.Name, measElem.Name));
                CmdStack.add(cmd);
            }

            /// <summary>
            /// Does the same relinking as addElement but never asks; when nothing is linked yet,
            /// the list holds only the add command.
            /// </summary>
            private void replaceElement()
            {
                var ddChannel = Labels.getFirstKey() as IDragDropType;
                var measElem = NorrefenBase.MeasurementElement;
                if (!measElem.isValid(ddChannel))
                    return;

                var cmds = new List<ICmd>();
                var oldChannel = measElem.getRefElement<BoxElement>();
                if (oldChannel != null)
                    cmds.Add(new CmdRemoveLink(measElem, (BoxElement)oldChannel));

                cmds.Add(new CmdAddLink(measElem, ddChannel as BoxElement));
                var cmd = new CmdActionList(cmds, String.Format(Resources.strLinkChn2ME, ddChannel.Name, measElem.Name));
                CmdStack.add(cmd);
            }

            internal ContextManagerGauge(NORREFENBase norrefenBase, BoxElementSet labels)
                : base(norrefenBase, labels)
            { }

            /// <summary>
            /// Builds on the base menu and trims it, so the user sees only the action that fits the
            /// element's current link state.
            /// </summary>
            protected override ContextMenuStrip BuildMenu()
            {
                var menu = base.BuildMenu();
                var measElem = (MeasurementElement)NorrefenBase.MeasurementElement;
                // Linked elements keep only Replace and unlinked elements keep only Add, so at
                // most one of the two entries is left. The string indexer returns null for a
                // missing key, and ?. then skips the Dispose.
                if (measElem.isLinked())        // replace instead of add
                {
                    menu.Items[AddMenuName]?.Dispose();
                    menu.Items.RemoveByKey(AddMenuName);
                }
                else                            // add instead of replace
                {
                    menu.Items[ReplaceMenuName]?.Dispose();
                    menu.Items.RemoveByKey(ReplaceMenuName);
                }

                return menu;
            }
            /// <summary>
            /// Clicks on the base class's Add and Replace items are routed to the local relinking
            /// methods here.
            /// </summary>
            private protected override void mnuItemAdd(object sender, EventArgs e)
            {
                addElement();
            }
            private protected override void mnuItemReplace(object sender, EventArgs e)
            {
                replaceElement();
            }
        }

        /// <summary>
        /// Offers a change-to entry for each type in NORREFENChannel.ChannelCanChangeTo except the
        /// element's current type. The LINQ query is deferred, so new menu items are created each
        /// time the result is enumerated, not when this method returns.
        /// </summary>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            var Result = NORREFENChannel.ChannelCanChangeTo.Where(x => x.Item1 != MeasurementElement.GetType())
                                           .Select(x => CreateChangeTo(x.Item1, x.Item2, x.Item3));

            return Result;
        }

        /// <summary>
        /// A right-button drop opens a menu instead of adding straight away; any other button falls
        /// back to the base drop handling.
        /// </summary>
        internal override void AddElements(BoxElementSet labels)
        {
            if (mMouseButtonDrop == MouseButtons.Right)  // context menu
            {
                // The previous manager is disposed before a new one replaces it, so repeated
                // right-drops do not leave earlier managers undisposed.
                MenuContextManager?.Dispose();
                MenuContextManager = new ContextManagerGauge(this, labels);
            }
            else
                base.AddElements(labels);
        }

        private protected override void SetPropertiesCtrl()
        {
            GaugeLinear norrefenCtrl;

            // This applies only to linear controls. A MeasurementHorizBargraphElement lays out
            // both the bar and the scale text horizontally, and every other element lays them out
            // vertically.
            norrefenCtrl = this.NORREFENControl as GaugeLinear;       // make Text oriented like area
            if (norrefenCtrl != null)
            {
                var oriented = ((MeasurementElement is MeasurementHorizBargraphElement) ? Orientation.Horizontal : Orientation.Vertical);
                norrefenCtrl.ScaleDescriptionOrientation = oriented;
                norrefenCtrl.Orientation = oriented;
            }

            // The pattern order matters. Gauge elements get the circular setup, temperature
            // elements get the linear setup in thermometer mode, and every other element gets the
            // plain linear setup, which expects a MeasurementElementLinearScale.
            switch (MeasurementElement)
            {
                case MeasurementGaugeElement gauge:
                    SetCircularGaugeProperties();
                    break;

                case MeasurementTempElement temp:
                    SetLinearGaugeProperties(true);
                    break;

                default:
                    SetLinearGaugeProperties(false);
                    break;
            }

            // The base settings are applied after the type-specific ones.
            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Runs the base update first, then shows the linked source's latest reading on the needle
        /// or bar.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            base.cyclicUpdateData();

            var source = mCurrentlyLinkedSource as RaceCon.Model.Signals.Channel;
            // Sources that are not a Channel, and channels without a valid measured value, are
            // skipped, so the control keeps showing its last value.
            if (source != null && source.isMeasuredValueValid())
            {
                // Channels with verbal conversion supply their converted value and all other
                // channels supply the physical value. The rounding uses the channel's own decimal
                // count, and only the numeric output is used; the string output is discarded.
                var ValType = (source.isVerbalConversion() ? ValueObjectType.Converted : ValueObjectType.Physical);
                source.getValueObject(ValType, source.getFormatValueDecimalCount(), out double decimalValue, out string stringValue);
                // The control is cast according to the element type, following the same split as
                // SetPropertiesCtrl.
                if (MeasurementElement is MeasurementGaugeElement)
                    ((NORREFEN.Ixdalin.Controls.Gauge)this.NORREFENControl).Value = decimalValue;
                else
                    ((NORREFEN.Ixdalin.Controls.GaugeLinear)this.NORREFENControl).Value = decimalValue;
            }
        }

        /// <summary>
        /// Copies every circular-gauge setting from the MeasurementGaugeElement onto the Gauge
        /// control, grouped as image, alarm, text, scale, arrow and value-follow segments.
        /// </summary>
        private void SetCircularGaugeProperties()
        {
            NORREFEN.Ixdalin.Controls.Gauge norrefenCtrl = (NORREFEN.Ixdalin.Controls.Gauge)this.NORREFENControl;
            MeasurementGaugeElement mElmt = (MeasurementGaugeElement)MeasurementElement;

            // The background is forced to transparent here rather than taken from the element.
            norrefenCtrl.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.Transparent);

            norrefenCtrl.DrawingMode = mElmt.DrawingMode;
            norrefenCtrl.GaugeBackgroundImageIndex = mElmt.GaugeBackgroundImageIndex;
            norrefenCtrl.GaugeEffectImageIndex = mElmt.GaugeEffectImageIndex;
            norrefenCtrl.GaugeImageRotate = mElmt.GaugeImageRotate;

            // AlarmBlinking
            norrefenCtrl.AlarmBlinking = mElmt.AlarmBlinking;
            norrefenCtrl.AlarmLowEnabled = mElmt.AlarmLowEnabled;
            norrefenCtrl.AlarmHighEnabled = mElmt.AlarmHighEnabled;
            norrefenCtrl.AlarmLow = mElmt.AlarmLow; ;
            norrefenCtrl.AlarmHigh = mElmt.AlarmHigh;
            norrefenCtrl.AlarmHighColor = mElmt.AlarmHighColor;
            norrefenCtrl.AlarmLowColor = mElmt.AlarmLowColor;
            norrefenCtrl.AlarmLayerColorAlpha = mElmt.AlarmLayerColorAlpha;
            norrefenCtrl.AlarmFrontiersColorAlpha = mElmt.AlarmFrontiersColorAlpha;
            norrefenCtrl.AlarmFrontiersDashStyle = mElmt.AlarmFrontiersDashStyle;
            norrefenCtrl.AlarmFrontiersHeight = mElmt.AlarmFrontiersHeight;
            norrefenCtrl.AlarmFrontiersRadius = mElmt.AlarmFrontiersRadius;
            norrefenCtrl.AlarmFrontiersStyle = mElmt.AlarmFrontiersStyle;
            norrefenCtrl.AlarmFrontiersWidth = mElmt.AlarmFrontiersWidth;

            // Value Text
            norrefenCtrl.ValueTextFont = mElmt.ValueTextFont;
            norrefenCtrl.ValueTextPositionPercent = mElmt.ValueTextPositionPercent;
            norrefenCtrl.ValueTextVisible = mElmt.ValueTextVisible;

            // Channel Name
            norrefenCtrl.ChannelNameFont = mElmt.ChannelNameFont;
            norrefenCtrl.ChannelNamePositionPercent = mElmt.ChannelNamePositionPercent;
            // The displayed channel name and unit come from the element's own Name and Unit, not
            // from the linked channel.
            norrefenCtrl.ChannelName = mElmt.Name;
            norrefenCtrl.ChannelNameVisible = mElmt.ChannelNameVisible;

            // Channel Unit
            norrefenCtrl.ChannelUnitFont = mElmt.ChannelUnitFont;
            norrefenCtrl.ChannelUnitPositionPercent = mElmt.ChannelUnitPositionPercent;
            norrefenCtrl.ChannelUnit = mElmt.Unit;
            norrefenCtrl.ChannelUnitVisible = mElmt.ChannelUnitVisible;

            // Scale
            norrefenCtrl.ScaleDescriptionColor = mElmt.ScaleDescriptionColor;
            norrefenCtrl.ScaleIntervalColor = mElmt.ScaleIntervalColor;
            norrefenCtrl.ScaleDescriptionFont = mElmt.ScaleDescriptionFont;
            norrefenCtrl.ScaleDescriptionVisible = mElmt.ScaleDescriptionVisible;
            norrefenCtrl.ScaleMin = mElmt.ScaleMin;
            norrefenCtrl.ScaleMax = mElmt.ScaleMax;
            norrefenCtrl.ScaleDecimalPlaces = mElmt.ScaleDecimalPlaces;
            norrefenCtrl.ScalePositionPercent = mElmt.ScalePositionPercent;
            norrefenCtrl.ScaleInterval = mElmt.ScaleInterval;
            norrefenCtrl.ScaleIntervalColor = mElmt.ScaleIntervalColor;
            norrefenCtrl.ScaleColorSegments = mElmt.ScaleColorSegments;
            norrefenCtrl.ScaleAngleStart = mElmt.ScaleAngleStart;
            norrefenCtrl.ScaleAngleDegrees = mElmt.ScaleAngleDegrees;
            norrefenCtrl.ScaleRadius = mElmt.ScaleRadius;
            // The element's Multiplier becomes the control's scale description conversion factor.
            norrefenCtrl.ScaleDescriptionConversion = mElmt.Multiplier;
            norrefenCtrl.AutoScale = mElmt.AutoScale;
            norrefenCtrl.ScaleColorSegments = mElmt.ScaleColorSegments;

            norrefenCtrl.ArrowCircleColor = mElmt.ArrowCircleColor;
            norrefenCtrl.ArrowCircleColorAlpha = mElmt.ArrowCircleColorAlpha;
            norrefenCtrl.ArrowCircleRadius = mElmt.ArrowCircleRadius;
            norrefenCtrl.ArrowCircleVisible = mElmt.ArrowCircleVisible;
            norrefenCtrl.ArrowColor = mElmt.ArrowColor;
            norrefenCtrl.ArrowColorAlpha = mElmt.ArrowColorAlpha;
            norrefenCtrl.ArrowDashStyle = mElmt.ArrowDashStyle;
            norrefenCtrl.ArrowLength = mElmt.ArrowLength;
            norrefenCtrl.ArrowLineWidth = mElmt.ArrowLineWidth;
            norrefenCtrl.ArrowStyle = mElmt.ArrowStyle;
            norrefenCtrl.ArrowVisible = mElmt.ArrowVisible;

            norrefenCtrl.ValueFollowSegments = mElmt.ValueFollowSegments;
            norrefenCtrl.ValueFollowSegmentsBorderColor = mElmt.ValueFollowSegmentsBorderColor;
            norrefenCtrl.ValueFollowSegmentsBorderWidth = mElmt.ValueFollowSegmentsBorderWidth;
            norrefenCtrl.ValueFollowSegmentsCount = mElmt.ValueFollowSegmentsCount;
            norrefenCtrl.ValueFollowSegmentsGap = mElmt.ValueFollowSegmentsGap;
            norrefenCtrl.ValueFollowSegmentsRadius = mElmt.ValueFollowSegmentsRadius;
            norrefenCtrl.ValueFollowSegmentsRadiusWidth = mElmt.ValueFollowSegmentsRadiusWidth;
            norrefenCtrl.ValueFollowSegmentsVisible = mElmt.ValueFollowSegmentsVisible;
        }

        /// <summary>
        /// Copies the linear-scale settings onto the GaugeLinear control; isThermometer is true
        /// only for temperature elements.
        /// </summary>
        private void SetLinearGaugeProperties(bool isThermometer)
        {
            NORREFEN.Ixdalin.Controls.GaugeLinear norrefenCtrl = (NORREFEN.Ixdalin.Controls.GaugeLinear)this.NORREFENControl;
            MeasurementElementLinearScale mElmt = (MeasurementElementLinearScale)MeasurementElement;

            norrefenCtrl.DrawingMode = mElmt.DrawingMode;
            norrefenCtrl.GaugeBackgroundImageIndex = mElmt.GaugeBackgroundImageIndex;
            norrefenCtrl.GaugeEffectImageIndex = mElmt.GaugeEffectImageIndex;
            norrefenCtrl.GaugeImageRotate = mElmt.GaugeImageRotate;
            // Thermometer mode is the only setting here that comes from the parameter instead of
            // the element.
            norrefenCtrl.ThermometerMode = isThermometer;

            // AlarmBlinking
            norrefenCtrl.AlarmBlinking = mElmt.AlarmBlinking;
            norrefenCtrl.AlarmLowEnabled = mElmt.AlarmLowEnabled;
            norrefenCtrl.AlarmHighEnabled = mElmt.AlarmHighEnabled;
            norrefenCtrl.AlarmLow = mElmt.AlarmLow;
            norrefenCtrl.AlarmHigh = mElmt.AlarmHigh;
            norrefenCtrl.AlarmHighColor = mElmt.AlarmHighColor;
            norrefenCtrl.AlarmLowColor = mElmt.AlarmLowColor;
            norrefenCtrl.AlarmLayerColorAlpha = mElmt.AlarmLayerColorAlpha;
            norrefenCtrl.AlarmFrontiersColorAlpha = mElmt.AlarmFrontiersColorAlpha;
            norrefenCtrl.AlarmFrontiersDashStyle = mElmt.AlarmFrontiersDashStyle;
            norrefenCtrl.AlarmFrontiersHeight = mElmt.AlarmFrontiersHeight;
            norrefenCtrl.AlarmFrontiersStyle = mElmt.AlarmFrontiersStyle;
            norrefenCtrl.AlarmFrontiersWidth = mElmt.AlarmFrontiersWidth;

            norrefenCtrl.ValueColor = mElmt.ValueColor;
            norrefenCtrl.ValueColorAlpha = mElmt.ValueColorAlpha;
            norrefenCtrl.ValueHeight = mElmt.ValueHeight;

            // Value Text
            norrefenCtrl.ValueTextFont = mElmt.ValueTextFont;
            norrefenCtrl.ValueTextPositionPercent = mElmt.ValueTextPositionPercent;
            norrefenCtrl.ValueTextVisible = mElmt.ValueTextVisible;

            // Channel Name
            norrefenCtrl.ChannelNameFont = mElmt.ChannelNameFont;
            norrefenCtrl.ChannelNamePositionPercent = mElmt.ChannelNamePositionPercent;
            norrefenCtrl.ChannelName = mElmt.Name;
            norrefenCtrl.ChannelNameVisible = mElmt.ChannelNameVisible;

            // Channel Unit
            norrefenCtrl.ChannelUnitFont = mElmt.ChannelUnitFont;
            norrefenCtrl.ChannelUnitPositionPercent = mElmt.ChannelUnitPositionPercent;
            norrefenCtrl.ChannelUnit = mElmt.Unit;

            // Besides the channel unit, linear gauges also get a separate scale unit from the
            // element.
            norrefenCtrl.ScaleUnit = mElmt.ScaleUnit;
            norrefenCtrl.ChannelUnitVisible = mElmt.ChannelUnitVisible;

            // BarGraph
            norrefenCtrl.ScaleDescriptionColor = mElmt.ScaleDescriptionColor;
            norrefenCtrl.ScaleIntervalColor = mElmt.ScaleIntervalColor;

            norrefenCtrl.ScaleIntervalColorAlpha = mElmt.ScaleIntervalColorAlpha;
            norrefenCtrl.ScaleIntervalBorderColor = mElmt.ScaleIntervalBorderColor;
            norrefenCtrl.ScaleIntervalBorderColorAlpha = mElmt.ScaleIntervalBorderColorAlpha;
            norrefenCtrl.ScaleColor = mElmt.ScaleColor;
            norrefenCtrl.ScaleColorAlpha = mElmt.ScaleColorAlpha;
            norrefenCtrl.ScaleDescriptionFont = mElmt.ScaleDescriptionFont;
            norrefenCtrl.ScaleDescriptionVisible = mElmt.ScaleDescriptionVisible;
            norrefenCtrl.ScaleMin = mElmt.ScaleMin;
            norrefenCtrl.ScaleMax = mElmt.ScaleMax;

            norrefenCtrl.ScaleDecimalPlaces = mElmt.ScaleDecimalPlaces;
            norrefenCtrl.ScaleHeight = mElmt.ScaleHeight;
            norrefenCtrl.ScaleLengthPercent = mElmt.ScaleLengthPercent;
            norrefenCtrl.ScalePositionPercent = mElmt.ScalePositionPercent;
            norrefenCtrl.ScaleInterval = mElmt.ScaleInterval;
            norrefenCtrl.ScaleIntervalWidth = mElmt.ScaleIntervalWidth;
            norrefenCtrl.ScaleIntervalHeight = mElmt.ScaleIntervalHeight;
            norrefenCtrl.ScaleIntervalColor = mElmt.ScaleIntervalColor;
            norrefenCtrl.ScaleIntervalColorAlpha = mElmt.ScaleIntervalColorAlpha;
            norrefenCtrl.ScaleIntervalBorderColorAlpha = mElmt.ScaleIntervalBorderColorAlpha;
            norrefenCtrl.ScaleIntervalBorderVisible = mElmt.ScaleIntervalBorderVisible;
            norrefenCtrl.ScaleColorSegments = mElmt.ScaleColorSegments;
            norrefenCtrl.ScaleColorSegmentsVisible = mElmt.ScaleColorSegmentsVisible;
            norrefenCtrl.ScaleColorSegmentsBorderVisible = mElmt.ScaleColorSegmentsBorderVisible;
            // As with the circular gauge, Multiplier drives the scale description conversion.
            norrefenCtrl.ScaleDescriptionConversion = mElmt.Multiplier;
            norrefenCtrl.AutoScale = mElmt.AutoScale;
            // Unlike the circular gauge, linear gauges also show a title block, which is filled
            // from the element's title settings.
            norrefenCtrl.TitleVisible = mElmt.TitleVisible;
            norrefenCtrl.TitleFont = mElmt.TitleFont;
            norrefenCtrl.TitleForeColor = mElmt.TitleForeColor;
            norrefenCtrl.TitleBackColor = mElmt.TitleBackColor;
            norrefenCtrl.Title = mElmt.Title;
        }
    }
}
