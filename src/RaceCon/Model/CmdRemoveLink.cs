/*
 * Undoable command that disconnects a target from a source through the shared box in
 * BoxElement.mBox. Undo reconnects the same pair. Either end is reported as an affected macro when
 * it is a macro reference.
 */
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdRemoveLink : CmdBase, IAffectMacrosCmd
    {
        private readonly BoxElement mSource;
        private readonly BoxElement mTarget;

        public CmdRemoveLink(BoxElement source, BoxElement target, string description = null )
            : base(description)
        {
            mSource = source;
            mTarget = target;
        }

        /// <summary>
        /// The generated text is used only when no description was passed to the constructor.
        /// </summary>
        public override string Description => base.Description ?? ("Disconnect " + mTarget.Name + " from " + mSource.Name);

        public override void Execute()
        {
            BoxElement.mBox.removeLink(mSource, mTarget);
        }

        public override void Undo()
        {
            BoxElement.mBox.addLink(mSource, mTarget);
        }

        #region IAffectMacrosCmd Members

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            
            // The source is yielded before the target; neither, one or both may appear.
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
