/*
 * Lets a grid row pick which candidate BoxElement it links to, or choose no link at all. When
 * editing starts, the candidates are read from the row's Tag, wrapped in view models that cache a
 * slash-separated path title and an icon, and loaded into a ComboBoxEdit together with a "Do not
 * link" entry. While the editor is attached, its ValueChanged handler copies the selection into
 * the cell Value, and detaching unhooks that handler. Painting draws the chosen view model's icon
 * and title on top of what the base text cell painted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using static RaceCon.Model.ImportManager;

namespace RaceCon.GuiLayer
{
    public sealed class DataGridViewImportPathCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// The grid creates this control for editing, and InitializeEditingControl only fills it
        /// when the editor really is a ComboBoxEdit.
        /// </summary>
        public override Type EditType => typeof(ComboBoxEdit);
        /// <summary>
        /// A new row starts unlinked: Paint draws no icon for null, and the editor opens with
        /// nothing selected.
        /// </summary>
        public override object DefaultNewRowValue => null;

        /// <summary>
        /// Wraps one candidate element for display, computing its title and icon once at
        /// construction, while the remaining IImageListObject members forward to the wrapped
        /// element.
        /// </summary>
        public class BoxElementImportPathCellViewModel : IImageListObject
        {
            private readonly string DisplayTitle;
            private readonly Image SourceSmallImage;
            private readonly Image SmallImage;

            public BoxElement Element { get; }

            public BoxElementImportPathCellViewModel(BoxElement element)
            {
                Element = element;

                var currentBox = Element.getBox();
                // Whether the element's box is the static BoxElement.mBox decides the title
                // prefix: the import-file text or the current-project text.
                var isNotCurrentProjectBox = currentBox != BoxElement.mBox;
                // The element comes first, followed by its ancestors; ToList fixes the sequence so
                // it can be walked twice, once for the title and once for the icon.
                IEnumerable<BoxElement> ancestors = Element
                                .GetAncestors()
                                .Prepend(Element)
                                .ToList();

                // Reverse walks the list in the opposite order, and SkipWhile drops only leading
                // Vehicle or Box entries; for a reversed list Box, Vehicle, A, B the title becomes
                // "prefix/A/B".
                DisplayTitle = string.Join("/", ancestors
                                               .Reverse()
                                               .SkipWhile(x => x is Model.Vehicles.Vehicle || x is Box)
                                               .Select(x => x.DisplayName)
                                               .Prepend(isNotCurrentProjectBox ? App.Properties.Resources.strImportFile
                                                                               : App.Properties.Resources.strCurrentProject));

                // The icon comes from the first entry in element-first order whose small image is
                // not tagged as empty, falling back to the element itself.
                IImageListObject firstWithImage = ancestors
                                                  .Cast<IImageListObject>()
                                                  .FirstOrDefault(x => x.SmallImage?.Tag != RCImageList.EmptyImageTag) ?? Element;
                SourceSmallImage = firstWithImage.SourceSmallImage;
                SmallImage = firstWithImage.SmallImage;
            }


            public override string ToString()
            {
                return DisplayTitle;
            }

            Image IImageListObject.SourceSmallImage => SourceSmallImage;
            Image IImageListObject.SmallImage => SmallImage;
            bool IImageListObject.IsProtected => ((IImageListObject)Element).IsProtected;
            bool IImageListObject.IsVisible => ((IImageListObject)Element).IsVisible;
            string IImageListObject.getListToolTipText() => Element.getListToolTipText();
            string IImageListObject.getSourceName() => ((IImageListObject)Element).getSourceName();
        }

        /// <summary>
        /// Besides the base clone, ValueType is copied onto the new cell.
        /// </summary>
        public override object Clone()
        {
            if (base.Clone() is DataGridViewImportPathCell ib)
            {
                ib.ValueType = ValueType;
                return ib;
            }
            return base.Clone();
        }

        public override void InitializeEditingControl(
            int rowIndex
            , object initialFormattedValue
            , DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                cmbBoxCtrl.Font = dataGridViewCellStyle.Font;
                cmbBoxCtrl.BackColor = dataGridViewCellStyle.BackColor;

                // A missing or different row Tag gives no candidates, so the list then offers only
                // "Do not link".
                var linkResolutionData = DataGridView.Rows[rowIndex].Tag as LinkResolutionData;
                List<object> items = (linkResolutionData?.Candidates ?? Enumerable.Empty<BoxElement>())
                                                        .Select(item => new BoxElementImportPathCellViewModel(item))
                                                        .Cast<object>()
                                                        .ToList();


                // Picking "Do not link" runs ClearCurrentItem instead of selecting a candidate.
                cmbBoxCtrl.fillItemList(items, new ClickListItem("Do not link", ClearCurrentItem, App.Properties.Resources.empty_16, null));

                object val = Value;

                // The view models are rebuilt on every edit, so the stored Value is matched by its
                // Element reference, not by view-model identity; with no match, nothing is
                // selected.
                if (val is BoxElementImportPathCellViewModel viewModel)
                {
                    var current = items.FirstOrDefault(o => o is BoxElementImportPathCellViewModel x && x.Element == viewModel.Element);
                    cmbBoxCtrl.SelectedItem = current;
                }
                else
                {
                    cmbBoxCtrl.SelectedItem = null;
                }

                // Subscribing only after the initial selection keeps that setup step from reaching
                // the handler and writing back into Value.
                cmbBoxCtrl.ValueChanged += CmbBoxCtrlValueChanged;
            }
        }

        /// <summary>
        /// Clears the link, ends editing through this cell, and has the grid rebuild its editing
        /// state from the new null Value.
        /// </summary>
        private void ClearCurrentItem(object sender, EventArgs e)
        {
            Value = null;
            DetachEditingControl();
            DataGridView.RefreshEdit();
        }

        /// <summary>
        /// Unhooking keeps the editing control, which the grid can reuse for other cells, from
        /// writing into this cell afterwards.
        /// </summary>
        public override void DetachEditingControl()
        {
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                cmbBoxCtrl.ValueChanged -= CmbBoxCtrlValueChanged;
            }
            base.DetachEditingControl();
        }

        private void CmbBoxCtrlValueChanged(object sender, EventArgs e)
        {
            if (DataGridView.EditingControl is ComboBoxEdit cmbBoxCtrl)
            {
                Value = cmbBoxCtrl.SelectedItem;
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // Null or non-image values keep only the base rendering.
            if (!(value is IImageListObject image))
            {
                return;
            }

            // The brushes follow the selection state so the drawn item matches the row highlight.
            var selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
            using (SolidBrush cellBackground = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
            using (SolidBrush foreground = new SolidBrush(selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor))
            {
                // Shrinks the drawing area a little; a cell at X=10 that is 100 wide and 22 high
                // gives X=13, width 96, height 21.
                Rectangle modifiedPaintArea = new Rectangle(cellBounds.X + 3, cellBounds.Y, cellBounds.Width - 4, cellBounds.Height - 1);

                ComboBoxImage.drawSingleItem(image, false, cellStyle.Font, modifiedPaintArea, graphics, foreground, cellBackground);
            }
        }
    }
}
