/*
 * Lets a display style accept only DDU10 or untyped pages, up to the page limit of its enclosing
 * display group, and positions the page's elements before insertion.
 */
namespace RaceCon.Model
{
    using System.Linq;

    using RaceCon.Model.Devices;

    internal sealed class DisplayStyleInsertRules : TargetImportRules<DisplayStyle>
    {
        public override ImportReturnType Visit(DisplayPage page)
        {
            var pageType = page.GetDisplayPageType();

            if ((pageType != DisplayPageBase.DisplayPageType.DDU10) && (pageType != DisplayPageBase.DisplayPageType.Unknown))
            {
                return ImportReturnType.Error();
            }

            int currentPageCount = Data.GetDirectChildrenInFinalTree(Target).OfType<DisplayPage>().Count();
            // Without an enclosing GroupDisplay the limit falls back to 0, so the count check
            // fails and every page is refused.
            int allowedPages = Target.getParent<GroupDisplay>()?.GetMaxPages() ?? 0;

            return ImportReturnType.FromBoolean(currentPageCount < allowedPages)
                                   .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(this.Target, page));
        }
    }
}
