/*
 * Undoable command that adds a box element under a parent, optionally at a given child index. Undo
 * records the element's child links from the box and then removes the element. The next Execute
 * re-adds it and restores those links, so links come back only on a redo that follows an Undo. The
 * element is reported as an affected macro when it is a macro reference.
 */
using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdAddNode : CmdBase, IAffectMacrosCmd
    {
        private readonly BoxElement Parent;

        private readonly BoxElement ElementToAdd;

        /// <summary>
        /// -1, or any index at or beyond the child count after appending, leaves the element at the
        /// end.
        /// </summary>
        private readonly int mInsertIndex = -1;

        /// <summary>
        /// Empty until the first Undo, which fills it with the links captured from the box before
        /// the element is removed.
        /// </summary>
        private List<Link> mLinks = new List<Link>();

        public CmdAddNode (BoxElement parent, BoxElement elementToAdd, int insertIndex = -1)
            : base(null)
        {
            Parent = parent;
            ElementToAdd = elementToAdd;
            mInsertIndex = insertIndex;
        }

        public CmdAddNode(BoxElement parent, BoxElement elementToAdd, string description, int insertIndex = -1)
            : base(description)
        {
            Parent = parent;
            ElementToAdd = elementToAdd;
            mInsertIndex = insertIndex;
        }

        public override string Description =>
            (base.Description ?? "Add " + ElementToAdd.GetType().Name + " \"" +
             ElementToAdd.GetValidName(ElementToAdd.Name, Parent) + "\"");

        public override void Execute()
        {
            if (Parent != null)
            {
                // Always appended at the end first; the block below then moves it (observers of the
                // addition may already have moved it from the end).
                Parent.AddBoxElement(new[] { ElementToAdd }, false, -1);

                //Re-insert the element at the requested index
                if (mInsertIndex > -1 && mInsertIndex < Parent.ChildElements.Count)
                {
                    Parent.ChildElements.Remove(ElementToAdd);
                    Parent.ChildElements.Insert(mInsertIndex, ElementToAdd);
                }

                // Restores the links captured by a previous Undo; on the first Execute the list is
                // empty.
                foreach (var link in mLinks)
                {
                    ElementToAdd.addLink(link);
                }
            }
            else
            {
                RcLogger.Error( this, "\"parent\" was null while adding box element " + ElementToAdd.Name );
            }
        }

        public override void Undo()
        {
            mLinks.Clear();
            // Links are read before removal, while the element is still in the box.
            mLinks = ((Box)BoxElement.mBox).getChildLinks(ElementToAdd);

            Parent.removeBoxElement(new[] { ElementToAdd });
        }

        #region IAffectMacrosCmd Members

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            if (ElementToAdd is IMacroReference)
            {
                yield return (ElementToAdd as IMacroReference);
            }
        }
        #endregion
    }
}
