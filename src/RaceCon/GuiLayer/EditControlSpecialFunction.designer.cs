namespace RaceCon.GuiLayer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal sealed class EditControlSpecialFunction : EditControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ComboBox cmbType;
        private GardeVik.MSRInfoPanel pnlLabelToDisplay;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditControlSpecialFunction" /> class.
        /// </summary>
        public EditControlSpecialFunction()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initialize the control's fields using the given menu element.
        /// </summary>
        /// <param name="element">Menu element to edit.</param>
        /// <param name="uim">Device version of the element.</param>
        internal override void Initialize(Model.MenuElement element, Common.MS6DeviceDescription.UIM uim)
        {
            base.Initialize(element, uim);

            this.cmbType.SelectionChangeCommitted -= this.cmbType_SelectionChangeCommitted;
            this.cmbType.BeginUpdate();
            this.cmbType.Items.Clear();

            // Special functions from the device
            if (uim.Entries?.Count > 0)
            {
                List<Common.MS6DeviceDescription.Entry> orderedEntries = new List<Common.MS6DeviceDescription.Entry>(uim.Entries);
                orderedEntries.Sort((x, y) => { return (x.ID.CompareTo(y.ID)); });

                this.cmbType.Items.AddRange(orderedEntries.ToArray());
                this.cmbType.Enabled = this.cmbType.Items.Count > 0;

                Model.MenuFunctionSpecialFunction msf = this.item.Function as Model.MenuFunctionSpecialFunction;
                if ((msf != null) && (!string.IsNullOrEmpty(msf.Entry.Name)))
                {
                    this.cmbType.SelectedItem = msf.Entry;
                }
                else if (this.cmbType.Enabled)
                {
                    this.cmbType.SelectedIndex = 0;
                }

                this.cmbType_SelectionChangeCommitted(this.cmbType, EventArgs.Empty);
            }
            // we don't know any special functions
            else
            {
                this.cmbType.Enabled = false;
            }

            this.cmbType.EndUpdate();
            this.cmbType.SelectionChangeCommitted += this.cmbType_SelectionChangeCommitted;
        }

        private void cmbType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Common.MS6DeviceDescription.Entry selectedEntry = (Common.MS6DeviceDescription.Entry)this.cmbType.SelectedItem;
            this.pnlLabelToDisplay.Text = selectedEntry.Tooltip;

            Model.MenuFunctionSpecialFunction msf = this.item.Function as Model.MenuFunctionSpecialFunction;

            if ((msf == null) || !object.Equals(selectedEntry, msf.Entry))
            {
                Common.CmdStack.add(new Model.CmdValueChanged(
                    this.item,
                    "Function",
                    this.item.Function,
                    new Model.MenuFunctionSpecialFunction(selectedEntry),
                    string.Format(App.Properties.Resources.strMenuSpecFncChg, this.cmbType.SelectedValue)),
                    true);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmbType = new ComboBox();
            this.pnlLabelToDisplay = new GardeVik.MSRInfoPanel();
            TableLayoutPanel tlpMain = new TableLayoutPanel();

            tlpMain.SuspendLayout();
            this.SuspendLayout();

            // tlpMain
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpMain.Controls.Add(this.cmbType, 0, 0);
            tlpMain.Controls.Add(this.pnlLabelToDisplay, 0, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpMain.Size = new System.Drawing.Size(160, 115);
            tlpMain.TabIndex = 4;

            // cmbType
            this.cmbType.Dock = DockStyle.Top;
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.FlatStyle = FlatStyle.System;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(3, 3);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(154, 21);
            this.cmbType.TabIndex = 2;

            // pnlLabelToDisplay
            this.pnlLabelToDisplay.AutoSize = true;
            this.pnlLabelToDisplay.BackColor = System.Drawing.SystemColors.Info;
            this.pnlLabelToDisplay.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlLabelToDisplay.Dock = DockStyle.Top;
            this.pnlLabelToDisplay.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlLabelToDisplay.Location = new System.Drawing.Point(3, 30);
            this.pnlLabelToDisplay.MinimumSize = new System.Drawing.Size(0, 80);
            this.pnlLabelToDisplay.Name = "pnlLabelToDisplay";
            this.pnlLabelToDisplay.Padding = new Padding(3);
            this.pnlLabelToDisplay.ShowInfoIcon = true;
            this.pnlLabelToDisplay.Size = new System.Drawing.Size(154, 80);
            this.pnlLabelToDisplay.TabIndex = 3;

            // EditControlSpecialFunction
            this.Controls.Add(tlpMain);
            this.Name = "EditControlSpecialFunction";
            this.Size = new System.Drawing.Size(160, 115);

            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
