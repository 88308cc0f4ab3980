/*
 * Lets the user build a combination of boolean channel conditions: up to four OR-ed groups, each
 * with up to four AND-ed conditions, for 16 at most. The user then picks an output type with on
 * and off times. The grid holds two row kinds, condition rows and OR separator rows, and each
 * condition's key is its position in its group plus four times the group index. Both OnLoad and
 * the reading properties rely on that numbering. Apply validates and moves from the combination
 * page to the output page, and OK on the output page moves back. Save validates and passes the
 * edited condition, or null when creating, to the base's CreateOrChangeSource, which can use the
 * CreateSource or GetChanges overrides here.
 */
namespace RaceCon.GuiLayer
{
    using RaceCon.Common;
    using RaceCon.Model;
    using RaceCon.Model.Signals;
    using GardeVik;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using App.Properties;

    /// <summary>
    /// A dialog for creating a <see cref="ConditionSourceCombination"/> or editing an existing one.
    /// </summary>
    internal sealed class ConditionalCombinationSourceDlg
        : PinlessSourceDlg
    {
        #region Private Constants
        /// <summary>
        /// Value written back by ResetUnusedValues for any time the chosen output type hides; it
        /// equals the designer's initial value of both time inputs.
        /// </summary>
        private const double DEFAULT_TIMEVALUE = 1000.0;
        #endregion

        #region Private Members
        /// <summary>
        /// Channels the grid may reference. When it is empty, the constructor records NO_CONDITIONS
        /// and both add buttons stay disabled. Its first entry is the default channel of every
        /// newly added condition row.
        /// </summary>
        private readonly List<BoxElement> mChannelList;
        /// <summary>
        /// Sixteen slots indexed by condition key (bit), filled in OnLoad from the edited
        /// condition, so that rows and OR separators can be rebuilt in key order.
        /// </summary>
        private readonly PinLessMeasurementSource.ConditionRef[] mConRefs;
        /// <summary>
        /// The condition being edited; it stays null when the dialog creates a new one.
        /// </summary>
        private ConditionSourceCombination condition;
        /// <summary>
        /// Starts at Combination (the enum's zero value), so the constructor's first SetPage call
        /// does not suspend and resume drawing.
        /// </summary>
        private WizardPages mCurrentPage;
        /// <summary>
        /// Set by the constructor or OnLoad and reported once to the user in OnShown.
        /// </summary>
        private ConditionErrorStates mConditionError;
        #endregion

        #region Private Enums
        private enum WizardPages
        {
            Combination,

            Output,
        }

        /// <summary>
        /// NO_CONDITIONS means no channels are available; MISSING_CONDITION means a stored
        /// reference had no channel and was dropped while loading.
        /// </summary>
        private enum ConditionErrorStates
        {
            NO_ERROR,

            NO_CONDITIONS,

            MISSING_CONDITION
        }
        #endregion

        #region ctmc
        /// <summary>Initializes a new instance.</summary>
        /// <param name="condition">The condition.</param>
        public ConditionalCombinationSourceDlg(ConditionSourceCombination condition)
            : this(condition.Parent as ConditionSourceContainer, condition)
        {
        }


        /// <summary>Initializes a new instance.</summary>
        /// <param name="container">The container.</param>
        /// <param name="condition">The condition.</param>
        public ConditionalCombinationSourceDlg(ConditionSourceContainer container, ConditionSourceCombination condition = null)
            : base(container)
        {
            // Must run first, because the following steps use the designer-created controls and
            // the wired-up SelectedIndexChanged handler.
            InitializeComponent();

            RenderManager.Instance.ApplyFlatRenderer(tsButtons, true);
            this.condition = condition;

            // The edited condition is passed to the channel query along with the filter flags; the
            // result decides whether conditions can be added at all.
            mChannelList = DynConfigExtensions.getAvailableInputBooleanChannels(mLogger, AvailableChannelsMode.AllButMasterDeviceChannels, false, true, this.condition);

            // The combo box index is later cast directly to OutputTypes, so the description array
            // must list the enum members in value order starting at zero.
            cmbOutput.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ConditionSourceBase.OutputTypes)));
            // Changing the index from -1 to 0 raises CmbOutputSelectedIndexChanged, so the time
            // inputs' visibility matches the first output type from the start.
            cmbOutput.SelectedIndex = 0;
            SetPage(WizardPages.Combination);

            const int MAX_PIN_CONDITIONS = 16;
            // Sixteen slots match four groups of four keys (0 to 15), which CanAddNewOrCondition
            // and CanAddNewAndCondition enforce.
            mConRefs = new PinLessMeasurementSource.ConditionRef[MAX_PIN_CONDITIONS];

            ConditionSourceDlg.GetOnOffMaximum(mLogger, nudOnTime, nudOffTime);

            if (mChannelList.Count == 0)
            {
                mConditionError = ConditionErrorStates.NO_CONDITIONS;
            }
        }
        #endregion

        #region Protected Event Handling
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only an edited condition has stored values to load; a new one keeps the designer
            // defaults and an empty grid.
            if (condition != null)
            {
                tbName.Text = condition.Name;
                cmbOutput.SelectedIndex = (int)condition.OutputType;
                nudOnTime.Value = (decimal)condition.OnTime;
                nudOffTime.Value = (decimal)condition.OffTime;

                foreach (var conRef in condition.ConditionReferenceList)
                {
                    if (conRef.Value.RefChannel == null)
                    {
                        // A reference without a channel is left out of mConRefs, so it disappears
                        // from the grid and from the list written back on save.
                        mConditionError = ConditionErrorStates.MISSING_CONDITION;
                    }
                    else
                    {
                        // The key is used directly as the slot index, which places the reference
                        // back at its bit position.
                        mConRefs[conRef.Key] = conRef.Value;
                    }
                }
            }

            // Rebuilds the grid in key order. After slots 3, 7, 11 and 15 an OR row closes the
            // group unless no later slot is filled. Example: slots 0, 1 and 5 filled gives rows A,
            // B, OR, C. No trailing OR appears after the last group, because IsLastOrRow returns
            // true for index 16.
            for (var i = 0; i < mConRefs.Length; i++)
            {
                if (mConRefs[i] != null)
                {
                    // The stored invert flag is negated because the grid's condition cell shows
                    // the non-inverted state as true.
                    dgv.Rows.Add(new ConditionAndDataGridViewRow(mLogger, condition, mConRefs[i].RefChannel, !mConRefs[i].IsInvert));
                }
                if (i > 0 && (i + 1) % 4 == 0 && !IsLastOrRow(i + 1, mConRefs))
                {
                    dgv.Rows.Add(new ConditionOrDataGridViewRow());
                }
            }

            // Button states depend on the rows just added, so they are refreshed only after the
            // grid is complete.
            SetButtonsEnabled();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Errors are reported here rather than in the constructor or OnLoad so that the
            // message box has a visible owner window.
            switch (mConditionError)
            {
                case ConditionErrorStates.NO_CONDITIONS:
                    {
                        var td = TaskDialog.MessageBox(this,
                            Resources.strErrorConditionCombiNoConditionTitle,
                            Resources.strErrorConditionCombiNoConditionMain,
                            Resources.strErrorConditionCombiNoConditionContent,
                            TaskDialogButtons.Abort, SysIcons.Error);
                    }
                    break;
                case ConditionErrorStates.MISSING_CONDITION:
                    {
                        var td = TaskDialog.MessageBox(this,
                                                        Resources.strErrorConditionCombiMissingTitle,
                                                        Resources.strErrorConditionCombiMissingMain,
                                                        Resources.strErrorConditionCombiMissingContent,
                                                        TaskDialogButtons.Abort, SysIcons.Warning);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Private Properties
        private string ConName
        {
            get { return tbName.Text; }
        }

        /// <summary>
        /// The selected index is taken as the enum value; see the constructor's AddRange call for
        /// the ordering this needs.
        /// </summary>
        private ConditionSourceBase.OutputTypes ConOutputType
        {
            get { return (ConditionSourceBase.OutputTypes)cmbOutput.SelectedIndex; }
        }

        private double ConOnTime
        {
            get { return (double)nudOnTime.Value; }
        }

        private double ConOffTime
        {
            get { return (double)nudOffTime.Value; }
        }

        /// <summary>
        /// Builds a bitmask with one bit set for each inverted condition (cell 4 false). Each
        /// condition row advances the in-group counter, and each OR row starts a new group of four
        /// bits. Example: rows A (true), B (false), OR, C (false) set bits 1 and 4, giving 18.
        /// </summary>
        private ushort ConRefInvertValue
        {
            get
            {
                ushort retValue = 0;
                var and = 0;
                var or  = 0;

                for (var i = 0; i < dgv.RowCount; i++)
                {
                    if (dgv.Rows[i] is ConditionAndDataGridViewRow)
                    {
                        if (!(bool)dgv.Rows[i].Cells[4].Value)
                        {
                            var bit = and + or * 4;
                            retValue |= (ushort)(1 << bit);
                        }
                        and++;
                    }
                    else
                    {
                        or++;
                        and = 0;
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// Reads the grid back into key-to-reference pairs using the same numbering as
        /// ConRefInvertValue. Each call builds a fresh dictionary, so callers comparing or storing
        /// it get an independent instance.
        /// </summary>
        private Dictionary<int, PinLessMeasurementSource.ConditionRef> ConChannelRefList
        {
            get
            {
                var and = 0;
                var or = 0;

                var retValue = new Dictionary<int, PinLessMeasurementSource.ConditionRef>();

                for (var i = 0; i < dgv.RowCount; i++)
                {
                    if (dgv.Rows[i] is ConditionAndDataGridViewRow)
                    {
                        // The channel cell may hold either a Channel or a condition source; for
                        // the latter, its first PinChannelMsi child element is used as the
                        // referenced channel.
                        var channel = (dgv.Rows[i].Cells[2].Value as Channel) ??
                            (dgv.Rows[i].Cells[2].Value as ConditionSourceBase)?.ChildElements?.FirstOrDefault(c => c is PinChannelMsi) as Channel;

                        var isInvert = !(bool)dgv.Rows[i].Cells[4].Value;
                        var bit = and + or * 4;
                        retValue.Add(bit, new PinLessMeasurementSource.ConditionRef(channel, isInvert, bit));
                        and++;
                    }
                    else
                    {
                        or++;
                        and = 0;
                    }
                }
                return retValue;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns true when no slot from rowIndex onward holds a reference, or when rowIndex lies
        /// past the array. OnLoad uses it to avoid adding an OR row with no group after it.
        /// </summary>
        private static bool IsLastOrRow(int rowIndex, PinLessMeasurementSource.ConditionRef[] conRefs)
        {
            if (conRefs == null ||
                conRefs.Length == 0 ||
                rowIndex >= conRefs.Length)
            {
                return true;
            }

            for (var i = rowIndex; i < conRefs.Length; i++)
            {
                if (conRefs[i] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares each dialog value with the edited condition and returns one CmdValueChanged per
        /// differing property, holding the old and new values. It returns an empty list when
        /// nothing changed.
        /// </summary>
        private protected override IList<ICmd> GetChanges()
        {
            var commandList = new List<ICmd>();
            if (!Equals(ConName, condition.Name))
            {
                commandList.Add(new CmdValueChanged(condition, "Name", condition.Name, ConName));
            }

            // The values are doubles compared with float.Epsilon as a threshold, so in practice
            // any difference at all counts as a change.
            if (Math.Abs(ConOnTime - condition.OnTime) > float.Epsilon)
            {
                commandList.Add(new CmdValueChanged(condition, "OnTime", condition.OnTime, ConOnTime));
            }

            if (Math.Abs(ConOffTime - condition.OffTime) > float.Epsilon)
            {
                commandList.Add(new CmdValueChanged(condition, "OffTime", condition.OffTime, ConOffTime));
            }

            if (ConOutputType != condition.OutputType)
            {
                commandList.Add(new CmdValueChanged(condition, "OutputType", condition.OutputType, ConOutputType));
                // Runs after the output type command and compares the condition's stored times,
                // not the dialog's. When OnTime or OffTime was also edited, the reset command for
                // the same property follows the user's value in the list.
                ResetUnusedValues(commandList);
            }
            // A different invert mask is enough to replace the whole reference list. When the mask
            // matches, the count, keys and referenced channels are still compared below, because
            // the mask cannot show channel or layout changes.
            if (ConRefInvertValue != condition.GetConditionInvertValue())
            {
                commandList.Add(new CmdValueChanged(condition, "ConditionReferenceList", condition.ConditionReferenceList, ConChannelRefList));
            }
            else
            {
                var condRefList = condition.ConditionReferenceList;
                var conChannelRefList = ConChannelRefList;
                var hasChanged = !(condRefList.Count == conChannelRefList.Count);

                if (!hasChanged)
                {
                    foreach (var item in conChannelRefList)
                    {
                        if (!condRefList.ContainsKey(item.Key))
                        {
                            hasChanged = true;
                            break;
                        }
                        else if (!Equals(condRefList[item.Key].RefChannel, item.Value.RefChannel))
                        {
                            hasChanged = true;
                            break;
                        }
                    }
                }
                if (hasChanged)
                {
                    commandList.Add(new CmdValueChanged(condition, "ConditionReferenceList", condition.ConditionReferenceList, ConChannelRefList));
                }
            }
            return commandList;
        }

        private void SetButtonsEnabled()
        {
            // New rows take mChannelList[0] as their channel, so adding needs at least one
            // available channel in addition to the grid limits.
            tsbAddOR.Enabled = mChannelList.Count > 0 && CanAddNewOrCondition();
            tsbAddAND.Enabled = mChannelList.Count > 0 && CanAddNewAndCondition();
            tsbRemoveCondition.Enabled = dgv.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Shows one page at a time by removing both panels and adding the chosen one to row 2 of
        /// tlpMain, spanning both columns. Apply is enabled only on the combination page and OK
        /// only on the output page, which matches the actions handled in the ButtonClicked handler.
        /// </summary>
        private void SetPage(WizardPages page)
        {
            // Drawing is suspended only for a real page change, and the same condition below
            // resumes it, so the suspend and resume calls stay paired.
            if (mCurrentPage != page)
            {
                this.SuspendDrawing();
            }

            tlpMain.Controls.Remove(pnlPage1);
            tlpMain.Controls.Remove(pnlPage2);
            switch (page)
            {
                case WizardPages.Combination:
                    tlpMain.Controls.Add(pnlPage1, 0, 2);
                    tlpMain.SetColumnSpan(pnlPage1, 2);
                    SetButtonState(DialogForm.ButtonsType.Apply, true);
                    SetButtonState(DialogForm.ButtonsType.OK, false);
                    break;

                case WizardPages.Output:
                    tlpMain.Controls.Add(pnlPage2, 0, 2);
                    tlpMain.SetColumnSpan(pnlPage2, 2);
                    SetButtonState(DialogForm.ButtonsType.Apply, false);
                    SetButtonState(DialogForm.ButtonsType.OK, true);
                    break;

                default:
                    break;
            }

            if (mCurrentPage != page)
            {
                this.ResumeDrawing(true);
            }
            mCurrentPage = page;
        }

        /// <summary>
        /// Builds a new combination from the dialog's current values, using the same reference
        /// numbering as GetChanges.
        /// </summary>
        private protected override PinLessMeasurementSource CreateSource()
        {
            return new ConditionSourceCombination(mLogger, ConName, string.Empty)
            {
                OutputType = ConOutputType,
                OnTime = ConOnTime,
                OffTime = ConOffTime,
                ConditionReferenceList = ConChannelRefList,
            };
        }

        /// <summary>
        /// Resets the stored times that the newly chosen output type hides, matching
        /// CmbOutputSelectedIndexChanged. Constant and Toogle reset both times, Puls resets only
        /// OffTime, and Blink keeps both. A command is added only when the stored value differs
        /// from DEFAULT_TIMEVALUE.
        /// </summary>
        private void ResetUnusedValues(List<ICmd> commandList)
        {
            switch (ConOutputType)
            {
                case ConditionSourceBase.OutputTypes.Constant:
                case ConditionSourceBase.OutputTypes.Toogle:
                    if (Math.Abs(condition.OnTime - DEFAULT_TIMEVALUE) > float.Epsilon)
                    {
                        commandList.Add(new CmdValueChanged(condition, "OnTime", condition.OnTime, DEFAULT_TIMEVALUE));
                    }
                    if (Math.Abs(condition.OffTime - DEFAULT_TIMEVALUE) > float.Epsilon)
                    {
                        commandList.Add(new CmdValueChanged(condition, "OffTime", condition.OffTime, DEFAULT_TIMEVALUE));
                    }
                    break;
                case ConditionSourceBase.OutputTypes.Puls:
                    if (Math.Abs(condition.OffTime - DEFAULT_TIMEVALUE) > float.Epsilon)
                    {
                        commandList.Add(new CmdValueChanged(condition, "OffTime", condition.OffTime, DEFAULT_TIMEVALUE));
                    }
                    break;
                case ConditionSourceBase.OutputTypes.Blink:
                default:
                    break;
            }
        }

        /// <summary>
        /// Allows at most three OR rows, which means at most four groups and keys up to 15. An
        /// empty grid also returns false, because the first group must be started with Add AND.
        /// </summary>
        private bool CanAddNewOrCondition()
        {
            var nrOfOrs = 0;
            for (var i = 0; i < dgv.RowCount; i++)
            {
                if (dgv.Rows[i] is ConditionOrDataGridViewRow)
                {
                    if (++nrOfOrs >= 3)
                    {
                        return false;
                    }
                }
            }
            return dgv.RowCount != 0;
        }

        /// <summary>
        /// Counts the condition rows in the current group and refuses a fifth one. With an OR row
        /// selected, or above the selection, it counts the rows after that OR up to the next one.
        /// Otherwise it counts rows from the top until the next row is an OR. Example: rows A, B,
        /// C, D, OR give a count of 4 at D, so it returns false.
        /// </summary>
        private bool CanAddNewAndCondition()
        {
            var curOrCon = GetCurrentOrCondition();
            var nrOfAnds = 0;

            if (curOrCon != null)
            {
                for (int i = curOrCon.Index + 1; i < dgv.RowCount; i++)
                {
                    if (dgv.Rows[i] is ConditionAndDataGridViewRow)
                    {
                        if (++nrOfAnds >= 4)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                return true;
            }

            for (var i = 0; i < dgv.RowCount; i++)
            {
                if (++nrOfAnds >= 4)
                {
                    return false;
                }

                if ((i + 1 < dgv.RowCount) && dgv.Rows[i + 1] is ConditionOrDataGridViewRow)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the selected OR row, or the nearest OR row above a selected condition. It
        /// returns null when nothing is selected or the selection lies in the first group, which
        /// has no OR row before it.
        /// </summary>
        private DataGridViewRow GetCurrentOrCondition()
        {
            if (dgv.SelectedRows.Count > 0)
            {
                if (dgv.SelectedRows[0] is ConditionOrDataGridViewRow)
                {
                    return dgv.SelectedRows[0];
                }
                else
                {
                    for (int i = dgv.SelectedRows[0].Index; i >= 0; i--)
                    {
                        if (dgv.Rows[i] is ConditionOrDataGridViewRow)
                        {
                            return dgv.Rows[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always appends the new group at the end of the grid, whatever is selected, and adds a
        /// non-inverted condition row so that the group is never empty.
        /// </summary>
        private void AddNewOrCondition()
        {
            dgv.Rows.Add(new ConditionOrDataGridViewRow());
            var row = new ConditionAndDataGridViewRow(mLogger, condition, mChannelList[0] as Channel, true);
            dgv.Rows.Add(row);

            // Selecting the new row makes it the current group for later Add AND clicks and raises
            // SelectionChanged.
            row.Selected = true;

            SetButtonsEnabled();
        }

        /// <summary>
        /// Inserts a non-inverted condition at the end of the current group, either just before the
        /// next OR row or at the end of the grid. Without a current OR group, the row goes before
        /// the first OR row, or to index 0 when the grid has no OR row.
        /// </summary>
        private void AddNewAndCondition()
        {
            var curOrCon = GetCurrentOrCondition();
            if (curOrCon != null)
            {
                for (int i = curOrCon.Index; i < dgv.Rows.Count; i++)
                {
                    if (i + 1 >= dgv.Rows.Count)
                    {
                        // This branch appends at the end of the grid and, unlike the others,
                        // leaves the selection unchanged.
                        dgv.Rows.Add(new ConditionAndDataGridViewRow(mLogger, condition, mChannelList[0] as Channel, true));
                        break;
                    }
                    else if (dgv.Rows[i + 1] is ConditionOrDataGridViewRow)
                    {
                        var row = new ConditionAndDataGridViewRow(mLogger, condition, mChannelList[0] as Channel, true);
                        dgv.Rows.Insert(i + 1, row);
                        row.Selected = true;
                        break;
                    }
                }
            }
            else
            {
                var index = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if (dgv.Rows[i] is ConditionOrDataGridViewRow)
                    {
                        index = i;
                        break;
                    }
                }

                var row = new ConditionAndDataGridViewRow(mLogger, condition, mChannelList[0] as Channel, true);
                dgv.Rows.Insert(index, row);
                row.Selected = true;
            }
            SetButtonsEnabled();
        }

        /// <summary>
        /// Removes the selected condition row. When an OR row is selected, it removes that row and
        /// the whole group after it. Example: with A, OR, B, C, OR, D and the first OR selected,
        /// OR, B and C go, leaving A, OR, D.
        /// </summary>
        private void RemoveCondition()
        {
            if (dgv.SelectedRows.Count == 0)
            {
                return;
            }

            if (dgv.SelectedRows[0] is ConditionOrDataGridViewRow)
            {
                for (int i = dgv.SelectedRows[0].Index; i < dgv.RowCount; i++)
                {
                    // The post-decrement puts i back so that the next loop step visits the same
                    // index, which now holds the row that followed the removed one.
                    dgv.Rows.RemoveAt(i--);

                    if ((i + 1 >= dgv.RowCount) || (dgv.Rows[i + 1] is ConditionOrDataGridViewRow))
                    {
                        break;
                    }
                }
            }
            else
            {
                dgv.Rows.Remove(dgv.SelectedRows[0]);
            }
            SetButtonsEnabled();
        }

        /// <summary>
        /// Clears earlier errors and checks that the name is non-blank and accepted by ValidateName
        /// against the container. On the combination page it also checks that the grid holds at
        /// least one condition. It returns true when all checks pass.
        /// </summary>
        private bool CheckUserInputs()
        {
            var hasError = false;
            errProvider.Clear();

            if (string.IsNullOrEmpty(tbName.Text.Trim()))
            {
                errProvider.SetError(lblName, Resources.strPleaseEnterConditionName);
                hasError = true;
            }
            else
            {
                try
                {
                    (condition ?? new ConditionSourceCombination(true)).ValidateName(tbName.Text, mContainer);
                }
                catch (NameValidationException ex)
                {
                    errProvider.SetError(lblName, ex.Message);
                    hasError = true;
                }
            }

            if (mCurrentPage == WizardPages.Combination && !AtLeastOneConditionSet())
            {
                TaskDialog.MessageBox("Empty condition combination", "Please enter at least one condition.", TaskDialogButtons.OK, SysIcons.Warning);
                hasError = true;
            }
            return !hasError;
        }

        private bool AtLeastOneConditionSet()
        {
            if (dgv.RowCount == 0)
            {
                return false;
            }

            for (var i = 0; i < dgv.RowCount; i++)
            {
                if (dgv.Rows[i] is ConditionAndDataGridViewRow)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The pressed dialog button is read from its Tag. OK on the output page returns to the
        /// combination page. Apply on the combination page validates and moves forward. Save
        /// validates before the source is created or changed.
        /// </summary>
        private void ConditionalCombinationSourceDlgButtonClicked(object sender, EventArgs e)
        {
            var clickedButton = (DialogForm.ButtonsType)(sender as Button).Tag;
            switch (clickedButton)
            {
                case DialogForm.ButtonsType.OK:
                    switch (mCurrentPage)
                    {
                        case WizardPages.Output:
                            SetPage(WizardPages.Combination);
                            break;

                        default:
                            break;
                    }
                    SetButtonState(DialogForm.ButtonsType.Apply, true);
                    break;

                case DialogForm.ButtonsType.Apply:
                    switch (mCurrentPage)
                    {
                        case WizardPages.Combination:
                            if (CheckUserInputs())
                            {
                                SetPage(WizardPages.Output);
                                SetButtonState(DialogForm.ButtonsType.OK, true);
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                case DialogForm.ButtonsType.Save:
                    if (!CheckUserInputs())
                    {
                        // Resetting DialogResult to None keeps the dialog open so the user can
                        // correct the reported errors.
                        DialogResult = DialogResult.None;
                        return;
                    }
                    CreateOrChangeSource(condition);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Shows only the time inputs the output type uses: none for Constant and Toogle, on time
        /// for Puls, and both for Blink.
        /// </summary>
        private void CmbOutputSelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((ConditionSourceBase.OutputTypes)((ComboBox)sender).SelectedIndex)
            {
                case ConditionSourceBase.OutputTypes.Constant:
                case ConditionSourceBase.OutputTypes.Toogle:
                    nudOnTime.Visible = false;
                    lblOnTime.Visible = false;
                    lblOnTimeUnit.Visible = false;
                    nudOffTime.Visible = false;
                    lblOffTime.Visible = false;
                    lblOffTimeUnit.Visible = false;
                    break;
                case ConditionSourceBase.OutputTypes.Puls:
                    nudOnTime.Visible = true;
                    lblOnTime.Visible = true;
                    lblOnTimeUnit.Visible = true;
                    nudOffTime.Visible = false;
                    lblOffTime.Visible = false;
                    lblOffTimeUnit.Visible = false;
                    break;
                case ConditionSourceBase.OutputTypes.Blink:
                    nudOnTime.Visible = true;
                    lblOnTime.Visible = true;
                    lblOnTimeUnit.Visible = true;
                    nudOffTime.Visible = true;
                    lblOffTime.Visible = true;
                    lblOffTimeUnit.Visible = true;
                    break;
                default:
                    break;
            }
        }

        private void BtnAddOrClick(object sender, EventArgs e)
        {
            AddNewOrCondition();
        }

        private void BtnAddAndClick(object sender, EventArgs e)
        {
            AddNewAndCondition();
        }

        private void BtnRemoveConditionClick(object sender, EventArgs e)
        {
            RemoveCondition();
        }

        /// <summary>
        /// Paints condition rows itself: a plain window background in column 0, and a green frame
        /// around columns 1 to 4. The frame's top edge is drawn on the first row of a group and its
        /// bottom edge on the last row, so each group appears as a single box. OR rows keep the
        /// default painting.
        /// </summary>
        private void dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= dgv.RowCount)
            {
                return;
            }

            if (dgv.Rows[e.RowIndex] is ConditionAndDataGridViewRow)
            {
                if (e.ColumnIndex > 0)
                {
                    e.PaintBackground(e.ClipBounds, true);

                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.CellBounds);
                }
                e.PaintContent(e.ClipBounds);

                var cellBoxTop = e.RowIndex == 0 || dgv.Rows[e.RowIndex - 1] is ConditionOrDataGridViewRow;
                // The last condition of a group is the last grid row or one followed by a
                // non-condition (OR) row.
                var cellBoxBottom = e.RowIndex == dgv.RowCount - 1 || (e.RowIndex < dgv.RowCount - 1 && !(dgv.Rows[e.RowIndex + 1] is ConditionAndDataGridViewRow));

                switch (e.ColumnIndex)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        if (e.ColumnIndex == 1)
                        {
                            e.Graphics.DrawLine(Pens.Green, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Left, e.CellBounds.Bottom - 1);
                        }
                        if (cellBoxTop)
                        {
                            e.Graphics.DrawLine(Pens.Green, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Top);
                        }

                        if (cellBoxBottom)
                        {
                            e.Graphics.DrawLine(Pens.Green, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                        }

                        if (e.ColumnIndex == 4)
                        {
                            e.Graphics.DrawLine(Pens.Green, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                        }

                        break;
                    default:
                        break;
                }
                // Marks the cell as painted so the grid skips its default drawing of condition
                // cells.
                e.Handled = true;
            }
        }

        private void dgv_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Shows a hand cursor over the condition cell (column 4) of condition rows, where the
            // user changes the condition.
            dgv.Cursor = e.ColumnIndex == 4 && dgv.Rows[e.RowIndex] is ConditionAndDataGridViewRow ? Cursors.Hand : Cursors.Default;
        }

        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Delete key removes rows; a key press with any modifier is ignored.
            if (dgv.SelectedRows.Count > 0 && e.KeyCode == Keys.Delete && e.Modifiers == 0)
            {
                RemoveCondition();
            }
        }

        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            // Add and remove availability depends on the selected group, so it is recomputed on
            // every selection change.
            SetButtonsEnabled();
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Clears the name error as soon as the user edits the name again.
            errProvider.SetError(lblName, String.Empty);
        }
        #endregion

        #region Windows Forms Designer generated code

        #region InitializeComponent
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode muss nicht
        /// mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            var lblOutputType = new System.Windows.Forms.Label();
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblName = new System.Windows.Forms.Label();
            this.tsButtons = new GardeVik.MSRToolStrip();
            this.tsbAddOR = new System.Windows.Forms.ToolStripButton();
            this.tsbAddAND = new System.Windows.Forms.ToolStripButton();
            this.tsbRemoveCondition = new System.Windows.Forms.ToolStripButton();
            this.lblOnTime = new System.Windows.Forms.Label();
            this.lblOffTime = new System.Windows.Forms.Label();
            this.nudOnTime = new GardeVik.MSRNumericUpDown();
            this.cmbOutput = new System.Windows.Forms.ComboBox();
            this.nudOffTime = new GardeVik.MSRNumericUpDown();
            this.tbName = new GardeVik.MSRTextBox();
            this.dgv = new GardeVik.MSRDataGridView();
            this.clmOr = new System.Windows.Forms.DataGridViewImageColumn();
            this.clmAnd = new System.Windows.Forms.DataGridViewImageColumn();
            this.clmChannel = new ChannelComboBoxColumn();
            this.clmSign = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCondition = new BooleanTextBoxColumn();
            this.pnlPage2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblOnTimeUnit = new System.Windows.Forms.Label();
            this.lblOffTimeUnit = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlPage1 = new System.Windows.Forms.Panel();
            this.tsButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOnTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.pnlPage2.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.pnlPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.TabIndex = 0;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 388);
            this.pnlBottom.TabIndex = 2;
            // 
            // lblOutputType
            // 
            lblOutputType.AutoSize = true;
            lblOutputType.Location = new System.Drawing.Point(0, 3);
            lblOutputType.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            lblOutputType.Name = "lblOutputType";
            lblOutputType.Size = new System.Drawing.Size(106, 13);
            lblOutputType.TabIndex = 0;
            lblOutputType.Text = "Output &configuration:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(13, 15);
            this.lblName.Margin = new System.Windows.Forms.Padding(3, 5, 16, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Name:";
            // 
            // tsButtons
            // 
            this.tsButtons.AutoSize = false;
            this.tsButtons.CanOverflow = false;
            this.tsButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddOR,
            this.tsbAddAND,
            this.tsbRemoveCondition});
            this.tsButtons.Location = new System.Drawing.Point(0, 0);
            this.tsButtons.Name = "tsButtons";
            this.tsButtons.Size = new System.Drawing.Size(187, 25);
            this.tsButtons.Stretch = true;
            this.tsButtons.TabIndex = 0;
            // 
            // tsbAddOR
            // 
            this.tsbAddOR.Enabled = false;
            this.tsbAddOR.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddOR.Name = "tsbAddOR";
            this.tsbAddOR.Size = new System.Drawing.Size(52, 22);
            this.tsbAddOR.Text = "Add &OR";
            this.tsbAddOR.Click += new System.EventHandler(this.BtnAddOrClick);
            // 
            // tsbAddAND
            // 
            this.tsbAddAND.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddAND.Name = "tsbAddAND";
            this.tsbAddAND.Size = new System.Drawing.Size(61, 22);
            this.tsbAddAND.Text = "Add &AND";
            this.tsbAddAND.Click += new System.EventHandler(this.BtnAddAndClick);
            // 
            // tsbRemoveCondition
            // 
            this.tsbRemoveCondition.Enabled = false;
            this.tsbRemoveCondition.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemoveCondition.Name = "tsbRemoveCondition";
            this.tsbRemoveCondition.Size = new System.Drawing.Size(54, 22);
            this.tsbRemoveCondition.Text = "&Remove";
            this.tsbRemoveCondition.Click += new System.EventHandler(this.BtnRemoveConditionClick);
            // 
            // lblOnTime
            // 
            this.lblOnTime.AutoSize = true;
            this.lblOnTime.Location = new System.Drawing.Point(0, 52);
            this.lblOnTime.Margin = new System.Windows.Forms.Padding(0, 6, 0, 3);
            this.lblOnTime.Name = "lblOnTime";
            this.lblOnTime.Size = new System.Drawing.Size(79, 13);
            this.lblOnTime.TabIndex = 2;
            this.lblOnTime.Text = "O&n time in [ms]:";
            // 
            // lblOffTime
            // 
            this.lblOffTime.AutoSize = true;
            this.lblOffTime.Location = new System.Drawing.Point(0, 100);
            this.lblOffTime.Margin = new System.Windows.Forms.Padding(0, 6, 0, 3);
            this.lblOffTime.Name = "lblOffTime";
            this.lblOffTime.Size = new System.Drawing.Size(79, 13);
            this.lblOffTime.TabIndex = 5;
            this.lblOffTime.Text = "O&ff time in [ms]:";
            // 
            // nudOnTime
            // 
            this.nudOnTime.Location = new System.Drawing.Point(0, 71);
            this.nudOnTime.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudOnTime.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nudOnTime.Name = "nudOnTime";
            this.nudOnTime.Size = new System.Drawing.Size(106, 20);
            this.nudOnTime.TabIndex = 3;
            this.nudOnTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOnTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // cmbOutput
            // 
            this.pnlPage2.SetColumnSpan(this.cmbOutput, 3);
            this.cmbOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutput.Location = new System.Drawing.Point(0, 22);
            this.cmbOutput.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cmbOutput.Name = "cmbOutput";
            this.cmbOutput.Size = new System.Drawing.Size(180, 21);
            this.cmbOutput.TabIndex = 1;
            this.cmbOutput.SelectedIndexChanged += new System.EventHandler(this.CmbOutputSelectedIndexChanged);
            // 
            // nudOffTime
            // 
            this.nudOffTime.Location = new System.Drawing.Point(0, 119);
            this.nudOffTime.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nudOffTime.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nudOffTime.Name = "nudOffTime";
            this.nudOffTime.Size = new System.Drawing.Size(106, 20);
            this.nudOffTime.TabIndex = 6;
            this.nudOffTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOffTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // tbName
            // 
            this.tbName.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbName.Location = new System.Drawing.Point(206, 13);
            this.tbName.MnemonicControl = this.lblName;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(405, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgv.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.ColumnHeadersVisible = false;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmOr,
            this.clmAnd,
            this.clmChannel,
            this.clmSign,
            this.clmCondition});
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv.Location = new System.Drawing.Point(0, 25);
            this.dgv.MultiSelect = false;
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.dgv.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);
            this.dgv.RowTemplate.Height = 26;
            this.dgv.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv.ShowCellErrors = false;
            this.dgv.ShowEditingIcon = false;
            this.dgv.ShowRowErrors = false;
            this.dgv.Size = new System.Drawing.Size(187, 252);
            this.dgv.TabIndex = 1;
            this.dgv.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_CellMouseMove);
            this.dgv.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_CellPainting);
            this.dgv.SelectionChanged += new System.EventHandler(this.dgv_SelectionChanged);
            this.dgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_KeyDown);
            // 
            // clmOr
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            this.clmOr.DefaultCellStyle = dataGridViewCellStyle1;
            this.clmOr.HeaderText = "";
            this.clmOr.MinimumWidth = 30;
            this.clmOr.Name = "clmOr";
            this.clmOr.ReadOnly = true;
            this.clmOr.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmOr.Width = 30;
            // 
            // clmAnd
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Window;
            this.clmAnd.DefaultCellStyle = dataGridViewCellStyle3;
            this.clmAnd.HeaderText = "";
            this.clmAnd.MinimumWidth = 30;
            this.clmAnd.Name = "clmAnd";
            this.clmAnd.ReadOnly = true;
            this.clmAnd.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmAnd.Width = 30;
            // 
            // clmChannel
            // 
            this.clmChannel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmChannel.HeaderText = "";
            this.clmChannel.MinimumWidth = 160;
            this.clmChannel.Name = "clmChannel";
            this.clmChannel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // clmSign
            // 
            this.clmSign.HeaderText = "";
            this.clmSign.MinimumWidth = 20;
            this.clmSign.Name = "clmSign";
            this.clmSign.ReadOnly = true;
            this.clmSign.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmSign.Width = 20;
            // 
            // clmCondition
            // 
            this.clmCondition.HeaderText = "";
            this.clmCondition.MinimumWidth = 80;
            this.clmCondition.Name = "clmCondition";
            this.clmCondition.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmCondition.Width = 80;
            // 
            // pnlPage2
            // 
            this.pnlPage2.AutoSize = true;
            this.pnlPage2.ColumnCount = 3;
            this.pnlPage2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlPage2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlPage2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlPage2.Controls.Add(this.nudOffTime, 0, 5);
            this.pnlPage2.Controls.Add(this.nudOnTime, 0, 3);
            this.pnlPage2.Controls.Add(this.lblOffTime, 0, 4);
            this.pnlPage2.Controls.Add(lblOutputType, 0, 0);
            this.pnlPage2.Controls.Add(this.cmbOutput, 0, 1);
            this.pnlPage2.Controls.Add(this.lblOnTime, 0, 2);
            this.pnlPage2.Controls.Add(this.lblOnTimeUnit, 1, 3);
            this.pnlPage2.Controls.Add(this.lblOffTimeUnit, 1, 5);
            this.pnlPage2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPage2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.pnlPage2.Location = new System.Drawing.Point(206, 39);
            this.pnlPage2.Name = "pnlPage2";
            this.pnlPage2.RowCount = 6;
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlPage2.Size = new System.Drawing.Size(405, 277);
            this.pnlPage2.TabIndex = 1;
            // 
            // lblOnTimeUnit
            // 
            this.lblOnTimeUnit.AutoSize = true;
            this.lblOnTimeUnit.Location = new System.Drawing.Point(109, 74);
            this.lblOnTimeUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOnTimeUnit.Name = "lblOnTimeUnit";
            this.lblOnTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblOnTimeUnit.TabIndex = 4;
            this.lblOnTimeUnit.Text = "ms";
            // 
            // lblOffTimeUnit
            // 
            this.lblOffTimeUnit.AutoSize = true;
            this.lblOffTimeUnit.Location = new System.Drawing.Point(109, 122);
            this.lblOffTimeUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOffTimeUnit.Name = "lblOffTimeUnit";
            this.lblOffTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblOffTimeUnit.TabIndex = 7;
            this.lblOffTimeUnit.Text = "ms";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlPage1, 0, 2);
            this.tlpMain.Controls.Add(this.pnlPage2, 1, 2);
            this.tlpMain.Controls.Add(this.tbName, 1, 0);
            this.tlpMain.Controls.Add(this.lblName, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(0, 59);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(10);
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(624, 329);
            this.tlpMain.TabIndex = 1;
            // 
            // pnlPage1
            // 
            this.pnlPage1.Controls.Add(this.dgv);
            this.pnlPage1.Controls.Add(this.tsButtons);
            this.pnlPage1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPage1.Location = new System.Drawing.Point(13, 39);
            this.pnlPage1.Name = "pnlPage1";
            this.pnlPage1.Size = new System.Drawing.Size(187, 277);
            this.pnlPage1.TabIndex = 0;
            // 
            // ConditionalCombinationSourceDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Buttons = ((GardeVik.DialogForm.ButtonsType)((GardeVik.DialogForm.ButtonsType.Cancel | GardeVik.DialogForm.ButtonsType.OK | GardeVik.DialogForm.ButtonsType.Apply | GardeVik.DialogForm.ButtonsType.Save)));
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.tlpMain);
            this.DescriptionText = "Combine multiple conditions. ";
            this.HeaderText = "Create / edit condition combination";
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "ConditionalCombinationSourceDlg";
            this.Text = "Create / edit condition combination";
            this.ButtonClicked += new System.EventHandler(this.ConditionalCombinationSourceDlgButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.tsButtons.ResumeLayout(false);
            this.tsButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOnTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.pnlPage2.ResumeLayout(false);
            this.pnlPage2.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pnlPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Controls created in InitializeComponent; the code above reads and changes dgv, tbName,
        /// cmbOutput, the time inputs and the toolbar buttons.
        /// </summary>
        private GardeVik.MSRNumericUpDown nudOnTime;
        private GardeVik.MSRNumericUpDown nudOffTime;
        private GardeVik.MSRTextBox tbName;
        private System.Windows.Forms.Label lblOnTime;
        private System.Windows.Forms.Label lblOffTime;
        private System.Windows.Forms.ToolStripButton tsbAddOR;
        private System.Windows.Forms.ToolStripButton tsbRemoveCondition;
        private System.Windows.Forms.ToolStripButton tsbAddAND;
        private GardeVik.MSRDataGridView dgv;
        private System.Windows.Forms.DataGridViewImageColumn clmOr;
        private System.Windows.Forms.DataGridViewImageColumn clmAnd;
        private ChannelComboBoxColumn clmChannel;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSign;
        private BooleanTextBoxColumn clmCondition;
        private System.Windows.Forms.Label lblOnTimeUnit;
        private System.Windows.Forms.Label lblOffTimeUnit;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlPage1;
        private System.Windows.Forms.TableLayoutPanel pnlPage2;
        private GardeVik.MSRToolStrip tsButtons;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ComboBox cmbOutput;

        #endregion
    }
}
