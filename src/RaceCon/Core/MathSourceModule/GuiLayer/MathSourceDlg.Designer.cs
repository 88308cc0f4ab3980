using GardeVik;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    internal sealed partial class MathSourceDlg
    {
        private MathExpressionCtrl ctrlMathExpression;
        private MathOutputCtrl ctrlMathOutput;
        private MSRTextBox tbxName;
        private MSRTextBox tbxDescription;
        private TableLayoutPanel tlpMain;
        private Label lblName;

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.ctrlMathExpression = new MathExpressionCtrl();
            this.ctrlMathOutput = new MathOutputCtrl();
            this.tbxName = new MSRTextBox();
            this.tbxDescription = new MSRTextBox();
            this.tlpMain = new TableLayoutPanel();
            Label lblDesc = new Label();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new Point(0, 518);
            // 
            // lblDesc
            // 
            lblDesc.AutoSize = true;
            lblDesc.Location = new Point(9, 37);
            lblDesc.Margin = new Padding(3, 5, 3, 0);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(63, 13);
            lblDesc.TabIndex = 2;
            lblDesc.Text = "&Description:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(9, 11);
            this.lblName.Margin = new Padding(3, 5, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Na&me:";
            // 
            // ctrlMathExpression
            // 
            this.ctrlMathExpression.AutoSize = true;
            this.ctrlMathExpression.Dock = DockStyle.Fill;
            this.ctrlMathExpression.Location = new Point(78, 61);
            this.ctrlMathExpression.Name = "ctrlMathExpression";
            this.ctrlMathExpression.Size = new Size(617, 389);
            this.ctrlMathExpression.TabIndex = 1;
            // 
            // ctrlMathOutput
            // 
            this.ctrlMathOutput.Dock = DockStyle.Fill;
            this.ctrlMathOutput.Location = new Point(9, 61);
            this.ctrlMathOutput.Name = "ctrlMathOutput";
            this.ctrlMathOutput.Size = new Size(63, 389);
            this.ctrlMathOutput.TabIndex = 2;
            // 
            // tbxName
            // 
            this.tbxName.Dock = DockStyle.Top;
            this.tbxName.Location = new Point(78, 9);
            this.tbxName.MnemonicControl = this.lblName;
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new Size(617, 20);
            this.tbxName.TabIndex = 1;
            this.tbxName.TextChanged += new System.EventHandler(this.tbxName_TextChanged);
            // 
            // tbxDescription
            // 
            this.tbxDescription.Dock = DockStyle.Top;
            this.tbxDescription.Location = new Point(78, 35);
            this.tbxDescription.MnemonicControl = lblDesc;
            this.tbxDescription.Name = "tbxDescription";
            this.tbxDescription.Size = new Size(617, 20);
            this.tbxDescription.TabIndex = 3;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.lblName, 0, 0);
            this.tlpMain.Controls.Add(this.ctrlMathExpression, 1, 2);
            this.tlpMain.Controls.Add(this.ctrlMathOutput, 0, 2);
            this.tlpMain.Controls.Add(lblDesc, 0, 1);
            this.tlpMain.Controls.Add(this.tbxName, 1, 0);
            this.tlpMain.Controls.Add(this.tbxDescription, 1, 1);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Location = new Point(0, 59);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(6);
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.Size = new Size(704, 459);
            this.tlpMain.TabIndex = 0;
            // 
            // MathSourceDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.BackColor = SystemColors.Control;
            this.Buttons = ButtonsType.Apply | ButtonsType.Cancel | ButtonsType.Customized1 | ButtonsType.Customized2;
            this.ClientSize = new Size(704, 571);
            this.Controls.Add(this.tlpMain);
            this.DescriptionText = "Define the math channel's general properties and it's calculation rule.";
            this.HeaderText = "Create / edit math channel";
            this.MaximizeBox = true;
            this.MinimumSize = new Size(720, 610);
            this.Name = "MathSourceDlg";
            this.Text = "Create / edit math channel";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
