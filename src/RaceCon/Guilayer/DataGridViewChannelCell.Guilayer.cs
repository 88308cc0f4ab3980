using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.Guilayer
{
    /// <summary>
    /// CellType derived from DataGridViewCell. This is to match application needs for ComboBoxEdit-Control as Cell Editor for
    /// Conditions and Channels.
    /// </summary>
    public class DataGridViewChannelCell : DataGridViewTextBoxCell
    {
        #region Property

        /// <summary>
        /// Gets the type of the cell's editing control.
        /// </summary>
        public override Type EditType => typeof(ComboBoxEdit);

        /// <summary>
        /// Gets the default value that will be assigned to new DataGridViewRows based on this cell instance.
        /// </summary>
        public override object DefaultNewRowValue => null;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the control used to edit the cell.
        /// </summary>
        /// <param name="dataGridViewCellStyle">A <see cref="T:System.Windows.Forms.DataGridViewCellStyle"></see> that specifies the caption cell style.</param>
        /// <param name="rowIndex">The index of the row containing the cell being edited.</param>
        /// <param name="initialFormattedValue">An <see cref="T:System.Object"></see> that specifies the cell's initial value.</param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The base call wires up the editing control before its font, colours and items are
            // changed here.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                cmbBoxCtrl.Font = dataGridViewCellStyle.Font;
                cmbBoxCtrl.BackColor = dataGridViewCellStyle.BackColor;
                // Selected before the list is filled so the current value shows even when the row
                // has no logger.
                cmbBoxCtrl.SelectedItem = Value;

                // These entries follow the channel items and create a new condition or condition
                // combination when clicked.
                List<ClickListItem> additionalMenuItems = new List<ClickListItem>();

                additionalMenuItems.Add(new ClickListItem(Resources.strAddCondition, AddCondition, Resources.add_condition_channel));
                additionalMenuItems.Add(new ClickListItem(Resources.strAddConditionCombination, AddConditionCombination, Resources.add_condition_channel));

                // The channel list depends on the row's logger and combination, so only AND rows
                // with a logger get real items.
                if (DataGridView.Rows[rowIndex] is ConditionAndDataGridViewRow row && row.Logger != null)
                {
                    List<object> items =
                        new List<object>(row.Logger.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, row.Combination).ToArray());
                    cmbBoxCtrl.fillItemList(items, additionalMenuItems.ToArray());
                    // Set again because refilling the list can reset the selection.
                    cmbBoxCtrl.SelectedItem = Value;
                }

                // Handlers are added on every edit start; DetachEditingControl removes them, so
                // one shared editing control never fires into several cells.
                cmbBoxCtrl.EditButton_Clicked += CmbBoxCtrlEditButtonClicked;
                cmbBoxCtrl.ValueChanged += CmbBoxCtrlValueChanged;
            }
        }

        /// <summary>
        /// Called when the cell is detached from the editing control.
        /// </summary>
        public override void DetachEditingControl()
        {
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                cmbBoxCtrl.EditButton_Clicked -= CmbBoxCtrlEditButtonClicked;
                cmbBoxCtrl.ValueChanged -= CmbBoxCtrlValueChanged;
            }

            base.DetachEditingControl();
        }

        /// <summary>
        /// Provides a detailed description of the cell for use with the Windows Forms designers.
        /// </summary>
        /// <returns>A copy of the current <see cref="DataGridViewChannelCell" />.</returns>
        public override object Clone()
        {
            // Copies ValueType onto the clone. If the base clone is not of this type, a second
            // base clone is returned unchanged.
            if (base.Clone() is DataGridViewChannelCell cell)
            {
                cell.ValueType = ValueType;
                return cell;
            }

            return base.Clone();
        }

        /// <summary>
        /// Paints the current cell.
        /// </summary>
        /// <param name="graphics">The Graphics used to paint the DataGridViewCell.</param>
        /// <param name="clipBounds">A Rectangle that represents the area of the DataGridView that needs to be repainted.</param>
        /// <param name="cellBounds">A Rectangle that contains the bounds of the DataGridViewCell that is being painted.</param>
        /// <param name="rowIndex">The row index of the cell that is being painted.</param>
        /// <param name="cellState">A bitwise combination of DataGridViewElementStates values that specifies the state of the cell.</param>
        /// <param name="value">The data of the DataGridViewCell that is being painted.</param>
        /// <param name="formattedValue">The formatted data of the DataGridViewCell that is being painted.</param>
        /// <param name="errorText">An error message that is associated with the cell.</param>
        /// <param name="cellStyle">A DataGridViewCellStyle that contains formatting and style information about the cell.</param>
        /// <param name="advancedBorderStyle">A DataGridViewAdvancedBorderStyle that contains border styles for the cell that is being painted.</param>
        /// <param name="paintParts">A bitwise combination of the DataGridViewPaintParts values that specifies which parts of the cell need to be painted.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="graphics">graphics</paramref> is null.</exception>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base draws background, border and text first; the BoxElement image is drawn on
            // top.
            base.Paint(graphics,
                clipBounds,
                cellBounds,
                rowIndex,
                cellState,
                value,
                formattedValue,
                errorText,
                cellStyle,
                advancedBorderStyle,
                paintParts);
            //We do not want to paint our Value-String in a ConditionOrRow.
            if (DataGridView.Rows[rowIndex] is ConditionOrDataGridViewRow)
            {
                // OR rows keep only the base painting, without the element image.
                return;
            }
            if (value is BoxElement boxElement)
            {
                // Chooses the selection or normal back colour so the overlay matches the row
                // highlight.
                bool isSelected = DataGridViewElementStates.Selected == (cellState & DataGridViewElementStates.Selected);
                //Create Rectangle and shift X value to make some space from the left border.
                //We also want to shrink the width just by the extra space. We don't want
                //to affect the painted bound's width.
                Rectangle translatedBounds = new Rectangle(cellBounds.X + 5, cellBounds.Y,
                    cellBounds.Width - 5, cellBounds.Height);
                using (Brush selectionBrush = new SolidBrush(isSelected?cellStyle.SelectionBackColor:cellStyle.BackColor))
                {
                    DrawItemEventArgs e = new DrawItemEventArgs(graphics,
                        cellStyle.Font,
                        translatedBounds,
                        0,
                        DrawItemState.Default);
                    ComboBoxImage.drawSingleItem(boxElement,
                        false,
                        cellStyle.Font,
                        e.Bounds,
                        e.Graphics,
                        SystemBrushes.WindowText,
                        selectionBrush);
                }
            }
        }

        /// <summary>
        /// Event Handler. Fires when the ComboBoxEdit-Control requests the adding of a new channel source.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AddCondition(object sender, EventArgs e)
        {
            if(OwningRow is ConditionAndDataGridViewRow row)
            {
                if (row.Logger is IPlatform platform)
                {
                    // Opens the dialog for a new evaluation source on the grid's form; null means
                    // nothing was created and the list is left as it is.
                    ConditionSourceBase channel = platform.addPinlessSource<ConditionSourceEvaluation> (DataGridView.FindForm());
                    //Fill the List with all available source channels.
                    if (channel != null && row.Logger != null
                        && DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
                    {
                        // The list is reloaded so the new source is present before it is selected.
                        List<object> newItems =
                            new List<object>(
                                row.Logger.getAvailableInputBooleanChannels(
                                    AvailableChannelsMode.AllButMasterDeviceChannels,
                                    false, true, row.Combination).ToArray());
                        cmbBoxCtrl.fillItemList(newItems);
                        cmbBoxCtrl.SelectedItem = channel;
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as AddCondition, but creates a combination source.
        /// </summary>
        private void AddConditionCombination(object sender, EventArgs e)
        {
            if (OwningRow is ConditionAndDataGridViewRow row)
            {
                if (row.Logger is IPlatform platform)
                {
                    ConditionSourceBase channel = platform.addPinlessSource<ConditionSourceCombination> (DataGridView.FindForm());
                    //Fill the List with all available source channels.
                    if (channel != null && row.Logger != null
                        && DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
                    {
                        List<object> newItems =
                            new List<object>(
                                row.Logger.getAvailableInputBooleanChannels(
                                    AvailableChannelsMode.AllButMasterDeviceChannels,
                                    false, true, row.Combination).ToArray());
                        cmbBoxCtrl.fillItemList(newItems);
                        cmbBoxCtrl.SelectedItem = channel;
                    }
                }
            }
        }

        /// <summary>
        /// Event Handler. Fires when a cell's ComboBoxEdit-Control edit button gets clicked.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CmbBoxCtrlEditButtonClicked(object sender, EventArgs e)
        {
            // Only BoxElement items can be edited; after a successful edit the control and form
            // are redrawn to show the changed element.
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl && cmbBoxCtrl.SelectedItem is BoxElement element)
            {
                if (element.RequestEditing(sender))
                {
                    cmbBoxCtrl.Refresh();
                    DataGridView.FindForm()?.Refresh();
                }
            }
        }

        /// <summary>
        /// Event Handler. Fires when a cell's ComboBoxEdit-Control value gets changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CmbBoxCtrlValueChanged(object sender, EventArgs e)
        {
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                // Writes the choice to the cell straight away, not only when editing ends.
                Value = cmbBoxCtrl.SelectedItem;
            }
        }

        #endregion
    }
}
