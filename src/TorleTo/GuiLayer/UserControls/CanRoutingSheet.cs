/*
 * Lists a device's CAN routing entries in a virtual-mode grid and turns each cell edit into
 * undoable commands. Rows are built from the direct CanRoutingElement children, held in mSources,
 * so grid row i is always mSources[i]. Edits arrive in DgvRoutingCellValuePushed, which picks
 * ChangedId or ChangedBus by column. Those methods check the value, log warnings and add
 * CmdValueChanged entries, which are pushed to CmdStack as one action. Model notifications in
 * ElementUpdate only set flags; onIdle then does the rebuild or repaint on the next idle pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System.Drawing;
using System.ComponentModel;
using GardeVik.Controls;

namespace TorleTo.GuiLayer.UserControls
{
  public sealed partial class CanRoutingSheet : BaseSheet
  {
    /// <summary>
    /// Evaluates to "0xFFFFFFFF" and fills an empty pushed ID cell. ChangedId parses it to
    /// 0xFFFFFFFF, which is above 0x1FFFFFFF, so the range warning is logged.
    /// </summary>
    private static readonly string CanIdDefaultValue = "0x" + uint.MaxValue.ToString("X");

    public CanRoutingSheet()
    {
      this.InitializeComponent();
    }

    public CanRoutingSheet(BaseView view, CanRouting canRouting)
      : base(view, canRouting)
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Each flag is cleared before its work runs, so a notification that arrives during the update
    /// sets it again for the next pass. The rebuild runs before the repaint.
    /// </summary>
    public override void onIdle(uint idleCounter)
    {
      base.onIdle(idleCounter);

      if (mForceUpdateFromData)
      {
        mForceUpdateFromData = false;

        UpdateFromData();
      }

      if (mForceRefreshDgv)
      {
        mForceRefreshDgv = false;
        this.dgvRouting.Refresh();
      }
    }

    public override void ElementUpdate(BoxElement element, BoxElementAction action)
    {
      base.ElementUpdate(element, action);

      // Notifications are ignored unless they concern this sheet's own element or pass isChild
      // against the owning device.
      if (element != BoxElement && !element.isChild(BoxElement.getDevice()))
      {
        return;
      }

      // A CanRouting change can alter the number of entries, so rows are rebuilt. Bus or
      // single-entry changes only need a repaint, because the virtual grid reads values again when
      // it paints.
      if (element is CanRouting)
      {
        mForceRefreshDgv = true;
        mForceUpdateFromData = true;
        return;
      }

      if (element is CanBus || element is CanRoutingElement)
      {
        mForceRefreshDgv = true;
        return;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Layout and data setup is skipped at design time.
      if (this.DesignMode)
      {
        return;
      }

      if (this.Parent != null)
      {
        this.Parent.Padding = new Padding(0);
      }

      this.BackColor = IxdalinColors.getDefaultBackgroundColor();
      // The padding is one scrollbar thickness on each side. With 17-pixel scrollbars,
      // AutoScrollMinSize becomes 640+34 by 480+34, giving 674 by 514.
      this.Padding = new Padding(
        SystemInformation.VerticalScrollBarWidth,
        SystemInformation.HorizontalScrollBarHeight,
        SystemInformation.VerticalScrollBarWidth,
        SystemInformation.HorizontalScrollBarHeight);
      this.MinimumSize = new Size(640, 480);
      this.AutoScrollMinSize = new Size((MinimumSize.Width + SystemInformation.VerticalScrollBarWidth * 2), MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight * 2);
      this.Dock = DockStyle.Fill;

      pnlHeader.GetContextMenuItems += onGetContextMenuItems;

      UpdateFromData();
    }

    private void UpdateFromData()
    {
      BoxElement device = BoxElement.getDevice();
      pnlHeader.HeaderImage = device.getImageSmall3D();
      pnlHeader.LabelText = String.Format(Resources.strCRText, device.Name);

      DgvRoutingFilterUpdate(this, EventArgs.Empty);
    }

    private void DgvRoutingFilterUpdate(object sender, EventArgs e)
    {
      // The list is fetched again on each call, so added or removed entries show up.
      this.mSources = BoxElement.getDirectBoxElementList<CanRoutingElement>();

      int selectedIndex;
      // Selection is captured before the rows are cleared and reapplied once RowCount matches the
      // new list, so the selected entry stays selected across a rebuild.
      var selectedItems = this.dgvRouting.getSelectedItems<CanRoutingElement>(this.mSources, out selectedIndex);      
      this.dgvRouting.Rows.Clear();
      this.dgvRouting.RowCount = this.mSources.Count;
      this.dgvRouting.setSelectedItems<CanRoutingElement>(this.mSources, selectedItems, selectedIndex);

      this.dgvRouting.Invalidate();
    }

    private void DgvRoutingDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      // Cancelling stops the grid's default error dialog. Bad input is reported instead through
      // the log messages in ChangedId and ChangedBus.
      e.Cancel = true;
    }

    private void DgvRoutingCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {      
      // EditMode is EditProgrammatically, so this handler is the only thing that starts editing.
      // Header clicks (row -1) are ignored. Columns after Active can be edited only while the
      // entry is active.
      if (e.RowIndex < 0 || e.RowIndex >= this.mSources.Count || (e.ColumnIndex > 1 && !this.mSources[e.RowIndex].Active))
      {        
        return;
      }

      this.dgvRouting.CurrentCell = this.dgvRouting.Rows[e.RowIndex].Cells[e.ColumnIndex];      
      this.dgvRouting.BeginEdit(true);
    }

    private void ChangedId(CanRoutingElement entry, object value, bool exFlag, ColIdx colIdx, IList<ICmd> cmdChanges)
    {
      if (colIdx != ColIdx.CanIdIn && colIdx != ColIdx.CanInExt && colIdx != ColIdx.CanIdOut && colIdx != ColIdx.CanOutExt)
      {
        throw new ArgumentException();
      }

      // Accepts input with or without a "0x" prefix. For example, "0x1A3" and "1A3" both parse to
      // 419.
      string valueStr = value.ToString().Replace("0x", String.Empty);
      uint newId;
      if (!uint.TryParse(valueStr, NumberStyles.HexNumber, null, out newId))
      {
        MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCRInvalidId, value), this.BoxElement);
        return;
      }

      bool isOut = colIdx == ColIdx.CanIdOut || colIdx == ColIdx.CanOutExt;      
      uint currentId = isOut ? entry.CanIdOut : entry.CanIdIn;
      bool currentExFlag = isOut ? entry.CanOutExt : entry.CanInExt;

      // Nothing is recorded when both the ID and the extended flag are unchanged. An Ext-column
      // edit passes the current ID, so only the flag can differ.
      if (newId == currentId && exFlag == currentExFlag)
      {
        return;
      }

      // Standard IDs fit 11 bits (up to 0x7FF) and extended IDs fit 29 bits (up to 0x1FFFFFFF).
      // Out of range logs a warning but does not stop the change. For example, 0x800 with the flag
      // clear only warns.
      if (newId > 0x1FFFFFFF || (!exFlag && newId > 0x7FF))
      {
        MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCRInvalidId, value), this.BoxElement);
      }

      // Outgoing IDs must be unique per output bus. Another valid entry with the same bus, ID and
      // flag rejects the edit. Input IDs are not checked this way.
      if (isOut)
      {
        foreach (CanRoutingElement otherEntry in this.BoxElement.getDirectBoxElementList<CanRoutingElement>())
        {
          if (otherEntry != entry && otherEntry.IsValid() && otherEntry.CanBusOut == entry.CanBusOut && otherEntry.CanIdOut == newId && otherEntry.CanOutExt == exFlag)
          {
            MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCROutIdUsed, value), this.BoxElement);
            return;
          }
        }
      }

      bool isId = colIdx == ColIdx.CanIdIn || colIdx == ColIdx.CanIdOut;
      // The property name comes from colIdx.ToString(), so the enum names must match the
      // CanRoutingElement property names. The description shows the entry's 1-based position.
      cmdChanges.Add(new CmdValueChanged(entry, colIdx.ToString(), isId ? (object)currentId : (object)currentExFlag, isId ? (object)newId : (object)exFlag, String.Format(Resources.strCRChangedId, 1 + entry.getParentIndex<CanRoutingElement>(), entry.getDevice())));
    }

    private void ChangedBus(CanRoutingElement entry, object value, ColIdx colIdx, IList<ICmd> cmdChanges)
    {
      switch (colIdx)
      {
        case ColIdx.CanBusIn:
        case ColIdx.CanBusOut:
          int busCnt = this.BoxElement.getDevice().getDirectBoxElementList<CanBus>().Count;
          byte busIdx;
          // Accepts 0 to the bus count. With 3 buses, "4" is rejected, and "300" fails the byte
          // parse.
          if (!byte.TryParse(value.ToString(), out busIdx) || busIdx > busCnt)
          {
            MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCRInvalidBusIdx1, value), this.BoxElement);
            return;
          }

          var currentIdx = colIdx == ColIdx.CanBusIn ? entry.CanBusIn : entry.CanBusOut;

          if (busIdx == currentIdx)
          {
            return;
          }

          // Clearing a set bus to 0 logs a warning, but the change is still recorded.
          if (busIdx == 0 && currentIdx != 0)
          {
            MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCRInvalidBusIdx2, value, busCnt), this.BoxElement);

            if (busIdx > busCnt)
            {
              return;
            }
          }

          // A new output bus conflicts when another valid entry already sends the same output ID
          // and flag on that bus.
          if (busIdx > 0 && colIdx == ColIdx.CanBusOut)
          {
            foreach (CanRoutingElement otherEntry in this.BoxElement.getDirectBoxElementList<CanRoutingElement>())
            {
              if (otherEntry != entry && otherEntry.IsValid() && busIdx == otherEntry.CanBusOut && otherEntry.CanIdOut == entry.CanIdOut && otherEntry.CanOutExt == entry.CanOutExt)
              {
                MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strCROutBusUsed, value, otherEntry.CanIdOut), this.BoxElement);
                return;
              }
            }
          }

          cmdChanges.Add(new CmdValueChanged(entry, colIdx.ToString(), currentIdx, busIdx, String.Format(Resources.strCRChangedBus, 1 + entry.getParentIndex<CanRoutingElement>(), entry.getDevice())));          
          break;
        default:
          throw new ArgumentException();
      }
    }

    private void DgvRoutingCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
    {
      // Casting works only because the ColIdx values equal the grid column positions.
      ColIdx colIdx = (ColIdx)e.ColumnIndex;
      switch (colIdx)
      {
        case ColIdx.CanBusIn:
        case ColIdx.CanBusOut:
          // For some reason the field is sometimes empty
          e.Value = e.Value ?? (object)0;
          break;
        case ColIdx.CanIdIn:
        case ColIdx.CanIdOut:
          e.Value = e.Value ?? CanIdDefaultValue;
          break;
      }
   
      // Commands are collected and pushed as one CmdActionList, which takes the first command's
      // description. An edit that yields no command pushes nothing.
      List<ICmd> cmdChanges = new List<ICmd>();
      CanRoutingElement entry = this.mSources[e.RowIndex];

      switch (colIdx)
      {
        case ColIdx.Active:
          cmdChanges.Add(new CmdValueChanged(entry, "Active", entry.Active, (bool)e.Value, String.Format(Resources.strCRActivated, this.BoxElement.getDevice())));                    
          break;
        case ColIdx.CanIdIn:
          this.ChangedId(entry, e.Value, entry.CanInExt, colIdx, cmdChanges);          
          break;
        case ColIdx.CanInExt:
          // Passes the current ID as a hex string with no prefix, so ChangedId parses it back
          // unchanged and only the flag differs.
          this.ChangedId(entry, entry.CanIdIn.ToString("X"), (bool)e.Value, colIdx, cmdChanges);          
          break;
        case ColIdx.CanIdOut:
          this.ChangedId(entry, e.Value, entry.CanOutExt, colIdx, cmdChanges);          
          break;
        case ColIdx.CanOutExt:
          this.ChangedId(entry, entry.CanIdOut.ToString("X"), (bool)e.Value, colIdx, cmdChanges);
          break;
        case ColIdx.CanBusIn:
        case ColIdx.CanBusOut:
          this.ChangedBus(entry, e.Value, colIdx, cmdChanges);
          break;        
      }

      if (cmdChanges.Count == 0)
      {
        return;
      }

      CmdStack.add(new CmdActionList(cmdChanges.ToArray(), cmdChanges[0].Description), true);      
    }

    private void DgvRoutingCurrentCellDirtyStateChanged(object sender, EventArgs e)
    {      
      // Ending the edit as soon as a checkbox toggles makes CellValuePushed run immediately rather
      // than when the user leaves the cell.
      if (this.dgvRouting.CurrentCell is DataGridViewCheckBoxCell && this.dgvRouting.IsCurrentCellInEditMode)
      {
        this.dgvRouting.EndEdit();
      }
    }

    #region Component Designer generated code

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Designer generated code.")]
    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      this.pnlHeader = new GardeVik.HeaderPanel();
      this.dgvRouting = new GardeVik.MSRVirtualDataGridView();
      this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.miniToolStrip = new GardeVik.MSRToolStrip();
      this.tsbAddMacro = new System.Windows.Forms.ToolStripButton();
      this.tsbEditMacro = new System.Windows.Forms.ToolStripButton();
      this.tsbDeleteMacro = new System.Windows.Forms.ToolStripButton();
      this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
      this.tsMain = new GardeVik.MSRToolStrip();
      this.clmIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.clmActive = new GardeVik.Controls.LabeledDataGridViewCheckBoxColumn();
      this.clmCanBusIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.clmCanIdIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.clmCanExtIn = new GardeVik.Controls.LabeledDataGridViewCheckBoxColumn();
      this.clmCanBusOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.clmCanIdOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.clmCanOutExt = new GardeVik.Controls.LabeledDataGridViewCheckBoxColumn();
      this.pnlHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvRouting)).BeginInit();
      this.tsMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlHeader
      // 
      this.pnlHeader.Controls.Add(this.dgvRouting);
      this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlHeader.Location = new System.Drawing.Point(0, 0);
      this.pnlHeader.Name = "pnlHeader";
      this.pnlHeader.Size = new System.Drawing.Size(830, 486);
      this.pnlHeader.TabIndex = 12;
      // 
      // dgvRouting
      // 
      this.dgvRouting.AllowScrollOnDrag = true;
      this.dgvRouting.AllowUserToAddRows = false;
      this.dgvRouting.AllowUserToDeleteRows = false;
      this.dgvRouting.AllowUserToResizeRows = false;
      this.dgvRouting.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
      this.dgvRouting.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dgvRouting.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvRouting.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvRouting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dgvRouting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmIndex,
            this.clmActive,
            this.clmCanBusIn,
            this.clmCanIdIn,
            this.clmCanExtIn,
            this.clmCanBusOut,
            this.clmCanIdOut,
            this.clmCanOutExt});
      this.dgvRouting.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgvRouting.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.dgvRouting.EnableHeadersVisualStyles = false;
      this.dgvRouting.Location = new System.Drawing.Point(0, 20);
      this.dgvRouting.MultiSelect = false;
      this.dgvRouting.Name = "dgvRouting";
      this.dgvRouting.RowHeadersVisible = false;
      this.dgvRouting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dgvRouting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvRouting.ShowCellErrors = false;
      this.dgvRouting.ShowEditingIcon = false;
      this.dgvRouting.ShowRowErrors = false;
      this.dgvRouting.Size = new System.Drawing.Size(830, 466);
      this.dgvRouting.TabIndex = 10;
      this.dgvRouting.VirtualMode = true;
      this.dgvRouting.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvRoutingCellMouseDown);
      this.dgvRouting.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvRoutingCellValueNeeded);
      this.dgvRouting.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DgvRoutingCellValuePushed);
      this.dgvRouting.CurrentCellDirtyStateChanged += new System.EventHandler(this.DgvRoutingCurrentCellDirtyStateChanged);
      this.dgvRouting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DgvRoutingDataError);
      // 
      // BottomToolStripPanel
      // 
      this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
      this.BottomToolStripPanel.Name = "BottomToolStripPanel";
      this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
      // 
      // TopToolStripPanel
      // 
      this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
      this.TopToolStripPanel.Name = "TopToolStripPanel";
      this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
      // 
      // miniToolStrip
      // 
      this.miniToolStrip.AutoSize = false;
      this.miniToolStrip.CanOverflow = false;
      this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.miniToolStrip.Location = new System.Drawing.Point(0, 0);
      this.miniToolStrip.Name = "miniToolStrip";
      this.miniToolStrip.Size = new System.Drawing.Size(830, 25);
      this.miniToolStrip.Stretch = true;
      this.miniToolStrip.TabIndex = 9;
      // 
      // tsbAddMacro
      // 
      this.tsbAddMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbAddMacro.Name = "tsbAddMacro";
      this.tsbAddMacro.Size = new System.Drawing.Size(79, 22);
      this.tsbAddMacro.Text = "Add Macro...";
      this.tsbAddMacro.ToolTipText = "Add a new Macro";
      // 
      // tsbEditMacro
      // 
      this.tsbEditMacro.Enabled = false;
      this.tsbEditMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbEditMacro.Name = "tsbEditMacro";
      this.tsbEditMacro.Size = new System.Drawing.Size(77, 22);
      this.tsbEditMacro.Text = "Edit Macro...";
      this.tsbEditMacro.ToolTipText = "Edit the selected Macro";
      // 
      // tsbDeleteMacro
      // 
      this.tsbDeleteMacro.Enabled = false;
      this.tsbDeleteMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbDeleteMacro.Name = "tsbDeleteMacro";
      this.tsbDeleteMacro.Size = new System.Drawing.Size(90, 22);
      this.tsbDeleteMacro.Text = "Delete Macro...";
      this.tsbDeleteMacro.ToolTipText = "Delete the selected Macro";
      // 
      // RightToolStripPanel
      // 
      this.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
      this.RightToolStripPanel.Name = "RightToolStripPanel";
      this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
      // 
      // LeftToolStripPanel
      // 
      this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
      this.LeftToolStripPanel.Name = "LeftToolStripPanel";
      this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
      // 
      // ContentPanel
      // 
      this.ContentPanel.Size = new System.Drawing.Size(830, 441);
      // 
      // tsMain
      // 
      this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
      this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddMacro,
            this.tsbEditMacro,
            this.tsbDeleteMacro});
      this.tsMain.Location = new System.Drawing.Point(0, 0);
      this.tsMain.Name = "tsMain";
      this.tsMain.Size = new System.Drawing.Size(830, 25);
      this.tsMain.Stretch = true;
      this.tsMain.TabIndex = 9;
      this.tsMain.Text = "toolStrip1";
      // 
      // clmIndex
      // 
      this.clmIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      this.clmIndex.DefaultCellStyle = dataGridViewCellStyle2;
      this.clmIndex.FillWeight = 12.5F;
      this.clmIndex.HeaderText = "";
      this.clmIndex.MinimumWidth = 30;
      this.clmIndex.Name = "clmIndex";
      this.clmIndex.ReadOnly = true;
      this.clmIndex.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.clmIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.clmIndex.Width = 60;
      // 
      // clmActive
      // 
      this.clmActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.clmActive.FillWeight = 12.5F;
      this.clmActive.HeaderText = "Active";
      this.clmActive.MinimumWidth = 70;
      this.clmActive.Name = "clmActive";
      this.clmActive.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.clmActive.Width = 70;
      // 
      // clmCanBusIn
      // 
      this.clmCanBusIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      this.clmCanBusIn.DefaultCellStyle = dataGridViewCellStyle3;
      this.clmCanBusIn.FillWeight = 12.5F;
      this.clmCanBusIn.HeaderText = "CAN Bus In";
      this.clmCanBusIn.MinimumWidth = 20;
      this.clmCanBusIn.Name = "clmCanBusIn";
      this.clmCanBusIn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.clmCanBusIn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // clmCanIdIn
      // 
      this.clmCanIdIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      this.clmCanIdIn.DefaultCellStyle = dataGridViewCellStyle4;
      this.clmCanIdIn.FillWeight = 12.5F;
      this.clmCanIdIn.HeaderText = "CAN ID In";
      this.clmCanIdIn.Name = "clmCanIdIn";
      this.clmCanIdIn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.clmCanIdIn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // clmCanExtIn
      // 
      this.clmCanExtIn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.clmCanExtIn.FillWeight = 12.5F;
      this.clmCanExtIn.HeaderText = "Ext";
      this.clmCanExtIn.MinimumWidth = 30;
      this.clmCanExtIn.Name = "clmCanExtIn";
      this.clmCanExtIn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.clmCanExtIn.Width = 30;
      // 
      // clmCanBusOut
      // 
      this.clmCanBusOut.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      this.clmCanBusOut.DefaultCellStyle = dataGridViewCellStyle5;
      this.clmCanBusOut.FillWeight = 12.5F;
      this.clmCanBusOut.HeaderText = "CAN Bus Out";
      this.clmCanBusOut.Name = "clmCanBusOut";
      this.clmCanBusOut.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.clmCanBusOut.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // clmCanIdOut
      // 
      this.clmCanIdOut.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      this.clmCanIdOut.DefaultCellStyle = dataGridViewCellStyle6;
      this.clmCanIdOut.FillWeight = 12.5F;
      this.clmCanIdOut.HeaderText = "CAN ID Out";
      this.clmCanIdOut.Name = "clmCanIdOut";
      this.clmCanIdOut.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.clmCanIdOut.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // clmCanOutExt
      // 
      this.clmCanOutExt.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.clmCanOutExt.FillWeight = 12.5F;
      this.clmCanOutExt.HeaderText = "Ext";
      this.clmCanOutExt.MinimumWidth = 30;
      this.clmCanOutExt.Name = "clmCanOutExt";
      this.clmCanOutExt.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.clmCanOutExt.Width = 30;
      // 
      // CanRoutingSheet
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.pnlHeader);
      this.Name = "CanRoutingSheet";
      this.Size = new System.Drawing.Size(830, 486);
      this.pnlHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvRouting)).EndInit();
      this.tsMain.ResumeLayout(false);
      this.tsMain.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion Component Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The numeric values match the order given to Columns.AddRange in InitializeComponent, and the
    /// names match the model property names, so reorder or rename both together.
    /// </summary>
    private enum ColIdx
    {
      Idx = 0,
      Active = 1,
      CanBusIn = 2,
      CanIdIn = 3,
      CanInExt = 4,
      CanBusOut = 5,
      CanIdOut = 6,
      CanOutExt = 7
    }

    /// <summary>
    /// Indexed in parallel with the grid rows. It is replaced on each rebuild, and handlers look up
    /// rows by index into it.
    /// </summary>
    private List<CanRoutingElement> mSources = new List<CanRoutingElement>();
    /// <summary>
    /// Set by ElementUpdate and consumed by onIdle.
    /// </summary>
    private bool mForceRefreshDgv = false;
    private bool mForceUpdateFromData = false;
    private IContainer components;
    private HeaderPanel pnlHeader;
    private MSRVirtualDataGridView dgvRouting;
    private ToolStripPanel BottomToolStripPanel;
    private ToolStripPanel TopToolStripPanel;
    private MSRToolStrip miniToolStrip;
    private ToolStripButton tsbAddMacro;
    private ToolStripButton tsbEditMacro;
    private ToolStripButton tsbDeleteMacro;
    private ToolStripPanel RightToolStripPanel;
    private ToolStripPanel LeftToolStripPanel;
    private ToolStripContentPanel ContentPanel;
    private MSRToolStrip tsMain;
    private DataGridViewTextBoxColumn clmIndex;
    private LabeledDataGridViewCheckBoxColumn clmActive;
    private DataGridViewTextBoxColumn clmCanBusIn;
    private DataGridViewTextBoxColumn clmCanIdIn;
    private LabeledDataGridViewCheckBoxColumn clmCanExtIn;
    private DataGridViewTextBoxColumn clmCanBusOut;
    private DataGridViewTextBoxColumn clmCanIdOut;
    private LabeledDataGridViewCheckBoxColumn clmCanOutExt;
  }
}
