/*
 * Lays out the bargraph wizard as a two-tab control. The first tab holds the title, the channel,
 * the tick grid and a format group with orientation, color mode, tick visibility, border style,
 * min/max values and a color control. The second tab holds the limit control. A one-item context
 * menu deletes grid rows. The tooltip and the context menu are created with the components
 * container, so Dispose releases them through it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class DDUXMLBargraphWizard
    {
        /// <summary>
        /// Owns the tooltip and the context menu, because both were constructed with it in
        /// InitializeComponent.
        /// </summary>
        private IContainer components;
        private TabControl wizardTabCtrl;
        private TabPage tabCommon;
        private GardeVik.ComboBoxEdit cbxChannel;
        private Label label3;
        private GroupBox grBxFormat;
        private DDUXMLColorCtrl dduxmlColorCtrl1;
        private Label label1;
        private ComboBox cbxColorMode;
        private Label lblAlign;
        private ComboBox cbxShowTics;
        private Label lblFontSize;
        private ComboBox cbxOrientation;
        private GardeVik.ASCIITextBox tbxTitle;
        private Label lblTitle;
        private TabPage tabPage1;
        private Label label2;
        private ComboBox cbxBorderStyle;
        private Label label5;
        private GardeVik.MSRNumericUpDown nudMaxValue;
        private GardeVik.MSRNumericUpDown nudMinValue;
        private Label label6;
        private Label label4;
        /// <summary>
        /// Two-column grid: column 0 holds a tick label and column 1 holds the tick value.
        /// </summary>
        private SamplingPointTable dgvTics;
        private ToolTip ttipBargraph;
        private DDUXMLLimitCtrl dduxmlLimitCtrl1;
        private DataGridViewTextBoxColumn colLabel;
        private DataGridViewTextBoxColumn colValue;
        private ContextMenuStrip cmsDeleteRow;
        private ToolStripMenuItem tmiDeleteRow;

        /// <summary>
        /// Disposes the components container, which is the owner of the tooltip and the menu, and
        /// then lets the form base dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            wizardTabCtrl = new TabControl();
            tabCommon = new TabPage();
            dgvTics = new SamplingPointTable();
            colLabel = new DataGridViewTextBoxColumn();
            colValue = new DataGridViewTextBoxColumn();
            label4 = new Label();
            cbxChannel = new GardeVik.ComboBoxEdit();
            label3 = new Label();
            grBxFormat = new GroupBox();
            label6 = new Label();
            label5 = new Label();
            nudMaxValue = new GardeVik.MSRNumericUpDown();
            nudMinValue = new GardeVik.MSRNumericUpDown();
            label2 = new Label();
            cbxBorderStyle = new ComboBox();
            dduxmlColorCtrl1 = new DDUXMLColorCtrl();
            label1 = new Label();
            cbxColorMode = new ComboBox();
            lblAlign = new Label();
            cbxShowTics = new ComboBox();
            lblFontSize = new Label();
            cbxOrientation = new ComboBox();
            tbxTitle = new GardeVik.ASCIITextBox();
            lblTitle = new Label();
            tabPage1 = new TabPage();
            dduxmlLimitCtrl1 = new DDUXMLLimitCtrl();
            ttipBargraph = new ToolTip(components);
            cmsDeleteRow = new ContextMenuStrip(components);
            tmiDeleteRow = new ToolStripMenuItem();
            wizardTabCtrl.SuspendLayout();
            tabCommon.SuspendLayout();
            ((ISupportInitialize)dgvTics).BeginInit();
            grBxFormat.SuspendLayout();
            ((ISupportInitialize)nudMaxValue).BeginInit();
            ((ISupportInitialize)nudMinValue).BeginInit();
            tabPage1.SuspendLayout();
            cmsDeleteRow.SuspendLayout();
            SuspendLayout();
            // 
            // wizardTabCtrl
            // 
            wizardTabCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            wizardTabCtrl.Controls.Add(tabCommon);
            wizardTabCtrl.Controls.Add(tabPage1);
            wizardTabCtrl.Location = new System.Drawing.Point(13, 68);
            wizardTabCtrl.Name = "wizardTabCtrl";
            wizardTabCtrl.SelectedIndex = 0;
            wizardTabCtrl.Size = new System.Drawing.Size(620, 304);
            wizardTabCtrl.TabIndex = 0;
            wizardTabCtrl.Tag = "ConditionalFormatting";
            wizardTabCtrl.Selected += wizardTabCtrl_Selected;
            // 
            // tabCommon
            // 
            tabCommon.AutoScroll = true;
            tabCommon.BackColor = System.Drawing.SystemColors.Control;
            tabCommon.Controls.Add(dgvTics);
            tabCommon.Controls.Add(label4);
            tabCommon.Controls.Add(cbxChannel);
            tabCommon.Controls.Add(label3);
            tabCommon.Controls.Add(grBxFormat);
            tabCommon.Controls.Add(tbxTitle);
            tabCommon.Controls.Add(lblTitle);
            tabCommon.Location = new System.Drawing.Point(4, 22);
            tabCommon.Name = "tabCommon";
            tabCommon.Padding = new Padding(3);
            tabCommon.Size = new System.Drawing.Size(612, 278);
            tabCommon.TabIndex = 0;
            tabCommon.Text = "General";
            // 
            // dgvTics
            // 
            dgvTics.AllowUserToResizeRows = false;
            dgvTics.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvTics.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvTics.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dgvTics.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvTics.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvTics.Columns.AddRange(new DataGridViewColumn[] { colLabel, colValue });
            dgvTics.Location = new System.Drawing.Point(13, 96);
            dgvTics.Name = "dgvTics";
            dgvTics.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvTics.ShowRowErrors = false;
            dgvTics.Size = new System.Drawing.Size(249, 176);
            dgvTics.TabIndex = 5;
            dgvTics.CellValidating += dgvTics_CellValidating;
            dgvTics.EditingControlShowing += dgvTics_EditingControlShowing;
            dgvTics.RowsRemoved += dgvTics_RowsRemoved;
            // 
            // colLabel
            // 
            colLabel.HeaderText = "Tic label";
            colLabel.Name = "colLabel";
            colLabel.Resizable = DataGridViewTriState.False;
            colLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            colLabel.ToolTipText = "Set the tick text\ncorresponding to the physical value.\nOnly seven signs are possible.";
            // 
            // colValue
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            colValue.DefaultCellStyle = dataGridViewCellStyle2;
            colValue.HeaderText = "Value";
            colValue.Name = "colValue";
            colValue.Resizable = DataGridViewTriState.False;
            colValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            colValue.ToolTipText = "Set the physical value\ncorresponding with the tic label.";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(10, 81);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(45, 13);
            label4.TabIndex = 4;
            label4.Text = "Tics &list:";
            // 
            // cbxChannel
            // 
            cbxChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxChannel.BackColor = System.Drawing.Color.Transparent;
            cbxChannel.Location = new System.Drawing.Point(95, 51);
            cbxChannel.MnemonicControl = null;
            cbxChannel.Name = "cbxChannel";
            cbxChannel.Size = new System.Drawing.Size(167, 23);
            cbxChannel.TabIndex = 3;
            cbxChannel.ValueChanged += cbxChannel_ValueChanged;
            cbxChannel.EditButton_Clicked += cbxChannel_EditButton_Clicked;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(10, 54);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(49, 13);
            label3.TabIndex = 2;
            label3.Text = "&Channel:";
            // 
            // grBxFormat
            // 
            grBxFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            grBxFormat.Controls.Add(label6);
            grBxFormat.Controls.Add(label5);
            grBxFormat.Controls.Add(nudMaxValue);
            grBxFormat.Controls.Add(nudMinValue);
            grBxFormat.Controls.Add(label2);
            grBxFormat.Controls.Add(cbxBorderStyle);
            grBxFormat.Controls.Add(dduxmlColorCtrl1);
            grBxFormat.Controls.Add(label1);
            grBxFormat.Controls.Add(cbxColorMode);
            grBxFormat.Controls.Add(lblAlign);
            grBxFormat.Controls.Add(cbxShowTics);
            grBxFormat.Controls.Add(lblFontSize);
            grBxFormat.Controls.Add(cbxOrientation);
            grBxFormat.Location = new System.Drawing.Point(280, 6);
            grBxFormat.Name = "grBxFormat";
            grBxFormat.Size = new System.Drawing.Size(326, 267);
            grBxFormat.TabIndex = 6;
            grBxFormat.TabStop = false;
            grBxFormat.Text = "Format";
            // 
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(16, 154);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(83, 13);
            label6.TabIndex = 10;
            label6.Text = "M&aximum value:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(16, 128);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(80, 13);
            label5.TabIndex = 8;
            label5.Text = "M&inimum value:";
            // 
            // nudMaxValue
            // 
            nudMaxValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nudMaxValue.Location = new System.Drawing.Point(105, 152);
            nudMaxValue.Name = "nudMaxValue";
            nudMaxValue.Size = new System.Drawing.Size(207, 20);
            nudMaxValue.TabIndex = 11;
            nudMaxValue.TextAlign = HorizontalAlignment.Right;
            nudMaxValue.AutoDecimalPlaces = true;

            // 
            // nudMinValue
            // 
            nudMinValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nudMinValue.Location = new System.Drawing.Point(105, 126);
            nudMinValue.Name = "nudMinValue";
            nudMinValue.Size = new System.Drawing.Size(207, 20);
            nudMinValue.TabIndex = 9;
            nudMinValue.TextAlign = HorizontalAlignment.Right;
            nudMinValue.AutoDecimalPlaces = true;

            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(16, 102);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(62, 13);
            label2.TabIndex = 6;
            label2.Text = "&Borderstyle:";
            // 
            // cbxBorderStyle
            // 
            cbxBorderStyle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxBorderStyle.Location = new System.Drawing.Point(104, 99);
            cbxBorderStyle.Name = "cbxBorderStyle";
            cbxBorderStyle.Size = new System.Drawing.Size(208, 21);
            cbxBorderStyle.TabIndex = 7;
            // 
            // dduxmlColorCtrl1
            // 
            dduxmlColorCtrl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dduxmlColorCtrl1.Location = new System.Drawing.Point(8, 180);
            dduxmlColorCtrl1.Name = "dduxmlColorCtrl1";
            dduxmlColorCtrl1.Size = new System.Drawing.Size(312, 78);
            dduxmlColorCtrl1.TabIndex = 12;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 75);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(56, 13);
            label1.TabIndex = 4;
            label1.Text = "Show &tics:";
            // 
            // cbxColorMode
            // 
            cbxColorMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxColorMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxColorMode.Location = new System.Drawing.Point(104, 45);
            cbxColorMode.Name = "cbxColorMode";
            cbxColorMode.Size = new System.Drawing.Size(208, 21);
            cbxColorMode.TabIndex = 3;
            // 
            // lblAlign
            // 
            lblAlign.AutoSize = true;
            lblAlign.Location = new System.Drawing.Point(16, 48);
            lblAlign.Name = "lblAlign";
            lblAlign.Size = new System.Drawing.Size(63, 13);
            lblAlign.TabIndex = 2;
            lblAlign.Text = "Color &mode:";
            // 
            // cbxShowTics
            // 
            cbxShowTics.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxShowTics.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxShowTics.Items.AddRange(new object[] {
            "False",
            "True"});
            cbxShowTics.Location = new System.Drawing.Point(104, 72);
            cbxShowTics.Name = "cbxShowTics";
            cbxShowTics.Size = new System.Drawing.Size(208, 21);
            cbxShowTics.TabIndex = 5;
            // 
            // lblFontSize
            // 
            lblFontSize.AutoSize = true;
            lblFontSize.Location = new System.Drawing.Point(16, 22);
            lblFontSize.Name = "lblFontSize";
            lblFontSize.Size = new System.Drawing.Size(61, 13);
            lblFontSize.TabIndex = 0;
            lblFontSize.Text = "&Orientation:";
            // 
            // cbxOrientation
            // 
            cbxOrientation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxOrientation.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxOrientation.Location = new System.Drawing.Point(104, 18);
            cbxOrientation.Name = "cbxOrientation";
            cbxOrientation.Size = new System.Drawing.Size(208, 21);
            cbxOrientation.TabIndex = 1;
            // 
            // tbxTitle
            // 
            tbxTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbxTitle.Location = new System.Drawing.Point(95, 25);
            tbxTitle.MaxLength = 200;
            tbxTitle.Name = "tbxTitle";
            tbxTitle.Size = new System.Drawing.Size(167, 20);
            tbxTitle.TabIndex = 1;
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Location = new System.Drawing.Point(10, 28);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(30, 13);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "&Title:";
            // 
            // tabPage1
            // 
            tabPage1.AutoScroll = true;
            tabPage1.BackColor = System.Drawing.SystemColors.Control;
            tabPage1.Controls.Add(dduxmlLimitCtrl1);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new System.Drawing.Size(612, 278);
            tabPage1.TabIndex = 1;
            tabPage1.Text = "Conditional Formatting";
            // 
            // dduxmlLimitCtrl1
            // 
            dduxmlLimitCtrl1.Dock = DockStyle.Top;
            dduxmlLimitCtrl1.Location = new System.Drawing.Point(0, 0);
            dduxmlLimitCtrl1.Name = "dduxmlLimitCtrl1";
            dduxmlLimitCtrl1.Size = new System.Drawing.Size(612, 216);
            dduxmlLimitCtrl1.TabIndex = 0;
            // 
            // cmsDeleteRow
            // 
            cmsDeleteRow.Items.AddRange(new ToolStripItem[] {
            tmiDeleteRow});
            cmsDeleteRow.Name = "cmsDeleteRow";
            cmsDeleteRow.Size = new System.Drawing.Size(153, 48);
            // 
            // tmiDeleteRow
            // 
            tmiDeleteRow.Image = App.Properties.Resources.Delete;
            tmiDeleteRow.Name = "tmiDeleteRow";
            tmiDeleteRow.Size = new System.Drawing.Size(152, 22);
            tmiDeleteRow.Text = "Delete row";
            tmiDeleteRow.Click += tmiDeleteRow_Click;
            // 
            // DDUXMLBargraphWizard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(651, 431);
            Controls.Add(wizardTabCtrl);
            DescriptionText = "See configuration changes live on the display behind...";
            HeaderImage = App.Properties.Resources.bargraph_48;
            HeaderText = "Configure the bargraph element...";
            MinimumSize = new System.Drawing.Size(605, 449);
            Name = "DDUXMLBargraphWizard";
            Text = "Bargraph Wizard";
            ButtonClicked += DDUXMLBargraphWizard_ButtonClicked;
            Controls.SetChildIndex(wizardTabCtrl, 0);
            wizardTabCtrl.ResumeLayout(false);
            tabCommon.ResumeLayout(false);
            tabCommon.PerformLayout();
            ((ISupportInitialize)dgvTics).EndInit();
            grBxFormat.ResumeLayout(false);
            grBxFormat.PerformLayout();
            ((ISupportInitialize)nudMaxValue).EndInit();
            ((ISupportInitialize)nudMinValue).EndInit();
            tabPage1.ResumeLayout(false);
            cmsDeleteRow.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
