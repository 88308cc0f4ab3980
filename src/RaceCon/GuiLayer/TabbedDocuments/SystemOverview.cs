/*
 * Shows a vehicle's system overview as a tab control and turns user gestures on it into model
 * changes. InitializeAndGetBaseControl always builds an overview sheet, and adds a data manager
 * sheet only when the element has a direct DatasetManager child. Double-clicks are forwarded to
 * the observer set through AddObserver, so nothing opens until one is registered. Dropped toolbox
 * items are first checked against insertion rules or sensor limits. They then become a device
 * added by the controller, a measurement wizard run, or a macro added through the undoable command
 * stack.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Common.Logging;
using RaceCon.Common;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class SystemOverview : BaseView
    {
        #region Member variables
        /// <summary>
        /// Receives open requests for double-clicked elements; only the most recently registered
        /// observer is kept.
        /// </summary>
        IProjectViewObserver mObserver;
        SystemOverviewSheet mSystemOverviewSheet;
        BaseTabControl mTabCtrl;
        #endregion

        #region Construction
        public SystemOverview()
        {
            Properties.AllowClose = DevExpress.Utils.DefaultBoolean.True;
        }

        /// <summary>
        /// Calls the base first, then fills a new tab control and returns it as the view's content.
        /// The sheet field is set here, so SetBoundsCore can resize the sheet from this point on.
        /// </summary>
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();
            mTabCtrl = new BaseTabControl();
            // add System overview sheet
            BaseTabPage systemOverviewTabPage = new BaseTabPage(false, true, BoxElement)
            {
                AutoScroll = true,
                Text = App.Properties.Resources.strSystemOverviewTabTitle,
                Padding = Padding.Empty
            };
            mTabCtrl.TabPages.Add(systemOverviewTabPage);
            // If BoxElement is not a Vehicle, the sheet is constructed with null.
            mSystemOverviewSheet = new SystemOverviewSheet(this, BoxElement as Vehicle);
            systemOverviewTabPage.Controls.Add(mSystemOverviewSheet);

            DatasetManager dataManager = BoxElement.getDirectBoxElement<DatasetManager>();
            if (dataManager != null)
            {
                // add data manager tab page (if necessary)
                BaseTabPage dataManagerTabPage = new BaseTabPage(false, true, dataManager)
                {
                    Text = dataManager.Name,
                };
                mTabCtrl.TabPages.Add(dataManagerTabPage);
                BaseSheet dataManagerSheet = new DataManagerSheet(this, dataManager);
                dataManagerTabPage.Controls.Add(dataManagerSheet);
            }

            return mTabCtrl;
        }

        protected override void SetBoundsCore(Rectangle bounds)
        {
            base.SetBoundsCore(bounds);
            // The sheet is null before InitializeAndGetBaseControl runs and again after OnDispose,
            // so resizing is skipped in those phases.
            if (mSystemOverviewSheet != null)
            {
                mSystemOverviewSheet.updateViewSize();
            }
        }

        internal void OnElementDoubleClicked(BoxElement boxElement)
        {
            // The clicked element may stand for another one; when it is null or maps to nothing,
            // no open request is made.
            BoxElement realElement = boxElement?.GetElementToOpenInSystemOverview();
            if (realElement != null)
            {
                mObserver?.open(realElement);
            }
        }

        /// <summary>
        /// Handles a drop onto the overview or onto a device control passed as sender, placing the
        /// toolbox item at point p. Item kinds are tried in order: device, vehicle measurement
        /// source, other measurement source, macro; any other item is ignored.
        /// </summary>
        internal void OnElementDropped(object sender, DragEventArgs e, Point p)
        {
            // Drags that carry no ToolDataItem are ignored.
            if (!e.Data.GetDataPresent(typeof(ToolDataItem)))
            {
                return;
            }
            ToolDataItem tdi = (ToolDataItem)e.Data.GetData(typeof(ToolDataItem));

            //check for disallowed actions/situations
            ToolBoxDevice device = tdi.Item as ToolBoxDevice;
            VehicleMeasurementSource measSource = tdi.Item as VehicleMeasurementSource;
            if (device != null || measSource != null)
            {
                // A device is checked through its stub and a vehicle measurement source directly;
                // a device without a stub is rejected without any message.
                IImportElement importElement = device?.Stub ?? tdi.Item as VehicleMeasurementSource;
                if (importElement != null)
                {
                    IImportVisitor<ImportReturnType> rules = ToolboxInsertionRules.Make(BoxElement as Vehicle);
                    ImportReturnType result = importElement.Accept(rules);
                    // A failed rule check ends the drop; the warning dialog is shown only when the
                    // result carries a message.
                    if (!result.IsSuccess)
                    {
                        if (!string.IsNullOrEmpty(result.Message))
                        {
                            TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strNotAllowed, result.Message, TaskDialogButtons.Ok, SysIcons.Warning);
                        }
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            //place the element (again)
            if (device != null)
            {
                GetController<ControllerBase>().addDevice((Vehicle)BoxElement, device, p);
                return;
            }

            if (measSource != null)
            {
                // The wizard is disposed after it runs; if getWizard returns null, nothing is
                // added.
                using (var wizard = measSource.getWizard(BoxElement))
                {
                    wizard?.runWizard();
                }
                return;
            }

            //Macro? fly macros out
            BoxElement targetElement = BoxElement;

            if (sender is DeviceCtrl)
            {
                targetElement = ((DeviceCtrl)sender).Device as BoxElement; //the target element might be a subdevice, in which case the ToolBoxItem was dropped on the device, not the system overview itself.
            }

            // Reached only for items that are neither devices nor vehicle measurement sources,
            // since both branches above return.
            MeasurementSourceBase measurementSource = tdi.Item as MeasurementSourceBase;
            if (measurementSource != null)
            {
                var platform = targetElement as IPlatform;
                // The sensor-capacity check applies only when the target is a platform; other
                // targets go straight to the wizard.
                if (platform != null && !platform.CanAddSensors(new BoxElement[] { measurementSource }, false, true))
                {
                    return;
                }

                using (var wizard = measurementSource.getWizard(targetElement))
                {
                    wizard?.runWizard();
                }
                return;
            }

            // The macro is added to the target's direct MacroContainer as one undoable command;
            // without such a container the drop does nothing.
            Macro m = tdi.Item as Macro;
            if (m != null && targetElement != null)
            {
                var devices = targetElement.getDirectBoxElement<MacroContainer>();
                if (devices != null)
                {
                    // add parent as single element (including it's children)
                    CmdStack.add(new CmdAddNode(devices, m), true);
                    // flying (macro) out
                    foreach (BoxElement child in m.ChildElements)
                    {
                        child.Parent = m;
                    }
                }
            }
        }
        #endregion

        #region IGraphicalViewObserver
        /// <summary>
        /// Register as a listener to update commands (Undo/Redo)
        /// </summary>
        /// <param name="observer">Controller, observing</param>
        public void AddObserver(IProjectViewObserver observer)
        {
            mObserver = observer;
        }
        #endregion

        #region Overrides
        protected override void OnDispose()
        {
            // References are cleared before the base disposal runs; SetBoundsCore checks the sheet
            // for null, so later resizes are skipped.
            mObserver = null;
            mSystemOverviewSheet = null;
            mTabCtrl = null;

            base.OnDispose();
        }
        #endregion
    }
}
