/*
 * Undoable command that moves a box element under a new parent at a destination index. Undo moves
 * it back to its original parent and index.
 */
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class CmdMoveNode : CmdBase
    {
        public readonly BoxElement OldParent;

        /// <summary>
        /// Not readonly, so Execute and the description use whatever value this holds at the time
        /// they run.
        /// </summary>
        public BoxElement NewParent;

        public readonly BoxElement ElementToMove;

        private readonly int SrcIdx;
        private readonly int DstIdx;

        public CmdMoveNode(BoxElement newParent,
                           BoxElement elementToMove, int dstIdx = -1)
            : base(null)
        {
            // The old parent and index are read when the command is built, so it must be
            // constructed before the element moves, and the element needs a parent.
            OldParent = elementToMove.Parent;
            NewParent = newParent;
            ElementToMove = elementToMove;
            DstIdx = dstIdx;
            SrcIdx = OldParent.ChildElements.IndexOf(ElementToMove);
        }

        public override string Description =>
            base.Description ?? ("Move " + ElementToMove.Name + " to " + NewParent.Name);

        public override void Execute()
        {
            NewParent.moveToBoxElement(new [] { ElementToMove }, DstIdx);
        }

        public override void Undo()
        {
            OldParent.moveToBoxElement(new [] { ElementToMove }, SrcIdx);
        }
    }
}
