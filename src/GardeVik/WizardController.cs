/*
 * Drives a multi-page dialog: panels are registered under unique names, and clicks on the form's
 * Back, Next and Finish controls move between them. Each navigation handler first asks the current
 * panel to validate. It then lets the panel cancel through BeforePanelLeave, and only after that
 * looks up the panel's named target in the name map and shows it. The current position is a single
 * index into the panel list. It is -1 until StartWizard runs, so every AddPanel call must come
 * before StartWizard. Showing a panel swaps it into the form below the header and refreshes the
 * button states and header texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    ///   Controller class for a Wizard interface
    /// </summary>
    public sealed class WizardController
    {
        /// <summary>
        /// The map and the list hold the same panels. The map resolves target names, and the list
        /// gives the position stored in mWizardIndex.
        /// </summary>
        private readonly Dictionary<string, IWizardPanel> mNameMap = new Dictionary<string, IWizardPanel>();
        private readonly List<IWizardPanel> mWizardPanels = new List<IWizardPanel>();
        private readonly IWizardForm mWizardForm;
        private object mWizardData;
        /// <summary>
        /// -1 means not started. The Back, Next and Finish handlers read the panel at this index,
        /// so they rely on StartWizard having run first.
        /// </summary>
        private int mWizardIndex = -1;

        /// <summary>
        /// Leaves no form attached and subscribes to no buttons.
        /// </summary>
        internal WizardController()
        {
        }

        internal WizardController(IWizardForm wizardForm)
        {
            mWizardForm = wizardForm;
            // Hooks the form's buttons once per controller, so every click afterwards is routed
            // through the handlers below.
            mWizardForm.NavigatePrevious.Click += Wizard_NavigatePrevious;
            mWizardForm.NavigateNext.Click += Wizard_NavigateNext;
            mWizardForm.NavigateFinish.Click += Wizard_NavigateFinish;
        }

        public WizardController(IWizardForm wizardForm, object wizardData)
            : this(wizardForm)
        {
            mWizardData = wizardData;
        }

        public object WizardData
        {
            get { return mWizardData; }
            set { mWizardData = value; }
        }

        public List<IWizardPanel> Panels
        {
            get { return mWizardPanels; }
        }

        public void AddPanel(IWizardPanel wizardPanel)
        {
            // Names must be unique because navigation targets are resolved by name. A duplicate
            // throws before the panel is attached or registered.
            if (mNameMap.ContainsKey(wizardPanel.NavigateName))
            {
                throw new ApplicationException("Wizard Navigation Panels require unique names");
            }

            wizardPanel.WizardController = this;
            mNameMap[wizardPanel.NavigateName] = wizardPanel;
            mWizardPanels.Add(wizardPanel);
            // Passes each added panel's size on to the form.
            mWizardForm.adjustClientSize(wizardPanel.Size);
        }

        public void Wizard_NavigateFinish(object sender, EventArgs e)
        {
            IWizardPanel wp = mWizardPanels[mWizardIndex];
            // An invalid panel sets DialogResult to None, so the dialog stays open. A valid one
            // can still veto through BeforePanelLeave, and otherwise OK is set, which closes a
            // modally shown form.
            if (wp.IsInputValid(LeaveAction.Finish))
            {
                CancelEventArgs cea = new CancelEventArgs();
                wp.BeforePanelLeave(LeaveAction.Finish, cea);
                ((Form) mWizardForm).DialogResult = cea.Cancel ? DialogResult.None : DialogResult.OK;
            }
            else
            {
                ((Form) mWizardForm).DialogResult = DialogResult.None;
            }
        }

        public void Wizard_NavigateNext(object sender, EventArgs e)
        {
            try
            {
                ((Form) mWizardForm).SuspendLayout();

                IWizardPanel wp = mWizardPanels[mWizardIndex];
                if (wp == null || !wp.IsInputValid(LeaveAction.Next))
                {
                    return;
                }

                CancelEventArgs cea = new CancelEventArgs();
                wp.BeforePanelLeave(LeaveAction.Next, cea);
                if (cea.Cancel)
                {
                    return;
                }

                // A next target that is empty or not registered is treated as finishing, and the
                // index stays on the current panel.
                if (!mNameMap.ContainsKey(wp.NavigateNextTarget))
                {
                    Wizard_NavigateFinish(sender, e);
                    return;
                }

                // IndexOf maps the registered panel back to its list position. That position
                // becomes the new current index before the panel is shown.
                mWizardIndex = mWizardPanels.IndexOf(mNameMap[wp.NavigateNextTarget]);

                IWizardPanel nextPanel = mWizardPanels[mWizardIndex];
                initPanel(nextPanel);
            }
            finally
            {
                ((Form) mWizardForm).ResumeLayout();
            }
        }

        public void Wizard_NavigatePrevious(object sender, EventArgs e)
        {
            try
            {
                ((Form) mWizardForm).SuspendLayout();

                IWizardPanel wp = mWizardPanels[mWizardIndex];
                if (wp == null || !mWizardPanels[mWizardIndex].IsInputValid(LeaveAction.Previous))
                {
                    return;
                }

                CancelEventArgs cea = new CancelEventArgs();
                wp.BeforePanelLeave(LeaveAction.Previous, cea);
                if (cea.Cancel)
                {
                    return;
                }

                // Unlike Next, an unknown or empty previous target does nothing and the wizard
                // stays on the current panel.
                if (mNameMap.ContainsKey(wp.NavigatePreviousTarget))
                {
                    mWizardIndex = mWizardPanels.IndexOf(mNameMap[wp.NavigatePreviousTarget]);
                }
                else
                {
                    return;
                }

                IWizardPanel prevPanel = mWizardPanels[mWizardIndex];
                initPanel(prevPanel);
            }
            finally
            {
                ((Form) mWizardForm).ResumeLayout();
            }
        }

        public void StartWizard(int wizardIndex)
        {
            if (mWizardPanels.Count == 0)
            {
                throw new ApplicationException("Must add panels to the wizard");
            }

            // Only one start is allowed per controller, because nothing resets the index to -1.
            if (mWizardIndex != -1)
                throw new ApplicationException("Wizard has already been started");
            mWizardIndex = wizardIndex;
            
            try
            {
                (mWizardForm as Form).SuspendLayout();
                // Panels 0 through the start index are initialized in list order, so each gets its
                // InitPanel call. initPanel removes the previously shown panel each time, so only
                // the last one stays on the form. For example, StartWizard(2) initializes panels
                // 0, 1 and 2 and leaves panel 2 showing.
                for (int i = 0; i <= mWizardIndex; i++)
                {
                    initPanel(mWizardPanels[i]);
                }
            }
            finally
            {
                (mWizardForm as Form).ResumeLayout();
            }
        }

        /// <summary>
        /// Assumes the form is a WizardForm and the panel is a Control.
        /// </summary>
        private void initPanel(IWizardPanel wizardPanel)
        {
            WizardForm wf = mWizardForm as WizardForm;
            try
            {
                wf.SuspendLayout();
                Control wpc = wizardPanel as Control;
                wpc.Dock = DockStyle.Fill;

                // Walks backwards so RemoveAt does not shift controls still to be visited. Only
                // wizard panels are removed; other controls stay.
                for (int i = wf.Controls.Count - 1; i >= 0; i--)
                {
                    IWizardPanel wp = wf.Controls[i] as IWizardPanel;
                    if (wp != null)
                        wf.Controls.RemoveAt(i);
                }

                // necessary to get the Size settings for the panels to be right
                wpc.Dock = DockStyle.None;

                Size clientsize = wf.ClientRectangle.Size;
                // Height left for the panel, with the width unchanged. For example, a 332-pixel
                // client area with a 60-pixel header, a 50-pixel footer and a 20-pixel caption
                // height gives 332 - 130 = 202.
                clientsize.Height -= wf.PnlHeaderBounds.Height + wf.PnlFooterBounds.Height + SystemInformation.CaptionHeight;


                wpc.Size = clientsize;
                wpc.Location = new Point(0, wf.PnlHeaderBounds.Height);
                wf.Controls.Add(wpc);

                // InitPanel runs after the panel has been sized and added to the form.
                wizardPanel.InitPanel();
                // Anchoring all four sides after sizing makes the panel stretch with the form from
                // here on.
                wpc.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                mWizardForm.NavigatePrevious.Enabled = wizardPanel.ShowNavigatePrevious;
                mWizardForm.NavigateNext.Enabled = wizardPanel.ShowNavigateNext;
                mWizardForm.NavigateFinish.Enabled = wizardPanel.ShowNavigateFinish;

                wf.DescriptionText = wizardPanel.Description;
                wf.HeaderText = wizardPanel.Headline;

                // Also sets the Cancel control, which the three lines above leave alone.
                wf.UpdateNavigation(wizardPanel);
            }
            finally
            {
                wf.ResumeLayout();
            }
        }
    }
}
