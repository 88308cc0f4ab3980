using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer {
    internal partial class FTPFlashProgressCtrl {
        private IContainer components;
        private ProgressBar progressBar;
        private Label lblMessage;
        private Label lblPercent;
        private TableLayoutPanel tlpMain;

        private void InitializeComponent() {
            tlpMain = new TableLayoutPanel();
            lblMessage = new Label();
            progressBar = new ProgressBar();
            lblPercent = new Label();
            Label      label1      = new Label();
            PictureBox pictStatus1 = new PictureBox();
            PictureBox pictStatus2 = new PictureBox();
            Label      label2      = new Label();
            PictureBox pictStatus3 = new PictureBox();
            Label      label3      = new Label();
            PictureBox pictStatus4 = new PictureBox();
            Label      label4      = new Label();
            PictureBox pictStatus5 = new PictureBox();
            Label      label5      = new Label();
            ( ( ISupportInitialize ) pictStatus1 ).BeginInit();
            ( ( ISupportInitialize ) pictStatus2 ).BeginInit();
            ( ( ISupportInitialize ) pictStatus3 ).BeginInit();
            ( ( ISupportInitialize ) pictStatus4 ).BeginInit();
            ( ( ISupportInitialize ) pictStatus5 ).BeginInit();
            tlpMain.SuspendLayout();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point ( 64, 15 );
            label1.Margin = new Padding ( 3, 5, 3, 0 );
            label1.Name = "label1";
            label1.Size = new Size ( 0, 13 );
            label1.TabIndex = 0;
            //
            // pictStatus1
            //
            pictStatus1.Location = new Point ( 40, 13 );
            pictStatus1.Margin = new Padding ( 30, 3, 3, 13 );
            pictStatus1.Name = "pictStatus1";
            pictStatus1.Size = new Size ( 18, 18 );
            pictStatus1.TabIndex = 9;
            pictStatus1.TabStop = false;
            //
            // pictStatus2
            //
            pictStatus2.Location = new Point ( 40, 47 );
            pictStatus2.Margin = new Padding ( 30, 3, 3, 13 );
            pictStatus2.Name = "pictStatus2";
            pictStatus2.Size = new Size ( 18, 18 );
            pictStatus2.TabIndex = 12;
            pictStatus2.TabStop = false;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point ( 64, 49 );
            label2.Margin = new Padding ( 3, 5, 3, 0 );
            label2.Name = "label2";
            label2.Size = new Size ( 0, 13 );
            label2.TabIndex = 1;
            //
            // pictStatus3
            //
            pictStatus3.Location = new Point ( 40, 81 );
            pictStatus3.Margin = new Padding ( 30, 3, 3, 13 );
            pictStatus3.Name = "pictStatus3";
            pictStatus3.Size = new Size ( 18, 18 );
            pictStatus3.TabIndex = 13;
            pictStatus3.TabStop = false;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point ( 64, 83 );
            label3.Margin = new Padding ( 3, 5, 3, 0 );
            label3.Name = "label3";
            label3.Size = new Size ( 0, 13 );
            label3.TabIndex = 2;
            //
            // pictStatus4
            //
            pictStatus4.Location = new Point ( 40, 115 );
            pictStatus4.Margin = new Padding ( 30, 3, 3, 13 );
            pictStatus4.Name = "pictStatus4";
            pictStatus4.Size = new Size ( 18, 18 );
            pictStatus4.TabIndex = 14;
            pictStatus4.TabStop = false;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point ( 64, 117 );
            label4.Margin = new Padding ( 3, 5, 3, 0 );
            label4.Name = "label4";
            label4.Size = new Size ( 0, 13 );
            label4.TabIndex = 3;
            //
            // pictStatus5
            //
            pictStatus5.Location = new Point ( 40, 149 );
            pictStatus5.Margin = new Padding ( 30, 3, 3, 13 );
            pictStatus5.Name = "pictStatus5";
            pictStatus5.Size = new Size ( 18, 18 );
            pictStatus5.TabIndex = 15;
            pictStatus5.TabStop = false;
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Location = new Point ( 64, 151 );
            label5.Margin = new Padding ( 3, 5, 3, 0 );
            label5.Name = "label5";
            label5.Size = new Size ( 0, 13 );
            label5.TabIndex = 4;
            //
            // tlpMain
            //
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add ( new ColumnStyle() );
            tlpMain.ColumnStyles.Add ( new ColumnStyle() );
            tlpMain.Controls.Add ( lblMessage, 0, 7 );
            tlpMain.Controls.Add ( progressBar, 0, 6 );
            tlpMain.Controls.Add ( label1, 1, 0 );
            tlpMain.Controls.Add ( pictStatus1, 0, 0 );
            tlpMain.Controls.Add ( pictStatus2, 0, 1 );
            tlpMain.Controls.Add ( label2, 1, 1 );
            tlpMain.Controls.Add ( pictStatus3, 0, 2 );
            tlpMain.Controls.Add ( label3, 1, 2 );
            tlpMain.Controls.Add ( pictStatus4, 0, 3 );
            tlpMain.Controls.Add ( label4, 1, 3 );
            tlpMain.Controls.Add ( pictStatus5, 0, 4 );
            tlpMain.Controls.Add ( label5, 1, 4 );
            tlpMain.Controls.Add ( lblPercent, 0, 5 );
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new Point ( 0, 0 );
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding ( 10 );
            tlpMain.RowCount = 8;
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle ( SizeType.Percent, 100F ) );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.RowStyles.Add ( new RowStyle() );
            tlpMain.Size = new Size ( 434, 321 );
            tlpMain.TabIndex = 1;
            //
            // lblMessage
            //
            lblMessage.AutoSize = true;
            tlpMain.SetColumnSpan ( lblMessage, 2 );
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Font = new Font ( "Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0 );
            lblMessage.ForeColor = Color.Red;
            lblMessage.Location = new Point ( 13, 298 );
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size ( 408, 13 );
            lblMessage.TabIndex = 3;
            lblMessage.Text = "label6";
            lblMessage.Visible = false;
            //
            // progressBar
            //
            tlpMain.SetColumnSpan ( progressBar, 2 );
            progressBar.Dock = DockStyle.Top;
            progressBar.Location = new Point ( 13, 272 );
            progressBar.Name = "progressBar";
            progressBar.Size = new Size ( 408, 23 );
            progressBar.TabIndex = 2;
            //
            // lblPercent
            //
            lblPercent.AutoSize = true;
            tlpMain.SetColumnSpan ( lblPercent, 2 );
            lblPercent.Dock = DockStyle.Bottom;
            lblPercent.Location = new Point ( 13, 256 );
            lblPercent.Name = "lblPercent";
            lblPercent.Size = new Size ( 408, 13 );
            lblPercent.TabIndex = 7;
            lblPercent.TextAlign = ContentAlignment.TopRight;
            //
            // FTPFlashProgressCtrl
            //
            AutoScaleDimensions = new SizeF ( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add ( tlpMain );
            Name = "FTPFlashProgressCtrl";
            Size = new Size ( 434, 321 );
            ( ( ISupportInitialize ) pictStatus1 ).EndInit();
            ( ( ISupportInitialize ) pictStatus2 ).EndInit();
            ( ( ISupportInitialize ) pictStatus3 ).EndInit();
            ( ( ISupportInitialize ) pictStatus4 ).EndInit();
            ( ( ISupportInitialize ) pictStatus5 ).EndInit();
            tlpMain.ResumeLayout ( false );
            tlpMain.PerformLayout();
            ResumeLayout ( false );
            PerformLayout();
        }
    }
}
