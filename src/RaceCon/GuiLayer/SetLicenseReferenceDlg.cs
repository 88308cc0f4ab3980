/*
 * Dialog that collects a license reference string of up to 64 characters in a single labelled text
 * box, under a header and description text.
 */
using RaceCon.Model;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;
using App.Properties;
using GardeVik;

namespace RaceCon.GuiLayer
{
	public class SetLicenseReferenceDlg : DialogForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public SetLicenseReferenceDlg()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbLicenseReference = new GardeVik.MSRTextBox();
			var label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(36, 149);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(124, 13);
			label1.TabIndex = 1;
			label1.Text = "&License reference value:";
			// 
			// tbLicenseReference
			// 
			this.tbLicenseReference.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.tbLicenseReference.Location = new System.Drawing.Point(39, 165);
			this.tbLicenseReference.MaxLength = 64;
			this.tbLicenseReference.Name = "tbLicenseReference";
			this.tbLicenseReference.Size = new System.Drawing.Size(485, 20);
			this.tbLicenseReference.TabIndex = 2;
			this.tbLicenseReference.MnemonicControl = label1;
			this.tbLicenseReference.WordWrap = false;
			// 
			// SetLicenseReferenceDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(563, 335);
			this.Controls.Add(this.tbLicenseReference);
			this.Controls.Add(label1);
			this.DescriptionText = "The string is used to identify the license name property of a specific license file to be loaded by the project.";
			this.HeaderText = "Enter a string to reference a specific license.";
			this.MinimumSize = new System.Drawing.Size(383, 310);
			this.Name = "SetLicenseReferenceDlg";
			this.Text = "Set license reference value";
			this.Controls.SetChildIndex(label1, 0);
			this.Controls.SetChildIndex(this.tbLicenseReference, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		/// <summary>
		/// Internal so that code in the same assembly can read the entered value from the dialog.
		/// </summary>
		internal MSRTextBox tbLicenseReference;
	}
}
