/*
 * Provides a wizard page for a gear lookup: an input channel, a one-character default output, and
 * a grid that maps input values to single output characters. InitPanel copies the wizard data into
 * the controls and fills the channel list. IsInputValid marks missing entries when moving forward,
 * and BeforePanelLeave writes the controls back into the same wizard data object. OnLoad reads a
 * row limit from an A2L characteristic, and the grid's event handlers switch the add-row
 * placeholder against that limit. Further handlers filter keystrokes and text in the cell editor;
 * they are attached when the editor opens and detached when a cell value changes.
 */
using GardeVik;
using RaceCon.A2L;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal class PanelGearLookupSource : PanelWizardBase
    {
        /// <summary>
        /// Upper bound on grid rows, taken from the A2L characteristic's Number in OnLoad. It stays
        /// 0 until then, so the row handlers compare against 0 if they fire earlier.
        /// </summary>
        private int mMaxMappings;
        private IContainer components;
        private MSRErrorProvider mErrorProvider;
        private ComboBoxEdit cmbInputChannel;
        private MSRTextBox tbxDefaultOutput;
        private Label lblDefaultOutput;
        private DataGridView dgvMapping;
        private Label lblMapping;
        private DataGridViewTextBoxColumn colInputValue;
        private DataGridViewTextBoxColumn colOutPutChar;

        /// <summary>
        /// Constructor.
        /// </summary>
		public PanelGearLookupSource() : base()
        {
            this.InitializeComponent();

            cmbInputChannel.Tag = typeof(InputChannelRef);
            dgvMapping.Tag = typeof(GearLookupTable);

            // Workaround
            dgvMapping.KeyDown += new KeyEventHandler(this.EditingControl_KeyDown);

        } // PanelGearLookupSource


        /// <summary>
        /// Cast with as, so this is null when the wizard holds another data type; every member
        /// below dereferences it without a check.
        /// </summary>
        internal GearLookupSourceWizardData GearLookupSourceWizardData
        {
            get { return this.WizardData as GearLookupSourceWizardData; }
        }


        public override void InitPanel()
        {
            // BeforePanelLeave stores only the first character of the box text, so this
            // round-trips a single character.
            tbxDefaultOutput.Text = GearLookupSourceWizardData.DefaultOutput.ToString();

            // Rows are appended to whatever the grid already holds; the grid is not cleared here.
            for (int i = 0; i < GearLookupSourceWizardData.MappingList.Count; i++)
            {
                this.dgvMapping.Rows.Add(new object[]
                {
                    GearLookupSourceWizardData.MappingList[i].InValue,
                    GearLookupSourceWizardData.MappingList[i].OutValue
                });
            }

            // The device is cast to Platform with as and used directly. The result is copied into
            // a List<object> for fillItemList.
            var availableGearChannels = new List<object>((GearLookupSourceWizardData.Device as Platform).getAvailableGearInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, GearLookupSourceWizardData.MeasSource).ToArray());
            cmbInputChannel.fillItemList(availableGearChannels);

            // Set after the list is filled, so the stored channel has an item to match.
            cmbInputChannel.SelectedItem = GearLookupSourceWizardData.InputChannel;

        } // InitPanel


        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips all checks, so incomplete entries are still written back by
            // BeforePanelLeave, which runs for every action.
            if (action == LeaveAction.Previous)
            { return true; }
            else
            {
                bool isValid = true;
                // Only the combo's error is reset here; the default-output error is reset in
                // tbxDefaultOutput_TextChanged once text is entered.
                this.mErrorProvider.SetError(this.cmbInputChannel, string.Empty);

                if (cmbInputChannel.SelectedItem == null)
                {
                    this.mErrorProvider.SetError(this.cmbInputChannel, "Select an input channel for the gear lookup table.");
                    isValid = false;
                }
                if (this.tbxDefaultOutput.Text.Length == 0)
                {
                    this.mErrorProvider.SetError(this.tbxDefaultOutput, "Enter a default output value for the gear lookup table.");
                    isValid = false;
                }
                // With AllowUserToAddRows on, a grid holding only the placeholder has one row and
                // no real mappings. Rows[0] is the placeholder in that case and takes the error
                // text; an empty grid has no row to take it and fails all the same.
                if ((dgvMapping.Rows.Count == 0 && !dgvMapping.AllowUserToAddRows) || (dgvMapping.Rows.Count == 1 && dgvMapping.AllowUserToAddRows))
                {
                    dgvMapping.ShowRowErrors = true;
                    if (dgvMapping.Rows.Count > 0)
                    {
                        dgvMapping.Rows[0].ErrorText = "Enter mappings for the gear lookup table.";
                    }
                    isValid = false;
                }

                // The last row is skipped while AllowUserToAddRows is on because it is the new-row
                // placeholder. Example: 3 rows with adding allowed means rows 0 and 1 are checked.
                for (int i = 0; i < dgvMapping.Rows.Count; i++)
                {
                    if ((dgvMapping.AllowUserToAddRows && (i == dgvMapping.Rows.Count - 1)))
                    { break; }

                    var value = dgvMapping.Rows[i].Cells[0].Value;
                    var output = dgvMapping.Rows[i].Cells[1].Value;
                    // Never-edited cells hold null. A complete row has its ErrorText cleared, so a
                    // corrected row loses its marker on the next check.
                    if (value == null && output == null)
                    {
                        // dgvMapping_EditingControlShowing turns ShowRowErrors off again, so
                        // markers stay visible only until the user starts editing.
                        dgvMapping.ShowRowErrors = true;
                        dgvMapping.Rows[i].ErrorText = Resources.strInputOutputValueInvalid;
                        isValid = false;
                    }
                    else if (value == null)
                    {
                        dgvMapping.ShowRowErrors = true;
                        dgvMapping.Rows[i].ErrorText = Resources.strInputValueInvalid;
                        isValid = false;
                    }
                    else if (output == null)
                    {
                        dgvMapping.ShowRowErrors = true;
                        dgvMapping.Rows[i].ErrorText = Resources.strOutputValueInvalid;
                        isValid = false;
                    }
                    else
                    {
                        dgvMapping.Rows[i].ErrorText = string.Empty;
                    }
                }

                return isValid;
            }

        } // IsInputValid


        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // Gives null when nothing is selected, which can happen when leaving with Previous.
            GearLookupSourceWizardData.InputChannel = cmbInputChannel.SelectedItem as Channel;

            // Empty text leaves the previous DefaultOutput in place; otherwise the first character
            // is kept, and MaxLength 1 limits the box to that character anyway.
            if (tbxDefaultOutput.Text.Length > 0)
            { GearLookupSourceWizardData.DefaultOutput = tbxDefaultOutput.Text[0]; }

            // The list is rebuilt from the grid on every leave. Rows with a null input or an empty
            // output are dropped without notice, and this includes the placeholder. The input
            // stays a string and the output keeps its first character: a row ("-3", "R") becomes
            // GearLookupItem("-3", 'R').
            GearLookupSourceWizardData.MappingList.Clear();
            for (int i = 0; i < dgvMapping.Rows.Count; i++)
            {
                if (dgvMapping.Rows[i].Cells[0].Value != null && dgvMapping.Rows[i].Cells[1].Value != null && dgvMapping.Rows[i].Cells[1].Value.ToString().Length > 0)
                {
                    GearLookupSourceWizardData.MappingList.Add(new GearLookupItem(
                        dgvMapping.Rows[i].Cells[0].Value.ToString(),
                        dgvMapping.Rows[i].Cells[1].Value.ToString()[0]));
                }
            }
        } // BeforePanelLeave


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Replaces the DisableResizing mode that InitializeComponent sets.
            this.dgvMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // The characteristic is used without a null check, so a missing one throws on the next
            // line.
            A2LCharacteristic lookupTableChar = (GearLookupSourceWizardData.Device as Device).getA2LCharacteristic("Axx_0E_IN_VALUE");
            mMaxMappings = lookupTableChar.Number;

            // The placeholder is allowed while the row count does not exceed mMaxMappings.
            // Example: a limit of 4 with 3 rows allows adding. The delete and dirty-state handlers
            // below keep this in step afterwards.
            dgvMapping.AllowUserToAddRows = dgvMapping.Rows.Count <= mMaxMappings;
        }


        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            // Any change of channel removes the error message that IsInputValid set.
            this.mErrorProvider.SetError(this.cmbInputChannel, string.Empty);
        } // cmbInputChannel_ValueChanged


        private void cmbInputChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            var cmb = (sender as ComboBoxEdit);
            var boxElement = (cmb?.SelectedItem as BoxElement);
            // Both null-conditionals fall back to false, so a missing combo or a selection that is
            // not a BoxElement skips the refresh.
            bool didEdit = boxElement?.RequestEditing(sender) ?? false;
            if (didEdit)
            {
                // Redraws only after RequestEditing reports an edit, so the edited item is shown
                // current.
                cmb.Refresh();
            }
        } // cmbInputChannel_EditButton_Clicked


        private void tbxDefaultOutput_TextChanged(object sender, EventArgs e)
        {
            // Returns before chars[0] is indexed on empty text.
            if (((TextBox)sender).Text.Length == 0)
            { return; }

            if (sender is IMnemonicControl)
                this.mErrorProvider.SetError(this.tbxDefaultOutput, string.Empty);

            ((TextBox)sender).Text = ((TextBox)sender).Text.ToUpper();

            char[] chars = ((TextBox)sender).Text.ToCharArray();
            // After upper-casing, A to Z is kept. Any other first character is cleared only if it
            // sorts below '!' (space or control characters), so digits and punctuation remain. For
            // example, "a" becomes "A" and " " becomes "". The caret is then moved to the end
            // because replacing Text moves it.
            if (chars[0] < 'A' || chars[0] > 'Z')
            {
                if (chars[0] < '!' && !char.IsDigit(chars[0]))
                { ((TextBox)sender).Text = string.Empty; }
            }

            ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;

        } // tbxDefaultOutput_TextChanged


        private void dgvMapping_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // RowCount includes the placeholder. The placeholder is turned back on once a deletion
            // brings the count below the limit.
            if (dgvMapping.RowCount < mMaxMappings)
            { dgvMapping.AllowUserToAddRows = true; }
        }


        private void dgvMapping_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Fires when a cell starts changing. Once the count passes the limit, the placeholder
            // is removed so no further row can be started.
            if (dgvMapping.RowCount > mMaxMappings)
            { dgvMapping.AllowUserToAddRows = false; }
        }


        private void dgvMapping_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Pairs with the handlers added in dgvMapping_EditingControlShowing; removing them
            // here stops later edits from stacking further copies on the same editor.
            if (dgvMapping.EditingControl != null)
            {
                dgvMapping.EditingControl.KeyDown -= this.EditingControl_KeyDown;
                dgvMapping.EditingControl.TextChanged -= this.EditingControl_TextChanged;
            }
        } // dgvMapping_CellValueChanged


        private void dgvMapping_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            dgvMapping.EditingControl.KeyDown += new KeyEventHandler(this.EditingControl_KeyDown);
            dgvMapping.EditingControl.TextChanged += new EventHandler(this.EditingControl_TextChanged);
            // Hides the error markers from IsInputValid while a cell is being edited.
            dgvMapping.ShowRowErrors = false;
        } // dgvMapping_EditingControlShowing


        private void EditingControl_TextChanged(object sender, EventArgs e)
        {
            // Guards against there being no active editor, and against indexing inputText[0] on
            // empty text.
            if (dgvMapping.EditingControl == null || dgvMapping.EditingControl.Text.Length == 0)
            { return; }

            dgvMapping.EditingControl.Text = dgvMapping.EditingControl.Text.ToUpper();
            char[] inputText = dgvMapping.EditingControl.Text.ToCharArray();

            // In the input column, digits are kept, and '-' is kept only at position 0; other
            // characters are removed in place. Example: "X5" becomes "5".
            if (dgvMapping.CurrentCell.ColumnIndex == 0) //Input
            {
                for (int i = 0; i < inputText.Length; i++)
                {
                    if ((i == 0 && !char.IsDigit(inputText[i]) && inputText[i] != '-') || (i > 0 && !char.IsDigit(inputText[i])))
                    { if (i < dgvMapping.EditingControl.Text.Length) dgvMapping.EditingControl.Text = dgvMapping.EditingControl.Text.Remove(i, 1); continue; }
                }
            }
            else if (dgvMapping.CurrentCell.ColumnIndex == 1) //Output
            {
                // The output column is cut to one character. Its first character then follows the
                // same rule as the default-output box.
                if (inputText.Length > 1)
                { dgvMapping.EditingControl.Text = dgvMapping.EditingControl.Text.Substring(0, 1); }

                if (inputText[0] < 'A' || inputText[0] > 'Z')
                {
                    if (inputText[0] < '!' && !char.IsDigit(inputText[0]))
                    { dgvMapping.EditingControl.Text = string.Empty; }
                }
            }

            ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;

        } // EditingControl_TextChanged

        /// <summary>
        /// Filters keys before they reach the text, while EditingControl_TextChanged cleans up what
        /// still gets through, such as pasted text. The constructor also attaches this handler to
        /// the grid itself, so it runs while no editor is open; the null check guards the
        /// input-column branch in that case.
        /// </summary>
        private void EditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            //Input
            if (dgvMapping.CurrentCell.ColumnIndex == 0)
            {
                // Only the first position is filtered here. Later positions rely on
                // EditingControl_TextChanged to remove non-digits.
                if (dgvMapping.EditingControl != null && ((TextBoxBase)dgvMapping.EditingControl).SelectionStart == 0)
                {   //Nur '-' als erste Eingabe zulassen
                    if (!char.IsDigit((char)e.KeyValue) && e.KeyCode != Keys.Subtract && e.KeyValue != 189 &&
                        !char.IsDigit((char)e.KeyValue) && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.V && e.KeyCode != Keys.C)
                    { e.SuppressKeyPress = true; e.Handled = true; return; }
                }
            }
            else if (dgvMapping.CurrentCell.ColumnIndex == 1)   //Output
            {
                // In the output column, letters, digits and the three listed key values pass.
                // Other keys are suppressed only when the editor already has text that is not
                // wholly selected, so an empty cell or a full selection can still take the key.
                if (!char.IsLetter((char)e.KeyValue) && !char.IsDigit((char)e.KeyValue) && e.KeyValue != 33 && e.KeyValue != 37 && e.KeyValue != 39)
                {
                    if (e.KeyValue != 8 || e.KeyValue != 46) //Backspace, Delete
                    {
                        if (dgvMapping.EditingControl != null && dgvMapping.EditingControl.Text.Length > 0 && e.KeyValue != 8 && e.KeyValue != 46 && ((TextBoxBase)dgvMapping.EditingControl).SelectionLength != dgvMapping.EditingControl.Text.Length)
                        { e.SuppressKeyPress = true; e.Handled = true; }
                    }
                }
            }
        }


        /// <summary>
        /// Releases the designer container, including the error provider created with it, before
        /// the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the layout. The channel combo and default-output box sit on a right-docked panel,
        /// and the two-column mapping grid fills the rest. The default-output box is limited to one
        /// character.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tbxDefaultOutput = new MSRTextBox();
            this.lblDefaultOutput = new Label();
            this.cmbInputChannel = new ComboBoxEdit();
            this.dgvMapping = new DataGridView();
            this.colInputValue = new DataGridViewTextBoxColumn();
            this.colOutPutChar = new DataGridViewTextBoxColumn();
            this.lblMapping = new Label();
            this.mErrorProvider = new MSRErrorProvider(this.components);
            Label lblInputChannel = new Label();
            Panel pnlInput = new Panel();
            Panel pnlData = new Panel();
            pnlInput.SuspendLayout();
            pnlData.SuspendLayout();
            ((ISupportInitialize)this.dgvMapping).BeginInit();
            this.SuspendLayout();
            // 
            // lblInputChannel
            // 
            lblInputChannel.AutoSize = true;
            lblInputChannel.Location = new Point(17, 0);
            lblInputChannel.Name = "lblInputChannel";
            lblInputChannel.Size = new Size(75, 13);
            lblInputChannel.TabIndex = 0;
            lblInputChannel.Text = "&Input channel:";
            // 
            // pnlInput
            // 
            pnlInput.Controls.Add(this.tbxDefaultOutput);
            pnlInput.Controls.Add(this.lblDefaultOutput);
            pnlInput.Controls.Add(this.cmbInputChannel);
            pnlInput.Controls.Add(lblInputChannel);
            pnlInput.Dock = DockStyle.Right;
            pnlInput.Location = new Point(313, 10);
            pnlInput.Name = "pnlInput";
            pnlInput.Padding = new Padding(10, 0, 0, 0);
            pnlInput.Size = new Size(222, 255);
            pnlInput.TabIndex = 1;
            // 
            // tbxDefaultOutput
            // 
            this.tbxDefaultOutput.Location = new Point(16, 77);
            this.tbxDefaultOutput.MaxLength = 1;
            this.tbxDefaultOutput.MnemonicControl = this.lblDefaultOutput;
            this.tbxDefaultOutput.Name = "tbxDefaultOutput";
            this.tbxDefaultOutput.Size = new Size(87, 20);
            this.tbxDefaultOutput.TabIndex = 3;
            this.tbxDefaultOutput.TextChanged += new EventHandler(this.tbxDefaultOutput_TextChanged);
            // 
            // lblDefaultOutput
            // 
            this.lblDefaultOutput.AutoSize = true;
            this.lblDefaultOutput.Location = new Point(15, 61);
            this.lblDefaultOutput.Name = "lblDefaultOutput";
            this.lblDefaultOutput.Size = new Size(77, 13);
            this.lblDefaultOutput.TabIndex = 2;
            this.lblDefaultOutput.Text = "&Default output:";
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbInputChannel.BackColor = Color.Transparent;
            this.cmbInputChannel.Location = new Point(16, 16);
            this.cmbInputChannel.MnemonicControl = lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new Size(203, 22);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.EditButton_Clicked += new EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbInputChannel.ValueChanged += new EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // pnlData
            // 
            pnlData.Controls.Add(this.dgvMapping);
            pnlData.Controls.Add(this.lblMapping);
            pnlData.Dock = DockStyle.Fill;
            pnlData.Location = new Point(10, 10);
            pnlData.Name = "pnlData";
            pnlData.Size = new Size(303, 255);
            pnlData.TabIndex = 2;
            // 
            // dgvMapping
            // 
            this.dgvMapping.AllowUserToResizeRows = false;
            this.dgvMapping.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMapping.BackgroundColor = SystemColors.Control;
            this.dgvMapping.BorderStyle = BorderStyle.None;
            this.dgvMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMapping.Columns.AddRange(new DataGridViewColumn[] { this.colInputValue, this.colOutPutChar });
            this.dgvMapping.Dock = DockStyle.Fill;
            this.dgvMapping.EnableHeadersVisualStyles = false;
            this.dgvMapping.Location = new Point(0, 13);
            this.dgvMapping.MultiSelect = false;
            this.dgvMapping.Name = "dgvMapping";
            this.dgvMapping.RowHeadersWidth = 50;
            this.dgvMapping.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMapping.Size = new Size(303, 242);
            this.dgvMapping.TabIndex = 1;
            this.dgvMapping.CellValueChanged += new DataGridViewCellEventHandler(this.dgvMapping_CellValueChanged);
            this.dgvMapping.CurrentCellDirtyStateChanged += new EventHandler(this.dgvMapping_CurrentCellDirtyStateChanged);
            this.dgvMapping.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvMapping_EditingControlShowing);
            this.dgvMapping.UserDeletedRow += new DataGridViewRowEventHandler(this.dgvMapping_UserDeletedRow);
            // 
            // colInputValue
            // 
            this.colInputValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colInputValue.HeaderText = "Input Value";
            this.colInputValue.Name = "colInputValue";
            this.colInputValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colOutPutChar
            // 
            this.colOutPutChar.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colOutPutChar.HeaderText = "Output (ASCII)";
            this.colOutPutChar.Name = "colOutPutChar";
            this.colOutPutChar.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // lblMapping
            // 
            this.lblMapping.AutoSize = true;
            this.lblMapping.Dock = DockStyle.Top;
            this.lblMapping.Location = new Point(0, 0);
            this.lblMapping.Name = "lblMapping";
            this.lblMapping.Size = new Size(51, 13);
            this.lblMapping.TabIndex = 0;
            this.lblMapping.Text = "&Mapping:";
            // 
            // PanelGearLookupSource
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(pnlData);
            this.Controls.Add(pnlInput);
            this.Description = "Specify a mapping between input values and corresponding output (ASCII) values.";
            this.FocusedControl = this.cmbInputChannel;
            this.Headline = "Gear lookup table properties";
            this.Name = "PanelGearLookupSource";
            this.Padding = new Padding(10);
            this.Size = new Size(545, 275);
            pnlInput.ResumeLayout(false);
            pnlInput.PerformLayout();
            pnlData.ResumeLayout(false);
            pnlData.PerformLayout();
            ((ISupportInitialize)this.dgvMapping).EndInit();
            this.ResumeLayout(false);
        }
    }
}
