/*
 * Shows and edits the settings of a logger group, reading every value from the group's parent
 * platform: the outing counter mode, file fragmentation size and time, plus a button that opens a
 * partition dialog. The constructor builds the controls, sets the spinner maxima and then loads
 * the model through updateFromData. updateFromGUI sends user edits both to calibration
 * characteristics and, as undoable CmdValueChanged commands, to the platform. ElementUpdate
 * reloads the controls when the group or its parent changes. The mInitialized flag stops loading
 * from being echoed back as edits.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Settings sheet of a logger group.
    /// </summary>
    public sealed class LoggerSettingsSheet : BaseSheet
    {
        #region private members

        /// <summary>
        /// The group this sheet edits; its parent PlatformLogger supplies every shown value through
        /// the platform property.
        /// </summary>
        private readonly GroupLogger logger;
        /// <summary>
        /// Resolved once in the constructor and never reassigned, so every characteristic read and
        /// write goes through this same container.
        /// </summary>
        private readonly CalibrationItemsContainer characteristics;
        private System.ComponentModel.IContainer components;
        private HeaderPanel pnlHeader;
        private ComboBox cmbApp;
        private NumericUpDownEx nudFileFragSize;
        private NumericUpDownEx nudFileFragTime;
        private Button btnPartitionCfg;
        private TableLayoutPanel tlpMain;

        private PlatformLogger platform
        {
            // Evaluated on each access, so it returns the group's parent as it is at the time of
            // the call.
            get { return logger.getParent<PlatformLogger>(); }
        }

        #endregion

        #region constructor/destructor

        public LoggerSettingsSheet(BaseView view, GroupLogger _logger)
            : base(view, _logger)
        {
            logger = _logger;
            characteristics = platform.getDirectBoxElement<CalibrationItemsContainer>();

            // Required for Windows Form Designer support
            InitializeComponent();
            pnlHeader.HeaderImage = platform.getImageSmall3D();
            pnlHeader.GetContextMenuItems += onGetContextMenuItems;

            // load up combos
            cmbApp.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutingCounterModes)));
            // The maxima must be set before updateFromData, because the clamping there reads them.
            nudFileFragSize.Maximum = 99;
            nudFileFragTime.Maximum = 65535;
            
            // Runs last, so every control exists and the maxima are set; the ValueChanged events
            // raised while loading are ignored because mInitialized is false.
            updateFromData(); // Updating the Values from the model
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reloads on config or protection changes to the group or its parent, then passes every
        /// action on to the base class.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.ConfigUpdated:
                case BoxElementAction.ProtectionUpdated:
                    // The sheet also refreshes when the parent element changes, since the values
                    // are read from the platform.
                    if (element == BoxElement || element == BoxElement.Parent)
                    {
                        updateFromData();
                    }
                    break;
            }

            // default processing of the event
            base.ElementUpdate(element, action);
        }
        #endregion

        #region not really well known methods
        /// <summary>
        /// The return value tells callers whether the platform has the named setting, which is what
        /// decides if its control is enabled.
        /// </summary>
        private bool GetCharValue(string charName, out double value)
        {
            value = 0;
            // A null container or a missing name returns false and leaves the value at 0.
            Characteristic charateristic = characteristics?.ChildElements.find<Characteristic>(charName, false);
            if (charateristic != null)
            {
                value = (double) charateristic.ValueWP.getValues();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the value in physical format; when the container or the name is missing, the
        /// write is silently skipped.
        /// </summary>
        private void SetCharValue(string charName, double value)
        {
            Characteristic charateristic = characteristics?.ChildElements.find<Characteristic>(charName, false);
            if (charateristic != null)
            {
                charateristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, value);
            }
        }

        /// <summary>
        /// Protection disables the whole table, and each control is also enabled only when its own
        /// calibration characteristic exists.
        /// </summary>
        private void updateFromData()
        {
            // Cleared while the controls are filled from the model and set again only after every
            // value is loaded.
            mInitialized = false;

            // Setup controls
            tlpMain.Enabled = !logger.IsProtected();

            {
                Characteristic partConfigChar, partDescChar, partStatusChar;
                platform.GetPartitionCharacteristics(out partConfigChar, out partDescChar, out partStatusChar);
                // The button is shown and enabled when any one of the three partition
                // characteristics exists.
                btnPartitionCfg.Visible = btnPartitionCfg.Enabled =
                    partConfigChar != null || partDescChar != null || partStatusChar != null;
            }

            pnlHeader.LabelText = string.Format(App.Properties.Resources.strDevSettings, platform.Name);

            {
                // check if the platform has the corresponding calibration
                double d;
                // Only whether the characteristic exists matters here; the value read into d is
                // discarded.
                cmbApp.Enabled = GetCharValue("OUTINGCTR_MODE", out d);

                // The combo fires SelectionChangeCommitted, which WinForms raises only for user
                // picks, so this assignment sends nothing to the model. The index is cast back to
                // OutingCounterModes when the user picks.
                cmbApp.SelectedIndex = (int) platform.OutingCounterMode;
                // Enabled state and shown value are independent: a control whose characteristic is
                // missing is disabled but still shows the platform's value.
                nudFileFragSize.Enabled = GetCharValue("FILEFRAGMENTATION_SIZE", out d);
                // Assigning a Value above Maximum makes NumericUpDown throw, so the model value is
                // clamped for display. For example, a size of 150 is shown as 99.
                nudFileFragSize.Value = Math.Min(nudFileFragSize.Maximum, (decimal) platform.FileFragmentationSize);
                nudFileFragTime.Enabled = GetCharValue("FILEFRAGMENTATION_TIME", out d);
                // The time uses the same clamp as the size, so a model time of 70000 is shown as
                // 65535.
                nudFileFragTime.Value = Math.Min(nudFileFragTime.Maximum, (decimal) platform.FileFragmentationTime);
            }
            // Set only after every control is loaded, so edits made from now on reach
            // updateFromGUI.
            mInitialized = true;
        }

        #endregion

        #region all kinds of clicks, updates

        /// <summary>
        /// Shared handler for the combo's SelectionChangeCommitted and both spinners' ValueChanged.
        /// It picks the setting by sender, writes the calibration value, then records an undoable
        /// command on the platform.
        /// </summary>
        private void updateFromGUI(object sender, System.EventArgs e)
        {
            // Returns during updateFromData, whose Value assignments raise ValueChanged on the
            // spinners, so loading never writes back to the model.
            if (!mInitialized)
                return;
            Control ctrl = (Control) sender;

            if (sender == cmbApp)
            {
                // The index maps straight to the enum, as in updateFromData, so the combo items
                // must stay in the enum's order.
                OutingCounterModes mode = (OutingCounterModes) cmbApp.SelectedIndex;
                // Comparing with the model stops a programmatic load of an unchanged value from
                // writing calibration or pushing an undo step.
                if (platform.OutingCounterMode != mode)
                {
                    // SetCharValue does nothing when the characteristic is missing, but the
                    // command is still issued.
                    SetCharValue("OUTINGCTR_MODE", (int) mode);
                    // The old value is read before the command runs, so undo restores it.
                    LCBaseCfg.ExcuteCmd(new CmdValueChanged(platform, "OutingCounterMode",
                            platform.OutingCounterMode, mode), ctrl);
                }
            }
            else if (sender == nudFileFragSize) // both controls use this handler
            {
                // The decimal Value is cast to int, so any fraction is dropped.
                int value = (int) ((NumericUpDown) sender).Value;

                // Equal values are skipped, so a spin that lands on the model's value issues no
                // command.
                if (sender == nudFileFragSize && platform.FileFragmentationSize != value)
                {
                    // handle the fileFragSize manipulation
                    SetCharValue("FILEFRAGMENTATION_SIZE", value);
                    CmdValueChanged cmd = new CmdValueChanged(platform, "FileFragmentationSize",
                        platform.FileFragmentationSize, value);
                    LCBaseCfg.ExcuteCmd(cmd, ctrl);
                }
            }
            else if (sender == nudFileFragTime) // both controls use this handler
            {
                int value = (int) ((NumericUpDown) sender).Value;
                // Example: with a model time of 60, a spinner value of 60 is skipped; changing it
                // to 120 writes 120 to FILEFRAGMENTATION_TIME and records 60 as the undo value.
                if (platform.FileFragmentationTime != value)
                {
                    // handle the fileFragTime manipulation
                    SetCharValue("FILEFRAGMENTATION_TIME", value);
                    CmdValueChanged cmd = new CmdValueChanged(platform, "FileFragmentationTime",
                        platform.FileFragmentationTime, value);
                    LCBaseCfg.ExcuteCmd(cmd, ctrl);
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out a table of three columns (label, input, unit) and four rows, with the partition
        /// button in the last row. GrowStyle is FixedSize, so a control added past the four rows
        /// throws unless RowCount is raised. The handlers are attached to the controls here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.cmbApp = new ComboBox();
            this.nudFileFragSize = new NumericUpDownEx();
            this.nudFileFragTime = new NumericUpDownEx();
            this.btnPartitionCfg = new Button();
            this.pnlHeader = new HeaderPanel();
            Label lbl1 = new Label(), lbl2 = new Label(), lbl3 = new Label(), lbl4 = new Label(), lbl5 = new Label();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFileFragSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFileFragTime)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();

            lbl1.AutoSize = true;
            lbl1.Location = new System.Drawing.Point(13, 15);
            lbl1.Margin = new Padding(3, 5, 3, 13);
            lbl1.Name = "lbl1";
            lbl1.Size = new System.Drawing.Size(62, 13);
            lbl1.TabIndex = 0;
            lbl1.Text = "&Application:";
            
            lbl2.AutoSize = true;
            lbl2.Location = new System.Drawing.Point(13, 46);
            lbl2.Margin = new Padding(3, 5, 3, 13);
            lbl2.Name = "lbl2";
            lbl2.Size = new System.Drawing.Size(114, 13);
            lbl2.TabIndex = 2;
            lbl2.Text = "File fragmentation &size:";
            
            lbl3.AutoSize = true;
            lbl3.Location = new System.Drawing.Point(13, 77);
            lbl3.Margin = new Padding(3, 5, 3, 13);
            lbl3.Name = "lbl3";
            lbl3.Size = new System.Drawing.Size(115, 13);
            lbl3.TabIndex = 5;
            lbl3.Text = "File fragmentation &time:";
            
            lbl4.AutoSize = true;
            lbl4.Location = new System.Drawing.Point(222, 46);
            lbl4.Margin = new Padding(3, 5, 3, 0);
            lbl4.Name = "lbl4";
            lbl4.Size = new System.Drawing.Size(23, 13);
            lbl4.TabIndex = 4;
            lbl4.Text = "MB";

            lbl5.AutoSize = true;
            lbl5.Location = new System.Drawing.Point(222, 77);
            lbl5.Margin = new Padding(3, 5, 3, 0);
            lbl5.Name = "lbl5";
            lbl5.Size = new System.Drawing.Size(24, 13);
            lbl5.TabIndex = 7;
            lbl5.Text = "sec";

            // tlpMain
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.Controls.Add(lbl1, 0, 0);
            this.tlpMain.Controls.Add(this.cmbApp, 1, 0);
            this.tlpMain.Controls.Add(lbl2, 0, 1);
            this.tlpMain.Controls.Add(this.nudFileFragSize, 1, 1);
            this.tlpMain.Controls.Add(this.nudFileFragTime, 1, 2);
            this.tlpMain.Controls.Add(lbl4, 2, 1);
            this.tlpMain.Controls.Add(lbl5, 2, 2);
            this.tlpMain.Controls.Add(this.btnPartitionCfg, 1, 3);
            this.tlpMain.Controls.Add(lbl3, 0, 2);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(0, 20);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(10);
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(400, 143);
            this.tlpMain.TabIndex = 0;
            
            this.cmbApp.AutoCompleteMode = AutoCompleteMode.Append;
            this.cmbApp.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.tlpMain.SetColumnSpan(this.cmbApp, 2);
            this.cmbApp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbApp.Location = new System.Drawing.Point(134, 13);
            this.cmbApp.Name = "cmbApp";
            this.cmbApp.Size = new System.Drawing.Size(193, 21);
            this.cmbApp.TabIndex = 1;
            this.cmbApp.SelectionChangeCommitted += updateFromGUI;
            
            this.nudFileFragSize.GroupMouseWheelNotifications = true;
            this.nudFileFragSize.Location = new System.Drawing.Point(134, 44);
            this.nudFileFragSize.Name = "nudFileFragSize";
            this.nudFileFragSize.Size = new System.Drawing.Size(82, 20);
            this.nudFileFragSize.TabIndex = 3;
            this.nudFileFragSize.TextAlign = HorizontalAlignment.Right;
            this.nudFileFragSize.ValueChanged += updateFromGUI;
            
            this.nudFileFragTime.GroupMouseWheelNotifications = true;
            this.nudFileFragTime.Location = new System.Drawing.Point(134, 75);
            this.nudFileFragTime.Name = "nudFileFragTime";
            this.nudFileFragTime.Size = new System.Drawing.Size(82, 20);
            this.nudFileFragTime.TabIndex = 6;
            this.nudFileFragTime.TextAlign = HorizontalAlignment.Right;
            this.nudFileFragTime.ValueChanged += updateFromGUI;
            
            // btnPartitionCfg
            this.tlpMain.SetColumnSpan(this.btnPartitionCfg, 2);
            this.btnPartitionCfg.Location = new System.Drawing.Point(134, 106);
            this.btnPartitionCfg.Name = "btnPartitionCfg";
            this.btnPartitionCfg.Size = new System.Drawing.Size(193, 24);
            this.btnPartitionCfg.TabIndex = 8;
            this.btnPartitionCfg.Text = "&Partition configuration...";
            this.btnPartitionCfg.UseVisualStyleBackColor = true;
            this.btnPartitionCfg.Click += btnPartitionCfg_Click;

            // pnlHeader
            this.pnlHeader.Controls.Add(this.tlpMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(400, 200);
            this.pnlHeader.TabIndex = 0;
            
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "LoggerSettingsSheet";
            this.Size = new System.Drawing.Size(400, 200);

            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFileFragSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFileFragTime)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Releases the designer container when one exists, then lets the base dispose the sheet
        /// and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        private void btnPartitionCfg_Click(object sender, EventArgs e)
        {
            Characteristic partConfigChar, partDescChar, partStatusChar;
            // The characteristics are fetched again when the button is clicked, not reused from
            // updateFromData.
            platform.GetPartitionCharacteristics(out partConfigChar, out partDescChar, out partStatusChar);

            using (EditPartitionsDlg dlg = new EditPartitionsDlg(logger, partConfigChar, partDescChar, partStatusChar))
            {
                // The dialog is modal, so the change set is read only after it closes.
                dlg.ShowDialog(this);
                var changeset = dlg.GetChangeSet();
                // Changes are pushed as one undoable action, whatever the dialog result. An empty
                // change set pushes nothing.
                if (changeset.Count > 0)
                    CmdStack.add(new CmdActionList(changeset,
                            string.Format(App.Properties.Resources.strPartitionChangedMsg, platform)), true);
            }
        }
    }
}
