using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class CanLog
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader columnHeader1 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader2 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader3 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader4 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader7 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader8 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader9 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.tsbOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.tsLog = new MSRToolStrip();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbRx = new System.Windows.Forms.ToolStripButton();
            this.tsbTx = new System.Windows.Forms.ToolStripButton();
            this.tscbIdFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tslMsg = new System.Windows.Forms.ToolStripLabel();
            this.tsbSendCfg = new System.Windows.Forms.ToolStripButton();
            this.lvLog = new MSRListView();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiColumns = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator tss3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripLabel tslFilter = new System.Windows.Forms.ToolStripLabel();
            System.Windows.Forms.ToolStripSeparator tss1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator tss2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem tsmiReset2Default = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.tsLog.SuspendLayout();
            this.cmsLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Rx/Tx";
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Time";
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "Protocol";
            // 
            // columnHeader7
            // 
            columnHeader7.Text = "Id";
            columnHeader7.TextAlign = HorizontalAlignment.Right;
            // 
            // columnHeader8
            // 
            columnHeader8.Text = "Data";
            // 
            // columnHeader9
            // 
            columnHeader9.Text = "ASCII";
            // 
            // columnHeader10
            // 
            columnHeader10.Text = "Sender";
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "tss4";
            toolStripSeparator9.Size = new System.Drawing.Size(166, 6);
            // 
            // tss3
            // 
            tss3.Name = "tss3";
            tss3.Size = new System.Drawing.Size(153, 6);
            // 
            // tslFilter
            // 
            tslFilter.Name = "tslFilter";
            tslFilter.Size = new System.Drawing.Size(36, 22);
            tslFilter.Text = "Filter:";
            // 
            // tss1
            // 
            tss1.Name = "tss1";
            tss1.Size = new System.Drawing.Size(6, 25);
            // 
            // tss2
            // 
            tss2.Name = "tss2";
            tss2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmiReset2Default
            // 
            tsmiReset2Default.Name = "tsmiReset2Default";
            tsmiReset2Default.Size = new System.Drawing.Size(156, 22);
            tsmiReset2Default.Text = "Reset to default";
            tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            tsmiReset2Default.Click += new System.EventHandler(this.tsmiReset2Default_Click);
            // 
            // tsbOpenFolder
            // 
            this.tsbOpenFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpenFolder.Name = "tsbOpenFolder";
            this.tsbOpenFolder.Size = new System.Drawing.Size(23, 22);
            this.tsbOpenFolder.Text = "Open containing folder...";
            this.tsbOpenFolder.Click += new System.EventHandler(this.tsbOpenFolder_Click);
            // 
            // tsLog
            // 
            this.tsLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbStart,
            this.tsbSave,
            this.tsbOpenFolder,
            tss1,
            tslFilter,
            this.tsbRx,
            this.tsbTx,
            this.tscbIdFilter,
            this.tsbClear,
            tss2,
            this.tslMsg,
            this.tsbSendCfg});
            this.tsLog.Location = new System.Drawing.Point(0, 0);
            this.tsLog.Name = "tsLog";
            this.tsLog.Size = new System.Drawing.Size(582, 25);
            this.tsLog.Stretch = true;
            this.tsLog.TabIndex = 0;
            this.tsLog.Text = "CanLog Toolbar";
            // 
            // tsbStart
            // 
            this.tsbStart.CheckOnClick = true;
            this.tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStart.Name = "tsbStart";
            this.tsbStart.Size = new System.Drawing.Size(23, 22);
            this.tsbStart.Text = "Start/Stop";
            this.tsbStart.ToolTipText = "Start/Stop the log.";
            this.tsbStart.Click += new System.EventHandler(this.tsbStart_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.CheckOnClick = true;
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(23, 22);
            this.tsbSave.Text = "Save";
            this.tsbSave.ToolTipText = "Save log to file";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbRx
            // 
            this.tsbRx.AutoToolTip = false;
            this.tsbRx.CheckOnClick = true;
            this.tsbRx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRx.Name = "tsbRx";
            this.tsbRx.Size = new System.Drawing.Size(23, 22);
            this.tsbRx.ToolTipText = "Display Rx messages.";
            this.tsbRx.Click += new System.EventHandler(this.tsbRx_Click);
            // 
            // tsbTx
            // 
            this.tsbTx.AutoToolTip = false;
            this.tsbTx.CheckOnClick = true;
            this.tsbTx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTx.Name = "tsbTx";
            this.tsbTx.Size = new System.Drawing.Size(23, 22);
            this.tsbTx.ToolTipText = "Display Tx messages.";
            this.tsbTx.Click += new System.EventHandler(this.tsbTx_Click);
            // 
            // tscbIdFilter
            // 
            this.tscbIdFilter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tscbIdFilter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tscbIdFilter.AutoSize = false;
            this.tscbIdFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbIdFilter.Name = "tscbIdFilter";
            this.tscbIdFilter.Size = new System.Drawing.Size(50, 23);
            this.tscbIdFilter.Sorted = true;
            this.tscbIdFilter.ToolTipText = "Display only selected CAN ID (0 for any ID).";
            this.tscbIdFilter.DropDownClosed += new System.EventHandler(this.tscbIdFilter_DropDownClosed);
            this.tscbIdFilter.SelectedIndexChanged += new System.EventHandler(this.tscbIdFilter_SelectedIndexChanged);
            this.tscbIdFilter.Enter += new System.EventHandler(this.tscbIdFilter_Enter);
            // 
            // tsbClear
            // 
            this.tsbClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClear.Enabled = false;
            this.tsbClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Size = new System.Drawing.Size(23, 22);
            this.tsbClear.Text = "Clear";
            this.tsbClear.ToolTipText = "Clear the log.";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // tslMsg
            // 
            this.tslMsg.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslMsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tslMsg.ForeColor = System.Drawing.SystemColors.Desktop;
            this.tslMsg.Name = "tslMsg";
            this.tslMsg.Size = new System.Drawing.Size(0, 22);
            this.tslMsg.ToolTipText = "received messages per second";
            // 
            // tsbSendCfg
            // 
            this.tsbSendCfg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSendCfg.Name = "tsbSendCfg";
            this.tsbSendCfg.Size = new System.Drawing.Size(23, 22);
            this.tsbSendCfg.Text = "Send configuration";
            this.tsbSendCfg.Click += new System.EventHandler(this.tsbSendCfg_Click);
            // 
            // lvLog
            // 
            this.lvLog.AllowColumnReorder = true;
            this.lvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2,
            columnHeader7,
            columnHeader4,
            columnHeader8,
            columnHeader9,
            columnHeader10});
            this.lvLog.ContextMenuStrip = this.cmsLog;
            this.lvLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLog.Font = new System.Drawing.Font("Consolas", 8F);
            this.lvLog.FullRowSelect = true;
            this.lvLog.GridLines = true;
            this.lvLog.HideSelection = false;
            this.lvLog.Location = new System.Drawing.Point(0, 25);
            this.lvLog.MultiSelect = false;
            this.lvLog.Name = "lvLog";
            this.lvLog.Size = new System.Drawing.Size(582, 252);
            this.lvLog.TabIndex = 1;
            this.lvLog.UseCompatibleStateImageBehavior = false;
            this.lvLog.View = System.Windows.Forms.View.Details;
            this.lvLog.VirtualMode = true;
            this.lvLog.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvLog_RetrieveVirtualItem);
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "Ex";
            columnHeader4.TextAlign = HorizontalAlignment.Center;
            columnHeader4.Width = 30;
            // 
            // cmsLog
            // 
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColumns,
            toolStripSeparator9,
            this.tsmiCopy});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(170, 54);
            this.cmsLog.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLog_Opening);
            // 
            // tsmiColumns
            // 
            this.tsmiColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tss3,
            tsmiReset2Default});
            this.tsmiColumns.Name = "tsmiColumns";
            this.tsmiColumns.Size = new System.Drawing.Size(169, 22);
            this.tsmiColumns.Text = "Select columns";
            this.tsmiColumns.ToolTipText = "Select columns to show or hide.";
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Enabled = false;
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(169, 22);
            this.tsmiCopy.Text = "Copy to clipboard";
            this.tsmiCopy.ToolTipText = "Copy the displayed entries to the clipboard.";
            this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
            // 
            // timer
            // 
            this.timer.Interval = 400;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // CanLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvLog);
            this.Controls.Add(this.tsLog);
            this.Name = "CanLog";
            this.Size = new System.Drawing.Size(582, 277);
            this.tsLog.ResumeLayout(false);
            this.tsLog.PerformLayout();
            this.cmsLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RaceCon.DeviceLayer.CANDevice.removeCallback(this.receiveCanData);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private MSRToolStrip tsLog;
        private MSRListView lvLog;
        private ToolStripLabel tslMsg;
        private ToolStripComboBox tscbIdFilter;
        private ToolStripButton tsbRx;
        private ToolStripButton tsbTx;
        private ToolStripButton tsbSave;
        private ToolStripButton tsbStart;
        private ToolStripButton tsbClear;
        private ContextMenuStrip cmsLog;
        private ToolStripMenuItem tsmiCopy;
        private ToolStripMenuItem tsmiColumns;
        private ToolStripButton tsbSendCfg;
        private ToolStripButton tsbOpenFolder;
        private Timer timer;
    }
}
