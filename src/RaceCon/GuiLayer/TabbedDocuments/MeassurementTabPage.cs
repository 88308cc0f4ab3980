/*
 * A tab page that hosts a measurement sheet and shows its page's shortcut tooltip and header
 * colors. The model stores colors as ARGB integers, with 0 meaning the default color. The color
 * properties read the header appearance but write only through undoable commands on CmdStack.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    internal sealed class MeassurementTabPage : BaseTabPage
    {
        private const string TabCommandGroup = "Tab color command group";

        internal readonly MeasurementPage Page;

        internal MeassurementTabPage(BaseSheet sheet) : base(isDynamic: false, isNameFixed: false, sheet.BoxElement)
        {
            Padding = Padding.Empty;
            Controls.Add(sheet);
            // Cast from the sheet's box element; a null element leaves the page without tooltip or
            // colors, and an element that is not a MeasurementPage throws.
            Page = (MeasurementPage)sheet.BoxElement;
            if (Page == null)
            {
                return;
            }

            TooltipTitle = base.Name;
            if (Page.Shortcut != 0)
            {
                // A fixed offset is subtracted from the stored shortcut before its key name is
                // formatted, and the tooltip always names Control and Shift.
                Keys shortKey = (Keys)Page.Shortcut - 196608;
                Tooltip = $"Shortcut key {App.Properties.Resources.strControlShort}+{Keys.Shift}+{shortKey}";
            }

            RefreshTabColors();
        }

        public void RefreshTabColors()
        {
            // A stored 0 maps to Color.Empty; the active header copies the normal header so the
            // selected tab keeps the same colors.
            Appearance.Header.BackColor = ((Page.TabBackgroundColor == 0) ? Color.Empty : Color.FromArgb(Page.TabBackgroundColor));
            base.Appearance.HeaderActive.BackColor = base.Appearance.Header.BackColor;
            Appearance.Header.ForeColor = ((Page.TabForegroundColor == 0) ? Color.Empty : Color.FromArgb(Page.TabForegroundColor));
            base.Appearance.HeaderActive.ForeColor = base.Appearance.Header.ForeColor;
        }

        public Color TabBackgroundColor
        {
            get
            {
                return Appearance.Header.BackColor;
            }
            set
            {
                // The setter compares ARGB values and does not touch the appearance, so the header
                // shows the new value only after RefreshTabColors runs again; Color.Empty converts
                // to 0, which stores the default.
                int tabBackgroundColor = Page.TabBackgroundColor;
                int newColor = value.ToArgb();
                if (tabBackgroundColor != newColor)
                {
                    // Commands share one group name per page, for example "Tab color command group
                    // 42" for page Id 42.
                    CmdValueChanged cmd = new CmdValueChanged(Page, "TabBackgroundColor", tabBackgroundColor, newColor, App.Properties.Resources.strTabColorChanged)
                    {
                        Group = $"{TabCommandGroup} {Page.Id}"
                    };
                    CmdStack.add(cmd, true);
                }
            }
        }

        public Color TabForegroundColor
        {
            get
            {
                return Appearance.Header.ForeColor;
            }
            set
            {
                int tabForegroundColor = Page.TabForegroundColor;
                int newColor = value.ToArgb();
                if (tabForegroundColor != newColor)
                {
                    CmdValueChanged cmd = new CmdValueChanged(Page, "TabForegroundColor", tabForegroundColor, newColor, App.Properties.Resources.strTabColorChanged)
                    {
                        Group = $"{TabCommandGroup} {Page.Id}"
                    };
                    CmdStack.add(cmd, true);
                }
            }
        }
    }
}
