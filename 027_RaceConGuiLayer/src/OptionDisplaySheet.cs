/*
 * Lets the user view and change how display sheets look: the grid size in pixels, the starting
 * background and foreground colors, and whether random values are shown. The constructor reads
 * these from RcSettings.Default into the controls, and apply writes them back.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using GardeVik;
using RaceCon.Common;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
	public class OptionDisplaySheet : UserControl, IOptionView
	{
		private IContainer components;
		private MSRNumericUpDown nudGridSizeHeight;
		private MSRNumericUpDown nudGridSizeWidth;
		private GroupBox groupBox1;
		private CheckBox chkShowRandomValues;
		private ColorEdit ctrlForeColor;
		private ColorEdit ctrlBackColor;

		public OptionDisplaySheet()
		{
			InitializeComponent();

			nudGridSizeWidth.Value = RcSettings.Default.DisplayGridSize.Width;
			nudGridSizeHeight.Value = RcSettings.Default.DisplayGridSize.Height;

			ctrlBackColor.EditValue = RcSettings.Default.DefaultDisplayBgColor;
			ctrlForeColor.EditValue = RcSettings.Default.DefaultDisplayFgColor;
			
			// Only a stored value of 1 checks the box. Any other value shows it unchecked, and
			// apply then saves it as 2.
			if (RcSettings.Default.ValueTypeOnDisplay == 1)
				chkShowRandomValues.Checked = true;
			else
				chkShowRandomValues.Checked = false;
		}

		public bool canApply()
		{
			return true;
		}

		public void apply()
		{
			// Width and height come from two separate controls, each with a minimum of 2, and are
			// combined into one Size.
			RcSettings.Default.DisplayGridSize = new Size
				((int)nudGridSizeWidth.Value, (int)nudGridSizeHeight.Value);

			// A color is saved only if its editor validates. If it fails, the previous color
			// setting stays, while the other settings are still saved.
			if (ctrlBackColor.DoValidate())
				RcSettings.Default.DefaultDisplayBgColor = (Color)ctrlBackColor.EditValue;
			if (ctrlForeColor.DoValidate())
				RcSettings.Default.DefaultDisplayFgColor = (Color)ctrlForeColor.EditValue;

			if (chkShowRandomValues.Checked)
				RcSettings.Default.ValueTypeOnDisplay = 1;
			else
				RcSettings.Default.ValueTypeOnDisplay = 2;
		}

		/// <summary>
		/// Does nothing; settings change only when apply runs.
		/// </summary>
		public void reset()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ctrlForeColor = new ColorEdit();
			ctrlBackColor = new ColorEdit();
			nudGridSizeHeight = new MSRNumericUpDown();
			nudGridSizeWidth = new MSRNumericUpDown();
			groupBox1 = new GroupBox();
			chkShowRandomValues = new CheckBox();
			GroupBox groupBox2 = new GroupBox();
			Label label2 = new Label();
			Label lblDefaultColor = new Label();
			Label label7 = new Label();
			Label label4 = new Label();
			Label label3 = new Label();
			groupBox2.SuspendLayout();
			((ISupportInitialize)ctrlForeColor.Properties).BeginInit();
			((ISupportInitialize)ctrlBackColor.Properties).BeginInit();
			((ISupportInitialize)nudGridSizeHeight).BeginInit();
			((ISupportInitialize)nudGridSizeWidth).BeginInit();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(ctrlForeColor);
			groupBox2.Controls.Add(ctrlBackColor);
			groupBox2.Controls.Add(label2);
			groupBox2.Controls.Add(lblDefaultColor);
			groupBox2.Controls.Add(label7);
			groupBox2.Controls.Add(label4);
			groupBox2.Controls.Add(nudGridSizeHeight);
			groupBox2.Controls.Add(label3);
			groupBox2.Controls.Add(nudGridSizeWidth);
			groupBox2.Dock = DockStyle.Top;
			groupBox2.Location = new Point(0, 0);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(383, 99);
			groupBox2.TabIndex = 0;
			groupBox2.TabStop = false;
			groupBox2.Text = "Appearance";
			// 
			// ctrlForeColor
			// 
			ctrlForeColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrlForeColor.EditValue = Color.Empty;
			ctrlForeColor.Location = new Point(161, 70);
			ctrlForeColor.Name = "ctrlForeColor";
			ctrlForeColor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			ctrlForeColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			ctrlForeColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
			ctrlForeColor.Properties.ShowSystemColors = false;
			ctrlForeColor.Properties.ShowWebColors = false;
			ctrlForeColor.Properties.TextEditStyle = TextEditStyles.Standard;
			ctrlForeColor.Size = new Size(210, 20);
			ctrlForeColor.TabIndex = 10;
			// 
			// ctrlBackColor
			// 
			ctrlBackColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrlBackColor.EditValue = Color.Empty;
			ctrlBackColor.Location = new Point(161, 44);
			ctrlBackColor.Name = "ctrlBackColor";
			ctrlBackColor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			ctrlBackColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			ctrlBackColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
			ctrlBackColor.Properties.ShowSystemColors = false;
			ctrlBackColor.Properties.ShowWebColors = false;
			ctrlBackColor.Properties.TextEditStyle = TextEditStyles.Standard;
			ctrlBackColor.Size = new Size(210, 20);
			ctrlBackColor.TabIndex = 9;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(6, 73);
			label2.Name = "label2";
			label2.Size = new Size(143, 13);
			label2.TabIndex = 7;
			label2.Text = "Initial sheet &foreground color:";
			// 
			// lblDefaultColor
			// 
			lblDefaultColor.AutoSize = true;
			lblDefaultColor.Location = new Point(6, 47);
			lblDefaultColor.Name = "lblDefaultColor";
			lblDefaultColor.Size = new Size(149, 13);
			lblDefaultColor.TabIndex = 5;
			lblDefaultColor.Text = "Initial sheet &background color:";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new Point(285, 21);
			label7.Name = "label7";
			label7.Size = new Size(28, 13);
			label7.TabIndex = 4;
			label7.Text = "pixel";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(220, 21);
			label4.Name = "label4";
			label4.Size = new Size(12, 13);
			label4.TabIndex = 2;
			label4.Text = "x";
			// 
			// nudGridSizeHeight
			// 
			nudGridSizeHeight.Location = new Point(238, 19);
			nudGridSizeHeight.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
			nudGridSizeHeight.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
			nudGridSizeHeight.Name = "nudGridSizeHeight";
			nudGridSizeHeight.Size = new Size(41, 20);
			nudGridSizeHeight.TabIndex = 3;
			nudGridSizeHeight.TextAlign = HorizontalAlignment.Right;
			nudGridSizeHeight.Value = new decimal(new int[] { 16, 0, 0, 0 });
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(6, 21);
			label3.Name = "label3";
			label3.Size = new Size(50, 13);
			label3.TabIndex = 0;
			label3.Text = "&Grid size:";
			// 
			// nudGridSizeWidth
			// 
			nudGridSizeWidth.Location = new Point(161, 19);
			nudGridSizeWidth.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
			nudGridSizeWidth.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
			nudGridSizeWidth.Name = "nudGridSizeWidth";
			nudGridSizeWidth.Size = new Size(53, 20);
			nudGridSizeWidth.TabIndex = 1;
			nudGridSizeWidth.TextAlign = HorizontalAlignment.Right;
			nudGridSizeWidth.Value = new decimal(new int[] { 8, 0, 0, 0 });
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(chkShowRandomValues);
			groupBox1.Dock = DockStyle.Top;
			groupBox1.Location = new Point(0, 99);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(383, 41);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "Values";
			// 
			// chkShowRandomValues
			// 
			chkShowRandomValues.AutoSize = true;
			chkShowRandomValues.Location = new Point(6, 19);
			chkShowRandomValues.Name = "chkShowRandomValues";
			chkShowRandomValues.Size = new Size(125, 17);
			chkShowRandomValues.TabIndex = 0;
			chkShowRandomValues.Text = "Show random values";
			chkShowRandomValues.UseVisualStyleBackColor = true;
			// 
			// OptionDisplaySheet
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(groupBox1);
			this.Controls.Add(groupBox2);
			this.Name = "OptionDisplaySheet";
			this.Size = new Size(383, 153);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((ISupportInitialize)ctrlForeColor.Properties).EndInit();
			((ISupportInitialize)ctrlBackColor.Properties).EndInit();
			((ISupportInitialize)nudGridSizeHeight).EndInit();
			((ISupportInitialize)nudGridSizeWidth).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
