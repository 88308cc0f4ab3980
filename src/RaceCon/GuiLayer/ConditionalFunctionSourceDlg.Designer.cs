using RaceCon.Core.MathSourceModule.GuiLayer;
namespace RaceCon.GuiLayer
{
    internal sealed partial class ConditionalFunctionSourceDlg
    {
        private System.Windows.Forms.Label lblResetValue;
        private GardeVik.MSRTextBox tbxName;
        private GardeVik.ColoredTextBox tbxIF;
        private GardeVik.ColoredTextBox tbxELSE;
        private GardeVik.ColoredTextBox tbxTHEN;
        private System.Windows.Forms.Label lblName;
        private GardeVik.MSRTextBox tbxResetValue;
        private MathOutputCtrl ctrlOutput;
        private GardeVik.MSRInfoPanel lblDesc;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Button btnIf;
        private System.Windows.Forms.Button btnElse;
        private System.Windows.Forms.Button btnThen;
        private System.Windows.Forms.Label lblIf;
        private System.Windows.Forms.Label lblThen;
        private System.Windows.Forms.Label lblElse;
        private System.Windows.Forms.TableLayoutPanel ctrlExpression;

        private void InitializeComponent()
        {
            this.ctrlExpression = new System.Windows.Forms.TableLayoutPanel();
            this.tbxIF = new GardeVik.ColoredTextBox();
            this.lblDesc = new GardeVik.MSRInfoPanel();
            this.tbxTHEN = new GardeVik.ColoredTextBox();
            this.tbxELSE = new GardeVik.ColoredTextBox();
            this.lblIf = new System.Windows.Forms.Label();
            this.btnElse = new System.Windows.Forms.Button();
            this.btnThen = new System.Windows.Forms.Button();
            this.lblThen = new System.Windows.Forms.Label();
            this.lblResetValue = new System.Windows.Forms.Label();
            this.btnIf = new System.Windows.Forms.Button();
            this.lblElse = new System.Windows.Forms.Label();
            this.tbxResetValue = new GardeVik.MSRTextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tbxName = new GardeVik.MSRTextBox();
            this.ctrlOutput = new MathOutputCtrl();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.ctrlExpression.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbxIF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTHEN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxELSE)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 438);
            // 
            // ctrlExpression
            // 
            this.ctrlExpression.ColumnCount = 4;
            this.ctrlExpression.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ctrlExpression.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ctrlExpression.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ctrlExpression.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ctrlExpression.Controls.Add(this.tbxIF, 0, 1);
            this.ctrlExpression.Controls.Add(this.lblDesc, 0, 4);
            this.ctrlExpression.Controls.Add(this.tbxTHEN, 2, 1);
            this.ctrlExpression.Controls.Add(this.tbxELSE, 0, 3);
            this.ctrlExpression.Controls.Add(this.lblIf, 0, 0);
            this.ctrlExpression.Controls.Add(this.btnElse, 1, 3);
            this.ctrlExpression.Controls.Add(this.btnThen, 3, 1);
            this.ctrlExpression.Controls.Add(this.lblThen, 2, 0);
            this.ctrlExpression.Controls.Add(this.lblResetValue, 2, 2);
            this.ctrlExpression.Controls.Add(this.btnIf, 1, 1);
            this.ctrlExpression.Controls.Add(this.lblElse, 0, 2);
            this.ctrlExpression.Controls.Add(this.tbxResetValue, 2, 3);
            this.ctrlExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlExpression.Location = new System.Drawing.Point(9, 35);
            this.ctrlExpression.Name = "ctrlExpression";
            this.ctrlExpression.RowCount = 5;
            this.ctrlExpression.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ctrlExpression.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ctrlExpression.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ctrlExpression.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ctrlExpression.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ctrlExpression.Size = new System.Drawing.Size(134, 335);
            this.ctrlExpression.TabIndex = 3;
            // 
            // tbxIF
            // 
            this.tbxIF.AcceptsTab = false;
            this.tbxIF.AllowSeveralTextStyleDrawing = true;
            this.tbxIF.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            this.tbxIF.AutoScrollMinSize = new System.Drawing.Size(2, 14);
            this.tbxIF.BackBrush = null;
            this.tbxIF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxIF.CharHeight = 14;
            this.tbxIF.CharWidth = 8;
            this.tbxIF.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.tbxIF.DisabledColor = System.Drawing.Color.FromArgb(100, 180, 180, 180);
            this.tbxIF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxIF.HighlightFoldingIndicator = false;
            this.tbxIF.IsReplaceMode = false;
            this.tbxIF.LeftBracket = '(';
            this.tbxIF.Location = new System.Drawing.Point(3, 16);
            this.tbxIF.Name = "tbxIF";
            this.tbxIF.Paddings = new System.Windows.Forms.Padding(0);
            this.tbxIF.RightBracket = ')';
            this.tbxIF.SelectionColor = System.Drawing.Color.FromArgb(60, 0, 0, 255);
            this.tbxIF.ShowLineNumbers = false;
            this.tbxIF.Size = new System.Drawing.Size(39, 108);
            this.tbxIF.TabIndex = 2;
            this.tbxIF.WordWrapMode = FastColoredTextBoxNS.WordWrapMode.Custom;
            this.tbxIF.Zoom = 100;
            this.tbxIF.ToolTipNeeded += new System.EventHandler<FastColoredTextBoxNS.ToolTipNeededEventArgs>(this.TxtFormulaToolTipNeeded);
            this.tbxIF.TextChanged += new System.EventHandler<FastColoredTextBoxNS.TextChangedEventArgs>(this.tbxFormula_TextChanged);
            this.tbxIF.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TxtFormulaMouseMove);
            // 
            // lblDesc
            // 
            this.lblDesc.BackColor = System.Drawing.SystemColors.Info;
            this.lblDesc.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.ctrlExpression.SetColumnSpan(this.lblDesc, 4);
            this.lblDesc.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDesc.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblDesc.Location = new System.Drawing.Point(3, 270);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Padding = new System.Windows.Forms.Padding(1);
            this.lblDesc.ShowInfoIcon = true;
            this.lblDesc.Size = new System.Drawing.Size(128, 61);
            this.lblDesc.TabIndex = 11;
            // 
            // tbxTHEN
            // 
            this.tbxTHEN.AcceptsTab = false;
            this.tbxTHEN.AllowSeveralTextStyleDrawing = true;
            this.tbxTHEN.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            this.tbxTHEN.AutoScrollMinSize = new System.Drawing.Size(2, 14);
            this.tbxTHEN.BackBrush = null;
            this.tbxTHEN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxTHEN.CharHeight = 14;
            this.tbxTHEN.CharWidth = 8;
            this.tbxTHEN.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.tbxTHEN.DisabledColor = System.Drawing.Color.FromArgb(100, 180, 180, 180);
            this.tbxTHEN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxTHEN.HighlightFoldingIndicator = false;
            this.tbxTHEN.IsReplaceMode = false;
            this.tbxTHEN.LeftBracket = '(';
            this.tbxTHEN.Location = new System.Drawing.Point(70, 16);
            this.tbxTHEN.Name = "tbxTHEN";
            this.tbxTHEN.Paddings = new System.Windows.Forms.Padding(0);
            this.tbxTHEN.RightBracket = ')';
            this.tbxTHEN.SelectionColor = System.Drawing.Color.FromArgb(60, 0, 0, 255);
            this.tbxTHEN.ShowLineNumbers = false;
            this.tbxTHEN.Size = new System.Drawing.Size(39, 108);
            this.tbxTHEN.TabIndex = 4;
            this.tbxTHEN.WordWrapMode = FastColoredTextBoxNS.WordWrapMode.Custom;
            this.tbxTHEN.Zoom = 100;
            this.tbxTHEN.ToolTipNeeded += new System.EventHandler<FastColoredTextBoxNS.ToolTipNeededEventArgs>(this.TxtFormulaToolTipNeeded);
            this.tbxTHEN.TextChanged += new System.EventHandler<FastColoredTextBoxNS.TextChangedEventArgs>(this.tbxFormula_TextChanged);
            this.tbxTHEN.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TxtFormulaMouseMove);
            // 
            // tbxELSE
            // 
            this.tbxELSE.AcceptsTab = false;
            this.tbxELSE.AllowSeveralTextStyleDrawing = true;
            this.tbxELSE.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            this.tbxELSE.AutoScrollMinSize = new System.Drawing.Size(2, 14);
            this.tbxELSE.BackBrush = null;
            this.tbxELSE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxELSE.CharHeight = 14;
            this.tbxELSE.CharWidth = 8;
            this.tbxELSE.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.tbxELSE.DisabledColor = System.Drawing.Color.FromArgb(100, 180, 180, 180);
            this.tbxELSE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxELSE.HighlightFoldingIndicator = false;
            this.tbxELSE.IsReplaceMode = false;
            this.tbxELSE.LeftBracket = '(';
            this.tbxELSE.Location = new System.Drawing.Point(3, 156);
            this.tbxELSE.Name = "tbxELSE";
            this.tbxELSE.Paddings = new System.Windows.Forms.Padding(0);
            this.tbxELSE.RightBracket = ')';
            this.tbxELSE.SelectionColor = System.Drawing.Color.FromArgb(60, 0, 0, 255);
            this.tbxELSE.ShowLineNumbers = false;
            this.tbxELSE.Size = new System.Drawing.Size(39, 108);
            this.tbxELSE.TabIndex = 8;
            this.tbxELSE.WordWrapMode = FastColoredTextBoxNS.WordWrapMode.Custom;
            this.tbxELSE.Zoom = 100;
            this.tbxELSE.ToolTipNeeded += new System.EventHandler<FastColoredTextBoxNS.ToolTipNeededEventArgs>(this.TxtFormulaToolTipNeeded);
            this.tbxELSE.TextChanged += new System.EventHandler<FastColoredTextBoxNS.TextChangedEventArgs>(this.tbxFormula_TextChanged);
            this.tbxELSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TxtFormulaMouseMove);
            // 
            // lblIf
            // 
            this.lblIf.AutoSize = true;
            this.ctrlExpression.SetColumnSpan(this.lblIf, 2);
            this.lblIf.Location = new System.Drawing.Point(3, 0);
            this.lblIf.Name = "lblIf";
            this.lblIf.Size = new System.Drawing.Size(16, 13);
            this.lblIf.TabIndex = 0;
            this.lblIf.Text = "&If:";
            // 
            // btnElse
            // 
            this.btnElse.AutoSize = true;
            this.btnElse.Location = new System.Drawing.Point(48, 156);
            this.btnElse.Name = "btnElse";
            this.btnElse.Size = new System.Drawing.Size(16, 6);
            this.btnElse.TabIndex = 9;
            this.btnElse.Tag = "ELSE";
            this.btnElse.UseVisualStyleBackColor = true;
            this.btnElse.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnThen
            // 
            this.btnThen.AutoSize = true;
            this.btnThen.Location = new System.Drawing.Point(115, 16);
            this.btnThen.Name = "btnThen";
            this.btnThen.Size = new System.Drawing.Size(16, 6);
            this.btnThen.TabIndex = 5;
            this.btnThen.Tag = "THEN";
            this.btnThen.UseVisualStyleBackColor = true;
            this.btnThen.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblThen
            // 
            this.lblThen.AutoSize = true;
            this.ctrlExpression.SetColumnSpan(this.lblThen, 2);
            this.lblThen.Location = new System.Drawing.Point(70, 0);
            this.lblThen.Name = "lblThen";
            this.lblThen.Size = new System.Drawing.Size(35, 13);
            this.lblThen.TabIndex = 1;
            this.lblThen.Text = "&Then:";
            // 
            // lblResetValue
            // 
            this.lblResetValue.AutoSize = true;
            this.ctrlExpression.SetColumnSpan(this.lblResetValue, 2);
            this.lblResetValue.Location = new System.Drawing.Point(70, 127);
            this.lblResetValue.Name = "lblResetValue";
            this.lblResetValue.Size = new System.Drawing.Size(38, 26);
            this.lblResetValue.TabIndex = 7;
            this.lblResetValue.Text = "Re&set value:";
            // 
            // btnIf
            // 
            this.btnIf.AutoSize = true;
            this.btnIf.Location = new System.Drawing.Point(48, 16);
            this.btnIf.Name = "btnIf";
            this.btnIf.Size = new System.Drawing.Size(16, 6);
            this.btnIf.TabIndex = 3;
            this.btnIf.Tag = "IF";
            this.btnIf.UseVisualStyleBackColor = true;
            this.btnIf.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblElse
            // 
            this.lblElse.AutoSize = true;
            this.ctrlExpression.SetColumnSpan(this.lblElse, 2);
            this.lblElse.Location = new System.Drawing.Point(3, 127);
            this.lblElse.Name = "lblElse";
            this.lblElse.Size = new System.Drawing.Size(30, 13);
            this.lblElse.TabIndex = 6;
            this.lblElse.Text = "&Else:";
            // 
            // tbxResetValue
            // 
            this.ctrlExpression.SetColumnSpan(this.tbxResetValue, 2);
            this.tbxResetValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxResetValue.Location = new System.Drawing.Point(70, 156);
            this.tbxResetValue.MnemonicControl = this.lblResetValue;
            this.tbxResetValue.Name = "tbxResetValue";
            this.tbxResetValue.Size = new System.Drawing.Size(61, 20);
            this.tbxResetValue.TabIndex = 10;
            this.tbxResetValue.TextChanged += new System.EventHandler(this.tbxResetValue_TextChanged);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(9, 11);
            this.lblName.Margin = new System.Windows.Forms.Padding(3, 5, 19, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name:";
            // 
            // tbxName
            // 
            this.tbxName.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxName.Location = new System.Drawing.Point(149, 9);
            this.tbxName.MnemonicControl = this.lblName;
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(501, 20);
            this.tbxName.TabIndex = 2;
            // 
            // ctrlOutput
            // 
            this.ctrlOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlOutput.Location = new System.Drawing.Point(149, 35);
            this.ctrlOutput.Name = "ctrlOutput";
            this.ctrlOutput.Size = new System.Drawing.Size(501, 335);
            this.ctrlOutput.TabIndex = 3;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.ctrlExpression, 0, 1);
            this.tlpMain.Controls.Add(this.ctrlOutput, 1, 1);
            this.tlpMain.Controls.Add(this.lblName, 0, 0);
            this.tlpMain.Controls.Add(this.tbxName, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 59);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(6);
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(659, 379);
            this.tlpMain.TabIndex = 0;
            // 
            // ConditionalFunctionSourceDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Buttons = ButtonsType.Cancel | ButtonsType.Back | ButtonsType.Next | ButtonsType.Apply;
            this.ClientSize = new System.Drawing.Size(659, 491);
            this.Controls.Add(this.tlpMain);
            this.DescriptionText = "Define the conditional function's general properties and it's calculation rules.";
            this.HeaderText = "Create / edit conditional function";
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(675, 530);
            this.Name = "ConditionalFunctionSourceDlg";
            this.Text = "Create / edit conditional function";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.ctrlExpression.ResumeLayout(false);
            this.ctrlExpression.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbxIF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTHEN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxELSE)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
