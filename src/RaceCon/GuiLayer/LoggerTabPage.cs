/*
 * A docked tab page captioned from given text or a box element's name; it shows its sheet's
 * context menu on right-click and reports whether its sheet belongs to a logging container.
 */
using System.Drawing;
using System.Windows.Forms;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A type safe DockContent Form for LoggerTabPages
    /// </summary>
    public sealed class LoggerTabPage : BaseTabPage
    {
        #region
        public LoggerTabPage(string text, Image fixedImage)
            : base(false, true, fixedImage)
        {
            Text = text;
            MouseUp += TabPageMouseUp;
        }

        public LoggerTabPage(BoxElement boxElement)
            : base(false, false, boxElement)
        {
            Text = boxElement.Name;
            MouseUp += TabPageMouseUp;
        }

        private void TabPageMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Only a LoggingSheet supplies a menu; any other sheet or a missing sheet gives
                // null, and an empty menu is also skipped.
                var pageSheet = GetSheet() as LoggingSheet;
                var contextMenu = pageSheet?.getPageCM();
                if (contextMenu != null && contextMenu.Items.Count > 0)
                    contextMenu.Show(PointToScreen(e.Location));
            }
        }

        public bool IsLoggingTabPage()
            {
            // False when there is no sheet, the sheet is not a BaseSheet, or its box element is
            // not a LoggingContainer.
            var sheet = GetSheet() as BaseSheet;
            return sheet != null && sheet.BoxElement is LoggingContainer;
        }
        #endregion
    }
}
