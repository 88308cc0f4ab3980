using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Common.Logging;

using RaceCon.Common;
using RaceCon.GuiLayer;

// Plug-In includes
using RaceCon.DeviceLayer.FlashEcu;

namespace MS5FlashTool.GuiLayer
{
    /// <inheritdoc/>
    /// <remarks>
    /// To extend this dialog with new Flashing types, multiple steps are required:
    ///     1. Add the file to the Sources directory
    ///     2. Add the file to the Project 
    ///     3. Create an instance of the Flashing type 
    ///     4. Attach it to the new tab control panel and a new tab
    ///     4. Handle it here
    /// </remarks>
    internal sealed class MS5FlashDlg : GardeVik.DialogForm, IFlashToolHost
    {
        #region Member variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The tab order here must match the order of SubControls, because SubControls is indexed
        /// by tcMain.SelectedIndex.
        /// </summary>
        private TabControl tcMain;
        private TabPage tpUpdateFirmware;
        private TabPage tpCloneExtract;
        private TabPage tpCloneApply;
        private TabPage tpUploadSyslog;

        /// <summary>
        /// All sub-control panels that are attached to this main control (tabs).
        /// </summary>
        private readonly IList<IDialogFormSubCtrl> SubControls = new List<IDialogFormSubCtrl>();

        /// <summary>
        /// Set of controls that have already been adjusted. 
        /// </summary>
        private readonly HashSet<Control> mAdjustedControls = new HashSet<Control>();

        /// <summary>
        /// A flag indicating, if tabs can be changed at the moment.
        /// </summary>
        private bool mTabChangeAllowed = true;

        #endregion // Member variables

        /// <summary>
        /// Creates a new Flashing dialog.
        /// </summary>
        /// <remarks>
        /// This dialog acts as the host for all available Flashing types (tabs). After creating the instance and initializing all
        /// tabs, the host instance needs to be attached to any of the tabs like all other GUI control childs in a tree structure.
        /// <para/>
        /// Additionally, all subcontrols are attached to the <see cref="SubControls"/> array of this main form, so that any of the 
        /// subforms can be called for specific interaction in the owner's tree method.
        /// </remarks>
        public MS5FlashDlg()
        {
            // The upgrade runs only until the flag is set. Failures are logged, and the dialog is
            // still built.
            try
            {
                // apply settings upgrade if setting has not been done yet
                if (!RcSettings.Default.UpgradedFromPreviousVersion)
                {
                    SettingsResultType res = RcSettings.Upgrade();
                    if (!res.IsSuccess)
                    {
                        RcLogger.ErrorFormat(this, "An error occurred while upgrading the settings: {0}", res.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Caught exception ...", ex);
            }
            finally
            {
                // Note: this will reset settings if settings file is not present. Needs to be done afterwards.
                RcSettings.Default.UpgradedFromPreviousVersion = true;
            }

            // The tab pages are created here, so this call must come before any control is added
            // to them.
            InitializeComponent();
            SetButtonText(ButtonsType.Customized1, App.Properties.Resources.strECUIdent);
            // Cancel is the result unless a sub-control changes it.
            DialogResult = DialogResult.Cancel;

            // The Add calls below run in tab order 0, 1, 2, 3. Reordering them would misroute
            // button clicks and closing to the wrong tab.
            FTPFlashCtrl mFtpFlashCtrl = new FTPFlashCtrl(new FlashDevice(), this)
            {
                Dock = DockStyle.Fill
            };
            tpUpdateFirmware.Controls.Add(mFtpFlashCtrl);
            SubControls.Add(mFtpFlashCtrl);

            // Extract and Apply share one control type and differ only in CloneAction. No device
            // is passed.
            CloneEcuCtrl mCloneExtrachCtrl = new CloneEcuCtrl(null, CloneAction.CLONE_EXTRACT, this)
            {
                Dock = DockStyle.Fill
            };
            tpCloneExtract.Controls.Add(mCloneExtrachCtrl);
            SubControls.Add(mCloneExtrachCtrl);

            CloneEcuCtrl mCloneApplyCtrl = new CloneEcuCtrl(null, CloneAction.CLONE_APPLY, this)
            {
                Dock = DockStyle.Fill
            };
            tpCloneApply.Controls.Add(mCloneApplyCtrl);
            SubControls.Add(mCloneApplyCtrl);

            UploadSyslogCtrl mUploadSyslogCtrl = new UploadSyslogCtrl
            {
                Dock = DockStyle.Fill
            };
            tpUploadSyslog.Controls.Add(mUploadSyslogCtrl);
            // The designer gives this tab no text, so the control supplies it.
            tpUploadSyslog.Text = mUploadSyslogCtrl.GetHeader();
            SubControls.Add(mUploadSyslogCtrl);

            Text = Application.ProductName + " V" + Application.ProductVersion;
        }

        #region RaceCon.GuiLayer.IFlashToolHost

        /// <summary>
        /// Will deactivate any tab control change.
        /// </summary>
        /// <param name="enabled"></param>
        void IFlashToolHost.setTabCtrlState(bool enabled)
        {
            // When false, both tab switching and closing the form are refused until the
            // sub-control re-enables them.
            mTabChangeAllowed = enabled;
        }

        #endregion // RaceCon.GuiLayer.IFlashToolHost

        #region Overrides

        /// <inheritdoc/>
        protected override void OnLoad(EventArgs e)
        {
            // SelectedIndexChanged does not fire for the initial index 0, so it is called once by
            // hand to set the header and buttons.
            base.OnLoad(e);

            // after loading from main without any flex flashing capabilities yet
            tcMain_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // need to allow repeated clicks so that all tasks have a definitely defined status (Complete OR Failed)
            if (!mTabChangeAllowed)
            {
                // Closing is refused while a task is running. The user can click again once the
                // task is Complete or Failed.
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
            // Only the sub-control of the active tab is told about the close. The others get no
            // notice.
            SubControls[tcMain.SelectedIndex].OnFormClosing(this, e);
        }

        #endregion // Overrides

        #region Events handler

        private void MS5FlashDlg_ButtonClicked(object sender, EventArgs e)
        {
            // Dialog buttons are shared, so each click goes to the sub-control of the active tab.
            SubControls[tcMain.SelectedIndex].DialogFormButton_Clicked(sender, e);
        }

        private void tcMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            e.Cancel = !mTabChangeAllowed;
        }

        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            IDialogFormSubCtrl mCurSubCtrl = SubControls[tcMain.SelectedIndex];
            HeaderText = mCurSubCtrl.GetHeader();
            DescriptionText = mCurSubCtrl.GetDescription();

            // Tabs 0 to 2 get the location adjustment. Every other index returns early without it.
            switch (tcMain.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                case 2:
                    // hide the EDIT button as all used flash devices don't need editing instead of flashing
                    SetButtonVisibility(ButtonsType.Apply, false); // Just in case ...
                    break;
                default:
                    // no location adjustment for the remaining tabs
                    mCurSubCtrl.UpdateOkButton();
                    return;
            }

            // small workaround as main dialog will overlap (similar to FX's
            // Dialog.FormBorder=false && FormStartPosition=Manual && Location=Main.Location
            foreach (Control ctrl in ((Control)mCurSubCtrl).Controls)
            {
                adjustControlLocations(ctrl);
            }

            mCurSubCtrl.UpdateOkButton();
        }

        private void mCtrl_ControlAdded(object sender, ControlEventArgs e)
        {
            adjustControlLocations(e.Control);
        }

        #endregion // Events handler

        #region Internal helpers

        /// <summary>
        /// Each control is shifted only once, and the set guards against moving it again on later
        /// tab changes. The parent's ControlAdded is hooked so that children added later are
        /// shifted too.
        /// </summary>
        private void adjustControlLocations(Control ctrl)
        {
            if (!mAdjustedControls.Contains(ctrl))
            {
                mAdjustedControls.Add(ctrl);
                // This runs once per adjusted control, so each parent can collect one subscription
                // per child it has.
                ctrl.Parent.ControlAdded += mCtrl_ControlAdded;

                foreach (Control child in ctrl.Controls)
                {
                    // Moves the child up by the height of pnlTop.
                    child.Location = new System.Drawing.Point(child.Location.X, child.Location.Y - pnlTop.Height);

                    // force all info panels to grab full tabpage space (16 + 5 + 8 + 1 + 2 + 1)
                    if (child.Name == "infoPanel")
                    {
                        // The added height is 16 + 5 + 8 + 1 + 2 + 1 = 33 pixels.
                        child.Size = new System.Drawing.Size(child.Size.Width, child.Size.Height + 16 + 5 + 8 + 1 + 2 + 1);
                    }
                }
            }
        }

        #endregion // Internal helpers

        #region Windows Form Designer generated code

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MS5FlashDlg));
            tcMain = new TabControl();
            tpUpdateFirmware = new TabPage();
            tpCloneExtract = new TabPage();
            tpCloneApply = new TabPage();
            tpUploadSyslog = new TabPage();
            tcMain.SuspendLayout();
            SuspendLayout();
            // 
            // tcMain
            // 
            tcMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcMain.Controls.Add(tpUpdateFirmware);
            tcMain.Controls.Add(tpCloneExtract);
            tcMain.Controls.Add(tpCloneApply);
            tcMain.Controls.Add(tpUploadSyslog);
            tcMain.Location = new System.Drawing.Point(3, 65);
            tcMain.Name = "tcMain";
            tcMain.SelectedIndex = 0;
            tcMain.Size = new System.Drawing.Size(638, 377);
            tcMain.TabIndex = 0;
            tcMain.SelectedIndexChanged += tcMain_SelectedIndexChanged;
            tcMain.Selecting += tcMain_Selecting;
            // 
            // tpUpdateFirmware
            // 
            tpUpdateFirmware.Location = new System.Drawing.Point(4, 22);
            tpUpdateFirmware.Name = "tpUpdateFirmware";
            tpUpdateFirmware.Size = new System.Drawing.Size(630, 351);
            tpUpdateFirmware.TabIndex = 0;
            tpUpdateFirmware.Text = "Update firmware";
            tpUpdateFirmware.UseVisualStyleBackColor = true;
            // 
            // tpCloneExtract
            // 
            tpCloneExtract.Location = new System.Drawing.Point(4, 22);
            tpCloneExtract.Name = "tpCloneExtract";
            tpCloneExtract.Size = new System.Drawing.Size(630, 351);
            tpCloneExtract.TabIndex = 1;
            tpCloneExtract.Text = "Clone extract";
            tpCloneExtract.UseVisualStyleBackColor = true;
            // 
            // tpCloneApply
            // 
            tpCloneApply.Location = new System.Drawing.Point(4, 22);
            tpCloneApply.Name = "tpCloneApply";
            tpCloneApply.Size = new System.Drawing.Size(630, 351);
            tpCloneApply.TabIndex = 2;
            tpCloneApply.Text = "Clone apply";
            tpCloneApply.UseVisualStyleBackColor = true;
            // 
            // tpUploadSyslog
            // 
            tpUploadSyslog.Location = new System.Drawing.Point(4, 22);
            tpUploadSyslog.Name = "tpUploadSyslog";
            tpUploadSyslog.Size = new System.Drawing.Size(630, 351);
            tpUploadSyslog.TabIndex = 3;
            tpUploadSyslog.UseVisualStyleBackColor = true;
            // 
            // MS5FlashDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Buttons = ButtonsType.Ok | ButtonsType.Cancel | ButtonsType.Help | ButtonsType.Customized1;
            ClientSize = new System.Drawing.Size(644, 501);
            Controls.Add(tcMain);
            DisabledButtons = true;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MinimumSize = new System.Drawing.Size(660, 540);
            Name = "MS5FlashDlg";
            ShowIcon = true;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.WindowsDefaultLocation;
            ButtonClicked += MS5FlashDlg_ButtonClicked;
            Controls.SetChildIndex(tcMain, 0);
            tcMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion // Windows Form Designer generated code
    }

}
