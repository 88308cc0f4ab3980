using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    partial class XCPLog
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Verfügbare Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            RaceCon.DeviceLayer.XCP.XCPLayer.LogEvent -= OnLogEvent;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chAscii = new System.Windows.Forms.ColumnHeader();
            this.tsbOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.tsLog = new GardeVik.MSRToolStrip();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tscbDeviceFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tsbDAQ = new System.Windows.Forms.ToolStripButton();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tslMsg = new System.Windows.Forms.ToolStripLabel();
            this.lvLog = new RaceCon.GuiLayer.MSRListView();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            System.Windows.Forms.ColumnHeader colRxTx = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colTime = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colPayload = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colSender = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colCtr = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colType = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ToolStripSeparator tssColumns = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator tsmiCopyHead = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripLabel tslFilter = new System.Windows.Forms.ToolStripLabel();
            System.Windows.Forms.ToolStripSeparator tssOpenFolder = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem tsmiReset2Default = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ColumnHeader colLength = new System.Windows.Forms.ColumnHeader();
            this.tsLog.SuspendLayout();
            this.cmsLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // colRxTx
            // 
            colRxTx.Text = "RX/TX";
            // 
            // colTime
            // 
            colTime.Text = "Time";
            // 
            // colPayload
            // 
            colPayload.Text = "Payload";
            // 
            // chAscii
            // 
            this.chAscii.Text = "ASCII";
            // 
            // colSender
            // 
            colSender.Text = "Sender";
            // 
            // colCtr
            // 
            colCtr.Text = "Ctr";
            colCtr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colType
            // 
            colType.Text = "Type";
            colType.Width = 30;
            // 
            // tssColumns
            // 
            tssColumns.Name = "tss4";
            tssColumns.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiCopyHead
            // 
            tsmiCopyHead.Name = "tss3";
            tsmiCopyHead.Size = new System.Drawing.Size(177, 6);
            // 
            // tslFilter
            // 
            tslFilter.Name = "tslFilter";
            tslFilter.Size = new System.Drawing.Size(36, 22);
            tslFilter.Text = "Filter:";
            // 
            // tssOpenFolder
            // 
            tssOpenFolder.Name = "tss1";
            tssOpenFolder.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmiReset2Default
            // 
            tsmiReset2Default.Name = "tsmiReset2Default";
            tsmiReset2Default.Size = new System.Drawing.Size(180, 22);
            tsmiReset2Default.Text = "Reset to default";
            tsmiReset2Default.ToolTipText = "Resets columns and to their default states.";
            tsmiReset2Default.Click += new System.EventHandler(this.tsmiReset2Default_Click);
            // 
            // colLength
            // 
            colLength.Text = "Length";
            colLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tsbOpenFolder
            // 
            this.tsbOpenFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpenFolder.ImageTransparentColor = System.Drawing.Color.Transparent;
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
            tssOpenFolder,
            tslFilter,
            this.tscbDeviceFilter,
            this.tsbDAQ,
            this.tsbClear,
            this.tslMsg});
            this.tsLog.Location = new System.Drawing.Point(0, 0);
            this.tsLog.Name = "tsLog";
            this.tsLog.Size = new System.Drawing.Size(582, 25);
            this.tsLog.Stretch = true;
            this.tsLog.TabIndex = 0;
            // 
            // tsbStart
            // 
            this.tsbStart.CheckOnClick = true;
            this.tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStart.ImageTransparentColor = System.Drawing.Color.Transparent;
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
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(23, 22);
            this.tsbSave.Text = "Save";
            this.tsbSave.ToolTipText = "Save log to file";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tscbDeviceFilter
            // 
            this.tscbDeviceFilter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tscbDeviceFilter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tscbDeviceFilter.AutoSize = false;
            this.tscbDeviceFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbDeviceFilter.Name = "tscbDeviceFilter";
            this.tscbDeviceFilter.Size = new System.Drawing.Size(140, 23);
            this.tscbDeviceFilter.Sorted = true;
            this.tscbDeviceFilter.ToolTipText = "Select device to filter to";
            this.tscbDeviceFilter.DropDown += new System.EventHandler(this.tscbDeviceFilter_DropDown);
            this.tscbDeviceFilter.DropDownClosed += new System.EventHandler(this.tscbDeviceFilter_DropDownClosed);
            // 
            // tsbDAQ
            // 
            this.tsbDAQ.AutoToolTip = false;
            this.tsbDAQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbDAQ.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbDAQ.Name = "tsbDAQ";
            this.tsbDAQ.Size = new System.Drawing.Size(36, 22);
            this.tsbDAQ.Text = "DAQ";
            this.tsbDAQ.ToolTipText = "Display DAQ records";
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
            this.tslMsg.Name = "tslMsg";
            this.tslMsg.Size = new System.Drawing.Size(0, 22);
            // 
            // lvLog
            // 
            this.lvLog.AllowColumnReorder = true;
            this.lvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colRxTx,
            colTime,
            colSender,
            colLength,
            colCtr,
            colType,
            colPayload,
            this.chAscii});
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
            // cmsLog
            // 
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColumns,
            tssColumns,
            this.tsmiCopy});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(181, 76);
            this.cmsLog.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLog_Opening);
            // 
            // tsmiColumns
            // 
            this.tsmiColumns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsmiCopyHead,
            tsmiReset2Default});
            this.tsmiColumns.Name = "tsmiColumns";
            this.tsmiColumns.Size = new System.Drawing.Size(180, 22);
            this.tsmiColumns.Text = "Select columns";
            this.tsmiColumns.ToolTipText = "Select columns to show or hide.";
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Enabled = false;
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(180, 22);
            this.tsmiCopy.Text = "Copy to clipboard";
            this.tsmiCopy.ToolTipText = "Copy the displayed entries to the clipboard.";
            this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
            // 
            // timer
            // 
            this.timer.Interval = 400;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // XCPLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvLog);
            this.Controls.Add(this.tsLog);
            this.Name = "XCPLog";
            this.Size = new System.Drawing.Size(582, 277);
            this.tsLog.ResumeLayout(false);
            this.tsLog.PerformLayout();
            this.cmsLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GardeVik.MSRToolStrip tsLog;
        private System.Windows.Forms.Timer timer;
        private RaceCon.GuiLayer.MSRListView lvLog;
        private System.Windows.Forms.ToolStripButton tsbDAQ;
        private System.Windows.Forms.ToolStripButton tsbStart;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbClear;
        private System.Windows.Forms.ToolStripButton tsbOpenFolder;
        private System.Windows.Forms.ContextMenuStrip cmsLog;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiColumns;
        private System.Windows.Forms.ToolStripComboBox tscbDeviceFilter;
        private System.Windows.Forms.ToolStripLabel tslMsg;
        private System.Windows.Forms.ColumnHeader chAscii;
    }
}
