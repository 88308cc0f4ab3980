using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The configuration page of a lap trigger: its channels and, behind the button, the lap
    /// trigger wizard that changes its settings.
    /// </summary>
    public sealed class LapTriggerSheet : BaseSheet
    {
        private readonly HeaderPanel pnlHeader = new HeaderPanel { Dock = DockStyle.Fill };
        private readonly ListBox lbChannels = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Button btnConfigure = new Button { Text = App.Properties.Resources.strConfigureChannels, AutoSize = true, Dock = DockStyle.Bottom };
        /// <summary>
        /// Starts true so the first idle call fills the page.
        /// </summary>
        private bool mUpdateControls = true;

        public LapTriggerSheet()
        {
            InitializeComponent();
        }

        public LapTriggerSheet(BaseView view, BoxElement element) : base(view, element)
        {
            InitializeComponent();
            pnlHeader.HeaderImage = element.getImageSmall3D();
        }

        private void InitializeComponent()
        {
            pnlHeader.Controls.Add(lbChannels);
            pnlHeader.Controls.Add(btnConfigure);
            Controls.Add(pnlHeader);
            btnConfigure.Click += btnConfigure_Click;
        }

        private LapTrigger LapTrigger => BoxElement as LapTrigger;

        public override bool IsSupported(object element)
        {
            return Equals(element, BoxElement);
        }

        private void btnConfigure_Click(object sender, EventArgs e)
        {
            // The wizard is disposed once runWizard returns. Nothing runs when BoxElement is not a
            // LapTrigger or getWizard returns null.
            using (WizardMeasurementSourceBase wizard = LapTrigger?.getWizard(LapTrigger))
            {
                wizard?.runWizard();
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Any update concerning this trigger, or one where element.isChild(BoxElement) holds,
            // marks the page stale. The null check keeps isChild from being asked about a null
            // BoxElement.
            if (ReferenceEquals(element, BoxElement) || (BoxElement != null && element.isChild(BoxElement)))
            {
                mUpdateControls = true;
            }
            base.ElementUpdate(element, action);
        }

        public override void onIdle(uint idleCounter)
        {
            // Changes are collected by ElementUpdate and shown once on the next idle call.
            if (!mUpdateControls || LapTrigger == null)
            {
                return;
            }
            // The flag is cleared before the rebuild. If the rebuild throws, it is not retried
            // until the next update.
            mUpdateControls = false;
            // "T1" with "Start" shows "T1 - Start". A null or empty description shows the name
            // alone.
            pnlHeader.LabelText = string.IsNullOrEmpty(LapTrigger.Description) ? LapTrigger.Name : LapTrigger.Name + " - " + LapTrigger.Description;
            btnConfigure.Enabled = !LapTrigger.IsProtected(true);
            lbChannels.BeginUpdate();
            lbChannels.Items.Clear();
            lbChannels.Items.AddRange(LapTrigger.getDirectBoxElementList<PinChannelMsi>().Select(c => (object)c.GetNameInPinToChannelView()).ToArray());
            lbChannels.EndUpdate();
        }
    }
}
