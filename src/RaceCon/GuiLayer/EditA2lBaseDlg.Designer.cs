using System;
using System.Collections.Generic;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public class EditA2LBaseDlg : DialogForm
    {

        /// <summary>
        /// Creates a new instance of that dialog.
        /// </summary>
        /// 
        /// <param name="ecu">
        /// Model parent of that A2L value object. Mandatory.
        /// </param>
        /// 
        /// <param name="ecuUserElement">
        /// ECU user element for which we have to create a new A2L measurement element.
        /// To be used when modifing such a measurement. Mandatory.
        /// </param>
        /// 
        /// <param name="parentFromEcuUserElement">
        /// The parent of the specified ecu user element. Needed to create a command
        /// for the properties changed.  Mannadatory for editing objects
        /// but ignored when we are creating a new element.
        /// </param>
        /// 
        /// <param name="editMode">
        /// We are either in create or modify mode.
        /// </param>
        public EditA2LBaseDlg(
            RaceCon.Model.BoxElement ecu, 
            RaceCon.Model.Signals.IECUUser ecuUserElement,
            RaceCon.Model.BoxElement parentFromEcuUserElement, 
            bool editMode)
        {
            InitializeComponent();
            
            mEcu = ecu;
            this.ecuUserElement = ecuUserElement;
            this.parentFromEcuUserElement = parentFromEcuUserElement;
            mEditMode = editMode;
        }

        protected EditA2LBaseDlg()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (ecuUserElement is RaceCon.Model.Signals.CharacteristicECUUser)
            {
                HeaderText = HeaderText.Replace("measurement", "characteristic");

                DescriptionText = DescriptionText.Replace("measurement", "characteristic");

                this.Icon = System.Drawing.Icon.FromHandle(global::App.Properties.Resources.charcteristicvalue.GetHicon());
            }
            else
            {
                this.Icon = System.Drawing.Icon.FromHandle(global::App.Properties.Resources.messlabel.GetHicon());
            }

            ctrlData.intialize(mEcu, ecuUserElement, parentFromEcuUserElement, mEditMode);
        }

        /// <summary>
        /// Eventhandler for button events on this dialog.
        /// </summary>
        private void EditA2LBaseDlg_ButtonClicked(object sender, EventArgs e)
        {
            DialogForm.ButtonsType buttonType = (DialogForm.ButtonsType)((System.Windows.Forms.Button)sender).Tag;
            if (buttonType == DialogForm.ButtonsType.OkButton)
            {
                if (!ctrlData.isInputValid())
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                // In case the element has no parent yet we set the properties directly,
                // otherwise we have to create a command that carries out the properties
                // changed in one go !
                RaceCon.Model.BoxElement parent = ecuUserElement as RaceCon.Model.BoxElement;
                if (parent.Parent == null)
                {
                    ecuUserElement.Address = ctrlData.Address;
                    ecuUserElement.DataType = ctrlData.DataType;
                    ecuUserElement.Name = ctrlData.ElementName;
                    ecuUserElement.Description = ctrlData.Description;
                    ecuUserElement.UnitGroup = ctrlData.UnitGroup;
                    ecuUserElement.Unit = ctrlData.Unit;
                    ecuUserElement.Format = ctrlData.Format;
                    ecuUserElement.Min = ctrlData.Min;
                    ecuUserElement.Max = ctrlData.Max;
                    ecuUserElement.Factor = ctrlData.Factor;
                    ecuUserElement.Offset = ctrlData.Offset;
                }
                else
                {
                    List<RaceCon.Common.ICmd> cmdlist = new List<RaceCon.Common.ICmd>();

                    if (ecuUserElement.Address != ctrlData.Address)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Address", ecuUserElement.Address, ctrlData.Address));
                    }

                    if (ecuUserElement.Name != ctrlData.ElementName)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Name", ecuUserElement.Name, ctrlData.ElementName));
                    }
                    if (ecuUserElement.DataType != ctrlData.DataType)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "DataType", ecuUserElement.DataType, ctrlData.DataType));
                    }
                    if (ecuUserElement.Description != ctrlData.Description)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Description", ecuUserElement.Description, ctrlData.Description));
                    }
                    if (ecuUserElement.UnitGroup != ctrlData.UnitGroup)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "UnitGroup", ecuUserElement.UnitGroup, ctrlData.UnitGroup));
                    }
                    if (ecuUserElement.Unit != ctrlData.Unit)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Unit", ecuUserElement.Unit, ctrlData.Unit));
                    }
                    if (ecuUserElement.Format != ctrlData.Format)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Format", ecuUserElement.Format, ctrlData.Format));
                    }
                    if (ecuUserElement.Min != ctrlData.Min)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Min", ecuUserElement.Min, ctrlData.Min));
                    }
                    if (ecuUserElement.Max != ctrlData.Max)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Max", ecuUserElement.Max, ctrlData.Max));
                    }
                    if (ecuUserElement.Factor != ctrlData.Factor)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Factor", ecuUserElement.Factor, ctrlData.Factor));
                    }
                    if (ecuUserElement.Offset != ctrlData.Offset)
                    {
                        cmdlist.Add(new RaceCon.Model.CmdValueChanged(parent, "Offset", ecuUserElement.Offset, ctrlData.Offset));
                    }

                    if (cmdlist.Count > 0)
                    {
                        RaceCon.Common.CmdStack.add(new RaceCon.Common.CmdActionList(cmdlist, "changed properties"), true);
                    }
                }
            }
        }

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
            this.ctrlData = new EditA2LSingleValueCtrl();
            this.SuspendLayout();
            // 
            // ctrlData
            // 
            this.ctrlData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlData.Location = new System.Drawing.Point(12, 72);
            this.ctrlData.MinimumSize = new System.Drawing.Size(455, 350);
            this.ctrlData.Name = "ctrlData";
            this.ctrlData.Size = new System.Drawing.Size(455, 377);
            this.ctrlData.TabIndex = 1;
            // 
            // EditA2LBaseDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 509);
            this.Controls.Add(this.ctrlData);
            this.DescriptionText = "Please specify the properties for the additional A2L measurement.";
            this.HeaderText = "Create or modify an additional A2L measurement";
            this.MinimumSize = new System.Drawing.Size(493, 543);
            this.ButtonClicked += new System.EventHandler(this.EditA2LBaseDlg_ButtonClicked);
            this.Name = "EditA2LBaseDlg";
            this.Text = "Create or modify A2L value...";
            this.Controls.SetChildIndex(this.ctrlData, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private readonly RaceCon.Model.BoxElement mEcu;
        private readonly RaceCon.Model.Signals.IECUUser ecuUserElement;
        private readonly RaceCon.Model.BoxElement parentFromEcuUserElement;
        private readonly bool mEditMode;
        private System.ComponentModel.IContainer components;
        private EditA2LSingleValueCtrl ctrlData;
    }
}
