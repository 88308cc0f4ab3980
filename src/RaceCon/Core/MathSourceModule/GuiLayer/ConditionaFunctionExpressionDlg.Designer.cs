namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    partial class ConditionaFunctionExpressionDlg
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
            this.ctrlExpression = new RaceCon.Core.MathSourceModule.GuiLayer.MathExpressionCtrl();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 518);
            // 
            // ctrlExpression
            // 
            this.ctrlExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlExpression.Location = new System.Drawing.Point(0, 59);
            this.ctrlExpression.Name = "ctrlExpression";
            this.ctrlExpression.Padding = new System.Windows.Forms.Padding(6);
            this.ctrlExpression.Size = new System.Drawing.Size(704, 459);
            this.ctrlExpression.TabIndex = 0;
            // 
            // ConditionaFunctionExpressionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(704, 571);
            this.Controls.Add(this.ctrlExpression);
            this.DescriptionText = "Define the expression for (if/then/else or reset value).";
            this.HeaderText = "Define the conditional function expression.";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.ctrlExpression, 0);
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(720, 610);
            this.Name = "ConditionaFunctionExpressionDlg";
            this.Text = "Define the condtional function expression";
            this.ButtonClicked += new System.EventHandler(this.ConditionaFunctionExpressionDlg_ButtonClicked);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RaceCon.Core.MathSourceModule.GuiLayer.MathExpressionCtrl ctrlExpression;
    }
}
