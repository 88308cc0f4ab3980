/*
 * Shows one or more loaded XDataSet objects side by side in an Infragistics grid and compares them
 * against a master data set. Each data set gets its own column group, and its columns are named
 * after the data set key plus "|" plus a column name. LoadDataSet, CloseDataSet and CompareDataSet
 * change the shared DataSets list and then rebuild the grid's DataTable through SetDataSource.
 * MasterDataSet is a 1-based position in DataSets, and the filter methods show or hide rows based
 * on the Status cell of each non-master data set. Trace output reaches the logging list view
 * through an EventTraceListener that the constructor registers and Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.A2L;
using NORREFEN.A2L.Data.Parser;
using NORREFEN.Ixdalin;
using NORREFEN.Ixdalin.Controls;
using Panel = System.Windows.Forms.Panel;
using NORREFEN.A2L.Design.FileDialog;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;

namespace NORREFEN.A2L.Design
{
  public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
  {
    #region Fields

    #region private

    private const Int16 TwinkleTime = 3;

    /// <summary>
    /// Collects messages during LoadDataSet; it is cleared at the start of each load and handed to
    /// the A2LHandlerException thrown when no data set could be added.
    /// </summary>
    private A2LExceptionHelper exceptionHelper = new A2LExceptionHelper();
    private bool ColumnGroupPosChangedValidate;
    private bool CellChangeValidated;
    private List<TwinkleCell> TwinkleCellList = new List<TwinkleCell>();
    private Timer TwinkleTimer;
    /// <summary>
    /// Rows the status filters work on; when null, FilterCharacteristics and AddDiffCharacteristics
    /// fill it with every row then in the grid, and rows outside this list are left untouched by
    /// both filters.
    /// </summary>
    private List<UltraGridRow> NodeFilteredRows;
    /// <summary>
    /// Keyed by XDataSet.Key; CloseDataSet removes the entry of a data set whose file ends in .hex
    /// or .s19 in any letter case.
    /// </summary>
    private Dictionary<String, HexS19> HexS19Parsers = new Dictionary<String, HexS19>();
    /// <summary>
    /// Keyed the same way as HexS19Parsers, but for .dcm and .par files.
    /// </summary>
    private Dictionary<String, DcmPar> DcmParParser = new Dictionary<String, DcmPar>();
    private DetailView DetailViewControl;
    private System.Windows.Forms.ImageList MonitorImageList;
    /// <summary>
    /// Added to the static Trace.Listeners collection in the constructor, so output written through
    /// System.Diagnostics.Trace reaches trace_TraceWriteLine; Dispose removes it again.
    /// </summary>
    private EventTraceListener Tracer = new EventTraceListener();
    /// <summary>
    /// Cleared by CloseDataSet once the last data set is closed.
    /// </summary>
    private List<String> DisabledRows = new List<String>();
    /// <summary>
    /// Column descriptors repeated for each data set; the SourceTable column for one is named key +
    /// "|" + Name, so key "A" and name "Status" give "A|Status".
    /// </summary>
    private List<DataSetColumn> ColumnCollection;
    /// <summary>
    /// Loaded data sets in load order; the master is DataSets[MasterDataSet - 1].
    /// </summary>
    private List<XDataSet> DataSets = new List<XDataSet>();
    private String DragKey = String.Empty;
    private Boolean IsLoading;
    /// <summary>
    /// DataTable behind the grid; CloseDataSet disposes it, sets it to null and calls SetDataSource
    /// whenever at least one data set was removed.
    /// </summary>
    private DataTable SourceTable;
    private Stack<ListViewItem> stackList = new Stack<ListViewItem>();
    private Boolean UnloadModules;
    private Boolean IsSurface;
    /// <summary>
    /// Indexes of the logging list columns, taken from the ColumnHeader returned by Columns.Add in
    /// the constructor.
    /// </summary>
    private int ListLoggingColumnLevel;
    private int ListLoggingColumnCharName;
    private int ListLoggingColumnTime;
    private int ListLoggingColumnMessage;
    private ToolStripMenuItem ContextItemCopy;
    private ContextMenuStrip ContextMenuGroupHeader;
    private ToolStripMenuItem ContextItemAssignMaster;
    private GroupHeader ContextGroupHeader;
    private ContextMenuStrip ContextMenuTree;
    private ToolStripMenuItem ContextItemLock;
    private UltraTreeNode ContextTreeNode;
    private ContextMenuStrip ContextMenuGrid;
    private ToolStripMenuItem ContextItemHideColumn;
    private ToolStripMenuItem ContextItemDisableRow;
    private ToolStripMenuItem ContextItemShowDetails;
    private List<UltraGridRow> ContextRows = new List<UltraGridRow>();
    private UltraGridColumn ContextColumn;
    private UltraGridCell ContextCell;
    private GroupHeader RightClickedGroupHeader;
    private UltraGridRow ActualRow;
    /// <summary>
    /// Backing field for InEvents.
    /// </summary>
    private Boolean mInEvents;

    #endregion private

    #region Designer

    private System.ComponentModel.IContainer components;
    private UltraDockManager uDockMan;
    private UnpinnedTabArea _UserControl1UnpinnedTabAreaLeft;
    private UnpinnedTabArea _UserControl1UnpinnedTabAreaRight;
    private UnpinnedTabArea _UserControl1UnpinnedTabAreaTop;
    private UnpinnedTabArea _UserControl1UnpinnedTabAreaBottom;
    private AutoHideControl _UserControl1AutoHideControl;
    private StatusStrip status;
    private ToolStrip toolStrip;
    private ToolStripButton toolBtnOpen;
    private ToolStripButton toolBtnOptions;
    private ToolStripStatusLabel statusLabelPath;
    private Panel panelNavigation;
    private ToolStrip toolNavigation;
    private WindowDockingArea windowDockingArea1;
    private DockableWindow dockableWindow1;
    private UltraCombo uCmbDataSetFile;
    private UltraTree uTreeNavigation;
    private ToolStripButton toolBtnFilterMissing;
    private ToolStripButton toolBtnFilterAdded;
    private ToolStripButton toolBtnFilterEqual;
    private ToolStripButton toolBtnFilterIrrelevant;
    private ListView listLogging;
    private WindowDockingArea windowDockingArea4;
    private DockableWindow dockableWindow2;
    private WindowDockingArea windowDockingArea3;
    private ToolStripButton toolBtnPickColumns;
    private ToolStripButton toolBtnDeleteAllFilters;
    private ToolStripStatusLabel statusLabelNavigation;
    private ToolStripButton toolBtnAll;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolBtnFilterRelevant;
    private ToolStripButton toolBtnFilterUndefined;
    private ToolStripButton toolBtnCopyAxes;
    private UltraGrid uGridA2LData;
    private ToolStripButton toolBtnOpenFromExternalApplication;
    private ToolStripButton toolBtnNew;
    private UltraToolTipManager ultraToolTipManager;

    #endregion Designer

    /// <summary>
    /// From the constructor on, its PropertyChanged event is handled by mSettings_PropertyChanged.
    /// </summary>
    private A2LHandlerSettings mSettings = new A2LHandlerSettings();

    /// <summary>
    /// 1-based master position in DataSets; -1 means no master is assigned.
    /// </summary>
    private Int32 mMasterDataSet = -1;

    /// <summary>
    /// Last condition applied by FilterCharacteristics; AddDiffCharacteristics does not change it.
    /// </summary>
    private Compare globalCompare;

    #endregion

    #region Constructor/Destructor

    /// <summary>
    /// Builds the designer controls first, because every later step uses them. It then wires
    /// tracing, the TwinkleTimer, settings, the log list and the context menus, and finally creates
    /// the default columns. IsLoading stays true for the whole constructor.
    /// </summary>
    public A2LHandler()
    {
      InitializeComponent();

      IsLoading = true;
      //Clear ActiveFile Path
      this.statusLabelPath.Text = String.Empty;

      //Tracer init
      Trace.Listeners.Add(this.Tracer);
      //Event listener to set messages in the monitor

      Tracer.TraceWriteLine += new EventHandler<EventTraceListenerEventArgs>(trace_TraceWriteLine);
      //Init the CreationFilter for the individual grid confguration.
      this.uGridA2LData.CreationFilter = this;


      // Ticks every 250 ms once enabled; a new Timer starts disabled, and it is not enabled here.
      this.TwinkleTimer = new Timer();
      this.TwinkleTimer.Interval = 250;
      //Event assignment for the timer
      this.TwinkleTimer.Tick += new EventHandler(twinkleTimer_Tick);

      if (this.uDockMan != null)
      {
        //Event assignment if one pane button was clicked
        this.uDockMan.AfterPaneButtonClick += new PaneButtonEventHandler(uDockMan_AfterPaneButtonClick);
      }

      this.mSettings.PropertyChanged += mSettings_PropertyChanged;

      // init settings
      this.toolBtnCopyAxes.Checked = this.mSettings.CopyWithAxes;
      // Both toolbar states come from the default settings object created with the field.
      this.toolBtnOpenFromExternalApplication.Visible = this.mSettings.ShowButtonOpenFromExternalApplication;

      #region violation image list

      // Images are keyed by the PrioLevel name, so each icon can be looked up by a level's
      // ToString().
      this.MonitorImageList = new System.Windows.Forms.ImageList();
      //violation image list
      this.MonitorImageList.Images.Add(PrioLevel.Error.ToString(), NORREFEN.A2L.Design.Properties.Resources.error);
      this.MonitorImageList.Images.Add(PrioLevel.Warning.ToString(), NORREFEN.A2L.Design.Properties.Resources.warning);
      this.MonitorImageList.Images.Add(PrioLevel.Info.ToString(), NORREFEN.A2L.Design.Properties.Resources.info);

      this.listLogging.SmallImageList = this.MonitorImageList;

      // A width of -1 sizes a column to its longest item; the Label column starts with width 0 and
      // is therefore not visible.
      this.ListLoggingColumnLevel = this.listLogging.Columns.Add("Level", -1, HorizontalAlignment.Left).Index;
      this.ListLoggingColumnCharName = this.listLogging.Columns.Add("Label", 0, HorizontalAlignment.Left).Index;

      this.ListLoggingColumnTime = this.listLogging.Columns.Add("Time", -1, HorizontalAlignment.Left).Index;
      this.ListLoggingColumnMessage = this.listLogging.Columns.Add("Message", 750, HorizontalAlignment.Left).Index;

      this.listLogging.FullRowSelect = true;
      // With no sorting, log entries keep the order in which they are added.
      this.listLogging.Sorting = SortOrder.None;

      #endregion

      #region context menus

      this.ContextMenuTree = new ContextMenuStrip();

      // Each menu item gets its click handler when it is created; none of the menus is attached to
      // a control here.
      this.ContextItemLock = new ToolStripMenuItem("Lock", null, new EventHandler(contextMenuTreeItem_Click));
      this.ContextMenuTree.Items.Add(this.ContextItemLock);

      this.ContextMenuGrid = new ContextMenuStrip();

      this.ContextItemShowDetails = new ToolStripMenuItem("Show details", null, new EventHandler(contextMenuGridItemShowDetails_Click));
      this.ContextMenuGrid.Items.Add(this.ContextItemShowDetails);

      this.ContextItemHideColumn = new ToolStripMenuItem("Hide column", null, new EventHandler(contextMenuGridItemHideColumn_Click));
      this.ContextMenuGrid.Items.Add(this.ContextItemHideColumn);

      this.ContextItemDisableRow = new ToolStripMenuItem("Disable row", null, new EventHandler(contextMenuGridItemDisableRow_Click));
      this.ContextMenuGrid.Items.Add(this.ContextItemDisableRow);

      this.ContextMenuGroupHeader = new ContextMenuStrip();

      this.ContextItemAssignMaster = new ToolStripMenuItem("Assign as master", null, new EventHandler(contextGroupHeaderItemAssignMaster_Click));
      this.ContextMenuGroupHeader.Items.Add(this.ContextItemAssignMaster);

      this.ContextItemCopy = new ToolStripMenuItem("Copy");

      #endregion

      // Hides the grid's own cell and scroll tooltips.
      this.uGridA2LData.DisplayLayout.Override.TipStyleCell = TipStyle.Hide;
      this.uGridA2LData.DisplayLayout.Override.TipStyleScroll = TipStyle.Hide;

      // Default columns are created before the first SetDataSource call, while DataSets is still
      // empty.
      MakeDefaultColumns();
      SetDataSource();

      this.WriteLogLine("Control initialised", PrioLevel.Info);

      this.IsLoading = false;
    }

    #region Dispose

    /// <summary>
    /// Closes all data sets first, which may show save prompts, while DataSets, ColumnCollection
    /// and SourceTable still exist. Those fields are set to null further down, and CloseAllDataSets
    /// returns at once when DataSets is null, so a second Dispose call skips this step.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.CloseAllDataSets();

        foreach (Control c in this.Controls)
          c.Dispose();

        if (components != null)
        {
          components.Dispose();
        }

        // Trace.Listeners is static, so without this removal the listener would keep receiving
        // trace output and keep this control reachable after disposal.
        if (this.Tracer != null)
        {
          Trace.Listeners.Remove(this.Tracer);
          Tracer.TraceWriteLine -= new EventHandler<EventTraceListenerEventArgs>(trace_TraceWriteLine);
          Tracer.Dispose();
          Tracer = null;
        }
        // The handlers are detached before disposal so that the detail view keeps no reference
        // back to this control.
        if (this.DetailViewControl != null)
        {
          DetailViewControl.CompareRequired -= detailView_CompareRequired;
          DetailViewControl.CompareGroupAxisRequired -= detailViewGroupAxis_CompareRequired;

          this.DetailViewControl.Dispose();
          this.DetailViewControl = null;
        }

        if (this.TwinkleTimer != null)
        {
          this.TwinkleTimer.Dispose();
          this.TwinkleTimer = null;
        }

        if (this.MonitorImageList != null)
        {
          MonitorImageList.Dispose();
          MonitorImageList = null;
        }

        if (this.SourceTable != null)
        {
          this.SourceTable.Dispose();
          this.SourceTable = null;
        }

        if (this.ContextItemCopy != null)
        {
          this.ContextItemCopy.Dispose();
          this.ContextItemCopy = null;
        }

        if (ContextMenuGroupHeader != null)
        {
          ContextMenuGroupHeader.Dispose();
          ContextMenuGroupHeader = null;
        }

        if (ContextItemAssignMaster != null)
        {
          ContextItemAssignMaster.Dispose();
          ContextItemAssignMaster = null;
        }

        if (this.ContextGroupHeader != null)
        {
          ContextGroupHeader.Dispose();
          ContextGroupHeader = null;
        }

        if (this.ContextMenuTree != null)
        {
          this.ContextMenuTree.Dispose();
          this.ContextMenuTree = null;
        }

        if (this.ContextItemLock != null)
        {
          this.ContextItemLock.Dispose();
          this.ContextItemLock = null;
        }

        if (this.ContextTreeNode != null)
        {
          this.ContextTreeNode.Dispose();
          this.ContextTreeNode = null;
        }

        if (this.ContextMenuGrid != null)
        {
          this.ContextMenuGrid.Dispose();
          this.ContextMenuGrid = null;
        }

        if (this.ContextItemHideColumn != null)
        {
          this.ContextItemHideColumn.Dispose();
          this.ContextItemHideColumn = null;
        }

        if (this.ContextItemDisableRow != null)
        {
          this.ContextItemDisableRow.Dispose();
          this.ContextItemDisableRow = null;
        }

        if (this.ContextItemShowDetails != null)
        {
          this.ContextItemShowDetails.Dispose();
          this.ContextItemShowDetails = null;
        }

        // The collections are cleared and set to null; later calls that check for null, such as
        // CloseAllDataSets, then do nothing.
        if (this.TwinkleCellList != null)
        {
          this.TwinkleCellList.Clear();
          this.TwinkleCellList = null;
        }

        if  (this.NodeFilteredRows != null)
        {
          this.NodeFilteredRows.Clear();
          this.NodeFilteredRows = null;
        }

        if  (this.ColumnCollection != null)
        {
          this.ColumnCollection.Clear();
          this.ColumnCollection = null;
        }

        if  (this.DisabledRows != null)
        {
          this.DisabledRows.Clear();
          this.DisabledRows = null;
        }

        if  (this.DataSets != null)
        {
          this.DataSets.Clear();
          this.DataSets = null;
        }

        if  (this.ContextRows != null)
        {
          this.ContextRows.Clear();
          this.ContextRows = null;
        }

        if (this.HexS19Parsers != null)
        {
          this.HexS19Parsers.Clear();
          this.HexS19Parsers = null;
        }

        if (this.DcmParParser != null)
        {
          this.DcmParParser.Clear();
          this.DcmParParser = null;
        }

      }
      // Runs whether disposing is true or false.
      base.Dispose(disposing);
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Indicates wether events are on or not
    /// </summary>
    public Boolean InEvents
    {
      get
      {
        return this.mInEvents;
      }
      // Setting false always recomputes row appearances through CompareAndSetRowAppearance, even
      // when the value was already false; setting true only stores it.
      set
      {
        this.mInEvents = value;

        if (!this.mInEvents)
        {
          CompareAndSetRowAppearance();
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public A2LHandlerSettings Settings
    {
      // Null and the same instance are ignored; any other instance is passed to ReadSettingClass,
      // and this setter does not assign mSettings itself.
      set
      {
        if (this.mSettings != value && value != null)
        {
          ReadSettingClass(value);
        }
      }

      // Every read, including one made by the designer when it serializes this Content property,
      // calls WriteSettingClass before mSettings is returned.
      get
      {
        WriteSettingClass();

        return this.mSettings;
      }
    }

    public Int32 MasterDataSet
    {
      // Accepts only 1 through DataSets.Count, and only when the value differs from the current
      // one. With three data sets, 1 to 3 run AssignMaster, while 0, 4 or the current value are
      // ignored.
      set
      {
        if (this.mMasterDataSet != value && 1 <= value && value < DataSets.Count + 1)
        {
          this.mMasterDataSet = value;

          this.AssignMaster();
        }
      }
      // Reading has a side effect: when data sets exist and no master is assigned, it stores and
      // returns 1; with no data sets it returns -1.
      get
      {
        if(DataSets.Count > 0 && mMasterDataSet == -1)
          return mMasterDataSet = 1;

        return mMasterDataSet;
      }
    }


    #endregion   

    #region Events

    public event EventHandler<SaveDataSetEventArgs> SaveToExternalApplication;

    /// <summary>
    /// Each On… method raises its event only when at least one handler is attached.
    /// </summary>
    protected virtual void OnSaveToExternalApplication(SaveDataSetEventArgs e)
    {
      if (this.SaveToExternalApplication != null)
      {
        this.SaveToExternalApplication(this, e);
      }
    }

    public event EventHandler<HoverCharacteristicEventArgs> HoverCharacteristic;

    protected virtual void OnHoverCharacteristic(HoverCharacteristicEventArgs e)
    {
      if (this.HoverCharacteristic != null)
      {
        this.HoverCharacteristic(this, e);
      }
    }

    public event EventHandler OpenFromExternalApplication;

    protected virtual void OnOpenFromExternalApplication(EventArgs e)
    {
      if (this.OpenFromExternalApplication != null)
      {
        this.OpenFromExternalApplication(this, e);
      }
    }
 
    #endregion

    #region Methods

    #region Parser Extension

    #region public

    /// <summary>
    /// Passes a copy of DataSets, because CloseDataSet removes entries from the list while it loops
    /// over the given array.
    /// </summary>
    public void CloseAllDataSets()
    {
      if(this.DataSets == null)
        return;

      this.CloseDataSet(this.DataSets.ToArray());
    }

    /// <summary>
    /// Close the DataSets from the GUI.
    /// </summary>
    /// <param name="xDataSets"></param>
    public void CloseDataSet(params XDataSet[] xDataSets)
    {
      if (xDataSets == null || xDataSets.Length == 0)
        return;

      // Stays a wait cursor until the end of the method.
      this.Cursor = Cursors.WaitCursor;

      // The count before closing, compared at the end to decide whether the source table must be
      // rebuilt.
      Int32 diffDataSetsCount = this.DataSets.Count;

      // Selection and the active row are cleared before columns are removed from the source table.
      this.uGridA2LData.Selected.Rows.Clear();
      this.uGridA2LData.Selected.Columns.Clear();
      this.uGridA2LData.Selected.Cells.Clear();
      this.uGridA2LData.ActiveRow = null;

      foreach (XDataSet xDataSet in xDataSets)
      {
        // Cancel, and any result other than Yes or No, skip this data set, which stays loaded. Yes
        // saves it if it came from the file system, asking for a path through SaveDialog when
        // SavePath is empty. No closes it without saving.
        switch (SavingPrompt(xDataSet))
        {
          case DialogResult.Cancel:
            continue;
          case DialogResult.Yes:
            if(xDataSet.FromFileSystem)
            {
              if (String.IsNullOrEmpty(xDataSet.SavePath))
              {
                //The external hex file doesn't exist
                xDataSet.SavePath = SaveDialog(xDataSet.DisplayName, xDataSet);
              }

              this.SaveDataSet(xDataSet, xDataSet.SavePath);
            }
            break;
          case DialogResult.No:
            break;
          default:
            continue;
        }

        // A name missing from SourceTable yields a null column, for which CanRemove returns false,
        // so only existing, removable columns are dropped.
        foreach (DataSetColumn dataSetColumn in this.ColumnCollection)
          if (this.SourceTable.Columns.CanRemove(this.SourceTable.Columns[xDataSet.Key + "|" + dataSetColumn.Name]))
            this.SourceTable.Columns.Remove(xDataSet.Key + "|" + dataSetColumn.Name);

        // Stays -1 when the band has no group with the data set's key.
        Int32 index = -1;

        if (this.uGridA2LData.DisplayLayout.Bands[0].Groups.Exists(xDataSet.Key))
        {
          index = this.uGridA2LData.DisplayLayout.Bands[0].Groups.IndexOf(xDataSet.Key);
          this.uGridA2LData.DisplayLayout.Bands[0].Groups.Remove(xDataSet.Key);
        }

        // The master is reset to -1 when the removed group's index equals the master number or
        // when this was the only data set; reading MasterDataSet here can itself store 1 first.
        if (index == this.MasterDataSet ||
          this.DataSets.Count == 1)
          this.mMasterDataSet = -1;

        // Both branches break, so only the first group of the band is examined. If its header is
        // at visible position 1, its index becomes the new MasterDataSet through the setter, which
        // runs AssignMaster when that value is in range and differs.
        if (index < this.MasterDataSet)
          foreach (UltraGridGroup group in this.uGridA2LData.DisplayLayout.Bands[0].Groups)
          {
            if (group.Header.VisiblePosition != 1)
              break;

            this.MasterDataSet = this.uGridA2LData.DisplayLayout.Bands[0].Groups.IndexOf(group);
            break;
          }

        //GUI end

        if (this.DataSets.Contains(xDataSet))
        {
          // Detaches the PropertyChanged handler that LoadDataSet attached.
          xDataSet.PropertyChanged -= dataSet_PropertyChanged;
          this.DataSets.Remove(xDataSet);
        }

        if (this.HexS19Parsers != null && !String.IsNullOrEmpty(xDataSet.FullPath))
        {
          // Extensions are compared in upper case, so "a.hex" and "A.HEX" both match.
          if (Path.GetExtension(xDataSet.FullPath).ToUpperInvariant() == ".HEX" || 
              Path.GetExtension(xDataSet.FullPath).ToUpperInvariant() == ".S19")
          {
            if (this.HexS19Parsers.ContainsKey(xDataSet.Key))
              this.HexS19Parsers.Remove(xDataSet.Key);
          }
        }

        if (this.DcmParParser != null && !String.IsNullOrEmpty(xDataSet.FullPath))
        {
          if (Path.GetExtension(xDataSet.FullPath).ToUpperInvariant() == ".DCM" ||
              Path.GetExtension(xDataSet.FullPath).ToUpperInvariant() == ".PAR")
          {
            if (this.DcmParParser.ContainsKey(xDataSet.Key))
              this.DcmParParser.Remove(xDataSet.Key);
          }
        }

        // With one data set left, the handler of the "all" toolbar button runs with a null sender
        // and null arguments.
        if (this.DataSets.Count == 1)
          this.toolBtnAll_Click(null, null);

        if (this.DataSets.Count == 0)
          this.DisabledRows.Clear();
      }


      // Cancelled data sets do not lower the count, so when every prompt was cancelled the source
      // table is kept as it is.
      if (this.DataSets.Count < diffDataSetsCount)
      {
        if (this.SourceTable != null)
          this.SourceTable.Dispose();

        this.SourceTable = null;
        this.SetDataSource(); 
      }

      this.Cursor = Cursors.Default;

    }

    /// <summary>
    /// Steuert den Vergleichsvorgang zwischen zweier oder mehrerer Datasets an
    /// </summary>
    /// <param name="master">Das Haupt-, Ursprungsdataset</param>
    /// <param name="compareDataSets">Das zu vergleichende Dataset. Es wird nicht verändert, wenn es ein array mit null-Werten ist</param>
    /// <returns>Die Vergleichsergebnisse der Vergleichsdatasets</returns>
    public CompareResults CompareDataSet(XDataSet master, params XDataSet[] compareDataSets)
    {
      if(master == null)
        return null;

      if (compareDataSets == null || compareDataSets.Length == 0)
        return null;

      this.DataSets.Clear();
      this.DataSets.Add(master);
      this.mMasterDataSet = 1;

      CompareResults results;

      foreach (XDataSet dataSet in compareDataSets)
      {
        if (dataSet != null)
          this.DataSets.Add(dataSet);
      }

      foreach (XDataSet xDataSet in this.DataSets)
      {
        // Every data set, the master included, is read again before the grid source is rebuilt.
        ReadOutDataAdressArea(xDataSet);
      }

      this.SetDataSource();

      results = new CompareResults();

      // Only the compare data sets contribute names to the results; the master's own lists are not
      // copied.
      foreach (XDataSet xDataSet in compareDataSets)
      {
        if (xDataSet != null)
        {
          foreach (String s in xDataSet.EqualCharacteristics)
            results.EqualCharacteristics.Add(s);
          foreach (String s in xDataSet.RelDifferentCharacteristics)
            results.RelevantDifferentCharacteristics.Add(s);
          foreach (String s in xDataSet.IrrRelDifferentCharacteristics)
            results.IrrelevantDifferentCharacteristics.Add(s);
          foreach (String s in xDataSet.AddedCharacteristics)
            results.AddedCharacteristics.Add(s);
          foreach (String s in xDataSet.MissingCharacteristics)
            results.MissingCharacteristics.Add(s);
          foreach (String s in xDataSet.UndefinedCharacteristics)
            results.UndefinedCharacteristics.Add(s);
        }
      }

      return results;
    }

    /// <summary>
    /// Sorts the A2LGrid for the specified filterCondition
    /// </summary>
    /// <param name="filterCondition"></param>
    /// <returns></returns>
    public void FilterCharacteristics(Compare filterCondition)
    {
      if (this.DataSets == null || this.DataSets.Count == 0)
        return;

      // Nothing happens while no data set file is selected in the combo.
      if (uCmbDataSetFile.SelectedRow == null)
        return;

      if (this.NodeFilteredRows == null)
        this.NodeFilteredRows = this.uGridA2LData.Rows.Cast<UltraGridRow>().ToList();

      if (this.NodeFilteredRows.Count == 0)
        return;

        Boolean hidden = true;
        foreach (UltraGridRow row in this.NodeFilteredRows)
        {
          hidden = true;
          foreach (XDataSet xDataSet in this.DataSets)
          {
            // The master group is never tested, so its own Status does not affect visibility.
            if (xDataSet != this.DataSets[MasterDataSet - 1])
            {
              Boolean showRow = true;
              Characteristic snap = row.Cells[xDataSet.Key + "|Characteristic"].Value as Characteristic;
              if (snap != null)
              {
                if (snap.Visibility == VisibilityState.ObjectInvisible)
                {
                  showRow = false;
                }
              }
              if (showRow && row.Cells.Exists(xDataSet.Key + "|Status") && row.Cells[xDataSet.Key + "|Status"].Value != null && row.Cells[xDataSet.Key + "|Status"].Value != DBNull.Value && (Compare)row.Cells[xDataSet.Key + "|Status"].Value == filterCondition)
              {
                hidden = false;
                this.SetRowAppearance(row);
                break;
              }
            }
          }

          row.Hidden = hidden;
        }
      this.uGridA2LData.Selected.Rows.Clear();
      this.uGridA2LData.Selected.Columns.Clear();

      // After filtering, the view scrolls to the top and the first visible data row becomes active
      // and selected; when there is none, the detail view is closed.
      this.uGridA2LData.ActiveRowScrollRegion.ScrollPosition = 0;

      if (this.uGridA2LData.ActiveRowScrollRegion.FirstRow != null && this.uGridA2LData.ActiveRowScrollRegion.FirstRow.IsDataRow)
      {
        this.uGridA2LData.ActiveRow = this.uGridA2LData.ActiveRowScrollRegion.FirstRow;
        this.uGridA2LData.ActiveRow.Selected = true;
      }
      else
      {
        this.uGridA2LData.ActiveRow = null;
        this.CloseDetailView();
      }

      // The toolbar mirrors the new filter: only the button matching filterCondition ends up
      // checked.
      this.toolBtnAll.Checked = false;
      this.toolBtnFilterAdded.Checked = filterCondition == Compare.Added;
      this.toolBtnFilterMissing.Checked = filterCondition == Compare.Missing;
      this.toolBtnFilterIrrelevant.Checked = filterCondition == Compare.IrrelevantDifferent;
      this.toolBtnFilterRelevant.Checked = filterCondition == Compare.RelevantDifferent;
      this.toolBtnFilterEqual.Checked = filterCondition == Compare.Equal;
      this.toolBtnFilterUndefined.Checked = filterCondition == Compare.Undefined;

      this.globalCompare = filterCondition;
    }

    /// <summary>
    /// Sorts the grid (in addition to the actual filter) for the specified filter condition
    /// </summary>
    /// <param name="filterCondition"></param>
    /// <returns></returns>
    public void AddDiffCharacteristics(Compare filterCondition)
    {
      if (this.DataSets == null || this.DataSets.Count == 0)
        return;

      if (uCmbDataSetFile.SelectedRow == null)
        return;

      if (this.NodeFilteredRows == null)
        this.NodeFilteredRows = this.uGridA2LData.Rows.Cast<UltraGridRow>().ToList();

      if (this.NodeFilteredRows.Count == 0)
        return;

      foreach (UltraGridRow row in this.NodeFilteredRows)
      {
        foreach (XDataSet xDataSet in this.DataSets)
        {
          if (xDataSet != this.DataSets[MasterDataSet - 1])
          {
            // A null Characteristic counts as visible here, as it does in FilterCharacteristics.
            Characteristic snap = row.Cells[xDataSet.Key + "|Characteristic"].Value as Characteristic;

            //aligned with "FilterCharacteristics"
            if ((snap == null || snap.Visibility != VisibilityState.ObjectInvisible) &&
              row.Cells.Exists(xDataSet.Key + "|Status") && 
              row.Cells[xDataSet.Key + "|Status"].Value != null && 
              row.Cells[xDataSet.Key + "|Status"].Value != DBNull.Value && 
              (Compare)row.Cells[xDataSet.Key + "|Status"].Value == filterCondition)
            {
              row.Hidden = false;
              this.SetRowAppearance(row);

              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads the specified DataSets into the GUI
    /// </summary>
    /// <param name="xDataSets"></param>
    /// <returns></returns>
    public Boolean LoadDataSet(params XDataSet[] xDataSets)
    {
      if (xDataSets == null || xDataSets.Length == 0)
        return false;

      // Dispose sets DataSets to null, so the list is recreated here before use.
      if (this.DataSets == null)
        this.DataSets = new List<XDataSet>();

      // Reset on every call and set as soon as one data set has no Module.
      this.UnloadModules = false;

      this.Cursor = Cursors.WaitCursor;

      Int32 diffDataSetsCount = this.DataSets.Count;

      exceptionHelper.ClearMessages();      

      foreach (XDataSet xDataSet in xDataSets)
      {
        if (xDataSet.Module == null)
        {
          this.UnloadModules = true;
          this.WriteLogLine("Modul " + xDataSet.DisplayName + " couldn't be loaded", PrioLevel.Error);
          continue;
        }

        this.DataSets.Add(xDataSet);
        xDataSet.PropertyChanged += dataSet_PropertyChanged;

        ReadOutDataAdressArea(xDataSet);
        this.ValidateCompuVTabs(xDataSet);

        this.WriteLogLine("Modul " + xDataSet.DisplayName + " was successfully loaded", PrioLevel.Info);
      }


      // An unchanged count means every given data set lacked a Module; loading two such data sets
      // into a control holding one leaves the count at 1 and throws.
      if (this.DataSets.Count < 0 || diffDataSetsCount == this.DataSets.Count)
      {
        this.Cursor = Cursors.Default;

        // The message box appears only when IsSurface is set; the exception is thrown either way.
        if (this.UnloadModules && this.IsSurface)
        {
          CustomMessageBox.ShowAsync(WindowTypes.Informational, HeaderImages.Info, "Some modules couldn't be loaded. See the monitor for further details.", String.Empty, false, false);
        }

        throw new A2LHandlerException(this.exceptionHelper, "Some modules couldn't be loaded. See the log monitor for further details.");
      }

      this.SetDataSource();

      this.Cursor = Cursors.Default;

      // A partial failure still returns true; the missing modules are reported in the log and,
      // when IsSurface is set, in a message box.
      if (UnloadModules && this.IsSurface)
      {
        CustomMessageBox.ShowAsync(WindowTypes.Informational, HeaderImages.Info, "Some modules couldn't be loaded. See the monitor for further details.", String.Empty, false, false);
      }

      return true;
    }

    #endregion public
  

    #endregion
    
    #endregion

  }
}
