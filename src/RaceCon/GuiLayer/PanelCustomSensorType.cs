/*
 * A wizard page that lists the custom sensor types allowed for the pin held in the wizard data and
 * turns the chosen type into the next steps of the wizard. Each list item carries a target panel
 * name in Tag, a wizard data Type in Tag2 and an optional PinType in Tag3. InitPanel fills the
 * list and selects the first entry. That selection raises SelectedIndexChanged, which sets
 * mIsFrequencyType and rewires the navigation targets of other panels through mController. On
 * Next, BeforePanelLeave reads the selection and that flag to swap the wizard data's type and seed
 * its curve.
 */
using GardeVik;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal class PanelCustomSensorType : PanelWizardBase
    {
        /// <summary>
        /// Set by the selection handler and read by BeforePanelLeave. True selects an Hz axis with
        /// Max 10000; false selects an mV axis with Max 5000.
        /// </summary>
        private bool mIsFrequencyType;
        private IContainer components;
        private MSRListBox lstSensorTypes;
        private Label lblSensorTypes;
        private MSRErrorProvider msrErrorProvider1;

        public PanelCustomSensorType()
        {
            this.InitializeComponent();
        }

        public override void InitPanel()
        {
            base.InitPanel();

            this.initSensorTypeList();
            // Setting SelectedIndex from -1 to 0 raises SelectedIndexChanged, so navigation
            // targets and the frequency flag are set before the user does anything. The list is
            // Sorted, so index 0 is the first item by display text.
            if (this.lstSensorTypes.Items.Count > 0)
                this.lstSensorTypes.SelectedIndex = 0;
        }

        public override bool IsInputValid(LeaveAction action)
        {
            // Going back needs no choice; any other action needs a selected item.
            if (action == LeaveAction.Previous)
                return true;

            if (this.lstSensorTypes.SelectedItem == null)
                return false;

            return true;
        }

        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            if (action == LeaveAction.Next)
            {
                // If the wizard data already has the chosen type it is kept. Otherwise a new
                // object is created through the constructor of that type that takes the current
                // wizard data as its single argument.
                Type t = (this.lstSensorTypes.SelectedItem as ImageItem).Tag2 as Type;
                if (this.SensorWizardData.GetType() != t)
                    this.SensorWizardData = Activator.CreateInstance(t, this.SensorWizardData) as SensorWizardData;

                if (this.SensorWizardData is CharCurveSourceWizardData)
                {
                    CharCurveSourceWizardData cc = this.SensorWizardData as CharCurveSourceWizardData;
                    if (this.mIsFrequencyType)
                    {
                        cc.XAxisUnit = EnumDesc.GetDescription(XAxisUnits.Hz);
                        cc.Max = 10000;
                    }
                    else
                    {
                        cc.XAxisUnit = EnumDesc.GetDescription(XAxisUnits.mV);
                        cc.Max = 5000;
                    }
                    // Min is assigned before the sampling points are built, because the points
                    // read both Min and Max.
                    cc.Min = 0;

                    // The point list is replaced on every Next, so earlier points are lost. A
                    // frequency pin yields (0,0) and (10000,10000); an analog pin yields (0,0) and
                    // (5000,5000).
                    SamplingPointListType lst = cc.SamplingPointList;
                    lst.Clear();
                    lst.Add(new SamplingPoint(cc.Min, cc.Min));
                    lst.Add(new SamplingPoint(cc.Max, cc.Max));
                }
            }
        }

        /// <summary>
        /// Typed view of the base WizardData. The getter returns null when the data is not a
        /// SensorWizardData.
        /// </summary>
        internal SensorWizardData SensorWizardData
        {
            get { return this.WizardData as SensorWizardData; }
            set { this.WizardData = value; }
        }

        private void initSensorTypeList()
        {
            this.lstSensorTypes.Items.Clear();

            // A frequency pin gets one item whose Tag3 is PinType.Frequency. Any other pin gets
            // two analog items with a null Tag3, which makes the selection handler take its
            // non-frequency branch.
            if (this.SensorWizardData.Pin is PinFrequency)
            {
                // Frequency types
                this.lstSensorTypes.Items.Add(new ImageItem(
                    @"[Frequency]" + "\t" + App.Properties.Resources.strCharCurve
                    , new[] { App.Properties.Resources.sensor_digital_16 }
                    , typeof(PanelCharCurveSource).ToString()
                    , typeof(CharCurveSourceWizardData), PinType.Frequency, null));
            }
            else
            {
                // Analog types
                this.lstSensorTypes.Items.Add(new ImageItem(
                    @"[Analog]" + "\t\t" + App.Properties.Resources.strCharCurve
                    , new[] { App.Properties.Resources.sensor_analog_16 }
                    , typeof(PanelCharCurveSource).ToString()
                    , typeof(CharCurveSourceWizardData), null, null));
                this.lstSensorTypes.Items.Add(new ImageItem(
                @"[Analog]" + "\t\t" + App.Properties.Resources.strSensOffset
                    , new[] { App.Properties.Resources.sensor_analog_16 }
                    , typeof(PanelSensOffsetSource).ToString()
                    , typeof(SensOffsetSourceWizardData), null, null));
            }
        }

        private void lstSensorTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            string target = string.Empty;
            if (this.lstSensorTypes.SelectedItem != null)
            {
                // Tag is the type name of the panel the wizard should move to for this sensor
                // type.
                target = (this.lstSensorTypes.SelectedItem as ImageItem).Tag.ToString();
                if ((this.lstSensorTypes.SelectedItem as ImageItem).Tag3 != null &&
                    (this.lstSensorTypes.SelectedItem as ImageItem).Tag3 is PinType && (PinType)(this.lstSensorTypes.SelectedItem as ImageItem).Tag3 == PinType.Frequency)
                {
                    this.mIsFrequencyType               = true;
                    // Frequency case: panels 0 and 1 move on to the chosen panel, and panel 2 goes
                    // back to this page. In the other case, panels 0 and 2 both point to
                    // PanelPinDigital.
                    this.mController.Panels[0].NavigateNextTarget     = target;
                    this.mController.Panels[2].NavigatePreviousTarget = this.ToString();
                    this.mController.Panels[1].NavigateNextTarget     = target;
                }
                else
                {
                    this.mIsFrequencyType               = false;
                    this.mController.Panels[0].NavigateNextTarget     = typeof(PanelPinDigital).ToString();
                    this.mController.Panels[2].NavigatePreviousTarget = typeof(PanelPinDigital).ToString();
                    this.mController.Panels[1].NavigateNextTarget     = target;
                }
            }
            // Runs even when nothing is selected, so navigation reflects an empty selection.
            this.UpdateNavigation();
        }

        private void lstSensorTypes_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= this.lstSensorTypes.Items.Count)
                return;

            bool selected = (e.State & DrawItemState.Selected) > 0;

            e.DrawBackground();

            // The top offset comes from the item index, e.g. index 1 with ItemHeight 38 gives 2 +
            // 38 = 40.
            int nItemHeight = 2 + (this.lstSensorTypes.ItemHeight * e.Index);
            if (this.lstSensorTypes.Items[e.Index] is IImageItem)
            {
                Color ForeColor = selected ? SystemColors.HighlightText : (this.lstSensorTypes.Enabled ? SystemColors.ControlText : SystemColors.GrayText);
                Color BackColor = selected ? SystemColors.Highlight : (this.lstSensorTypes.Enabled ? SystemColors.Window : SystemColors.Control);

                // Only the first image is drawn, at x = 2 and its own size; text starts at x = 20
                // beside it.
                Image img = ((IImageItem)this.lstSensorTypes.Items[e.Index]).Images.Length > 0 ? ((IImageItem)this.lstSensorTypes.Items[e.Index]).Images[0] : null;
                if (img != null)
                    e.Graphics.DrawImage(img
                        , new Rectangle(2, nItemHeight, img.Width, img.Height)
                        , new Rectangle(0, 0, img.Width, img.Height)
                        , GraphicsUnit.Pixel);

                // Text with exactly two tabs, such as "[Analog]\t\tName", splits into "[Analog]",
                // an empty part and "Name". It is drawn as the tag with the bold name 16 pixels
                // below. Text with any other tab count is drawn as a single line unchanged.
                string[] lines = this.lstSensorTypes.Items[e.Index].ToString().Split(new char[] { '\t' });
                if (lines.Length == 3)
                {
                    TextRenderer.DrawText(e.Graphics, lines[0].Trim()
                        , this.lstSensorTypes.Font
                        , new Rectangle(20, nItemHeight, e.Bounds.Width - 20, e.Bounds.Height - 4)
                        , ForeColor, BackColor
                        , TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

                    // The bold font is created for each draw and released by the using block.
                    using (Font f = new Font(this.lstSensorTypes.Font, FontStyle.Bold))
                    {
                        TextRenderer.DrawText(e.Graphics, lines[2].Trim()
                            , f
                            , new Rectangle(20, nItemHeight + 16, e.Bounds.Width - 20, e.Bounds.Height - 24)
                            , ForeColor, BackColor
                            , TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                    }
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, this.lstSensorTypes.Items[e.Index].ToString()
                        , this.lstSensorTypes.Font
                        , new Rectangle(20, nItemHeight, e.Bounds.Width - 20, e.Bounds.Height - 4)
                        , ForeColor, BackColor
                        , TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                }
            }
            e.DrawFocusRectangle();
        }

        private void lstSensorTypes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 off any item, so a double-click there does not navigate.
            int index = this.lstSensorTypes.IndexFromPoint(e.Location);
            if (index == (-1) || this.mController == null)
                return;

            this.mController.Wizard_NavigateNext(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list is owner-drawn with fixed 38-pixel rows, tall enough for the two text lines
        /// laid out by the draw handler. Because Sorted is set, items appear in display-text order,
        /// not in insertion order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lstSensorTypes = new MSRListBox();
            this.lblSensorTypes = new Label();
            this.msrErrorProvider1 = new MSRErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // lstSensorTypes
            // 
            this.lstSensorTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstSensorTypes.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstSensorTypes.IntegralHeight = false;
            this.lstSensorTypes.ItemHeight = 38;
            this.lstSensorTypes.Location = new Point(13, 26);
            this.lstSensorTypes.Name = "lstSensorTypes";
            this.lstSensorTypes.Size = new Size(574, 302);
            this.lstSensorTypes.Sorted = true;
            this.lstSensorTypes.TabIndex = 1;
            this.lstSensorTypes.DrawItem += new DrawItemEventHandler(this.lstSensorTypes_DrawItem);
            this.lstSensorTypes.SelectedIndexChanged += new EventHandler(this.lstSensorTypes_SelectedIndexChanged);
            this.lstSensorTypes.MouseDoubleClick += new MouseEventHandler(this.lstSensorTypes_MouseDoubleClick);
            // 
            // lblSensorTypes
            // 
            this.lblSensorTypes.AutoSize = true;
            this.lblSensorTypes.Location = new Point(10, 10);
            this.lblSensorTypes.Name = "lblSensorTypes";
            this.lblSensorTypes.Size = new Size(68, 13);
            this.lblSensorTypes.TabIndex = 0;
            this.lblSensorTypes.Text = "&Sensor types";
            // 
            // PanelCustomSensorType
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblSensorTypes);
            this.Controls.Add(this.lstSensorTypes);
            this.Description = "Select the sensor type for the new custom sensor.";
            this.FocusedControl = this.lstSensorTypes;
            this.Headline = "Select Sensor Type";
            this.Name = "PanelCustomSensorType";
            this.Padding = new Padding(10);
            this.Size = new Size(600, 341);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
