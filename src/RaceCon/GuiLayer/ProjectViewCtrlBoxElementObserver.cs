using System.Collections.Generic;
using System.Linq;
using RaceCon.Model;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Keeps one project-tree participator for each visible direct child of the current vehicle;
    /// changes deeper in the tree are recorded on the nearest ancestor that has a participator.
    /// </summary>
    public class ProjectViewCtrlBoxElementObserver : IBoxElementObserver
    {
        private readonly ProjectViewCtrl projectViewCtrl;
        private readonly Dictionary<BoxElement, BoxElementProjectTreeParticipator> participators = new Dictionary<BoxElement, BoxElementProjectTreeParticipator>();

        private Vehicle currentVehicle;


        public ProjectViewCtrlBoxElementObserver(ProjectViewCtrl projectViewCtrl)
        {
            this.projectViewCtrl = projectViewCtrl;
        }


        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            projectViewCtrl.Select(sender, boxElementSet, selectionChangeMode);
        }

        /// <summary>
        /// Returns null when neither the node nor any of its ancestors is registered, and callers
        /// then drop the change.
        /// </summary>
        private BoxElement FindParticipatorElement(BoxElement node)
        {
            return participators.ContainsKey(node) ? node : node.GetAncestors().FirstOrDefault(participators.ContainsKey);
        }

        private void AddParticipator(BoxElement element)
        {
            // "A previous import isn't directly(m_pParent!=NULL) visible, so I destroy it, and the changes it was monitoring,
            // otherwise a noticeable number is shown, but no entry is visible at all."
            element.ChangesSinceLastUpdate.Clear();

            var participator = new BoxElementProjectTreeParticipator(element);

            // The indexer overwrites an existing entry, so adding the same element twice keeps
            // only the newest participator.
            participators[element] = participator;

            // Sets the "change++" numbers on top-level ECU objects,
            // minor issue, because "TcBoxObserverProjectTree::AddAElementToTree" adds 1 on MovedTo and Updates as well,
            //  which makes it count duplicate, which is not intented.
            if (element.Parent != null)
            {
                element.ChangesSinceLastUpdate.Add(new ProjectTreeNodeChange.Added(element, element.Parent));
            }

            // Registered only after the change list is filled, so the first display already shows
            // the added marker.
            projectViewCtrl.RegisterParticipator(participator, element.Parent);
        }

        public void Update(BoxElement element, BoxElementAction action)
        {
            // Hidden passes through even for elements that are no longer visible, because removing
            // their nodes must still happen.
            if (!projectViewCtrl.Initialized || (action != BoxElementAction.Hidden && !element.IsVisibleOnTree())) return;

            switch (action)
            {
                case BoxElementAction.Added:
                case BoxElementAction.Imported:
                case BoxElementAction.MovedTo:
                case BoxElementAction.Shown:
                    {
                        var vehicle = element as Vehicle;
                        if (vehicle != null)
                        {
                            // A vehicle event rebuilds the whole tree, so every old change list is
                            // cleared first; otherwise stale counts would remain on elements that
                            // are no longer shown.
                            projectViewCtrl.Clear();
                            projectViewCtrl.UpdateRootNodeProperties(element, true);

                            foreach (BoxElement box in participators.Keys)
                            {
                                box.ChangesSinceLastUpdate.Clear();
                            }

                            participators.Clear();
                            currentVehicle = vehicle;
                            // Only visible children get participators; hidden ones come in later
                            // through Shown.
                            foreach (BoxElement box in element.ChildElements.Where(e => e.IsVisibleOnTree()))
                            {
                                AddParticipator(box);
                            }
                        }
                        else if (element.Parent == currentVehicle)
                        {
                            AddParticipator(element);
                        }
                        else
                        {
                            var node = FindParticipatorElement(element);
                            if (node != null)
                            {
                                var participator = participators[node];

                                // Deeper elements are recorded as changes on their top-level
                                // participator instead of getting a node of their own.
                                node.ChangesSinceLastUpdate.Add(new ProjectTreeNodeChange.Added(element, element.Parent));
                                participator.RaiseProjectTreeElementChanged();
                            }
                        }
                        break;
                    }

                case BoxElementAction.Removed:
                case BoxElementAction.Hidden:
                    {
                        if (element is Vehicle)
                        {
                            projectViewCtrl.Clear();

                            foreach (BoxElement box in participators.Keys)
                            {
                                box.ChangesSinceLastUpdate.Clear();
                            }

                            participators.Clear();
                            currentVehicle = null;
                        }
                        else if (element.Parent == currentVehicle)
                        {
                            BoxElementProjectTreeParticipator participator;
                            // The participator may be missing, and it is then null when passed to
                            // UnregisterParticipator.
                            participators.TryGetValue(element, out participator);
                            participators.Remove(element);

                            // "A import, which is not connected visibly (never added to m_pParent), but monitored its old changes,
                            // to make it disappear you need to close the branch and open it again (collapse and expand in my configuration).
                            // This is cause, when this import gets out of monitoring, it's own old changes are not cleared, because it never got removed from m_pParent,
                            // therefore there is the number of changes shown without the imports actually being connected.
                            // This bug also occurs, when switching the configurations.
                            // There shouldn't be any changes in the set when removed and those changes were purely from attaching.
                            // They're no longer needed, bevor make it look weird"
                            element.ChangesSinceLastUpdate.Clear();

                            projectViewCtrl.UnregisterParticipator(participator);
                        }
                        else
                        {
                            var node = FindParticipatorElement(element);
                            if (node != null)
                            {
                                node.ChangesSinceLastUpdate.Add(new ProjectTreeNodeChange.Removed(element));
                                participators[node].RaiseProjectTreeElementChanged();
                            }
                        }
                        break;
                    }

                case BoxElementAction.ValueChanged:
                case BoxElementAction.NameChanged:
                case BoxElementAction.IndexChanged:
                    {
                        // The vehicle is the root node, so its name and values are updated in
                        // place without rebuilding the tree.
                        if (element is Vehicle)
                        {
                            projectViewCtrl.UpdateRootNodeProperties(element, false);
                        }
                        else
                        {
                            var node = FindParticipatorElement(element);
                            if (node != null)
                            {
                                node.ChangesSinceLastUpdate.Add(new ProjectTreeNodeChange.ValuesChanged(element));
                                participators[node].RaiseProjectTreeElementChanged();
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Each element is handled separately in array order, so a vehicle in the batch resets the
        /// tree part-way through.
        /// </summary>
        public void Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (BoxElement element in elements)
            {
                Update(element, action);
            }
        }
    }
}
