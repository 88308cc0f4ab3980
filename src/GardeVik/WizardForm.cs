/*
 * Hosts wizard panels inside a DialogForm that uses its wizard button set, and exposes those
 * buttons as the Back, Next, Finish and Cancel controls the controller listens to. The wizardData
 * constructor creates the controller, which subscribes to the buttons. The parameterless one
 * leaves mController null, so WizardData and Controller depend on the other constructor having
 * been used.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace GardeVik
{
    [ToolboxBitmap(typeof (Form))]
    public class WizardForm : DialogForm, IWizardForm
    {
        protected WizardController mController;
        private IContainer components;

        protected internal WizardForm(object wizardData)
            : this()
        {
            // Passing this wires the controller to this form's buttons.
            mController = new WizardController(this, wizardData);
        }

        protected WizardForm()
        {
            InitializeComponent();
        }

        public object WizardData
        {
            get { return mController.WizardData; }
        }

        public Control NavigatePrevious
        {
            get { return getButton(ButtonsType.Back); }
        }

        public Control NavigateNext
        {
            get { return getButton(ButtonsType.Next); }
        }

        public Control NavigateFinish
        {
            get { return getButton(ButtonsType.Finish); }
        }

        public Control NavigateCancel
        {
            get { return getButton(ButtonsType.Cancel); }
        }

        public WizardController Controller
        {
            get { return mController; }
        }

        /// <summary>
        /// Panels call this through their own UpdateNavigation to refresh all four buttons after
        /// their targets or their disabled state change.
        /// </summary>
        public void UpdateNavigation(IWizardPanel panel)
        {
            NavigatePrevious.Enabled = panel.ShowNavigatePrevious;
            NavigateNext.Enabled = panel.ShowNavigateNext;
            NavigateFinish.Enabled = panel.ShowNavigateFinish;
            NavigateCancel.Enabled = panel.ShowNavigateCancel;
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
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            Buttons = ButtonsType.Wizard;
            ClientSize = new Size(515, 332);
            DisabledButtons = true;
            MinimumSize = new Size(201, 100);
            Name = "WizardForm";
            Text = "WizardForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
