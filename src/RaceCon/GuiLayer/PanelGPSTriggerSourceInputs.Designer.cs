namespace RaceCon.GuiLayer
{
    partial class PanelGPSTriggerSourceInputs
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbGpsSpeedSource = new GardeVik.ComboBoxEdit();
            this.cmbGpsDirectionSource = new GardeVik.ComboBoxEdit();
            this.cmbLongitudeSource = new GardeVik.ComboBoxEdit();
            this.cmbLatitudeSource = new GardeVik.ComboBoxEdit();
            this.tlpTriggers = new System.Windows.Forms.TableLayoutPanel();
            this.cmbMacro9 = new GardeVik.ComboBoxEdit();
            this.cmbMacro8 = new GardeVik.ComboBoxEdit();
            this.cmbMacro7 = new GardeVik.ComboBoxEdit();
            this.cmbMacro6 = new GardeVik.ComboBoxEdit();
            this.cmbMacro5 = new GardeVik.ComboBoxEdit();
            this.cmbMacro4 = new GardeVik.ComboBoxEdit();
            this.cmbMacro3 = new GardeVik.ComboBoxEdit();
            this.cmbMacro2 = new GardeVik.ComboBoxEdit();
            this.cmbMacro1 = new GardeVik.ComboBoxEdit();
            this.cmbMacro0 = new GardeVik.ComboBoxEdit();
            this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            var grpGpsChannelSources = new System.Windows.Forms.GroupBox();
            var lblGpsSpeedSource = new System.Windows.Forms.Label();
            var lblGpsDirectionSource = new System.Windows.Forms.Label();
            var lblLatitudeSource = new System.Windows.Forms.Label();
            var lblLongitudeSource = new System.Windows.Forms.Label();
            var groupBox1 = new System.Windows.Forms.GroupBox();
            var label1 = new System.Windows.Forms.Label();
            var label2 = new System.Windows.Forms.Label();
            var label3 = new System.Windows.Forms.Label();
            var label4 = new System.Windows.Forms.Label();
            var label5 = new System.Windows.Forms.Label();
            var label6 = new System.Windows.Forms.Label();
            var label7 = new System.Windows.Forms.Label();
            var label8 = new System.Windows.Forms.Label();
            var label9 = new System.Windows.Forms.Label();
            var label10 = new System.Windows.Forms.Label();
            grpGpsChannelSources.SuspendLayout();
            groupBox1.SuspendLayout();
            this.tlpTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpGpsChannelSources
            // 
            grpGpsChannelSources.Controls.Add(this.cmbGpsSpeedSource);
            grpGpsChannelSources.Controls.Add(lblGpsSpeedSource);
            grpGpsChannelSources.Controls.Add(this.cmbGpsDirectionSource);
            grpGpsChannelSources.Controls.Add(lblGpsDirectionSource);
            grpGpsChannelSources.Controls.Add(this.cmbLongitudeSource);
            grpGpsChannelSources.Controls.Add(lblLatitudeSource);
            grpGpsChannelSources.Controls.Add(this.cmbLatitudeSource);
            grpGpsChannelSources.Controls.Add(lblLongitudeSource);
            grpGpsChannelSources.Dock = System.Windows.Forms.DockStyle.Left;
            grpGpsChannelSources.Location = new System.Drawing.Point(10, 10);
            grpGpsChannelSources.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            grpGpsChannelSources.Name = "grpGpsChannelSources";
            grpGpsChannelSources.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            grpGpsChannelSources.Size = new System.Drawing.Size(275, 373);
            grpGpsChannelSources.TabIndex = 10;
            grpGpsChannelSources.TabStop = false;
            grpGpsChannelSources.Text = "GPS source:";
            // 
            // cmbGpsSpeedSource
            // 
            this.cmbGpsSpeedSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbGpsSpeedSource.BackColor = System.Drawing.Color.Transparent;
            this.cmbGpsSpeedSource.Location = new System.Drawing.Point(15, 193);
            this.cmbGpsSpeedSource.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbGpsSpeedSource.MnemonicControl = lblGpsSpeedSource;
            this.cmbGpsSpeedSource.Name = "cmbGpsSpeedSource";
            this.cmbGpsSpeedSource.Size = new System.Drawing.Size(247, 24);
            this.cmbGpsSpeedSource.TabIndex = 7;
            this.cmbGpsSpeedSource.UseLabelTooltip = true;
            // 
            // lblGpsSpeedSource
            // 
            lblGpsSpeedSource.AutoSize = true;
            lblGpsSpeedSource.Location = new System.Drawing.Point(10, 175);
            lblGpsSpeedSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblGpsSpeedSource.Name = "lblGpsSpeedSource";
            lblGpsSpeedSource.Size = new System.Drawing.Size(87, 13);
            lblGpsSpeedSource.TabIndex = 6;
            lblGpsSpeedSource.Text = "Speed (optional):";
            // 
            // cmbGpsDirectionSource
            // 
            this.cmbGpsDirectionSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbGpsDirectionSource.BackColor = System.Drawing.Color.Transparent;
            this.cmbGpsDirectionSource.Location = new System.Drawing.Point(15, 139);
            this.cmbGpsDirectionSource.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbGpsDirectionSource.MnemonicControl = lblGpsDirectionSource;
            this.cmbGpsDirectionSource.Name = "cmbGpsDirectionSource";
            this.cmbGpsDirectionSource.Size = new System.Drawing.Size(247, 24);
            this.cmbGpsDirectionSource.TabIndex = 5;
            this.cmbGpsDirectionSource.UseLabelTooltip = true;
            // 
            // lblGpsDirectionSource
            // 
            lblGpsDirectionSource.AutoSize = true;
            lblGpsDirectionSource.Location = new System.Drawing.Point(10, 121);
            lblGpsDirectionSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblGpsDirectionSource.Name = "lblGpsDirectionSource";
            lblGpsDirectionSource.Size = new System.Drawing.Size(98, 13);
            lblGpsDirectionSource.TabIndex = 4;
            lblGpsDirectionSource.Text = "Direction (optional):";
            // 
            // cmbLongitudeSource
            // 
            this.cmbLongitudeSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLongitudeSource.BackColor = System.Drawing.Color.Transparent;
            this.cmbLongitudeSource.Location = new System.Drawing.Point(15, 87);
            this.cmbLongitudeSource.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbLongitudeSource.MnemonicControl = lblLatitudeSource;
            this.cmbLongitudeSource.Name = "cmbLongitudeSource";
            this.cmbLongitudeSource.Size = new System.Drawing.Size(247, 24);
            this.cmbLongitudeSource.TabIndex = 3;
            this.cmbLongitudeSource.UseLabelTooltip = true;
            this.cmbLongitudeSource.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbLongitudeSource.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // lblLatitudeSource
            // 
            lblLatitudeSource.AutoSize = true;
            lblLatitudeSource.Location = new System.Drawing.Point(10, 69);
            lblLatitudeSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLatitudeSource.Name = "lblLatitudeSource";
            lblLatitudeSource.Size = new System.Drawing.Size(57, 13);
            lblLatitudeSource.TabIndex = 2;
            lblLatitudeSource.Text = "Longitude:";
            // 
            // cmbLatitudeSource
            // 
            this.cmbLatitudeSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLatitudeSource.BackColor = System.Drawing.Color.Transparent;
            this.cmbLatitudeSource.Location = new System.Drawing.Point(15, 37);
            this.cmbLatitudeSource.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbLatitudeSource.MnemonicControl = lblLongitudeSource;
            this.cmbLatitudeSource.Name = "cmbLatitudeSource";
            this.cmbLatitudeSource.Size = new System.Drawing.Size(247, 24);
            this.cmbLatitudeSource.TabIndex = 1;
            this.cmbLatitudeSource.UseLabelTooltip = true;
            this.cmbLatitudeSource.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbLatitudeSource.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // lblLongitudeSource
            // 
            lblLongitudeSource.AutoSize = true;
            lblLongitudeSource.Location = new System.Drawing.Point(12, 19);
            lblLongitudeSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLongitudeSource.Name = "lblLongitudeSource";
            lblLongitudeSource.Size = new System.Drawing.Size(48, 13);
            lblLongitudeSource.TabIndex = 0;
            lblLongitudeSource.Text = "Latitude:";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Controls.Add(this.tlpTriggers);
            groupBox1.Location = new System.Drawing.Point(292, 10);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            groupBox1.Size = new System.Drawing.Size(361, 373);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Triggers to store GPS position (optional)";
            // 
            // tlpTriggers
            // 
            this.tlpTriggers.ColumnCount = 2;
            this.tlpTriggers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTriggers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTriggers.Controls.Add(this.cmbMacro9, 1, 9);
            this.tlpTriggers.Controls.Add(this.cmbMacro8, 1, 8);
            this.tlpTriggers.Controls.Add(this.cmbMacro7, 1, 7);
            this.tlpTriggers.Controls.Add(this.cmbMacro6, 1, 6);
            this.tlpTriggers.Controls.Add(this.cmbMacro5, 1, 5);
            this.tlpTriggers.Controls.Add(this.cmbMacro4, 1, 4);
            this.tlpTriggers.Controls.Add(this.cmbMacro3, 1, 3);
            this.tlpTriggers.Controls.Add(this.cmbMacro2, 1, 2);
            this.tlpTriggers.Controls.Add(this.cmbMacro1, 1, 1);
            this.tlpTriggers.Controls.Add(this.cmbMacro0, 1, 0);
            this.tlpTriggers.Controls.Add(label1, 0, 0);
            this.tlpTriggers.Controls.Add(label2, 0, 1);
            this.tlpTriggers.Controls.Add(label3, 0, 2);
            this.tlpTriggers.Controls.Add(label4, 0, 3);
            this.tlpTriggers.Controls.Add(label5, 0, 4);
            this.tlpTriggers.Controls.Add(label6, 0, 5);
            this.tlpTriggers.Controls.Add(label7, 0, 6);
            this.tlpTriggers.Controls.Add(label8, 0, 7);
            this.tlpTriggers.Controls.Add(label9, 0, 8);
            this.tlpTriggers.Controls.Add(label10, 0, 9);
            this.tlpTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTriggers.Location = new System.Drawing.Point(10, 19);
            this.tlpTriggers.Name = "tlpTriggers";
            this.tlpTriggers.RowCount = 11;
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTriggers.Size = new System.Drawing.Size(341, 348);
            this.tlpTriggers.TabIndex = 0;
            // 
            // cmbMacro9
            // 
            this.cmbMacro9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro9.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro9.Location = new System.Drawing.Point(33, 311);
            this.cmbMacro9.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro9.MnemonicControl = lblLongitudeSource;
            this.cmbMacro9.Name = "cmbMacro9";
            this.cmbMacro9.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro9.TabIndex = 19;
            this.cmbMacro9.UseLabelTooltip = true;
            this.cmbMacro9.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro8
            // 
            this.cmbMacro8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro8.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro8.Location = new System.Drawing.Point(33, 277);
            this.cmbMacro8.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro8.MnemonicControl = lblLongitudeSource;
            this.cmbMacro8.Name = "cmbMacro8";
            this.cmbMacro8.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro8.TabIndex = 18;
            this.cmbMacro8.UseLabelTooltip = true;
            this.cmbMacro8.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro7
            // 
            this.cmbMacro7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro7.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro7.Location = new System.Drawing.Point(33, 243);
            this.cmbMacro7.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro7.MnemonicControl = lblLongitudeSource;
            this.cmbMacro7.Name = "cmbMacro7";
            this.cmbMacro7.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro7.TabIndex = 17;
            this.cmbMacro7.UseLabelTooltip = true;
            this.cmbMacro7.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro6
            // 
            this.cmbMacro6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro6.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro6.Location = new System.Drawing.Point(33, 209);
            this.cmbMacro6.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro6.MnemonicControl = lblLongitudeSource;
            this.cmbMacro6.Name = "cmbMacro6";
            this.cmbMacro6.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro6.TabIndex = 16;
            this.cmbMacro6.UseLabelTooltip = true;
            this.cmbMacro6.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro5
            // 
            this.cmbMacro5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro5.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro5.Location = new System.Drawing.Point(33, 175);
            this.cmbMacro5.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro5.MnemonicControl = lblLongitudeSource;
            this.cmbMacro5.Name = "cmbMacro5";
            this.cmbMacro5.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro5.TabIndex = 15;
            this.cmbMacro5.UseLabelTooltip = true;
            this.cmbMacro5.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro4
            // 
            this.cmbMacro4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro4.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro4.Location = new System.Drawing.Point(33, 141);
            this.cmbMacro4.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro4.MnemonicControl = lblLongitudeSource;
            this.cmbMacro4.Name = "cmbMacro4";
            this.cmbMacro4.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro4.TabIndex = 14;
            this.cmbMacro4.UseLabelTooltip = true;
            this.cmbMacro4.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro3
            // 
            this.cmbMacro3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro3.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro3.Location = new System.Drawing.Point(33, 107);
            this.cmbMacro3.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro3.MnemonicControl = lblLongitudeSource;
            this.cmbMacro3.Name = "cmbMacro3";
            this.cmbMacro3.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro3.TabIndex = 13;
            this.cmbMacro3.UseLabelTooltip = true;
            this.cmbMacro3.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro2
            // 
            this.cmbMacro2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro2.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro2.Location = new System.Drawing.Point(33, 73);
            this.cmbMacro2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro2.MnemonicControl = lblLongitudeSource;
            this.cmbMacro2.Name = "cmbMacro2";
            this.cmbMacro2.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro2.TabIndex = 12;
            this.cmbMacro2.UseLabelTooltip = true;
            this.cmbMacro2.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro1
            // 
            this.cmbMacro1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro1.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro1.Location = new System.Drawing.Point(33, 39);
            this.cmbMacro1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro1.MnemonicControl = lblLongitudeSource;
            this.cmbMacro1.Name = "cmbMacro1";
            this.cmbMacro1.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro1.TabIndex = 11;
            this.cmbMacro1.UseLabelTooltip = true;
            this.cmbMacro1.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // cmbMacro0
            // 
            this.cmbMacro0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMacro0.BackColor = System.Drawing.Color.Transparent;
            this.cmbMacro0.Location = new System.Drawing.Point(33, 5);
            this.cmbMacro0.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cmbMacro0.MnemonicControl = lblLongitudeSource;
            this.cmbMacro0.Name = "cmbMacro0";
            this.cmbMacro0.Size = new System.Drawing.Size(303, 24);
            this.cmbMacro0.TabIndex = 10;
            this.cmbMacro0.UseLabelTooltip = true;
            this.cmbMacro0.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            // 
            // label1
            // 
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(22, 34);
            label1.TabIndex = 0;
            label1.Text = "1.";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.Dock = System.Windows.Forms.DockStyle.Fill;
            label2.Location = new System.Drawing.Point(3, 34);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(22, 34);
            label2.TabIndex = 1;
            label2.Text = "2.";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            label3.Dock = System.Windows.Forms.DockStyle.Fill;
            label3.Location = new System.Drawing.Point(3, 68);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(22, 34);
            label3.TabIndex = 2;
            label3.Text = "3.";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            label4.Dock = System.Windows.Forms.DockStyle.Fill;
            label4.Location = new System.Drawing.Point(3, 102);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(22, 34);
            label4.TabIndex = 3;
            label4.Text = "4.";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            label5.Dock = System.Windows.Forms.DockStyle.Fill;
            label5.Location = new System.Drawing.Point(3, 136);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(22, 34);
            label5.TabIndex = 4;
            label5.Text = "5.";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            label6.Dock = System.Windows.Forms.DockStyle.Fill;
            label6.Location = new System.Drawing.Point(3, 170);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(22, 34);
            label6.TabIndex = 5;
            label6.Text = "6.";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            label7.Dock = System.Windows.Forms.DockStyle.Fill;
            label7.Location = new System.Drawing.Point(3, 204);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(22, 34);
            label7.TabIndex = 6;
            label7.Text = "7.";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            label8.Dock = System.Windows.Forms.DockStyle.Fill;
            label8.Location = new System.Drawing.Point(3, 238);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(22, 34);
            label8.TabIndex = 7;
            label8.Text = "8.";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            label9.Dock = System.Windows.Forms.DockStyle.Fill;
            label9.Location = new System.Drawing.Point(3, 272);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(22, 34);
            label9.TabIndex = 8;
            label9.Text = "9.";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            label10.Dock = System.Windows.Forms.DockStyle.Fill;
            label10.Location = new System.Drawing.Point(3, 306);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(22, 34);
            label10.TabIndex = 9;
            label10.Text = "10.";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelGPSTriggerSourceInputs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Controls.Add(grpGpsChannelSources);
            this.Description = "Specify GPS Trigger input signals.";
            this.Headline = "GPS Trigger configuration";
            this.Name = "PanelGPSTriggerSourceInputs";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.Size = new System.Drawing.Size(666, 393);
            grpGpsChannelSources.ResumeLayout(false);
            grpGpsChannelSources.PerformLayout();
            groupBox1.ResumeLayout(false);
            this.tlpTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private GardeVik.MSRErrorProvider mErrorProvider;
        private GardeVik.ComboBoxEdit cmbGpsSpeedSource;
        private GardeVik.ComboBoxEdit cmbGpsDirectionSource;
        private GardeVik.ComboBoxEdit cmbLongitudeSource;
        private GardeVik.ComboBoxEdit cmbLatitudeSource;
        private GardeVik.ComboBoxEdit cmbMacro9;
        private GardeVik.ComboBoxEdit cmbMacro8;
        private GardeVik.ComboBoxEdit cmbMacro7;
        private GardeVik.ComboBoxEdit cmbMacro6;
        private GardeVik.ComboBoxEdit cmbMacro5;
        private GardeVik.ComboBoxEdit cmbMacro4;
        private GardeVik.ComboBoxEdit cmbMacro3;
        private GardeVik.ComboBoxEdit cmbMacro2;
        private GardeVik.ComboBoxEdit cmbMacro1;
        private GardeVik.ComboBoxEdit cmbMacro0;
        private System.Windows.Forms.TableLayoutPanel tlpTriggers;
    }
}
