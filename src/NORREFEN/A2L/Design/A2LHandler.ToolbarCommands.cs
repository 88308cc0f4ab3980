/*
 * Toolbar and grid-header handlers for the A2L data view: opening, creating and configuring data
 * sets, and drawing buttons on group headers. The open and new commands turn user choices into
 * calls to the LoadDataSet overloads, and each catches A2LHandlerException so a failed load ends
 * the click without further action. The options command copies mSettings into OptionDialog, writes
 * the accepted values back, then recomputes row appearance, refreshes or closes the detail view,
 * and re-applies whichever filter button is checked. The IUIElementCreationFilter members add
 * Save, Export, Close and colour-picker buttons to every group header except the one keyed
 * "overview".
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

using NORREFEN.Ixdalin;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolTip;

using NORREFEN.A2L;
using System.ComponentModel;

namespace NORREFEN.A2L.Design
{
    public partial class A2LHandler : System.Windows.Forms.UserControl, Infragistics.Win.IUIElementCreationFilter, IStructureHandler
    {
        #region Event Handlers

        /// <summary>
        /// Only the extension of the first selected file picks the branch, and every selected name
        /// is passed on. For example, selecting a.x2l and b.par loads both as X2L. X2L files load
        /// on their own, DCM and PAR files may be paired with an A2L structure, and S19 and HEX
        /// files need an A2L file before anything loads.
        /// </summary>
        private void toolBtnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = " Open file...";
            dlg.Filter = "Data Files (*.par;*.s19;*.dcm;*.hex;.x2l)|*.par;*.s19;*.dcm;*.hex;.x2l|X2L Files (*.x2l)|*.x2l";
            dlg.Multiselect = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // FileName is checked only after the dialog returned OK; an empty name skips all
                // loading.
                if (!String.IsNullOrEmpty(dlg.FileName))
                {
                    var fileNames = dlg.FileNames;
                    string ext = Path.GetExtension(fileNames[0]).ToUpperInvariant();

                    if (ext == ".X2L")
                    {
                        XDataSet[] x2LSets = null;
                        try
                        {
                            // X2L files load without a separate A2L structure, so the out array is
                            // not used further here.
                            LoadDataSet(true, false, out x2LSets, fileNames);
                        }
                        catch (A2LHandlerException)
                        {
                            ;
                        }
                    }
                    else if (ext == ".DCM" || ext == ".PAR")
                    {
                        // The user picks Yes to choose an A2L file for editing, No to load the
                        // files without one, or Cancel to stop.
                        var result = CustomMessageBox.ShowAsync(WindowTypes.YesNoCancel,
                                                                HeaderImages.Question,
                                                                "You can select a corresponding A2L file to enable editing for the DCM or PAR file." +
                                                                Environment.NewLine +
                                                                "Would you like to load a A2L file?",
                                                                String.Empty,
                                                                false,
                                                                false
                                                                );

                        switch (result)
                        {
                            case DialogResult.Yes:
                                // The variable is reused for a second dialog that asks only for
                                // the A2L structure; on OK that file and the original file names
                                // go to the other LoadDataSet overload.
                                dlg = new OpenFileDialog();
                                dlg.Title = " Open a2l structure...";
                                dlg.Filter = "A2L Files (*.a2l)|*.a2l";
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    XDataSet a2lSet = null;

                                    try
                                    {
                                        LoadDataSet(dlg.FileName, true, false, out a2lSet, fileNames);
                                    }
                                    catch (A2LHandlerException)
                                    {
                                        ;
                                    }
                                }
                                break;
                            // In this branch the variable still holds the first dialog, so its
                            // FileNames are the data files the user chose. The second flag here is
                            // true while the other calls pass false, and the log line below calls
                            // the result read-only.
                            case DialogResult.No:
                                XDataSet[] x2LSets = null;
                                try
                                {
                                    LoadDataSet(true, true, out x2LSets, dlg.FileNames);
                                }
                                catch (A2LHandlerException)
                                {
                                    ;
                                }
                                // Only the first loaded set is named in the log. A null array,
                                // from a caught load failure or from a load that returns no sets,
                                // gives the generic message instead.
                                if (x2LSets != null)
                                {
                                    WriteLogLine(String.Format("{0} is read-only because of the not loaded A2L.", x2LSets[0].DisplayName), PrioLevel.Info);
                                }
                                else
                                {
                                    WriteLogLine("A2L file is not loaded.", PrioLevel.Info);
                                }
                                break;
                            case DialogResult.Cancel:
                                // Cancel disposes the dialog and returns early, so the Dispose
                                // call at the end of the method does not run a second time for
                                // this path.
                                dlg.Dispose();
                                return;
                        }
                    }
                    else if (ext == ".S19" || ext == ".HEX")
                    {
                        // S19 and HEX data is loaded only if an A2L file is also chosen;
                        // cancelling this second dialog loads nothing.
                        dlg = new OpenFileDialog();
                        dlg.Title = " Open a2l structure...";
                        dlg.Filter = "A2L Files (*.a2l)|*.a2l";
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            XDataSet a2lSet = null;

                            try
                            {
                                LoadDataSet(dlg.FileName, true, false, out a2lSet, fileNames);
                            }
                            catch (A2LHandlerException)
                            {
                                ;
                            }
                        }
                    }
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Raises the control's own event so outside code can do the open; nothing else happens
        /// here.
        /// </summary>
        private void toolBtnOpenFromExternalApplication_Click(object sender, EventArgs e)
        {
            OnOpenFromExternalApplication(EventArgs.Empty);
        }

        /// <summary>
        /// The dialog is filled from mSettings and written back only on OK. Change flags are
        /// computed before the write-back because they compare the old settings with the dialog.
        /// </summary>
        private void toolBtnOptions_Click(object sender, EventArgs e)
        {
            OptionDialog optDlg = new OptionDialog();
            optDlg.uColPickerAdded.Color = mSettings.ColorOfAdded;
            optDlg.uColPickerDifference.Color = mSettings.ColorOfDifferences;
            optDlg.uColPickerMissing.Color = mSettings.ColorOfMissing;
            optDlg.CopyOption = mSettings.CopyOption;
            optDlg.chkDetails.Checked = mSettings.ShowDetails;
            optDlg.chkLogging.Checked = mSettings.ShowMonitor;
            optDlg.chkPathAsCol.Checked = mSettings.ShowPathAsColumn;

            //Compare
            optDlg.chkFormat.Checked = mSettings.CompareFormat;
            optDlg.chkMatrixDimension.Checked = mSettings.CompareMatrixDim;
            optDlg.chkNumber.Checked = mSettings.CompareNumber;
            optDlg.chkType.Checked = mSettings.CompareType;
            optDlg.chkUnit.Checked = mSettings.CompareUnit;
            optDlg.chkInputQantity.Checked = mSettings.CompareInputQuantity;

            // short cut tool tip
            optDlg.chkBindToolTip.Checked = mSettings.BindTooltipToShortCut;

            // Any base other than the two formatted kinds shows as the plain value radio, matching
            // the CompareValue.Value default used when reading back.
            switch (mSettings.CompareValueBase)
            {
                case CompareValue.FormattedValue:
                    optDlg.radFormattedValue.Checked = true;
                    break;
                case CompareValue.CustomFormattedValue:
                    optDlg.radCustomFormattedValue.Checked = true;
                    break;
                default:
                    optDlg.radValue.Checked = true;
                    break;
            }
            optDlg.UpDownCustomFormattedValueDecimalPlaces.Value = mSettings.CustomFormattedValueDecimalPlaces;

            if (optDlg.ShowDialog() == DialogResult.OK)
            {
                CompareValue value = CompareValue.Value;
                if (optDlg.radFormattedValue.Checked)
                    value = CompareValue.FormattedValue;
                else if (optDlg.radCustomFormattedValue.Checked)
                    value = CompareValue.CustomFormattedValue;

                // Colour changes count here with the compare options because
                // CompareAndSetRowAppearance repaints rows from these colours as well as from the
                // compare result.
                bool compvalueChanged = 
                       (mSettings.ColorOfAdded != optDlg.uColPickerAdded.Color) ||
                        (mSettings.ColorOfDifferences != optDlg.uColPickerDifference.Color) ||
                        (mSettings.ColorOfMissing != optDlg.uColPickerMissing.Color) ||
                        (mSettings.CompareFormat != optDlg.chkFormat.Checked) ||
                        (mSettings.CompareMatrixDim != optDlg.chkMatrixDimension.Checked) ||
                        (mSettings.CompareNumber != optDlg.chkNumber.Checked) ||
                        (mSettings.CompareType != optDlg.chkType.Checked) ||
                        (mSettings.CompareUnit != optDlg.chkUnit.Checked) ||
                        (mSettings.CompareInputQuantity != optDlg.chkInputQantity.Checked) ||
                        (mSettings.CompareValueBase != value) ||
                        (mSettings.CustomFormattedValueDecimalPlaces != optDlg.UpDownCustomFormattedValueDecimalPlaces.Value);

                // CompareValueBase and the decimal places appear in both flags, so changing them
                // both recompares and refreshes the detail view.
                bool detailViewChanged = (mSettings.CopyOption != optDlg.CopyOption) ||
                                         (mSettings.CompareValueBase != value) ||
                                         (mSettings.CustomFormattedValueDecimalPlaces != optDlg.UpDownCustomFormattedValueDecimalPlaces.Value);

                // The handler is detached while colours and compare options are assigned, so those
                // assignments do not reach mSettings_PropertyChanged. It is attached again before
                // CopyOption and the view options, so those assignments can still reach it.
                mSettings.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(mSettings_PropertyChanged);
                mSettings.ColorOfAdded = optDlg.uColPickerAdded.Color;
                mSettings.ColorOfDifferences = optDlg.uColPickerDifference.Color;
                mSettings.ColorOfMissing = optDlg.uColPickerMissing.Color;
                mSettings.CompareFormat = optDlg.chkFormat.Checked;
                mSettings.CompareMatrixDim = optDlg.chkMatrixDimension.Checked;
                mSettings.CompareNumber = optDlg.chkNumber.Checked;
                mSettings.CompareType = optDlg.chkType.Checked;
                mSettings.CompareUnit = optDlg.chkUnit.Checked;
                mSettings.CompareInputQuantity = optDlg.chkInputQantity.Checked;
                mSettings.CompareValueBase = value;
                // The up-down control's value is cast to int for the stored setting; the
                // comparison above used the value before the cast.
                mSettings.CustomFormattedValueDecimalPlaces = (int)optDlg.UpDownCustomFormattedValueDecimalPlaces.Value;
                mSettings.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(mSettings_PropertyChanged);
                mSettings.CopyOption = optDlg.CopyOption;
                mSettings.ShowDetails = optDlg.chkDetails.Checked;
                mSettings.ShowMonitor = optDlg.chkLogging.Checked;
                mSettings.ShowPathAsColumn = optDlg.chkPathAsCol.Checked;
                mSettings.BindTooltipToShortCut = optDlg.chkBindToolTip.Checked;

                // Rows are recompared once after all settings are written, not once per changed
                // property.
                if (compvalueChanged)
                {
                    // recalculate compare value depending on settings "CompareValueBase"
                    CompareAndSetRowAppearance();
                }
                // Turning details off closes the view even when nothing else changed, and the
                // refresh branch runs only while details stay on.
                if (!mSettings.ShowDetails)
                {
                    CloseDetailView();
                }
                else if (detailViewChanged)
                {
                    // anyway necessary when changing "copy Option"
                    // update copy type
                    UpdateDetailView(null);
                }

                // The first checked filter button, in this order, has its click handler called
                // again with null sender and args so the filter is rebuilt under the new settings.
                // Those handlers must therefore accept null arguments.
                if (this.toolBtnAll.CheckState == CheckState.Checked)
                {
                    this.toolBtnAll_Click(null, null);
                }
                else if (this.toolBtnFilterAdded.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterAdded_Click(null, null);
                }
                else if (this.toolBtnFilterEqual.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterEqual_Click(null, null);
                }
                else if (this.toolBtnFilterIrrelevant.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterIrrelevant_Click(null, null);
                }
                else if (this.toolBtnFilterMissing.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterMissing_Click(null, null);
                }
                else if (this.toolBtnFilterRelevant.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterRelevant_Click(null, null);
                }
                else if (this.toolBtnFilterUndefined.CheckState == CheckState.Checked)
                {
                    this.toolBtnFilterUndefined_Click(null, null);
                }
            }
        }

        private void toolDeleteAllFilters_Click(object sender, EventArgs e)
        {
            // Without loaded data sets there is nothing in the grid to unfilter. Only band 0's
            // column filters are cleared.
            if (this.DataSets == null || DataSets.Count == 0) return;

            this.uGridA2LData.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
        }

        /// <summary>
        /// A default name "New" plus the lowest free number is found by scanning data set keys and
        /// restarting the scan after each hit. With keys New1 and New2 the loop tries New1, then
        /// New2, then settles on New3. The user may overwrite it in the dialog.
        /// </summary>
        private void toolBtnNew_Click(object sender, EventArgs e)
        {
            // get new name
            int i = 1;
            string name;
            bool sameName;
            do
            {
                sameName = false;
                name = "New" + i.ToString();
                // Uniqueness is checked against Key, not DisplayName.
                foreach (XDataSet xSet in DataSets)
                {
                    if (xSet.Key == name)
                    {
                        sameName = true;
                        i++;
                        break;
                    }
                }
            } while (sameName == true);

            // Get name and asap-description
            NewDialog newDlg = new NewDialog();
            newDlg.txtName.Text = name;

            if (newDlg.ShowDialog() == DialogResult.OK)
            {
                name = newDlg.txtName.Text;
                string description = newDlg.txtDescription.Text;

                // Create new Project
                Project prj = new Project();
                // The project holds one module named after the data set and keyed by the same
                // name.
                Module mod = new Module();
                mod.Name = name;
                prj.Modules.Add(name, mod);

                XDataSet xSet = new XDataSet(prj);
                xSet.DisplayName = name;
                xSet.Description = description;
                // Marked as coming from the file system and dirty, so the new set starts out
                // unsaved.
                xSet.FromFileSystem = true;
                xSet.Dirty = true;

                try
                {
                    LoadDataSet(new XDataSet[] { xSet });
                }
                catch (A2LHandlerException)
                {
                    ;
                }
            }
        }

        /// <summary>
        /// Opens the column selection dialog
        /// </summary>
        private void toolPickColumns_Click(object sender, EventArgs e)
        {
            // The dialog gets mSettings directly and its result is ignored; the using block
            // disposes it after it closes.
            using (HideColumns hideDlg = new HideColumns(mSettings))
            {
                hideDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Adds the header buttons to the group headers
        /// </summary>
        void IUIElementCreationFilter.AfterCreateChildElements(UIElement parent)
        {
            // Only header elements whose context is a group header get buttons; column headers and
            // the overview group are left unchanged.
            if (!(parent is HeaderUIElement))
                return;

            //the overview group header should not have any buttons
            GroupHeader groupHeader = parent.GetContext(typeof(GroupHeader)) as GroupHeader;
            if (groupHeader == null || groupHeader.Group.Key == "overview")
                return;

            // Each call builds new button elements with their click handlers attached, because the
            // grid recreates child elements whenever it lays out the header.
            List<HeaderButton> buttons = new List<HeaderButton>();
            HeaderButton hbSave = new HeaderButton(parent, HeaderButtonType.Save);
            hbSave.ElementClick += OnSaveClick;

            HeaderButton hbExport = new HeaderButton(parent, HeaderButtonType.ExportTo);
            hbExport.ElementClick += OnExportToClick;

            HeaderButton hbClose = new HeaderButton(parent, HeaderButtonType.Close);
            hbClose.ElementClick += OnCloseClick;

            HeaderButton hbColorPicker = new HeaderButton(parent, HeaderButtonType.PickColor);
            hbColorPicker.ElementClick += OnPickColorClick;

            // The list order sets the layout right to left, so Close sits at the right edge and
            // Save is leftmost.
            buttons.Add(hbClose);
            buttons.Add(hbColorPicker);
            buttons.Add(hbExport);
            buttons.Add(hbSave);

            // Each button is 21 by 21 and sits 10 pixels in from the right border, stepped left by
            // its width. With Right = 300, Close is at x = 269, the colour picker at 248, Export
            // at 227 and Save at 206. The y offset puts each button's bottom on the bottom of the
            // inner rectangle, e.g. top + 19 for a 40-pixel header.
            for (int i = 0; i < buttons.Count; i++)
            {
                Rectangle rcButton = parent.RectInsideBorders;
                rcButton.Width = 21;
                rcButton.Height = 21;
                rcButton.Location = new Point(parent.RectInsideBorders.Right - (rcButton.Width * (i + 1) + 10),
                                              rcButton.Location.Y + (parent.RectInsideBorders.Height - rcButton.Height));
                buttons[i].Rect = rcButton;
                parent.ChildElements.Add(buttons[i]);

                // A tooltip element with the same bounds as the button is added after it, so
                // hovering the button shows its CustomToolTip.
                ToolTipProviderUIElement ttu = new ToolTipProviderUIElement(buttons[i], buttons[i].CustomToolTip);
                ttu.Rect = buttons[i].Rect;
                parent.ChildElements.Add(ttu);

            }
        }

        /// <summary>
        /// This method is not supported we return false by default
        /// </summary>
        bool IUIElementCreationFilter.BeforeCreateChildElements(UIElement parent)
        {
            // Returning false lets the grid create its default child elements, which
            // AfterCreateChildElements then adds to.
            return false;
        }


        #endregion
    }

}
