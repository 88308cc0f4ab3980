/*
 * Shows the details of one LogMessage in a dialog. The constructor fills labels with the context
 * path and device of the message's box element, the message text and a millisecond timestamp. When
 * the element or its device is missing, a "no device" text is shown instead. The copy icon puts
 * the message on the clipboard. On close, a ticked checkbox sets and saves two settings flags.
 */
namespace RaceCon.GuiLayer
{
    using System;
    using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using App.Properties;
	using GardeVik;
	using RaceCon.Common;
	using RaceCon.Model;

	public sealed class DetailsDlg : DialogForm
	{
		#region Init and Exit

		public DetailsDlg(LogMessage log)
		{
			this.InitializeComponent();

			this.pbxCopyMessage.Image = Resources.Copy;

			// Provide the user with Hierarchy path and assigned device.
			BoxElement be = log.GetBoxElement(BoxElement.mBox);

			// Without a box element the path label keeps its empty designer text, and only the
			// device row shows the "no device" text.
			if (be != null)
			{
				this.lblPath.Text = be.GetContextPath();

				Model.Devices.Device device = be.getDevice();

				if (device != null)
				{
					this.lblDevice.Text = device.Name;
					this.pbxDevice.Image = device.getImageSmall2D();
				}
				else
				{
					this.lblDevice.Text = Resources.strErrDlgNoDevice;
					this.pbxDevice.Image = null;
				}
			}
			else
			{
				this.lblDevice.Text = Resources.strErrDlgNoDevice;
				this.pbxDevice.Image = null;
			}

			// Log message.
			this.txtMessage.Text = log.Message ?? string.Empty;

			// Add timestamp.
			this.lblTime.Text = log.Timestamp.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);

			// Set focus onto "Copy"-icon to prevent that the textbox is active.
			this.pbxCopyMessage.Select();
		}

		#endregion

		#region Other Methods

		protected override void OnClosed(EventArgs e)
		{
			// Both the temporary and the persistent ignore flags are set, and Save writes them so
			// they outlast this dialog instance.
			if (this.chkDontShowErrorsAgain.Checked == true)
			{
				RcSettings.Default.NCIgnoreTemp = true;
				RcSettings.Default.NCIgnore = true;
				RcSettings.Default.Save();
			}

			base.OnClosed (e);
		}

		private void pbxCopyMessage_Click(object sender, EventArgs e)
		{
			// The constructor turns a null message into an empty string, so an empty or null
			// message never reaches the clipboard.
			if (!string.IsNullOrEmpty(this.txtMessage.Text))
			{
				SafeClipboard.SetText(this.txtMessage.Text);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Despite its name this is a read-only Label, and its AutoEllipsis setting cuts off long
		/// messages at the docked cell's edge.
		/// </summary>
		private System.Windows.Forms.Label txtMessage;
		private System.Windows.Forms.Label lblDevice;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.PictureBox pbxDevice;
		private System.Windows.Forms.Panel pnlBack;
		private PictureBox pbxCopyMessage;
		private ToolTip tltTip;
		private CheckBox chkDontShowErrorsAgain;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TableLayoutPanel tblLayout;
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label3;
			System.Windows.Forms.Label label4;
			this.pbxCopyMessage = new System.Windows.Forms.PictureBox();
			this.lblDevice = new System.Windows.Forms.Label();
			this.lblPath = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.txtMessage = new System.Windows.Forms.Label();
			this.pbxDevice = new System.Windows.Forms.PictureBox();
			this.pnlBack = new System.Windows.Forms.Panel();
			this.tltTip = new System.Windows.Forms.ToolTip(this.components);
			this.chkDontShowErrorsAgain = new System.Windows.Forms.CheckBox();
			tblLayout = new System.Windows.Forms.TableLayoutPanel();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			tblLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxCopyMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxDevice)).BeginInit();
			this.pnlBack.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
            this.pnlBottom.Location = new System.Drawing.Point(0, 199);
			// 
			// tblLayout
			// 
			tblLayout.AutoSize = true;
			tblLayout.ColumnCount = 4;
			tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tblLayout.Controls.Add(this.pbxCopyMessage, 3, 3);
			tblLayout.Controls.Add(label1, 0, 0);
			tblLayout.Controls.Add(label2, 0, 1);
			tblLayout.Controls.Add(label3, 0, 2);
			tblLayout.Controls.Add(label4, 0, 3);
			tblLayout.Controls.Add(this.lblDevice, 2, 0);
			tblLayout.Controls.Add(this.lblPath, 2, 1);
			tblLayout.Controls.Add(this.lblTime, 2, 2);
			tblLayout.Controls.Add(this.txtMessage, 2, 3);
			tblLayout.Controls.Add(this.pbxDevice, 1, 0);
			tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			tblLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			tblLayout.Location = new System.Drawing.Point(6, 6);
			tblLayout.Name = "tblLayout";
			tblLayout.RowCount = 4;
			tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tblLayout.Size = new System.Drawing.Size(477, 150);
			tblLayout.TabIndex = 0;
			// 
			// pbxCopyMessage
			// 
			this.pbxCopyMessage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbxCopyMessage.Location = new System.Drawing.Point(458, 67);
			this.pbxCopyMessage.Name = "pbxCopyMessage";
			this.pbxCopyMessage.Size = new System.Drawing.Size(16, 16);
			this.pbxCopyMessage.TabIndex = 267;
			this.pbxCopyMessage.TabStop = false;
			this.tltTip.SetToolTip(this.pbxCopyMessage, "Copy error message to clipboard");
			this.pbxCopyMessage.Click += new System.EventHandler(this.pbxCopyMessage_Click);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 5);
			label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(44, 13);
			label1.TabIndex = 0;
			label1.Text = "Device:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 27);
			label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(55, 13);
			label2.TabIndex = 2;
			label2.Text = "Hierarchy:";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(3, 48);
			label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(33, 13);
			label3.TabIndex = 4;
			label3.Text = "Time:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(3, 69);
			label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(53, 13);
			label4.TabIndex = 6;
			label4.Text = "Message:";
			// 
			// lblDevice
			// 
			this.lblDevice.AutoSize = true;
			this.lblDevice.Location = new System.Drawing.Point(86, 5);
			this.lblDevice.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.lblDevice.Name = "lblDevice";
			this.lblDevice.Size = new System.Drawing.Size(0, 13);
			this.lblDevice.TabIndex = 1;
			// 
			// lblPath
			// 
			this.lblPath.AutoSize = true;
			this.lblPath.Location = new System.Drawing.Point(86, 27);
			this.lblPath.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(0, 13);
			this.lblPath.TabIndex = 3;
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.Location = new System.Drawing.Point(86, 48);
			this.lblTime.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(0, 13);
			this.lblTime.TabIndex = 5;
			// 
			// txtMessage
			// 
			this.txtMessage.AutoEllipsis = true;
			this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
			this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMessage.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMessage.Location = new System.Drawing.Point(86, 69);
			this.txtMessage.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new System.Drawing.Size(366, 78);
			this.txtMessage.TabIndex = 7;
			// 
			// pbxDevice
			// 
			this.pbxDevice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbxDevice.Location = new System.Drawing.Point(64, 3);
			this.pbxDevice.Name = "pbxDevice";
			this.pbxDevice.Size = new System.Drawing.Size(16, 16);
			this.pbxDevice.TabIndex = 265;
			this.pbxDevice.TabStop = false;
			// 
			// pnlBack
			// 
			this.pnlBack.BackColor = System.Drawing.SystemColors.Window;
			this.pnlBack.Controls.Add(tblLayout);
			this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBack.Location = new System.Drawing.Point(0, 37);
			this.pnlBack.Name = "pnlBack";
			this.pnlBack.Padding = new System.Windows.Forms.Padding(6);
			this.pnlBack.Size = new System.Drawing.Size(489, 162);
			this.pnlBack.TabIndex = 1;
			// 
			// chkDontShowErrorsAgain
			// 
			this.chkDontShowErrorsAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDontShowErrorsAgain.AutoSize = true;
			this.chkDontShowErrorsAgain.Location = new System.Drawing.Point(9, 219);
			this.chkDontShowErrorsAgain.Name = "chkDontShowErrorsAgain";
			this.chkDontShowErrorsAgain.Size = new System.Drawing.Size(235, 17);
			this.chkDontShowErrorsAgain.TabIndex = 3;
			this.chkDontShowErrorsAgain.Text = "Don\'t show errors again until program restart.";
			this.chkDontShowErrorsAgain.UseVisualStyleBackColor = true;
			// 
			// DetailsDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Buttons = GardeVik.DialogForm.ButtonsType.OK;
			this.ClientSize = new System.Drawing.Size(489, 252);
			this.Controls.Add(this.chkDontShowErrorsAgain);
			this.Controls.Add(this.pnlBack);
			this.DescriptionText = "The following table displays further information about the occurred error.";
			this.FocusedButton = GardeVik.DialogForm.ButtonsType.OK;
			this.HeaderText = "";
			this.MinimumSize = new System.Drawing.Size(505, 291);
			this.Name = "DetailsDlg";
			this.Text = "Error details";
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.pnlBack, 0);
			this.Controls.SetChildIndex(this.chkDontShowErrorsAgain, 0);
			tblLayout.ResumeLayout(false);
			tblLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxCopyMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxDevice)).EndInit();
			this.pnlBack.ResumeLayout(false);
			this.pnlBack.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}
