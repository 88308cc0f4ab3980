namespace NORREFEN.A2L.Design
{
    partial class OptionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.pBottom = new System.Windows.Forms.Panel();
            this.pLineBottom = new System.Windows.Forms.Panel();
            this.tabOptions = new System.Windows.Forms.TabControl();
            this.tabCommon = new System.Windows.Forms.TabPage();
            this.grOthers = new Infragistics.Win.Misc.UltraGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkBindToolTip = new System.Windows.Forms.CheckBox();
            this.grDisplayProperties = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkPathAsCol = new System.Windows.Forms.CheckBox();
            this.chkLogging = new System.Windows.Forms.CheckBox();
            this.chkDetails = new System.Windows.Forms.CheckBox();
            this.grColorSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblAddedColor = new System.Windows.Forms.Label();
            this.uColPickerAdded = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblDiffColor = new System.Windows.Forms.Label();
            this.lblAbsenceColor = new System.Windows.Forms.Label();
            this.uColPickerMissing = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.uColPickerDifference = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.tabCompare = new System.Windows.Forms.TabPage();
            this.uGrpCompareValue = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkInputQantity = new System.Windows.Forms.CheckBox();
            this.chkValue = new System.Windows.Forms.CheckBox();
            this.chkUnit = new System.Windows.Forms.CheckBox();
            this.LabelCustomFormattedValueDecimalPlaces = new System.Windows.Forms.Label();
            this.chkType = new System.Windows.Forms.CheckBox();
            this.UpDownCustomFormattedValueDecimalPlaces = new System.Windows.Forms.NumericUpDown();
            this.chkFormat = new System.Windows.Forms.CheckBox();
            this.chkMatrixDimension = new System.Windows.Forms.CheckBox();
            this.radCustomFormattedValue = new System.Windows.Forms.RadioButton();
            this.chkNumber = new System.Windows.Forms.CheckBox();
            this.radFormattedValue = new System.Windows.Forms.RadioButton();
            this.radValue = new System.Windows.Forms.RadioButton();
            this.tabCopy = new System.Windows.Forms.TabPage();
            this.lblCopyInfo = new System.Windows.Forms.Label();
            this.grCopyOptions = new Infragistics.Win.Misc.UltraGroupBox();
            this.radCalculated = new System.Windows.Forms.RadioButton();
            this.radExact = new System.Windows.Forms.RadioButton();
            this.radTolerant = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.pBottom.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.tabCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grOthers)).BeginInit();
            this.grOthers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grDisplayProperties)).BeginInit();
            this.grDisplayProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grColorSettings)).BeginInit();
            this.grColorSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerAdded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerMissing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerDifference)).BeginInit();
            this.tabCompare.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGrpCompareValue)).BeginInit();
            this.uGrpCompareValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownCustomFormattedValueDecimalPlaces)).BeginInit();
            this.tabCopy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grCopyOptions)).BeginInit();
            this.grCopyOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(216, 14);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // picHeader
            // 
            this.picHeader.BackColor = System.Drawing.SystemColors.Control;
            this.picHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.picHeader.Image = ((System.Drawing.Image)(resources.GetObject("picHeader.Image")));
            this.picHeader.Location = new System.Drawing.Point(0, 0);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(384, 80);
            this.picHeader.TabIndex = 9;
            this.picHeader.TabStop = false;
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.SystemColors.Control;
            this.pBottom.Controls.Add(this.pLineBottom);
            this.pBottom.Controls.Add(this.btnCancel);
            this.pBottom.Controls.Add(this.btnOk);
            this.pBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pBottom.Location = new System.Drawing.Point(0, 442);
            this.pBottom.Name = "pBottom";
            this.pBottom.Size = new System.Drawing.Size(384, 55);
            this.pBottom.TabIndex = 1;
            // 
            // pLineBottom
            // 
            this.pLineBottom.BackColor = System.Drawing.Color.DimGray;
            this.pLineBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.pLineBottom.Location = new System.Drawing.Point(0, 0);
            this.pLineBottom.Name = "pLineBottom";
            this.pLineBottom.Size = new System.Drawing.Size(384, 1);
            this.pLineBottom.TabIndex = 2;
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.tabCommon);
            this.tabOptions.Controls.Add(this.tabCompare);
            this.tabOptions.Controls.Add(this.tabCopy);
            this.tabOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabOptions.Location = new System.Drawing.Point(0, 80);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new System.Drawing.Size(384, 362);
            this.tabOptions.TabIndex = 0;
            // 
            // tabCommon
            // 
            this.tabCommon.Controls.Add(this.grOthers);
            this.tabCommon.Controls.Add(this.grDisplayProperties);
            this.tabCommon.Controls.Add(this.grColorSettings);
            this.tabCommon.Location = new System.Drawing.Point(4, 22);
            this.tabCommon.Name = "tabCommon";
            this.tabCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tabCommon.Size = new System.Drawing.Size(376, 336);
            this.tabCommon.TabIndex = 0;
            this.tabCommon.Text = "Common settings";
            this.tabCommon.UseVisualStyleBackColor = true;
            // 
            // grOthers
            // 
            this.grOthers.BackColorInternal = System.Drawing.Color.Transparent;
            this.grOthers.Controls.Add(this.label1);
            this.grOthers.Controls.Add(this.chkBindToolTip);
            this.grOthers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grOthers.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
            this.grOthers.Location = new System.Drawing.Point(10, 240);
            this.grOthers.Name = "grOthers";
            this.grOthers.Size = new System.Drawing.Size(356, 90);
            this.grOthers.TabIndex = 2;
            this.grOthers.Text = "Others";
            this.grOthers.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(33, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(281, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "This accords only to characteristics, functions and groups.";
            // 
            // chkBindToolTip
            // 
            this.chkBindToolTip.AutoSize = true;
            this.chkBindToolTip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBindToolTip.Location = new System.Drawing.Point(16, 38);
            this.chkBindToolTip.Name = "chkBindToolTip";
            this.chkBindToolTip.Size = new System.Drawing.Size(270, 17);
            this.chkBindToolTip.TabIndex = 0;
            this.chkBindToolTip.Text = "Trigger ToolTip only in combination with Ctrl or Shift.";
            this.chkBindToolTip.UseVisualStyleBackColor = true;
            // 
            // grDisplayProperties
            // 
            this.grDisplayProperties.BackColorInternal = System.Drawing.Color.Transparent;
            this.grDisplayProperties.Controls.Add(this.chkPathAsCol);
            this.grDisplayProperties.Controls.Add(this.chkLogging);
            this.grDisplayProperties.Controls.Add(this.chkDetails);
            this.grDisplayProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grDisplayProperties.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
            this.grDisplayProperties.Location = new System.Drawing.Point(10, 129);
            this.grDisplayProperties.Name = "grDisplayProperties";
            this.grDisplayProperties.Size = new System.Drawing.Size(356, 105);
            this.grDisplayProperties.TabIndex = 1;
            this.grDisplayProperties.Text = "Display Properties";
            this.grDisplayProperties.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // chkPathAsCol
            // 
            this.chkPathAsCol.AutoSize = true;
            this.chkPathAsCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkPathAsCol.Location = new System.Drawing.Point(15, 76);
            this.chkPathAsCol.Name = "chkPathAsCol";
            this.chkPathAsCol.Size = new System.Drawing.Size(130, 17);
            this.chkPathAsCol.TabIndex = 2;
            this.chkPathAsCol.Text = "Show Path as Column";
            this.chkPathAsCol.UseVisualStyleBackColor = true;
            // 
            // chkLogging
            // 
            this.chkLogging.AutoSize = true;
            this.chkLogging.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLogging.Location = new System.Drawing.Point(15, 30);
            this.chkLogging.Name = "chkLogging";
            this.chkLogging.Size = new System.Drawing.Size(116, 17);
            this.chkLogging.TabIndex = 0;
            this.chkLogging.Text = "Show Log Window";
            this.chkLogging.UseVisualStyleBackColor = true;
            // 
            // chkDetails
            // 
            this.chkDetails.AutoSize = true;
            this.chkDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDetails.Location = new System.Drawing.Point(15, 53);
            this.chkDetails.Name = "chkDetails";
            this.chkDetails.Size = new System.Drawing.Size(88, 17);
            this.chkDetails.TabIndex = 1;
            this.chkDetails.Text = "Show Details";
            this.chkDetails.UseVisualStyleBackColor = true;
            // 
            // grColorSettings
            // 
            this.grColorSettings.BackColorInternal = System.Drawing.Color.Transparent;
            this.grColorSettings.Controls.Add(this.lblAddedColor);
            this.grColorSettings.Controls.Add(this.uColPickerAdded);
            this.grColorSettings.Controls.Add(this.lblDiffColor);
            this.grColorSettings.Controls.Add(this.lblAbsenceColor);
            this.grColorSettings.Controls.Add(this.uColPickerMissing);
            this.grColorSettings.Controls.Add(this.uColPickerDifference);
            this.grColorSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grColorSettings.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
            this.grColorSettings.Location = new System.Drawing.Point(10, 6);
            this.grColorSettings.Name = "grColorSettings";
            this.grColorSettings.Size = new System.Drawing.Size(356, 117);
            this.grColorSettings.TabIndex = 0;
            this.grColorSettings.Text = "Color Settings";
            this.grColorSettings.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // lblAddedColor
            // 
            this.lblAddedColor.AutoSize = true;
            this.lblAddedColor.BackColor = System.Drawing.Color.Transparent;
            this.lblAddedColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddedColor.Location = new System.Drawing.Point(126, 89);
            this.lblAddedColor.Name = "lblAddedColor";
            this.lblAddedColor.Size = new System.Drawing.Size(150, 13);
            this.lblAddedColor.TabIndex = 5;
            this.lblAddedColor.Text = "Color for added characteristics";
            // 
            // uColPickerAdded
            // 
            this.uColPickerAdded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uColPickerAdded.Location = new System.Drawing.Point(16, 85);
            this.uColPickerAdded.Name = "uColPickerAdded";
            this.uColPickerAdded.Size = new System.Drawing.Size(105, 21);
            this.uColPickerAdded.TabIndex = 4;
            this.uColPickerAdded.Text = "Control";
            // 
            // lblDiffColor
            // 
            this.lblDiffColor.AutoSize = true;
            this.lblDiffColor.BackColor = System.Drawing.Color.Transparent;
            this.lblDiffColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiffColor.Location = new System.Drawing.Point(126, 62);
            this.lblDiffColor.Name = "lblDiffColor";
            this.lblDiffColor.Size = new System.Drawing.Size(158, 13);
            this.lblDiffColor.TabIndex = 3;
            this.lblDiffColor.Text = "Color for different characteristics";
            // 
            // lblAbsenceColor
            // 
            this.lblAbsenceColor.AutoSize = true;
            this.lblAbsenceColor.BackColor = System.Drawing.Color.Transparent;
            this.lblAbsenceColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAbsenceColor.Location = new System.Drawing.Point(126, 35);
            this.lblAbsenceColor.Name = "lblAbsenceColor";
            this.lblAbsenceColor.Size = new System.Drawing.Size(154, 13);
            this.lblAbsenceColor.TabIndex = 1;
            this.lblAbsenceColor.Text = "Color for missing characteristics";
            // 
            // uColPickerMissing
            // 
            this.uColPickerMissing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uColPickerMissing.Location = new System.Drawing.Point(16, 31);
            this.uColPickerMissing.Name = "uColPickerMissing";
            this.uColPickerMissing.Size = new System.Drawing.Size(105, 21);
            this.uColPickerMissing.TabIndex = 0;
            this.uColPickerMissing.Text = "Control";
            // 
            // uColPickerDifference
            // 
            this.uColPickerDifference.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uColPickerDifference.Location = new System.Drawing.Point(16, 58);
            this.uColPickerDifference.Name = "uColPickerDifference";
            this.uColPickerDifference.Size = new System.Drawing.Size(105, 21);
            this.uColPickerDifference.TabIndex = 2;
            this.uColPickerDifference.Text = "Control";
            // 
            // tabCompare
            // 
            this.tabCompare.Controls.Add(this.uGrpCompareValue);
            this.tabCompare.Location = new System.Drawing.Point(4, 22);
            this.tabCompare.Name = "tabCompare";
            this.tabCompare.Padding = new System.Windows.Forms.Padding(3);
            this.tabCompare.Size = new System.Drawing.Size(376, 336);
            this.tabCompare.TabIndex = 1;
            this.tabCompare.Text = "Compare";
            this.tabCompare.UseVisualStyleBackColor = true;
            // 
            // uGrpCompareValue
            // 
            this.uGrpCompareValue.BackColorInternal = System.Drawing.Color.Transparent;
            this.uGrpCompareValue.Controls.Add(this.chkInputQantity);
            this.uGrpCompareValue.Controls.Add(this.chkValue);
            this.uGrpCompareValue.Controls.Add(this.chkUnit);
            this.uGrpCompareValue.Controls.Add(this.LabelCustomFormattedValueDecimalPlaces);
            this.uGrpCompareValue.Controls.Add(this.chkType);
            this.uGrpCompareValue.Controls.Add(this.UpDownCustomFormattedValueDecimalPlaces);
            this.uGrpCompareValue.Controls.Add(this.chkFormat);
            this.uGrpCompareValue.Controls.Add(this.chkMatrixDimension);
            this.uGrpCompareValue.Controls.Add(this.radCustomFormattedValue);
            this.uGrpCompareValue.Controls.Add(this.chkNumber);
            this.uGrpCompareValue.Controls.Add(this.radFormattedValue);
            this.uGrpCompareValue.Controls.Add(this.radValue);
            this.uGrpCompareValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uGrpCompareValue.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
            this.uGrpCompareValue.Location = new System.Drawing.Point(10, 6);
            this.uGrpCompareValue.Name = "uGrpCompareValue";
            this.uGrpCompareValue.Size = new System.Drawing.Size(356, 322);
            this.uGrpCompareValue.TabIndex = 0;
            this.uGrpCompareValue.Text = "Compare by";
            this.uGrpCompareValue.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // chkInputQantity
            // 
            this.chkInputQantity.AutoSize = true;
            this.chkInputQantity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkInputQantity.Location = new System.Drawing.Point(19, 269);
            this.chkInputQantity.Name = "chkInputQantity";
            this.chkInputQantity.Size = new System.Drawing.Size(90, 17);
            this.chkInputQantity.TabIndex = 11;
            this.chkInputQantity.Text = "Input quantity";
            this.chkInputQantity.UseVisualStyleBackColor = true;
            // 
            // chkValue
            // 
            this.chkValue.AutoSize = true;
            this.chkValue.Checked = true;
            this.chkValue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValue.Enabled = false;
            this.chkValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkValue.Location = new System.Drawing.Point(19, 36);
            this.chkValue.Name = "chkValue";
            this.chkValue.Size = new System.Drawing.Size(53, 17);
            this.chkValue.TabIndex = 0;
            this.chkValue.Text = "Value";
            this.chkValue.UseVisualStyleBackColor = true;
            // 
            // chkUnit
            // 
            this.chkUnit.AutoSize = true;
            this.chkUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkUnit.Location = new System.Drawing.Point(19, 177);
            this.chkUnit.Name = "chkUnit";
            this.chkUnit.Size = new System.Drawing.Size(45, 17);
            this.chkUnit.TabIndex = 7;
            this.chkUnit.Text = "Unit";
            this.chkUnit.UseVisualStyleBackColor = true;
            // 
            // LabelCustomFormattedValueDecimalPlaces
            // 
            this.LabelCustomFormattedValueDecimalPlaces.AutoSize = true;
            this.LabelCustomFormattedValueDecimalPlaces.Enabled = false;
            this.LabelCustomFormattedValueDecimalPlaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.LabelCustomFormattedValueDecimalPlaces.Location = new System.Drawing.Point(107, 130);
            this.LabelCustomFormattedValueDecimalPlaces.Name = "LabelCustomFormattedValueDecimalPlaces";
            this.LabelCustomFormattedValueDecimalPlaces.Size = new System.Drawing.Size(77, 13);
            this.LabelCustomFormattedValueDecimalPlaces.TabIndex = 5;
            this.LabelCustomFormattedValueDecimalPlaces.Text = "decimal places";
            // 
            // chkType
            // 
            this.chkType.AutoSize = true;
            this.chkType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkType.Location = new System.Drawing.Point(19, 154);
            this.chkType.Name = "chkType";
            this.chkType.Size = new System.Drawing.Size(50, 17);
            this.chkType.TabIndex = 6;
            this.chkType.Text = "Type";
            this.chkType.UseVisualStyleBackColor = true;
            // 
            // UpDownCustomFormattedValueDecimalPlaces
            // 
            this.UpDownCustomFormattedValueDecimalPlaces.Enabled = false;
            this.UpDownCustomFormattedValueDecimalPlaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.UpDownCustomFormattedValueDecimalPlaces.Location = new System.Drawing.Point(57, 128);
            this.UpDownCustomFormattedValueDecimalPlaces.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.UpDownCustomFormattedValueDecimalPlaces.Name = "UpDownCustomFormattedValueDecimalPlaces";
            this.UpDownCustomFormattedValueDecimalPlaces.Size = new System.Drawing.Size(44, 20);
            this.UpDownCustomFormattedValueDecimalPlaces.TabIndex = 4;
            this.UpDownCustomFormattedValueDecimalPlaces.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkFormat
            // 
            this.chkFormat.AutoSize = true;
            this.chkFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkFormat.Location = new System.Drawing.Point(19, 200);
            this.chkFormat.Name = "chkFormat";
            this.chkFormat.Size = new System.Drawing.Size(58, 17);
            this.chkFormat.TabIndex = 8;
            this.chkFormat.Text = "Format";
            this.chkFormat.UseVisualStyleBackColor = true;
            // 
            // chkMatrixDimension
            // 
            this.chkMatrixDimension.AutoSize = true;
            this.chkMatrixDimension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkMatrixDimension.Location = new System.Drawing.Point(19, 223);
            this.chkMatrixDimension.Name = "chkMatrixDimension";
            this.chkMatrixDimension.Size = new System.Drawing.Size(104, 17);
            this.chkMatrixDimension.TabIndex = 9;
            this.chkMatrixDimension.Text = "Matrix dimension";
            this.chkMatrixDimension.UseVisualStyleBackColor = true;
            // 
            // radCustomFormattedValue
            // 
            this.radCustomFormattedValue.AutoSize = true;
            this.radCustomFormattedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radCustomFormattedValue.Location = new System.Drawing.Point(38, 105);
            this.radCustomFormattedValue.Name = "radCustomFormattedValue";
            this.radCustomFormattedValue.Size = new System.Drawing.Size(136, 17);
            this.radCustomFormattedValue.TabIndex = 3;
            this.radCustomFormattedValue.Text = "Custom formatted value";
            this.radCustomFormattedValue.UseVisualStyleBackColor = true;
            this.radCustomFormattedValue.CheckedChanged += new System.EventHandler(this.radCustomFormattedValue_CheckedChanged);
            // 
            // chkNumber
            // 
            this.chkNumber.AutoSize = true;
            this.chkNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkNumber.Location = new System.Drawing.Point(19, 246);
            this.chkNumber.Name = "chkNumber";
            this.chkNumber.Size = new System.Drawing.Size(63, 17);
            this.chkNumber.TabIndex = 10;
            this.chkNumber.Text = "Number";
            this.chkNumber.UseVisualStyleBackColor = true;
            // 
            // radFormattedValue
            // 
            this.radFormattedValue.AutoSize = true;
            this.radFormattedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radFormattedValue.Location = new System.Drawing.Point(38, 82);
            this.radFormattedValue.Name = "radFormattedValue";
            this.radFormattedValue.Size = new System.Drawing.Size(101, 17);
            this.radFormattedValue.TabIndex = 2;
            this.radFormattedValue.Text = "Formatted value";
            this.radFormattedValue.UseVisualStyleBackColor = true;
            // 
            // radValue
            // 
            this.radValue.AutoSize = true;
            this.radValue.Checked = true;
            this.radValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radValue.Location = new System.Drawing.Point(38, 59);
            this.radValue.Name = "radValue";
            this.radValue.Size = new System.Drawing.Size(97, 17);
            this.radValue.TabIndex = 1;
            this.radValue.TabStop = true;
            this.radValue.Text = "Accurate value";
            this.radValue.UseVisualStyleBackColor = true;
            // 
            // tabCopy
            // 
            this.tabCopy.Controls.Add(this.lblCopyInfo);
            this.tabCopy.Controls.Add(this.grCopyOptions);
            this.tabCopy.Location = new System.Drawing.Point(4, 22);
            this.tabCopy.Name = "tabCopy";
            this.tabCopy.Size = new System.Drawing.Size(376, 336);
            this.tabCopy.TabIndex = 2;
            this.tabCopy.Text = "Copy";
            this.tabCopy.UseVisualStyleBackColor = true;
            // 
            // lblCopyInfo
            // 
            this.lblCopyInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyInfo.Location = new System.Drawing.Point(10, 140);
            this.lblCopyInfo.Name = "lblCopyInfo";
            this.lblCopyInfo.Size = new System.Drawing.Size(356, 180);
            this.lblCopyInfo.TabIndex = 1;
            // 
            // grCopyOptions
            // 
            this.grCopyOptions.BackColorInternal = System.Drawing.Color.Transparent;
            this.grCopyOptions.Controls.Add(this.radCalculated);
            this.grCopyOptions.Controls.Add(this.radExact);
            this.grCopyOptions.Controls.Add(this.radTolerant);
            this.grCopyOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grCopyOptions.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
            this.grCopyOptions.Location = new System.Drawing.Point(10, 6);
            this.grCopyOptions.Name = "grCopyOptions";
            this.grCopyOptions.Size = new System.Drawing.Size(356, 105);
            this.grCopyOptions.TabIndex = 0;
            this.grCopyOptions.Text = "Copy Options";
            this.grCopyOptions.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // radCalculated
            // 
            this.radCalculated.AutoSize = true;
            this.radCalculated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radCalculated.Location = new System.Drawing.Point(15, 76);
            this.radCalculated.Name = "radCalculated";
            this.radCalculated.Size = new System.Drawing.Size(75, 17);
            this.radCalculated.TabIndex = 2;
            this.radCalculated.TabStop = true;
            this.radCalculated.Text = "Calculated";
            this.radCalculated.UseVisualStyleBackColor = true;
            this.radCalculated.CheckedChanged += new System.EventHandler(this.copyOptions_CheckedChanged);
            // 
            // radExact
            // 
            this.radExact.AutoSize = true;
            this.radExact.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radExact.Location = new System.Drawing.Point(15, 30);
            this.radExact.Name = "radExact";
            this.radExact.Size = new System.Drawing.Size(52, 17);
            this.radExact.TabIndex = 0;
            this.radExact.TabStop = true;
            this.radExact.Text = "Exact";
            this.radExact.UseVisualStyleBackColor = true;
            this.radExact.CheckedChanged += new System.EventHandler(this.copyOptions_CheckedChanged);
            // 
            // radTolerant
            // 
            this.radTolerant.AutoSize = true;
            this.radTolerant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radTolerant.Location = new System.Drawing.Point(15, 53);
            this.radTolerant.Name = "radTolerant";
            this.radTolerant.Size = new System.Drawing.Size(64, 17);
            this.radTolerant.TabIndex = 1;
            this.radTolerant.TabStop = true;
            this.radTolerant.Text = "Tolerant";
            this.radTolerant.UseVisualStyleBackColor = true;
            this.radTolerant.CheckedChanged += new System.EventHandler(this.copyOptions_CheckedChanged);
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 497);
            this.Controls.Add(this.tabOptions);
            this.Controls.Add(this.pBottom);
            this.Controls.Add(this.picHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Options";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.pBottom.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabCommon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grOthers)).EndInit();
            this.grOthers.ResumeLayout(false);
            this.grOthers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grDisplayProperties)).EndInit();
            this.grDisplayProperties.ResumeLayout(false);
            this.grDisplayProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grColorSettings)).EndInit();
            this.grColorSettings.ResumeLayout(false);
            this.grColorSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerAdded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerMissing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uColPickerDifference)).EndInit();
            this.tabCompare.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGrpCompareValue)).EndInit();
            this.uGrpCompareValue.ResumeLayout(false);
            this.uGrpCompareValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownCustomFormattedValueDecimalPlaces)).EndInit();
            this.tabCopy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grCopyOptions)).EndInit();
            this.grCopyOptions.ResumeLayout(false);
            this.grCopyOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Panel pBottom;
        private System.Windows.Forms.Panel pLineBottom;
        private System.Windows.Forms.TabControl tabOptions;
        private System.Windows.Forms.TabPage tabCommon;
        private Infragistics.Win.Misc.UltraGroupBox grOthers;
        public System.Windows.Forms.CheckBox chkBindToolTip;
        private Infragistics.Win.Misc.UltraGroupBox grDisplayProperties;
        public System.Windows.Forms.CheckBox chkPathAsCol;
        public System.Windows.Forms.CheckBox chkLogging;
        public System.Windows.Forms.CheckBox chkDetails;
        private Infragistics.Win.Misc.UltraGroupBox grColorSettings;
        private System.Windows.Forms.Label lblAddedColor;
        public Infragistics.Win.UltraWinEditors.UltraColorPicker uColPickerAdded;
        private System.Windows.Forms.Label lblDiffColor;
        private System.Windows.Forms.Label lblAbsenceColor;
        public Infragistics.Win.UltraWinEditors.UltraColorPicker uColPickerMissing;
        public Infragistics.Win.UltraWinEditors.UltraColorPicker uColPickerDifference;
        private System.Windows.Forms.TabPage tabCompare;
        private System.Windows.Forms.TabPage tabCopy;
        private Infragistics.Win.Misc.UltraGroupBox grCopyOptions;
        private System.Windows.Forms.RadioButton radCalculated;
        private System.Windows.Forms.RadioButton radExact;
        private System.Windows.Forms.RadioButton radTolerant;
        public System.Windows.Forms.CheckBox chkNumber;
        public System.Windows.Forms.CheckBox chkMatrixDimension;
        public System.Windows.Forms.CheckBox chkFormat;
        public System.Windows.Forms.CheckBox chkUnit;
        public System.Windows.Forms.CheckBox chkType;
        public System.Windows.Forms.CheckBox chkInputQantity;
        private Infragistics.Win.Misc.UltraGroupBox uGrpCompareValue;
        public System.Windows.Forms.RadioButton radFormattedValue;
        public System.Windows.Forms.RadioButton radValue;
        private System.Windows.Forms.Label lblCopyInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LabelCustomFormattedValueDecimalPlaces;
        public System.Windows.Forms.RadioButton radCustomFormattedValue;
        public System.Windows.Forms.NumericUpDown UpDownCustomFormattedValueDecimalPlaces;
        public System.Windows.Forms.CheckBox chkValue;
    }
}
