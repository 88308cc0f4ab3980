/*
 * Hosts measurement sheets as tabs. It orders tabs by each measurement page's index within its
 * parent and passes key presses first to the active sheet, then to page shortcuts, then to F2
 * renaming. Right-clicking a page header opens a context menu with tab color actions and the
 * element's document commands. The color actions are disabled when the element is protected. A
 * page switch is cancelled whenever the macro execution engine declines to continue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTab.ViewInfo;
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    sealed class MeasurementViewTabControl : DragableTabControl
    {

        sealed class MeasurementViewTabControlContextMenu : NORREFEN.Controls.ActionListContextMenuStrip
        {
            readonly MeassurementTabPage Page;
            readonly BoxElement BoxElement;
            public MeasurementViewTabControlContextMenu(MeassurementTabPage page, BoxElement boxElement) : base(page)
            {
                this.Page = page;
                this.BoxElement = boxElement;
            }

            protected override void BuildSortedActionList()
            {
                base.BuildSortedActionList();
                // Protection is read once and disables all three color entries together; the
                // command items added below are not affected by it.
                bool isBoxElementProtected = this.BoxElement.IsProtected(false);
                ToolStripItem control = this.AddProperty("TabForegroundColor", App.Properties.Resources.strTabFgColor);
                control.Enabled = !isBoxElementProtected;
                control = this.AddProperty("TabBackgroundColor", App.Properties.Resources.strTabBgColor);
                control.Enabled = !isBoxElementProtected;
                control = this.AddMethod("ResetTabColors", App.Properties.Resources.strResetTabColor);
                control.Enabled = !isBoxElementProtected;
                this.AddSeparator();
                // The element's document command items come after the separator, below the color
                // entries.
                List<ToolStripItem> commandMenuItems = this.BoxElement.getCMItems(RibbonPageType.Document);
                this.Items.AddRange(commandMenuItems.ToArray());
            }
            /// <summary>
            /// The name matches the string passed to AddMethod in BuildSortedActionList.
            /// </summary>
            void ResetTabColors()
            {
                Page.TabBackgroundColor = System.Drawing.Color.Empty;
                Page.TabForegroundColor = System.Drawing.Color.Empty;
            }
        }

        public override int Compare(BaseTabPage x, BaseTabPage y)
        {

            BaseSheet xSheet = x.GetSheet(true) as BaseSheet;
            BaseSheet ySheet;

            // The y sheet is fetched only when x has one. If either tab lacks a BaseSheet, the
            // base ordering is used.
            if (xSheet == null || (ySheet = (y.GetSheet(true) as BaseSheet)) == null)
                return base.Compare(x, y);

            // Parent indexes 2 and 5 give a negative result, so tab x sorts before tab y.
            return xSheet.BoxElement.getParentIndex<MeasurementPage>().CompareTo(ySheet.BoxElement.getParentIndex<MeasurementPage>());
        }

        /// <summary>
        /// Overrides ProcessCmdkey in order to filter tab shortcuts for tabs that have a fixed key binding
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SelectedTabPage is BaseTabPage tabPage
                && tabPage.GetSheet(true) is NORREFENMeasurementSheet sheet)
            {
                // A shortcut the sheet consumed returns false without reaching the base handler,
                // so later handling here is skipped.
                if (sheet.processShortCut(keyData))
                    return false;
                if (OpenMeasurementSheetByShortCut(new KeyEventArgs(keyData)))
                    return true;
                if (keyData.Equals(Keys.F2) && StartTabRenaming())
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Selects the measurement page whose shortcut matches the pressed keys.
        /// </summary>
        bool OpenMeasurementSheetByShortCut(KeyEventArgs e)
        {
            for (int i = 0; i < TabPages.Count; i++)
            {
                MeasurementPage page = GetMeasurementPage(TabPages[i]);
                // Shift or Control must be held, so a plain key never switches pages. The page
                // shortcut must equal the full key data including modifiers: Control+D1 matches
                // only a page whose shortcut is exactly Control+D1. The first matching tab wins.
                if (page != null && ((e.KeyData & (Keys.Shift | Keys.Control)) > 0) && ((Keys)page.Shortcut == e.KeyData))
                {
                    SelectedTabPage = TabPages[i];
                    return true;
                }
            }
            return false;
        }

        MeasurementPage GetMeasurementPage(DevExpress.XtraTab.XtraTabPage tabPage)
        {
            // Yields null when the tab, its sheet or its element is not of the expected type.
            return ((tabPage as BaseTabPage)?.GetSheet(false) as BaseSheet)?.BoxElement as MeasurementPage;
        }


        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DevExpress.XtraTab.ViewInfo.XtraTabHitInfo hit = CalcHitInfo(e.Location);
                if (hit != null)
                {
                    if (hit.HitTest == XtraTabHitTest.PageHeader)
                    {
                        if (hit.Page is MeassurementTabPage page)
                        {
                            if (page.GetSheet(true) is BaseSheet sheet && sheet.HasContextMenu)
                            {
                                // The clicked tab's element becomes the sole selection before its
                                // menu appears. Returning here skips the base click handling; any
                                // other click reaches it.
                                SelectionController.SelectedElements = new BoxElementSet(sheet.BoxElement);
                                MeasurementViewTabControlContextMenu cm = new MeasurementViewTabControlContextMenu(page, sheet.BoxElement);
                                cm.Show(this, e.Location);
                                return;
                            }
                        }
                    }
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnSelectedPageChanging(object sender, ViewInfoTabPageChangingEventArgs e)
        {
            // When the engine does not allow continuing, the switch is cancelled and the base
            // handler is not called.
            if (!MacroExecutionEngine.Instance.QueryContinue(this, null))
            {
                e.Cancel = true;
                return;
            }
            base.OnSelectedPageChanging(sender, e);
        }

    }
}
