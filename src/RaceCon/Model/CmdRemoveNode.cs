/*
 * Undoable command that removes a box element from its parent and restores it on Undo. Execute
 * gathers the links of the element's subtree before removing it and freeing its resources, then
 * notifies the element at the other end of each link. Undo re-adds the element and re-creates each
 * saved link whose other end still exists. It then notifies those elements and the restored one.
 * Every macro reference in the removed subtree is reported as affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdRemoveNode : CmdBase, IAffectMacrosCmd
    {
        private readonly int mIndexToRestore;
        private List<Link> mReferencedLinks;

        public readonly BoxElement Parent;

        internal readonly BoxElement Element2Remove;

        public CmdRemoveNode( BoxElement elementToRemove, BoxElement parent, bool restoreIndex = false ) : this( elementToRemove, parent, null, restoreIndex )
        {
        }

        public CmdRemoveNode( BoxElement elementToRemove, BoxElement parent, string description, bool restoreIndex = false )
            : base( description )
        {
            Parent = parent;
            Element2Remove = elementToRemove;
            // The index is captured only when restoreIndex is set and a parent exists; otherwise
            // Undo passes -1 to AddBoxElement.
            mIndexToRestore = restoreIndex ? Parent?.ChildElements.IndexOf( Element2Remove ) ?? -1 : -1;
        }

        public override string Description =>
            (base.Description ??
             String.Format( "Deleted {0} \"{1}\"", Element2Remove.GetType(), Element2Remove.Name ) );

        public override void Execute()
        {
            var childLinks = new LinkDict();
            // Links are collected before removal so they can still be found and restored later.
            Element2Remove.getLinksRecursive( childLinks );

            // The saved list is replaced only when links exist; an empty result keeps any list
            // from an earlier run.
            if ( childLinks.Any() )
            {
                mReferencedLinks = new List<Link>( childLinks );
            }

            Parent?.removeBoxElement( new [] { Element2Remove } );
            Element2Remove.freeResources();

            if ( mReferencedLinks != null )
            {
                for ( int i = 0; i < mReferencedLinks.Count; i++ )
                {
                    var link = mReferencedLinks[i];
                    // Looks up the element on the other side of the link from the removed
                    // element's id; ends that no longer exist are skipped.
                    var element = BoxElement.mBox.getBoxElement( link.getLinkedId( Element2Remove.Id ) );

                    if ( element != null )
                    {
                        BoxElement.mBox.changedBoxElementValue( new [] { element } );
                    }
                }
            }
        }

        public override void Undo()
        {
            Parent?.AddBoxElement( new [] { Element2Remove }, false, mIndexToRestore );

            if ( mReferencedLinks != null )
            {
                for ( int i = 0; i < mReferencedLinks.Count; i++ )
                {
                    var link = mReferencedLinks[i];
                    var element = BoxElement.mBox.getBoxElement( link.getLinkedId( Element2Remove.Id ) );
                    // A link is re-added only when its other end is still present, so links to
                    // elements deleted in the meantime stay dropped.
                    if ( element != null )
                    {
                        BoxElement.mBox.addLink( link );
                        BoxElement.mBox.changedBoxElementValue( new [] { element } );
                    }
                }
            }
            BoxElement.mBox.changedBoxElementValue( new[] { Element2Remove } );
        }

        #region IAffectMacrosCmd Members

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            // Enumerates the whole subtree, so macro references nested below the removed element
            // are included.
            return BoxElement.enumerate( Element2Remove ).OfType<IMacroReference>();
        }

        #endregion
    }
}
