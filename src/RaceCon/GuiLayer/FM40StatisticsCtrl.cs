/*
 * Shows a table of eight telemetry blocks, each with its interval in ms, packets per minute and
 * byte count, and marks byte counts that exceed a limit. initialize binds the telemetry element,
 * builds the rows and marks the table as pending. update receives model change events and only
 * sets mUpdatePending. onIdle then calls updateStatisticsTable once per idle pass.
 * updateStatisticsTable reads the block layout computed by an FM40FileWriter, adds up the bytes
 * per block and fills the rows. mInitialized is false before initialize runs and while a rebuild
 * runs, and update returns at once in both cases.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
internal sealed class FM40StatisticsCtrl : UserControl
{
#region Static Methods

/// <summary>
/// Both branches set all four colour properties, so a cell that was marked earlier returns to the
/// window colours once its count is back within the limit.
/// </summary>
internal static void setCellState(DataGridViewCell cell, bool warn)
{
   if (warn)
   {
      // Selection colors match the plain ones so a selected cell keeps its warning look.
      cell.Style.SelectionForeColor = cell.Style.ForeColor = Color.White;
      cell.Style.SelectionBackColor = cell.Style.BackColor = mForeColorWarning;
   }
   else
   {
      cell.Style.SelectionForeColor = cell.Style.ForeColor = SystemColors.WindowText;
      cell.Style.SelectionBackColor = cell.Style.BackColor = SystemColors.Window;
   }
}

#endregion
#region Properties

///////////////////////////////////////////////////////////////////////////
//
// Properties
//
///////////////////////////////////////////////////////////////////////////

private static readonly Color mForeColorWarning = Color.FromArgb(215, 43, 0);

/// <summary>
/// The element whose layout is shown; set by initialize and set to null in Dispose.
/// </summary>
private Model.Devices.TelemetryFM40 mTelemetryFM40;
/// <summary>
/// Set by the change handlers and by initialize; cleared by onIdle after a rebuild.
/// </summary>
private bool mUpdatePending;
/// <summary>
/// Gate for update and updateStatisticsTable; both do nothing while it is false.
/// </summary>
private bool mInitialized;

#endregion
#region Constructor

///////////////////////////////////////////////////////////////////////////
//
// Constructor
//
///////////////////////////////////////////////////////////////////////////

public FM40StatisticsCtrl()
{
   InitializeComponent();

   // Shrinks rows by a fifth, truncated to whole pixels: 22 px becomes 18.
   dgvStatisticsTable.RowTemplate.Height -= (int)(dgvStatisticsTable.RowTemplate.Height * 0.2);
}

#endregion
#region Methods

///////////////////////////////////////////////////////////////////////////
//
// Methods
//
///////////////////////////////////////////////////////////////////////////

public void initialize(BoxElement telemetryFM40)
{
   mTelemetryFM40 = (telemetryFM40 as Model.Devices.TelemetryFM40);

   dgvStatisticsTable.SuspendLayout();
   dgvStatisticsTable.Rows.Clear();
   // Always eight rows, one per block index 0 to 7, matching the arrays of eight in
   // updateStatisticsTable.
   dgvStatisticsTable.Rows.Add(8);
   for (int i = 0; i < 8; i++)
   {
      // Column 0 holds the label; block 0 is shown as "#1 (Fast)" and row i as "#" plus i+1.
      dgvStatisticsTable.Rows[i].Cells[0].Value = (i == 0) ? "#1 (Fast)" : "#" + (i + 1).ToString();
   }
   dgvStatisticsTable.ResumeLayout();

   // Marked pending so the first idle call fills the table.
   mInitialized = mUpdatePending = true;
}

public void onIdle()
{
   // Edits only set the flag. The table is rebuilt once per idle pass, however many events came
   // in.
   if (mUpdatePending)
   {
      // The flag is cleared only after the rebuild has returned.
      updateStatisticsTable();
      mUpdatePending = false;
   }
}

public void updateStatisticsTable()
{
   if (!mInitialized)
   {
      return;
   }

   // Cleared while the table is rebuilt so that update() and any nested call of this method return
   // at once. It is set back when the rebuild ends.
   mInitialized = false;

   // The writer is built only to read BlockInfoList; initDataFM40 runs first so that the list is
   // filled from the current element.
   var fileWriter = new FileWriter.FM40FileWriter(mTelemetryFM40, null);
   fileWriter.initDataFM40(0, null);

   var numBlocks = (uint)0;
   var rateList = new uint[8];
   var numBytesList = new int[8];
   // Block 0 starts at 4 bytes, so numBlocks never counts it. It still reads 4 below if no channel
   // was added to it.
   numBytesList[0] = 4;

   foreach (var b in fileWriter.BlockInfoList)
   {
      // Block ids are grouped by hundreds: 305 belongs to block 3.
      var telemetryIdx = b.BlockId / 100;

      // An out-of-range id stops the scan, so blocks after it are left out of the totals.
      if (telemetryIdx < 0 || telemetryIdx >= 8)
      {
         MessageModel.AddLogMessage(LogLevel.Error, "telemetry block count exceeded");
         break;
      }

      // A zero count means this block index is seen for the first time.
      if (numBytesList[telemetryIdx] == 0)
      {
         ++numBlocks;
      }

      // Entries with the same hundreds share a row: the last rate read wins, and the byte counts
      // add up.
      rateList[telemetryIdx] = b.TelemetryRate;
      numBytesList[telemetryIdx] += b.NumBytesChannels;
   }

   // PPM2 ignores the pause, so the plain rate tooltip is shown.
   double pause = (mTelemetryFM40.CommType == TelemetryCommType.PPM2) ? 0 : mTelemetryFM40.PauseBetweenBlocks;
   // With a pause, e.g. 5, the tooltip is the pause format with 5 filled in; otherwise it is the
   // plain rate text.
   columnRate.HeaderCell.ToolTipText = pause > 0 ? string.Format(App.Properties.Resources.strTTTeleStatisticsRatePause, pause) : App.Properties.Resources.strTTTeleStatisticsRate;

   // Block 0 got no channels of its own. Its interval is then block 1's interval divided among the
   // used blocks, e.g. 200 ms over 4 blocks gives 50 ms. The uint division truncates.
   if (numBytesList[0] == 4)
   {
      if (numBlocks > 0)
      {
         rateList[0] = rateList[1] / numBlocks;
      }
      else
      {
         // The null-conditional chain makes this false when the logger is not a PPM2 logger or has
         // no telemetry feature, so those cases fall through to 40 ms.
         if (mTelemetryFM40.CommType == TelemetryCommType.PPM2 && (mTelemetryFM40.Logger as Model.Devices.PlatformLoggerPPM2)?.DLP.Features.Telemetry?.CloudStatistic == 1)
         {
            rateList[0] = 10;
         }
         else
         {
            rateList[0] = 40; // default value for unknown FM40 timing
         }
      }
   }

   for (int i = 0; i < 8; ++i)
   {
      var numBytes = numBytesList[i];
      var row = dgvStatisticsTable.Rows[i];
      var cellIdx = 1;

      // cellIdx walks columns 1 to 3: rate, packets per minute, bytes.
      row.Cells[cellIdx++].Value = rateList[i];
      // Converts the interval in ms to packets per minute: 40 ms gives 1500. An interval of 0
      // shows 0.
      var rate = rateList[i] > 0 ? (60000.0 / rateList[i]) : 0;
      // "f0" rounds to whole packets: 7 ms gives 8571.43, shown as 8571.
      row.Cells[cellIdx++].Value = rate.ToString("f0");
      #pragma warning disable CA1806 // Do not ignore method results
      var cell = row.Cells[cellIdx++];
      #pragma warning restore CA1806 // Do not ignore method results
      cell.Value = numBytes.ToString();

      // Block 0 may use 247 bytes. Every other block gets 247 minus block 0's bytes, e.g. 20 bytes
      // in block 0 leaves 227. The limit is clamped so it never goes below 0.
      var maxBytes = Math.Max((i == 0) ? 247 : (247 - numBytesList[0]), 0);
      // Empty blocks are never flagged.
      setCellState(cell, (numBytes > 0) && (numBytes > maxBytes));
   }

   mInitialized = true;
}

/// <summary>
/// Dispatches on the runtime type of the element; elements of any other type are ignored.
/// </summary>
public void update(BoxElement boxElement, BoxElementAction action)
{
   if (!mInitialized)
   {
      return;
   }

   if (boxElement is Model.Devices.TelemetryFM40)
   {
      updateTelemetry(boxElement, action);
   }
   else if (boxElement is Model.Devices.TelemetryChannel)
   {
      updateTelemetryChannel(boxElement, action);
   }
   else if (boxElement is Model.Signals.Channel)
   {
      updateChannel(boxElement, action);
   }
}

private void updateTelemetry(BoxElement boxElement, BoxElementAction action)
{
   switch (action)
   {
   case BoxElementAction.Changed:
      mUpdatePending = true;
      break;

   case BoxElementAction.ToBeDeleted:
      // On deletion only the header text is rewritten, from the element's string form followed by
      // the statistics label; no rebuild is scheduled.
      pnlHeader.LabelText = string.Format("{0} {1}", mTelemetryFM40, App.Properties.Resources.strStats);
      break;
   }
}

private void updateTelemetryChannel(BoxElement boxElement, BoxElementAction action)
{
   switch (action)
   {
   // Added, Changed and Removed all schedule a rebuild; other actions are ignored.
   case BoxElementAction.Added:
   case BoxElementAction.Changed:
   case BoxElementAction.Removed:
      mUpdatePending = true;
      break;
   }
}

private void updateChannel(BoxElement boxElement, BoxElementAction action)
{
   // The table is already due for a rebuild, so the linked-element lookup is skipped.
   if (mUpdatePending)
   {
      return;
   }

   switch (action)
   {
   // Only Changed is handled here; adding or removing a plain channel does not schedule a rebuild.
   case BoxElementAction.Changed:
      // Only channels linked to a telemetry channel affect the statistics.
      mUpdatePending = boxElement.getLinkedElement<Model.Devices.TelemetryChannel>() != null;
      break;
   }
}

#endregion
#region Components

///////////////////////////////////////////////////////////////////////////
//
// Components
//
///////////////////////////////////////////////////////////////////////////

#region Standard Generated Methods

private void InitializeComponent()
{
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
   this.pnlHeader = new GardeVik.HeaderPanel();
   this.dgvStatisticsTable = new System.Windows.Forms.DataGridView();
   this.columnBlock = new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.columnRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.columnPackets = new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.columnBytes = new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.pnlHeader.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this.dgvStatisticsTable)).BeginInit();
   this.SuspendLayout();
   // 
   // pnlHeader
   // 
   this.pnlHeader.Controls.Add(dgvStatisticsTable);
   this.pnlHeader.Dock = DockStyle.Fill;
   this.pnlHeader.Location = new Point(0, 0);
   this.pnlHeader.Name = "pnlHeader";
   this.pnlHeader.Size = new System.Drawing.Size(640, 453);
   this.pnlHeader.TabIndex = 2;
   // 
   // dgvStatisticsTable
   // 
   this.dgvStatisticsTable.AllowUserToAddRows = false;
   this.dgvStatisticsTable.AllowUserToDeleteRows = false;
   this.dgvStatisticsTable.AllowUserToResizeRows = false;
   this.dgvStatisticsTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
   this.dgvStatisticsTable.BackgroundColor = Color.White;
   this.dgvStatisticsTable.BorderStyle = BorderStyle.None;
   this.dgvStatisticsTable.CausesValidation = false;
   this.dgvStatisticsTable.CellBorderStyle = DataGridViewCellBorderStyle.None;
   this.dgvStatisticsTable.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
   dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
   dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
   dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(231, 231, 231);
   dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   this.dgvStatisticsTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
   this.dgvStatisticsTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
   this.dgvStatisticsTable.Columns.AddRange(new DataGridViewColumn[] {
      this.columnBlock,
      this.columnRate,
      this.columnPackets,
      this.columnBytes
   });
   dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
   dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
   dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
   dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
   dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
   this.dgvStatisticsTable.DefaultCellStyle = dataGridViewCellStyle2;
   this.dgvStatisticsTable.Dock = DockStyle.Fill;
   this.dgvStatisticsTable.Enabled = true;
   this.dgvStatisticsTable.EnableHeadersVisualStyles = false;
   this.dgvStatisticsTable.GridColor = Color.White;
   this.dgvStatisticsTable.Location = new Point(0, 20);
   this.dgvStatisticsTable.Margin = new Padding(0);
   this.dgvStatisticsTable.MultiSelect = false;
   this.dgvStatisticsTable.Name = "dgvStatisticsTable";
   this.dgvStatisticsTable.ReadOnly = true;
   this.dgvStatisticsTable.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
   dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(231, 231, 231);
   dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
   dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
   dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.SteelBlue;
   dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
   this.dgvStatisticsTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
   this.dgvStatisticsTable.RowHeadersVisible = false;
   this.dgvStatisticsTable.ScrollBars = ScrollBars.None;
   this.dgvStatisticsTable.ShowCellErrors = false;
   this.dgvStatisticsTable.ShowCellToolTips = true;
   this.dgvStatisticsTable.ShowEditingIcon = false;
   this.dgvStatisticsTable.ShowRowErrors = false;
   this.dgvStatisticsTable.Size = new System.Drawing.Size(640, 433);
   this.dgvStatisticsTable.TabIndex = 5;
   // 
   // columnBlock
   // 
   dataGridViewCellStyle4.BackColor = Color.White;
   dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle4.SelectionBackColor = Color.White;
   dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   this.columnBlock.DefaultCellStyle = dataGridViewCellStyle4;
   this.columnBlock.FillWeight = 1F;
   this.columnBlock.HeaderText = "Block";
   this.columnBlock.MaxInputLength = 255;
   this.columnBlock.Name = "columnBlock";
   this.columnBlock.Resizable = System.Windows.Forms.DataGridViewTriState.False;
   this.columnBlock.SortMode = DataGridViewColumnSortMode.Programmatic;
   // 
   // columnRate
   // 
   dataGridViewCellStyle5.BackColor = Color.White;
   dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle5.SelectionBackColor = Color.White;
   dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   this.columnRate.DefaultCellStyle = dataGridViewCellStyle5;
   this.columnRate.FillWeight = 1F;
   this.columnRate.HeaderText = "Rate [ms]";
   this.columnRate.MaxInputLength = 255;
   this.columnRate.Name = "columnRate";
   this.columnRate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
   this.columnRate.SortMode = DataGridViewColumnSortMode.Programmatic;
   // 
   // columnPackets
   // 
   dataGridViewCellStyle6.BackColor = Color.White;
   dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle6.SelectionBackColor = Color.White;
   dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   this.columnPackets.DefaultCellStyle = dataGridViewCellStyle6;
   this.columnPackets.FillWeight = 1F;
   this.columnPackets.HeaderText = "Packets/min";
   this.columnPackets.MaxInputLength = 255;
   this.columnPackets.Name = "columnPackets";
   this.columnPackets.Resizable = System.Windows.Forms.DataGridViewTriState.False;
   this.columnPackets.SortMode = DataGridViewColumnSortMode.Programmatic;
   // 
   // columnBytes
   // 
   dataGridViewCellStyle7.BackColor = Color.White;
   dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   dataGridViewCellStyle7.SelectionBackColor = Color.White;
   dataGridViewCellStyle7.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
   this.columnBytes.DefaultCellStyle = dataGridViewCellStyle7;
   this.columnBytes.FillWeight = 1F;
   this.columnBytes.HeaderText = "Bytes";
   this.columnBytes.MaxInputLength = 255;
   this.columnBytes.Name = "columnBytes";
   this.columnBytes.Resizable = System.Windows.Forms.DataGridViewTriState.False;
   this.columnBytes.SortMode = DataGridViewColumnSortMode.Programmatic;
   // 
   // FM40StatisticsCtrl
   //
   this.Controls.Add(this.pnlHeader);
   this.DoubleBuffered = true;
   this.Name = "FM40StatisticsCtrl";
   this.Size = new System.Drawing.Size(640, 453);
   this.pnlHeader.ResumeLayout(false);
   ((System.ComponentModel.ISupportInitialize)(this.dgvStatisticsTable)).EndInit();
   this.ResumeLayout(false);
}

#endregion
#region Dispose

protected override void Dispose(bool disposing)
{
   // The reference is dropped on every call, whether disposing is true or false, before the base
   // class disposes.
   mTelemetryFM40 = null;

   if (disposing && (components != null))
   {
      components.Dispose();
   }

   base.Dispose(disposing);
}

#endregion
#region Fields

/// <summary>
/// The only public field; updateTelemetry writes its LabelText.
/// </summary>
public GardeVik.HeaderPanel pnlHeader;
private DataGridView dgvStatisticsTable;
private DataGridViewTextBoxColumn columnBlock;
private DataGridViewTextBoxColumn columnRate;
private DataGridViewTextBoxColumn columnPackets;
private DataGridViewTextBoxColumn columnBytes;

#endregion
#region Components

private IContainer components;

#endregion

#endregion
}
}
