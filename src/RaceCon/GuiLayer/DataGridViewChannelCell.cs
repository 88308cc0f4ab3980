/*
 * Provides a text-box cell that holds a channel object, is edited through a ComboBoxEdit, and
 * paints a chosen BoxElement with ComboBoxImage. When editing starts on a
 * ConditionAndDataGridViewRow with a Logger, the combo is filled with the Platform's boolean input
 * channels for the row's combination. Two action entries are added that create a new condition
 * source and select it. The editor's ValueChanged event writes the selection into Value, and its
 * edit button opens the selected element for editing. DetachEditingControl unhooks both handlers.
 */
using System;
using System.Collections.Generic;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System.Windows.Forms;
using System.Drawing;
using App.Properties;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public class DataGridViewChannelCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(ComboBoxEdit); }
        }

        public override object DefaultNewRowValue
        {
            get { return null; }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
            {
                cbxEditor.Font = dataGridViewCellStyle.Font;
                cbxEditor.BackColor = dataGridViewCellStyle.BackColor;
                // The value is set before filling, so the editor shows it even when the row
                // supplies no list. It is set again after fillItemList so it is selected within
                // the new items.
                cbxEditor.SelectedItem = Value;

                // Each action entry pairs a caption, a handler in this cell and an icon; both
                // entries use the same icon.
                List<ClickListItem> btns = new List<ClickListItem>();
                btns.Add(new ClickListItem(Resources.strAddCondition, AddCondition, Resources.AddCondition));
                btns.Add(new ClickListItem(Resources.strAddConditionCombination, AddConditionCombination, Resources.AddCondition));

                if (DataGridView.Rows[rowIndex] is ConditionAndDataGridViewRow condRow && condRow.Logger != null)
                {
                    // Channels come from the row's Logger for the row's Combination. AddCondition
                    // and AddConditionCombination repeat the same query, so a list rebuilt after
                    // adding a source matches this one.
                    List<object> channels = new List<object>(condRow.Logger.getAvailableInputBooleanChannels(
                        AvailableChannelsMode.AllButMasterDeviceChannels, false, true
                        , condRow.Combination).ToArray());
                    cbxEditor.fillItemList(channels, btns.ToArray());
                    cbxEditor.SelectedItem = Value;
                }
                // Handlers are added each time editing starts and removed in DetachEditingControl,
                // which keeps one subscription per edit session.
                cbxEditor.EditButton_Clicked += CmbBoxCtrlEditButtonClicked;
                cbxEditor.ValueChanged += CmbBoxCtrlValueChanged;
            }
        }

        public override void DetachEditingControl()
        {
            if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
            {
                cbxEditor.EditButton_Clicked -= CmbBoxCtrlEditButtonClicked;
                cbxEditor.ValueChanged -= CmbBoxCtrlValueChanged;
            }
            base.DetachEditingControl();
        }

        public override object Clone()
        {
            DataGridViewChannelCell newCell = base.Clone() as DataGridViewChannelCell;
            if (newCell != null)
            {
                newCell.ValueType = ValueType;
                return newCell;
            }
            return base.Clone();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // The base text is painted first, and separator rows stop there.
            if (DataGridView.Rows[rowIndex] is ConditionOrDataGridViewRow) return;
            // Only BoxElement values get the image rendering; other values keep the base text.
            if (value is BoxElement box)
            {
                bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
                // The item is drawn 5 pixels in from the left. For example, a 120-pixel cell gives
                // a 115-pixel area starting at X+5.
                Rectangle bounds = new Rectangle(cellBounds.X + 5, cellBounds.Y, cellBounds.Width - 5, cellBounds.Height);
                // The brush follows the selection state so the item background matches the cell.
                // The using block disposes the brush after drawing.
                using (Brush backBrush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    // The event args only package the graphics and bounds for drawSingleItem, with
                    // index 0 and the Default state fixed.
                    DrawItemEventArgs e = new DrawItemEventArgs(graphics, cellStyle.Font, bounds, 0, DrawItemState.Default);
                    ComboBoxImage.drawSingleItem(box, false, cellStyle.Font, e.Bounds, e.Graphics, SystemBrushes.WindowText, backBrush);
                }
            }
        }

        /// <summary>
        /// Handler for the first action entry. It asks the row's Platform to add a
        /// ConditionSourceEvaluation, owned by the grid's form. On a non-null result it refills the
        /// open combo and selects the new source. The refill passes channels only, without the
        /// action entries built in InitializeEditingControl.
        /// </summary>
        private void AddCondition(object sender, EventArgs e)
        {
            if (OwningRow is ConditionAndDataGridViewRow row)
            {
                Platform logger = row.Logger;
                if (logger != null)
                {
                    ConditionSourceEvaluation newSource = logger.addPinlessSource<ConditionSourceEvaluation>(DataGridView.FindForm());
                    if (newSource != null && row.Logger != null)
                    {
                        if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
                        {
                            List<object> channels = new List<object>(row.Logger.getAvailableInputBooleanChannels(
                                AvailableChannelsMode.AllButMasterDeviceChannels, false, true
                                , row.Combination).ToArray());
                            cbxEditor.fillItemList(channels);
                            cbxEditor.SelectedItem = newSource;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as AddCondition, but it creates a ConditionSourceCombination.
        /// </summary>
        private void AddConditionCombination(object sender, EventArgs e)
        {
            if (OwningRow is ConditionAndDataGridViewRow row)
            {
                Platform logger = row.Logger;
                if (logger != null)
                {
                    ConditionSourceCombination newSource = logger.addPinlessSource<ConditionSourceCombination>(DataGridView.FindForm());
                    if (newSource != null && row.Logger != null)
                    {
                        if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
                        {
                            List<object> channels = new List<object>(row.Logger.getAvailableInputBooleanChannels(
                                AvailableChannelsMode.AllButMasterDeviceChannels, false, true
                                , row.Combination).ToArray());
                            cbxEditor.fillItemList(channels);
                            cbxEditor.SelectedItem = newSource;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the selected BoxElement to open its editor. When RequestEditing returns true, the
        /// combo and the owning form are redrawn so the edited element's new state is shown.
        /// </summary>
        private void CmbBoxCtrlEditButtonClicked(object sender, EventArgs e)
        {
            if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
            {
                if (cbxEditor.SelectedItem is BoxElement box)
                {
                    if (box.RequestEditing(sender))
                    {
                        cbxEditor.Refresh();
                        DataGridView.FindForm()?.Refresh();
                    }
                }
            }
        }

        private void CmbBoxCtrlValueChanged(object sender, EventArgs e)
        {
            if (DataGridView.EditingControl is ComboBoxEdit cbxEditor)
            {
                // The selection is copied as whatever object it is; no type check is made.
                Value = cbxEditor.SelectedItem;
            }
        }

    }
}
