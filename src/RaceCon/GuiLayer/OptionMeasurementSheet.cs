/*
 * Shows the sheet background colour, the element limit and the grid size from RcSettings.Default,
 * and apply writes all three back. Two buttons import or export control defaults through
 * MeasurementElement as soon as a file is chosen, without waiting for apply. Both open a file
 * dialog in the user's Personal folder with the control-defaults filter, and cancelling it does
 * nothing. InitializeComponent sets the spinner ranges and the colour editor's initial Color
 * before the constructor loads the stored values.
 */
using System;
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using NORREFEN.Ixdalin.Designer;
using NORREFEN.Ixdalin.Designer.Common;
using App.Properties;
using DevExpress.XtraEditors;
using GardeVik;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Versioning;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using RaceCon.GuiLayer;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// Options page for the sheet background colour, the element limit and the grid size, plus
	/// import and export of control defaults.
	/// </summary>
	internal sealed class OptionMeasurementSheet : UserControl, IOptionView
	{
		public OptionMeasurementSheet()
		{
			this.InitializeComponent();
			// Apply casts EditValue back to Color, so it must always hold a Color. A null here
			// would make that unboxing throw.
			this.ctrlDefaultBackColor.EditValue = RcSettings.Default.SheetDefaultBackColor;
			// The spinner ranges set in InitializeComponent apply here: 0 to 65535 elements, and 2
			// to 250 pixels for the grid, which starts at 8.
			this.nudMaxSheetElements.Value = RcSettings.Default.MeasurementSheetControlsLimit;
			this.nudGridSize.Value = RcSettings.Default.GridSize;
		}

		/// <summary>
		/// The only limits are the spinner ranges, so apply can never be refused.
		/// </summary>
		bool IOptionView.canApply()
		{
			return true;
		}

		OptionRequirement IOptionView.apply()
		{
			// The decimal spinner values are cast to int, which drops any fraction; the 2–250 and
			// 0–65535 ranges always fit.
			RcSettings.Default.GridSize = (int)this.nudGridSize.Value;
			RcSettings.Default.SheetDefaultBackColor = (Color)this.ctrlDefaultBackColor.EditValue;
			RcSettings.Default.MeasurementSheetControlsLimit = (int)this.nudMaxSheetElements.Value;
			return OptionRequirement.None;
		}

		/// <summary>
		/// Importing writes nothing to RcSettings and runs at once, not when the options are
		/// applied.
		/// </summary>
		private void btnImportDefaults_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDlg = ApplicationPaths.GetOpenFileDlg();
			openFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			openFileDlg.Filter = App.Properties.Resources.strFilterControlDefaults;
			// With CheckFileExists the dialog only returns OK for an existing file, and with
			// Multiselect off FileName holds a single path.
			openFileDlg.CheckFileExists = true;
			openFileDlg.Multiselect = false;
			// Cancelling the dialog leaves the stored defaults untouched.
			if (openFileDlg.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			// A false return is only logged as an error, and nothing is shown to the user here.
			if (MeasurementElement.tryImportDefaults(openFileDlg.FileName))
			{
				return;
			}
			MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strErrImportDefaults);
		}

		private void btnExportDefaults_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDlg = ApplicationPaths.GetSaveFileDlg();
			saveFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			saveFileDlg.Filter = App.Properties.Resources.strFilterControlDefaults;
			saveFileDlg.DefaultExt = "dconfig";
			saveFileDlg.FileName = "Controls.defaults";
			// CheckPathExists only checks the folder when the dialog closes, so the write can
			// still fail later, which the IOException catch below covers.
			saveFileDlg.CheckPathExists = true;
			if (saveFileDlg.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			// Only IOException, such as an unreachable path, gets a dialog and a log entry. A
			// false return is only logged, and other exceptions pass to the caller.
			try
			{
				if (!MeasurementElement.tryExportDefaults(saveFileDlg.FileName))
				{
					MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strErrExportDefaults);
				}
			}
			catch (IOException ex)
			{
				TaskDialog.MessageBox(this, App.Properties.Resources.strErrorExportDefaults, App.Properties.Resources.strSelectedPathNotAccessible, App.Properties.Resources.strMakeSurePathAvailable, TaskDialogButtons.Cancel, SysIcons.Error, false);
				RcLogger.Error(this, "Catched Exception", ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sheet and Controls dock to the top, and Sheet is added last, so it lands above Controls.
		/// The field groupBox2, Appearance, is not docked and sits at its fixed Location of y=163.
		/// The colour editor starts at Color.Empty so that EditValue holds a Color from the start.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctrlDefaultBackColor = new ColorEdit();
			this.lblMaxSheetElements = new Label();
			this.nudMaxSheetElements = new MSRNumericUpDown();
			this.btnExportDefaults = new Button();
			this.btnImportDefaults = new Button();
			this.lblExportDefaults = new Label();
			this.lblImportDefaults = new Label();
			this.groupBox2 = new GroupBox();
			this.nudGridSize = new MSRNumericUpDown();
			GroupBox groupBox = new GroupBox();
			Label label = new Label();
			GroupBox groupBox2 = new GroupBox();
			Label label2 = new Label();
			Label label3 = new Label();
			groupBox.SuspendLayout();
			this.ctrlDefaultBackColor.Properties.BeginInit();
			this.nudMaxSheetElements.BeginInit();
			groupBox2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.nudGridSize.BeginInit();
			base.SuspendLayout();
			groupBox.Controls.Add(this.ctrlDefaultBackColor);
			groupBox.Controls.Add(this.lblMaxSheetElements);
			groupBox.Controls.Add(this.nudMaxSheetElements);
			groupBox.Controls.Add(label);
			groupBox.Dock = DockStyle.Top;
			groupBox.Location = new Point(0, 0);
			groupBox.Name = "groupBox8";
			groupBox.Size = new Size(450, 82);
			groupBox.TabIndex = 0;
			groupBox.TabStop = false;
			groupBox.Text = "Sheet";
			this.ctrlDefaultBackColor.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.ctrlDefaultBackColor.EditValue = global::System.Drawing.Color.Empty;
			this.ctrlDefaultBackColor.Location = new Point(225, 22);
			this.ctrlDefaultBackColor.Name = "ctrlDefaultBackColor";
			this.ctrlDefaultBackColor.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
			this.ctrlDefaultBackColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.ctrlDefaultBackColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
			this.ctrlDefaultBackColor.Properties.ShowSystemColors = false;
			this.ctrlDefaultBackColor.Properties.ShowWebColors = false;
			this.ctrlDefaultBackColor.Properties.TextEditStyle = TextEditStyles.Standard;
			this.ctrlDefaultBackColor.Size = new Size(219, 20);
			this.ctrlDefaultBackColor.TabIndex = 1;
			this.lblMaxSheetElements.AutoSize = true;
			this.lblMaxSheetElements.Location = new Point(6, 52);
			this.lblMaxSheetElements.Name = "lblMaxSheetElements";
			this.lblMaxSheetElements.Size = new Size(213, 13);
			this.lblMaxSheetElements.TabIndex = 2;
			this.lblMaxSheetElements.Text = "&Maximum number of Measurementelements:";
			this.nudMaxSheetElements.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.nudMaxSheetElements.Location = new Point(225, 50);
			this.nudMaxSheetElements.Maximum = new decimal(new int[]
			{
				65535,
				0,
				0,
				0
			});
			this.nudMaxSheetElements.Name = "nudMaxSheetElements";
			this.nudMaxSheetElements.Size = new Size(219, 20);
			this.nudMaxSheetElements.TabIndex = 3;
			this.nudMaxSheetElements.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			label.AutoSize = true;
			label.Location = new Point(6, 25);
			label.Name = "lblDefaultColor";
			label.Size = new Size(130, 13);
			label.TabIndex = 0;
			label.Text = "&Default background color:";
			groupBox2.Controls.Add(this.btnExportDefaults);
			groupBox2.Controls.Add(this.btnImportDefaults);
			groupBox2.Controls.Add(this.lblExportDefaults);
			groupBox2.Controls.Add(this.lblImportDefaults);
			groupBox2.Dock = DockStyle.Top;
			groupBox2.Location = new Point(0, 82);
			groupBox2.Name = "groupBox1";
			groupBox2.Size = new Size(450, 80);
			groupBox2.TabIndex = 1;
			groupBox2.TabStop = false;
			groupBox2.Text = "Controls";
			this.btnExportDefaults.Location = new Point(139, 48);
			this.btnExportDefaults.Name = "btnExportDefaults";
			this.btnExportDefaults.Size = new Size(50, 23);
			this.btnExportDefaults.TabIndex = 3;
			this.btnExportDefaults.Text = "...";
			this.btnExportDefaults.UseVisualStyleBackColor = true;
			this.btnExportDefaults.Click += new EventHandler(this.btnExportDefaults_Click);
			this.btnImportDefaults.Location = new Point(139, 19);
			this.btnImportDefaults.Name = "btnImportDefaults";
			this.btnImportDefaults.Size = new Size(50, 23);
			this.btnImportDefaults.TabIndex = 1;
			this.btnImportDefaults.Text = "...";
			this.btnImportDefaults.UseVisualStyleBackColor = true;
			this.btnImportDefaults.Click += new EventHandler(this.btnImportDefaults_Click);
			this.lblExportDefaults.AutoSize = true;
			this.lblExportDefaults.Location = new Point(6, 53);
			this.lblExportDefaults.Name = "lblExportDefaults";
			this.lblExportDefaults.Size = new Size(96, 13);
			this.lblExportDefaults.TabIndex = 2;
			this.lblExportDefaults.Text = "Export default data";
			this.lblImportDefaults.AutoSize = true;
			this.lblImportDefaults.Location = new Point(6, 24);
			this.lblImportDefaults.Name = "lblImportDefaults";
			this.lblImportDefaults.Size = new Size(95, 13);
			this.lblImportDefaults.TabIndex = 0;
			this.lblImportDefaults.Text = "Import default data";
			label2.AutoSize = true;
			label2.Location = new Point(6, 27);
			label2.Name = "label3";
			label2.Size = new Size(50, 13);
			label2.TabIndex = 0;
			label2.Text = "&Grid size:";
			label3.AutoSize = true;
			label3.Location = new Point(196, 27);
			label3.Name = "label7";
			label3.Size = new Size(28, 13);
			label3.TabIndex = 2;
			label3.Text = "pixel";
			this.groupBox2.Controls.Add(label3);
			this.groupBox2.Controls.Add(label2);
			this.groupBox2.Controls.Add(this.nudGridSize);
			this.groupBox2.Location = new Point(0, 163);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(450, 52);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Appearance";
			this.nudGridSize.Location = new Point(139, 25);
			this.nudGridSize.Maximum = new decimal(new int[]
			{
				250,
				0,
				0,
				0
			});
			this.nudGridSize.Minimum = new decimal(new int[]
			{
				2,
				0,
				0,
				0
			});
			this.nudGridSize.Name = "nudGridSize";
			this.nudGridSize.Size = new Size(53, 20);
			this.nudGridSize.TabIndex = 1;
			this.nudGridSize.TextAlign = HorizontalAlignment.Right;
			this.nudGridSize.Value = new decimal(new int[]
			{
				8,
				0,
				0,
				0
			});
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(groupBox2);
			base.Controls.Add(groupBox);
			base.Name = "OptionMeasurementSheet";
			base.Size = new Size(450, 217);
			groupBox.ResumeLayout(false);
			groupBox.PerformLayout();
			this.ctrlDefaultBackColor.Properties.EndInit();
			this.nudMaxSheetElements.EndInit();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.nudGridSize.EndInit();
			base.ResumeLayout(false);
		}

		private IContainer components = null;

		private Label lblExportDefaults;

		private Label lblImportDefaults;

		private Button btnImportDefaults;

		private Button btnExportDefaults;

		private MSRNumericUpDown nudMaxSheetElements;

		private Label lblMaxSheetElements;

		/// <summary>
		/// This is the Appearance box; the local groupBox2 in InitializeComponent is the Controls
		/// box, and only the this prefix tells them apart.
		/// </summary>
		private GroupBox groupBox2;

		private MSRNumericUpDown nudGridSize;

		/// <summary>
		/// A ColorEdit with system and web colour tabs hidden, whose EditValue apply unboxes as a
		/// Color.
		/// </summary>
		private ColorEdit ctrlDefaultBackColor;
	}
}
