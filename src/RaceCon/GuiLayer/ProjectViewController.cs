/*
 * Connects a project tree view to the box model. Selecting an element is passed to the model as a
 * new selection of that one element, while open and drop requests go to every registered observer
 * in registration order. Data dropped onto an element is handled in one of three ways: an element
 * set dragged within the view goes to that element, a toolbox item dropped on a vehicle is checked
 * against insertion rules before a device is added or a wizard runs, and a sensor item dropped
 * elsewhere needs a Platform device that accepts it. The constructor hands the controller to the
 * view through initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    public sealed class ProjectViewController : ControllerBase, IProjectViewController
    {
        #region fields
        /// <summary>
        /// The view is passed as the sender of selection and drop notifications, so listeners can
        /// tell where they came from.
        /// </summary>
        private readonly BaseDataView mView;
        /// <summary>
        /// Kept free of duplicates by registerObserver, so an observer registered twice still gets
        /// each event once.
        /// </summary>
        private readonly List<IProjectViewObserver> mProjectViewObservers = new List<IProjectViewObserver>();
        #endregion //fields

        #region interface implementations
        public ProjectViewController(IBoxModel model, BaseDataView view)
            : base()
        {
            Model = model;
            mView = view;
            view.initialize(this);
        }
      
        void IProjectViewController.selectBoxElement(BoxElement boxElement)
        {
            var elems = new BoxElementSet();
            elems.Add(boxElement, null);
            // New replaces the current selection rather than adding to it.
            Model.notifyBoxElementsSelected(mView, elems, SelectionChangeMode.New);
        }

        void IProjectViewController.registerObserver(IProjectViewObserver observer)
        {
            if (!mProjectViewObservers.Contains(observer))
            {
                mProjectViewObservers.Add(observer);
            }
        }

        void IProjectViewController.removeObserver(IProjectViewObserver observer)
        {
            // Removing an observer that was never registered has no effect.
            mProjectViewObservers.Remove(observer);
        }

        void IProjectViewController.openBoxElement(BoxElement boxElement)
        {
            notifyProjectViewObserversOpen(boxElement);
        }

        void IProjectViewController.dropBoxElement(BoxElementSet boxElements)
        {
            notifyProjectViewObserversDrop(boxElements);
        }

        void IProjectViewController.addBoxElement(BoxElement boxElement, System.Windows.Forms.IDataObject data)
        {
            // A set of box elements dragged inside the view takes priority over toolbox items and
            // is handled by the target element itself.
            var elements = data.GetDataPresent(typeof(BoxElementSet)) ? data.GetData(typeof(BoxElementSet)) as BoxElementSet : null;
            if (elements != null)
            {
                boxElement.dropFromGui(elements);
                return;
            }
            var toolItem = data.GetDataPresent(typeof(ToolDataItem)) ? data.GetData(typeof(ToolDataItem)) as ToolDataItem : null;
            if (toolItem == null)
            {
                return;
            }
            var vehicle = boxElement as Vehicle;
            if (vehicle != null)
            {
                var device = toolItem.Item as ToolBoxDevice;
                var vehMeasrueSource = toolItem.Item as VehicleMeasurementSource;
                // For a device, its Stub is what the rules check. An item that is neither a device
                // nor a measurement source is ignored.
                var elem = device?.Stub ?? toolItem.Item as VehicleMeasurementSource;
                if (elem == null)
                {
                    return;
                }

                var visitor = ToolboxInsertionRules.Make(vehicle);
                // Accept dispatches to the visitor built for this vehicle, which decides whether
                // the item may be inserted there.
                var ar = elem.Accept(visitor);
                // A failed check with an empty message blocks the drop without showing a dialog,
                // so a rule that wants to refuse silently is honoured here.
                if (!ar.IsSuccess)
                {
                    if (!string.IsNullOrEmpty(ar.Message))
                        TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                            System.Windows.Forms.Application.ProductName,
                            App.Properties.Resources.strNotAllowed,
                            ar.Message,
                            TaskDialogButtons.OK,
                            SysIcons.Error, false);
                    return;
                }


                // A device is added directly, while a measurement source runs its wizard, which
                // the using block disposes.
                var toolDevice = toolItem.Item as ToolBoxDevice;
                if (toolDevice != null)
                {
                    addDevice(vehicle, toolDevice, System.Drawing.Point.Empty);
                }
                else if (vehMeasrueSource != null)
                {
                    using (var wizard = vehMeasrueSource.getWizard(boxElement))
                        wizard.runWizard();
                }
            }
            else
            {
                var sensor = toolItem.Item as MeasurementSourceBase;
                if (sensor != null)
                {
                    var device = boxElement.getDevice() as Platform;
                    if (device != null && device.CanAddSensors(new BoxElement[] {sensor}, false, true))
                    {
                        // The wizard targets the pin when the drop lands on a Pin, and otherwise
                        // the device that owns the element.
                        var wizard = sensor.getWizard(boxElement is Pin ? (BoxElement)boxElement : device);
                        // The null checks let a sensor that offers no wizard be skipped.
                        wizard?.runWizard();
                        wizard?.Dispose();
                    }
                }
            }
        }
        #endregion //interface implementations

        #region private helpers
        private void notifyProjectViewObserversOpen(BoxElement element)
        {
            // Observers are called in the order they were registered.
            foreach (var observer in mProjectViewObservers)
                observer.open(element);
        }

        private void notifyProjectViewObserversDrop(BoxElementSet elements)
        {
            foreach (var observer in mProjectViewObservers)
                observer.drop(mView, elements);
        }
        #endregion //private helpers
    }

}
