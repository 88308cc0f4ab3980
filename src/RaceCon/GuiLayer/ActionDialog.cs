/*
 * Serves as the base for the macro action editor dialogs and as their common entry point. The
 * static CreateAndShow checks the runtime type of the action representation and forwards it to the
 * matching dialog's own CreateAndShow, passing parentDevice only to the dialogs that take it. The
 * parameterized constructor sets the title, header text and header image, and stores the macro and
 * the underlying action for subclasses. InitializeComponent starts with the buttons disabled and
 * routes ButtonClicked to a virtual handler, which subclasses override to validate input before
 * calling the base.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal class ActionDialog : DialogForm
    {
        private System.ComponentModel.IContainer components = null;
        protected ToolTip mToolTip;
        protected MSRErrorProvider mErrorProvider;
        protected Devices.Macro mMacro;
        protected Devices.MacroAction mAction;

        internal static DialogResult CreateAndShow(Devices.Macro parentMacro, Devices.MacroActionRepresentation action, Devices.Device parentDevice)
        {
            if (action is Devices.MacroActionRepresentationCall)
            {
                return ActionCallDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationCall);
            }

            if (action is Devices.MacroActionRepresentationDelay)
            {
                return ActionDelayDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationDelay);
            }

            if (action is Devices.MacroActionRepresentationWriteCell)
            {
                return ActionWriteCellDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationWriteCell, parentDevice);
            }

            if (action is Devices.MacroActionRepresentationMessage)
            {
                return ActionMessageDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationMessage);
            }

            if (action is Devices.MacroActionRepresentationSetBit)
            {
                return ActionSetBitDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationSetBit, parentDevice);
            }

            if (action is Devices.MacroActionRepresentationWaitUntil)
            {
                return ActionWaitUntilDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationWaitUntil, parentDevice);
            }

            if (action is Devices.MacroActionRepresentationSaveWP)
            {
                // Save-work-page and export-par-file actions share one dialog.
                return ActionSaveDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationSaveWP, parentDevice);
            }

            if(action is Devices.MacroActionRepresentationExportParFile)
            {
                return ActionSaveDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationExportParFile, parentDevice);
            }

            if (action is Devices.MacroActionRepresentationImportParFile)
            {
                return ActionImportParFileDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationImportParFile, parentDevice);
            }

            if (action is Devices.MacroActionRepresentationSaveDataSet)
            {
                return ActionSaveDataSetDlg.CreateAndShow(parentMacro, action as Devices.MacroActionRepresentationSaveDataSet, parentDevice);
            }
            
            // A set-device-time action is the one case handled by cast and null check rather than
            // an is test.
            var setDevTimeDlg = action as Devices.MacroActionRepresentationSetDeviceTime;

            if (setDevTimeDlg != null)
            {
                return ActionSetDeviceTimeDlg.CreateAndShow(parentMacro, setDevTimeDlg);
            }

            // For an unrecognized action type no dialog is shown, yet OK is returned, so the
            // caller proceeds as if the user had confirmed.
            return DialogResult.OK;
        }

        /// <summary>
        /// Builds the controls only; mMacro and mAction stay null.
        /// </summary>
        protected ActionDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both arguments are dereferenced immediately, so neither may be null.
        /// </summary>
        protected ActionDialog(Devices.Macro parentMacro, Devices.MacroActionRepresentation action)
        {
            this.InitializeComponent();

            this.Text = String.Format("Edit Macro Action of Macro {0}", parentMacro.Name);

            this.HeaderText = String.Format("Macro Action: Configure {0}.", action.OriginalMacroAction.Name);
            this.HeaderImage = parentMacro.getImageSmall3D();

            this.mMacro = parentMacro;
            // Keeps the underlying MacroAction, not the representation passed in.
            this.mAction = action.OriginalMacroAction;
        }

        protected virtual void ActionDialogButtonClicked(object sender, System.EventArgs e)
        {
            // clear error 
            DialogForm.ButtonsType button = (DialogForm.ButtonsType)((System.Windows.Forms.Button)sender).Tag;
            if (button == DialogForm.ButtonsType.OK)
            {
                mErrorProvider.Clear();
            }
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
            this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ActionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 232);
            this.Name = "ActionDialog";
            this.DisabledButtons= true;
            this.ButtonClicked += new EventHandler(this.ActionDialogButtonClicked); 
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
