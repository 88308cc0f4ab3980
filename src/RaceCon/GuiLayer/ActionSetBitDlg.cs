/*
 * Edits a set-bit macro action in a modal dialog: the user picks a value-type ECU characteristic
 * and edits a bitmask whose width follows that characteristic's data type. CreateAndShow builds
 * the dialog, shows it, and copies SelectedCharacteristic and Bitmask back into the action only
 * when the result is OK. The constructor filters the device's characteristics, fills the combo box
 * and preselects the action's current link. Choosing a characteristic enables OK, reveals the bit
 * panel and clears the mask. The all-bits checkbox and the bit editor keep the decimal and hex
 * text boxes in step with the mask.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.A2L;
using RaceCon.Model.Signals;
using RaceCon.FunctionLayer.BoxModel;

using GardeVik;


namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Summary description for ActionSetBitDlg.
    /// </summary>
    internal class ActionSetBitDlg : ActionDialog
    {
        #region public static methods

        /// <summary>
        /// Create the set bit action Dialog and shows it.
        /// </summary>
        /// <param name="action">Action representation.</param>
        /// <returns>Dialog result.</returns>
        internal static DialogResult CreateAndShow(Macro parentMacro, MacroActionRepresentationSetBit action, Device parentDevice)
        {
            // The properties are read inside the using block, so the dialog's controls are still
            // alive when SelectedCharacteristic and Bitmask are queried.
            using (ActionSetBitDlg dlg = new ActionSetBitDlg(parentMacro, action, parentDevice))
            {
                DialogResult res = dlg.ShowDialog(TaskDialog.MainFormHandle);

                // Any result other than OK leaves LinkedChannel and Bitmask on the action
                // untouched.
                if (res == DialogResult.OK)
                {
                    action.LinkedChannel = dlg.SelectedCharacteristic;
                    action.Bitmask = dlg.Bitmask;
                }

                return res;
            }
        }
        #endregion

        #region internal construction

        /// <summary>
        /// Create a new instance of ActionSetBitDlg.
        /// </summary>
        /// <param name="parentMacro">Macro reprenetation, parent of this action.</param>
        /// <param name="action">Action representation.</param>
        internal ActionSetBitDlg(Macro parentMacro, MacroActionRepresentationSetBit action, Device parentDevice)
            : base(parentMacro, action)
        {
            InitializeComponent();

            // The bit panel stays hidden until a characteristic is selected;
            // CmbCharacteristicsValueChanged shows it and hides it again when the selection is
            // cleared.
            this.panel1.Visible = false;

            // for set bit actions only value characteristics can be used
            System.Collections.Generic.List<CharacteristicECU> characteristics = parentDevice.getBoxElementList<CharacteristicECU>();

            // remove all non value characteristics
            CharacteristicECU selectedChr = null;
            // The loop walks backwards so that RemoveAt does not shift the indices of elements not
            // yet visited. The match against the current link is checked for every element,
            // including ones just removed.
            for (int i = characteristics.Count - 1; i >= 0; i--)
            {
                CharacteristicECU chr = characteristics[i];
                if (chr.Type != A2LCharacteristicType.VALUE)
                {
                    characteristics.RemoveAt(i);
                }

                // Object.Equals also copes with a null LinkedChannel, in which case no
                // characteristic matches and selectedChr stays null.
                if (Object.Equals(action.LinkedChannel, chr))
                {
                    selectedChr = chr;
                }
            }

            // fill the combobox with characteristics
            this.cmbCharacteristics.fillItemList(new System.Collections.Generic.List<object>(characteristics.ToArray()));

            // select the action binding, if any
            this.cmbCharacteristics.SelectedItem = selectedChr;
            // The saved mask is restored only when the linked characteristic is of VALUE type, and
            // only after the selection is set. Otherwise the editor keeps 0.
            if (action.LinkedChannel != null && action.LinkedChannel.Type == A2LCharacteristicType.VALUE)
            {
                this.bitsetControl.Value = action.Bitmask;
            }

            this.mToolTip.SetToolTip(this.cmbCharacteristics, "Please select a characteristic for action set bit.");
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Handler for action dialog button clicked.
        /// </summary>
        /// <param name="sender">Invoker of this event.</param>
        /// <param name="e">arguments</param>
        protected override void ActionDialogButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag, so the cast expects sender to be
            // one of those buttons.
            GardeVik.DialogForm.ButtonsType btnType = (GardeVik.DialogForm.ButtonsType)((Button)sender).Tag;

            // Only OK is validated, and it checks the combo text rather than SelectedItem.
            // Returning early skips the base handler and marks the combo box with an error.
            if (btnType == GardeVik.DialogForm.ButtonsType.Ok && this.cmbCharacteristics.Text.Length == 0)
            {
                this.mErrorProvider.SetError(this.cmbCharacteristics, "Please select a characteristic for this action.");
                return;
            }

            base.ActionDialogButtonClicked(sender, e);            
        }
        #endregion

        #region public members

        /// <summary>
        /// Getter the selected characteristic.
        /// </summary>
        public Characteristic SelectedCharacteristic
        {
            get
            {
                // Yields null when nothing is selected or when the item is not a Characteristic.
                return this.cmbCharacteristics.SelectedItem as Characteristic;                
            }
        }

        /// <summary>
        /// Getter the Bitmask.
        /// </summary>
        public ulong Bitmask
        {
            get
            {
                return this.bitsetControl.Value;
            }
        }
        #endregion

        #region event handling

        /// <summary>
        /// Wired to the combo box's ValueChanged in InitializeComponent. It runs whenever the
        /// selection changes.
        /// </summary>
        private void CmbCharacteristicsValueChanged(object sender, EventArgs e)
        {
            Characteristic chr = this.cmbCharacteristics.SelectedItem as Characteristic;
            Button button = getButton(GardeVik.DialogForm.ButtonsType.Ok);

            // With no selection, OK is disabled and the bit panel is hidden, so the dialog cannot
            // be confirmed.
            if (chr == null)
            {
                button.Enabled = false;
                this.panel1.Visible = false;
                return;
            }

            button.Enabled = true;
            this.panel1.Visible = true;

            // Clearing the mask first means bits chosen for a previously selected characteristic
            // are not carried over to the new one.
            this.bitsetControl.Value = 0;
            // BitCount follows the data width, e.g. 16 for WORD, so the editor shows exactly that
            // many bits.
            this.bitsetControl.BitCount = RaceCon.A2L.A2LExtensions.GetDataWidthInBits(chr.DataType);
            // Decimal uses the invariant culture and hex gets a 0x prefix, so the cleared mask
            // shows "0" and "0x0".
            this.txtValueDec.Text = this.bitsetControl.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.txtValueHex.Text = String.Format("0x{0:X}", this.bitsetControl.Value);
        }

        /// <summary>
        /// Wired to the checkbox's CheckedChanged. It does nothing while no characteristic is
        /// selected.
        /// </summary>
        private void ChkAllBitsCheckedChanged(object sender, EventArgs e)
        {
            Characteristic chr = this.cmbCharacteristics.SelectedItem as Characteristic;
            if (chr == null)
            {
                return;
            }

            // All bits means every bit of the type's width, e.g. WORD gives 0xFFFF and FLOAT32
            // gives 0xFFFFFFFF. Unchecking sets the mask to 0 rather than restoring the previous
            // value. Types not listed leave the mask unchanged.
            switch (chr.DataType)
            {
                case DataTypes.BYTE:
                case DataTypes.SBYTE:
                    this.bitsetControl.Value = (ulong)(this.chkAllBits.Checked ? byte.MaxValue : byte.MinValue);
                    break;
                case DataTypes.WORD:
                case DataTypes.SWORD:
                    this.bitsetControl.Value = (ulong)(this.chkAllBits.Checked ? UInt16.MaxValue : UInt16.MinValue);
                    break;
                case DataTypes.LONG:
                case DataTypes.SLONG:
                case DataTypes.FLOAT32:
                    this.bitsetControl.Value = (ulong)(this.chkAllBits.Checked ? UInt32.MaxValue : UInt32.MinValue);
                    break;
                case DataTypes.FLOAT64:
                    this.bitsetControl.Value = (ulong)(this.chkAllBits.Checked ? UInt64.MaxValue : UInt64.MinValue);
                    break;
                default:
                    break;
            }            
        }

        /// <summary>
        /// Mirrors every change of the bit editor into the read-only text boxes; for example, a
        /// mask of 255 shows "255" and "0xFF".
        /// </summary>
        private void BitsetControlOnDataChanged(object sender, EventArgs e)
        {
            this.txtValueDec.Text = this.bitsetControl.Value.ToString(CultureInfo.InvariantCulture);
            this.txtValueHex.Text = String.Format("0x{0:X}", this.bitsetControl.Value);
        }

        #endregion

        #region dispose of Form

        /// <summary>
        /// Release components.
        /// </summary>
        /// <param name="disposing">true if components should be disposed..</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the controls are disposed through the
            // base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label10;
        private GardeVik.ComboBoxEdit cmbCharacteristics;
        private System.Windows.Forms.Panel panel1;
        private GardeVik.BitmaskCtrl bitsetControl;
        private System.Windows.Forms.CheckBox chkAllBits;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtValueHex;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtValueDec;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label10 = new System.Windows.Forms.Label();
            this.cmbCharacteristics = new GardeVik.ComboBoxEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.bitsetControl = new GardeVik.BitmaskCtrl();
            this.chkAllBits = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtValueHex = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtValueDec = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(74, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "&Characteristic:";
            // 
            // cmbCharacteristics
            // 
            this.cmbCharacteristics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCharacteristics.BackColor = System.Drawing.Color.Transparent;
            this.cmbCharacteristics.Location = new System.Drawing.Point(15, 88);
            this.cmbCharacteristics.MnemonicControl = this.label10;
            this.cmbCharacteristics.Name = "cmbCharacteristics";
            this.cmbCharacteristics.Size = new System.Drawing.Size(450, 22);
            this.cmbCharacteristics.TabIndex = 2;
            this.cmbCharacteristics.ValueChanged += new System.EventHandler(this.CmbCharacteristicsValueChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.bitsetControl);
            this.panel1.Controls.Add(this.chkAllBits);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtValueHex);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtValueDec);
            this.panel1.Location = new System.Drawing.Point(15, 128);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(450, 129);
            this.panel1.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Select bit:";
            // 
            // bitsetControl
            // 
            this.bitsetControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bitsetControl.BitMSBFirst = true;
            this.bitsetControl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bitsetControl.Location = new System.Drawing.Point(0, 19);
            this.bitsetControl.Name = "bitsetControl";
            this.bitsetControl.Size = new System.Drawing.Size(450, 58);
            this.bitsetControl.TabIndex = 22;
            this.bitsetControl.Value = 0;
            this.bitsetControl.ValueChanged += new System.EventHandler(this.BitsetControlOnDataChanged);
            // 
            // chkAllBits
            // 
            this.chkAllBits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAllBits.AutoSize = true;
            this.chkAllBits.Location = new System.Drawing.Point(0, 96);
            this.chkAllBits.Name = "chkAllBits";
            this.chkAllBits.Size = new System.Drawing.Size(74, 17);
            this.chkAllBits.TabIndex = 21;
            this.chkAllBits.Text = "Set all bits";
            this.chkAllBits.UseVisualStyleBackColor = true;
            this.chkAllBits.CheckedChanged += new System.EventHandler(this.ChkAllBitsCheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(283, 97);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Value hex:";
            // 
            // txtValueHex
            // 
            this.txtValueHex.Anchor = (System.Windows.Forms.AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.txtValueHex.BackColor = System.Drawing.SystemColors.Control;
            this.txtValueHex.Enabled = false;
            this.txtValueHex.Location = new System.Drawing.Point(346, 94);
            this.txtValueHex.Name = "txtValueHex";
            this.txtValueHex.Size = new System.Drawing.Size(81, 20);
            this.txtValueHex.TabIndex = 19;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(123, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Value dec:";
            // 
            // txtValueDec
            // 
            this.txtValueDec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtValueDec.BackColor = System.Drawing.SystemColors.Control;
            this.txtValueDec.Enabled = false;
            this.txtValueDec.Location = new System.Drawing.Point(190, 94);
            this.txtValueDec.Name = "txtValueDec";
            this.txtValueDec.Size = new System.Drawing.Size(81, 20);
            this.txtValueDec.TabIndex = 17;
            // 
            // ActionSetBitDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 311);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cmbCharacteristics);
            this.DescriptionText = "Select a characteristic and set bit mask.";
            this.MinimumSize = new System.Drawing.Size(483, 343);
            this.Name = "ActionSetBitDlg";
            this.Controls.SetChildIndex(this.cmbCharacteristics, 0);
            this.Controls.SetChildIndex(this.label10, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
