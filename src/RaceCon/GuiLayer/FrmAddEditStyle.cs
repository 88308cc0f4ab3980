/*
 * Dialog that names a new display style or renames an existing one within a GroupDisplayDDU10. The
 * style constructor opens edit mode, prefilling the name and hiding the template selection. The
 * group constructor opens add mode and lists the group's direct DisplayStyle children as
 * templates. Closing with OK validates the name against the group; a failure shows the message and
 * keeps the dialog open. The caller reads StyleName and StyleTemplate afterwards.
 */
using App;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using NORREFEN.Ixdalin.Controls.PrimaryField;


namespace RaceCon.GuiLayer
{
    internal sealed class FrmAddEditStyle : DialogForm
    {
        private readonly DisplayStyle styleToEdit;
        private readonly GroupDisplayDDU10 grpDisplay;
        private MSRComboBox cmbTemplate;
        private MSRTextBox txtPageSetName;
        private MSRErrorProvider msrErrorProvider;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private Label lblName;
        private Label lblTemplate;

        public FrmAddEditStyle(DisplayStyle styleToEdit, string headerText, string descriptionText)
            : this()
        {
            this.styleToEdit = styleToEdit;
            // The group is taken from the style's parent, so the rename is validated against its
            // sibling styles.
            grpDisplay = styleToEdit.getParent<GroupDisplayDDU10>();
            txtPageSetName.Text = styleToEdit.Name;

            // disable template selection
            lblTemplate.Visible = false;
            lblTemplate.Enabled = false;
            cmbTemplate.Visible = false;
            cmbTemplate.Enabled = false;

            SetHeaderAndDescriptionText(headerText, descriptionText);
        }
        public FrmAddEditStyle(GroupDisplayDDU10 grpDisplay, string headerText, string descriptionText)
            : this()
        {
            this.grpDisplay = grpDisplay;

            // fill Template combobox
            foreach (DisplayStyle ds in grpDisplay.getDirectBoxElementList<DisplayStyle>())
            {
                // The combo holds the DisplayStyle objects themselves, so StyleTemplate returns
                // one of them directly.
                cmbTemplate.Items.Add(ds);
            }

            SetHeaderAndDescriptionText(headerText, descriptionText);
        }
        private FrmAddEditStyle()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only OK triggers validation; any other result closes without checks.
            if (DialogResult == DialogResult.OK)
            {
                try
                {
                    (styleToEdit ?? new DisplayStyle()).ValidateName(txtPageSetName.Text, grpDisplay);
                }
                catch (NameValidationException ex)
                {
                    msrErrorProvider.SetError(txtPageSetName, ex.Message);
                    txtPageSetName.Select();
                    // Cancelling the close keeps the dialog open with focus on the name field.
                    e.Cancel = true;
                }
            }
        }
        public string StyleName
        {
            get
            {
                return txtPageSetName.Text;
            }
        }
        public DisplayStyle StyleTemplate
        {
            get
            {
                // Returns null when nothing is selected, which is always the case in edit mode
                // because the combo stays empty.
                return (DisplayStyle)cmbTemplate.SelectedItem;
            }
        }

        private void SetHeaderAndDescriptionText(string headerText, string descriptionText)
        {
            Text = headerText;
            HeaderText = headerText;
            DescriptionText = descriptionText;
        }

        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            // Any edit of the name clears every error, so a validation message disappears as soon
            // as the text changes.
            msrErrorProvider.Clear();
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
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblTemplate = new System.Windows.Forms.Label();
            this.cmbTemplate = new MSRComboBox();
            this.txtPageSetName = new MSRTextBox();
            this.msrErrorProvider = new MSRErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 188);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(10, 68);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name:";
            // 
            // lblTemplate
            // 
            this.lblTemplate.AutoSize = true;
            this.lblTemplate.Location = new System.Drawing.Point(10, 121);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(54, 13);
            this.lblTemplate.TabIndex = 3;
            this.lblTemplate.Text = "&Template:";
            // 
            // cmbTemplate
            // 
            this.cmbTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplate.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbTemplate.FormattingEnabled = true;
            this.cmbTemplate.Location = new System.Drawing.Point(13, 137);
            this.cmbTemplate.MnemonicControl = this.lblTemplate;
            this.cmbTemplate.Name = "cmbTemplate";
            this.cmbTemplate.Size = new System.Drawing.Size(403, 21);
            this.cmbTemplate.TabIndex = 4;
            // 
            // txtPageSetName
            // 
            this.txtPageSetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPageSetName.Location = new System.Drawing.Point(13, 85);
            this.txtPageSetName.MaxLength = 16;
            this.txtPageSetName.MnemonicControl = this.lblName;
            this.txtPageSetName.Name = "txtPageSetName";
            this.txtPageSetName.PromptText = "Please enter an unique name";
            this.txtPageSetName.Size = new System.Drawing.Size(403, 20);
            this.txtPageSetName.TabIndex = 2;
            this.txtPageSetName.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            // 
            // FrmAddEditStyle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(426, 241);
            this.Controls.Add(this.txtPageSetName);
            this.Controls.Add(this.lblTemplate);
            this.Controls.Add(this.cmbTemplate);
            this.Controls.Add(this.lblName);
            this.MinimumSize = new System.Drawing.Size(442, 280);
            this.Name = "FrmAddEditStyle";
            this.Text = "";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.cmbTemplate, 0);
            this.Controls.SetChildIndex(this.lblTemplate, 0);
            this.Controls.SetChildIndex(this.txtPageSetName, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
