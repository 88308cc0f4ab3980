/*
 * Lets a DDU10 display group hold at most four display styles, counting only children whose exact
 * type is DisplayStyle, and positions the style's elements before insertion.
 */
namespace RaceCon.Model
{
    using System;
    using System.Linq;

    using RaceCon.Model.Devices;

    internal sealed class GroupDisplayDDU10InsertRules : TargetImportRules<GroupDisplayDDU10>
    {
        public override ImportReturnType Visit(DisplayStyle element)
        {
            int count = Data.GetDirectChildrenInFinalTree(Target).Where(be => be.GetType() == typeof(DisplayStyle)).Count();

            return ImportReturnType.FromBoolean(count < 4)
                                   .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(this.Target, element));
        }
    }
}
