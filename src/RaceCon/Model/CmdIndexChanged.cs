/*
 * Undoable command that moves a box element to another position among its parent's children and
 * back again. Execute and Undo share one routine that differs only in the target index. Each run
 * ends by notifying the element that its index changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class CmdIndexChanged : CmdBase
    {
        private readonly int mOldIndex;

        private readonly int mNewIndex;

        private readonly BoxElement mObject;

        public CmdIndexChanged(BoxElement _object, int oldIndex, int newIndex, string description = null) : base(description)
        {
            mObject = _object;

            mOldIndex = oldIndex;
            mNewIndex = newIndex;
        }

        /// <summary>
        /// Indices are shown one-based, so a move from index 0 to index 2 reads as 1 to 3.
        /// </summary>
        public override string Description => (base.Description ?? String.Format(App.Properties.Resources.strPageNumberChanged, mObject.Name, mOldIndex + 1, mNewIndex + 1));

        private void ExecuteCommand(bool isExecute)
        {
            int index = isExecute ? mNewIndex : mOldIndex;

            BoxElement.BoxElementList list = mObject.Parent.ChildElements;
            list.Remove(mObject);
            // The count is taken after removal. Example: with four children, moving to index 3
            // finds a count of 3, so the element is appended and ends up last. Negative indices
            // are clamped to 0.
            if (index < list.Count)
            {
                list.Insert(Math.Max(0, index), mObject);
            }
            else
            {
                list.Add(mObject);
            }

            mObject.changedBoxElementIndex(new[] { mObject });
        }

        public override void Execute()
        {
            ExecuteCommand(true);
        }

        public override void Undo()
        {
            ExecuteCommand(false);
        }
    }
}
