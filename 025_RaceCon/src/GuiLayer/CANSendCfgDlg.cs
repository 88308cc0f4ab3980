/*
 * Edits the list of CAN send message definitions held in the supplied CANSendCfgData, one CANData
 * per list view row, with the row's Tag pointing at its CANData. OnLoad fills the fixed combo
 * boxes and the message list, then loads the selected message into the fields with
 * updateUIFromData. Edits to any field go through onUIChanged, which redraws the graphical byte
 * control and writes every field back with updateDataFromUI. mInitialized is the shared guard: it
 * stays cleared while fields are filled, so the change events raised during loading do not write
 * half-loaded values back. Additions and removals on CANChannelList happen under a lock on that
 * list, and the footer buttons add a new message or send the selected one once through CANDevice.
 */
using System;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using GardeVik;
using App.Properties;

namespace RaceCon.GuiLayer
{
    public partial class CANSendCfgDlg : DialogForm
    {
        /// <summary>
        /// False until OnLoad has filled every control, and cleared again for the duration of
        /// updateUIFromData; updateDataFromUI, bNew_Click, the ItemCheck handler and
        /// ctrlCanCfg_onDataChanged all return early while it is false.
        /// </summary>
        private bool mInitialized;
        /// <summary>
        /// Assigned only by the data constructor; OnLoad and the handlers read mData.CANChannelList
        /// with no null check, so the dialog must be created through that constructor.
        /// </summary>
        private readonly CANSendCfgData mData;

        public CANSendCfgDlg()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so it replaces the designer's Help button; Custom1
            // and Custom2 are dispatched by tag in CANSendCfgDlg_ButtonClicked.
            Buttons = DialogForm.ButtonsType.Cancel | DialogForm.ButtonsType.Custom1 | DialogForm.ButtonsType.Custom2;
            SetButtonText(DialogForm.ButtonsType.Cancel, Resources.strClose);
            SetButtonText(DialogForm.ButtonsType.Custom1, "&New");
            SetButtonText(DialogForm.ButtonsType.Custom2, "&Test");
        }

        public CANSendCfgDlg(CANSendCfgData data)
            : this()
        {
            mData = data;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Index equals value for 0..7 in both boxes; cbRowCtr gets an extra "none" at index 8,
            // which is stored as 0xFF in the data.
            for (int i = 0; i < 8; i++)
            {
                cbStart.Items.Add(i.ToString());
                cbRowCtr.Items.Add(i.ToString());
            }
            cbRowCtr.Items.Add("none");

            // 256 hex entries, so SelectedIndex is the CtrVal byte itself, for example index 26
            // shows "1A".
            for (int i = 0; i <= 255; i++)
            {
                cbCtrVal.Items.Add(i.ToString("X2"));
            }

            // Combo order follows the description array, and the code casts SelectedIndex straight
            // to and from these enums, so entry i stands for enum value i.
            string[] items = EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.Timing));
            for (int i = 0; i < items.Length; i++)
            {
                cbTiming.Items.Add(items[i]);
            }
            items = EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueLength));
            for (int i = 0; i < items.Length; i++)
            {
                cbLength.Items.Add(items[i]);
            }
            items = EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueType));
            for (int i = 0; i < items.Length; i++)
            {
                cbValue.Items.Add(items[i]);
            }
            items = EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueAlgorithmType));
            for (int i = 0; i < items.Length; i++)
            {
                cbVariableValueTpe.Items.Add(items[i]);
            }
            lvDefinedMessages.BeginUpdate();
            // Read under the same lock used for adds and removes in this dialog.
            lock (mData.CANChannelList)
            {
                for (int i = 0; i < mData.CANChannelList.Count; i++)
                {
                    CANSendCfgData.CANData item = mData.CANChannelList[i];
                    ListViewItem lvi = new ListViewItem(item.ToString());
                    lvi.Checked = item.Active;
                    lvi.Tag = item;
                    lvDefinedMessages.Items.Add(lvi);
                }
                // A width of -1 sizes the column to its longest entry.
                lvDefinedMessages.Columns[0].Width = -1;
                if (mData.CANChannelList.Count > 0)
                {
                    // This raises SelectedIndexChanged, but mInitialized is still false, so the
                    // fields are filled by the explicit updateUIFromData call below instead.
                    lvDefinedMessages.SelectedIndices.Add(0);
                }
            }
            lvDefinedMessages.EndUpdate();
            mInitialized = true;
            updateUIFromData();
        }

        /// <summary>
        /// Updates the UI from the data.
        /// </summary>
        private void updateUIFromData()
        {
            if (!mInitialized)
            {
                return;
            }
            try
            {
                // Every assignment below raises a control event that reaches onUIChanged; with the
                // flag cleared, updateDataFromUI returns early, although onUIChanged still updates
                // ctrlCanCfg for start, row counter and length.
                mInitialized = false;

                //Get the selected item from the defined list
                ListViewItem lvi = lvDefinedMessages.SelectedIndices.Count > 0 ?
                                    lvDefinedMessages.Items[lvDefinedMessages.SelectedIndices[0]] : null;
                // With no selection the fields keep their old contents and only Test is disabled;
                // the finally block still restores the flag.
                if (lvi == null)
                {
                    SetButtonState(ButtonsType.Custom2, false);
                    return;
                }
                CANSendCfgData.CANData data = lvi.Tag as CANSendCfgData.CANData;
                //Now the fields
                tbLabel.Text = data.Name;
                // Bit 31 marks an extended ID, for example 0x80000123 checks the box and shows
                // 0x123. The maximum is set before the value, because NumericUpDown rejects a
                // value outside its range.
                cbExtendedId.Checked = (data.Id & 0x80000000U) != 0;
                nudId.Maximum = cbExtendedId.Checked ? 0x1FFFFFFF : 0x7FFU;
                nudId.Value = data.Id & 0x7FFFFFFF;
                nudValue.Value = (decimal)data.Value;
                cbStart.SelectedIndex = data.Start;
                // Lengths 1, 2 and 4 map to indices 0, 1 and 2; any other length leaves cbLength
                // unchanged.
                switch (data.Length)
                {
                    case 1:
                        cbLength.SelectedIndex = 0;
                        break;
                    case 2:
                        cbLength.SelectedIndex = 1;
                        break;
                    case 4:
                        cbLength.SelectedIndex = 2;
                        break;
                }
                // Values 0..7 select the same index; anything above, including 0xFF, shows "none".
                if (data.RowCtr < 8)
                {
                    cbRowCtr.SelectedIndex = data.RowCtr;
                }
                else
                {
                    cbRowCtr.SelectedIndex = 8;
                }
                cbCtrVal.SelectedIndex = data.CtrVal;
                // CtrVal is editable only when a row counter is set, and the graphical control
                // gets -1 for "none".
                cbCtrVal.Enabled = data.RowCtr < 0xFF;
                ctrlCanCfg.setRowCtrStartPosition(data.RowCtr < 0xFF ? cbRowCtr.SelectedIndex : -1);
                switch (data.Endianess)
                {
                    case CANSendCfgData.Endianess.LittleEndian:
                        rbLittleEndian.Checked = true;
                        break;
                    case CANSendCfgData.Endianess.BigEndian:
                        rbBigEndian.Checked = true;
                        break;
                }

                cbValue.SelectedIndex = (int)data.ValueType;
                cbTiming.SelectedIndex = (int)data.ValueTiming;
                cbVariableValueTpe.SelectedIndex = (int)data.ValueAlgorithm;
                nudVariableFactor.Value = (decimal)data.ValueFactor;
                nudVariableOffset.Value = (decimal)data.ValueOffset;
                // Both panels sit at the same spot in the layout, and exactly one of them is
                // visible.
                pnlVariableValue.Visible = !(pnlFixedValue.Visible =
                    data.ValueType == CANSendCfgData.ValueType.Fixed);

                // Test is offered only for messages whose checkbox is cleared.
                SetButtonState(ButtonsType.Custom2, !data.Active);
            }
            finally
            {
                mInitialized = true;
            }
        }

        /// <summary>
        /// Updates the data from the ui.
        /// </summary>
        private void updateDataFromUI()
        {
            // Also skips while updateUIFromData runs, because that method clears mInitialized.
            if (!mInitialized || lvDefinedMessages.SelectedIndices.Count == 0)
            {
                return;
            }

            //Get the selected item from the defined list
            ListViewItem lvi = lvDefinedMessages.SelectedItems[0];
            CANSendCfgData.CANData data = lvi.Tag as CANSendCfgData.CANData;
            // Row check state is copied too, in addition to the ItemCheck handler.
            data.Active = lvi.Checked;
            data.Name = tbLabel.Text;
            // This puts the extended flag back into bit 31, the reverse of the split done when
            // loading. The limit follows the Extended ID box first.
            nudId.Maximum = cbExtendedId.Checked ? 0x1FFFFFFF : 0x7FFU;
            // Example: Extended ID checked with 0x123 in the box gives 0x80000123.
            data.Id = (uint)(uint)nudId.Value | (uint)(cbExtendedId.Checked ? 0x80000000 : 0);
            data.Endianess = rbBigEndian.Checked ? CANSendCfgData.Endianess.BigEndian : CANSendCfgData.Endianess.LittleEndian;
            data.Start = (byte)cbStart.SelectedIndex;
            // Reverse of the length mapping in updateUIFromData; other indices keep the old
            // length.
            switch (cbLength.SelectedIndex)
            {
                case 0:
                    data.Length = 1;
                    break;
                case 1:
                    data.Length = 2;
                    break;
                case 2:
                    data.Length = 4;
                    break;
            }
            // Index 8, "none", becomes 0xFF, which updateUIFromData maps back to index 8.
            data.RowCtr = (byte)cbRowCtr.SelectedIndex;
            if (data.RowCtr > 7)
            {
                data.RowCtr = 0xFF;
            }
            cbCtrVal.Enabled = data.RowCtr < 0xFF;
            data.CtrVal = (byte)cbCtrVal.SelectedIndex;

            data.ValueType = (CANSendCfgData.ValueType)cbValue.SelectedIndex;
            // Value is overwritten only for the Fixed type, while algorithm, factor and offset are
            // saved for every type.
            if (data.ValueType == CANSendCfgData.ValueType.Fixed)
            {
                data.Value = (double)nudValue.Value;
            }
            data.ValueAlgorithm = (CANSendCfgData.ValueAlgorithmType)cbVariableValueTpe.SelectedIndex;
            data.ValueFactor = (double)nudVariableFactor.Value;
            data.ValueOffset = (double)nudVariableOffset.Value;
            data.ValueTiming = (CANSendCfgData.Timing)cbTiming.SelectedIndex;
            // Toggle visible flag, inverse visible flag for other bloc.
            pnlVariableValue.Visible = !(pnlFixedValue.Visible =
                data.ValueType == CANSendCfgData.ValueType.Fixed);

            //Update the item name.
            lvi.Text = data.ToString();
        }

        /// <summary>
        /// Creates a CANData with a name taken from getNewCANChannelName, adds it to the shared
        /// list under the lock, then adds a tagged row for it.
        /// </summary>
        private void bNew_Click(object sender, EventArgs e)
        {
            if (!mInitialized)
            {
                return;
            }
            CANSendCfgData.CANData data = new CANSendCfgData.CANData(mData.CANChannelList.getNewCANChannelName());
            lock (mData.CANChannelList)
            {
                mData.CANChannelList.Add(data);
            }
            ListViewItem lvi = new ListViewItem(data.ToString());
            lvi.Checked = data.Active;
            lvi.Tag = data;
            lvDefinedMessages.Items.Add(lvi);
            // Re-sizes the column, since the new name may be the longest one.
            lvDefinedMessages.Columns[0].Width = -1;
            // Selecting the row raises SelectedIndexChanged, which loads the new message into the
            // fields.
            lvi.Selected = true;
        }

        /// <summary>
        /// Called when the Graphical CAN config control data changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCanCfg_onDataChanged(object sender, EventArgs e)
        {
            // Mirrors a change made on the graphical control back into the combos; setting their
            // SelectedIndex raises onUIChanged, which stores the change. Span is EndPosition.Y -
            // StartPosition.Y + 1, for example start 2 and end 3 give 2, which is index 1. Spans
            // of 3 or more than 4 leave cbLength unchanged.
            if (!mInitialized)
            {
                return;
            }
            cbStart.SelectedIndex = ctrlCanCfg.StartPosition.Y;
            switch (ctrlCanCfg.EndPosition.Y - ctrlCanCfg.StartPosition.Y + 1)
            {
                case 1:
                    cbLength.SelectedIndex = 0;
                    break;
                case 2:
                    cbLength.SelectedIndex = 1;
                    break;
                case 4:
                    cbLength.SelectedIndex = 2;
                    break;
            }
        }

        /// <summary>
        /// Also fires when the selection is cleared, and updateUIFromData then only disables Test.
        /// </summary>
        private void lvDefinedMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateUIFromData();
        }

        /// <summary>
        /// Shared ValueChanged, SelectedIndexChanged, CheckedChanged and TextChanged handler for
        /// the editable fields. It has no guard of its own, so the graphical control follows the
        /// combos even while a message is being loaded; the data write at the end is guarded.
        /// </summary>
        private void onUIChanged(object sender, EventArgs e)
        {
            if (sender == cbStart)
            {// Change start position.
                // update can bus graphical control.
                ctrlCanCfg.setStartPosition(cbStart.SelectedIndex);
            }
            else if (sender == cbRowCtr)
            {
                // Row Ctr can be out of bound
                ctrlCanCfg.setRowCtrStartPosition(cbRowCtr.SelectedIndex < 8 ? cbRowCtr.SelectedIndex : -1);
            }
            else if (sender == cbLength)
            {// Change length.
                // update can bus graphical control.
                switch (cbLength.SelectedIndex)
                {
                    // Byte order has no meaning for one byte, so the panel is disabled; for 2 and
                    // 4 bytes it is enabled only in byte mode.
                    case 0:
                        ctrlCanCfg.setLength(1);
                        pnlEndianess.Enabled = false;
                        break;
                    case 1:
                        ctrlCanCfg.setLength(2);
                        pnlEndianess.Enabled = rbByte.Checked;
                        break;
                    case 2:
                        ctrlCanCfg.setLength(4);
                        pnlEndianess.Enabled = rbByte.Checked;
                        break;
                    default:
                        break;
                }
            }
            else if (sender == rbByte || sender == rbBit)
            {
                // update can bus graphical control.
                ctrlCanCfg.ByteMode = rbByte.Checked;
                // Only the four-byte index is re-evaluated here; for two bytes the panel keeps its
                // state until cbLength changes again.
                if (cbLength.SelectedIndex > 1)
                {
                    pnlEndianess.Enabled = rbByte.Checked;
                }
            }
            // Runs last so the stored message reflects the controls after the graphical updates
            // above.
            updateDataFromUI();
        }

        private void lvDefinedMessages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the row's Checked changes, so e.NewValue is the value to
            // store; no-change and negative-index events are skipped.
            if (!mInitialized || e.Index < 0 || e.CurrentValue == e.NewValue)
            {
                return;
            }
            lock (mData.CANChannelList)
            {
                CANSendCfgData.CANData data = lvDefinedMessages.Items[e.Index].Tag as CANSendCfgData.CANData;
                // Sets Active from the new check state, then enables Test only when the message is
                // now inactive.
                SetButtonState(ButtonsType.Custom2, !(data.Active = e.NewValue == CheckState.Checked));
            }
        }

        private void lvDefinedMessages_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Delete with a selected row removes the message from the shared list first, under the
            // lock, and then removes its row.
            if (e.KeyData != Keys.Delete || lvDefinedMessages.SelectedIndices.Count == 0)
            {
                return;
            }
            ListViewItem lvi = lvDefinedMessages.Items[lvDefinedMessages.SelectedIndices[0]];
            lock (mData.CANChannelList)
            {
                mData.CANChannelList.Remove(lvi.Tag as CANSendCfgData.CANData);
            }
            lvDefinedMessages.Items.Remove(lvi);
        }

        private void bTest_Click(object sender, EventArgs e)
        {
            // Builds one frame from the selected row's CANData and writes it through the CANDevice
            // instance; Test is disabled when nothing is selected, so SelectedItems[0] is expected
            // to exist.
            DeviceLayer.Cpal.T_CAN_DATA msg;
            CANSendCfgData.buildCANMessage(lvDefinedMessages.SelectedItems[0].Tag as CANSendCfgData.CANData, out msg);
            CANDevice.Instance.writeMessage(ref msg);
        }

        private void CANSendCfgDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The footer button's Tag holds its ButtonsType; Cancel is not handled here.
            switch ((ButtonsType)((Button)sender).Tag)
            {
                case ButtonsType.Custom1:
                    bNew_Click(sender, e);
                    break;
                case ButtonsType.Custom2:
                    bTest_Click(sender, e);
                    break;
            }
        }
    }
}
