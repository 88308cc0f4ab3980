/*
 * A WinForms user control that shows one CAN interface's settings inside a titled group box: a
 * baudrate list, an on/off resistor choice, and numeric boxes for start delay and rate limit. The
 * constructor fills the two lists from its arguments and resources, then adds a hidden image
 * overlay to the group box. Properties read and write the child controls directly. The private
 * handlers pass the children's events on unchanged, with the child as sender, so a host subscribes
 * here and not to the children.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed class CanBusOverviewCtrl : UserControl
    {
        /// <summary>
        /// Set once by the constructor and only read back through InterfaceIndex; nothing in this
        /// control acts on it.
        /// </summary>
        private readonly int mInterfaceIndex;

        private ImageOverlayCtrl mImageDataInvisible;

        private System.ComponentModel.IContainer components = null;
        private GroupBox gbxCANBus;
        private MSRNumericTextBox tbxRateLimit;
        private MSRNumericTextBox tbxStartDelay;
        private ComboBox cmbBaudrate;
        private ComboBox cmbResistor;
        private Label lblResistor;

        public CanBusOverviewCtrl(string title, int interfaceIndex, String[] baudrates)
        {
            // Must run first, because gbxCANBus, cmbBaudrate and cmbResistor are created there and
            // are null before it.
            InitializeComponent();

            gbxCANBus.Text = title;
            cmbBaudrate.Items.AddRange(baudrates);

            mInterfaceIndex = interfaceIndex;

            mImageDataInvisible = null;
            // Items are the two resource strings, On first, then Off; the CANResistor setter can
            // only select one of them.
            cmbResistor.Items.AddRange(new object[] { App.Properties.Resources.strOn, App.Properties.Resources.strOff });

            mImageDataInvisible = new ImageOverlayCtrl(App.Properties.Resources.OverlayDataInvisible_620x360);
            mImageDataInvisible.Visible = false;
            this.gbxCANBus.Controls.Add(mImageDataInvisible);
            // Keeps the overlay behind tlpMain in z-order; setImageOverlayVisibleState brings it
            // to the front when it is shown.
            mImageDataInvisible.SendToBack();
        }

        #region Events

        public event EventHandler BaudRateChanged;
        /// <summary>
        /// These pass on the Validating CancelEventArgs, so a subscriber that sets Cancel keeps
        /// focus in the text box.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler StartDelayChanged;
        public event System.ComponentModel.CancelEventHandler RateLimitChanged;
        public event EventHandler CanResistorChanged;

        #endregion

        #region Properties

        /// <summary>
        /// CAN Out start delay
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("CAN Out start delay")]
        public string CANOutStartDelay
        {
            // Returns the raw text without parsing; callers convert it themselves.
            get { return this.tbxStartDelay.Text; }
            set { this.tbxStartDelay.Text = value; }
        }


        /// <summary>
        /// CAN Out rate limit
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("CAN Out rate limit")]
        public string CANOutRateLimit
        {
            get { return this.tbxRateLimit.Text; }
            set { this.tbxRateLimit.Text = value; }
        }


        /// <summary>
        /// selected baudrate
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Selected baudrate")]
        public object SelectedBaudrate
        {
            get { return cmbBaudrate.SelectedItem; }
            set { cmbBaudrate.SelectedItem = value; }
        }

        /// <summary>
        /// enabled state of CAN Out start delay
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enabled state of CAN Out start delay")]
        public bool CANOutStartDelayEnabled
        {
            get { return tbxStartDelay.Enabled; }
            set { tbxStartDelay.Enabled = value; }
        }


        /// <summary>
        /// enabled state of CAN Out rate limit
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enabled state of CAN Out rate limit")]
        public bool CANOutRateLimitEnabled
        {
            get { return tbxRateLimit.Enabled; }
            set { tbxRateLimit.Enabled = value; }
        }


        /// <summary>
        /// enabled state of baudrate
        /// </summary>
        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enabled state of baudrate")]
        public bool BaudrateEnabled
        {
            get { return cmbBaudrate.Enabled; }
            set { cmbBaudrate.Enabled = value; }
        }

        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("CAN resistor state")]
        public string CANResistor
        {
            // Needs a selection: SelectedItem is null until the setter or the user picks an item,
            // and calling ToString on null throws.
            get { return cmbResistor.SelectedItem.ToString(); }
            // Selecting from code raises SelectedIndexChanged, so CanResistorChanged fires here
            // too, unlike BaudRateChanged.
            set { cmbResistor.SelectedItem = value; }
        }

        [System.ComponentModel.Category("CanBusOverviewCtrl")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enabled state of CAN resistor")]
        public bool CANResistorVisible
        {
            get { return cmbResistor.Visible; }
            // The label and the combo box are shown or hidden together; the getter reads only the
            // combo box.
            set { cmbResistor.Visible = lblResistor.Visible = value; }
        }

        public int InterfaceIndex
        {
            get { return mInterfaceIndex; }
        }
        #endregion

        #region MemberFunctions

        private void tbxStartDelay_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (StartDelayChanged != null)
                StartDelayChanged(sender, e);
        }
        private void tbxRateLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (RateLimitChanged != null)
                RateLimitChanged(sender, e);
        }
        /// <summary>
        /// SelectionChangeCommitted fires only when the user picks an item, so setting
        /// SelectedBaudrate from code raises no BaudRateChanged.
        /// </summary>
        private void cmbBaudrate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (BaudRateChanged != null)
                BaudRateChanged(sender, e);
        }

        /// <summary>
        /// The early return skips repeated calls with the same state. BringToFront runs only when
        /// showing, so the overlay covers the fields; hiding needs no reordering.
        /// </summary>
        public void setImageOverlayVisibleState(bool visible)
        {
            if (mImageDataInvisible.Visible == visible)
                return;

            mImageDataInvisible.Visible = visible;

            if (visible)
                mImageDataInvisible.BringToFront();
        }

        private void cmbResistor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CanResistorChanged != null)
                CanResistorChanged(sender, e);
        }
        #endregion

        #region Designer

        /// <summary>
        /// components is never assigned in this file and stays null; base.Dispose disposes the
        /// child controls, including the overlay.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 4-row, 3-column table in which only column 1 stretches. The baudrate and
        /// resistor combo boxes span columns 1 and 2, and each numeric box sits in column 1 with
        /// its unit label in column 2. Start delay allows up to 65535 in at most 5 characters, and
        /// rate limit takes a float of up to 32 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbResistor = new System.Windows.Forms.ComboBox();
            this.cmbBaudrate = new System.Windows.Forms.ComboBox();
            this.lblResistor = new System.Windows.Forms.Label();
            this.tbxRateLimit = new GardeVik.MSRNumericTextBox();
            this.tbxStartDelay = new GardeVik.MSRNumericTextBox();
            this.gbxCANBus = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label lblRateLimitUnit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblStartDelayUnit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblRateLimit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblStartDelay = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblBaudrate = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.gbxCANBus.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRateLimitUnit
            // 
            lblRateLimitUnit.AutoSize = true;
            lblRateLimitUnit.Location = new System.Drawing.Point(223, 86);
            lblRateLimitUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblRateLimitUnit.Name = "lblRateLimitUnit";
            lblRateLimitUnit.Size = new System.Drawing.Size(72, 13);
            lblRateLimitUnit.TabIndex = 9;
            lblRateLimitUnit.Text = "messages/ms";
            // 
            // lblStartDelayUnit
            // 
            lblStartDelayUnit.AutoSize = true;
            lblStartDelayUnit.Location = new System.Drawing.Point(223, 60);
            lblStartDelayUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblStartDelayUnit.Name = "lblStartDelayUnit";
            lblStartDelayUnit.Size = new System.Drawing.Size(20, 13);
            lblStartDelayUnit.TabIndex = 6;
            lblStartDelayUnit.Text = "ms";
            // 
            // lblRateLimit
            // 
            lblRateLimit.AutoSize = true;
            lblRateLimit.Location = new System.Drawing.Point(3, 86);
            lblRateLimit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblRateLimit.Name = "lblRateLimit";
            lblRateLimit.Size = new System.Drawing.Size(93, 13);
            lblRateLimit.TabIndex = 7;
            lblRateLimit.Text = "CAN Out &rate limit:";
            // 
            // lblStartDelay
            // 
            lblStartDelay.AutoSize = true;
            lblStartDelay.Location = new System.Drawing.Point(3, 60);
            lblStartDelay.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblStartDelay.Name = "lblStartDelay";
            lblStartDelay.Size = new System.Drawing.Size(103, 13);
            lblStartDelay.TabIndex = 4;
            lblStartDelay.Text = "CAN Out &start delay:";
            // 
            // lblBaudrate
            // 
            lblBaudrate.AutoSize = true;
            lblBaudrate.Location = new System.Drawing.Point(3, 6);
            lblBaudrate.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblBaudrate.Name = "lblBaudrate";
            lblBaudrate.Size = new System.Drawing.Size(53, 13);
            lblBaudrate.TabIndex = 1;
            lblBaudrate.Text = "&Baudrate:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(lblBaudrate, 0, 0);
            tlpMain.Controls.Add(lblRateLimitUnit, 2, 3);
            tlpMain.Controls.Add(this.cmbResistor, 1, 1);
            tlpMain.Controls.Add(lblStartDelayUnit, 2, 2);
            tlpMain.Controls.Add(this.lblResistor, 0, 1);
            tlpMain.Controls.Add(this.cmbBaudrate, 1, 0);
            tlpMain.Controls.Add(lblStartDelay, 0, 2);
            tlpMain.Controls.Add(this.tbxRateLimit, 1, 3);
            tlpMain.Controls.Add(this.tbxStartDelay, 1, 2);
            tlpMain.Controls.Add(lblRateLimit, 0, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(6, 16);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(298, 117);
            tlpMain.TabIndex = 12;
            // 
            // cmbResistor
            // 
            tlpMain.SetColumnSpan(this.cmbResistor, 2);
            this.cmbResistor.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbResistor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResistor.FormattingEnabled = true;
            this.cmbResistor.Location = new System.Drawing.Point(112, 30);
            this.cmbResistor.Name = "cmbResistor";
            this.cmbResistor.Size = new System.Drawing.Size(183, 21);
            this.cmbResistor.TabIndex = 11;
            this.cmbResistor.SelectedIndexChanged += new System.EventHandler(this.cmbResistor_SelectedIndexChanged);
            // 
            // cmbBaudrate
            // 
            tlpMain.SetColumnSpan(this.cmbBaudrate, 2);
            this.cmbBaudrate.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudrate.FormattingEnabled = true;
            this.cmbBaudrate.Location = new System.Drawing.Point(112, 3);
            this.cmbBaudrate.Name = "cmbBaudrate";
            this.cmbBaudrate.Size = new System.Drawing.Size(183, 21);
            this.cmbBaudrate.TabIndex = 2;
            this.cmbBaudrate.SelectionChangeCommitted += new System.EventHandler(this.cmbBaudrate_SelectionChangeCommitted);
            // 
            // lblResistor
            // 
            this.lblResistor.AutoSize = true;
            this.lblResistor.Location = new System.Drawing.Point(3, 33);
            this.lblResistor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblResistor.Name = "lblResistor";
            this.lblResistor.Size = new System.Drawing.Size(73, 13);
            this.lblResistor.TabIndex = 10;
            this.lblResistor.Text = "CAN Resistor:";
            // 
            // tbxRateLimit
            // 
            this.tbxRateLimit.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxRateLimit.Location = new System.Drawing.Point(112, 83);
            this.tbxRateLimit.MaxLength = 32;
            this.tbxRateLimit.Name = "tbxRateLimit";
            this.tbxRateLimit.NumType = GardeVik.MSRNumericTextBox.NumberType.Float;
            this.tbxRateLimit.Size = new System.Drawing.Size(105, 20);
            this.tbxRateLimit.TabIndex = 8;
            this.tbxRateLimit.Text = "0";
            this.tbxRateLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbxRateLimit.Validating += new System.ComponentModel.CancelEventHandler(this.tbxRateLimit_Validating);
            // 
            // tbxStartDelay
            // 
            this.tbxStartDelay.DecimalMax = 65535L;
            this.tbxStartDelay.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxStartDelay.Location = new System.Drawing.Point(112, 57);
            this.tbxStartDelay.MaxLength = 5;
            this.tbxStartDelay.Name = "tbxStartDelay";
            this.tbxStartDelay.Size = new System.Drawing.Size(105, 20);
            this.tbxStartDelay.TabIndex = 5;
            this.tbxStartDelay.Text = "0";
            this.tbxStartDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbxStartDelay.Validating += new System.ComponentModel.CancelEventHandler(this.tbxStartDelay_Validating);
            // 
            // gbxCANBus
            // 
            this.gbxCANBus.AutoSize = true;
            this.gbxCANBus.Controls.Add(tlpMain);
            this.gbxCANBus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxCANBus.Location = new System.Drawing.Point(0, 0);
            this.gbxCANBus.Name = "gbxCANBus";
            this.gbxCANBus.Padding = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.gbxCANBus.Size = new System.Drawing.Size(310, 136);
            this.gbxCANBus.TabIndex = 0;
            this.gbxCANBus.TabStop = false;
            this.gbxCANBus.Text = "CAN Bus X";
            // 
            // CanBusOverviewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.gbxCANBus);
            this.Name = "CanBusOverviewCtrl";
            this.Size = new System.Drawing.Size(310, 136);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.gbxCANBus.ResumeLayout(false);
            this.gbxCANBus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
