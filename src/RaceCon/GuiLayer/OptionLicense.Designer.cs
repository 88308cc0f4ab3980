namespace RaceCon.GuiLayer
{
   partial class OptionLicense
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
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.cmbLicense = new System.Windows.Forms.ComboBox();
         this.btnRemove = new System.Windows.Forms.Button();
         this.gbApp = new System.Windows.Forms.GroupBox();
         var tlpApp = new System.Windows.Forms.TableLayoutPanel();
         var btnAdd = new System.Windows.Forms.Button();
         var btnRequest = new System.Windows.Forms.Button();
         this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
         this.lblMessage = new System.Windows.Forms.Label();
         this.pnlProps = new RaceCon.GuiLayer.LicensePropertiesCtrl();
         tlpApp.SuspendLayout();
         this.gbApp.SuspendLayout();
         this.tlpMain.SuspendLayout();
         this.SuspendLayout();
         // 
         // tlpApp
         // 
         tlpApp.AutoSize = true;
         tlpApp.ColumnCount = 3;
         tlpApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tlpApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tlpApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tlpApp.Controls.Add(this.cmbLicense, 0, 0);
         tlpApp.Controls.Add(btnAdd, 0, 1);
         tlpApp.Controls.Add(this.btnRemove, 1, 1);
         tlpApp.Controls.Add(btnRequest, 2, 1);
         tlpApp.Dock = System.Windows.Forms.DockStyle.Fill;
         tlpApp.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
         tlpApp.Location = new System.Drawing.Point(3, 16);
         tlpApp.Name = "tlpApp";
         tlpApp.RowCount = 2;
         tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlpApp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         tlpApp.Size = new System.Drawing.Size(470, 56);
         tlpApp.TabIndex = 0;
         // 
         // cmbLicense
         // 
         this.cmbLicense.AllowDrop = true;
         tlpApp.SetColumnSpan(this.cmbLicense, 3);
         this.cmbLicense.Dock = System.Windows.Forms.DockStyle.Top;
         this.cmbLicense.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbLicense.FormattingEnabled = true;
         this.cmbLicense.Location = new System.Drawing.Point(3, 3);
         this.cmbLicense.Name = "cmbLicense";
         this.cmbLicense.Size = new System.Drawing.Size(464, 21);
         this.cmbLicense.Sorted = true;
         this.cmbLicense.TabIndex = 0;
         this.cmbLicense.SelectedIndexChanged += new System.EventHandler(this.cmbLicense_SelectedIndexChanged);
         this.cmbLicense.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
         this.cmbLicense.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
         // 
         // btnAdd
         // 
         btnAdd.AutoSize = true;
         btnAdd.Location = new System.Drawing.Point(3, 30);
         btnAdd.Name = "btnAdd";
         btnAdd.Size = new System.Drawing.Size(42, 23);
         btnAdd.TabIndex = 1;
         btnAdd.Text = "Add...";
         btnAdd.UseVisualStyleBackColor = true;
         btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
         // 
         // btnRemove
         // 
         this.btnRemove.AutoSize = true;
         this.btnRemove.Location = new System.Drawing.Point(51, 30);
         this.btnRemove.Name = "btnRemove";
         this.btnRemove.Size = new System.Drawing.Size(66, 23);
         this.btnRemove.TabIndex = 2;
         this.btnRemove.Text = "Remove";
         this.btnRemove.UseVisualStyleBackColor = true;
         this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
         // 
         // btnRequest
         // 
         btnRequest.AutoSize = true;
         btnRequest.Location = new System.Drawing.Point(123, 30);
         btnRequest.Name = "btnRequest";
         btnRequest.Size = new System.Drawing.Size(66, 23);
         btnRequest.TabIndex = 3;
         btnRequest.Text = "Request...";
         btnRequest.UseVisualStyleBackColor = true;
         btnRequest.Click += new System.EventHandler(this.btnRequest_Click);
         // 
         // gbApp
         // 
         this.gbApp.AutoSize = true;
         this.gbApp.Controls.Add(tlpApp);
         this.gbApp.Dock = System.Windows.Forms.DockStyle.Top;
         this.gbApp.Location = new System.Drawing.Point(3, 3);
         this.gbApp.Name = "gbApp";
         this.gbApp.Size = new System.Drawing.Size(476, 75);
         this.gbApp.TabIndex = 0;
         this.gbApp.TabStop = false;
         this.gbApp.Text = "Application &license";
         // 
         // tlpMain
         // 
         this.tlpMain.ColumnCount = 1;
         this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this.tlpMain.Controls.Add(this.gbApp, 0, 0);
         this.tlpMain.Controls.Add(this.lblMessage, 0, 2);
         this.tlpMain.Controls.Add(this.pnlProps, 0, 1);
         this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
         this.tlpMain.Location = new System.Drawing.Point(0, 0);
         this.tlpMain.Name = "tlpMain";
         this.tlpMain.RowCount = 3;
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.Size = new System.Drawing.Size(482, 392);
         this.tlpMain.TabIndex = 0;
         // 
         // lblMessage
         // 
         this.lblMessage.AutoEllipsis = true;
         this.lblMessage.AutoSize = true;
         this.lblMessage.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblMessage.Location = new System.Drawing.Point(3, 379);
         this.lblMessage.Name = "lblMessage";
         this.lblMessage.Size = new System.Drawing.Size(476, 13);
         this.lblMessage.TabIndex = 2;
         this.lblMessage.Visible = false;
         // 
         // pnlProps
         // 
         this.pnlProps.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnlProps.Location = new System.Drawing.Point(3, 84);
         this.pnlProps.Name = "pnlProps";
         this.pnlProps.Size = new System.Drawing.Size(476, 292);
         this.pnlProps.TabIndex = 1;
         // 
         // OptionLicense
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.tlpMain);
         this.Name = "OptionLicense";
         this.Size = new System.Drawing.Size(482, 392);
         tlpApp.ResumeLayout(false);
         tlpApp.PerformLayout();
         this.gbApp.ResumeLayout(false);
         this.gbApp.PerformLayout();
         this.tlpMain.ResumeLayout(false);
         this.tlpMain.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.ComboBox cmbLicense;
      private System.Windows.Forms.TableLayoutPanel tlpMain;
      private System.Windows.Forms.Button btnRemove;
      private System.Windows.Forms.GroupBox gbApp;
      private System.Windows.Forms.Label lblMessage;
      private LicensePropertiesCtrl pnlProps;
   }
}
