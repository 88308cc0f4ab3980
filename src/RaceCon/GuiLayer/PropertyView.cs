/*
 * Shows the properties of the one selected box element in a property grid and keeps the grid in
 * step with model changes. The observer callbacks mostly just record state: Select stores the
 * element and sets a refresh flag, and a value or name change of that element sets the same flag.
 * A removal that affects the selection clears it at once. OnIdle applies a pending refresh by
 * reassigning the grid's object and updating the dock panel caption. The view receives
 * notifications only after initialize registers it with the model, and Dispose unregisters it.
 */
using System.Linq;
using DevExpress.XtraBars.Docking;
using RaceCon.Model;
using RaceCon.Model.Vehicles;
using App.Properties;

namespace RaceCon.GuiLayer
{
    public sealed class PropertyView : FilteredPropertyGrid, IBoxElementObserver
    {
        // Needs notification, e.g. when element is removed
        private BoxElement mSelectedObject = null;

        private IBoxModel mModel = null;

        /// <summary>
        /// Pending-refresh flag: set by Select and by changes to the selected element, and cleared
        /// only when OnIdle refreshes, so several changes between idle ticks lead to one refresh.
        /// </summary>
        private bool updateSelection = false;

        public PropertyView()
        {
        }

        /// <summary>
        /// Single-element notifications are ignored; only the array overload reacts.
        /// </summary>
        void IBoxElementObserver.Update(BoxElement element, BoxElementAction action)
        {
        }

        void IBoxElementObserver.Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (BoxElement element in elements)
            {
                switch (action)
                {
                    case BoxElementAction.Removed:
                        {
                            // Removing a vehicle always clears the selection, since everything
                            // under it goes away; other removals clear it only when the removed
                            // element is the selected one or isChild reports true for it.
                            if (element is Vehicle)
                            {
                                SelectedObject = mSelectedObject = null;
                                // The caption lives on the grandparent container, and it is reset
                                // right away instead of waiting for OnIdle.
                                var container = Parent?.Parent;
                                if (container != null) container.Text = strProps;
                            }
                            else if (Equals(mSelectedObject, element) || mSelectedObject?.isChild(element) == true)
                            {
                                SelectedObject = mSelectedObject = null;
                                var container = Parent?.Parent;
                                if (container != null) container.Text = strProps;
                            }
                            break;
                        }

                    case BoxElementAction.ValueChanged:
                    case BoxElementAction.NameChanged:
                        {
                            if (Equals(mSelectedObject, element))
                            {
                                updateSelection = true;
                            }
                            break;
                        }

                    default:
                        break;
                }
            }
        }

        void IBoxElementObserver.Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Exactly one selected element is shown; an empty or multiple selection shows nothing.
            // For example, selecting two elements gives null.
            mSelectedObject = (boxElementSet.Count == 1) ? boxElementSet.Keys.First() : null;
            updateSelection = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mModel?.removeObserver(this);
            }
            base.Dispose(disposing);
        }

        public void OnIdle()
        {
            DockPanel dockPanel;
            // Returning early leaves updateSelection set, so the refresh runs on a later idle tick
            // once the handle exists and the dock panel is no longer hidden.
            if (!updateSelection || !IsHandleCreated ||
                (dockPanel = Parent?.Parent as DockPanel) == null || dockPanel.Visibility == DockVisibility.Hidden) return;


            updateSelection = false;

            SelectedObject = mSelectedObject;

            // The caption includes the element name through the resource format string, or uses
            // the plain caption when nothing is selected.
            dockPanel.Text = SelectedObject is BoxElement boxElement ? string.Format(strPropsPar, boxElement.Name) : strProps;
            dockPanel.Invalidate(false);
        }

        public void initialize(IBoxModel model)
        {
            mModel = model;
            mModel.registerObserver(this);
        }

        #region Resources
        private static readonly string strPropsPar = Resources.strPropsPar;
        private static readonly string strProps = Resources.strProps;
        #endregion Resources
    }
}
