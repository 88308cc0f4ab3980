/*
 * Base user control for wizard pages. Subclasses set NavigatePreviousTarget and NavigateNextTarget
 * to other panels' NavigateName values and override the virtual hooks the controller calls during
 * navigation. Button states are derived from those targets: a page with no next target offers
 * Finish instead of Next, and IsWizardDisabled turns both off. Wizard data is read and written
 * through the controller, which AddPanel attaches.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GardeVik
{
    [ToolboxItem(true), DesignTimeVisible(true)]
    public class WizardPanel : UserControl, IWizardPanel
    {
        protected string mPrevPanel = string.Empty;
        protected string mNextPanel = string.Empty;
        protected WizardController mController;
        private IContainer components;
        private string mHeadline = string.Empty;
        private string mDescription = string.Empty;
        

        protected WizardPanel()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        public WizardController WizardController
        {
            set { mController = value; }
        }

        [Browsable(false)]
        public object WizardData
        {
            // Returns null in the designer or before AddPanel has attached a controller. The
            // setter likewise does nothing until then.
            get { return DesignMode || mController == null ? null : mController.WizardData; }
            set
            {
                if (mController != null)
                    mController.WizardData = value;
            }
        }

        [Category("WizardPanel"), Description("Determines the headline which is shown in the wizard header")
        ]
        public virtual string Headline
        {
            get { return mHeadline; }
            set { mHeadline = value; }
        }

        [Category("WizardPanel"), Description("Determines the description which is shown in the wizard header")]
        public virtual string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        [Browsable(false)]
        public string NavigateName
        {
            // This is the runtime type name, so two instances of the same panel class cannot both
            // be added, and targets must name panel types.
            get { return GetType().ToString(); }
        }

        [Browsable(false)]
        public string NavigatePreviousTarget
        {
            get { return mPrevPanel; }
            set { mPrevPanel = value; }
        }

        [Browsable(false)]
        public string NavigateNextTarget
        {
            get { return mNextPanel; }
            set { mNextPanel = value; }
        }

        [Browsable(false)]
        public bool ShowNavigatePrevious
        {
            // Back is offered whenever a previous target is set, even while the wizard is
            // disabled.
            get { return !string.IsNullOrEmpty(mPrevPanel); }
        }

        [Browsable(false)]
        public bool ShowNavigateNext
        {
            get { return !IsWizardDisabled && !string.IsNullOrEmpty(mNextPanel); }
        }

        [Browsable(false)]
        public virtual bool ShowNavigateFinish
        {
            // Next and Finish are never both enabled. With a next target Next is shown, without
            // one Finish is shown, and when disabled neither is.
            get { return !IsWizardDisabled && string.IsNullOrEmpty(mNextPanel); }
        }

        [Browsable(false)]
        public bool ShowNavigateCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Explicit implementation so AddPanel can read the control's size through the interface.
        /// </summary>
        Size IWizardPanel.Size
        {
            get { return Size; }
        }

        [Browsable(false)]
        protected bool IsWizardDisabled { get; set; }

        public void UpdateNavigation()
        {
            // Only a panel whose parent is a WizardForm is refreshed; anywhere else the call does
            // nothing.
            if (Parent is WizardForm)
                ((WizardForm) Parent).UpdateNavigation(this);
        }

        /// <summary>
        /// Called each time the controller shows this panel, including by StartWizard for the
        /// panels before the start index.
        /// </summary>
        public virtual void InitPanel()
        {
        }

        /// <summary>
        /// Returning false keeps the wizard on this panel for Back, Next and Finish alike.
        /// </summary>
        public virtual bool IsInputValid(LeaveAction action)
        {
            return true;
        }

        /// <summary>
        /// Setting e.Cancel stops the move even after validation has succeeded.
        /// </summary>
        public virtual void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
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
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
