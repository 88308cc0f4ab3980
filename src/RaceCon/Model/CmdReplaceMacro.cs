/*
 * An undoable command that swaps one Macro for another inside the same MacroContainer. Execute
 * removes the old macro, adds the new one, re-adds the old macro's links through the shared
 * BoxElement.mBox and selects the new macro. Undo mirrors this and also clears the new macro's
 * parent and parent id. Both methods do nothing when the old macro has no MacroContainer parent.
 */
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdReplaceMacro : CmdBase
    {
        #region Declaration
        private Macro mOldElement;
        private Macro mNewElement;
        #endregion

        /// <summary>
        /// oldElement.Name is read for the base description, so a null oldElement throws before any
        /// field is set.
        /// </summary>
        public CmdReplaceMacro(Macro oldElement, Macro newElement) : base("Changed Macro \"" + oldElement.Name + "\"")
        {
            mOldElement = oldElement;
            mNewElement = newElement;
        }
        /// <summary>
        /// Executes the command
        /// </summary>
        public override void Execute()
        {
            var parent = mOldElement.getParent<MacroContainer>();
            if (parent == null)
                return;
            // Links are read before removeBoxElement so the same links can be re-added once the
            // new macro is in place.
            var linksOfOldElement = mOldElement.getLinks();
            parent.removeBoxElement(new BoxElement[] { mOldElement });
            parent.AddBoxElement(new BoxElement[] { mNewElement }, false, -1);

            foreach(var link in linksOfOldElement)
            {
                BoxElement.mBox.addLink(link);
            }

            BoxElement.mBox.selectedBoxElement(this, mNewElement);
        }

        /// <summary>
        /// Undo the execution (only once).
        /// </summary>
		public override void Undo()
        {
            var parent = mOldElement.getParent<MacroContainer>();
            if (parent == null)
                return;
            // The new macro's links are captured before it is removed, then re-attached after the
            // old macro is restored.
            var linksOfNewElement = mNewElement.getLinks();
            parent.removeBoxElement(new BoxElement[] { mNewElement });
            parent.AddBoxElement(new BoxElement[] { mOldElement }, false, -1);
            // Clears the new macro's parent reference after it is removed.
            mNewElement.Parent = null;
            mNewElement.ParentId = sId.Empty;

            foreach(var link in linksOfNewElement)
            {
                BoxElement.mBox.addLink(link);
            }
            BoxElement.mBox.selectedBoxElement(this, mOldElement);
        }
    }
}
