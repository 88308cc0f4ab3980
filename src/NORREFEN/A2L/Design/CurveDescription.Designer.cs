namespace NORREFEN.A2L.Design
{
	partial class CurveDescription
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.lCounter = new System.Windows.Forms.Label();
			this.lCounterValue = new System.Windows.Forms.Label();
			this.lFunctionsValue = new System.Windows.Forms.Label();
			this.lFunctions = new System.Windows.Forms.Label();
			this.lQuantisation = new System.Windows.Forms.Label();
			this.lSoftLimits = new System.Windows.Forms.Label();
			this.lDescription = new System.Windows.Forms.Label();
			this.lHardLimits = new System.Windows.Forms.Label();
			this.lType = new System.Windows.Forms.Label();
			this.lAnnotationValue = new System.Windows.Forms.Label();
			this.lCompuMethod = new System.Windows.Forms.Label();
			this.lTypeValue = new System.Windows.Forms.Label();
			this.lAnnotation = new System.Windows.Forms.Label();
			this.pAxisDescription = new System.Windows.Forms.Panel();
			this.lXAxisType = new System.Windows.Forms.Label();
			this.lXAxisSize = new System.Windows.Forms.Label();
			this.lXAxisMethod = new System.Windows.Forms.Label();
			this.lXAxisChannel = new System.Windows.Forms.Label();
			this.lXAxisChannelValue = new System.Windows.Forms.Label();
			this.lXAxisTypeValue = new System.Windows.Forms.Label();
			this.lXAxisMethodValue = new System.Windows.Forms.Label();
			this.lXAxisSizeValue = new System.Windows.Forms.Label();
			this.lFormat = new System.Windows.Forms.Label();
			this.lHardLimitsValue = new System.Windows.Forms.Label();
			this.lAddressValue = new System.Windows.Forms.Label();
			this.lSoftLimitsValue = new System.Windows.Forms.Label();
			this.lConversion = new System.Windows.Forms.Label();
			this.lCompuMethodValue = new System.Windows.Forms.Label();
			this.lDataTypeValue = new System.Windows.Forms.Label();
			this.lQuantisationValue = new System.Windows.Forms.Label();
			this.lDataType = new System.Windows.Forms.Label();
			this.lFormatValue = new System.Windows.Forms.Label();
			this.lConversionValue = new System.Windows.Forms.Label();
			this.lAddress = new System.Windows.Forms.Label();
			this.pAxisDescription.SuspendLayout();
			this.SuspendLayout();
			// 
			// lCounter
			// 
			this.lCounter.AutoSize = true;
			this.lCounter.BackColor = System.Drawing.Color.Transparent;
			this.lCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lCounter.Location = new System.Drawing.Point(290, 48);
			this.lCounter.Name = "lCounter";
			this.lCounter.Size = new System.Drawing.Size(73, 13);
			this.lCounter.TabIndex = 59;
			this.lCounter.Text = "Count Values:";
			// 
			// lCounterValue
			// 
			this.lCounterValue.AutoSize = true;
			this.lCounterValue.BackColor = System.Drawing.Color.Transparent;
			this.lCounterValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lCounterValue.Location = new System.Drawing.Point(367, 48);
			this.lCounterValue.Name = "lCounterValue";
			this.lCounterValue.Size = new System.Drawing.Size(16, 13);
			this.lCounterValue.TabIndex = 60;
			// 
			// lFunctionsValue
			// 
			this.lFunctionsValue.AutoSize = true;
			this.lFunctionsValue.BackColor = System.Drawing.Color.Transparent;
			this.lFunctionsValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lFunctionsValue.Location = new System.Drawing.Point(126, 335);
			this.lFunctionsValue.Name = "lFunctionsValue";
			this.lFunctionsValue.Size = new System.Drawing.Size(19, 13);
			this.lFunctionsValue.TabIndex = 58;
			// 
			// lFunctions
			// 
			this.lFunctions.AutoSize = true;
			this.lFunctions.BackColor = System.Drawing.Color.Transparent;
			this.lFunctions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lFunctions.Location = new System.Drawing.Point(23, 335);
			this.lFunctions.Name = "lFunctions";
			this.lFunctions.Size = new System.Drawing.Size(66, 13);
			this.lFunctions.TabIndex = 57;
			this.lFunctions.Text = "Functions:";
			// 
			// lQuantisation
			// 
			this.lQuantisation.AutoSize = true;
			this.lQuantisation.BackColor = System.Drawing.Color.Transparent;
			this.lQuantisation.Location = new System.Drawing.Point(23, 167);
			this.lQuantisation.Name = "lQuantisation";
			this.lQuantisation.Size = new System.Drawing.Size(69, 13);
			this.lQuantisation.TabIndex = 36;
			this.lQuantisation.Text = "Quantisation:";
			// 
			// lSoftLimits
			// 
			this.lSoftLimits.AutoSize = true;
			this.lSoftLimits.BackColor = System.Drawing.Color.Transparent;
			this.lSoftLimits.Location = new System.Drawing.Point(23, 188);
			this.lSoftLimits.Name = "lSoftLimits";
			this.lSoftLimits.Size = new System.Drawing.Size(58, 13);
			this.lSoftLimits.TabIndex = 37;
			this.lSoftLimits.Text = "Soft-Limits:";
			// 
			// lDescription
			// 
			this.lDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lDescription.BackColor = System.Drawing.Color.Transparent;
			this.lDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lDescription.Location = new System.Drawing.Point(8, 12);
			this.lDescription.Name = "lDescription";
			this.lDescription.Size = new System.Drawing.Size(439, 29);
			this.lDescription.TabIndex = 35;
			this.lDescription.Text = "Description";
			// 
			// lHardLimits
			// 
			this.lHardLimits.AutoSize = true;
			this.lHardLimits.BackColor = System.Drawing.Color.Transparent;
			this.lHardLimits.Location = new System.Drawing.Point(23, 209);
			this.lHardLimits.Name = "lHardLimits";
			this.lHardLimits.Size = new System.Drawing.Size(62, 13);
			this.lHardLimits.TabIndex = 38;
			this.lHardLimits.Text = "Hard-Limits:";
			// 
			// lType
			// 
			this.lType.AutoSize = true;
			this.lType.BackColor = System.Drawing.Color.Transparent;
			this.lType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lType.Location = new System.Drawing.Point(20, 48);
			this.lType.Name = "lType";
			this.lType.Size = new System.Drawing.Size(39, 13);
			this.lType.TabIndex = 54;
			this.lType.Text = "Type:";
			// 
			// lAnnotationValue
			// 
			this.lAnnotationValue.AutoSize = true;
			this.lAnnotationValue.BackColor = System.Drawing.Color.Transparent;
			this.lAnnotationValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lAnnotationValue.Location = new System.Drawing.Point(126, 356);
			this.lAnnotationValue.Name = "lAnnotationValue";
			this.lAnnotationValue.Size = new System.Drawing.Size(19, 13);
			this.lAnnotationValue.TabIndex = 53;
			// 
			// lCompuMethod
			// 
			this.lCompuMethod.AutoSize = true;
			this.lCompuMethod.BackColor = System.Drawing.Color.Transparent;
			this.lCompuMethod.Location = new System.Drawing.Point(23, 230);
			this.lCompuMethod.Name = "lCompuMethod";
			this.lCompuMethod.Size = new System.Drawing.Size(79, 13);
			this.lCompuMethod.TabIndex = 39;
			this.lCompuMethod.Text = "CompuMethod:";
			// 
			// lTypeValue
			// 
			this.lTypeValue.AutoSize = true;
			this.lTypeValue.BackColor = System.Drawing.Color.Transparent;
			this.lTypeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lTypeValue.Location = new System.Drawing.Point(126, 48);
			this.lTypeValue.Name = "lTypeValue";
			this.lTypeValue.Size = new System.Drawing.Size(19, 13);
			this.lTypeValue.TabIndex = 55;
			// 
			// lAnnotation
			// 
			this.lAnnotation.AutoSize = true;
			this.lAnnotation.BackColor = System.Drawing.Color.Transparent;
			this.lAnnotation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lAnnotation.Location = new System.Drawing.Point(23, 356);
			this.lAnnotation.Name = "lAnnotation";
			this.lAnnotation.Size = new System.Drawing.Size(72, 13);
			this.lAnnotation.TabIndex = 52;
			this.lAnnotation.Text = "Annotation:";
			// 
			// pAxisDescription
			// 
			this.pAxisDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pAxisDescription.BackColor = System.Drawing.Color.Transparent;
			this.pAxisDescription.Controls.Add(this.lXAxisType);
			this.pAxisDescription.Controls.Add(this.lXAxisSize);
			this.pAxisDescription.Controls.Add(this.lXAxisMethod);
			this.pAxisDescription.Controls.Add(this.lXAxisChannel);
			this.pAxisDescription.Controls.Add(this.lXAxisChannelValue);
			this.pAxisDescription.Controls.Add(this.lXAxisTypeValue);
			this.pAxisDescription.Controls.Add(this.lXAxisMethodValue);
			this.pAxisDescription.Controls.Add(this.lXAxisSizeValue);
			this.pAxisDescription.Location = new System.Drawing.Point(8, 77);
			this.pAxisDescription.Name = "pAxisDescription";
			this.pAxisDescription.Size = new System.Drawing.Size(339, 84);
			this.pAxisDescription.TabIndex = 56;
			// 
			// lXAxisType
			// 
			this.lXAxisType.AutoSize = true;
			this.lXAxisType.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisType.Location = new System.Drawing.Point(15, 0);
			this.lXAxisType.Name = "lXAxisType";
			this.lXAxisType.Size = new System.Drawing.Size(66, 13);
			this.lXAxisType.TabIndex = 1;
			this.lXAxisType.Text = "X-Axis Type:";
			// 
			// lXAxisSize
			// 
			this.lXAxisSize.AutoSize = true;
			this.lXAxisSize.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisSize.Location = new System.Drawing.Point(15, 21);
			this.lXAxisSize.Name = "lXAxisSize";
			this.lXAxisSize.Size = new System.Drawing.Size(62, 13);
			this.lXAxisSize.TabIndex = 2;
			this.lXAxisSize.Text = "X-Axis Size:";
			// 
			// lXAxisMethod
			// 
			this.lXAxisMethod.AutoSize = true;
			this.lXAxisMethod.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisMethod.Location = new System.Drawing.Point(15, 42);
			this.lXAxisMethod.Name = "lXAxisMethod";
			this.lXAxisMethod.Size = new System.Drawing.Size(78, 13);
			this.lXAxisMethod.TabIndex = 3;
			this.lXAxisMethod.Text = "X-Axis Method:";
			// 
			// lXAxisChannel
			// 
			this.lXAxisChannel.AutoSize = true;
			this.lXAxisChannel.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisChannel.Location = new System.Drawing.Point(15, 63);
			this.lXAxisChannel.Name = "lXAxisChannel";
			this.lXAxisChannel.Size = new System.Drawing.Size(81, 13);
			this.lXAxisChannel.TabIndex = 4;
			this.lXAxisChannel.Text = "X-Axis Channel:";
			// 
			// lXAxisChannelValue
			// 
			this.lXAxisChannelValue.AutoSize = true;
			this.lXAxisChannelValue.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisChannelValue.Location = new System.Drawing.Point(118, 63);
			this.lXAxisChannelValue.Name = "lXAxisChannelValue";
			this.lXAxisChannelValue.Size = new System.Drawing.Size(16, 13);
			this.lXAxisChannelValue.TabIndex = 16;
			// 
			// lXAxisTypeValue
			// 
			this.lXAxisTypeValue.AutoSize = true;
			this.lXAxisTypeValue.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisTypeValue.Location = new System.Drawing.Point(118, 0);
			this.lXAxisTypeValue.Name = "lXAxisTypeValue";
			this.lXAxisTypeValue.Size = new System.Drawing.Size(16, 13);
			this.lXAxisTypeValue.TabIndex = 13;
			// 
			// lXAxisMethodValue
			// 
			this.lXAxisMethodValue.AutoSize = true;
			this.lXAxisMethodValue.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisMethodValue.Location = new System.Drawing.Point(118, 42);
			this.lXAxisMethodValue.Name = "lXAxisMethodValue";
			this.lXAxisMethodValue.Size = new System.Drawing.Size(16, 13);
			this.lXAxisMethodValue.TabIndex = 15;
			// 
			// lXAxisSizeValue
			// 
			this.lXAxisSizeValue.AutoSize = true;
			this.lXAxisSizeValue.BackColor = System.Drawing.Color.Transparent;
			this.lXAxisSizeValue.Location = new System.Drawing.Point(118, 21);
			this.lXAxisSizeValue.Name = "lXAxisSizeValue";
			this.lXAxisSizeValue.Size = new System.Drawing.Size(16, 13);
			this.lXAxisSizeValue.TabIndex = 14;
			// 
			// lFormat
			// 
			this.lFormat.AutoSize = true;
			this.lFormat.BackColor = System.Drawing.Color.Transparent;
			this.lFormat.Location = new System.Drawing.Point(23, 251);
			this.lFormat.Name = "lFormat";
			this.lFormat.Size = new System.Drawing.Size(42, 13);
			this.lFormat.TabIndex = 40;
			this.lFormat.Text = "Format:";
			// 
			// lHardLimitsValue
			// 
			this.lHardLimitsValue.AutoSize = true;
			this.lHardLimitsValue.BackColor = System.Drawing.Color.Transparent;
			this.lHardLimitsValue.Location = new System.Drawing.Point(126, 209);
			this.lHardLimitsValue.Name = "lHardLimitsValue";
			this.lHardLimitsValue.Size = new System.Drawing.Size(16, 13);
			this.lHardLimitsValue.TabIndex = 46;
			// 
			// lAddressValue
			// 
			this.lAddressValue.AutoSize = true;
			this.lAddressValue.BackColor = System.Drawing.Color.Transparent;
			this.lAddressValue.Location = new System.Drawing.Point(126, 314);
			this.lAddressValue.Name = "lAddressValue";
			this.lAddressValue.Size = new System.Drawing.Size(16, 13);
			this.lAddressValue.TabIndex = 51;
			// 
			// lSoftLimitsValue
			// 
			this.lSoftLimitsValue.AutoSize = true;
			this.lSoftLimitsValue.BackColor = System.Drawing.Color.Transparent;
			this.lSoftLimitsValue.Location = new System.Drawing.Point(126, 188);
			this.lSoftLimitsValue.Name = "lSoftLimitsValue";
			this.lSoftLimitsValue.Size = new System.Drawing.Size(16, 13);
			this.lSoftLimitsValue.TabIndex = 45;
			// 
			// lConversion
			// 
			this.lConversion.AutoSize = true;
			this.lConversion.BackColor = System.Drawing.Color.Transparent;
			this.lConversion.Location = new System.Drawing.Point(23, 272);
			this.lConversion.Name = "lConversion";
			this.lConversion.Size = new System.Drawing.Size(63, 13);
			this.lConversion.TabIndex = 41;
			this.lConversion.Text = "Conversion:";
			// 
			// lCompuMethodValue
			// 
			this.lCompuMethodValue.AutoSize = true;
			this.lCompuMethodValue.BackColor = System.Drawing.Color.Transparent;
			this.lCompuMethodValue.Location = new System.Drawing.Point(126, 230);
			this.lCompuMethodValue.Name = "lCompuMethodValue";
			this.lCompuMethodValue.Size = new System.Drawing.Size(16, 13);
			this.lCompuMethodValue.TabIndex = 47;
			// 
			// lDataTypeValue
			// 
			this.lDataTypeValue.AutoSize = true;
			this.lDataTypeValue.BackColor = System.Drawing.Color.Transparent;
			this.lDataTypeValue.Location = new System.Drawing.Point(126, 293);
			this.lDataTypeValue.Name = "lDataTypeValue";
			this.lDataTypeValue.Size = new System.Drawing.Size(16, 13);
			this.lDataTypeValue.TabIndex = 50;
			// 
			// lQuantisationValue
			// 
			this.lQuantisationValue.AutoSize = true;
			this.lQuantisationValue.BackColor = System.Drawing.Color.Transparent;
			this.lQuantisationValue.Location = new System.Drawing.Point(126, 167);
			this.lQuantisationValue.Name = "lQuantisationValue";
			this.lQuantisationValue.Size = new System.Drawing.Size(16, 13);
			this.lQuantisationValue.TabIndex = 44;
			// 
			// lDataType
			// 
			this.lDataType.AutoSize = true;
			this.lDataType.BackColor = System.Drawing.Color.Transparent;
			this.lDataType.Location = new System.Drawing.Point(23, 293);
			this.lDataType.Name = "lDataType";
			this.lDataType.Size = new System.Drawing.Size(57, 13);
			this.lDataType.TabIndex = 42;
			this.lDataType.Text = "DataType:";
			// 
			// lFormatValue
			// 
			this.lFormatValue.AutoSize = true;
			this.lFormatValue.BackColor = System.Drawing.Color.Transparent;
			this.lFormatValue.Location = new System.Drawing.Point(126, 251);
			this.lFormatValue.Name = "lFormtValue";
			this.lFormatValue.Size = new System.Drawing.Size(16, 13);
			this.lFormatValue.TabIndex = 48;
			// 
			// lConversionValue
			// 
			this.lConversionValue.AutoSize = true;
			this.lConversionValue.BackColor = System.Drawing.Color.Transparent;
			this.lConversionValue.Location = new System.Drawing.Point(126, 272);
			this.lConversionValue.Name = "lConversionValue";
			this.lConversionValue.Size = new System.Drawing.Size(16, 13);
			this.lConversionValue.TabIndex = 49;
			// 
			// lAddress
			// 
			this.lAddress.AutoSize = true;
			this.lAddress.BackColor = System.Drawing.Color.Transparent;
			this.lAddress.Location = new System.Drawing.Point(23, 314);
			this.lAddress.Name = "lAddress";
			this.lAddress.Size = new System.Drawing.Size(48, 13);
			this.lAddress.TabIndex = 43;
			this.lAddress.Text = "Address:";
			// 
			// CurveDescription
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.lCounter);
			this.Controls.Add(this.lCounterValue);
			this.Controls.Add(this.lFunctionsValue);
			this.Controls.Add(this.lFunctions);
			this.Controls.Add(this.lQuantisation);
			this.Controls.Add(this.lSoftLimits);
			this.Controls.Add(this.lDescription);
			this.Controls.Add(this.lHardLimits);
			this.Controls.Add(this.lType);
			this.Controls.Add(this.lAnnotationValue);
			this.Controls.Add(this.lCompuMethod);
			this.Controls.Add(this.lTypeValue);
			this.Controls.Add(this.lAnnotation);
			this.Controls.Add(this.pAxisDescription);
			this.Controls.Add(this.lFormat);
			this.Controls.Add(this.lHardLimitsValue);
			this.Controls.Add(this.lAddressValue);
			this.Controls.Add(this.lSoftLimitsValue);
			this.Controls.Add(this.lConversion);
			this.Controls.Add(this.lCompuMethodValue);
			this.Controls.Add(this.lDataTypeValue);
			this.Controls.Add(this.lQuantisationValue);
			this.Controls.Add(this.lDataType);
			this.Controls.Add(this.lFormatValue);
			this.Controls.Add(this.lConversionValue);
			this.Controls.Add(this.lAddress);
			this.Name = "CurveDescription";
			this.Size = new System.Drawing.Size(450, 432);
			this.pAxisDescription.ResumeLayout(false);
			this.pAxisDescription.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lCounter;
		private System.Windows.Forms.Label lCounterValue;
		private System.Windows.Forms.Label lFunctionsValue;
		private System.Windows.Forms.Label lFunctions;
		private System.Windows.Forms.Label lQuantisation;
		private System.Windows.Forms.Label lSoftLimits;
		private System.Windows.Forms.Label lDescription;
		private System.Windows.Forms.Label lHardLimits;
		private System.Windows.Forms.Label lType;
		private System.Windows.Forms.Label lAnnotationValue;
		private System.Windows.Forms.Label lCompuMethod;
		private System.Windows.Forms.Label lTypeValue;
		private System.Windows.Forms.Label lAnnotation;
		private System.Windows.Forms.Panel pAxisDescription;
		private System.Windows.Forms.Label lXAxisType;
		private System.Windows.Forms.Label lXAxisSize;
		private System.Windows.Forms.Label lXAxisMethod;
		private System.Windows.Forms.Label lXAxisChannel;
		private System.Windows.Forms.Label lXAxisChannelValue;
		private System.Windows.Forms.Label lXAxisTypeValue;
		private System.Windows.Forms.Label lXAxisMethodValue;
		private System.Windows.Forms.Label lXAxisSizeValue;
		private System.Windows.Forms.Label lFormat;
		private System.Windows.Forms.Label lHardLimitsValue;
		private System.Windows.Forms.Label lAddressValue;
		private System.Windows.Forms.Label lSoftLimitsValue;
		private System.Windows.Forms.Label lConversion;
		private System.Windows.Forms.Label lCompuMethodValue;
		private System.Windows.Forms.Label lDataTypeValue;
		private System.Windows.Forms.Label lQuantisationValue;
		private System.Windows.Forms.Label lDataType;
		private System.Windows.Forms.Label lFormatValue;
		private System.Windows.Forms.Label lConversionValue;
		private System.Windows.Forms.Label lAddress;
	}
}
