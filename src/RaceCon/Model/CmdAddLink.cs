/*
 * Undoable command that connects a source box element to a target through the shared box held in
 * BoxElement.mBox. Execute adds the link and Undo removes the same pair. Either end is reported as
 * an affected macro when it is a macro reference.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdAddLink : CmdBase, IAffectMacrosCmd
    {
        private readonly BoxElement mSource;
        private readonly BoxElement mTarget;

        public CmdAddLink(BoxElement source, BoxElement target, string description = null) : base(description)
        {
            mSource = source;
            mTarget = target;
        }

        /// <summary>
        /// The generated text is used only when no description was passed to the constructor.
        /// </summary>
        public override string Description => base.Description ?? ("Connect " + mTarget.Name + " to " + mSource.Name);

        public override void Execute()
        {
            BoxElement.mBox.addLink(mSource, mTarget);
        }

        public override void Undo()
        {
            BoxElement.mBox.removeLink(mSource, mTarget);
        }

        #region IAffectMacrosCmd Members

        /// <summary>
        /// Yields zero, one or two items: the source first, then the target, each only if it is a
        /// macro reference.
        /// </summary>
        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            if (mSource is IMacroReference )
            {
                yield return ( mSource as IMacroReference );
            }

            if (mTarget is IMacroReference )
            {
                yield return ( mTarget as IMacroReference );
            }
        }

        #endregion
    }
}
