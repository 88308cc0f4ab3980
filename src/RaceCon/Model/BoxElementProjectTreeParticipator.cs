/*
 * Exposes one box element as the project tree node and lets callers announce tree changes by
 * raising TreeChanged, with this participator as the sender.
 */
using System;
using RaceCon.Common;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    public class BoxElementProjectTreeParticipator : IProjectTreeParticipator
    {
        public event EventHandler TreeChanged;

        private readonly BoxElement element;

        public BoxElementProjectTreeParticipator(BoxElement root)
        {
            element = root;
        }

        #region Implementation of IProjectTreeParticipator

        public IProjectTreeNode GetNode()
        {
            return element;
        }

        #endregion

        public void RaiseProjectTreeElementChanged()
        {
            // With no subscribers this does nothing, because of the null-conditional invoke.
            TreeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
