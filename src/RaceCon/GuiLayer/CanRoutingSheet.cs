/*
 * Shows a device's CAN routing entries in a virtual grid and turns user edits into undoable
 * commands on CmdStack. OnLoad and later UpdateFromData call DgvRoutingFilterUpdate, which reloads
 * mSources and sets the grid's row count; the grid then pulls each cell through
 * DgvRoutingCellValueNeeded, which also restyles the row from the entry. Check-box clicks are
 * applied in DgvRoutingCellMouseDown, and typed bus or ID values arrive in
 * DgvRoutingCellValuePushed; both validate through ChangedId or ChangedBus, which add commands to
 * a list before it is pushed. ElementUpdate only sets two flags, and onIdle acts on them later, so
 * a burst of model notifications costs one reload and one repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public sealed partial class CanRoutingSheet : BaseSheet
    {
        /// <summary>
        /// Text pushed for a cleared ID cell: "0xFFFFFFFF", which ChangedId parses back to
        /// uint.MaxValue, the value DgvRoutingCellValueNeeded shows as an empty cell.
        /// </summary>
        private static readonly string CanIdDefaultValue = "0x" + uint.MaxValue.ToString("X");

        /// <summary>
        /// Members must stay in grid column order, because e.ColumnIndex is cast straight to this
        /// enum. ColIdx.ToString() is also passed to CmdValueChanged as the property name
        /// ("CanIdIn", "CanBusOut", ...), so renaming a member changes which entry property the
        /// command targets.
        /// </summary>
        private enum ColIdx
        {
            Idx, Active, CanBusIn, CanIdIn, CanInExt, CanBusOut, CanIdOut, CanOutExt
        }
        /// <summary>
        /// Row i of the grid shows mSources[i]; the list is replaced, not edited, on each reload,
        /// so row indexes are only valid until the next DgvRoutingFilterUpdate.
        /// </summary>
        private List<CanRoutingElement> mSources = new List<CanRoutingElement>();

        /// <summary>
        /// Set by ElementUpdate and cleared by onIdle once the repaint has been requested.
        /// </summary>
        private bool mForceRefreshDgv;
        /// <summary>
        /// Set by ElementUpdate when the routing list itself changed; onIdle clears it and reloads.
        /// </summary>
        private bool mForceUpdateFromData;

        public CanRoutingSheet()
        {
            InitializeComponent();
        }

        public CanRoutingSheet(BaseView view, CanRouting canRouting) : base(view, canRouting)
        {
            InitializeComponent();
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // Reload runs before the repaint so the repaint reads the new mSources.
            if (mForceUpdateFromData)
            {
                mForceUpdateFromData = false;
                UpdateFromData();
            }
            if (mForceRefreshDgv)
            {
                mForceRefreshDgv = false;
                dgvRouting.Refresh();
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);

            // Updates are ignored unless they concern this sheet's own element or an element for
            // which isChild of the device returns true.
            if (element != BoxElement && !element.isChild(BoxElement.getDevice()))
                return;

            // A change to the routing container can add or remove entries, so the list is
            // reloaded; bus or entry changes only need a repaint, since cell values are read live
            // from the entries.
            if (element is CanRouting)
            {
                mForceRefreshDgv = true;
                mForceUpdateFromData = true;
            }
            else if (element is CanBus || element is CanRoutingElement)
            {
                mForceRefreshDgv = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer there is no model element, so setup and data loading are skipped.
            if (DesignMode)
                return;

            if (Parent != null)
                Parent.Padding = new Padding(0);
            BackColor = IxdalinColors.getDefaultBackgroundColor();

            // Keeps one scroll bar's size of margin on every side; with a 17-pixel scroll bar,
            // AutoScrollMinSize becomes 674 x 514 for the 640 x 480 minimum.
            Padding = new Padding(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight,
                                  SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
            MinimumSize = new Size(640, 480);
            AutoScrollMinSize = new Size(MinimumSize.Width + SystemInformation.VerticalScrollBarWidth * 2, MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight * 2);
            Dock = DockStyle.Fill;

            pnlHeader.GetContextMenuItems += onGetContextMenuItems;

            // First fill of the grid; later fills come from onIdle.
            UpdateFromData();
        }

        private void UpdateFromData()
        {
            BoxElement device = BoxElement.getDevice();
            pnlHeader.HeaderImage = device.getImageSmall3D();
            pnlHeader.LabelText = string.Format(Resources.strCRText, device.Name);

            DgvRoutingFilterUpdate(this, EventArgs.Empty);
        }

        #region CanRoutingSheet

        private void DgvRoutingCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Guards against requests for rows the current mSources does not have, such as header
            // cells or rows left over before RowCount is reset.
            if (e.RowIndex < 0 || e.RowIndex >= dgvRouting.RowCount || e.RowIndex >= mSources.Count)
                return;

            CanRoutingElement entry = mSources[e.RowIndex];
            bool isDataVisible = entry.isDataVisible();

            // When the entry's data is hidden, every column but the row number shows empty.
            if (e.ColumnIndex > 0 && !isDataVisible)
            {
                e.Value = string.Empty;
                return;
            }

            // Protected or hidden rows get disabled check boxes below.
            bool protect = entry.IsProtected(true) || !isDataVisible;
            BoxElement.BoxElementForegroundColor boxElementForegroundColor = entry.GetBoxElementForegroundColor();

            Color foreColor, backColor = SystemColors.Window;
            DataGridViewRow row = dgvRouting.Rows[e.RowIndex];
            // Inactive rows get a muted text color chosen by the entry's foreground state; an
            // unknown state throws. Their background turns WhiteSmoke unless the Active cell is
            // being edited.
            if (!entry.Active)
            {
                foreColor = boxElementForegroundColor switch
                {
                    BoxElement.BoxElementForegroundColor.Regular => SystemColors.GrayText,
                    BoxElement.BoxElementForegroundColor.Protected or BoxElement.BoxElementForegroundColor.DataInvisible => SystemColors.ControlDark,
                    BoxElement.BoxElementForegroundColor.Invisible => Color.LightCoral,
                    _ => throw new ArgumentOutOfRangeException()
                };
                if(!row.Cells[(int)ColIdx.Active].IsInEditMode)
                    backColor = Color.WhiteSmoke;
            }
            else
            {
                foreColor = BoxElement.MapBoxElementForegroundColor(boxElementForegroundColor);
            }

            row.DefaultCellStyle.ForeColor = foreColor;
            row.DefaultCellStyle.BackColor = backColor;

            // Only active entries that fail IsValid get the red row-number cell. The Active box is
            // enabled unless the row is protected; both Ext boxes also need the entry to be
            // active. The row is restyled on every cell request, so styles always follow the
            // entry's current state.
            bool isIdValid = !entry.Active || entry.IsValid();
            // Mark ID as invalid
            row.Cells[(int) ColIdx.Idx].Style.BackColor = isIdValid ? backColor : Color.PaleVioletRed;
            row.Cells[(int) ColIdx.Idx].Style.ForeColor = isIdValid ? foreColor : SystemColors.GrayText;
            ((DataGridViewDisableCheckBoxCell)row.Cells[(int)ColIdx.Active]).Enabled = !protect;
            ((DataGridViewDisableCheckBoxCell)row.Cells[(int)ColIdx.CanInExt]).Enabled = ((DataGridViewDisableCheckBoxCell)row.Cells[(int)ColIdx.CanOutExt]).Enabled = !protect && entry.Active;


            // Bus 0 and ID uint.MaxValue mean unset and show empty; otherwise IDs show as hex,
            // e.g. CanIdIn 26 shows "0x1A".
            switch ((ColIdx)e.ColumnIndex)
            {
                case ColIdx.Idx:
                    // Row numbers are 1-based for display.
                    e.Value = e.RowIndex + 1;
                    break;
                case ColIdx.Active:
                    e.Value = entry.Active;
                    break;
                case ColIdx.CanBusIn:
                    e.Value = entry.CanBusIn == 0 ? string.Empty : entry.CanBusIn.ToString();
                    break;
                case ColIdx.CanIdIn:
                    e.Value = entry.CanIdIn == uint.MaxValue ? string.Empty : $"0x{entry.CanIdIn:X}";
                    break;
                case ColIdx.CanInExt:
                    e.Value = entry.CanInExt;
                    break;
                case ColIdx.CanBusOut:
                    e.Value = entry.CanBusOut == 0 ? string.Empty : entry.CanBusOut.ToString();
                    break;
                case ColIdx.CanIdOut:
                    e.Value = entry.CanIdOut == uint.MaxValue ? string.Empty : $"0x{entry.CanIdOut:X}";
                    break;
                case ColIdx.CanOutExt:
                    e.Value = entry.CanOutExt;
                    break;
            }
        }

        #endregion

        #region DataGridView

        private void DgvRoutingFilterUpdate(object sender, EventArgs e)
        {
            // Selection is read back against the new list before the rows are cleared, then
            // restored by item, so it survives entries being added or removed.
            mSources = BoxElement.getDirectBoxElementList<CanRoutingElement>();

            IList<CanRoutingElement> selectedItems;
            int activeItemIndex;
            selectedItems = dgvRouting.getSelectedItems(mSources, out activeItemIndex);
            dgvRouting.Rows.Clear();
            dgvRouting.RowCount = mSources.Count;
            dgvRouting.setSelectedItems(mSources, selectedItems, activeItemIndex);
            dgvRouting.Invalidate();
        }

        private void DgvRoutingDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancelling stops the grid from raising its default error dialog for bad cell values.
            e.Cancel = true;
        }

        private void DgvRoutingCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks (row -1) and stale rows are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= mSources.Count)
                return;

            CanRoutingElement entry = mSources[e.RowIndex];
            if (entry.IsProtected(false))
                return;

            var tmpColIdx = (ColIdx)e.ColumnIndex;
            // Active is toggled here on mouse-down as a single command; DgvRoutingCellValuePushed
            // has no case for this column.
            if (tmpColIdx == ColIdx.Active)
            {
                CmdStack.add(new CmdValueChanged(entry, "Active", entry.Active, !entry.Active));
                return;
            }
            // Inactive entries accept no changes except toggling Active.
            if (!entry.Active)
                return;

            var cmdChanges = new List<ICmd>();
            switch (tmpColIdx)
            {
                case ColIdx.CanInExt:
                    // Passes the current ID with the flag flipped, so ChangedId sees only the flag
                    // change; e.g. ID 0x7FF with Ext off records CanInExt going from false to
                    // true.
                    ChangedId(entry, entry.CanIdIn.ToString("X"), !entry.CanInExt, tmpColIdx, cmdChanges);
                    break;
                case ColIdx.CanOutExt:
                    ChangedId(entry, entry.CanIdOut.ToString("X"), !entry.CanOutExt, tmpColIdx, cmdChanges);
                    break;
                case ColIdx.CanBusIn:
                case ColIdx.CanIdIn:
                case ColIdx.CanBusOut:
                case ColIdx.CanIdOut:
                    // The grid's EditMode is programmatic, so text cells only open an editor
                    // through this call.
                    dgvRouting.BeginEdit(true);
                    break;
            }

            // Nothing is pushed when validation rejected the change; the list's description comes
            // from its first command.
            if (cmdChanges.Count <= 0)
                return;

            CmdStack.add(new CmdActionList(cmdChanges, cmdChanges[0].Description));
        }

        private void ChangedId(CanRoutingElement entry, object value, bool exFlag, ColIdx colIdx, IList<ICmd> cmdChanges)
        {
            // Validate input
            if (colIdx != ColIdx.CanIdIn && colIdx != ColIdx.CanInExt && colIdx != ColIdx.CanIdOut && colIdx != ColIdx.CanOutExt)
                throw new ArgumentException();
            // "0x" is removed and the rest parsed as hex: "0x1A3" becomes 419. An unparsable value
            // logs a warning and records nothing.
            string tmpStr = value.ToString().Replace("0x", string.Empty);
            if (!uint.TryParse(tmpStr, NumberStyles.HexNumber, null, out uint valueId))
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCRInvalidId, value), BoxElement);
                return;
            }

            // Get old value
            bool isOut = (colIdx == ColIdx.CanIdOut || colIdx == ColIdx.CanOutExt);
            uint oldId = isOut ? entry.CanIdOut : entry.CanIdIn;
            bool oldExFlag = isOut ? entry.CanOutExt : entry.CanInExt;
            // An unchanged ID and flag produce no command.
            if (valueId == oldId && exFlag == oldExFlag)
                return;

            // Verify Id range
            if (valueId > (1 << (exFlag ? 0x1D : 0x0B)) - 1)
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCRInvalidId, value), BoxElement);
            // Verify doubled output Id
            if (isOut)
            {
                // An output ID is rejected if another valid entry already sends the same ID and
                // Ext flag on the same output bus.
                foreach (CanRoutingElement element in BoxElement.getDirectBoxElementList<CanRoutingElement>())
                {
                    if (element != entry && element.IsValid() && element.CanBusOut == entry.CanBusOut && element.CanIdOut == valueId && element.CanOutExt == exFlag)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCROutIdUsed, value), BoxElement);
                        return;
                    }
                }
            }

            // Set value
            cmdChanges.Add(new CmdValueChanged(entry, colIdx.ToString(),
                                        colIdx switch
                                        {
                                            ColIdx.CanIdIn or ColIdx.CanIdOut => oldId,
                                            _ => oldExFlag,
                                        },
                                        colIdx switch
                                        {
                                            ColIdx.CanIdIn or ColIdx.CanIdOut => valueId,
                                            _ => exFlag,
                                        }, string.Format(Resources.strCRChangedId, 1 + entry.getParentIndex<CanRoutingElement>(),
                                                          entry.getDevice())));
        }

        private void ChangedBus(CanRoutingElement entry, object value, ColIdx colIdx, IList<ICmd> cmdChanges)
        {
            switch (colIdx)
            {
                case ColIdx.CanBusIn:
                case ColIdx.CanBusOut:
                    // Bus numbers run from 1 to the device's CAN bus count, with 0 meaning none;
                    // with two buses, "3" is rejected and "-1" fails to parse.
                    int maxCanBus = BoxElement.getDevice().getDirectBoxElementList<CanBus>().Count;
                    if (!byte.TryParse(value.ToString(), out byte busValue) || busValue > maxCanBus)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCRInvalidBusIdx1, value), BoxElement);
                        return;
                    }

                    byte oldBusValue = colIdx == ColIdx.CanBusIn ? entry.CanBusIn : entry.CanBusOut;
                    if (busValue == oldBusValue)
                        return;

                    // Clearing a set bus to 0 logs a warning but the change is still recorded.
                    if (busValue == 0 && oldBusValue != 0)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCRInvalidBusIdx2, value, maxCanBus), BoxElement);
                        if (busValue > maxCanBus)
                            return;
                    }

                    // A new output bus is rejected if another valid entry already sends this
                    // entry's output ID and Ext flag on that bus.
                    if (busValue > 0 && colIdx == ColIdx.CanBusOut)
                    {
                        foreach (CanRoutingElement element in BoxElement.getDirectBoxElementList<CanRoutingElement>())
                        {
                            if (element != entry && element.IsValid() && busValue == element.CanBusOut && element.CanIdOut == entry.CanIdOut && element.CanOutExt == entry.CanOutExt)
                            {
                                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCROutBusUsed, value, element.CanIdOut), BoxElement);
                                return;
                            }
                        }
                    }

                    cmdChanges.Add(new CmdValueChanged(entry, colIdx.ToString(), oldBusValue, busValue, string.Format(Resources.strCRChangedBus, 1 + entry.getParentIndex<CanRoutingElement>(), entry.getDevice())));
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        private void DgvRoutingCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            var colIdx = (ColIdx)e.ColumnIndex;
            switch (colIdx)
            {
                case ColIdx.CanBusIn:
                case ColIdx.CanBusOut:
                    // A cleared cell pushes null; bus cells fall back to 0 and ID cells to
                    // CanIdDefaultValue, so clearing resets the field to unset.
                    e.Value ??= 0;
                    break;
                case ColIdx.CanIdIn:
                case ColIdx.CanIdOut:
                    e.Value ??= CanIdDefaultValue;
                    break;
            }

            var cmdChanges = new List<ICmd>();
            CanRoutingElement entry = mSources[e.RowIndex];

            // The entry's current Ext flag is passed, so only the ID can change here.
            switch (colIdx)
            {
                case ColIdx.CanIdIn:
                    ChangedId(entry, e.Value, entry.CanInExt, colIdx, cmdChanges);
                    break;
                case ColIdx.CanIdOut:
                    ChangedId(entry, e.Value, entry.CanOutExt, colIdx, cmdChanges);
                    break;
                case ColIdx.CanBusIn:
                case ColIdx.CanBusOut:
                    ChangedBus(entry, e.Value, colIdx, cmdChanges);
                    break;
            }

            if (cmdChanges.Count <= 0)
                return;

            CmdStack.add(new CmdActionList(cmdChanges, cmdChanges[0].Description));
        }


        private void DgvRoutingCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A dirty check box is committed at once so the cell leaves edit mode instead of
            // waiting for the user to move to another cell.
            if (dgvRouting.CurrentCell is DataGridViewCheckBoxCell && dgvRouting.IsCurrentCellInEditMode)
            {
                dgvRouting.EndEdit();
            }
        }

        #endregion
    }
}
