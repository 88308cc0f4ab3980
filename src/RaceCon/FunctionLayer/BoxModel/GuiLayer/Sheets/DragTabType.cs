/*
 * Describes the tab being dragged. FromPage keeps the page only when it is a BaseTabPage;
 * otherwise DraggedTabPage is null.
 */
using DevExpress.XtraTab;
using RaceCon.GuiLayer.DocView;

namespace RaceCon.FunctionLayer.BoxModel.GuiLayer.Sheets
{
    public struct DragTabType
    {
        public static DragTabType FromPage(XtraTabPage page)
        {
            BaseTabPage basePage = page as BaseTabPage;
            return new DragTabType(basePage);
        }

        private DragTabType(BaseTabPage tabPage)
            : this()
        {
            DraggedTabPage = tabPage;
        }

        public BaseTabPage DraggedTabPage { get; }
    }
}
