using System;
using App.Properties;
using GardeVik;

namespace RaceCon.GuiLayer.Authority
{
    partial class PinCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public PinCtrl()
        {
            InitializeComponent();
        }


        #region Properties

        /// <summary>
        /// Get MnemonicControl (work with MSRErrorProvider, IMnemonicControl)
        /// </summary>
        public System.Windows.Forms.Label MnemonicControl
        {
            get { return this.lblPin; }
            set { throw new InvalidOperationException("MnemonicControl is fix!"); }
        }

        /// <summary>
        /// Get/Set PinName
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Description("Get/Set PIN name")]
        public string PinName
        {
            get { return lblPin.Text; }
            set { lblPin.Text = value; }
        }

        /// <summary>
        /// Get/Set PinValue
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Description("Get/Set PIN")]
        public string PinValue
        {
            get { return this.txtPin.Text; }
            set { this.txtPin.Text = value; }
        }

        /// <summary>
        /// Get/Set Plaintext
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Description("Get/Set PIN")]
        public bool Plaintext
        {
            get { return !this.txtPin.UseSystemPasswordChar; }
            set { this.txtPin.UseSystemPasswordChar = !value; }
        }

        #endregion // Properties


		#region Methods

        public void setError(string errMessage)
        {
            erpPin.SetError(this, String.Empty);
            erpPin.SetError(this, errMessage);
        }

        public void resetError()
        {
            erpPin.SetError(this, String.Empty);
        }

		#endregion


        #region Events (methods before)

        private void txtPin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string strVal;

            strVal = this.txtPin.Text;
            for (int i = 0; i < strVal.Length; i++)
            {
                char ch = strVal[i];
                if ((UInt16)ch > 0xFF) // > 0xFF is invalid
                {
                    e.Cancel = true;
                    this.setError(Resources.strErrMsgInvalidChar);
                    return;
                }
            }

            resetError();
        }

        #endregion // events (methods before)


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


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblPin = new System.Windows.Forms.Label();
            this.txtPin = new MSRTextBox();

            this.erpPin = new MSRErrorProvider(this.components);
            this.SuspendLayout();

            // 
            // lblPin
            // 
            this.lblPin.AutoSize = true;
            this.lblPin.Location = new System.Drawing.Point(-3, 0);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(45, 13);
            this.lblPin.TabIndex = 0;
            this.lblPin.Text = "<value>";

            // 
            // txtPin
            // 
            this.txtPin.Location = new System.Drawing.Point(0, 16);
            this.txtPin.Margin = new System.Windows.Forms.Padding(0);
            this.txtPin.Name = "txtPin";
            this.txtPin.PromptText = "<Enter Pin>";
            this.txtPin.Size = new System.Drawing.Size(349, 20);
            this.txtPin.TabIndex = 1;
            this.txtPin.Validating += new System.ComponentModel.CancelEventHandler(this.txtPin_Validating);

            // 
            // PinCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.txtPin);
            this.Controls.Add(this.lblPin);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PinCtrl";
            this.Size = new System.Drawing.Size(349, 36);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPin;
        private MSRTextBox txtPin;
        private MSRErrorProvider erpPin;
    }
}
