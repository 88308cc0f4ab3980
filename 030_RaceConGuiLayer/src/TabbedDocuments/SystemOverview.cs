/*
 * Builds a tabbed view for a vehicle. The first tab holds a system overview sheet, and a second
 * tab with a data manager sheet is added when the element directly contains a DatasetManager.
 * Toolbox drops passed to OnElementDropped are checked against insertion rules, then either added
 * as devices through the controller or handed to a measurement-source wizard. Device double-clicks
 * are forwarded to the one observer set by AddObserver, and resizing refreshes the overview
 * sheet's size.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Common.Controls;
using static RaceCon.Common.Extensions;
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;
using RaceCon.Model.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class SystemOverview : BaseView
    {
        private DocView.BaseTabControl mTabCtrl;
        private SystemOverviewSheet mSystemOverviewSheet;
        /// <summary>
        /// Holds at most one observer, and AddObserver replaces any earlier one. It stays null
        /// until set, so double-clicks before then open nothing.
        /// </summary>
        private IProjectViewObserver mObserver;
        public SystemOverview()
        {
            this.Properties.AllowClose = DevExpress.Utils.DefaultBoolean.True;
        }

        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            mTabCtrl = new DocView.BaseTabControl();

            var vehiclePage = new DocView.BaseTabPage(false, true, BoxElement) { AutoScroll = true, Text = App.Properties.Resources.strSystemOverviewTabTitle, Padding = System.Windows.Forms.Padding.Empty };
            mTabCtrl.TabPages.Add(vehiclePage);

            // The `as` cast passes null to the sheet when BoxElement is not a Vehicle.
            mSystemOverviewSheet = new SystemOverviewSheet(this, this.BoxElement as Vehicle);
            vehiclePage.Controls.Add(mSystemOverviewSheet);
            // Only a direct child is looked up; without one the control has a single tab.
            var dataManager = this.BoxElement.getDirectBoxElement<DatasetManager>();
            if (dataManager != null)
            {
                var datasetPage = new DocView.BaseTabPage(false, true, dataManager) { Text = dataManager.Name };
                var dataManagerSheet = new DataManagerSheet(this, dataManager);
                datasetPage.Controls.Add(dataManagerSheet);

                mTabCtrl.TabPages.Add(datasetPage);
            }
            
            return mTabCtrl;
        }

        protected override void SetBoundsCore(System.Drawing.Rectangle bounds)
        {
            base.SetBoundsCore(bounds);
            // Bounds can change before InitializeAndGetBaseControl has created the sheet, so the
            // null check keeps early layout calls from failing.
            if (mSystemOverviewSheet != null)
            {
                mSystemOverviewSheet.updateViewSize();
            }
        }



        internal void OnElementDoubleClicked(Device device)
        {
            mObserver?.open(device);
        }

        internal void OnElementDropped(object sender, DragEventArgs e, Point p)
        {
            // Builds insertion rules for the current vehicle on each call and lets the dropped
            // element accept them. On failure it shows the result's message only if one is
            // present, and returns false either way.
            bool checkImport(IImportElement ar)
            {
                var sc = ToolboxInsertionRules.Make((Vehicle)this.BoxElement);
                ImportReturnType be = ar.Accept<ImportReturnType>(sc);

                if (!be.IsSuccess)
                {
                    if (!string.IsNullOrEmpty(be.Message))
                    {
                        TaskDialog.MessageBox(App.Properties.Resources.strNotAllowed,
                            be.Message, TaskDialogButtons.OK, SysIcons.Error);
                    }

                    return false;
                }

                return be.IsSuccess;
            }

            // Drag data that is not a ToolDataItem is ignored.
            if (e.Data.GetDataPresent(typeof(ToolDataItem)))
            {
                var boxElement = (ToolDataItem)e.Data.GetData(typeof(ToolDataItem));

                // Cases are tested in order, so an item matching several types is handled by the
                // first case that fits.
                switch (boxElement.Item)
                {
                    case ToolBoxDevice dev:
                        {
                            if (checkImport(dev.Stub))
                            {
                                GetController<ControllerBase>().addDevice((Vehicle)this.BoxElement, dev, p);
                            }
                        }

                        break;
                    case VehicleMeasurementSource source:
                        {
                            if (checkImport(source))
                            {
                                // The wizard is disposed when the block ends, whether or not
                                // getWizard returned one to run.
                                using (WizardMeasurementSourceBase wiz = source.getWizard(this.BoxElement))
                                {
                                    if (wiz != null)
                                    {
                                        wiz.runWizard();
                                    }
                                }
                            }
                        }
                        break;
                    case MeasurementSourceBase src:

                        // Uses the sender when it is a DeviceCtrl; otherwise it falls back to the
                        // sheet's first child control. With no children, the drop is ignored.
                        DeviceCtrl devCtrl = sender as DeviceCtrl ??
                                             (mSystemOverviewSheet.Controls.Count > 0
                                                 ? (DeviceCtrl)mSystemOverviewSheet.Controls[0]
                                                 : null);

                        if (devCtrl != null)
                        {
                            // Prefers a Platform among the control's devices and otherwise tries
                            // the control's own device. If neither is a Platform, driver is null
                            // and nothing happens.
                            var driver = (devCtrl.GetDevices().FirstOrDefault(x => x is Platform) ?? devCtrl.Device) as Platform;
                            if (driver != null && driver.CanAddSensors(new BoxElement[] { src }, false, true))
                            {
                                using (WizardMeasurementSourceBase wiz = src.getWizard(driver))
                                {
                                    if (wiz != null)
                                    {
                                        wiz.runWizard();
                                    }
                                }
                            }
                        }

                        break;
                }
            }
        }

        public void AddObserver(IProjectViewObserver observer)
        {
      	    mObserver = observer;
        }

        /// <summary>
        /// Drops references to the observer and child controls before base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            mObserver = null;
            mSystemOverviewSheet = null;
	        mTabCtrl = null;
            base.OnDispose();
        }
    }
}
