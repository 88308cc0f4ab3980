/*
 * Wizard panel for choosing the pin of a PWM out sensor from the device's pins. The constructor
 * hides every row of the layout table and sets the limits of the two diagnosis editors. InitPanel
 * fills the image combo box with matching pins, preselects one and shows only the pin row.
 * BeforePanelLeave writes the chosen pin back into SensorWizardData, which is shared with the rest
 * of the wizard. BeforePanelLeave relies on InitPanel having run first, because it reads the combo
 * box's visibility to decide whether to save.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
   /// <summary>
   /// Panel for specific sensor pin settings.
   /// </summary>
   ///
   internal class PanelPinPWMOut : PanelWizardBase
   {
      #region Constructor

      /// <summary>
      /// Create instances of the object.
      /// </summary>
      ///
      public PanelPinPWMOut()
      {
         // This call must come first, since the loop below reads tlpPanel and the editors that it
         // creates.
         InitializeComponent();

         // Every label and editor in both columns starts hidden; each row is walked because some
         // rows hold only one control, and a later step shows only the pin row.
         for (int i = tlpPanel.RowCount - 1; i >= 0; i--)
         {
            // GetControlFromPosition returns null for an empty cell; for example, row 8 has
            // nothing in column 0, because the diagnosis group sits only in column 1.
            Control Ctl = tlpPanel.GetControlFromPosition(0, i);
            if (Ctl != null)
               Ctl.Visible = false;

            Ctl = tlpPanel.GetControlFromPosition(1, i);
            if (Ctl != null)
               Ctl.Visible = false;
         }

         // Initialize the Min/Max of the numeric up down. Minmum and Maximum is used because
         // The Designer will override every setting when dervied from NumericUpDown which is derived from
         // the control (MSRNumericUpDown). And the property "Minimum" will be in alphabetical order.
         nudDiagRangeMonMax.Maximum = 5000;
         // Set after InitializeComponent, which leaves Maximum at the largest decimal; both limits
         // span -5000 to 5000.
         nudDiagRangeMonMin.Maximum = 5000;

         // Maximum is already 5000 at this point, so lowering Minimum to -5000 keeps the starting
         // Value of 0 inside the range.
         nudDiagRangeMonMax.Minimum = -5000;
         nudDiagRangeMonMin.Minimum = -5000;
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Initialization of the panel.
      /// </summary>
      ///
      public override void InitPanel()
      {
         // The base class runs first so WizardData is in place before SensorWizardData is read.
         base.InitPanel();
         {
            // If we have a pin or if we are creating a custom sensor, we do not need to do anything
            if (SensorWizardData.Pin != null || this.isWizardCreateCustomSensor())
               return;

            // BeginUpdate must be paired with EndUpdate on every exit below, including the early
            // return when a match is found.
            cbiPin.BeginUpdate();
            // Clearing first means that running InitPanel again rebuilds the list instead of
            // adding duplicate entries.
            cbiPin.Items.Clear();

            // Get all device pins used by this category. Select only pins that are not disabled.
            var pins = SensorWizardData.Device.getBoxElementList<Pin>().Where(x => (x.Type & SensorWizardData.TypeSet) > 0 && !x.IsDisabled && !x.IsProtected(true) && x.isObjectVisible(true)).ToList();

            // With no usable pin the wizard is disabled, but the list is still refreshed and shown
            // empty.
            if (!pins.Any())
               IsWizardDisabled = true;

            // Show existing pins in box ordered by name.
            foreach (var pin in pins)
            {
               // Frequency pins can only be used for curve sources if the platform supports it.
               if ((pin is PinFrequency) && SensorWizardData.MeasSource is CharCurveSource)
               {
                  // The cast assumes the device is a Platform whenever a frequency pin meets a
                  // curve source; any other device type throws here.
                  if (((Platform)SensorWizardData.Device).supportsCurveOnFreqPin() == false)
                     continue;
               }

               // This source list drives both the suffix of the display text and the icon chosen
               // further down.
               var measuringSources = pin.getDirectBoxElementList<MeasurementSourceBase>();
               // Display text is "name / connector", plus the names of the sources already on the
               // pin, e.g. "P1 / X2 (Speed, Temp)".
               var pinName = new StringBuilder(pin.Name + " / " + pin.ConnectorName);

               // A pin with no sources shows just "name / connector", with no brackets.
               if (measuringSources.Count > 0)
               {
                  pinName.Append(" (");
                  for (int i = 0; i < measuringSources.Count; i++)
                  {
                     // For sources named Speed and Temp, the loop builds "P1 / X2 (Speed, Temp, "
                     // before the trailing comma and space are trimmed.
                     pinName.Append(measuringSources[i].Name);
                     pinName.Append(", ");
                  }
                  // Removes the trailing ", " left by the final source.
                  pinName.Remove(pinName.Length - 2, 2);
                  pinName.Append(")");
               }

               // Pins in the Demo visibility state are drawn red; Color.Empty keeps the default
               // colour.
               Color foreColor = pin.getVisibilityState() == VisibilityState.DataNotLicensed ? Color.Red : Color.Empty;
               // The image shows whether the pin already has a measurement source, and the Pin
               // object goes into Tag so the selection can be mapped back.
               ImageItem item = new ImageItem(pinName.ToString(), null, new[] { measuringSources.Count > 0 ? App.Properties.Resources.elronex_offline : App.Properties.Resources.elronex_online }, pin, foreColor, Color.Empty);
               // Because the combo box is Sorted, each item is placed by its display text, not by
               // the order of the pins list.
               cbiPin.Items.Add(item);
            }

            // Check if we got a pin, select this pin in the list
            if (SensorWizardData.Pin != null)
            {
               for (int i = 0; i < cbiPin.Items.Count; i++)
               {
                  ImageItem imgItem = cbiPin.Items[i] as ImageItem;
                  // Matches by reference, so only the very Pin object held in the wizard data is
                  // found.
                  if (imgItem.Tag == SensorWizardData.Pin)
                  {
                     cbiPin.SelectedItem = imgItem;
                     cbiPin.EndUpdate();
                     return;
                  }
               }
            }

            // No pin assigned, selected first (if available) else do nothing and user will have to create a new pin
            if (cbiPin.Items.Count > 0)
            {
               // Preselects the first entry in sorted order (the combo box is Sorted) and saves it
               // right away so the wizard data matches the screen.
               cbiPin.SelectedIndex = 0;
               // The Tag holds the Pin object stored when the item was built, so this cast gets
               // back the same reference.
               SensorWizardData.Pin = (cbiPin.SelectedItem as ImageItem).Tag as Pin;
            }

            // This closes the BeginUpdate on the path where no matching pin returned early.
            cbiPin.EndUpdate();

            // The chained assignment makes only the pin row visible; every other row hidden by the
            // constructor stays hidden.
            lblPin.Visible = cbiPin.Visible = true;
         }
      }

      /// <summary>
      /// The panel never sets e.Cancel and ignores action, so leaving by any route saves the
      /// selection the same way.
      /// </summary>
      public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
      {
         if (cbiPin.Visible)
         {
            // Writes the choice back only while the list is visible; a panel that left early in
            // InitPanel keeps its current pin.
            SensorWizardData.Pin = cbiPin.SelectedItem != null ? (cbiPin.SelectedItem as ImageItem).Tag as Pin : null;
         }
      }

      #endregion

      #region Overridden Properties

      /// <summary>
      /// Gets the SensorWizardData associated with the wizard.
      /// </summary>
      internal SensorWizardData SensorWizardData
      {
         // Returns null when WizardData is some other type; InitPanel and BeforePanelLeave would
         // then throw when they read its members.
         get { return WizardData as SensorWizardData; }
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Components are released only on an explicit Dispose, not when disposing is false.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion

      #region Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.lblSignalType = new System.Windows.Forms.Label();
         this.lblGain = new System.Windows.Forms.Label();
         this.lblInputRange = new System.Windows.Forms.Label();
         this.lblLVDTFreq = new System.Windows.Forms.Label();
         this.lblLVDTVoltage = new System.Windows.Forms.Label();
         this.lblPullup = new System.Windows.Forms.Label();
         this.lblSensorType = new System.Windows.Forms.Label();
         this.lblPin = new System.Windows.Forms.Label();
         this.tlpPanel = new System.Windows.Forms.TableLayoutPanel();
         this.pnlDiagRangeMon = new System.Windows.Forms.GroupBox();
         this.pnlDiagRangeMonValues = new System.Windows.Forms.Panel();
         this.label4 = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.nudDiagRangeMonMax = new GardeVik.MSRNumericUpDown();
         this.label2 = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.nudDiagRangeMonMin = new GardeVik.MSRNumericUpDown();
         this.cbDiagEnabled = new System.Windows.Forms.CheckBox();
         this.cbInputRange = new System.Windows.Forms.ComboBox();
         this.cbLVDTFreq = new System.Windows.Forms.ComboBox();
         this.cbiPin = new GardeVik.ComboBoxImage();
         this.cbSignalType = new System.Windows.Forms.ComboBox();
         this.cbPullup = new System.Windows.Forms.ComboBox();
         this.cbLVDTVoltage = new System.Windows.Forms.ComboBox();
         this.cbGain = new System.Windows.Forms.ComboBox();
         this.cbSensorType = new System.Windows.Forms.ComboBox();
         this.tlpPanel.SuspendLayout();
         this.pnlDiagRangeMon.SuspendLayout();
         this.pnlDiagRangeMonValues.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMonMax)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMonMin)).BeginInit();
         this.SuspendLayout();
         //
         // lblSignalType
         //
         this.lblSignalType.AutoSize = true;
         this.lblSignalType.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblSignalType.Location = new System.Drawing.Point(3, 40);
         this.lblSignalType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblSignalType.Name = "lblSignalType";
         this.lblSignalType.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblSignalType.Size = new System.Drawing.Size(124, 17);
         this.lblSignalType.TabIndex = 2;
         this.lblSignalType.Text = "Signal &type:";
         //
         // lblGain
         //
         this.lblGain.AutoSize = true;
         this.lblGain.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblGain.Location = new System.Drawing.Point(3, 160);
         this.lblGain.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblGain.Name = "lblGain";
         this.lblGain.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblGain.Size = new System.Drawing.Size(124, 17);
         this.lblGain.TabIndex = 8;
         this.lblGain.Text = "&Gain:";
         //
         // lblInputRange
         //
         this.lblInputRange.AutoSize = true;
         this.lblInputRange.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblInputRange.Location = new System.Drawing.Point(3, 120);
         this.lblInputRange.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblInputRange.Name = "lblInputRange";
         this.lblInputRange.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblInputRange.Size = new System.Drawing.Size(124, 17);
         this.lblInputRange.TabIndex = 6;
         this.lblInputRange.Text = "&Input range:";
         //
         // lblLVDTFreq
         //
         this.lblLVDTFreq.AutoSize = true;
         this.lblLVDTFreq.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblLVDTFreq.Location = new System.Drawing.Point(3, 200);
         this.lblLVDTFreq.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblLVDTFreq.Name = "lblLVDTFreq";
         this.lblLVDTFreq.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblLVDTFreq.Size = new System.Drawing.Size(124, 17);
         this.lblLVDTFreq.TabIndex = 10;
         this.lblLVDTFreq.Text = "LVDT &frequency:";
         //
         // lblLVDTVoltage
         //
         this.lblLVDTVoltage.AutoSize = true;
         this.lblLVDTVoltage.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblLVDTVoltage.Location = new System.Drawing.Point(3, 240);
         this.lblLVDTVoltage.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblLVDTVoltage.Name = "lblLVDTVoltage";
         this.lblLVDTVoltage.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblLVDTVoltage.Size = new System.Drawing.Size(124, 17);
         this.lblLVDTVoltage.TabIndex = 12;
         this.lblLVDTVoltage.Text = "LVDT primary &voltage:";
         //
         // lblPullup
         //
         this.lblPullup.AutoSize = true;
         this.lblPullup.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblPullup.Location = new System.Drawing.Point(3, 80);
         this.lblPullup.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblPullup.Name = "lblPullup";
         this.lblPullup.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblPullup.Size = new System.Drawing.Size(124, 17);
         this.lblPullup.TabIndex = 4;
         this.lblPullup.Text = "P&ullup value:";
         //
         // lblSensorType
         //
         this.lblSensorType.AutoSize = true;
         this.lblSensorType.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblSensorType.Location = new System.Drawing.Point(3, 280);
         this.lblSensorType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblSensorType.Name = "lblSensorType";
         this.lblSensorType.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblSensorType.Size = new System.Drawing.Size(124, 17);
         this.lblSensorType.TabIndex = 14;
         this.lblSensorType.Text = "&Sensor type:";
         //
         // lblPin
         //
         this.lblPin.AutoSize = true;
         this.lblPin.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblPin.Location = new System.Drawing.Point(3, 0);
         this.lblPin.Margin = new System.Windows.Forms.Padding(3, 0, 3, 23);
         this.lblPin.Name = "lblPin";
         this.lblPin.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
         this.lblPin.Size = new System.Drawing.Size(124, 17);
         this.lblPin.TabIndex = 0;
         this.lblPin.Text = "&Pin:";
         //
         // tlpPanel
         //
         this.tlpPanel.ColumnCount = 2;
         this.tlpPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
         this.tlpPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tlpPanel.Controls.Add(this.pnlDiagRangeMon, 1, 8);
         this.tlpPanel.Controls.Add(this.lblSensorType, 0, 7);
         this.tlpPanel.Controls.Add(this.lblInputRange, 0, 3);
         this.tlpPanel.Controls.Add(this.cbInputRange, 1, 3);
         this.tlpPanel.Controls.Add(this.lblLVDTFreq, 0, 5);
         this.tlpPanel.Controls.Add(this.cbLVDTFreq, 1, 5);
         this.tlpPanel.Controls.Add(this.cbiPin, 1, 0);
         this.tlpPanel.Controls.Add(this.lblPin, 0, 0);
         this.tlpPanel.Controls.Add(this.lblSignalType, 0, 1);
         this.tlpPanel.Controls.Add(this.cbSignalType, 1, 1);
         this.tlpPanel.Controls.Add(this.lblPullup, 0, 2);
         this.tlpPanel.Controls.Add(this.cbPullup, 1, 2);
         this.tlpPanel.Controls.Add(this.lblLVDTVoltage, 0, 6);
         this.tlpPanel.Controls.Add(this.lblGain, 0, 4);
         this.tlpPanel.Controls.Add(this.cbLVDTVoltage, 1, 6);
         this.tlpPanel.Controls.Add(this.cbGain, 1, 4);
         this.tlpPanel.Controls.Add(this.cbSensorType, 1, 7);
         this.tlpPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tlpPanel.Location = new System.Drawing.Point(10, 10);
         this.tlpPanel.Name = "tlpPanel";
         this.tlpPanel.RowCount = 9;
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpPanel.Size = new System.Drawing.Size(580, 408);
         this.tlpPanel.TabIndex = 0;
         //
         // pnlDiagRangeMon
         //
         this.pnlDiagRangeMon.Controls.Add(this.pnlDiagRangeMonValues);
         this.pnlDiagRangeMon.Controls.Add(this.cbDiagEnabled);
         this.pnlDiagRangeMon.Dock = System.Windows.Forms.DockStyle.Top;
         this.pnlDiagRangeMon.Location = new System.Drawing.Point(133, 323);
         this.pnlDiagRangeMon.Name = "pnlDiagRangeMon";
         this.pnlDiagRangeMon.Size = new System.Drawing.Size(444, 81);
         this.pnlDiagRangeMon.TabIndex = 1;
         this.pnlDiagRangeMon.TabStop = false;
         this.pnlDiagRangeMon.Text = "Pin Diagnosis && monitoring limits";
         //
         // pnlDiagRangeMonValues
         //
         this.pnlDiagRangeMonValues.AutoSize = true;
         this.pnlDiagRangeMonValues.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.pnlDiagRangeMonValues.Controls.Add(this.label4);
         this.pnlDiagRangeMonValues.Controls.Add(this.label3);
         this.pnlDiagRangeMonValues.Controls.Add(this.nudDiagRangeMonMax);
         this.pnlDiagRangeMonValues.Controls.Add(this.label2);
         this.pnlDiagRangeMonValues.Controls.Add(this.label1);
         this.pnlDiagRangeMonValues.Controls.Add(this.nudDiagRangeMonMin);
         this.pnlDiagRangeMonValues.Location = new System.Drawing.Point(77, 19);
         this.pnlDiagRangeMonValues.Name = "pnlDiagRangeMonValues";
         this.pnlDiagRangeMonValues.Size = new System.Drawing.Size(168, 52);
         this.pnlDiagRangeMonValues.TabIndex = 4;
         //
         // label4
         //
         this.label4.AutoSize = true;
         this.label4.Location = new System.Drawing.Point(143, 31);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(22, 13);
         this.label4.TabIndex = 6;
         this.label4.Text = "mV";
         //
         // label3
         //
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(143, 5);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(22, 13);
         this.label3.TabIndex = 5;
         this.label3.Text = "mV";
         //
         // nudDiagRangeMonMax
         //
         this.nudDiagRangeMonMax.Location = new System.Drawing.Point(60, 29);
         this.nudDiagRangeMonMax.Maximum = new decimal(new int[] {
                -1,
                -1,
                -1,
                0});
         this.nudDiagRangeMonMax.Name = "nudDiagRangeMonMax";
         this.nudDiagRangeMonMax.Size = new System.Drawing.Size(77, 20);
         this.nudDiagRangeMonMax.TabIndex = 4;
         this.nudDiagRangeMonMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.nudDiagRangeMonMax.Value = new decimal(new int[] {
                0,
                0,
                0,
                0});
         //
         // label2
         //
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point(3, 31);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(54, 13);
         this.label2.TabIndex = 3;
         this.label2.Text = "M&aximum:";
         //
         // label1
         //
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(3, 5);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(51, 13);
         this.label1.TabIndex = 2;
         this.label1.Text = "M&inimum:";
         //
         // nudDiagRangeMonMin
         //
         this.nudDiagRangeMonMin.Location = new System.Drawing.Point(60, 3);
         this.nudDiagRangeMonMin.Maximum = new decimal(new int[] {
                -1,
                -1,
                -1,
                0});
         this.nudDiagRangeMonMin.Name = "nudDiagRangeMonMin";
         this.nudDiagRangeMonMin.Size = new System.Drawing.Size(77, 20);
         this.nudDiagRangeMonMin.TabIndex = 1;
         this.nudDiagRangeMonMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.nudDiagRangeMonMin.Value = new decimal(new int[] {
                0,
                0,
                0,
                0});
         //
         // cbDiagEnabled
         //
         this.cbDiagEnabled.AutoSize = true;
         this.cbDiagEnabled.Location = new System.Drawing.Point(6, 22);
         this.cbDiagEnabled.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
         this.cbDiagEnabled.Name = "cbDiagEnabled";
         this.cbDiagEnabled.Size = new System.Drawing.Size(65, 17);
         this.cbDiagEnabled.TabIndex = 2;
         this.cbDiagEnabled.Text = "Enabled";
         this.cbDiagEnabled.UseVisualStyleBackColor = true;
         //
         // cbInputRange
         //
         this.cbInputRange.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbInputRange.Location = new System.Drawing.Point(133, 123);
         this.cbInputRange.Name = "cbInputRange";
         this.cbInputRange.Size = new System.Drawing.Size(444, 21);
         this.cbInputRange.TabIndex = 7;
         //
         // cbLVDTFreq
         //
         this.cbLVDTFreq.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbLVDTFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbLVDTFreq.Location = new System.Drawing.Point(133, 203);
         this.cbLVDTFreq.Name = "cbLVDTFreq";
         this.cbLVDTFreq.Size = new System.Drawing.Size(444, 21);
         this.cbLVDTFreq.TabIndex = 11;
         //
         // cbiPin
         //
         this.cbiPin.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbiPin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbiPin.Location = new System.Drawing.Point(133, 3);
         this.cbiPin.Name = "cbiPin";
         this.cbiPin.Size = new System.Drawing.Size(444, 21);
         this.cbiPin.Sorted = true;
         this.cbiPin.TabIndex = 1;
         //
         // cbSignalType
         //
         this.cbSignalType.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbSignalType.Location = new System.Drawing.Point(133, 43);
         this.cbSignalType.Name = "cbSignalType";
         this.cbSignalType.Size = new System.Drawing.Size(444, 21);
         this.cbSignalType.TabIndex = 3;
         //
         // cbPullup
         //
         this.cbPullup.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbPullup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbPullup.Location = new System.Drawing.Point(133, 83);
         this.cbPullup.Name = "cbPullup";
         this.cbPullup.Size = new System.Drawing.Size(444, 21);
         this.cbPullup.TabIndex = 5;
         //
         // cbLVDTVoltage
         //
         this.cbLVDTVoltage.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbLVDTVoltage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbLVDTVoltage.Location = new System.Drawing.Point(133, 243);
         this.cbLVDTVoltage.Name = "cbLVDTVoltage";
         this.cbLVDTVoltage.Size = new System.Drawing.Size(444, 21);
         this.cbLVDTVoltage.TabIndex = 13;
         //
         // cbGain
         //
         this.cbGain.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbGain.Location = new System.Drawing.Point(133, 163);
         this.cbGain.Name = "cbGain";
         this.cbGain.Size = new System.Drawing.Size(444, 21);
         this.cbGain.TabIndex = 9;
         //
         // cbSensorType
         //
         this.cbSensorType.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbSensorType.Location = new System.Drawing.Point(133, 283);
         this.cbSensorType.Name = "cbSensorType";
         this.cbSensorType.Size = new System.Drawing.Size(444, 21);
         this.cbSensorType.TabIndex = 15;
         //
         // PanelPinPWMOut
         //
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.tlpPanel);
         this.Description = "Configure the PWM out pin properties.";
         this.FocusedControl = this.cbiPin;
         this.Headline = "Pin Properties";
         this.Name = "PanelPinPWMOut";
         this.Padding = new System.Windows.Forms.Padding(10);
         this.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this.Size = new System.Drawing.Size(600, 428);
         this.tlpPanel.ResumeLayout(false);
         this.tlpPanel.PerformLayout();
         this.pnlDiagRangeMon.ResumeLayout(false);
         this.pnlDiagRangeMon.PerformLayout();
         this.pnlDiagRangeMonValues.ResumeLayout(false);
         this.pnlDiagRangeMonValues.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMonMax)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMonMin)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion

      /// <summary>
      /// Container for designer components; Dispose releases it only when it is set.
      /// </summary>
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Two columns: labels in a fixed 130-pixel column and editors in the rest, over nine rows.
      /// The constructor hides every cell of it.
      /// </summary>
      protected System.Windows.Forms.TableLayoutPanel tlpPanel;
      /// <summary>
      /// These protected editors get no items in this class and stay hidden; because they are
      /// protected, derived panels can reach them.
      /// </summary>
      protected System.Windows.Forms.ComboBox cbPullup;
      protected System.Windows.Forms.ComboBox cbSignalType;
      protected System.Windows.Forms.ComboBox cbGain;
      protected System.Windows.Forms.ComboBox cbInputRange;
      protected System.Windows.Forms.ComboBox cbLVDTVoltage;
      protected System.Windows.Forms.ComboBox cbLVDTFreq;
      /// <summary>
      /// Each entry is an ImageItem whose Tag holds the Pin it represents; both InitPanel and
      /// BeforePanelLeave read the selected pin from that Tag.
      /// </summary>
      protected ComboBoxImage cbiPin;
      protected System.Windows.Forms.ComboBox cbSensorType;
      /// <summary>
      /// Shown together with cbiPin by InitPanel; it is the only label made visible.
      /// </summary>
      private System.Windows.Forms.Label lblPin;
      protected System.Windows.Forms.Label lblSensorType;
      protected System.Windows.Forms.Label lblPullup;
      protected System.Windows.Forms.Label lblGain;
      protected System.Windows.Forms.Label lblInputRange;
      protected System.Windows.Forms.Label lblLVDTFreq;
      protected System.Windows.Forms.Label lblLVDTVoltage;
      protected System.Windows.Forms.Label lblSignalType;
      /// <summary>
      /// Sits in the diagnosis group with the minimum and maximum editors, which are labelled in
      /// mV.
      /// </summary>
      protected System.Windows.Forms.CheckBox cbDiagEnabled;
      protected System.Windows.Forms.Panel pnlDiagRangeMonValues;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Label label3;
      /// <summary>
      /// Accepts -5000 to 5000, as set in the constructor after the designer code runs.
      /// </summary>
      protected MSRNumericUpDown nudDiagRangeMonMax;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label1;
      protected MSRNumericUpDown nudDiagRangeMonMin;
      protected System.Windows.Forms.GroupBox pnlDiagRangeMon;
   }
}
