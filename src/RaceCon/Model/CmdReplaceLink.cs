/*
 * Undoable command that swaps the target of a source's link from an old box element to a new one,
 * and swaps it back on Undo. A null old or new target is passed to the box as sId.Empty.
 */
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdReplaceLink : CmdBase
    {
        private readonly BoxElement mSource;
        private readonly BoxElement mOldTarget;
        private readonly BoxElement mNewTarget;

        public CmdReplaceLink(BoxElement source, BoxElement oldTarget, BoxElement newTarget, string description = null)
            : base(description)
        {
            mSource = source;
            mOldTarget = oldTarget;
            mNewTarget = newTarget;
        }

        /// <summary>
        /// A null new target shows as an empty name in the description.
        /// </summary>
        public override string Description => base.Description ?? ("Connect " + (mNewTarget?.Name ?? string.Empty) + " to " + mSource.Name);

        public override void Execute()
        {
            BoxElement.mBox.replaceLink(mSource.Id, mOldTarget?.Id ?? sId.Empty, 
                mNewTarget?.Id ?? sId.Empty);
        }

        public override void Undo()
        {
            BoxElement.mBox.replaceLink(mSource.Id,
                mNewTarget?.Id ?? sId.Empty,
                mOldTarget?.Id ?? sId.Empty);
        }
    }
}
