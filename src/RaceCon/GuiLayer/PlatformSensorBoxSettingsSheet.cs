/*
 * Shows and edits the settings of an MSI60 box element: a shared device settings control plus two
 * power-supply combo boxes. Updates for this element, or for any discoverable device, only raise a
 * flag, and the next idle call refreshes both the device control and the combos. Several updates
 * between idle calls therefore cause one refresh. A new power-supply choice is pushed onto the
 * command stack as a value-changed command instead of being written to the device. When data is
 * not visible, the MSI60 group is disabled and an overlay image is shown on the header.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using ErrorMessages = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    public sealed partial class PlatformSensorBoxSettingsSheet : BaseSheet
    {
        #region *** Initialization;
        /// <summary>
        /// Set by ElementUpdate and cleared by onIdle once the refresh has run.
        /// </summary>
        private bool mUpdateControls;
        /// <summary>
        /// Stays null until OnLoad creates it, so updateControls checks for null before touching
        /// it.
        /// </summary>
        private ImageOverlayCtrl mImageDataInvisible;

        /// <summary>
        /// Casts on every access and throws if the sheet's element is not an MSI60.
        /// </summary>
        MSI60 msi60 { get { return (MSI60)BoxElement; } }

        //--------------------------------------------------------------
        private PlatformSensorBoxSettingsSheet()
        {
            InitializeComponent();
        }
        //--------------------------------------------------------------
        public PlatformSensorBoxSettingsSheet(BaseView view, BoxElement element) : base(view, element)
        {
            InitializeComponent();

            //element specific settings
            pnlHeader.HeaderImage = element.getImageSmall3D();
            // The element must be a Device here, or the cast throws during construction.
            ctrlSettings.Initialize((Device)element);
        }
        #endregion *** Initialization;

        //--------------------------------------------------------------
        public override bool IsSupported(object element)
        {
            return Equals(element, BoxElement);
        }

        //--------------------------------------------------------------
        public override void onIdle(uint idleCounter)
        {
            if (mUpdateControls)
            {
                ctrlSettings.updateControls();
                updateControls();
                mUpdateControls = false;
            }
        }

        //--------------------------------------------------------------
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            var device = element as Device;
            // A discoverable device triggers a refresh even when it is not this sheet's own
            // element; actions other than Added and ValueChanged set nothing.
            if (ReferenceEquals(element, BoxElement)
                || (device != null && device.IsDiscoverable))
            {
                switch (action)
                {
                    case BoxElementAction.Added:
                    case BoxElementAction.ValueChanged:
                        mUpdateControls = true;
                        break;
                }
            }
            base.ElementUpdate(element, action);
        }

        //--------------------------------------------------------------
        #region MyRegion
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Handles the OnLoad event of the Form control.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        //
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            BackColor = IxdalinColors.getBrightBackgroundColor();

            cmbPowerSupply2.SelectionChangeCommitted += cmbPowerSupply_SelectionChangeCommitted;
            cmbPowerSupply1.SelectionChangeCommitted += cmbPowerSupply_SelectionChangeCommitted;

            //create the DataInvisible control
            mImageDataInvisible = new ImageOverlayCtrl(App.Properties.Resources.OverlayDataInvisible);
            // insert it into the control hierarchy
            pnlHeader.Controls.Add(mImageDataInvisible);
            // set the tooltip
            toolTip.SetToolTip(mImageDataInvisible, App.Properties.Resources.strDataInvisibleToolTip);

            // pnlHeader already holds tlpMain, so the overlay is brought to the front to be drawn
            // above it.
            mImageDataInvisible.BringToFront();

            // Fills the captions and combos once at load, before any idle refresh has run.
            updateControls();
        }
        #endregion
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Updates all controls.
        /// </summary>
        //
        private void updateControls()
        {
            // The same formatted text serves as both the header label and the group caption.
            pnlHeader.LabelText = grpMSI60Settings.Text = string.Format(ErrorMessages.strDevSettings, BoxElement.Name);

            var isDataVisible = msi60.isDataVisible(true);
            grpMSI60Settings.Enabled = isDataVisible;

            if (isDataVisible)
            {
                // The combos are filled only on the first refresh with visible data, both from one
                // description array in enum order; later calls only reselect.
                if (cmbPowerSupply1.Items.Count == 0)
                {
                    var powerList = EnumDesc.GetDescriptionArray(typeof(MSI60.PowerSupplyType));
                    cmbPowerSupply1.Items.AddRange(powerList);
                    cmbPowerSupply2.Items.AddRange(powerList);
                }
                cmbPowerSupply1.SelectedItem = EnumDesc.GetDescription(msi60.PowerSupply1);
                cmbPowerSupply2.SelectedItem = EnumDesc.GetDescription(msi60.PowerSupply2);
            }
            if (mImageDataInvisible != null)
                mImageDataInvisible.Visible = !isDataVisible;
        }

        #region *** Event handling;
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Called to handle change of the power supply.
        /// </summary>
        //
        private void cmbPowerSupply_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (cmbPowerSupply1 == sender)
            {
                // Maps the displayed description back to the enum value; SelectedItem is set
                // because the user has just committed a choice from the list.
                var newvalue = EnumDesc.GetValue<MSI60.PowerSupplyType>(cmbPowerSupply1.SelectedItem.ToString());
                // Only a real change becomes a command carrying old and new values; the property
                // is named by a string, which the compiler does not check against MSI60.
                if (newvalue != msi60.PowerSupply1)
                    CmdStack.add(new CmdValueChanged(msi60, "PowerSupply1", msi60.PowerSupply1, newvalue, null), true);
            }
            else if (cmbPowerSupply2 == sender)
            {
                var newvalue = EnumDesc.GetValue<MSI60.PowerSupplyType>(cmbPowerSupply2.SelectedItem.ToString());
                if (newvalue != msi60.PowerSupply2)
                    CmdStack.add(new CmdValueChanged(msi60, "PowerSupply2", msi60.PowerSupply2, newvalue, null), true);
            }
        }
        #endregion *** Event handling;

    }
}
