/*
 * Shows a measurement channel element in a DescribedNumericBox control, keeps the model and the
 * control in step, and lets the user switch the element to a different display type. The
 * constructor pushes the element's settings into the control through SetPropertiesCtrl. Property
 * edits are routed by name: setPropertyMEAS writes to the element, setPropertyCTRL writes to the
 * control, and both first let the base class handle the name. The ribbon's change-to buttons are
 * wired by RegisterRibbonHandler and unwired by UnregisterRibbonHandler, and the context menu
 * offers the same targets. On each cycle, cyclicUpdateData pulls the current value from the linked
 * source into the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Controls.Extension;
using NORREFEN.Ixdalin.Designer.Common.PropertyInterfaces;

using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Adds element-type switching to the common container; the element is expected to be a
    /// MeasurementChannelElement and the control a DescribedNumericBox, and most members do nothing
    /// when either cast fails.
    /// </summary>
    internal sealed class NORREFENChannel : NORREFENCommonContainer, ISupportsElementChanging
    {
        #region constructor

        public NORREFENChannel(MeasurementBaseSheet sheet, MeasurementChannelElement me, Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            // Runs once the base has stored the sheet, element and control, so the control starts
            // out showing the element's stored settings.
            TrySetPropertiesCtrl();
        }
        #endregion

        #region overrides

        /// <summary>
        /// Builds one context-menu entry for each display type the element is not already. Each
        /// entry's Tag holds the target element Type, and all entries share the
        /// onMeasurementElementChange handler, which reads that Tag. For a gauge element, the
        /// result has six entries with no circular gauge entry.
        /// </summary>
        public ToolStripMenuItem[] getElementAlternatives()
        {
            // A single delegate instance is shared by every menu item built below.
            EventHandler c_onMeasurementElementChangeEvtHndlr = new EventHandler(onMeasurementElementChange);
            List<ToolStripMenuItem> alternativeElementStripMenuItems = new List<ToolStripMenuItem>();

            // The `is` test also matches subclasses, so an element that derives from one of these
            // types has that type left off the list as well.
            if (!(mMeasurementElement is MeasurementGaugeElement))
            {
                ToolStripMenuItem tsmChange2Circular = new ToolStripMenuItem(
                    Resources.strMuVCircularGauge, Resources.gauge_16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementGaugeElement) };
                alternativeElementStripMenuItems.Add(tsmChange2Circular);
            }
            if (!(mMeasurementElement is MeasurementHorizBargraphElement))
            {
                ToolStripMenuItem tsmChange2HorzBar = new ToolStripMenuItem(
                    Resources.strMuVHorzGauge, Resources.horiz_bargraph_16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementHorizBargraphElement) };
                alternativeElementStripMenuItems.Add(tsmChange2HorzBar);
            }
            if (!(mMeasurementElement is MeasurementTempElement))
            {
                ToolStripMenuItem tsmChange2Temperatur = new ToolStripMenuItem(
                    Resources.strMuVTempGauge, Resources.temp_16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementTempElement) };
                alternativeElementStripMenuItems.Add(tsmChange2Temperatur);
            }
            if (!(mMeasurementElement is MeasurementVertBargraphElement))
            {
                ToolStripMenuItem tsmChange2VertBar = new ToolStripMenuItem(
                    Resources.strMuVVertGauge, Resources.vert_bargraph_16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementVertBargraphElement) };
                alternativeElementStripMenuItems.Add(tsmChange2VertBar);
            }
            if (!(mMeasurementElement is MeasurementNumericElement))
            {
                ToolStripMenuItem tsmChange2Numeric = new ToolStripMenuItem(
                    Resources.strMuVNumGauge, Resources.numeric_indicator_16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementNumericElement) };
                alternativeElementStripMenuItems.Add(tsmChange2Numeric);
            }
            if (!(mMeasurementElement is MeasurementBitElement))
            {
                ToolStripMenuItem tsmChange2BitLED = new ToolStripMenuItem(
                    Resources.strMuVBitLED, Resources.fehlerbit_element_16x16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementBitElement) };
                alternativeElementStripMenuItems.Add(tsmChange2BitLED);
            }
            if (!(mMeasurementElement is MeasurementZGChartElement))
            {
                ToolStripMenuItem tsmChange2Chart = new ToolStripMenuItem(
                    Resources.strMuvOsci, Resources.chart_element_16x16, c_onMeasurementElementChangeEvtHndlr
                ) { Tag = typeof(MeasurementZGChartElement) };
                alternativeElementStripMenuItems.Add(tsmChange2Chart);
            }
            // Entries keep the fixed order of the checks above, and the array is empty only if the
            // element matches all seven types.
            return (alternativeElementStripMenuItems.ToArray());
        }
        /// <summary>
        /// Refreshes the base ribbon content, then offers the seven change-to buttons through
        /// AddChangeToItem, each keyed by the element type it converts to.
        /// </summary>
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);

            AddChangeToItem(typeof(MeasurementGaugeElement), resources.btnCMChangeToCircular);
            AddChangeToItem(typeof(MeasurementHorizBargraphElement), resources.btnCMChangeToHorzBarGraph);
            AddChangeToItem(typeof(MeasurementTempElement), resources.btnCMChangeToTemperatur);
            AddChangeToItem(typeof(MeasurementVertBargraphElement), resources.btnCMChangeToVertBarGraph);
            AddChangeToItem(typeof(MeasurementNumericElement), resources.btnCMChangeToNumeric);
            AddChangeToItem(typeof(MeasurementBitElement), resources.btnCMChangeToBit);
            AddChangeToItem(typeof(MeasurementZGChartElement), resources.btnCMChangeToChart);
            // Runs after all AddChangeToItem calls, so the change-to dropdown is enabled only if
            // it ended up with at least one item link.
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Attaches onChangeTo to all seven change-to buttons. Because `+=` adds the handler again
        /// each time, every call must be matched by an UnregisterRibbonHandler call before the next
        /// one.
        /// </summary>
        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);

            resources.btnCMChangeToCircular.ItemClick += onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick += onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToBit.ItemClick += onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick += onChangeTo;
            resources.btnCMChangeToChart.ItemClick += onChangeTo;
        }

        /// <summary>
        /// Mirrors RegisterRibbonHandler for the same seven buttons, so onChangeTo stops firing for
        /// this container once another element owns the ribbon.
        /// </summary>
        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);

            resources.btnCMChangeToCircular.ItemClick -= onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick -= onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToBit.ItemClick -= onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick -= onChangeTo;
            resources.btnCMChangeToChart.ItemClick -= onChangeTo;
        }

        #region MeasurementElement to NORREFENControl properties mapping

        /// <summary>
        /// Copies every display setting from the model element to the numeric box. It runs after
        /// the base copy and does nothing unless both casts succeed.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();
            DescribedNumericBox numeric = mNORREFENControl as DescribedNumericBox;
            MeasurementChannelElement me = mMeasurementElement as MeasurementChannelElement;
            if (numeric != null && me != null)
            {
                numeric.FontAutoSize = me.FontAutoSize;
                // The value field is always read-only, because it only shows live data. Only the
                // description can be made editable.
                numeric.ReadOnly = true;
                // The description is locked when the element is protected or when its parent
                // MeasurementPage has design mode locked.
                numeric.DescriptionReadOnly = this.mMeasurementElement.IsProtected() || this.mMeasurementElement.getParent<MeasurementPage>().isDesignModeLocked();
                // Narrowing to byte keeps only the low eight bits in an unchecked context, so 300
                // decimal places would arrive as 44.
                numeric.DecimalPlaces = (byte)me.DecimalPlaces;
                numeric.DescriptionTextAlignment = me.TextAlign;
                numeric.UnitTextAlignment = me.UnitTextAlignment;
                numeric.TextAlignment = me.TextAlignment;
                // The model's ValueObjectType is cast to the control's ValueObjectTypes by
                // underlying numeric value, so both enums must keep matching member values.
                numeric.Format = (ValueObjectTypes)me.Format;
                numeric.Description = me.Title;
                numeric.Unit = me.Unit;
                numeric.Font = me.Font;
                // AutoCellWidth holds two cells: index 0 is the description width and index 1 is
                // the unit width, both in pixels.
                numeric.UnitWidth = me.AutoCellWidth[1];
                // Skipped when the width is zero or negative, so the ratio keeps its previous
                // value instead of becoming infinite or NaN. With a unit cell of 40 and a width of
                // 200, the ratio is 0.2.
                if (me.Size.Width > 0)
                {
                    numeric.UnitWidthRatio = Convert.ToDouble(me.AutoCellWidth[1]) / Convert.ToDouble(me.Size.Width);
                }
                numeric.DescriptionWidth = me.AutoCellWidth[0];
                if (me.Size.Width > 0)
                {
                    // Same calculation for the description cell. A 120 description cell in a 200
                    // wide element gives 0.6.
                    numeric.DescriptionWidthRatio = Convert.ToDouble(me.AutoCellWidth[0]) / Convert.ToDouble(me.Size.Width);

                }

                numeric.AlarmBlinking = me.AlarmBlinking;
                numeric.AlarmLowEnabled = me.AlarmLowEnabled;
                numeric.AlarmHighEnabled = me.AlarmHighEnabled;
                numeric.AlarmLow = me.AlarmLow;
                numeric.AlarmHigh = me.AlarmHigh;
                numeric.AlarmHighColor = me.AlarmHighColor;
                numeric.AlarmLowColor = me.AlarmLowColor;
                // The unit label is shown only in NUM format. cyclicUpdateData applies the same
                // rule again on every cycle.
                numeric.UnitVisible = (numeric.Format == ValueObjectTypes.NUM);
                // Outside Physical format, the stored alarm limits are converted through the
                // linked channel's toRaw, replacing the values set just above. This step must stay
                // after those assignments. Without a linked Channel, the limits are left
                // unconverted.
                if (me.Format != ValueObjectType.Physical)
                {
                    Channel lnk = mMeasurementElement.getLinkedDragDropElement() as Channel;
                    if (lnk != null)
                    {
                        numeric.AlarmLow = lnk.toRaw(me.AlarmLow);
                        numeric.AlarmHigh = lnk.toRaw(me.AlarmHigh);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a named property onto the model element and puts its previous value in valueOld.
        /// It returns true when the name was handled, either by the base class or by this switch,
        /// and false otherwise, including when the element is not a channel element.
        /// </summary>
        protected override bool setPropertyMEAS(RaceCon.Model.MeasurementElements.MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            MeasurementChannelElement me = mMeasurementElement as MeasurementChannelElement;
            if (me == null)
            {
                return false;
            }

            switch (name)
            {
                // Convert.ToUInt32 accepts any convertible numeric or string value, but a negative
                // value throws OverflowException.
                case ("DecimalPlaces"):
                {
                    valueOld = me.DecimalPlaces;
                    me.DecimalPlaces = Convert.ToUInt32(valueNew);
                    return true;
                }
                // The control's alignment name and the model's name both map to the model's
                // TextAlign, so edits arriving from either side end up in the same field.
                case ("DescriptionTextAlignment"):
                case ("TextAlign"):
                {
                    valueOld = me.TextAlign;
                    me.TextAlign = (ContentAlignment)valueNew;
                    return true;
                }
                case ("UnitTextAlignment"):
                {
                    valueOld = me.UnitTextAlignment;
                    me.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                }
                case ("TextAlignment"):
                {
                    valueOld = me.TextAlignment;
                    me.TextAlignment = (System.Windows.Forms.HorizontalAlignment)valueNew;
                    return true;
                }
                case ("Format"):
                {
                    valueOld = me.Format;
                    me.Format = (ValueObjectType)valueNew;
                    return true;
                }
                // The control calls the label Description, while the model stores it as Title.
                case ("Description"):
                {
                    valueOld = me.Title;
                    me.Title = (string)valueNew;
                    return true;
                }
                case ("Unit"):
                {
                    valueOld = me.Unit;
                    me.Unit = (string)valueNew;
                    return true;
                }
                case ("Font"):
                {
                    valueOld = me.Font;
                    me.Font = (Font)valueNew;
                    return true;
                }
                // Both names update the unit cell. A new two-element array is assigned rather than
                // changing the existing one in place, so the AutoCellWidth setter runs, and the
                // description cell keeps its old value. The unboxing cast needs a boxed Int32; a
                // boxed long or short throws InvalidCastException.
                case ("UnitWidth"):
                case ("AutoCellWidth[1]"):
                {
                    valueOld = me.AutoCellWidth[1];
                    me.AutoCellWidth = new int[] { me.AutoCellWidth[0], (Int32)valueNew };
                    return true;
                }
                // Mirror of the unit case for index 0, keeping the unit cell at index 1 as it was.
                case ("DescriptionWidth"):
                case ("AutoCellWidth[0]"):
                {
                    valueOld = me.AutoCellWidth[0];
                    me.AutoCellWidth = new int[] { ((Int32)valueNew), me.AutoCellWidth[1] };
                    return true;
                }
                case ("AlarmBlinking"):
                {
                    valueOld = me.AlarmBlinking;
                    me.AlarmBlinking = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmLowEnabled"):
                {
                    valueOld = me.AlarmLowEnabled;
                    me.AlarmLowEnabled = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmHighEnabled"):
                {
                    valueOld = me.AlarmHighEnabled;
                    me.AlarmHighEnabled = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmLow"):
                {
                    valueOld = me.AlarmLow;
                    // A direct unboxing cast, so valueNew must be a boxed Double. A boxed int or
                    // float throws here.
                    me.AlarmLow = (Double)valueNew;
                    return true;
                }
                case ("AlarmHigh"):
                {
                    valueOld = me.AlarmHigh;
                    me.AlarmHigh = (Double)valueNew;
                    return true;
                }
                case ("AlarmHighColor"):
                {
                    valueOld = me.AlarmHighColor;
                    me.AlarmHighColor = (Color)valueNew;
                    return true;
                }
                case ("AlarmLowColor"):
                {
                    valueOld = me.AlarmLowColor;
                    me.AlarmLowColor = (Color)valueNew;
                    return true;
                }
                case "FontAutoSize":
                {
                    valueOld = me.FontAutoSize;
                    me.FontAutoSize = (Boolean)valueNew;
                    return true;
                }
                default: break;
            }
            // Unknown names fall through to false so the caller can try another target.
            return false;
        }

        /// <summary>
        /// Writes a named property onto the DescribedNumericBox and returns its previous value in
        /// valueOld. Despite its name, the local `me` here is the control, not the model element.
        /// It returns false if the base class did not handle the name and the control is not a
        /// DescribedNumericBox.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            DescribedNumericBox me = mNORREFENControl as DescribedNumericBox;
            if (me == null)
            {
                return false;
            }

            switch (name)
            {
                case ("ReadOnly"):
                {
                    valueOld = me.ReadOnly;
                    me.ReadOnly = (Boolean)valueNew;
                    return true;
                }
                case ("DisplayValue"):
                {
                    valueOld = me.DisplayValue;
                    me.DisplayValue = (string)valueNew;
                    return true;
                }
                case ("Value"):
                {
                    valueOld = me.Value;
                    me.Value = (Double)valueNew;
                    return true;
                }
                // DecimalCount is accepted as an alias. Convert.ToByte throws OverflowException
                // for values above 255 or below 0.
                case ("DecimalCount"):
                case ("DecimalPlaces"):
                {
                    valueOld = me.DecimalPlaces;
                    me.DecimalPlaces = Convert.ToByte(valueNew);
                    return true;
                }
                case "FontAutoSize":
                {
                    valueOld = me.FontAutoSize;
                    me.FontAutoSize = (Boolean)valueNew;
                    return true;
                }
                // Both alignment names set the control's DescriptionTextAlignment, matching how
                // setPropertyMEAS routes them to the model's TextAlign.
                case ("DescriptionTextAlignment"):
                case ("TextAlign"):
                {
                    valueOld = me.DescriptionTextAlignment;
                    me.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;
                }
                case ("UnitTextAlignment"):
                {
                    valueOld = me.UnitTextAlignment;
                    me.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                }
                case ("TextAlignment"):
                {
                    valueOld = me.TextAlignment;
                    me.TextAlignment = (System.Windows.Forms.HorizontalAlignment)valueNew;
                    return true;
                }
                case ("Format"):
                {
                    valueOld = me.Format;
                    me.Format = (ValueObjectTypes)valueNew;
                    return true;
                }
                // Title is accepted here so a model-side name still reaches the control's
                // Description.
                case ("Description"):
                case ("Title"):
                {
                    valueOld = me.Description;
                    me.Description = (string)valueNew;
                    return true;
                }
                case ("Unit"):
                {
                    valueOld = me.Unit;
                    me.Unit = (string)valueNew;
                    return true;
                }
                case ("Font"):
                {
                    valueOld = me.Font;
                    me.Font = (Font)valueNew;
                    return true;
                }
                // Unlike setPropertyMEAS, this switch accepts only UnitWidth and DescriptionWidth,
                // not the AutoCellWidth[...] index names.
                case ("UnitWidth"):
                {
                    valueOld = me.UnitWidth;
                    me.UnitWidth = (Int32)valueNew;
                    return true;
                }
                case ("DescriptionWidth"):
                {
                    valueOld = me.DescriptionWidth;
                    me.DescriptionWidth = (Int32)valueNew;
                    return true;
                }
                case ("AlarmBlinking"):
                {
                    valueOld = me.AlarmBlinking;
                    me.AlarmBlinking = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmLowEnabled"):
                {
                    valueOld = me.AlarmLowEnabled;
                    me.AlarmLowEnabled = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmHighEnabled"):
                {
                    valueOld = me.AlarmHighEnabled;
                    me.AlarmHighEnabled = (Boolean)valueNew;
                    return true;
                }
                case ("AlarmLow"):
                {
                    valueOld = me.AlarmLow;
                    me.AlarmLow = (Double)valueNew;
                    return true;
                }
                case ("AlarmHigh"):
                {
                    valueOld = me.AlarmHigh;
                    me.AlarmHigh = (Double)valueNew;
                    return true;
                }
                case ("AlarmHighColor"):
                {
                    valueOld = me.AlarmHighColor;
                    me.AlarmHighColor = (Color)valueNew;
                    return true;
                }
                case ("AlarmLowColor"):
                {
                    valueOld = me.AlarmLowColor;
                    me.AlarmLowColor = (Color)valueNew;
                    return true;
                }
                default: break;
            }
            return false;
        }

        #endregion

        #endregion

        #region cyclic update of data

        /// <summary>
        /// Called on each update cycle after the base update. It asks the linked source for a
        /// numeric value and a formatted string in the control's current format and decimal places,
        /// then shows both.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            base.cyclicUpdateData();

            try
            {
                // The shared static InEvents flag stays true for the whole update and is reset in
                // finally, even when the update throws.
                NORREFENMeasurementSheet.InEvents = true;
                DescribedNumericBox me = mNORREFENControl as DescribedNumericBox;
                // These defaults are what gets displayed when nothing is linked: an empty string
                // and 0.
                Double value = 0d;
                string displayValue = string.Empty;

                if (mCurrentlyLinkedSource != null)
                {
                    IDragDropChannelType linked = mCurrentlyLinkedSource as IDragDropChannelType;
                    // The control's format is translated through NORREFENBase.getDisplayFormat,
                    // and its byte decimal count is widened to int, before being passed to the
                    // source.
                    linked.getValueObject(NORREFENBase.getDisplayFormat(me.Format), Convert.ToInt32(me.DecimalPlaces), out value, out displayValue);
                }
                // The text is set before the numeric value, and both are always overwritten, so
                // unlinking clears the display on the next cycle.
                me.DisplayValue = displayValue;
                me.Value = value;

                MeasurementChannelElement ch = mMeasurementElement as MeasurementChannelElement;
                if (ch != null)
                {
                    // Recomputed on every cycle so the unit label follows any format change made
                    // since the last cycle.
                    me.UnitVisible = (me.Format == ValueObjectTypes.NUM);
                }
            }
            catch { }
            finally
            {
                // Any exception above, such as from a control that is not a DescribedNumericBox or
                // a source that is not an IDragDropChannelType, is swallowed by the empty catch.
                // That cycle's update simply ends, and the flag is still cleared here.
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        #endregion


    }
}
