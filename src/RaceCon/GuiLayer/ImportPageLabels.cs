/*
 * Shows a grid where the user resolves ambiguous label links found during an import. InitTable
 * fills one row per link whose candidates include more than one visible element, and stores the
 * LinkResolutionData in the row Tag. The left column shows the element being linked and the right
 * column shows the chosen candidate. Picking in the right cell's combo box sets the cell value,
 * which raises CellValueChanged; that handler writes or removes the entry in
 * ImportData.LinkResolutions and asks the wizard to refresh.
 */
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer {
    sealed class ImportPageLabels : UserControl {
        /// <summary>
        /// Supplies ImportData, which holds both the link resolution rows and the LinkResolutions
        /// dictionary that edits write into.
        /// </summary>
        private readonly ImportManager mManager;
        /// <summary>
        /// Told to refresh its UI after each changed resolution.
        /// </summary>
        private readonly ImportConfigWizard mWizard;
        private IContainer components;
        private MSRDataGridView dgvLabels;

        public ImportPageLabels(ImportManager manager, ImportConfigWizard wizard) {
            InitializeComponent();

            mManager = manager;
            mWizard = wizard;
        }

        // This methods rebuilds the whole list and is quite costly. If we ever run into any
        // perforance problems, we might change it to create partial updates by reacting to
        // vehicle structure changes, instead of rebuilding,
        internal void InitTable() {
            // Selection and scroll position are captured by index before the rows are cleared,
            // because the rebuilt rows are new objects and only indices carry over.
            int selIdx = dgvLabels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            int firstRow = dgvLabels.FirstDisplayedScrollingRowIndex;
            dgvLabels.SuspendDrawing();
            dgvLabels.Rows.Clear();

            // Only links with at least two visible candidates are listed, since with zero or one
            // there is no choice to make. Example: candidates A (visible), B (hidden) and C
            // (visible) count as 2, so the link gets a row.
            var linkTargets = mManager.ImportData.CompileLinkResolutionData().Where(c =>
                c.Candidates.Count(e => e.isObjectVisible()) > 1);

            foreach (var res in linkTargets) {
                // An existing decision fills the second column; without one, that cell stays
                // empty.
                BoxElement decision = mManager.ImportData.TryGetDecision(res.TargetElement, res.LinkTarget, res.Candidates);
                int row;
                if (decision != null)
                    row = dgvLabels.Rows.Add(new CellModel(res.TargetElement), new CellModel(decision));
                else
                    row = dgvLabels.Rows.Add(new CellModel(res.TargetElement));
                // PathCell and CellValueChanged read the Tag back, so every row must carry its
                // LinkResolutionData.
                dgvLabels.Rows[row].Tag = res;
            }

            // The old selection is restored only if the rebuilt list still has that many rows.
            if (selIdx >= 0 && selIdx < dgvLabels.RowCount) {
                var selRow = dgvLabels.Rows[selIdx];
                selRow.Selected = true;
                dgvLabels.CurrentCell = selRow.Cells[0];
                // The saved first row can be out of range even when the selection is not. For
                // example, 5 rows with selection 2 and first row 3 may be rebuilt into 3 rows. The
                // exception from this assignment is ignored, so the restored selection stays.
                try {
                    dgvLabels.FirstDisplayedScrollingRowIndex = firstRow;
                }
                catch {
                }
            }

            dgvLabels.ResumeDrawing(true);
            dgvLabels.Focus();
        }

        private void dgvLabels_CellEnter(object sender, DataGridViewCellEventArgs e) {
            // Column 1 is colTarget, the only editable column, so entering it opens the combo box
            // at once. A negative row index means the header.
            if (e.RowIndex >= 0 && e.ColumnIndex == 1)
                dgvLabels.BeginEdit(true);
        }

        private void dgvLabels_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            var row = dgvLabels.Rows[e.RowIndex];
            var linkData = (ImportManager.LinkResolutionData)row.Tag;
            // Tuple equality compares components, so this key matches the one stored for the same
            // element and link target.
            var source = Tuple.Create(linkData.TargetElement, linkData.LinkTarget);
            mManager.ImportData.LinkResolutions.TryGetValue(source, out BoxElement decision);
            var target = ((CellModel)row.Cells[1].Value)?.Element;

            // The comparison is against the stored decision, so re-selecting the same candidate
            // changes nothing and skips the wizard refresh.
            bool needsUpdate = decision != target;
            if (!needsUpdate)                                       // In case of just tabbing into the combobox and out again.
                return;

            // Removing first means a null target ("Do not link") leaves no entry at all, rather
            // than one with a null value.
            mManager.ImportData.LinkResolutions.Remove(source);
            if (target != null)
                mManager.ImportData.LinkResolutions[source] = target;
            mWizard.UpdateWizardUi();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            Label lblSolve;
            PathColumn colTarget, colSource;
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            dgvLabels = new MSRDataGridView();
            lblSolve = new Label();
            colTarget = new PathColumn();
            colSource = new PathColumn();
            ((ISupportInitialize)dgvLabels).BeginInit();
            SuspendLayout();
            // 
            // lblSolve
            // 
            lblSolve.AutoSize = true;
            lblSolve.Dock = DockStyle.Top;
            lblSolve.FlatStyle = FlatStyle.System;
            lblSolve.Location = new Point(0, 0);
            lblSolve.Name = "lblSolve";
            lblSolve.Size = new Size(115, 13);
            lblSolve.TabIndex = 0;
            lblSolve.Text = "Solve label ambiguity...";
            // 
            // colTarget
            // 
            colTarget.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colTarget.FillWeight = 50f;
            colTarget.HeaderText = "Target Label";
            colTarget.Name = "colTarget";
            colTarget.Resizable = DataGridViewTriState.True;
            // 
            // colSource
            // 
            colSource.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colSource.FillWeight = 50f;
            colSource.HeaderText = "Ambigous Label";
            colSource.Name = "colSource";
            colSource.ReadOnly = true;
            colSource.Resizable = DataGridViewTriState.True;
            // 
            // dgvLabels
            // 
            dgvLabels.AllowUserToAddRows = false;
            dgvLabels.AllowUserToDeleteRows = false;
            dgvLabels.AllowUserToResizeRows = false;
            dgvLabels.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvLabels.BackgroundColor = SystemColors.Window;
            dgvLabels.BorderStyle = BorderStyle.None;
            dgvLabels.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.SelectionBackColor = SystemColors.Control;
            headerStyle.WrapMode = DataGridViewTriState.False;
            dgvLabels.ColumnHeadersDefaultCellStyle = headerStyle;
            dgvLabels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvLabels.Columns.AddRange(new DataGridViewColumn[] { colSource, colTarget });
            dgvLabels.Dock = DockStyle.Fill;
            dgvLabels.EditMode = DataGridViewEditMode.EditOnEnter;
            dgvLabels.EnableHeadersVisualStyles = false;
            dgvLabels.Location = new Point(0, 13);
            dgvLabels.MultiSelect = false;
            dgvLabels.Name = "dgvLabels";
            dgvLabels.RowHeadersVisible = false;
            dgvLabels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvLabels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvLabels.ShowCellErrors = false;
            dgvLabels.ShowCellToolTips = false;
            dgvLabels.ShowEditingIcon = false;
            dgvLabels.ShowRowErrors = false;
            dgvLabels.Size = new Size(341, 178);
            dgvLabels.TabIndex = 1;
            dgvLabels.CellEnter += dgvLabels_CellEnter;
            dgvLabels.CellValueChanged += dgvLabels_CellValueChanged;
            // 
            // ImportPageLabels
            // 
            Controls.Add(dgvLabels);
            Controls.Add(lblSolve);
            Name = "ImportPageLabels";
            Size = new Size(341, 191);
            ((ISupportInitialize)dgvLabels).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Grid cell value wrapping one BoxElement. ToString supplies the context path as the cell
        /// text, and the image members feed ComboBoxImage painting.
        /// </summary>
        private sealed class CellModel : IImageListObject {
            public readonly BoxElement Element;

            public CellModel(BoxElement element) {
                Element = element;
            }

            public override string ToString() {
                return Element.GetContextPath();
            }

            Image IImageListObject.SourceSmallImage {
                get {
                    var dev = Element;
                    // Walks up the Parent chain to the nearest Device or Vehicle and uses its
                    // source image; the result is null if none is found.
                    while (dev != null && !(dev is Device) && !(dev is Vehicle))
                        dev = dev.Parent;
                    return ((IImageListObject)dev)?.SourceSmallImage;
                }
            }

            Image IImageListObject.SmallImage {
                get {
                    var dev = Element;
                    // Walks up until it finds an element with a non-default visibility type, so an
                    // element without its own type borrows the icon of the nearest ancestor that
                    // has one.
                    while (dev != null && dev.getVisibilityType() == default(VisibilityType))
                        dev = dev.Parent;
                    return ((IImageListObject)dev)?.SmallImage;
                }
            }

            bool IImageListObject.IsProtected {
                get { return ((IImageListObject)Element).IsProtected; }
            }

            bool IImageListObject.IsVisible {
                get { return ((IImageListObject)Element).IsVisible; }
            }

            string IImageListObject.getListToolTipText() {
                return ((IImageListObject)Element).getListToolTipText();
            }

            string IImageListObject.getSourceName() {
                return ((IImageListObject)Element).getSourceName();
            }
        }

        private sealed class PathColumn : DataGridViewColumn {
            /// <summary>
            /// Both columns use PathCell as their template; only colTarget can be edited, because
            /// colSource is ReadOnly.
            /// </summary>
            public PathColumn() : base(new PathCell()) { }
        }

        private sealed class PathCell : DataGridViewTextBoxCell {
            public override Type EditType {
                get { return typeof(ComboBoxEdit); }
            }
            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

                // The grid creates the editing control from EditType, so this cast holds here.
                ComboBoxEdit cmbBoxCtrl = (ComboBoxEdit)DataGridView.EditingControl;
                cmbBoxCtrl.Font = dataGridViewCellStyle.Font;
                cmbBoxCtrl.BackColor = dataGridViewCellStyle.BackColor;

                var linkData = DataGridView.Rows[rowIndex].Tag as ImportManager.LinkResolutionData;
                // Uses the same visibility filter as InitTable, so the combo box lists exactly the
                // candidates counted there.
                var itemlist = linkData.Candidates.Where(c => c.isObjectVisible())
                    .Select(item => new CellModel(item)).Cast<object>().ToList();

                cmbBoxCtrl.fillItemList(itemlist, new ClickListItem("Do not link", DoNotLink));
                Object value = Value;
                var valueCell = value as CellModel;
                if (valueCell != null) {
                    // CellModel instances are created anew on each fill, so the match is made on
                    // the wrapped Element rather than on the CellModel itself.
                    Object val = itemlist.FirstOrDefault(o => { var c = o as CellModel; return c != null && c.Element == valueCell.Element; });
                    cmbBoxCtrl.SelectedItem = val;
                }
                else
                    cmbBoxCtrl.SelectedItem = null;
                // The grid reuses one editing control across cells, so DetachEditingControl
                // removes this handler; otherwise a later cell's selection would also write into
                // this cell.
                cmbBoxCtrl.ValueChanged += cmbBoxCtrl_ValueChanged;
            }

            public override void DetachEditingControl() {
                var cmbBoxCtrl = DataGridView.EditingControl as ComboBoxEdit;
                if (cmbBoxCtrl != null)
                    cmbBoxCtrl.ValueChanged -= cmbBoxCtrl_ValueChanged;
                base.DetachEditingControl();
            }



            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

                var model = value as IImageListObject;
                if (model == null)
                    return;

                // The selected state decides which colors the overlay uses, matching the base
                // painting underneath.
                bool selected = (cellState & DataGridViewElementStates.Selected) > 0;
                using (var bgBrush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor)) {
                    using (var fgBrush = new SolidBrush(selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor)) {
                        // Inset by 3 pixels on the left and 1 on the bottom so the grid lines
                        // drawn by the base stay visible.
                        var rect = new Rectangle(cellBounds.X + 3, cellBounds.Y, cellBounds.Width - 4, cellBounds.Height - 1);
                        ComboBoxImage.drawSingleItem(model, false, cellStyle.Font, rect, graphics, fgBrush, bgBrush);
                    }
                }
            }

            private void DoNotLink(object sender, EventArgs e) {
                // Clearing the value raises CellValueChanged with a null target, which removes the
                // stored resolution.
                Value = null;
            }

            private void cmbBoxCtrl_ValueChanged(object sender, EventArgs e) {
                var cmbBoxCtrl = DataGridView.EditingControl as ComboBoxEdit;
                if (cmbBoxCtrl != null)
                    Value = cmbBoxCtrl.SelectedItem;
            }
        }
    }
}
