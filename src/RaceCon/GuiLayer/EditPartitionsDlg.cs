/*
 * Lets the user edit the target partition for recording 2 and the maximum file counts for
 * partitions 1 and 2 of a platform logger. The constructor hides each control whose characteristic
 * is null, fills the lists from the verbal compu method and the logger's allowed counts, and
 * preselects the logger's current values. Once the dialog closes with OK, GetChangeSet compares
 * each selection with the logger and returns one value-change command per difference. The info
 * panel appears whenever either selected count exceeds 679, and this is checked again on every
 * committed change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.A2L;

using App.Properties;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// A dialog for editing the partition settings of datalogger.
	/// </summary>
	internal sealed class EditPartitionsDlg : GardeVik.DialogForm
	{
		#region Constructor

		/// <summary>
		/// Create new dialog.
		/// </summary>
		public EditPartitionsDlg(GroupLogger _logger, Characteristic charLogggingTargetPart, 
            Characteristic charMaxFileCntPart1, Characteristic charMaxFileCntPart2)
			: this()
		{
			// The group logger is only used to reach its parent PlatformLogger, which supplies
			// every current value and is the target of every change command.
			logger = _logger.getParent<PlatformLogger>();
			this.Text = string.Format(Resources.strPartitionDlgTtitle, logger);

			pnlInfo.InfoIcon = Resources.info;

			// Init control for partition target selection
			lblLogging2TargetPart.Visible = cmbLogging2TargetPart.Visible = 
				cmbLogging2TargetPart.Enabled = charLogggingTargetPart != null;
			lblMaxFilesPart1.Visible = cmbMaxFilesPart1.Visible = cmbMaxFilesPart1.Enabled = charMaxFileCntPart1 != null;
			lblMaxFilesPart2.Visible = cmbMaxFilesPart2.Visible = cmbMaxFilesPart2.Enabled = charMaxFileCntPart2 != null;

			// Init partition target selection
			A2LCompuMethodVerbal compuMethod = charLogggingTargetPart?.getA2LCompuMethod() as A2LCompuMethodVerbal;

			// With a null characteristic or a compu method that is not verbal, this list stays
			// empty and no selection is made, so GetChangeSet adds no target command.
			if (compuMethod != null)
			{
				foreach (long value in compuMethod.VerbsDict.Keys)
				{
					// The key is cut to its low byte before it becomes a LoggingTarget, so a key
					// of 256 yields the same entry as 0.
					cmbLogging2TargetPart.Items.Add(EnumDesc.GetDescription((LoggingTarget)((byte)value)));
				}
			}
			if (cmbLogging2TargetPart.Items.Count > 0)
			{
				// If the current value's description is not among the items, nothing ends up
				// selected.
				cmbLogging2TargetPart.SelectedItem = EnumDesc.GetDescription(logger.Logging2TargetPartition);
			}

			// Init maximum files in dir starting with file part
			for (uint part = 0; part < 2; part++)
			{
				// Loop index 0 stands for partition 1 and index 1 for partition 2.
				var cmb = part == 0 ? cmbMaxFilesPart1 : cmbMaxFilesPart2;
				uint[] maxFileCounts = logger.GetMeasPartitionMaxFileCounts(part);
				foreach (uint fileCount in maxFileCounts)
				{
					// Items are stored as boxed uint, so the later (uint) unboxing casts only work
					// while this element type stays uint.
					cmb.Items.Add(fileCount);
				}
				if (cmb.Items.Count > 0)
					cmb.SelectedItem = part == 0 ? logger.MaxFileCntPart1 : logger.MaxFileCntPart2;
			}

			// Show warning if any value > 679
			pnlInfo.Visible = (cmbMaxFilesPart1.SelectedItem != null && (uint)cmbMaxFilesPart1.SelectedItem > 679) || 
				(cmbMaxFilesPart2.SelectedItem != null && (uint)cmbMaxFilesPart2.SelectedItem > 679);

		}

		/// <summary>
		/// Create new dialog (designer).
		/// </summary>
		private EditPartitionsDlg()
		{
			// The public constructor chains here first, so all controls exist before it touches
			// them.
			InitializeComponent();
		}

		#endregion

        #region Methods

		/// <summary>
		/// Retrieve the changes as list of change commands. Only supported for datalogger v3.0.0 and above.
		/// </summary>
		/// <returns></returns>
		public List<ICmd> GetChangeSet()
		{
			List<ICmd> changeSet = new List<ICmd>();

			// Cancelling or closing yields an empty list rather than null.
			if (DialogResult != DialogResult.OK)
				return changeSet;

			// Include changes: target partition
			if (cmbLogging2TargetPart.SelectedItem != null)      //Note: Should neve be `null`
			{
				// The displayed description is mapped back to the enum, so this relies on each
				// LoggingTarget description being unique.
				LoggingTarget loggingPartSetting = EnumDesc.GetValue<LoggingTarget>((string)cmbLogging2TargetPart.SelectedItem);
				if (logger.Logging2TargetPartition != loggingPartSetting)
					changeSet.Add(new CmdValueChanged(logger, nameof(PlatformLogger.Logging2TargetPartition), logger.Logging2TargetPartition, loggingPartSetting, null));
			}

			// Include changes: maximum files part 1
			if (cmbMaxFilesPart1.SelectedItem != null)
			{
				// An unchanged value produces no command, so the list holds zero to three entries.
				uint maxFilesInMeasPart1 = (uint)cmbMaxFilesPart1.SelectedItem;
				if (logger.MaxFileCntPart1 != maxFilesInMeasPart1)
					changeSet.Add(new CmdValueChanged(logger, nameof(PlatformLogger.MaxFileCntPart1), logger.MaxFileCntPart1, maxFilesInMeasPart1, null));
			}

			// Include changes: maximum files part 2
			if (cmbMaxFilesPart2.SelectedItem != null)
			{
				uint maxFilesInMeasPart2 = (uint)cmbMaxFilesPart2.SelectedItem;
				if (logger.MaxFileCntPart2 != maxFilesInMeasPart2)
					changeSet.Add(new CmdValueChanged(logger, nameof(PlatformLogger.MaxFileCntPart2), logger.MaxFileCntPart2, maxFilesInMeasPart2, null));
			}

			return changeSet;
		}

		#endregion

		#region Member data

		/// <summary>
		/// The parent platform logger, fixed at construction and read again by GetChangeSet.
		/// </summary>
		private readonly PlatformLogger logger;

        #endregion

		/// <summary>
		/// Both count lists share this handler. The test matches the constructor's: 680 shows the
		/// panel, and 679 or no selection hides it.
		/// </summary>
		private void cmbMaxFilesPart_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Show warning if any value > 679
			pnlInfo.Visible = (cmbMaxFilesPart1.SelectedItem != null && (uint)cmbMaxFilesPart1.SelectedItem > 679) ||
				(cmbMaxFilesPart2.SelectedItem != null && (uint)cmbMaxFilesPart2.SelectedItem > 679);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblLogging2TargetPart;
		private System.Windows.Forms.TableLayoutPanel TlpMain;
		private System.Windows.Forms.Label lblMaxFilesPart1;
		private System.Windows.Forms.Label lblMaxFilesPart2;
		private System.Windows.Forms.ComboBox cmbLogging2TargetPart;
		private System.Windows.Forms.ComboBox cmbMaxFilesPart1;
		private System.Windows.Forms.ComboBox cmbMaxFilesPart2;
		private GardeVik.MSRInfoPanel pnlInfo;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base class handles the rest.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPartitionsDlg));
			this.lblLogging2TargetPart = new System.Windows.Forms.Label();
			this.TlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.cmbLogging2TargetPart = new System.Windows.Forms.ComboBox();
			this.lblMaxFilesPart1 = new System.Windows.Forms.Label();
			this.cmbMaxFilesPart1 = new System.Windows.Forms.ComboBox();
			this.lblMaxFilesPart2 = new System.Windows.Forms.Label();
			this.cmbMaxFilesPart2 = new System.Windows.Forms.ComboBox();
			this.pnlInfo = new GardeVik.MSRInfoPanel();
			this.TlpMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblLogging2TargetPart
			// 
			this.lblLogging2TargetPart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblLogging2TargetPart.Location = new System.Drawing.Point(3, 54);
			this.lblLogging2TargetPart.Name = "lblLogging2TargetPart";
			this.lblLogging2TargetPart.Size = new System.Drawing.Size(212, 27);
			this.lblLogging2TargetPart.TabIndex = 257;
			this.lblLogging2TargetPart.Text = "Target partition for recording 2:";
			this.lblLogging2TargetPart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TlpMain
			// 
			this.TlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TlpMain.ColumnCount = 2;
			this.TlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this.TlpMain.Controls.Add(this.lblLogging2TargetPart, 0, 2);
			this.TlpMain.Controls.Add(this.cmbLogging2TargetPart, 1, 2);
			this.TlpMain.Controls.Add(this.lblMaxFilesPart1, 0, 0);
			this.TlpMain.Controls.Add(this.cmbMaxFilesPart1, 1, 0);
			this.TlpMain.Controls.Add(this.lblMaxFilesPart2, 0, 1);
			this.TlpMain.Controls.Add(this.cmbMaxFilesPart2, 1, 1);
			this.TlpMain.Controls.Add(this.pnlInfo, 0, 4);
			this.TlpMain.Location = new System.Drawing.Point(17, 17);
			this.TlpMain.Name = "TlpMain";
			this.TlpMain.RowCount = 5;
			this.TlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.TlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TlpMain.Size = new System.Drawing.Size(358, 169);
			this.TlpMain.TabIndex = 258;
			// 
			// cmbLogging2TargetPart
			// 
			this.cmbLogging2TargetPart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLogging2TargetPart.FormattingEnabled = true;
			this.cmbLogging2TargetPart.Location = new System.Drawing.Point(221, 57);
			this.cmbLogging2TargetPart.Name = "cmbLogging2TargetPart";
			this.cmbLogging2TargetPart.Size = new System.Drawing.Size(125, 21);
			this.cmbLogging2TargetPart.TabIndex = 259;
			// 
			// lblMaxFilesPart1
			// 
			this.lblMaxFilesPart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMaxFilesPart1.Location = new System.Drawing.Point(3, 0);
			this.lblMaxFilesPart1.Name = "lblMaxFilesPart1";
			this.lblMaxFilesPart1.Size = new System.Drawing.Size(212, 27);
			this.lblMaxFilesPart1.TabIndex = 258;
			this.lblMaxFilesPart1.Text = "Maximum files in directory for partition 1:";
			this.lblMaxFilesPart1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbMaxFilesPart1
			// 
			this.cmbMaxFilesPart1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaxFilesPart1.FormattingEnabled = true;
			this.cmbMaxFilesPart1.Location = new System.Drawing.Point(221, 3);
			this.cmbMaxFilesPart1.Name = "cmbMaxFilesPart1";
			this.cmbMaxFilesPart1.Size = new System.Drawing.Size(125, 21);
			this.cmbMaxFilesPart1.TabIndex = 260;
			this.cmbMaxFilesPart1.SelectionChangeCommitted += new System.EventHandler(this.cmbMaxFilesPart_SelectionChangeCommitted);
			// 
			// lblMaxFilesPart2
			// 
			this.lblMaxFilesPart2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMaxFilesPart2.Location = new System.Drawing.Point(3, 27);
			this.lblMaxFilesPart2.Name = "lblMaxFilesPart2";
			this.lblMaxFilesPart2.Size = new System.Drawing.Size(212, 27);
			this.lblMaxFilesPart2.TabIndex = 259;
			this.lblMaxFilesPart2.Text = "Maximum files in directory for partition 2";
			this.lblMaxFilesPart2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbMaxFilesPart2
			// 
			this.cmbMaxFilesPart2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaxFilesPart2.FormattingEnabled = true;
			this.cmbMaxFilesPart2.Location = new System.Drawing.Point(221, 30);
			this.cmbMaxFilesPart2.Name = "cmbMaxFilesPart2";
			this.cmbMaxFilesPart2.Size = new System.Drawing.Size(125, 21);
			this.cmbMaxFilesPart2.TabIndex = 261;
			this.cmbMaxFilesPart2.SelectionChangeCommitted += new System.EventHandler(this.cmbMaxFilesPart_SelectionChangeCommitted);
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
			this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.TlpMain.SetColumnSpan(this.pnlInfo, 2);
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlInfo.Location = new System.Drawing.Point(0, 101);
			this.pnlInfo.Margin = new System.Windows.Forms.Padding(0);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.ShowInfoIcon = true;
			this.pnlInfo.Size = new System.Drawing.Size(358, 68);
			this.pnlInfo.TabIndex = 262;
			this.pnlInfo.TabStop = false;
			this.pnlInfo.Text = resources.GetString("pnlInfo.Text");
			// 
			// EditPartitionsDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(391, 255);
			this.Controls.Add(this.TlpMain);
			this.MinimumSize = new System.Drawing.Size(407, 294);
			this.Name = "EditPartitionsDlg";
			this.ShowHeader = false;
			this.Controls.SetChildIndex(this.TlpMain, 0);
			this.TlpMain.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

}
