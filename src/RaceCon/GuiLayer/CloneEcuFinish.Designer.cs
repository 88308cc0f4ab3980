namespace RaceCon.GuiLayer
{
    partial class CloneEcuFinish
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
            this.lblFinish2 = new System.Windows.Forms.Label();
            this.lblHeadMsg = new System.Windows.Forms.Label();
            this.lblFinish1 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.lblFinish2, 0, 2);
            tlpMain.Controls.Add(this.lblHeadMsg, 0, 0);
            tlpMain.Controls.Add(this.lblFinish1, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(274, 210);
            tlpMain.TabIndex = 0;
            // 
            // lblFinish2
            // 
            this.lblFinish2.AutoEllipsis = true;
            this.lblFinish2.AutoSize = true;
            this.lblFinish2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFinish2.Location = new System.Drawing.Point(13, 140);
            this.lblFinish2.Name = "lblFinish2";
            this.lblFinish2.Size = new System.Drawing.Size(248, 13);
            this.lblFinish2.TabIndex = 2;
            this.lblFinish2.Text = "PlaceHolder";
            this.lblFinish2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHeadMsg
            // 
            this.lblHeadMsg.AutoEllipsis = true;
            this.lblHeadMsg.AutoSize = true;
            this.lblHeadMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeadMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeadMsg.Location = new System.Drawing.Point(13, 40);
            this.lblHeadMsg.Margin = new System.Windows.Forms.Padding(3, 30, 3, 40);
            this.lblHeadMsg.Name = "lblHeadMsg";
            this.lblHeadMsg.Size = new System.Drawing.Size(248, 17);
            this.lblHeadMsg.TabIndex = 0;
            this.lblHeadMsg.Text = "PlaceHolder";
            this.lblHeadMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFinish1
            // 
            this.lblFinish1.AutoEllipsis = true;
            this.lblFinish1.AutoSize = true;
            this.lblFinish1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFinish1.Location = new System.Drawing.Point(13, 97);
            this.lblFinish1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 30);
            this.lblFinish1.Name = "lblFinish1";
            this.lblFinish1.Size = new System.Drawing.Size(248, 13);
            this.lblFinish1.TabIndex = 1;
            this.lblFinish1.Text = "PlaceHolder";
            this.lblFinish1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CloneEcuFinish
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Name = "CloneEcuFinish";
            this.Size = new System.Drawing.Size(274, 210);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFinish1;
        private System.Windows.Forms.Label lblHeadMsg;
        private System.Windows.Forms.Label lblFinish2;
    }
}
