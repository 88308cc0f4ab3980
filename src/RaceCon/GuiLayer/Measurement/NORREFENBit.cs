/*
 * Ties a bit element to a bit-field control that lights the individual bits of a linked channel's
 * raw value. The constructor applies the model's appearance and bit settings to the control and
 * subscribes to its message-box event. Property edits go through two switches: setPropertyMEAS
 * writes the model element, setPropertyCTRL writes the control, and both return the old value
 * through valueOld. On each cycle, cyclicUpdateData loads the channel's raw value into the
 * control. The class also offers "change to" targets for converting the element into other element
 * types, both as context-menu items and as ribbon buttons.
 */
namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENBit : NORREFENCommonContainer, ISupportsElementChanging
    {
        public NORREFENBit(MeasurementBaseSheet sheet, RaceCon.Model.MeasurementElements.MeasurementBitElement me, System.Windows.Forms.Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            // This is a direct cast, not as, so a control that is not a BitField throws
            // InvalidCastException here, before any handler is attached.
            NORREFEN.Ixdalin.Controls.BitField bitField = (NORREFEN.Ixdalin.Controls.BitField)norrefenCtrl;
            TrySetPropertiesCtrl();
            // Dispose removes this subscription again.
            bitField.MessageBoxEvent += MessageBoxEvent;
        }

        /// <summary>
        /// Builds context-menu items for converting the element. Each item's Tag holds the target
        /// element type, and every item shares the onMeasurementElementChange handler. A type is
        /// skipped when the current element already is that type or derives from it, as the is
        /// checks test. With none matching, all seven items are returned.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem[] getElementAlternatives()
        {
            System.EventHandler changeHandler = onMeasurementElementChange;
            System.Collections.Generic.List<System.Windows.Forms.ToolStripMenuItem> items = new System.Collections.Generic.List<System.Windows.Forms.ToolStripMenuItem>();

            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementGaugeElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVCircularGauge, App.Properties.Resources.gauge_16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementGaugeElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementHorizBargraphElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVHorzGauge, App.Properties.Resources.horiz_bargraph_16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementHorizBargraphElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementTempElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVTempGauge, App.Properties.Resources.temp_16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementTempElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementVertBargraphElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVVertGauge, App.Properties.Resources.vert_bargraph_16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementVertBargraphElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementNumericElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVNumGauge, App.Properties.Resources.numeric_indicator_16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementNumericElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementChannelElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuVMeasLabel, App.Properties.Resources.muv_element_02_16x16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementChannelElement);
                items.Add(item);
            }
            if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementZGChartElement))
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strMuvOsci, App.Properties.Resources.chart_element_16x16, changeHandler);
                item.Tag = typeof(RaceCon.Model.MeasurementElements.MeasurementZGChartElement);
                items.Add(item);
            }
            return items.ToArray();
        }

        protected override void Dispose()
        {
            NORREFEN.Ixdalin.Controls.BitField bitField = mNORREFENControl as NORREFEN.Ixdalin.Controls.BitField;
            if (bitField != null)
            {
                bitField.MessageBoxEvent -= MessageBoxEvent;
            }
            base.Dispose();
        }

        /// <summary>
        /// After the base refresh, each of the seven target types is offered through
        /// AddChangeToItem. The parent "change to" button is enabled only when at least one item
        /// link ended up under it.
        /// </summary>
        public override void RefreshRibbonContent(RaceCon.GuiLayer.Ribbon.RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementGaugeElement), resources.btnCMChangeToCircular);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementHorizBargraphElement), resources.btnCMChangeToHorzBarGraph);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementTempElement), resources.btnCMChangeToTemperatur);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementVertBargraphElement), resources.btnCMChangeToVertBarGraph);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementChannelElement), resources.btnCMChangeToChannel);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementNumericElement), resources.btnCMChangeToNumeric);
            AddChangeToItem(typeof(RaceCon.Model.MeasurementElements.MeasurementZGChartElement), resources.btnCMChangeToChart);
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// All seven ribbon buttons share onChangeTo. Calling this twice without
        /// UnregisterRibbonHandler in between would attach the handler twice to each button.
        /// </summary>
        public override void RegisterRibbonHandler(RaceCon.GuiLayer.Ribbon.RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);
            resources.btnCMChangeToCircular.ItemClick += onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick += onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToChannel.ItemClick += onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick += onChangeTo;
            resources.btnCMChangeToChart.ItemClick += onChangeTo;
        }

        /// <summary>
        /// Removes exactly the handlers RegisterRibbonHandler added, after the base removal.
        /// </summary>
        public override void UnregisterRibbonHandler(RaceCon.GuiLayer.Ribbon.RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);
            resources.btnCMChangeToCircular.ItemClick -= onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick -= onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToChannel.ItemClick -= onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick -= onChangeTo;
            resources.btnCMChangeToChart.ItemClick -= onChangeTo;
        }

        /// <summary>
        /// Does nothing unless the control is a BitField and the element is a
        /// MeasurementBitElement.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();
            NORREFEN.Ixdalin.Controls.BitField bitField = mNORREFENControl as NORREFEN.Ixdalin.Controls.BitField;
            RaceCon.Model.MeasurementElements.MeasurementBitElement element = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementBitElement;
            if (bitField == null || element == null)
            {
                return;
            }

            bitField.Orientation = element.Orientation;
            bitField.Size = element.Size;
            bitField.Font = element.Font;
            bitField.ShowAllBits = element.ShowAllBits;
            bitField.Bit = element.Bit;
            bitField.BitPerRow = element.BitPerRow;
            bitField.DefaultOnValue = element.DefaultOnValue;
            bitField.BitDescriptions = element.BitDescriptions;
            bitField.ColorOn = element.ColorOn;
            bitField.ColorOff = element.ColorOff;
            bitField.ColorOffAgain = element.ColorOffAgain;
            bitField.DescriptionColor = element.DescriptionColor;
            bitField.NoDescriptionColor = element.NoDescriptionColor;
            // The element's GlowAlpha is explicitly narrowed to the byte the control takes.
            bitField.GlowAlpha = (byte)element.GlowAlpha;
            bitField.TitleVisible = element.TitleVisible;
            bitField.Title = element.Title;
            bitField.TitleFont = element.TitleFont;
            bitField.TitleForeColor = element.TitleForeColor;
            bitField.TitleBackColor = element.TitleBackColor;
            // ResetState is called only after every property has been applied.
            bitField.ResetState();
        }

        /// <summary>
        /// Writes one named bit-field property onto the model element and returns the old value
        /// through valueOld. Names the base handles never reach the switch, and a non-bit element
        /// returns false.
        /// </summary>
        protected override bool setPropertyMEAS(RaceCon.Model.MeasurementElements.MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            RaceCon.Model.MeasurementElements.MeasurementBitElement bitElement = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementBitElement;
            if (bitElement == null)
            {
                return false;
            }

            switch (name)
            {
                case "Orientation":
                    valueOld = bitElement.Orientation;
                    bitElement.Orientation = (System.Windows.Forms.Orientation)valueNew;
                    return true;
                case "Font":
                    valueOld = bitElement.Font;
                    bitElement.Font = (System.Drawing.Font)valueNew;
                    return true;
                case "ShowAllBits":
                    valueOld = bitElement.ShowAllBits;
                    bitElement.ShowAllBits = (bool)valueNew;
                    return true;
                // Bit, BitPerRow and GlowAlpha unbox valueNew as byte. A boxed int such as 8
                // throws InvalidCastException even though the number fits in a byte.
                case "Bit":
                    valueOld = bitElement.Bit;
                    bitElement.Bit = (byte)valueNew;
                    return true;
                case "BitPerRow":
                    valueOld = bitElement.BitPerRow;
                    bitElement.BitPerRow = (byte)valueNew;
                    return true;
                case "DefaultOnValue":
                    valueOld = bitElement.DefaultOnValue;
                    bitElement.DefaultOnValue = (bool)valueNew;
                    return true;
                // The description collection is assigned as an object reference, and valueOld
                // holds the previous collection object.
                case "BitDescriptions":
                    valueOld = bitElement.BitDescriptions;
                    bitElement.BitDescriptions = (NORREFEN.Ixdalin.Controls.BitDescriptionCollection)valueNew;
                    return true;
                case "ColorOn":
                    valueOld = bitElement.ColorOn;
                    bitElement.ColorOn = (System.Drawing.Color)valueNew;
                    return true;
                case "ColorOff":
                    valueOld = bitElement.ColorOff;
                    bitElement.ColorOff = (System.Drawing.Color)valueNew;
                    return true;
                case "ColorOffAgain":
                    valueOld = bitElement.ColorOffAgain;
                    bitElement.ColorOffAgain = (System.Drawing.Color)valueNew;
                    return true;
                case "DescriptionColor":
                    valueOld = bitElement.DescriptionColor;
                    bitElement.DescriptionColor = (System.Drawing.Color)valueNew;
                    return true;
                case "NoDescriptionColor":
                    valueOld = bitElement.NoDescriptionColor;
                    bitElement.NoDescriptionColor = (System.Drawing.Color)valueNew;
                    return true;
                case "GlowAlpha":
                    valueOld = bitElement.GlowAlpha;
                    bitElement.GlowAlpha = (byte)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Mirror of setPropertyMEAS for the live BitField, with the same property names and the
        /// same unboxing rules.
        /// </summary>
        protected override bool setPropertyCTRL(System.Windows.Forms.Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            NORREFEN.Ixdalin.Controls.BitField bitField = mNORREFENControl as NORREFEN.Ixdalin.Controls.BitField;
            if (bitField == null)
            {
                return false;
            }

            switch (name)
            {
                case "Orientation":
                    valueOld = bitField.Orientation;
                    bitField.Orientation = (System.Windows.Forms.Orientation)valueNew;
                    return true;
                case "Font":
                    valueOld = bitField.Font;
                    bitField.Font = (System.Drawing.Font)valueNew;
                    return true;
                case "ShowAllBits":
                    valueOld = bitField.ShowAllBits;
                    bitField.ShowAllBits = (bool)valueNew;
                    return true;
                case "Bit":
                    valueOld = bitField.Bit;
                    bitField.Bit = (byte)valueNew;
                    return true;
                case "BitPerRow":
                    valueOld = bitField.BitPerRow;
                    bitField.BitPerRow = (byte)valueNew;
                    return true;
                case "DefaultOnValue":
                    valueOld = bitField.DefaultOnValue;
                    bitField.DefaultOnValue = (bool)valueNew;
                    return true;
                case "BitDescriptions":
                    valueOld = bitField.BitDescriptions;
                    bitField.BitDescriptions = (NORREFEN.Ixdalin.Controls.BitDescriptionCollection)valueNew;
                    return true;
                case "ColorOn":
                    valueOld = bitField.ColorOn;
                    bitField.ColorOn = (System.Drawing.Color)valueNew;
                    return true;
                case "ColorOff":
                    valueOld = bitField.ColorOff;
                    bitField.ColorOff = (System.Drawing.Color)valueNew;
                    return true;
                case "ColorOffAgain":
                    valueOld = bitField.ColorOffAgain;
                    bitField.ColorOffAgain = (System.Drawing.Color)valueNew;
                    return true;
                case "DescriptionColor":
                    valueOld = bitField.DescriptionColor;
                    bitField.DescriptionColor = (System.Drawing.Color)valueNew;
                    return true;
                case "NoDescriptionColor":
                    valueOld = bitField.NoDescriptionColor;
                    bitField.NoDescriptionColor = (System.Drawing.Color)valueNew;
                    return true;
                case "GlowAlpha":
                    valueOld = bitField.GlowAlpha;
                    bitField.GlowAlpha = (byte)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The base update runs outside the try, so its exceptions reach the caller. Exceptions in
        /// the bit update below are discarded, and the control keeps its last value.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            base.cyclicUpdateData();
            try
            {
                RaceCon.Model.Signals.IDragDropChannelType channelSource = mCurrentlyLinkedSource as RaceCon.Model.Signals.IDragDropChannelType;
                // With no channel source linked, the control keeps whatever value it last showed.
                if (channelSource == null)
                {
                    return;
                }

                NORREFEN.Ixdalin.Controls.BitField bitField = mNORREFENControl as NORREFEN.Ixdalin.Controls.BitField;
                // An invalid measurement loads 0, so every bit is shown as off.
                ulong rawValue = 0ul;
                if (channelSource.isMeasuredValueValid())
                {
                    // The raw value is converted to ulong, and the converted number is the value
                    // the bit field shows.
                    rawValue = (ulong)(channelSource as RaceCon.Model.Signals.Channel).getRawValue();
                }
                bitField.Value = rawValue;
            }
            catch
            {
            }
        }
    }
}
