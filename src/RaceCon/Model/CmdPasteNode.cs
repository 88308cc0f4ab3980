using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.Core.LicenseRoles;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>
    /// Command to paste a box element 
    /// </summary>
    public sealed class CmdPasteNode : CmdBase, IAffectMacrosCmd
    {
        public readonly List<BoxElement> ElementsToPaste;

        private readonly BoxElement mParent;

        private readonly int PasteIdx;

        /// <summary>
        /// Recursive insert - all children of the pasted element also need to get a new id 
        /// </summary>
        private static void PasteElement(BoxElement parent, BoxElement element, IEnumerable<Link> links2Paste, bool recursiveCall)
        {
            // Every pasted element, including nested children, needs a fresh id so it cannot clash
            // with the copied originals.
            var newId = BoxElement.getNewId(); // returns unused id

            // Links are rewritten in place, so the caller's link objects end up pointing at the
            // new ids.
            var links = links2Paste as Link[] ?? links2Paste?.ToArray();
            if (links2Paste != null)
                foreach (var link in links)
                {
                    if (link.Source == element.Id)
                    {
                        link.Source = newId;
                    }

                    if (link.Target == element.Id)
                    {
                        link.Target = newId;
                    }
                }

            try
            {
                // Parent is set before the id so children, visited next, see a fully attached
                // chain.
                element.Parent = parent;
                element.Id = newId;

                // Always re-add at the end of the list, to be syncronous with the undo-comand 
                if (!recursiveCall)
                {
                    // Temporarily added only at the top level so the recursive step can resolve
                    // the element within the tree.
                    parent.ChildElements.Add(element); 
                }

                // Recursive run on each child element.
                for (int n = element.ChildElements.Count - 1; n >= 0; n--)
                {
                    PasteElement(element, element.ChildElements[n], links, true);
                }
            }
            finally
            {
                // remove element from before iteration
                // because changedBoxElement structure is called and relies on it
                if (!recursiveCall)
                {
                    // Undone even on failure so the list is unchanged; AddBoxElement in Execute
                    // does the real, notifying insert.
                    parent.ChildElements.Remove(element); 
                }
            }
        }

        private static void MultiSelectElements(List<BoxElement> boxElements)
        {
            // An empty list leaves the current selection unchanged.
            if (boxElements.Count > 0)
            {
                BoxElement.mBox.selectedBoxElementSet(null, new BoxElementSet(boxElements));
            }
        }

        public CmdPasteNode(BoxElement parent, BoxElement elementToPaste, int pasteIdx = -1) : this(parent,
            new List<BoxElement>(1) { elementToPaste },
            pasteIdx)
        {
        }

        public bool AssignNewIds { get; set; } = true;

        /// <param name="parent">the thing to paste in</param>
        /// <param name="elementsToPaste">the thing that has been pasted</param>
        /// <param name="pasteIdx">-1 is at the end, otherwise the index from where it should be inserted</param>
        public CmdPasteNode(BoxElement parent, List<BoxElement> elementsToPaste, int pasteIdx = -1) : base(null)
        {
            mParent = parent;
            ElementsToPaste = elementsToPaste;
            PasteIdx = pasteIdx;
        }

        public override string Description => base.Description ?? string.Format(App.Properties.Resources.strPasteElementsDesc, ElementsToPaste.Count);

        public override void Execute()
        {
            // author of pasted element may not be the same as for the "device"
            // The pasted element is the one that has actually been pasted before (ie copyParam, CopyCheck, CopyMacro)
            for (int i = ElementsToPaste.Count - 1; i >= 0; i--)
            {
                var element = ElementsToPaste[i];
                if (element.CopyNumberRolesConverter != null)
                {
                    // the element was copied from another tree
                    LicenseRolesMigration.ConvertRolesFromAnotherProject(element.CopyNumberRolesConverter, element);
                }
                else
                {
                    // the element was copied within the same tree
                    LicenseRolesMigration.MigrateLegacyProperties((Box)BoxElement.mBox, element);
                }

                // Cleared so the pasted element no longer refers to the device it came from.
                element.CopyDeviceId = 0;

                if (AssignNewIds)
                {
                    PasteElement(mParent, element, element.CopyLinkList, false);
                }

                // With AssignNewIds off the element keeps its id, which can clash with existing
                // elements.
                mParent.AddBoxElement(new[]
                {
                    element
                }, true, PasteIdx);
            }

            // Paste links only after all elements are created
            // Links pointing outside the project to be omitted

            var v = mParent.getVehicle();
            // A second pass so links between pasted elements resolve only once all of them exist.
            for (int i = ElementsToPaste.Count - 1; i >= 0; i--)
            {
                BoxElement element = ElementsToPaste[i];
                var links = element.CopyLinkList;
                if (links != null)
                {
                    foreach (var link in links)
                    {
                        // is source in selection / pasted elements or an element inside the project?
                        // link (and all children) will only survive if both source and target lie within
                        bool withinSelection = 
                            (link.Source == element.Id || v.getBoxElement(link.Source) != null) &&
                            (link.Target == element.Id || v.getBoxElement(link.Target) != null);
                        if (withinSelection)
                        {
                            BoxElement.mBox.addLink(link, LinkAction.Pasted);
                        }
                    }
                }

                // Cleared after use; Undo rebuilds it so a redo can paste the links again.
                element.CopyLinkList = null;
            }
            MultiSelectElements(ElementsToPaste);
        }

        public override void Undo()
        {
            for (int i = ElementsToPaste.Count - 1; i >= 0; i--)
            {
                var links = new List<Link>();
                var element = ElementsToPaste[i];
                // Links are gathered before removal so a redo can restore them through
                // CopyLinkList.
                element.GetCopyLinksRecursive(links);
                if (links.Count > 0)
                {
                    element.CopyLinkList = links.ToArray();
                }
                mParent.removeBoxElement(new[] { element });
            }
        }

        #region IAffectMacrosCmd Members

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            // Only top-level pasted elements are reported, not macro references nested inside
            // them.
            return ElementsToPaste.OfType<IMacroReference>();
        }

        #endregion
    }
}
