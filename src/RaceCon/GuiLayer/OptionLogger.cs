/*
 * Loads the logger options from RcSettings.Default into the page's controls in the constructor,
 * and apply writes them back through mirrored mappings. The rate-unit list index is stored as the
 * unit value itself. The name-conflict combo translates between DialogResult values and list
 * positions. The diagnosis limits pass through two spinners bounded to ±5000. InitializeComponent
 * must run before any of this, because the constructor reads and bounds the controls it creates,
 * and apply always returns OptionRequirement.None.
 */
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;
using NORREFEN.Ixdalin.Designer;
using NORREFEN.Ixdalin.Designer.Common;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using RaceCon.GuiLayer;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// Options page for the sampling-rate unit, the overwrite prompt, the telemetry name-conflict
	/// default and the pin-diagnosis limits. Apply writes straight into RcSettings.Default.
	/// </summary>
	internal sealed class OptionLogger : UserControl, IOptionView
	{
		public OptionLogger()
		{
			this.InitializeComponent();
			// In design mode no settings are read, so the rate-unit list stays empty and the
			// controls keep their designer values.
			if (this.DesignMode)
			{
				return;
			}
			// The stored unit is used as the list index, and apply writes the index back, so the
			// description order must follow the numeric RateUnitTypes values.
			this.cmbSamplingRateUnit.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(RateUnitTypes)));
			// A stored unit past the last description makes this setter throw
			// ArgumentOutOfRangeException, so the page fails to construct.
			this.cmbSamplingRateUnit.SelectedIndex = RcSettings.Default.SamplingRateUnit;
			this.PromptBeforeOverwritingMeasurementData.Checked = RcSettings.Default.AskOverwriteMeasurements;
			// Yes maps to index 1 and No to index 2. Any other stored value, None included,
			// selects index 0, "Ask everytime". This order must match the items in
			// InitializeComponent and the switch in apply.
			switch ((DialogResult)RcSettings.Default.TelemetryChannelNameConflictDefaultTask)
			{
			case DialogResult.Yes:
				this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 1;
				break;
			case DialogResult.No:
				this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 2;
				break;
			default:
				this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 0;
				break;
			}
			// Bounds go in before Value so stored limits from -5000 to 5000 mV are accepted.
			this.nudDiagRangeMin.Minimum = (this.nudDiagRangeMax.Minimum = -5000);
			this.nudDiagRangeMin.Maximum = (this.nudDiagRangeMax.Maximum = 5000);
			this.nudDiagRangeMin.Value = RcSettings.Default.DiagMonRangeMin;
			this.nudDiagRangeMax.Value = RcSettings.Default.DiagMonRangeMax;
		}

		/// <summary>
		/// Nothing on this page is checked before apply, so a minimum limit above the maximum is
		/// stored as entered.
		/// </summary>
		bool IOptionView.canApply()
		{
			return true;
		}

		OptionRequirement IOptionView.apply()
		{
			// This reverses the constructor's lookup: picking the third unit description stores 2.
			RcSettings.Default.SamplingRateUnit = (byte)this.cmbSamplingRateUnit.SelectedIndex;
			RcSettings.Default.DiagMonRangeMin = (int)this.nudDiagRangeMin.Value;
			RcSettings.Default.DiagMonRangeMax = (int)this.nudDiagRangeMax.Value;
			// This reverses the constructor mapping, so index 0 stores DialogResult.None.
			switch (this.cmdTelemetryNameConflictDefaultTask.SelectedIndex)
			{
			case 1:
				RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (int)DialogResult.Yes;
				break;
			case 2:
				RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (int)DialogResult.No;
				break;
			default:
				RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (int)DialogResult.None;
				break;
			}
			RcSettings.Default.AskOverwriteMeasurements = this.PromptBeforeOverwritingMeasurementData.Checked;
			return OptionRequirement.None;
		}

		/// <summary>
		/// Disposes the components container only on an explicit dispose, then lets the base
		/// control release its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The three group boxes dock to the top, and WinForms docks the last-added child first.
		/// Adding groupBox3, groupBox and then groupBox2 therefore stacks Send configuration at the
		/// top, Data recording below it and Pin diagnosis at the bottom, matching their Location
		/// values.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbSamplingRateUnit = new ComboBox();
			this.PromptBeforeOverwritingMeasurementData = new CheckBox();
			this.cmdTelemetryNameConflictDefaultTask = new ComboBox();
			this.label5 = new Label();
			this.nudDiagRangeMax = new MSRNumericUpDown();
			this.nudDiagRangeMin = new MSRNumericUpDown();
			GroupBox groupBox = new GroupBox();
			Label label = new Label();
			GroupBox groupBox2 = new GroupBox();
			GroupBox groupBox3 = new GroupBox();
			Label label2 = new Label();
			Label label3 = new Label();
			Label label4 = new Label();
			Label label5 = new Label();
			groupBox.SuspendLayout();
			groupBox2.SuspendLayout();
			groupBox3.SuspendLayout();
			this.nudDiagRangeMax.BeginInit();
			this.nudDiagRangeMin.BeginInit();
			base.SuspendLayout();
			groupBox.Controls.Add(label);
			groupBox.Controls.Add(this.cmbSamplingRateUnit);
			groupBox.Dock = DockStyle.Top;
			groupBox.Location = new Point(0, 92);
			groupBox.Name = "gbRecording";
			groupBox.Padding = new Padding(0, 100, 0, 0);
			groupBox.Size = new Size(356, 50);
			groupBox.TabIndex = 1;
			groupBox.TabStop = false;
			groupBox.Text = "Data recording";
			label.AutoSize = true;
			label.Location = new Point(6, 22);
			label.Name = "lblSamplingRateUnit";
			label.Size = new Size(94, 13);
			label.TabIndex = 0;
			label.Text = "Sampling rate &unit:";
			this.cmbSamplingRateUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSamplingRateUnit.Location = new Point(159, 19);
			this.cmbSamplingRateUnit.Name = "cmbSamplingRateUnit";
			this.cmbSamplingRateUnit.Size = new Size(105, 21);
			this.cmbSamplingRateUnit.TabIndex = 1;
			groupBox2.Controls.Add(this.PromptBeforeOverwritingMeasurementData);
			groupBox2.Controls.Add(this.cmdTelemetryNameConflictDefaultTask);
			groupBox2.Controls.Add(this.label5);
			groupBox2.Dock = DockStyle.Top;
			groupBox2.Location = new Point(0, 0);
			groupBox2.Name = "gbDownloadCOnf";
			groupBox2.Size = new Size(356, 92);
			groupBox2.TabIndex = 0;
			groupBox2.TabStop = false;
			groupBox2.Text = "Send configuration";
			this.PromptBeforeOverwritingMeasurementData.AutoSize = true;
			this.PromptBeforeOverwritingMeasurementData.Location = new Point(9, 19);
			this.PromptBeforeOverwritingMeasurementData.Name = "PromptBeforeOverwritingMeasurementData";
			this.PromptBeforeOverwritingMeasurementData.Size = new Size(280, 17);
			this.PromptBeforeOverwritingMeasurementData.TabIndex = 0;
			this.PromptBeforeOverwritingMeasurementData.Text = "&Always show the 'overwrite measurement data' prompt";
			this.cmdTelemetryNameConflictDefaultTask.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.cmdTelemetryNameConflictDefaultTask.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmdTelemetryNameConflictDefaultTask.FormattingEnabled = true;
			this.cmdTelemetryNameConflictDefaultTask.Items.AddRange(new object[]
			{
				"Ask everytime",
				"Append the name of the source device",
				"Do not append the name of the source device"
			});
			this.cmdTelemetryNameConflictDefaultTask.Location = new Point(9, 61);
			this.cmdTelemetryNameConflictDefaultTask.Name = "cmdTelemetryNameConflictDefaultTask";
			this.cmdTelemetryNameConflictDefaultTask.Size = new Size(339, 21);
			this.cmdTelemetryNameConflictDefaultTask.TabIndex = 2;
			this.label5.AutoSize = true;
			this.label5.Location = new Point(6, 45);
			this.label5.Name = "label5";
			this.label5.Size = new Size(198, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "&Default task on telemetry name conflicts:";
			groupBox3.Controls.Add(label5);
			groupBox3.Controls.Add(label4);
			groupBox3.Controls.Add(this.nudDiagRangeMax);
			groupBox3.Controls.Add(this.nudDiagRangeMin);
			groupBox3.Controls.Add(label3);
			groupBox3.Controls.Add(label2);
			groupBox3.Dock = DockStyle.Top;
			groupBox3.Location = new Point(0, 142);
			groupBox3.Name = "gbPins";
			groupBox3.Size = new Size(356, 74);
			groupBox3.TabIndex = 2;
			groupBox3.TabStop = false;
			groupBox3.Text = "Pin diagnosis defaults";
			label5.AutoSize = true;
			label5.Location = new Point(242, 47);
			label5.Name = "label4";
			label5.Size = new Size(22, 13);
			label5.TabIndex = 5;
			label5.Text = "mV";
			label4.AutoSize = true;
			label4.Location = new Point(242, 21);
			label4.Name = "label3";
			label4.Size = new Size(22, 13);
			label4.TabIndex = 2;
			label4.Text = "mV";
			this.nudDiagRangeMax.Location = new Point(159, 45);
			this.nudDiagRangeMax.Name = "nudDiagRangeMax";
			this.nudDiagRangeMax.Size = new Size(77, 20);
			this.nudDiagRangeMax.TabIndex = 4;
			this.nudDiagRangeMax.TextAlign = HorizontalAlignment.Right;
			this.nudDiagRangeMin.Location = new Point(159, 19);
			this.nudDiagRangeMin.Name = "nudDiagRangeMin";
			this.nudDiagRangeMin.Size = new Size(77, 20);
			this.nudDiagRangeMin.TabIndex = 1;
			this.nudDiagRangeMin.TextAlign = HorizontalAlignment.Right;
			label3.AutoSize = true;
			label3.Location = new Point(6, 47);
			label3.Name = "label2";
			label3.Size = new Size(125, 13);
			label3.TabIndex = 3;
			label3.Text = "Maximum monitoring limit:";
			label2.AutoSize = true;
			label2.Location = new Point(6, 21);
			label2.Name = "label1";
			label2.Size = new Size(122, 13);
			label2.TabIndex = 0;
			label2.Text = "Minimum monitoring limit:";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(groupBox3);
			base.Controls.Add(groupBox);
			base.Controls.Add(groupBox2);
			base.Name = "OptionLogger";
			base.Size = new Size(356, 222);
			groupBox.ResumeLayout(false);
			groupBox.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			this.nudDiagRangeMax.EndInit();
			this.nudDiagRangeMin.EndInit();
			base.ResumeLayout(false);
		}

		private IContainer components = null;

		/// <summary>
		/// Its items come from the RateUnitTypes descriptions added in the constructor, not from
		/// the designer.
		/// </summary>
		private ComboBox cmbSamplingRateUnit;

		private MSRNumericUpDown nudDiagRangeMin;

		private MSRNumericUpDown nudDiagRangeMax;

		private ComboBox cmdTelemetryNameConflictDefaultTask;

		private Label label5;

		private CheckBox PromptBeforeOverwritingMeasurementData;
	}
}
