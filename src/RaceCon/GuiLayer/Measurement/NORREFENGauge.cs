/*
 * Connects one measurement element on a measurement sheet to its gauge control, which is either a
 * circular Gauge or a GaugeLinear. SetPropertiesCtrl copies the element's stored settings onto the
 * control, and cyclicUpdateData pushes the linked channel's current value to it. Property edits
 * arrive as a name and a boxed value. Each one is routed through chained setProperty overloads,
 * first for the element model and then for the control, and the value it replaced is handed back.
 * The context menu, the ribbon buttons and a right-button drop offer ways to switch the element to
 * another display type or to link or relink a channel through undoable commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using DevExpress.XtraBars;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Common;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Class provides CustomGauges in Measurment Sheet with Context-Menu
    /// </summary>
    internal sealed class NORREFENGauge : NORREFENCommonContainer, ISupportsElementChanging
    {
        #region Construction

        /// <summary>
        /// Class constructor
        /// </summary>
        public NORREFENGauge(MeasurementBaseSheet sheet, MeasurementElementTitled measurementElement, Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
            // Copies the element's settings onto the control straight away, so a newly built
            // container never shows the control's defaults. The Try prefix suggests a guarded call
            // in the base class into the SetPropertiesCtrl override further down, but its body is
            // not shown here.
            TrySetPropertiesCtrl();
        }

        #endregion Construction

        #region implements ISupportsElementChanging

        /// <summary>
        /// returns a selection of ToolStripMenuItem to change the type of <see cref="MeasurementElement"/>
        /// </summary>
        public ToolStripMenuItem[] getElementAlternatives()
        {
            // One handler is shared by every menu item. The items differ only in text, image and
            // Tag, so the handler tells them apart by the sender's Tag.
            EventHandler onChange = onMeasurementElementChange;

            // Offers one item for each target display type except those the current element
            // already passes an "is" test for. Because "is" also matches subclasses, an element
            // type that derives from one of these targets hides that target as well.
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
            
            // The current element is never offered as a target for itself. For example, a
            // MeasurementGaugeElement gets no circular-gauge item, but it does get the bargraph,
            // temperature, label, numeric, bit and chart items.
            if (!(mMeasurementElement is MeasurementGaugeElement))
            {
                // The Tag holds the System.Type of the element type to change to. Any code that
                // reads it must compare against these exact type objects.
                ToolStripMenuItem toolStripGauge = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVCircularGauge,
                    App.Properties.Resources.gauge_16, onChange)
                {
                    Tag = typeof(MeasurementGaugeElement)
                };
                // Items are added in a fixed order: circular, horizontal bar, temperature,
                // vertical bar, label, numeric, bit, chart. The menu shows them in that order.
                items.Add(toolStripGauge);
            }
            // The horizontal bargraph item is left out only when the element already is one. A
            // vertical bargraph still gets it, even though both are drawn by the same GaugeLinear
            // control in SetPropertiesCtrl.
            if (!(mMeasurementElement is MeasurementHorizBargraphElement))
            {
                ToolStripMenuItem toolStripHorzBar = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVHorzGauge,
                    App.Properties.Resources.horiz_bargraph_16, onChange)
                {
                    Tag = typeof(MeasurementHorizBargraphElement)
                };
                items.Add(toolStripHorzBar);
            }
            // The temperature target also maps onto a GaugeLinear. It differs from the vertical
            // bargraph only through the thermometer flag set in SetLinearGaugeProperties.
            if (!(mMeasurementElement is MeasurementTempElement))
            {
                ToolStripMenuItem toolStripTemperature = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVTempGauge,
                    App.Properties.Resources.temp_16, onChange)
                {
                    Tag = typeof(MeasurementTempElement)
                };
                items.Add(toolStripTemperature);
            }

            // The vertical bargraph uses the same linear control with vertical orientation.
            // SetPropertiesCtrl picks vertical for every element that is not a horizontal
            // bargraph.
            if (!(mMeasurementElement is MeasurementVertBargraphElement))
            {
                ToolStripMenuItem toolStripVertBar = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVVertGauge,
                    App.Properties.Resources.vert_bargraph_16, onChange)
                {
                    Tag = typeof(MeasurementVertBargraphElement)
                };
                items.Add(toolStripVertBar);
            }

            // The measurement label, numeric, bit and chart targets lead away from gauge drawing.
            // This class has no property-copy branch for them in SetPropertiesCtrl.
            if (!(mMeasurementElement is MeasurementChannelElement))
            {
                ToolStripMenuItem toolStripMeasLabel = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVMeasLabel,
                    App.Properties.Resources.muv_element_02_16x16, onChange)
                {
                    Tag = typeof(MeasurementChannelElement)
                };
                items.Add(toolStripMeasLabel);
            }
            // The numeric indicator follows the same pattern: it is left out only when the element
            // already passes the type test.
            if (!(mMeasurementElement is MeasurementNumericElement))
            {
                ToolStripMenuItem toolStripNumeric = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVNumGauge,
                    App.Properties.Resources.numeric_indicator_16, onChange)
                {
                    Tag = typeof(MeasurementNumericElement)
                };
                items.Add(toolStripNumeric);
            }
            // The bit LED alternative has the same structure as the items above.
            if (!(mMeasurementElement is MeasurementBitElement))
            {
                ToolStripMenuItem toolStripBitLed = new ToolStripMenuItem(
                    App.Properties.Resources.strMuVBitLED,
                    App.Properties.Resources.fehlerbit_element_16x16, onChange)
                {
                    Tag = typeof(MeasurementBitElement)
                };
                items.Add(toolStripBitLed);
            }
            // The chart item is the last one, so it always sits at the end of the returned array
            // whenever it is present.
            if (!(mMeasurementElement is MeasurementZGChartElement))
            {
                ToolStripMenuItem toolStripChart = new ToolStripMenuItem(
                    App.Properties.Resources.strMuvOsci,
                    App.Properties.Resources.chart_element_16x16, onChange)
                {
                    Tag = typeof(MeasurementZGChartElement)
                };
                items.Add(toolStripChart);
            }

            // The result is a new array on every call, and none of the items is kept by this
            // class. The caller owns the returned items and their disposal.
            return items.ToArray();
        }

        #endregion implements ISupportsElementChanging
        #region Overrides of NORREFENMeasurementBase

        /// <summary>
        /// handles dropped labels; a drop with the right mouse button opens the context menu
        /// </summary>
        public override void addElementLABL(BoxElementSet labels)
        {
            // mMouseButtonDrop records which button was used for the drop. Only a right-button
            // drop goes through the menu; any other button takes the base drop path unchanged.
            if (mMouseButtonDrop == MouseButtons.Right)
            {
                // Any earlier context manager is disposed before it is replaced, so only one
                // manager (and its menu) is alive per container at a time. The null-conditional
                // call covers the first right-drop, when none exists yet.
                MenuContextManager?.Dispose();
                // The dropped labels are handed to the manager, which reads the first entry when
                // Add or Replace is chosen. The actual link change is deferred until the user
                // picks a menu item.
                MenuContextManager = new ContextManagerGauge(this, labels);
            }
            else
            {
                //handle the drop event
                base.addElementLABL(labels);
            }
        }

        /// <summary>
        /// update/add CustomGauge specific groups to the ribbon
        /// </summary>
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            // The base groups are refreshed first, so these gauge-specific "change to" items are
            // added on top of whatever the base has already put into the resources.
            base.RefreshRibbonContent(resources);

            // Each call pairs a target element type with its ribbon button. The pairing must match
            // the Tag types used in getElementAlternatives, so that both entry points offer the
            // same eight conversions.
            AddChangeToItem(typeof(MeasurementGaugeElement), resources.btnCMChangeToCircular);
            AddChangeToItem(typeof(MeasurementHorizBargraphElement), resources.btnCMChangeToHorzBarGraph);
            AddChangeToItem(typeof(MeasurementTempElement), resources.btnCMChangeToTemperatur);
            AddChangeToItem(typeof(MeasurementVertBargraphElement), resources.btnCMChangeToVertBarGraph);
            AddChangeToItem(typeof(MeasurementChannelElement), resources.btnCMChangeToChannel);
            AddChangeToItem(typeof(MeasurementNumericElement), resources.btnCMChangeToNumeric);
            AddChangeToItem(typeof(MeasurementBitElement), resources.btnCMChangeToBit);
            // The chart pairing comes last, the same position the chart item takes in the context
            // menu.
            AddChangeToItem(typeof(MeasurementZGChartElement), resources.btnCMChangeToChart);

            // The arrangement "change to" entry is enabled only when at least one item link ended
            // up on it. An empty drop-down stays disabled instead of opening blank; for instance,
            // zero links gives Enabled == false.
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Registers the internal ribbon handler
        /// </summary>
        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            // The base handlers are registered before the conversion buttons.
            // UnregisterRibbonHandler removes them in the same order.
            base.RegisterRibbonHandler(resources);

            // All eight conversion buttons go to the single onChangeTo handler. Each subscription
            // here has a matching "-=" in UnregisterRibbonHandler; registering twice without
            // unregistering would call the handler twice per click.
            resources.btnCMChangeToCircular.ItemClick += onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick += onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick += onChangeTo;

            // The second group lists the same buttons as RefreshRibbonContent. Any button added to
            // one of the three methods has to be added to the other two as well.
            resources.btnCMChangeToBit.ItemClick += onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick += onChangeTo;
            resources.btnCMChangeToChart.ItemClick += onChangeTo;
            resources.btnCMChangeToChannel.ItemClick += onChangeTo;
        }

        /// <summary>
        /// Unregisters the internal ribbon handler
        /// </summary>
        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            // This mirrors RegisterRibbonHandler line for line. Removal works because the same
            // method group, onChangeTo on this instance, is used, so the delegates compare equal.
            base.UnregisterRibbonHandler(resources);

            // Each "-=" does nothing if the handler was never attached, so calling this without a
            // preceding register does not throw.
            resources.btnCMChangeToCircular.ItemClick -= onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick -= onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick -= onChangeTo;

            resources.btnCMChangeToBit.ItemClick -= onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick -= onChangeTo;
            resources.btnCMChangeToChart.ItemClick -= onChangeTo;
            resources.btnCMChangeToChannel.ItemClick -= onChangeTo;
        }

        #endregion Overrides of NORREFENMeasurementBase
        #region Overrides of NORREFENCommonContainer

        /// <summary>
        /// update the GUI control with its fixed properties
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // Orientation is set for any GaugeLinear control before the per-type copy. This runs
            // regardless of which element type is attached, as long as the control is linear.
            if (mNORREFENControl is GaugeLinear gaugectrlLinear)
            {
                // Only a horizontal bargraph is horizontal. Every other element shown on a linear
                // control, including the temperature element, gets vertical orientation.
                Orientation orientationNew = mMeasurementElement is MeasurementHorizBargraphElement
                    ? Orientation.Horizontal
                    : Orientation.Vertical;
                // The scale description orientation always follows the bar orientation, so labels
                // run along the bar.
                gaugectrlLinear.ScaleDescriptionOrientation = orientationNew;
                gaugectrlLinear.Orientation = orientationNew;

            }
            
            // The branches are tested in order and at most one runs. An element that matches none
            // of the four types (for example a numeric or bit element) gets no gauge-specific
            // copy, only the base step below.
            if (mMeasurementElement is MeasurementGaugeElement)
            {
                // The circular copy itself checks that both the control and the element have the
                // expected types, and returns early on a mismatch.
                SetCircularGaugeProperties();
            }
            else if (mMeasurementElement is MeasurementHorizBargraphElement)
            {
                // Horizontal and vertical bargraphs share the linear copy with thermometer mode
                // off. They differ only in the orientation already set above.
                SetLinearGaugeProperties(false);
            }
            else if (mMeasurementElement is MeasurementVertBargraphElement)
            {
                // The vertical bargraph uses the same call as the horizontal one; the orientation
                // chosen earlier is what sets them apart.
                SetLinearGaugeProperties(false);
            }
            else if (mMeasurementElement is MeasurementTempElement)
            {
                // Only the temperature element turns thermometer mode on. This flag is derived
                // from the element type here and is not read from the element.
                SetLinearGaugeProperties(true);
            }

            // The base copy runs last. If the base also sets any property touched above, the base
            // value is the one left on the control.
            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Sets the property value of the specified TOP MeasurementElement
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Handlers are tried in a fixed order and the first one that returns true ends the
            // search. The base class therefore takes priority for any property name it also knows.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld)) return true;
            // The "as" cast yields null when the element is not a circular gauge element. The
            // setter then returns false at once and the search moves on to the linear-scale
            // setter.
            if (setProperty(element as MeasurementGaugeElement, name, valueNew, ref valueOld)) return true;
            // For example, "ScaleAngleStart" on a linear element: the circular setter gets null,
            // the linear setter has no such case, so the method returns false (unless the base
            // handled it).
            if (setProperty(element as MeasurementElementLinearScale, name, valueNew, ref valueOld)) return true;
            // False tells the caller that no setter recognised the name for this element. In that
            // case valueOld has not been written by any of the overloads here.
            return false;
        }

        /// <summary>
        /// Sets the property value of the specified GUI control
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            // This is the control-side chain in the same order: base first, then circular Gauge,
            // then GaugeLinear, with the first success winning.
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld)) return true;
            // A GaugeLinear fails this "as Gauge" test unless it derives from Gauge; that
            // relationship is not visible here, so each overload guards itself with its own null
            // check.
            if (setProperty(ctrl as Gauge, name, valueNew, ref valueOld)) return true;
            if (setProperty(ctrl as GaugeLinear, name, valueNew, ref valueOld)) return true;
            // It returns false when neither control setter knows the name, or when the control is
            // neither a Gauge nor a GaugeLinear.
            return false;
        }

        /// <summary>
        /// update content of controls independently on their visibility
        /// </summary>
        internal override void cyclicUpdateData()
        {
            // The whole update is wrapped so that a failure in one element's refresh does not
            // escape to the cyclic caller.
            try
            {

            // The base update runs first. It is expected to maintain mCurrentlyLinkedSource, which
            // is read next.
            base.cyclicUpdateData();
            
            // The value is pushed only when a channel is linked and reports a valid measurement.
            // Otherwise the control keeps the last value it was given; for example, after an
            // invalid sample the needle stays where it was.
            if (mCurrentlyLinkedSource is IDragDropChannelType channelType && channelType.isMeasuredValueValid())
            {
                // The channel is asked for its physical value, using its format decimal count
                // narrowed to int. The numeric result arrives in pMeas and the second output is
                // discarded.
                channelType.getValueObject(
                    channelType.isVerbalConversion()
                        ? ValueObjectType.Physical
                        : ValueObjectType.Physical, (int) channelType.getFormatValueDecimalCount(),
                    out double pMeas, out _);

                // A circular element writes to the Gauge control. Every other element type reaches
                // the else branch, which casts the control to GaugeLinear; if that explicit cast
                // fails it throws InvalidCastException, which the surrounding catch absorbs.
                if (mMeasurementElement is MeasurementGaugeElement)
                {
                    ((Gauge) mNORREFENControl).Value = pMeas;
                }
                else
                {
                    ((GaugeLinear) mNORREFENControl).Value = pMeas;
                }
            }
            }
            catch
            {
            }
        }

        /// <summary>
        /// <br/> sets the custom control specific NORREFENControl properties related to a CircularGauge
        /// </summary>
        private void SetCircularGaugeProperties()
        {
            // Both type tests must pass. If either the control is not a Gauge or the element is
            // not a MeasurementGaugeElement, nothing is copied and the control keeps its current
            // look.
            if (!(mNORREFENControl is Gauge gaugectrl
                  && mMeasurementElement is MeasurementGaugeElement meas))
            {
                return;
            }
            
			// The circular control is made transparent here on every copy. The linear path sets no
			// BackColor, because its container colours travel through BackColorContainer and
			// ForeColorContainer.
			gaugectrl.BackColor = Color.FromKnownColor(KnownColor.Transparent);
            // Image-related settings are copied first: drawing mode, the background and effect
            // image indices, and rotation.
            gaugectrl.DrawingMode = meas.DrawingMode;
            gaugectrl.GaugeBackgroundImageIndex = meas.GaugeBackgroundImageIndex;
            gaugectrl.GaugeEffectImageIndex = meas.GaugeEffectImageIndex;
            gaugectrl.GaugeImageRotate = meas.GaugeImageRotate;

            // The alarm block copies enable flags, thresholds, colours, alpha values and frontier
            // geometry. The alpha values are byte-typed (0–255) on the element and the control
            // alike, judging by the setters below.
            gaugectrl.AlarmBlinking = meas.AlarmBlinking;
            gaugectrl.AlarmLowEnabled = meas.AlarmLowEnabled;
            gaugectrl.AlarmHighEnabled = meas.AlarmHighEnabled;
            gaugectrl.AlarmLow = meas.AlarmLow;
            gaugectrl.AlarmHigh = meas.AlarmHigh;
            gaugectrl.AlarmHighColor = meas.AlarmHighColor;
            gaugectrl.AlarmLowColor = meas.AlarmLowColor;
            gaugectrl.AlarmLayerColorAlpha = meas.AlarmLayerColorAlpha;
            gaugectrl.AlarmFrontiersColorAlpha = meas.AlarmFrontiersColorAlpha;
            gaugectrl.AlarmFrontiersDashStyle = meas.AlarmFrontiersDashStyle;
            gaugectrl.AlarmFrontiersHeight = meas.AlarmFrontiersHeight;
            gaugectrl.AlarmFrontiersRadius = meas.AlarmFrontiersRadius;
            gaugectrl.AlarmFrontiersStyle = meas.AlarmFrontiersStyle;
            gaugectrl.AlarmFrontiersWidth = meas.AlarmFrontiersWidth;

            // This copies the value text look; the value itself is supplied by cyclicUpdateData,
            // not here.
            gaugectrl.ValueTextFont = meas.ValueTextFont;
            gaugectrl.ValueTextPositionPercent = meas.ValueTextPositionPercent;
            gaugectrl.ValueTextVisible = meas.ValueTextVisible;

            // These are the channel name label settings.
            gaugectrl.ChannelNameFont = meas.ChannelNameFont;
            gaugectrl.ChannelNamePositionPercent = meas.ChannelNamePositionPercent;
            // The caption shown as channel name is the element's own Name, not the linked
            // channel's name, so renaming the element renames the caption.
            gaugectrl.ChannelName = meas.Name;
            gaugectrl.ChannelNameVisible = meas.ChannelNameVisible;

            // These are the unit label settings, copied the same way as the name label.
            gaugectrl.ChannelUnitFont = meas.ChannelUnitFont;
            gaugectrl.ChannelUnitPositionPercent = meas.ChannelUnitPositionPercent;
            // The unit text comes from the element's Unit, the same field the "ChannelUnit"/"Unit"
            // aliases write in the setters below.
            gaugectrl.ChannelUnit = meas.Unit;
            gaugectrl.ChannelUnitVisible = meas.ChannelUnitVisible;

            // The scale block covers range, decimals, position, interval, colour segments and the
            // circular geometry (start angle, sweep in degrees, radius).
            gaugectrl.ScaleDescriptionColor = meas.ScaleDescriptionColor;
            gaugectrl.ScaleIntervalColor = meas.ScaleIntervalColor;
            gaugectrl.ScaleDescriptionFont = meas.ScaleDescriptionFont;
            gaugectrl.ScaleDescriptionVisible = meas.ScaleDescriptionVisible;
            // ScaleMin and ScaleMax are copied as stored. No ordering check between them happens
            // here.
            gaugectrl.ScaleMin = meas.ScaleMin;
            gaugectrl.ScaleMax = meas.ScaleMax;
            gaugectrl.ScaleDecimalPlaces = meas.ScaleDecimalPlaces;
            gaugectrl.ScalePositionPercent = meas.ScalePositionPercent;
            gaugectrl.ScaleInterval = meas.ScaleInterval;
            gaugectrl.ScaleIntervalColor = meas.ScaleIntervalColor;
            gaugectrl.ScaleColorSegments = meas.ScaleColorSegments;
            // The start angle is a signed int and the sweep is an unsigned uint, matching the
            // casts in the setters for "ScaleAngleStart" and "ScaleAngleDegrees".
            gaugectrl.ScaleAngleStart = meas.ScaleAngleStart;
            gaugectrl.ScaleAngleDegrees = meas.ScaleAngleDegrees;
            gaugectrl.ScaleRadius = meas.ScaleRadius;

            // The element's Multiplier becomes the control's ScaleDescriptionConversion. The same
            // pairing appears as the "ScaleDescriptionConversion"/"Multiplier" alias in the
            // setters.
            gaugectrl.ScaleDescriptionConversion = meas.Multiplier;
            gaugectrl.AutoScale = meas.AutoScale;
            gaugectrl.ScaleColorSegments = meas.ScaleColorSegments;

            // These are the needle (arrow) settings and its hub circle.
            gaugectrl.ArrowCircleColor = meas.ArrowCircleColor;
            gaugectrl.ArrowCircleColorAlpha = meas.ArrowCircleColorAlpha;
            gaugectrl.ArrowCircleRadius = meas.ArrowCircleRadius;
            gaugectrl.ArrowCircleVisible = meas.ArrowCircleVisible;
            gaugectrl.ArrowColor = meas.ArrowColor;
            gaugectrl.ArrowColorAlpha = meas.ArrowColorAlpha;
            gaugectrl.ArrowDashStyle = meas.ArrowDashStyle;
            gaugectrl.ArrowLength = meas.ArrowLength;
            gaugectrl.ArrowLineWidth = meas.ArrowLineWidth;
            gaugectrl.ArrowStyle = meas.ArrowStyle;
            gaugectrl.ArrowVisible = meas.ArrowVisible;

            // These are the value-following segment ring settings, which exist only on the
            // circular gauge.
            gaugectrl.ValueFollowSegments = meas.ValueFollowSegments;
            gaugectrl.ValueFollowSegmentsBorderColor = meas.ValueFollowSegmentsBorderColor;
            gaugectrl.ValueFollowSegmentsBorderWidth = meas.ValueFollowSegmentsBorderWidth;
            gaugectrl.ValueFollowSegmentsCount = meas.ValueFollowSegmentsCount;
            gaugectrl.ValueFollowSegmentsGap = meas.ValueFollowSegmentsGap;
            gaugectrl.ValueFollowSegmentsRadius = meas.ValueFollowSegmentsRadius;
            gaugectrl.ValueFollowSegmentsRadiusWidth = meas.ValueFollowSegmentsRadiusWidth;
            gaugectrl.ValueFollowSegmentsVisible = meas.ValueFollowSegmentsVisible;
        }

        /// <summary>
        /// <br/> sets the custom control specific NORREFENControl properties related to a LinearGauge
        /// </summary>
        private void SetLinearGaugeProperties(bool isThermometer)
        {
            // Same guard pattern as the circular copy. Here the element only has to be a
            // MeasurementElementLinearScale, so the horizontal, vertical and temperature elements
            // all pass if they derive from it.
            if (!(NORREFENControl is GaugeLinear gaugectrl
                  && mMeasurementElement is MeasurementElementLinearScale meas))
            {
                return;
            }

            gaugectrl.DrawingMode = meas.DrawingMode;
            gaugectrl.GaugeBackgroundImageIndex = meas.GaugeBackgroundImageIndex;
            gaugectrl.GaugeEffectImageIndex = meas.GaugeEffectImageIndex;
            gaugectrl.GaugeImageRotate = meas.GaugeImageRotate;
            // Thermometer mode is taken from the argument and not from the element. It is
            // therefore decided by the element type in SetPropertiesCtrl: true for temperature,
            // false for both bargraphs.
            gaugectrl.ThermometerMode = isThermometer;

            // The alarm block matches the circular one except that there is no
            // AlarmFrontiersRadius, which has no case in the linear setters either.
            gaugectrl.AlarmBlinking = meas.AlarmBlinking;
            gaugectrl.AlarmLowEnabled = meas.AlarmLowEnabled;
            gaugectrl.AlarmHighEnabled = meas.AlarmHighEnabled;
            gaugectrl.AlarmLow = meas.AlarmLow;
            gaugectrl.AlarmHigh = meas.AlarmHigh;
            gaugectrl.AlarmHighColor = meas.AlarmHighColor;
            gaugectrl.AlarmLowColor = meas.AlarmLowColor;
            gaugectrl.AlarmLayerColorAlpha = meas.AlarmLayerColorAlpha;
            gaugectrl.AlarmFrontiersColorAlpha = meas.AlarmFrontiersColorAlpha;
            gaugectrl.AlarmFrontiersDashStyle = meas.AlarmFrontiersDashStyle;
            gaugectrl.AlarmFrontiersHeight = meas.AlarmFrontiersHeight;
            gaugectrl.AlarmFrontiersStyle = meas.AlarmFrontiersStyle;
            gaugectrl.AlarmFrontiersWidth = meas.AlarmFrontiersWidth;

            // The filled bar's own colour, alpha and thickness are linear-only settings with no
            // counterpart on the circular gauge.
            gaugectrl.ValueColor = meas.ValueColor;
            gaugectrl.ValueColorAlpha = meas.ValueColorAlpha;
            gaugectrl.ValueHeight = meas.ValueHeight;
            gaugectrl.ValueTextFont = meas.ValueTextFont;
            gaugectrl.ValueTextPositionPercent = meas.ValueTextPositionPercent;
            gaugectrl.ValueTextVisible = meas.ValueTextVisible;

            gaugectrl.ChannelNameFont = meas.ChannelNameFont;
            gaugectrl.ChannelNamePositionPercent = meas.ChannelNamePositionPercent;
            // As on the circular gauge, the caption is the element's Name.
            gaugectrl.ChannelName = meas.Name;
            gaugectrl.ChannelNameVisible = meas.ChannelNameVisible;

            gaugectrl.ChannelUnitFont = meas.ChannelUnitFont;
            gaugectrl.ChannelUnitPositionPercent = meas.ChannelUnitPositionPercent;
            gaugectrl.ChannelUnit = meas.Unit;
            // ScaleUnit is a linear-only text shown on the scale. It is separate from ChannelUnit,
            // which is copied on the line before.
            gaugectrl.ScaleUnit = meas.ScaleUnit;
            gaugectrl.ChannelUnitVisible = meas.ChannelUnitVisible;

            gaugectrl.ScaleDescriptionColor = meas.ScaleDescriptionColor;
            gaugectrl.ScaleIntervalColor = meas.ScaleIntervalColor;
            gaugectrl.ScaleIntervalColorAlpha = meas.ScaleIntervalColorAlpha;
            gaugectrl.ScaleIntervalBorderColor = meas.ScaleIntervalBorderColor;
            gaugectrl.ScaleIntervalBorderColorAlpha = meas.ScaleIntervalBorderColorAlpha;
            // The linear scale carries its own colour and alpha as well as border and visibility
            // flags for interval marks and colour segments.
            gaugectrl.ScaleColor = meas.ScaleColor;
            gaugectrl.ScaleColorAlpha = meas.ScaleColorAlpha;
            gaugectrl.ScaleDescriptionFont = meas.ScaleDescriptionFont;
            gaugectrl.ScaleDescriptionVisible = meas.ScaleDescriptionVisible;
            // These are the range and formatting values, copied unchanged from the element.
            gaugectrl.ScaleMin = meas.ScaleMin;
            gaugectrl.ScaleMax = meas.ScaleMax;
            gaugectrl.ScaleDecimalPlaces = meas.ScaleDecimalPlaces;
            gaugectrl.ScaleHeight = meas.ScaleHeight;
            gaugectrl.ScaleLengthPercent = meas.ScaleLengthPercent;
            gaugectrl.ScalePositionPercent = meas.ScalePositionPercent;
            gaugectrl.ScaleInterval = meas.ScaleInterval;
            gaugectrl.ScaleIntervalWidth = meas.ScaleIntervalWidth;
            gaugectrl.ScaleIntervalHeight = meas.ScaleIntervalHeight;
            gaugectrl.ScaleIntervalColor = meas.ScaleIntervalColor;
            gaugectrl.ScaleIntervalColorAlpha = meas.ScaleIntervalColorAlpha;
            gaugectrl.ScaleIntervalBorderColorAlpha = meas.ScaleIntervalBorderColorAlpha;
            gaugectrl.ScaleIntervalBorderVisible = meas.ScaleIntervalBorderVisible;
            gaugectrl.ScaleColorSegments = meas.ScaleColorSegments;
            gaugectrl.ScaleColorSegmentsVisible = meas.ScaleColorSegmentsVisible;
            gaugectrl.ScaleColorSegmentsBorderVisible = meas.ScaleColorSegmentsBorderVisible;
            // The same Multiplier to ScaleDescriptionConversion mapping is used as for the
            // circular gauge.
            gaugectrl.ScaleDescriptionConversion = meas.Multiplier;
            gaugectrl.AutoScale = meas.AutoScale;

            // The title block exists only on the linear control, and its text comes from the
            // element's Title.
            gaugectrl.TitleVisible = meas.TitleVisible;
            gaugectrl.TitleFont = meas.TitleFont;
            gaugectrl.TitleForeColor = meas.TitleForeColor;
            gaugectrl.TitleBackColor = meas.TitleBackColor;
            gaugectrl.Title = meas.Title;
        }

        #endregion Overrides of NORREFENCommonContainer
        #region SetProperties
        /// <summary>
        /// Maps a property name onto the circular gauge element. It returns true when the name was
        /// handled, storing the prior value in valueOld before assigning. It returns false for a
        /// null element or an unknown name, leaving valueOld untouched so the next setter in
        /// setPropertyMEAS can try.
        /// </summary>
        private bool setProperty(MeasurementGaugeElement meas, string name, object valueNew, ref object valueOld)
        {
            // A null element means the "as" cast in setPropertyMEAS failed, so this overload
            // simply declines.
            if (meas == null) return false;
            // A switch on a string compares ordinally and case-sensitively: "alarmLow" would fall
            // through to default and return false.
            switch (name)
            {
                // Each case reads the old value first and then assigns. The assignment unboxes
                // valueNew with an explicit cast, so the boxed type has to match exactly; for
                // example, a boxed int 5 given for "AlarmLow" throws InvalidCastException, while
                // 5.0 works.
                case "DrawingMode":
                    valueOld = meas.DrawingMode;
                    meas.DrawingMode = (DrawingModes)valueNew;
                    return true;
                case "GaugeBackgroundImageIndex":
                    valueOld = meas.GaugeBackgroundImageIndex;
                    meas.GaugeBackgroundImageIndex = (uint)valueNew;
                    return true;
                case "GaugeEffectImageIndex":
                    valueOld = meas.GaugeEffectImageIndex;
                    meas.GaugeEffectImageIndex = (uint)valueNew;
                    return true;
                case "GaugeImageRotate":
                    valueOld = meas.GaugeImageRotate;
                    meas.GaugeImageRotate = (RotateTypes)valueNew;
                    return true;
                case "AlarmBlinking":
                    valueOld = meas.AlarmBlinking;
                    meas.AlarmBlinking = (bool)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = meas.AlarmLowEnabled;
                    meas.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = meas.AlarmHighEnabled;
                    meas.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = meas.AlarmLow;
                    // AlarmLow and AlarmHigh are stored independently; nothing here checks that
                    // low stays below high.
                    meas.AlarmLow = (double)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = meas.AlarmHigh;
                    meas.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighColor":
                    valueOld = meas.AlarmHighColor;
                    meas.AlarmHighColor = (Color)valueNew;
                    return true;
                case "AlarmLowColor":
                    valueOld = meas.AlarmLowColor;
                    meas.AlarmLowColor = (Color)valueNew;
                    return true;
                case "AlarmLayerColorAlpha":
                    valueOld = meas.AlarmLayerColorAlpha;
                    meas.AlarmLayerColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersColorAlpha":
                    valueOld = meas.AlarmFrontiersColorAlpha;
                    meas.AlarmFrontiersColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersDashStyle":
                    valueOld = meas.AlarmFrontiersDashStyle;
                    meas.AlarmFrontiersDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "AlarmFrontiersHeight":
                    valueOld = meas.AlarmFrontiersHeight;
                    meas.AlarmFrontiersHeight = (uint)valueNew;
                    return true;
                case "AlarmFrontiersRadius":
                    valueOld = meas.AlarmFrontiersRadius;
                    meas.AlarmFrontiersRadius = (uint)valueNew;
                    return true;
                case "AlarmFrontiersStyle":
                    valueOld = meas.AlarmFrontiersStyle;
                    meas.AlarmFrontiersStyle = (AlarmFrontierStyles)valueNew;
                    return true;
                case "AlarmFrontiersWidth":
                    valueOld = meas.AlarmFrontiersWidth;
                    meas.AlarmFrontiersWidth = (uint)valueNew;
                    return true;
                case "ValueTextFont":
                    valueOld = meas.ValueTextFont;
                    meas.ValueTextFont = (Font)valueNew;
                    return true;
                case "ValueTextPositionPercent":
                    valueOld = meas.ValueTextPositionPercent;
                    meas.ValueTextPositionPercent = (Point)valueNew;
                    return true;
                case "ValueTextVisible":
                    valueOld = meas.ValueTextVisible;
                    meas.ValueTextVisible = (bool)valueNew;
                    return true;
                case "ChannelNameFont":
                    valueOld = meas.ChannelNameFont;
                    meas.ChannelNameFont = (Font)valueNew;
                    return true;
                case "ChannelNamePositionPercent":
                    valueOld = meas.ChannelNamePositionPercent;
                    meas.ChannelNamePositionPercent = (Point)valueNew;
                    return true;
                // Both the control-side name "ChannelName" and the element-side name "Name" land
                // on the element's Name.
                case "ChannelName":
                case "Name":
                    valueOld = meas.Name;
                    // The requested name passes through GetValidName with the parent as context,
                    // so the stored name can differ from valueNew. valueOld still receives the
                    // name as it was before the call.
                    meas.Name = meas.GetValidName((string)valueNew, meas.Parent);
                    //avoid cycling GUI update
                    if (!string.Equals(meas.Name, (string) valueNew))
                    {
                        // This runs only when validation changed the name. The control is then
                        // told the adjusted name directly, so it does not keep showing the
                        // rejected text.
                        object oldValue = null;
                        // The nested call goes through the full control chain. It uses its own
                        // throw-away old value, so the caller's valueOld stays the element's
                        // previous name.
                        setPropertyCTRL(NORREFENControl, name, meas.Name, ref oldValue);
                    }
                    return true;
                case "ChannelNameVisible":
                    valueOld = meas.ChannelNameVisible;
                    meas.ChannelNameVisible = (bool)valueNew;
                    return true;
                case "ChannelUnitFont":
                    valueOld = meas.ChannelUnitFont;
                    meas.ChannelUnitFont = (Font)valueNew;
                    return true;
                case "ChannelUnitPositionPercent":
                    valueOld = meas.ChannelUnitPositionPercent;
                    meas.ChannelUnitPositionPercent = (Point)valueNew;
                    return true;
                // Unlike Name, the unit string is stored exactly as given, with no validation
                // step.
                case "ChannelUnit":
                case "Unit":
                    valueOld = meas.Unit;
                    meas.Unit = (string)valueNew;
                    return true;
                case "ChannelUnitVisible":
                    valueOld = meas.ChannelUnitVisible;
                    meas.ChannelUnitVisible = (bool)valueNew;
                    return true;
                case "ScaleDescriptionColor":
                    valueOld = meas.ScaleDescriptionColor;
                    meas.ScaleDescriptionColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColor":
                    valueOld = meas.ScaleIntervalColor;
                    meas.ScaleIntervalColor = (Color)valueNew;
                    return true;
                case "ScaleDescriptionFont":
                    valueOld = meas.ScaleDescriptionFont;
                    meas.ScaleDescriptionFont = (Font)valueNew;
                    return true;
                case "ScaleMin":
                    valueOld = meas.ScaleMin;
                    meas.ScaleMin = (double)valueNew;
                    return true;
                case "ScaleMax":
                    valueOld = meas.ScaleMax;
                    meas.ScaleMax = (double)valueNew;
                    return true;
                case "ScaleDecimalPlaces":
                    valueOld = meas.ScaleDecimalPlaces;
                    meas.ScaleDecimalPlaces = (byte)valueNew;
                    return true;
                case "ScalePositionPercent":
                    valueOld = meas.ScalePositionPercent;
                    meas.ScalePositionPercent = (Point)valueNew;
                    return true;
                case "ScaleInterval":
                    valueOld = meas.ScaleInterval;
                    meas.ScaleInterval = (double)valueNew;
                    return true;
                // The circular element takes a ColorSegmentCollection, whereas the linear
                // overloads expect ColorSegmentLinearCollection for the same property name.
                case "ScaleColorSegments":
                    valueOld = meas.ScaleColorSegments;
                    meas.ScaleColorSegments = (ColorSegmentCollection)valueNew;
                    return true;
                case "ScaleAngleStart":
                    valueOld = meas.ScaleAngleStart;
                    meas.ScaleAngleStart = (int)valueNew;
                    return true;
                case "ScaleAngleDegrees":
                    valueOld = meas.ScaleAngleDegrees;
                    meas.ScaleAngleDegrees = (uint)valueNew;
                    return true;
                case "ScaleRadius":
                    valueOld = meas.ScaleRadius;
                    meas.ScaleRadius = (uint)valueNew;
                    return true;
                // Either alias writes Multiplier, which SetCircularGaugeProperties later copies
                // into ScaleDescriptionConversion.
                case "ScaleDescriptionConversion":
                case "Multiplier":
                    valueOld = meas.Multiplier;
                    meas.Multiplier = (double)valueNew;
                    return true;
                case "AutoScale":
                    valueOld = meas.AutoScale;
                    meas.AutoScale = (bool)valueNew;
                    return true;
                case "ArrowCircleColor":
                    valueOld = meas.ArrowCircleColor;
                    meas.ArrowCircleColor = (Color)valueNew;
                    return true;
                case "ArrowCircleColorAlpha":
                    valueOld = meas.ArrowCircleColorAlpha;
                    meas.ArrowCircleColorAlpha = (byte)valueNew;
                    return true;
                case "ArrowCircleRadius":
                    valueOld = meas.ArrowCircleRadius;
                    meas.ArrowCircleRadius = (uint)valueNew;
                    return true;
                case "ArrowCircleVisible":
                    valueOld = meas.ArrowCircleVisible;
                    meas.ArrowCircleVisible = (bool)valueNew;
                    return true;
                case "ArrowColor":
                    valueOld = meas.ArrowColor;
                    meas.ArrowColor = (Color)valueNew;
                    return true;
                case "ArrowColorAlpha":
                    valueOld = meas.ArrowColorAlpha;
                    meas.ArrowColorAlpha = (byte)valueNew;
                    return true;
                case "ArrowDashStyle":
                    valueOld = meas.ArrowDashStyle;
                    meas.ArrowDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "ArrowLength":
                    valueOld = meas.ArrowLength;
                    meas.ArrowLength = (uint)valueNew;
                    return true;
                case "ArrowLineWidth":
                    valueOld = meas.ArrowLineWidth;
                    meas.ArrowLineWidth = (uint)valueNew;
                    return true;
                case "ArrowStyle":
                    valueOld = meas.ArrowStyle;
                    meas.ArrowStyle = (ValueStyles)valueNew;
                    return true;
                case "ArrowVisible":
                    valueOld = meas.ArrowVisible;
                    meas.ArrowVisible = (bool)valueNew;
                    return true;
                case "ValueFollowSegments":
                    valueOld = meas.ValueFollowSegments;
                    meas.ValueFollowSegments = (ValueFollowSegmentCollection)valueNew;
                    return true;
                case "ValueFollowSegmentsBorderColor":
                    valueOld = meas.ValueFollowSegmentsBorderColor;
                    meas.ValueFollowSegmentsBorderColor = (Color)valueNew;
                    return true;
                case "ValueFollowSegmentsBorderWidth":
                    valueOld = meas.ValueFollowSegmentsBorderWidth;
                    meas.ValueFollowSegmentsBorderWidth = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsCount":
                    valueOld = meas.ValueFollowSegmentsCount;
                    meas.ValueFollowSegmentsCount = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsGap":
                    valueOld = meas.ValueFollowSegmentsGap;
                    meas.ValueFollowSegmentsGap = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsRadius":
                    valueOld = meas.ValueFollowSegmentsRadius;
                    meas.ValueFollowSegmentsRadius = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsRadiusWidth":
                    valueOld = meas.ValueFollowSegmentsRadiusWidth;
                    meas.ValueFollowSegmentsRadiusWidth = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsVisible":
                    valueOld = meas.ValueFollowSegmentsVisible;
                    meas.ValueFollowSegmentsVisible = (bool)valueNew;
                    return true;
                // ScaleDescriptionVisible sits at the end of the switch, but its position has no
                // effect because each case label is unique.
                case "ScaleDescriptionVisible":
                    valueOld = meas.ScaleDescriptionVisible;
                    meas.ScaleDescriptionVisible = (bool)valueNew;
                    return true;
                // Unknown names return false without touching valueOld, which lets the caller's
                // chain continue.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a property name onto a linear-scale element (horizontal, vertical or temperature).
        /// It follows the same contract as the circular overload: true when handled with valueOld
        /// filled, false for null or an unknown name.
        /// </summary>
        private bool setProperty(MeasurementElementLinearScale meas, string name, object valueNew, ref object valueOld)
        {
            if (meas == null) return false;
            switch (name)
            {
                // The container colour names are handled here, for the element's BackColor and
                // ForeColor. The circular element setter has no such cases, so for a circular
                // element they are left to the base.
                case "BackColorContainer":
                    valueOld = meas.BackColor;
                    meas.BackColor = (Color)valueNew;
                    return true;
                case "ForeColorContainer":
                    valueOld = meas.ForeColor;
                    meas.ForeColor = (Color)valueNew;
                    return true;
                case "DrawingMode":
                    valueOld = meas.DrawingMode;
                    meas.DrawingMode = (DrawingModes)valueNew;
                    return true;
                case "GaugeBackgroundImageIndex":
                    valueOld = meas.GaugeBackgroundImageIndex;
                    meas.GaugeBackgroundImageIndex = (uint)valueNew;
                    return true;
                case "GaugeEffectImageIndex":
                    valueOld = meas.GaugeEffectImageIndex;
                    meas.GaugeEffectImageIndex = (uint)valueNew;
                    return true;
                // The linear element's rotation is a System.Drawing.RotateFlipType, whereas the
                // circular element uses RotateTypes. The boxed value has to be the type this
                // property expects.
                case "GaugeImageRotate":
                    valueOld = meas.GaugeImageRotate;
                    meas.GaugeImageRotate = (System.Drawing.RotateFlipType)valueNew;
                    return true;
                case "AlarmBlinking":
                    valueOld = meas.AlarmBlinking;
                    meas.AlarmBlinking = (bool)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = meas.AlarmLowEnabled;
                    meas.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = meas.AlarmHighEnabled;
                    meas.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = meas.AlarmLow;
                    meas.AlarmLow = (double)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = meas.AlarmHigh;
                    meas.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighColor":
                    valueOld = meas.AlarmHighColor;
                    meas.AlarmHighColor = (Color)valueNew;
                    return true;
                case "AlarmLowColor":
                    valueOld = meas.AlarmLowColor;
                    meas.AlarmLowColor = (Color)valueNew;
                    return true;
                case "AlarmLayerColorAlpha":
                    valueOld = meas.AlarmLayerColorAlpha;
                    meas.AlarmLayerColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersColorAlpha":
                    valueOld = meas.AlarmFrontiersColorAlpha;
                    meas.AlarmFrontiersColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersDashStyle":
                    valueOld = meas.AlarmFrontiersDashStyle;
                    meas.AlarmFrontiersDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "AlarmFrontiersHeight":
                    valueOld = meas.AlarmFrontiersHeight;
                    meas.AlarmFrontiersHeight = (uint)valueNew;
                    return true;
                case "AlarmFrontiersStyle":
                    valueOld = meas.AlarmFrontiersStyle;
                    meas.AlarmFrontiersStyle = (AlarmFrontierStyles)valueNew;
                    return true;
                case "AlarmFrontiersWidth":
                    valueOld = meas.AlarmFrontiersWidth;
                    meas.AlarmFrontiersWidth = (uint)valueNew;
                    return true;
                // Bar colour, alpha and height have no counterpart in the circular overload, so
                // they are recognised only for linear-scale elements.
                case "ValueColor":
                    valueOld = meas.ValueColor;
                    meas.ValueColor = (Color)valueNew;
                    return true;
                case "ValueColorAlpha":
                    valueOld = meas.ValueColorAlpha;
                    meas.ValueColorAlpha = (byte)valueNew;
                    return true;
                case "ValueHeight":
                    valueOld = meas.ValueHeight;
                    meas.ValueHeight = (uint) valueNew;
                    return true;
                case "ValueTextFont":
                    valueOld = meas.ValueTextFont;
                    meas.ValueTextFont = (Font)valueNew;
                    return true;
                case "ValueTextPositionPercent":
                    valueOld = meas.ValueTextPositionPercent;
                    meas.ValueTextPositionPercent = (Point)valueNew;
                    return true;
                case "ValueTextVisible":
                    valueOld = meas.ValueTextVisible;
                    meas.ValueTextVisible = (bool)valueNew;
                    return true;
                case "ChannelNameFont":
                    valueOld = meas.ChannelNameFont;
                    meas.ChannelNameFont = (Font)valueNew;
                    return true;
                case "ChannelNamePositionPercent":
                    valueOld = meas.ChannelNamePositionPercent;
                    meas.ChannelNamePositionPercent = (Point)valueNew;
                    return true;
                // This is the same rename-and-validate flow as the circular overload. The adjusted
                // name is sent on to the control only when GetValidName changed it.
                case "ChannelName":
                case "Name":
                    valueOld = meas.Name;
                    meas.Name = meas.GetValidName((string)valueNew, meas.Parent);
                    //avoid cycling GUI update
                    if (!string.Equals(meas.Name, (string)valueNew))
                    {
                        object oldValue = null;
                        setPropertyCTRL(NORREFENControl, name, meas.Name, ref oldValue);
                    }
                    return true;
                case "ChannelNameVisible":
                    valueOld = meas.ChannelNameVisible;
                    meas.ChannelNameVisible = (bool)valueNew;
                    return true;
                case "ChannelUnitFont":
                    valueOld = meas.ChannelUnitFont;
                    meas.ChannelUnitFont = (Font)valueNew;
                    return true;
                case "ChannelUnitPositionPercent":
                    valueOld = meas.ChannelUnitPositionPercent;
                    meas.ChannelUnitPositionPercent = (Point)valueNew;
                    return true;
                case "ChannelUnit":
                case "Unit":
                    valueOld = meas.Unit;
                    meas.Unit = (string)valueNew;
                    return true;
                // ScaleUnit exists only on linear elements; the circular overload returns false
                // for it.
                case "ScaleUnit":
                    valueOld = meas.ScaleUnit;
                    meas.ScaleUnit = (string)valueNew;
                    return true;
                case "ChannelUnitVisible":
                    valueOld = meas.ChannelUnitVisible;
                    meas.ChannelUnitVisible = (bool)valueNew;
                    return true;
                case "ScaleDescriptionColor":
                    valueOld = meas.ScaleDescriptionColor;
                    meas.ScaleDescriptionColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColor":
                    valueOld = meas.ScaleIntervalColor;
                    meas.ScaleIntervalColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColorAlpha":
                    valueOld = meas.ScaleIntervalColorAlpha;
                    meas.ScaleIntervalColorAlpha = (byte)valueNew;
                    return true;
                case "ScaleIntervalBorderColor":
                    valueOld = meas.ScaleIntervalBorderColor;
                    meas.ScaleIntervalBorderColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalBorderColorAlpha":
                    valueOld = meas.ScaleIntervalBorderColorAlpha;
                    meas.ScaleIntervalBorderColorAlpha = (byte)valueNew;
                    return true;
                case "ScaleInterval":
                    valueOld = meas.ScaleInterval;
                    meas.ScaleInterval = (double)valueNew;
                    return true;
                case "ScaleDescriptionFont":
                    valueOld = meas.ScaleDescriptionFont;
                    meas.ScaleDescriptionFont = (Font)valueNew;
                    return true;
                case "ScaleMin":
                    valueOld = meas.ScaleMin;
                    meas.ScaleMin = (double)valueNew;
                    return true;
                case "ScaleMax":
                    valueOld = meas.ScaleMax;
                    meas.ScaleMax = (double)valueNew;
                    return true;
                case "ScaleDecimalPlaces":
                    valueOld = meas.ScaleDecimalPlaces;
                    meas.ScaleDecimalPlaces = (byte)valueNew;
                    return true;
                case "ScalePositionPercent":
                    valueOld = meas.ScalePositionPercent;
                    meas.ScalePositionPercent = (Point)valueNew;
                    return true;
                // Linear colour segments use their own collection type. Passing a
                // ColorSegmentCollection here fails the cast.
                case "ScaleColorSegments":
                    valueOld = meas.ScaleColorSegments;
                    meas.ScaleColorSegments = (ColorSegmentLinearCollection)valueNew;
                    return true;
                case "ScaleDescriptionConversion":
                case "Multiplier":
                    valueOld = meas.Multiplier;
                    meas.Multiplier = (double)valueNew;
                    return true;
                case "AutoScale":
                    valueOld = meas.AutoScale;
                    meas.AutoScale = (bool)valueNew;
                    return true;
                case "ScaleDescriptionVisible":
                    valueOld = meas.ScaleDescriptionVisible;
                    meas.ScaleDescriptionVisible = (bool)valueNew;
                    return true;
                // The interval mark width and height are linear-only. They are not in the
                // GaugeLinear control setter, although SetLinearGaugeProperties copies them onto
                // the control.
                case "ScaleIntervalWidth":
                    valueOld = meas.ScaleIntervalWidth;
                    meas.ScaleIntervalWidth = (uint)valueNew;
                    return true;
                case "ScaleIntervalHeight":
                    valueOld = meas.ScaleIntervalHeight;
                    meas.ScaleIntervalHeight = (uint)valueNew;
                    return true;
                // Names known only to the circular element, such as "ArrowColor", end here with
                // false when the element is linear.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a property name onto a circular Gauge control. The case list mirrors the circular
        /// element overload, so an edit can be applied to the model and the view under the same
        /// name.
        /// </summary>
        private bool setProperty(Gauge ctrl, string name, object valueNew, ref object valueOld)
        {
            // A null control means the "as Gauge" cast in setPropertyCTRL failed, so this overload
            // declines.
            if (ctrl == null) return false;
            switch (name)
            {
                case "DrawingMode":
                    valueOld = ctrl.DrawingMode;
                    ctrl.DrawingMode = (DrawingModes)valueNew;
                    return true;
                case "GaugeBackgroundImageIndex":
                    valueOld = ctrl.GaugeBackgroundImageIndex;
                    ctrl.GaugeBackgroundImageIndex = (uint)valueNew;
                    return true;
                case "GaugeEffectImageIndex":
                    valueOld = ctrl.GaugeEffectImageIndex;
                    ctrl.GaugeEffectImageIndex = (uint)valueNew;
                    return true;
                case "GaugeImageRotate":
                    valueOld = ctrl.GaugeImageRotate;
                    ctrl.GaugeImageRotate = (RotateTypes)valueNew;
                    return true;
                case "AlarmBlinking":
                    valueOld = ctrl.AlarmBlinking;
                    ctrl.AlarmBlinking = (bool)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = ctrl.AlarmLowEnabled;
                    ctrl.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = ctrl.AlarmHighEnabled;
                    ctrl.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = ctrl.AlarmLow;
                    ctrl.AlarmLow = (double)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = ctrl.AlarmHigh;
                    ctrl.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighColor":
                    valueOld = ctrl.AlarmHighColor;
                    ctrl.AlarmHighColor = (Color)valueNew;
                    return true;
                case "AlarmLowColor":
                    valueOld = ctrl.AlarmLowColor;
                    ctrl.AlarmLowColor = (Color)valueNew;
                    return true;
                case "AlarmLayerColorAlpha":
                    valueOld = ctrl.AlarmLayerColorAlpha;
                    ctrl.AlarmLayerColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersColorAlpha":
                    valueOld = ctrl.AlarmFrontiersColorAlpha;
                    ctrl.AlarmFrontiersColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersDashStyle":
                    valueOld = ctrl.AlarmFrontiersDashStyle;
                    ctrl.AlarmFrontiersDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "AlarmFrontiersHeight":
                    valueOld = ctrl.AlarmFrontiersHeight;
                    ctrl.AlarmFrontiersHeight = (uint)valueNew;
                    return true;
                case "AlarmFrontiersRadius":
                    valueOld = ctrl.AlarmFrontiersRadius;
                    ctrl.AlarmFrontiersRadius = (uint)valueNew;
                    return true;
                case "AlarmFrontiersStyle":
                    valueOld = ctrl.AlarmFrontiersStyle;
                    ctrl.AlarmFrontiersStyle = (AlarmFrontierStyles)valueNew;
                    return true;
                case "AlarmFrontiersWidth":
                    valueOld = ctrl.AlarmFrontiersWidth;
                    ctrl.AlarmFrontiersWidth = (uint)valueNew;
                    return true;
                case "ValueTextFont":
                    valueOld = ctrl.ValueTextFont;
                    ctrl.ValueTextFont = (Font)valueNew;
                    return true;
                case "ValueTextPositionPercent":
                    valueOld = ctrl.ValueTextPositionPercent;
                    ctrl.ValueTextPositionPercent = (Point)valueNew;
                    return true;
                case "ValueTextVisible":
                    valueOld = ctrl.ValueTextVisible;
                    ctrl.ValueTextVisible = (bool)valueNew;
                    return true;
                case "ChannelNameFont":
                    valueOld = ctrl.ChannelNameFont;
                    ctrl.ChannelNameFont = (Font)valueNew;
                    return true;
                case "ChannelNamePositionPercent":
                    valueOld = ctrl.ChannelNamePositionPercent;
                    ctrl.ChannelNamePositionPercent = (Point)valueNew;
                    return true;
                // The control side only stores the caption; there is no name validation here. The
                // element overload is where GetValidName runs.
                case "ChannelName":
                case "Name":
                    valueOld = ctrl.ChannelName;
                    ctrl.ChannelName = (string)valueNew;
                    return true;
                case "ChannelNameVisible":
                    valueOld = ctrl.ChannelNameVisible;
                    ctrl.ChannelNameVisible = (bool)valueNew;
                    return true;
                case "ChannelUnitFont":
                    valueOld = ctrl.ChannelUnitFont;
                    ctrl.ChannelUnitFont = (Font)valueNew;
                    return true;
                case "ChannelUnitPositionPercent":
                    valueOld = ctrl.ChannelUnitPositionPercent;
                    ctrl.ChannelUnitPositionPercent = (Point)valueNew;
                    return true;
                // These unit aliases write the control's ChannelUnit as given.
                case "ChannelUnit":
                case "Unit":
                    valueOld = ctrl.ChannelUnit;
                    ctrl.ChannelUnit = (string)valueNew;
                    return true;
                case "ChannelUnitVisible":
                    valueOld = ctrl.ChannelUnitVisible;
                    ctrl.ChannelUnitVisible = (bool)valueNew;
                    return true;
                case "ScaleDescriptionColor":
                    valueOld = ctrl.ScaleDescriptionColor;
                    ctrl.ScaleDescriptionColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColor":
                    valueOld = ctrl.ScaleIntervalColor;
                    ctrl.ScaleIntervalColor = (Color)valueNew;
                    return true;
                case "ScaleDescriptionFont":
                    valueOld = ctrl.ScaleDescriptionFont;
                    ctrl.ScaleDescriptionFont = (Font)valueNew;
                    return true;
                case "ScaleMin":
                    valueOld = ctrl.ScaleMin;
                    ctrl.ScaleMin = (double)valueNew;
                    return true;
                case "ScaleMax":
                    valueOld = ctrl.ScaleMax;
                    ctrl.ScaleMax = (double)valueNew;
                    return true;
                case "ScaleDecimalPlaces":
                    valueOld = ctrl.ScaleDecimalPlaces;
                    ctrl.ScaleDecimalPlaces = (byte)valueNew;
                    return true;
                case "ScalePositionPercent":
                    valueOld = ctrl.ScalePositionPercent;
                    ctrl.ScalePositionPercent = (Point)valueNew;
                    return true;
                case "ScaleInterval":
                    valueOld = ctrl.ScaleInterval;
                    ctrl.ScaleInterval = (double)valueNew;
                    return true;
                case "ScaleColorSegments":
                    valueOld = ctrl.ScaleColorSegments;
                    ctrl.ScaleColorSegments = (ColorSegmentCollection)valueNew;
                    return true;
                case "ScaleAngleStart":
                    valueOld = ctrl.ScaleAngleStart;
                    ctrl.ScaleAngleStart = (int)valueNew;
                    return true;
                case "ScaleAngleDegrees":
                    valueOld = ctrl.ScaleAngleDegrees;
                    ctrl.ScaleAngleDegrees = (uint)valueNew;
                    return true;
                case "ScaleRadius":
                    valueOld = ctrl.ScaleRadius;
                    ctrl.ScaleRadius = (uint)valueNew;
                    return true;
                // Both aliases target ScaleDescriptionConversion here, whereas the element
                // overloads write Multiplier under the same two names.
                case "ScaleDescriptionConversion":
                case "Multiplier":
                    valueOld = ctrl.ScaleDescriptionConversion;
                    ctrl.ScaleDescriptionConversion = (double)valueNew;
                    return true;
                case "AutoScale":
                    valueOld = ctrl.AutoScale;
                    ctrl.AutoScale = (bool)valueNew;
                    return true;
                case "ArrowCircleColor":
                    valueOld = ctrl.ArrowCircleColor;
                    ctrl.ArrowCircleColor = (Color)valueNew;
                    return true;
                case "ArrowCircleColorAlpha":
                    valueOld = ctrl.ArrowCircleColorAlpha;
                    ctrl.ArrowCircleColorAlpha = (byte)valueNew;
                    return true;
                case "ArrowCircleRadius":
                    valueOld = ctrl.ArrowCircleRadius;
                    ctrl.ArrowCircleRadius = (uint)valueNew;
                    return true;
                case "ArrowCircleVisible":
                    valueOld = ctrl.ArrowCircleVisible;
                    ctrl.ArrowCircleVisible = (bool)valueNew;
                    return true;
                case "ArrowColor":
                    valueOld = ctrl.ArrowColor;
                    ctrl.ArrowColor = (Color)valueNew;
                    return true;
                case "ArrowColorAlpha":
                    valueOld = ctrl.ArrowColorAlpha;
                    ctrl.ArrowColorAlpha = (byte)valueNew;
                    return true;
                case "ArrowDashStyle":
                    valueOld = ctrl.ArrowDashStyle;
                    ctrl.ArrowDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "ArrowLength":
                    valueOld = ctrl.ArrowLength;
                    ctrl.ArrowLength = (uint)valueNew;
                    return true;
                case "ArrowLineWidth":
                    valueOld = ctrl.ArrowLineWidth;
                    ctrl.ArrowLineWidth = (uint)valueNew;
                    return true;
                case "ArrowStyle":
                    valueOld = ctrl.ArrowStyle;
                    ctrl.ArrowStyle = (ValueStyles)valueNew;
                    return true;
                case "ArrowVisible":
                    valueOld = ctrl.ArrowVisible;
                    ctrl.ArrowVisible = (bool)valueNew;
                    return true;
                // The value-following segment settings reach only the circular control.
                case "ValueFollowSegments":
                    valueOld = ctrl.ValueFollowSegments;
                    ctrl.ValueFollowSegments = (ValueFollowSegmentCollection)valueNew;
                    return true;
                case "ValueFollowSegmentsBorderColor":
                    valueOld = ctrl.ValueFollowSegmentsBorderColor;
                    ctrl.ValueFollowSegmentsBorderColor = (Color)valueNew;
                    return true;
                case "ValueFollowSegmentsBorderWidth":
                    valueOld = ctrl.ValueFollowSegmentsBorderWidth;
                    ctrl.ValueFollowSegmentsBorderWidth = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsCount":
                    valueOld = ctrl.ValueFollowSegmentsCount;
                    ctrl.ValueFollowSegmentsCount = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsGap":
                    valueOld = ctrl.ValueFollowSegmentsGap;
                    ctrl.ValueFollowSegmentsGap = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsRadius":
                    valueOld = ctrl.ValueFollowSegmentsRadius;
                    ctrl.ValueFollowSegmentsRadius = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsRadiusWidth":
                    valueOld = ctrl.ValueFollowSegmentsRadiusWidth;
                    ctrl.ValueFollowSegmentsRadiusWidth = (uint)valueNew;
                    return true;
                case "ValueFollowSegmentsVisible":
                    valueOld = ctrl.ValueFollowSegmentsVisible;
                    ctrl.ValueFollowSegmentsVisible = (bool)valueNew;
                    return true;
                case "ScaleDescriptionVisible":
                    valueOld = ctrl.ScaleDescriptionVisible;
                    ctrl.ScaleDescriptionVisible = (bool)valueNew;
                    return true;
                // Unknown names return false, so setPropertyCTRL goes on to the GaugeLinear
                // overload.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a property name onto a GaugeLinear control and returns true when handled, with the
        /// prior value in valueOld. It is the only overload that knows Orientation,
        /// ScaleDescriptionOrientation and ThermometerMode, so these names change only the control
        /// and never the element.
        /// </summary>
        private bool setProperty(GaugeLinear ctrl, string name, object valueNew, ref object valueOld)
        {
            // A null control means the "as GaugeLinear" cast failed, so this overload declines.
            if (ctrl == null) return false;
            switch (name)
            {
                // A change made here lasts only until SetPropertiesCtrl runs again, which
                // re-derives orientation from the element type.
                case "Orientation":
                    valueOld = ctrl.Orientation;
                    ctrl.Orientation = (Orientation)valueNew;
                    return true;
                case "ScaleDescriptionOrientation":
                    valueOld = ctrl.ScaleDescriptionOrientation;
                    ctrl.ScaleDescriptionOrientation = (Orientation)valueNew;
                    return true;
                // The container colour names map to the control's panel colours, whereas the
                // element overload maps them to BackColor and ForeColor.
                case "BackColorContainer":
                    valueOld = ctrl.PanelBackColor;
                    ctrl.PanelBackColor = (Color)valueNew;
                    return true;
                case "ForeColorContainer":
                    valueOld = ctrl.PanelForeColor;
                    ctrl.PanelForeColor = (Color)valueNew;
                    return true;
                case "DrawingMode":
                    valueOld = ctrl.DrawingMode;
                    ctrl.DrawingMode = (DrawingModes)valueNew;
                    return true;
                case "GaugeBackgroundImageIndex":
                    valueOld = ctrl.GaugeBackgroundImageIndex;
                    ctrl.GaugeBackgroundImageIndex = (uint)valueNew;
                    return true;
                case "GaugeEffectImageIndex":
                    valueOld = ctrl.GaugeEffectImageIndex;
                    ctrl.GaugeEffectImageIndex = (uint)valueNew;
                    return true;
                case "GaugeImageRotate":
                    valueOld = ctrl.GaugeImageRotate;
                    ctrl.GaugeImageRotate = (System.Drawing.RotateFlipType)valueNew;
                    return true;
                // The thermometer flag can be changed here directly, but SetLinearGaugeProperties
                // sets it again from the element type on every property copy.
                case "ThermometerMode":
                    valueOld = ctrl.ThermometerMode;
                    ctrl.ThermometerMode = (bool)valueNew;
                    return true;
                case "AlarmBlinking":
                    valueOld = ctrl.AlarmBlinking;
                    ctrl.AlarmBlinking = (bool)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = ctrl.AlarmLowEnabled;
                    ctrl.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = ctrl.AlarmHighEnabled;
                    ctrl.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = ctrl.AlarmLow;
                    ctrl.AlarmLow = (double)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = ctrl.AlarmHigh;
                    ctrl.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighColor":
                    valueOld = ctrl.AlarmHighColor;
                    ctrl.AlarmHighColor = (Color)valueNew;
                    return true;
                case "AlarmLowColor":
                    valueOld = ctrl.AlarmLowColor;
                    ctrl.AlarmLowColor = (Color)valueNew;
                    return true;
                case "AlarmLayerColorAlpha":
                    valueOld = ctrl.AlarmLayerColorAlpha;
                    ctrl.AlarmLayerColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersColorAlpha":
                    valueOld = ctrl.AlarmFrontiersColorAlpha;
                    ctrl.AlarmFrontiersColorAlpha = (byte)valueNew;
                    return true;
                case "AlarmFrontiersDashStyle":
                    valueOld = ctrl.AlarmFrontiersDashStyle;
                    ctrl.AlarmFrontiersDashStyle = (System.Drawing.Drawing2D.DashStyle)valueNew;
                    return true;
                case "AlarmFrontiersHeight":
                    valueOld = ctrl.AlarmFrontiersHeight;
                    ctrl.AlarmFrontiersHeight = (uint)valueNew;
                    return true;
                case "AlarmFrontiersStyle":
                    valueOld = ctrl.AlarmFrontiersStyle;
                    ctrl.AlarmFrontiersStyle = (AlarmFrontierStyles)valueNew;
                    return true;
                case "AlarmFrontiersWidth":
                    valueOld = ctrl.AlarmFrontiersWidth;
                    ctrl.AlarmFrontiersWidth = (uint)valueNew;
                    return true;
                case "ValueColor":
                    valueOld = ctrl.ValueColor;
                    ctrl.ValueColor = (Color)valueNew;
                    return true;
                case "ValueColorAlpha":
                    valueOld = ctrl.ValueColorAlpha;
                    ctrl.ValueColorAlpha = (byte)valueNew;
                    return true;
                case "ValueHeight":
                    valueOld = ctrl.ValueHeight;
                    ctrl.ValueHeight = (uint) valueNew;
                    return true;
                case "ValueTextFont":
                    valueOld = ctrl.ValueTextFont;
                    ctrl.ValueTextFont = (Font)valueNew;
                    return true;
                case "ValueTextPositionPercent":
                    valueOld = ctrl.ValueTextPositionPercent;
                    ctrl.ValueTextPositionPercent = (Point)valueNew;
                    return true;
                case "ValueTextVisible":
                    valueOld = ctrl.ValueTextVisible;
                    ctrl.ValueTextVisible = (bool)valueNew;
                    return true;
                case "ChannelNameFont":
                    valueOld = ctrl.ChannelNameFont;
                    ctrl.ChannelNameFont = (Font)valueNew;
                    return true;
                case "ChannelNamePositionPercent":
                    valueOld = ctrl.ChannelNamePositionPercent;
                    ctrl.ChannelNamePositionPercent = (Point)valueNew;
                    return true;
                case "ChannelName":
                case "Name":
                    valueOld = ctrl.ChannelName;
                    ctrl.ChannelName = (string)valueNew;
                    return true;
                case "ChannelNameVisible":
                    valueOld = ctrl.ChannelNameVisible;
                    ctrl.ChannelNameVisible = (bool)valueNew;
                    return true;
                case "ChannelUnitFont":
                    valueOld = ctrl.ChannelUnitFont;
                    ctrl.ChannelUnitFont = (Font)valueNew;
                    return true;
                case "ChannelUnitPositionPercent":
                    valueOld = ctrl.ChannelUnitPositionPercent;
                    ctrl.ChannelUnitPositionPercent = (Point)valueNew;
                    return true;
                case "ChannelUnit":
                case "Unit":
                    valueOld = ctrl.ChannelUnit;
                    ctrl.ChannelUnit = (string)valueNew;
                    return true;
                // ScaleUnit is stored as given.
                case "ScaleUnit":                    
                    valueOld = ctrl.ScaleUnit;
                    ctrl.ScaleUnit = (string)valueNew;
                    return true;
                case "ChannelUnitVisible":
                    valueOld = ctrl.ChannelUnitVisible;
                    ctrl.ChannelUnitVisible = (bool)valueNew;
                    return true;
                case "ScaleDescriptionColor":
                    valueOld = ctrl.ScaleDescriptionColor;
                    ctrl.ScaleDescriptionColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColor":
                    valueOld = ctrl.ScaleIntervalColor;
                    ctrl.ScaleIntervalColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalColorAlpha":
                    valueOld = ctrl.ScaleIntervalColorAlpha;
                    ctrl.ScaleIntervalColorAlpha = (byte)valueNew;
                    return true;
                case "ScaleIntervalBorderColor":
                    valueOld = ctrl.ScaleIntervalBorderColor;
                    ctrl.ScaleIntervalBorderColor = (Color)valueNew;
                    return true;
                case "ScaleIntervalBorderColorAlpha":
                    valueOld = ctrl.ScaleIntervalBorderColorAlpha;
                    ctrl.ScaleIntervalBorderColorAlpha = (byte)valueNew;
                    return true;
                case "ScaleInterval":
                    valueOld = ctrl.ScaleInterval;
                    ctrl.ScaleInterval = (double)valueNew;
                    return true;
                case "ScaleDescriptionFont":
                    valueOld = ctrl.ScaleDescriptionFont;
                    ctrl.ScaleDescriptionFont = (Font)valueNew;
                    return true;
                case "ScaleMin":
                    valueOld = ctrl.ScaleMin;
                    ctrl.ScaleMin = (double)valueNew;
                    return true;
                case "ScaleMax":
                    valueOld = ctrl.ScaleMax;
                    ctrl.ScaleMax = (double)valueNew;
                    return true;
                case "ScaleDecimalPlaces":
                    valueOld = ctrl.ScaleDecimalPlaces;
                    ctrl.ScaleDecimalPlaces = (byte)valueNew;
                    return true;
                case "ScalePositionPercent":
                    valueOld = ctrl.ScalePositionPercent;
                    ctrl.ScalePositionPercent = (Point)valueNew;
                    return true;
                case "ScaleDescriptionConversion":
                case "Multiplier":
                    valueOld = ctrl.ScaleDescriptionConversion;
                    ctrl.ScaleDescriptionConversion = (double)valueNew;
                    return true;
                case "AutoScale":
                    valueOld = ctrl.AutoScale;
                    ctrl.AutoScale = (bool)valueNew;
                    return true;
                // The control expects ColorSegmentLinearCollection, the same type as the linear
                // element overload.
                case "ScaleColorSegments":
                    valueOld = ctrl.ScaleColorSegments;
                    ctrl.ScaleColorSegments = (ColorSegmentLinearCollection)valueNew;
                    return true;
                case "ScaleDescriptionVisible":
                    valueOld = ctrl.ScaleDescriptionVisible;
                    ctrl.ScaleDescriptionVisible = (bool)valueNew;
                    return true;
                // Names known only to the circular gauge, or to the element side (such as
                // ValueHeight under a circular control), end here with false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Context menu manager created for a right-button drop of labels onto this gauge. It
        /// offers either "add" or "replace" of the channel link, and performs the chosen change by
        /// pushing link commands onto CmdStack.
        /// </summary>
        private sealed class ContextManagerGauge : ContextManager
        {
            /// <summary>
            /// It only forwards to the base. The labels passed in are the dropped set that Labels
            /// returns later.
            /// </summary>
            internal ContextManagerGauge(NORREFENBase norrefenBase, BoxElementSet labels)
                : base(norrefenBase, labels)
            {
            }

            /// <summary>
            /// Starts from the base menu and keeps only the item that suits the current link state.
            /// An unlinked element keeps Add, and a linked element keeps Replace.
            /// </summary>
            protected override ContextMenuStrip BuildMenu()
            {
                // The base builds the full menu with both items, which are looked up by their key
                // names below.
                ContextMenuStrip rval = base.BuildMenu();

                if (!NorrefenBase.MeasurementElement.isLinked()) // create reference
                {
                    // The item is disposed before it is removed from the collection. The key
                    // indexer returns null when no item has that key, which the null-conditional
                    // call handles.
                    rval.Items[ReplaceMenuName]?.Dispose();
                    // RemoveByKey removes the item by key; the disposed item must not stay in the
                    // menu.
                    rval.Items.RemoveByKey(ReplaceMenuName);
                }
                else // replace reference
                {
                    // Same dispose-then-remove steps for the Add item when the element is already
                    // linked.
                    rval.Items[AddMenuName]?.Dispose();
                    rval.Items.RemoveByKey(AddMenuName);
                }

                // The caller receives a menu containing only one of the two link items.
                return rval;
            }

            /// <summary>
            /// The Add menu item leads to the version that asks before overwriting.
            /// </summary>
            protected override void mnuItemAdd(object sender, EventArgs e)
            {
                addElement();
            }

            /// <summary>
            /// Links the first dropped label to the element. If the element already references
            /// something, the user is asked first; only a "No" answer cancels.
            /// </summary>
            private void addElement()
            {
                // Only the first dropped label is used, and the others are ignored. The "as" cast
                // gives null when that key is not an IDragDropType.
                IDragDropType iDragDrop = Labels.getFirstKey() as IDragDropType;

                MeasurementElement element = NorrefenBase.MeasurementElement;

                // The element decides whether the dropped item is acceptable. If it is not, the
                // method returns before any dialog is shown or command is created.
                if (!element.isValid(iDragDrop)) return;

                // The commands are collected first so that removal and addition are handed to the
                // stack together.
                List<ICmd> cmds = new List<ICmd>();

                //if the reference is filled, remove the existing reference
                IDragDropType iDragDropSymDatOld =
                    element.getRefElement<BoxElement>() as IDragDropType;

                // An existing reference is looked up through getRefElement as a BoxElement. When
                // there is none, no question is asked and a plain add follows.
                if (iDragDropSymDatOld != null)
                { 
                    //the ask for replacement is done by the canvas object, not on ribbon button click
                    var result = TaskDialog.MessageBox(
                            TaskDialog.MainFormHandle,
                            System.Windows.Forms.Application.ProductName,
                            "Replace Channel",
                            string.Format(App.Properties.Resources.strReplaceChannel, iDragDropSymDatOld.Name, iDragDrop.Name),
                            TaskDialogButtons.None, SysIcons.Question);
                        
                    // The dialog is created with TaskDialogButtons.None, and only a
                    // DialogResult.No result aborts. Any other result, including one from closing
                    // the dialog, goes on to replace the link.
                    if (result == DialogResult.No)
                        return;

                    // The removal of the old link is listed ahead of the new link in the command
                    // array.
                    cmds.Add(new CmdRemoveLink(element, iDragDropSymDatOld as BoxElement));
                }
   
                //add the new reference
                cmds.Add(new CmdAddLink(element, iDragDrop as BoxElement));

                //make the new reference active
                CmdActionList actionsCmd = new CmdActionList(cmds.ToArray(),
                    string.Format(App.Properties.Resources.strLinkChannel2MeasurementElement, iDragDrop.Name,
                    element.Name));
                // Both commands are pushed as one CmdActionList whose description names the new
                // channel and the element. A replace therefore shows up as one entry on the stack.
                CmdStack.add(actionsCmd, true);
            }

            /// <summary>
            /// The Replace menu item leads to the version that does not ask.
            /// </summary>
            protected override void mnuItemReplace(object sender, EventArgs e)
            {
                replaceElement();
            }

            /// <summary>
            /// Does the same as addElement but without the confirmation dialog, because choosing
            /// Replace already states the intent.
            /// </summary>
            private void replaceElement()
            {
                IDragDropType iDragDrop = Labels.getFirstKey() as IDragDropType;

                MeasurementElement element = NorrefenBase.MeasurementElement;

                // The same validity gate as in addElement: an unacceptable drop creates no
                // commands.
                if (!element.isValid(iDragDrop)) return;

                List<ICmd> cmds = new List<ICmd>();

                //if the reference is filled, remove the existing reference
                IDragDropType iDragDropSymDatOld =
                    element.getRefElement<BoxElement>() as IDragDropType;

                // When nothing is linked yet, only CmdAddLink is created, so Replace then behaves
                // like Add.
                if (iDragDropSymDatOld != null)
                {
                    // The old link is removed ahead of adding the new one, in the same order as
                    // addElement.
                    cmds.Add(new CmdRemoveLink(element, iDragDropSymDatOld as BoxElement));
                }

                //add the new reference
                cmds.Add(new CmdAddLink(element, iDragDrop as BoxElement));

                //make the new reference active
                CmdActionList actionsCmd = new CmdActionList(cmds.ToArray(),
                    string.Format(App.Properties.Resources.strLinkChannel2MeasurementElement, iDragDrop.Name,
                        element.Name));
                // As with Add, the remove and add are grouped into one stack entry.
                CmdStack.add(actionsCmd, true);
            }
        }
        #endregion SetProperties
    }
}
