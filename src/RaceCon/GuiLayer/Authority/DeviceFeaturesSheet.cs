/*
 * Shows the authority status of the device behind the sheet's box element: its ECU ID and a list
 * of features marked unlocked or locked, and it lets the user unlock a feature or copy the ID.
 * updateData rebuilds the whole view and runs when the sheet becomes visible, when its own element
 * reports CHANGED or STATUS_CHANGED, and again after an unlock request. It fills default values
 * and clears the list before reading the device, so an offline device, a missing authority system
 * or a failed ECU info read leaves the defaults and an empty list on screen.
 */
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Authority
{
    public sealed partial class DeviceFeaturesSheet : BaseSheet
    {
        /// <summary>
        /// Resolved again on every access from BoxElement, and null when there is no element or the
        /// element yields no device, which updateData checks before any use.
        /// </summary>
        private RaceCon.Model.Devices.Device device { get { return BoxElement?.getDevice(); } }

        public DeviceFeaturesSheet()
            : base()
        {
            InitializeComponent();
        }

        public DeviceFeaturesSheet(BaseView view, RaceCon.Model.BoxElement element)
            : base(view, element)
        {
            InitializeComponent();
        }

        public override void enableSheet()
        { }

        public override void ElementUpdate(RaceCon.Model.BoxElement element, RaceCon.Model.BoxElementAction action)
        {
            switch (action)
            {
                case RaceCon.Model.BoxElementAction.STATUS_CHANGED:
                case RaceCon.Model.BoxElementAction.CHANGED:
                    // Other elements and other actions skip the refresh, but every call still
                    // reaches the base class below.
                    if (object.Equals(element, BoxElement))
                    {
                        updateData();
                    }
                    break;
            }

            base.ElementUpdate(element, action);
        }

        public override bool IsSupported(Object element)
        {
            // Matches against the device object, not the box element.
            return object.Equals(element, device);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Set before the DesignMode check so the designer shows the same background.
            BackColor = IxdalinColors.getBrightBackgroundColor();

            if (DesignMode)
                return;

            pnlHeader.GetContextMenuItems += onGetContextMenuItems;
        }

        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            if (visible)
            {
                // Hiding the sheet does not refresh it; updateData also returns early when the
                // sheet is not shown.
                updateData();
            }
        }

        private void updateData()
        {
            if (!isShown() || device == null) 
                return;

            RaceCon.DeviceLayer.ResultGetFeaturesStatusByPEP.sStatusData e = new RaceCon.DeviceLayer.ResultGetFeaturesStatusByPEP.sStatusData();

            // fill with default state first
            e.SetDefault();

            txtOneWireID.Text = e.OneWireID;

            pnlHeader.LabelText = string.Format("{0} {1}", BoxElement.Name, App.Properties.Resources.strAuthInfo.ToLower());
            pnlHeader.HeaderImage = device.getImageSmall3D();

            // Cleared before the offline check, so an offline device shows an empty list rather
            // than stale rows.
            ctrlFeatures.clearFeatures();
            if (device.ConnectionState == RaceCon.Model.ConnectionState.Offline)
                return;

            var authority = device.getAuthoritySystem();
            if (authority == null)
                return;

            // getEcuInfo overwrites e; when it returns false, the default ID written above stays
            // visible.
            if (!authority.getEcuInfo(out e))
                return;

            txtOneWireID.Text = e.OneWireID;

            // fill the Features-Listview
            var features = authority.getFeatures();
            foreach (var feature in features)
            {
                // Any status other than Activated is shown as Locked.
                ctrlFeatures.addFeature
                (
                   feature.Number,
                    feature.Name,
                    feature.LongName,
                    feature.Status == RaceCon.DeviceLayer.ResultGetFeatureInfoByPEP.sFeature.States.Activated ?
                             FeaturesCtrl.States.Unlocked :
                             FeaturesCtrl.States.Locked
                );
            }
        }

        /// <summary>
        /// Initiate processing of feature unlock.
        /// </summary>
        private void ctrlFeatures_UnlockFeature(object sender, FeaturesCtrl.FeatureArgs e)
        {
            var authority = device.getAuthoritySystem();
            // Requires Connected, which is stricter than updateData, which only rejects Offline.
            if (authority == null || device.ConnectionState != RaceCon.Model.ConnectionState.Connected)
                return;

            // Captured before the unlock because updateData clears and refills the grid and loses
            // the selection; the result is -1 when no row is selected.
            var firstRowIdx = ctrlFeatures.dgvFeatures.Rows.GetFirstRow(DataGridViewElementStates.Selected);

            authority.doFeatureUnlock(e.FeatureNo);

            updateData();

            // Reselect the originaly selected data row after updating.
            if (firstRowIdx >= 0 && firstRowIdx < ctrlFeatures.dgvFeatures.Rows.Count)
                ctrlFeatures.dgvFeatures.Rows[firstRowIdx].Selected = true;
        }

        private void btnCopyToClipboard_Click(object sender, EventArgs e)
        {
            // An empty ID is never put on the clipboard.
            if (string.IsNullOrEmpty(txtOneWireID.Text))
                return;

            GardeVik.SafeClipboard.SetText(txtOneWireID.Text);
        }
    }
}
