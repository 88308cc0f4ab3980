/*
 * Lists discovered sensor boxes as rows in a DataGridView and turns those rows back into sensor
 * boxes carrying a PID chosen per row. InitControl must run first, because it creates the five
 * columns whose positions add writes by index and GetDevices reads. Each row's Tag holds the box
 * it came from and a colour for unmark, and findRow matches rows through that box's device ID.
 * Output.GetDevices reads the location picked in each row and asks the stored box for the matching
 * PID.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.DeviceLayer;

namespace RaceCon.GuiLayer
{
    internal sealed class PlatformSensorBoxListContoller
    {
        public PlatformSensorBoxListContoller(DataGridView ctrlList)
        {
            CtrlList = ctrlList;

            In = new Input(this);
            Out = new Output(this);
        }

        public DataGridView CtrlList { get; private set; }

        internal Input In { get; private set; }
        internal Output Out { get; private set; }

        public void InitControl()
        {
            // Column order is fixed by index: add writes cells 0 to 4 in this order, and
            // GetDevices reads the location name from cell 4.
            var ctrlCol0 = new DataGridViewTextBoxColumn();
            ctrlCol0.HeaderText = "Type";
            ctrlCol0.ReadOnly = true;
            ctrlCol0.Width = 60;
            ctrlCol0.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

            var ctrlCol1 = new DataGridViewTextBoxColumn();
            ctrlCol1.HeaderText = "FNumber";
            ctrlCol1.ReadOnly = true;

            var ctrlCol2 = new DataGridViewTextBoxColumn();
            ctrlCol2.HeaderText = "SNumber";
            ctrlCol2.ReadOnly = true;

            var ctrlCol3 = new DataGridViewTextBoxColumn();
            ctrlCol3.HeaderText = "EPK";
            ctrlCol3.ReadOnly = true;

            // This is the only column left editable; its item list is filled per row in add.
            var ctrlCol4 = new DataGridViewComboBoxColumn();
            ctrlCol4.HeaderText = "Location";
            ctrlCol4.Resizable = DataGridViewTriState.True;
            ctrlCol4.SortMode = DataGridViewColumnSortMode.Automatic;

            CtrlList.AllowUserToAddRows = false;
            CtrlList.AllowUserToDeleteRows = false;
            CtrlList.AllowUserToResizeRows = false;
            CtrlList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CtrlList.BackgroundColor = Color.WhiteSmoke;
            CtrlList.BorderStyle = BorderStyle.None;
            CtrlList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            CtrlList.GridColor = Color.White;
            CtrlList.Location = new Point(0, 0);
            CtrlList.MultiSelect = false;
            CtrlList.RowHeadersVisible = false;
            CtrlList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            CtrlList.Columns.AddRange(new DataGridViewColumn[] { ctrlCol0, ctrlCol1, ctrlCol2, ctrlCol3, ctrlCol4 });
            CtrlList.EditMode = DataGridViewEditMode.EditOnEnter;
        }

        internal sealed class Input
        {
            private readonly PlatformSensorBoxListContoller mController;
            public Input(PlatformSensorBoxListContoller controller)
            {
                mController = controller;
            }

            public void selection(bool enabled)
            {
                // Passing false subscribes a handler that clears any selection as soon as one
                // appears, and passing true unsubscribes it so that rows can stay selected.
                if (!enabled) mController.CtrlList.SelectionChanged += CtrlList_SelectionChanged;
                else mController.CtrlList.SelectionChanged -= CtrlList_SelectionChanged;
            }

            public void mark(PhysicalPlatformSensorBox m60, Color color)
            {
                var row = findRow(m60);
                if (row != null)
                {
                    var data = row.Tag as TagData;
                    // Saves the row colour showing now for unmark; each mark replaces what was
                    // saved.
                    data.RowColor = row.DefaultCellStyle.BackColor;
                    row.DefaultCellStyle.BackColor = color;
                }
            }

            public void unmark(PhysicalPlatformSensorBox m60)
            {
                var row = findRow(m60);
                if (row != null)
                {
                    var data = row.Tag as TagData;
                    row.DefaultCellStyle.BackColor = data.RowColor;
                }
            }

            public void add(PhysicalPlatformSensorBox sensorBox)
            {
                // Raising RowCount appends one empty row at the end, which is then filled cell by
                // cell by index.
                mController.CtrlList.RowCount++;

                var row = mController.CtrlList.Rows[mController.CtrlList.RowCount - 1];
                var ctrlIdx = 0;

                row.Cells[ctrlIdx++].Value = sensorBox.DiscoverType;
                row.Cells[ctrlIdx++].Value = sensorBox.FNumberStr;
                row.Cells[ctrlIdx++].Value = sensorBox.SNumberStr;
                row.Cells[ctrlIdx++].Value = sensorBox.Epk;

                // The cast needs cell 4 to be the combo box column that InitControl created.
                var cell = row.Cells[ctrlIdx++] as DataGridViewComboBoxCell;

                var items = sensorBox.GetAvailableLocations().Select(x => x.Name).ToArray();

                cell.Items.Clear();
                // Locations are offered only when the box has some and its EPK is non-empty;
                // otherwise the list stays empty and the cell gets no value.
                if (items.Length != 0 && !string.IsNullOrEmpty(sensorBox.Epk))
                {
                    cell.Items.AddRange(items);
                    // The value is the current location's name, or null when the box has no
                    // location.
                    cell.Value = sensorBox.Location?.Name;
                }

                // The row keeps the box itself, not just its ID, because GetDevices builds new
                // boxes from it.
                row.Tag = new TagData(sensorBox, row.DefaultCellStyle.BackColor);
                row.Selected = false;
            }

            public void remove(PhysicalPlatformSensorBox sensorBox)
            {
                var row = findRow(sensorBox);
                if (row != null) mController.CtrlList.Rows.Remove(row);
            }

            public void clearM60()
            {
                mController.CtrlList.Rows.Clear();
            }

            public void unlock(PhysicalPlatformSensorBox sensorBox)
            {
                var row = findRow(sensorBox);
                // This is the only place a row is made writable again.
                if (row != null) row.ReadOnly = false;
            }

            private DataGridViewRow findRow(PhysicalPlatformSensorBox sensorBox)
            {
                // Returns the first row whose stored box has the same device ID, or null if none
                // matches.
                foreach (DataGridViewRow row in mController.CtrlList.Rows)
                {
                    var tag = row.Tag as TagData;
                    if (tag != null && tag.SensorBox.getDeviceID() == sensorBox.getDeviceID())
                    {
                        return row;
                    }
                }

                return null;
            }

            private void CtrlList_SelectionChanged(object sender, System.EventArgs e)
            {
                // The zero-count check ends the handler once the selection is empty, so a
                // SelectionChanged raised by ClearSelection itself stops here.
                if (mController.CtrlList.SelectedRows.Count == 0) return;

                mController.CtrlList.ClearSelection();
            }
        }

        internal sealed class Output
        {
            private readonly PlatformSensorBoxListContoller mController;
            public Output(PlatformSensorBoxListContoller controller)
            {
                mController = controller;
            }

            public PlatformSensorBoxList GetDevices(bool selected = false)
            {
                var list = new PlatformSensorBoxList();
                // Both collections are cast to ICollection so the conditional expression has one
                // type. Passing false reads every row, and passing true reads only the selected
                // rows.
                var rows = !selected ? (System.Collections.ICollection)mController.CtrlList.Rows : mController.CtrlList.SelectedRows;

                foreach (DataGridViewRow row in rows)
                {
                    var tag = row.Tag as TagData;
                    if (tag != null)
                    {
                        // Cell 4 holds the chosen location name, or null when none was set; GetPID
                        // turns it into the PID given to the new box.
                        var locName = row.Cells[4].Value as string;
                        var pid = tag.SensorBox.GetPID(locName);

                        // Each call creates new box objects from the stored box and that PID.
                        list.Add(new PhysicalPlatformSensorBox(tag.SensorBox, pid));
                    }
                }

                return list;
            }
        }

        private sealed class TagData
        {
            internal readonly PhysicalPlatformSensorBox SensorBox;
            internal Color RowColor;
            internal TagData(PhysicalPlatformSensorBox sensorBox, Color color) { SensorBox = sensorBox; RowColor = color; }
        }
    }
}
