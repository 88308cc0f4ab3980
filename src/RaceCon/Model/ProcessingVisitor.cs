/*
 * Adds hooks that run before and after inserting an element. Any element gets Default with no
 * hooks, while a DDUXElement is detached and prepared before copying, and afterwards gets its
 * properties restamped and its handler reattached.
 */
using RaceCon.Common;
using RaceCon.Model.DisplayElements;
using DraroTorRaceCon.DDUXEditor.Model;

namespace RaceCon.Model
{
    internal class ProcessingVisitor : DelegateImportVisitorBase<ImportReturnType>
    {
        protected override ImportReturnType Delegate(IImportElement element)
        {
            return ImportReturnType.Default;
        }

        public override ImportReturnType Visit(DDUXElement element)
        {
            return ImportReturnType.Default
                .WithPreProcessing(() => element.RemoveInternalEventHandler())
                .WithPreProcessing(() => element.BeforeCopySingleExecute())
                .WithPostProcessing(() =>
                {
                    foreach (var kv in element.Properties)
                    {
                        // Each property gets its owner's name as bytes with a "\0" terminator plus
                        // a back reference, so copied properties point to the new element.
                        kv.Value.CtrId = element.Name.WithTerminator("\0").ToByteArray();
                        kv.Value.AssociatedElement = element;
                    }

                    element.CopyDisplayDirectoryPath = null;
                })
                .WithPostProcessing(() => element.AddInternalEventHandler());
        }

        public override ImportReturnType Visit(DDUXAlarmElement element)
        {
            return base.Visit(element);
        }
    }
}
