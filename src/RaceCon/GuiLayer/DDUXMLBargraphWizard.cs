/*
 * Edits a bargraph display element live: each control handler writes straight to the element,
 * while a clone taken at construction keeps the starting values. On Apply or OK, setElementChanges
 * compares the element with that snapshot field by field and pushes one undoable list of
 * value-changed commands. On Cancel or Close it copies the snapshot values back instead. The
 * mInitialized flag makes handlers ignore events while updateFromData fills the controls. Grid
 * edits are rebuilt into a fresh tick list after each committed change or row removal. The
 * conditional-formatting tab fills in default limit decorations the first time it is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using App.Properties;

using GardeVik;

using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed partial class DDUXMLBargraphWizard : DialogForm
    {
        #region Private Fields
            /// <summary>
            /// The element shown on the display; every control change is written to it immediately.
            /// </summary>
            private readonly     XmlDisplayBargraphElement     mElement;
            /// <summary>
            /// Snapshot taken before any edit. It is the baseline for change detection, the source
            /// for reverting, and it is handed to the color and limit controls as well.
            /// </summary>
            private readonly XmlDisplayBargraphElement mClonedElement;
            /// <summary>
            /// Channel reference captured at construction. setElementChanges uses this field, not
            /// the clone's channel, as the baseline.
            /// </summary>
            private readonly              Channel mClonedLinkChannel;
            /// <summary>
            /// Designed height of the format group, restored when the color control collapses.
            /// </summary>
            private readonly                  int       mFormatGrBxHeight;
            /// <summary>
            /// False while controls are filled from code; value handlers return early so they don't
            /// echo those values back into the element.
            /// </summary>
            private                          bool                 mInitialized;

            /// <summary>
            /// Second tab in designer order; wizardTabCtrl_Selected compares the selected tab
            /// against it.
            /// </summary>
            private readonly TabPage mConditionalFormattingTabPage;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public DDUXMLBargraphWizard( XmlDisplayBargraphElement element)
        {
            // Must run first: the fields below read grBxFormat.Height and fill controls that only
            // exist afterwards. mInitialized is still false here, so handlers wired by the
            // designer return early.
            InitializeComponent();

            mElement            = element;
            // Cloned before any edit, so it holds the state to revert to.
            mClonedElement      = element.Clone() as XmlDisplayBargraphElement;
            mClonedLinkChannel  = element.LinkedChannel;
            mFormatGrBxHeight   = grBxFormat.Height;

            // Items are enum description strings, and the selection handlers map the selected text
            // back through EnumDesc.GetValue, so both sides must use the same descriptions.
            cbxOrientation.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OrientationType)));
            cbxBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(StyleType)));
            cbxColorMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(BarGraphStyle)));

            // Requires the element's parent to be a DisplayPageBase whose device is a Platform.
            // The direct cast throws otherwise, and a null from the as-cast makes the next call
            // throw.
            Platform platform     = ((DisplayPageBase)element.Parent).getDevice() as Platform;
            var channels = new List<object>();
            channels.AddRange(platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels,
                                                                 false, true, null).ToArray());
            // Places a blank entry at index 0, ahead of the channels.
            channels.Insert(0, string.Empty);
            cbxChannel.fillItemList(channels);

            // Widened to decimal's full range so that assigning Value in updateFromData cannot
            // throw ArgumentOutOfRangeException.
            nudMinValue.Minimum = nudMaxValue.Minimum = decimal.MinValue;
            nudMinValue.Maximum = nudMaxValue.Maximum = decimal.MaxValue;

            // Fills the controls before any handler below is attached, so the initial values write
            // nothing back.
            updateFromData();
            tbxTitle.TextChanged                 += tbxTitle_TextChanged;
            cbxChannel.ValueChanged              += cbxChannel_ValueChanged;
            cbxOrientation.SelectedIndexChanged  += cbxOrientation_SelectedIndexChanged;
            cbxColorMode.SelectedIndexChanged    += cbxColorMode_SelectedIndexChanged;
            cbxShowTics.SelectedIndexChanged     += cbxShowTics_SelectedIndexChanged;
            cbxBorderStyle.SelectedIndexChanged  += cbxBorderStyle_SelectedIndexChanged;
            nudMinValue.ValueChanged             += nudMinValue_ValueChanged;
            nudMaxValue.ValueChanged             += nudMaxValue_ValueChanged;
            dgvTics.CellValueChanged             += dgvTics_CellValueChanged;
            dgvTics.CellValidating               += dgvTics_CellValidating;
            dgvTics.RowsRemoved                  += dgvTics_RowsRemoved;
            dgvTics.UserDeletedRow               += dgvTics_UserDeletedRow;
            dgvTics.CellEndEdit                  += dgvTics_CellEndEdit;
            dgvTics.MouseUp                      += dgvTics_MouseUp;

            // The color control reports expanding or collapsing so the format group can be resized
            // to fit.
            dduxmlColorCtrl1.OnExtendedClick += dduxmlColorCtrl1_OnExtendedClick;

            ttipBargraph.SetToolTip(tbxTitle,                            Resources.strToolTipTitle);
            ttipBargraph.SetToolTip(cbxChannel.getToolTipControl(), Resources.strToolTipInputChannel);
            ttipBargraph.SetToolTip(cbxOrientation,                  Resources.strToolTipOrientation);
            ttipBargraph.SetToolTip(cbxColorMode,                      Resources.strToolTipColorMode);
            ttipBargraph.SetToolTip(cbxShowTics,                        Resources.strToolTipShowTics);
            ttipBargraph.SetToolTip(nudMinValue,                        Resources.strToolTipMinValue);
            ttipBargraph.SetToolTip(nudMaxValue,                        Resources.strToolTipMaxValue);
            // The border-style tooltip text is formatted with the description of the Standard deco
            // style.
            ttipBargraph.SetToolTip(cbxBorderStyle,                     string.Format(Resources.strToolTipBorderstyle,
                                                                                      EnumDesc.GetDescription(XmlDisplayElementBase.DecoStyleType.Standard)));
            mInitialized = true;
            // The second tab page, matching the designer's add order.
            mConditionalFormattingTabPage = wizardTabCtrl.TabPages[1];
        }
        #endregion
        #region Overrides
        /// <summary>
        /// The header height mode is switched to AutoSize only after load; the designer sets it to
        /// DisableResizing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e); 
            this.dgvTics.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
        #endregion
        #region private methods

        /// <summary>
        /// update UI from Data
        /// </summary>
        private void updateFromData()
        {
            // Clearing the flag keeps the handlers from writing partial values back while controls
            // are repopulated. It is raised again at the end of the method.
            mInitialized = false;

            tbxTitle.Text = mElement.Title;
            cbxChannel.SelectedItem    = mElement.LinkedChannel;
            dgvTics.SuspendLayout();
            // Clearing raises RowsRemoved; with the flag off, dgvTics_RowsRemoved skips rebuilding
            // ticks from a half-emptied grid.
            dgvTics.Rows.Clear();

            BarTicks ticks = mElement.Ticks;
            if (ticks.Count > 0)
            {
                // Adds that many empty rows in one call, which the loop then fills by index.
                dgvTics.Rows.Add(ticks.Count);
                for (int i = 0; i < ticks.Count; i++)
                {
                    BarTick tic = ticks[i];
                    DataGridViewRow row = dgvTics.Rows[i];
                    // Labels longer than seven characters are cut to seven, the same limit the
                    // label editor enforces; for example "1234.567" becomes "1234.56".
                    row.Cells[0].Value = (tic.ValueText.Length <= 7) ? tic.ValueText : tic.ValueText.Substring(0, 7);
                    row.Cells[1].Value = tic.Value;
                }

                // Hides the new-row line once the tick count reaches MaxBargraphTics; with a
                // maximum of 10, ten ticks give 10 < 10, which is false. When there are no ticks
                // the previous setting is left as it was.
                dgvTics.AllowUserToAddRows = ticks.Count < mElement.MaxBargraphTics;
            }
            dgvTics.ResumeLayout();

            cbxOrientation.SelectedItem = EnumDesc.GetDescription(mElement.Orientation);
            cbxColorMode.SelectedItem   = EnumDesc.GetDescription(mElement.Style);
            // Index 1 is the "True" item and index 0 is "False", in the designer's item order.
            cbxShowTics.SelectedIndex   = (mElement.TicksVisible) ? 1 : 0;
            cbxBorderStyle.SelectedItem = EnumDesc.GetDescription(mElement.BorderStyle);

            // Converting a float beyond decimal's range would overflow, so values at or past the
            // range ends map to decimal.MinValue or decimal.MaxValue; for example 1e30f maps to
            // decimal.MaxValue.
            nudMinValue.Value = (mElement.Min <= (float)decimal.MinValue) ? decimal.MinValue :
                                (mElement.Min >= (float)decimal.MaxValue) ? decimal.MaxValue : (decimal)mElement.Min;
            nudMaxValue.Value = (mElement.Max <= (float)decimal.MinValue) ? decimal.MinValue :
                                (mElement.Max >= (float)decimal.MaxValue) ? decimal.MaxValue : (decimal)mElement.Max;

            // The color control gets both the live element and the snapshot so it can later answer
            // isElementChanged.
            dduxmlColorCtrl1.initializeCtrl(XmlDisplayElementBase.DecoStyleType.Standard, mElement, mClonedElement);
            dduxmlColorCtrl1.setToolTips(ttipBargraph, XmlDisplayElementBase.DecoStyleType.Standard);
            mInitialized = true;
        }

        /// <summary>
        /// Set the new element values to the internal element and Commando Pattern
        /// </summary>
        /// <param name="revertChanges">true to revert the changes</param>
        public void setElementChanges(bool revertChanges)
        {
            // Each block below compares one property with the snapshot. On revert it writes the
            // snapshot value back; otherwise it records a CmdValueChanged that holds the snapshot
            // value as old and the live value as new.
            var cmds = new List<ICmd>();

            if (mElement.Title != mClonedElement.Title)
            {
                if (revertChanges)
                {
                    mElement.Title = mClonedElement.Title;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Title), mClonedElement.Title, mElement.Title));
                }
            }

            // Uses the separately captured channel as the baseline.
            if (mElement.LinkedChannel != mClonedLinkChannel)
            {
                if (revertChanges)
                {
                    mElement.LinkedChannel = mClonedLinkChannel;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.LinkedChannel),
                                                 mClonedLinkChannel, mElement.LinkedChannel));
                }
            }

            // Tick lists count as changed when their lengths differ or any pair differs in Value
            // or ValueText; for example, three ticks each with the second value at 50 in the
            // snapshot and 60 live count as changed.
            bool ticsChanged = false;
            if (mElement.Ticks.Count != mClonedElement.Ticks.Count)
            {
                ticsChanged = true;
            }
            if (ticsChanged == false)
            {
                for (int n=0; n<mElement.Ticks.Count; n++)
                {
                    if (mElement.Ticks[n].Value != mClonedElement.Ticks[n].Value ||
                        mElement.Ticks[n].ValueText != mClonedElement.Ticks[n].ValueText)
                    {
                        ticsChanged = true;
                        break;
                    }
                }
            }
            if (ticsChanged)
            {
                if (revertChanges)
                {
                    // Revert assigns the snapshot's Ticks to the element.
                    mElement.Ticks = mClonedElement.Ticks;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Ticks),
                                                 mClonedElement.Ticks, mElement.Ticks));
                }
            }

            if (mElement.Orientation != mClonedElement.Orientation)
            {
                if (revertChanges)
                {
                    mElement.Orientation = mClonedElement.Orientation;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Orientation),
                                                 mClonedElement.Orientation, mElement.Orientation ));
                }
            }

            if (mElement.Min != mClonedElement.Min)
            {
                if (revertChanges)
                {
                    mElement.Min = mClonedElement.Min;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Min),
                                                 mClonedElement.Min, mElement.Min));
                }
            }

            if (mElement.Max != mClonedElement.Max)
            {
                if (revertChanges)
                {
                    mElement.Max = mClonedElement.Max;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Max),
                                                 mClonedElement.Max, mElement.Max));
                }
            }

            if (mElement.Style != mClonedElement.Style)
            {
                if (revertChanges)
                {
                    mElement.Style = mClonedElement.Style;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Style),
                                                 mClonedElement.Style, mElement.Style));
                }
            }

            if (mElement.TicksVisible != mClonedElement.TicksVisible)
            {
                if (revertChanges)
                {
                    mElement.TicksVisible = mClonedElement.TicksVisible;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.TicksVisible),
                                                 mClonedElement.TicksVisible, mElement.TicksVisible));
                }
            }
            // Deco changes are decided by the color control, not by a comparison made here.
            if (dduxmlColorCtrl1.isElementChanged())
            {
                if (revertChanges)
                {
                    mElement.Deco = mClonedElement.Deco;
                }
                else
                {
                    cmds.Add(new CmdValueChanged(mElement, nameof(mElement.Deco), 
                                                 mClonedElement.Deco, mElement.Deco));
                }
            }

            // The limit control reverts or appends its own commands to the same list. This call
            // must come before the count check below so that those commands are pushed too.
            dduxmlLimitCtrl1.setElementChanges(revertChanges, cmds);
            // Nothing changed, so no empty action is pushed onto the stack.
            if (cmds.Count == 0) return;
            
            // All commands are bundled into one action list, so a single undo step covers the
            // whole wizard session.
            CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strDisplayElementChanged, mElement.Name)), true);
        }

        /// <summary>
        /// Sync the tic values from the grid to the element
        /// </summary>
        /// <returns>true if all tic values could be parsed</returns>
        bool updateTicValues()
        {
            // Rebuilt from scratch so the element's ticks always mirror the grid rows in order.
            var ticks = new BarTicks();         

            for (int i = 0; i < dgvTics.Rows.Count; i++)
            {
                DataGridViewRow row = dgvTics.Rows[i];
                object strValue = row.Cells[0].Value;
                object dblValue = row.Cells[1].Value;

                // Rows with either cell empty, including the blank new-row line, are skipped
                // rather than rejected.
                if ((strValue != null) && (dblValue != null))
                {
                    double value;
                    if (dblValue is string)
                    {
                        // One unparsable value aborts the rebuild, leaving the element's ticks
                        // unchanged and returning false.
                        if (Parsers.TryParse(dblValue as string, out value) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Values not held as strings, such as those written by updateFromData, are
                        // unboxed as double.
                        value = (double) dblValue;
                    }

                    var tic = new BarTick(value, (string)strValue);
                    ticks.Add(tic);
                }                
            }
            // Reached only when every row parsed; the new list is written through BarTicksValue.
            mElement.BarTicksValue = new DisplayUnibarElement.BarTicksVis(ticks);
            return true;
        }

        
        /// <summary>
        /// Rows.Count includes the new-row line while it is shown. With a maximum of 5, four ticks
        /// plus the new-row line give 5 &lt; 5, which is false, so adding is switched off.
        /// </summary>
        private void dgvTics_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            dgvTics.AllowUserToAddRows = dgvTics.Rows.Count < mElement.MaxBargraphTics;
        }

        private void dgvTics_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            dgvTics.AllowUserToAddRows = dgvTics.Rows.Count < mElement.MaxBargraphTics;
        }

        /// <summary>
        /// Ignored during updateFromData; otherwise each removal, including a context-menu delete,
        /// rebuilds the ticks.
        /// </summary>
        private void dgvTics_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (mInitialized == false) return;
            updateTicValues();
        }

        /// <summary>
        /// Only the value column is checked. Non-empty text that fails to parse cancels the edit
        /// and restores the previous cell value; empty text is let through.
        /// </summary>
        private void dgvTics_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            int col = e.ColumnIndex;
            if ((col == 1))
            {
                double value;
                if (string.IsNullOrEmpty(e.FormattedValue as string) == false && Parsers.TryParse(e.FormattedValue as string, out value) == false)
                {
                    dgvTics.CancelEdit();
                }
            } 
        }

        private void dgvTics_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // prevent multitarget edit of different cells
            bool notSingleColumn0 =  dgvTics.SelectedCells.Count > 1 || (dgvTics.SelectedCells.Count == 1 && dgvTics.SelectedCells[0].ColumnIndex != 0);
            // MaxLength 7 applies only when the label column is the single selected cell, or when
            // nothing is selected.
            if (notSingleColumn0) return;
            DataGridViewTextBoxEditingControl cell = e.Control as DataGridViewTextBoxEditingControl;
            if (cell != null) cell.MaxLength = 7;
        }

        /// <summary>
        /// Each committed cell change rebuilds the tick list; if a value fails to parse, the
        /// element keeps its previous ticks.
        /// </summary>
        private void dgvTics_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            updateTicValues();
        }

        /// <summary>
        /// Shows the delete menu for the row under a right-click. A hit outside any cell reports -1
        /// indices and is ignored, as is the blank new-row line.
        /// </summary>
        private void dgvTics_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            DataGridView.HitTestInfo testInfo = dgvTics.HitTest(e.X, e.Y);
            if (testInfo.RowIndex < 0 || testInfo.RowIndex > dgvTics.RowCount
                || testInfo.ColumnIndex < 0 || testInfo.ColumnIndex > dgvTics.ColumnCount) return;

            DataGridViewCell cell = dgvTics.Rows[testInfo.RowIndex].Cells[testInfo.ColumnIndex];

            if (cell == null || cell.OwningRow == null || cell.OwningRow.IsNewRow) return;
            // A pending edit that cannot be cancelled blocks the menu.
            if (dgvTics.CancelEdit() == false) return;
            cell.DataGridView.ClearSelection();
            // Selects the whole row so that tmiDeleteRow_Click finds it in SelectedRows.
            cell.OwningRow.Selected = true;
            // The click point is converted from grid coordinates to screen coordinates for the
            // menu.
            cmsDeleteRow.Show(dgvTics.PointToScreen(new Point(e.X, e.Y)));
        }
        

        /// <summary>
        /// Removes every selected row except the new-row line; each removal raises RowsRemoved,
        /// which rebuilds the ticks.
        /// </summary>
        private void tmiDeleteRow_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvTics.SelectedRows)
            {
                if (row.IsNewRow) continue;
                dgvTics.Rows.Remove(row);
            }
        }

        /// <summary>
        /// When expanded, the group grows to the color control's bottom edge plus 3 pixels; for
        /// example a control at Y 180 reporting height 150 gives 333. When collapsed, the stored
        /// designer height is restored.
        /// </summary>
        private void dduxmlColorCtrl1_OnExtendedClick(bool isExtended, Size size)
        {
            grBxFormat.Size = new Size(grBxFormat.Width, (isExtended == false) ? mFormatGrBxHeight :
                                        dduxmlColorCtrl1.Location.Y + size.Height + 3);
            Invalidate();
        }

        /// <summary>
        /// Maps the description text back to the enum value and writes it only when it differs.
        /// </summary>
        private void cbxBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            StyleType linestyle = (StyleType)EnumDesc.GetValue(typeof(StyleType), cbxBorderStyle.SelectedItem.ToString());
            if (mElement.BorderStyle != linestyle) mElement.BorderStyle = linestyle;
        }

        private void cbxColorMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            BarGraphStyle barStyle = (BarGraphStyle)EnumDesc.GetValue(typeof(BarGraphStyle), cbxColorMode.SelectedItem.ToString());
            if (mElement.Style != barStyle) mElement.Style = barStyle;
        }

        private void cbxOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            OrientationType direction = (OrientationType)EnumDesc.GetValue(typeof(OrientationType), cbxOrientation.SelectedItem.ToString());
            if (mElement.Orientation != direction) mElement.Orientation = direction;
        }

        /// <summary>
        /// After writing the channel, the title box is refreshed from the element and
        /// updateFromData repopulates every control from it.
        /// </summary>
        private void cbxChannel_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            if (mElement.LinkedChannel != (Channel)cbxChannel.SelectedItem)
            {
                mElement.LinkedChannel = (Channel)cbxChannel.SelectedItem;
                tbxTitle.Text = mElement.Title;
                updateFromData();
            }
        }

        /// <summary>
        /// Asks the selected item, if it is a BoxElement, to edit itself, and refreshes the combo
        /// box only when that call returns true.
        /// </summary>
        private void cbxChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            var linkedChannel = (sender as ComboBoxEdit)?.SelectedItem as BoxElement;
            if (linkedChannel?.RequestEditing(sender) == true)
            {
                ((ComboBoxEdit) sender)?.Refresh();
            }
        }

        private void tbxTitle_TextChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            if (mElement.Title != tbxTitle.Text)
                mElement.Title = tbxTitle.Text;
        }

        /// <summary>
        /// Index 1 ("True") means visible.
        /// </summary>
        private void cbxShowTics_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            if (mElement.TicksVisible != (cbxShowTics.SelectedIndex == 1))
                mElement.TicksVisible = (cbxShowTics.SelectedIndex == 1);
        }

        /// <summary>
        /// The decimal is narrowed to float and compared in float form, so an unchanged value is
        /// not written again.
        /// </summary>
        private void nudMaxValue_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            if (mElement.Max != (float)nudMaxValue.Value)
                mElement.Max = (float)nudMaxValue.Value;
        }

        /// <summary>
        /// Same narrowing as the maximum; the two values are not checked against each other.
        /// </summary>
        private void nudMinValue_ValueChanged(object sender, EventArgs e)
        {
            if (mInitialized == false) return;
            if (mElement.Min != (float)nudMinValue.Value)
                mElement.Min = (float)nudMinValue.Value;
        }
        #endregion private methods

        private void DDUXMLBargraphWizard_ButtonClicked(object sender, EventArgs e)
        {
            // The clicked button's Tag must hold a ButtonsType; buttons with any other value fall
            // through the switch without effect.
            switch ((ButtonsType)(sender as Button).Tag)
            {
                case ButtonsType.Apply:
                case ButtonsType.OK:
                    // Apply and OK record the session as undoable commands.
                    setElementChanges(false);
                    break;
                case ButtonsType.Cancel:
                case ButtonsType.Close:
                    // Cancel and Close call with revertChanges true.
                    setElementChanges(true);
                    break;
            }
        }

        /// <summary>
        /// Runs each time a tab is selected, but acts only for the conditional-formatting tab.
        /// </summary>
        private void wizardTabCtrl_Selected(object sender, TabControlEventArgs e)
        {
            if (((TabControl)sender).SelectedTab == mConditionalFormattingTabPage)
            {
                if (mElement.LowerLimitDeco == null)
                {
                    // Missing limit decorations get a clone of the shared defaults, so editing
                    // them cannot alter the defaults themselves.
                    mElement.LowerLimitDeco = XmlDisplayAlphaNumericElement.mDefaultLowerDeco.Clone() as DecoULType;
                }
                if (mClonedElement.LowerLimitDeco == null)
                {
                    // The snapshot's decoration is cloned from the live one, so both start equal
                    // and the new default alone is not detected as a change.
                    mClonedElement.LowerLimitDeco = mElement.LowerLimitDeco.Clone() as DecoULType;
                }

                if (mElement.UpperLimitDeco == null)
                {
                    mElement.UpperLimitDeco = XmlDisplayAlphaNumericElement.mDefaultUpperDeco.Clone() as DecoULType;
                }
                if (mClonedElement.UpperLimitDeco == null)
                {
                    mClonedElement.UpperLimitDeco = mElement.UpperLimitDeco.Clone() as DecoULType;
                }
                // The limit control is re-initialized each time this tab is selected.
                dduxmlLimitCtrl1.initializeCtrl(mElement, mClonedElement);
                dduxmlLimitCtrl1.setToolTips(ttipBargraph);
            }
        }
    }
}
