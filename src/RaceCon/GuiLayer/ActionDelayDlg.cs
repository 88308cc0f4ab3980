/*
 * Edits a delay action's time in milliseconds: CreateAndShow loads action.DelayTime into the
 * numeric box, shows the dialog modally, and on OK writes the value back as a short.
 */
using System.Windows.Forms;
using GardeVik;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal class ActionDelayDlg : ActionDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private MSRNumericUpDown txtDelayTime;

        public static DialogResult CreateAndShow(Devices.Macro parentMacro, Devices.MacroActionRepresentationDelay action)
        {
            using (var delayTimeDlg = new ActionDelayDlg(parentMacro, action))
            {
                // The constructor has already capped Maximum, so the loaded value must fit within
                // that range.
                delayTimeDlg.txtDelayTime.Value = action.DelayTime;

                DialogResult result = delayTimeDlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    action.DelayTime = (short)delayTimeDlg.txtDelayTime.Value;
                }

                return result;
            }
        }

        internal ActionDelayDlg(Devices.Macro parentMacro, Devices.MacroActionRepresentationDelay action)
            : base(parentMacro, action)
        {
            this.InitializeComponent();
            // Overrides the base dialog's true setting.
            this.DisabledButtons = false;

            // The arrows step by 100 ms.
            this.txtDelayTime.Increment = 100;
            // Replaces the designer maximum so the short cast on OK cannot overflow (the upper
            // limit is 32767).
            this.txtDelayTime.Maximum = short.MaxValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDelayTime = new GardeVik.MSRNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.txtDelayTime)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "&Delay time:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(454, 86);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "ms";
            // 
            // txtDelayTime
            // 
            this.txtDelayTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDelayTime.Location = new System.Drawing.Point(13, 84);
            this.txtDelayTime.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txtDelayTime.MnemonicControl = this.label5;
            this.txtDelayTime.Name = "txtDelayTime";
            this.txtDelayTime.Size = new System.Drawing.Size(435, 20);
            this.txtDelayTime.TabIndex = 2;
            this.txtDelayTime.TextAlign = HorizontalAlignment.Right;
            this.txtDelayTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // ActionDelayDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.txtDelayTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.DescriptionText = "Enter a value for delay time.";
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ActionDelayDlg";
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.txtDelayTime, 0);
            ((System.ComponentModel.ISupportInitialize)(this.txtDelayTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
    }
}
