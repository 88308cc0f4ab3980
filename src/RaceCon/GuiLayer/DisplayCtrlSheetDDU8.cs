using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ObmeTor.GuiLayer;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The page editor of the displays the program draws itself: the display area at the size of
    /// the page's display, one DisplayElementCtrlDDU8 per element of the page (a page also shows the
    /// elements of its display's all-page behind its own), the selection following the model's, and
    /// a tab strip over alarms that sit on one spot.
    /// </summary>
    public class DisplayCtrlSheetDDU8 : BaseSheet
    {
        /// <summary>Gap between the sheet's edge and the display area.</summary>
        private const int DisplayMargin = 10;

        private readonly Toolbox mToolbox;
        private readonly List<DisplayElementCtrlDDU8> mElementCtrls = new List<DisplayElementCtrlDDU8>();

        public DisplayCtrlSheetDDU8(BaseView view, DisplayPageBase page, Toolbox toolBox)
            : base(view, page)
        {
            mToolbox = toolBox;
            Dock = DockStyle.Fill;
            AutoScroll = true;
            DoubleBuffered = true;
            AllowDrop = true;

            AlertTab = new AlertTabStrip(this);
            Controls.Add(AlertTab);

            Size displaySize = page.getParent<GroupDisplay>()?.Size ?? Size.Empty;
            DisplayRect = new Rectangle(new Point(DisplayMargin, DisplayMargin), displaySize);
            AutoScrollMinSize = new Size(displaySize.Width + 2 * DisplayMargin, displaySize.Height + 2 * DisplayMargin);

            CreateElementCtrls();
        }

        /// <summary>The page this sheet edits.</summary>
        internal DisplayPageBase Page => BoxElement as DisplayPageBase;

        /// <summary>The display area in sheet coordinates; the elements' bounds are relative to it.</summary>
        internal Rectangle DisplayRect { get; }

        /// <summary>The tab strip over stacked alarms.</summary>
        internal AlertTabStrip AlertTab { get; }

        /// <summary>
        /// Opens the element's wizard centred on screenRect. Elements without a wizard open nothing.
        /// </summary>
        internal static void OpenWizard(XmlDisplayElementBase element, Rectangle screenRect)
        {
            Form wizard;
            switch (element)
            {
                case XmlDisplayAlarmElement alarm: wizard = new DDUXMLAlarmWizard(alarm); break;
                case XmlDisplayAlarmIconElement alarmIcon: wizard = new DDUXMLAlarmIconWizard(alarmIcon); break;
                case XmlDisplayNumericElement numeric: wizard = new DDUXMLNumericWizard(numeric); break;
                case XmlDisplayBargraphElement bargraph: wizard = new DDUXMLBargraphWizard(bargraph); break;
                case XmlDisplayLabelElement label: wizard = new DDUXMLLabelWizard(label); break;
                case XmlDisplayPictureElement picture: wizard = new DDUXMLPictureWizard(picture); break;
                default: return;
            }

            using (wizard)
            {
                wizard.StartPosition = FormStartPosition.Manual;
                wizard.Location = new Point(
                    screenRect.Left + (screenRect.Width - wizard.Width) / 2,
                    screenRect.Top + (screenRect.Height - wizard.Height) / 2);
                wizard.ShowDialog(TaskDialog.MainFormHandle);
            }
        }

        /// <summary>The selected elements that have a control on this sheet.</summary>
        internal BoxElementSet getAllSelectedElements()
            => new BoxElementSet(getAllSelectedControls().Select(x => (BoxElement)x.Element).ToArray());

        internal List<DisplayElementCtrlDDU8> getAllSelectedControls()
            => mElementCtrls.Where(x => x.Selected).ToList();

        /// <summary>Shows the alarms stacked on ctrl's spot as tabs above it.</summary>
        internal void showAlertTabWindow(List<BoxElement> alertElements, DisplayElementCtrlDDU8 ctrl)
        {
            AlertTab.SetElements(alertElements);
            updateAlertAbsPosition(ctrl);
            AlertTab.Visible = true;
            AlertTab.BringToFront();
        }

        internal void hideAlertTabWindow()
        {
            AlertTab.Visible = false;
            AlertTab.SetElements(new List<BoxElement>());
        }

        /// <summary>Keeps the tab strip on top of ctrl, inside the sheet.</summary>
        internal void updateAlertAbsPosition(DisplayElementCtrlDDU8 ctrl)
        {
            AlertTab.Location = new Point(ctrl.Left, System.Math.Max(0, ctrl.Top - AlertTab.Height));
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);
            if (!(element is XmlDisplayElementBase displayElement))
            {
                return;
            }

            switch (action)
            {
                case BoxElementAction.Added:
                case BoxElementAction.Imported:
                case BoxElementAction.MovedTo:
                case BoxElementAction.Removed:
                case BoxElementAction.IndexChanged:
                    if (ShownPages().Contains(displayElement.Parent) || mElementCtrls.Any(x => x.Element == displayElement))
                    {
                        CreateElementCtrls();
                    }
                    break;
                default:
                    var ctrl = mElementCtrls.FirstOrDefault(x => x.Element == displayElement);
                    if (ctrl != null && !ctrl.isSizingOrMoving())
                    {
                        PlaceCtrl(ctrl);
                        ctrl.Invalidate();
                    }
                    break;
            }
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
            foreach (var ctrl in mElementCtrls)
            {
                ctrl.Selected = SelectionController.SelectedElements.ContainsKey(ctrl.Element);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A click beside the elements selects the page itself.
            hideAlertTabWindow();
            BoxElement.mBox?.selectedBoxElement(this, BoxElement);
        }

        /// <summary>
        /// The new page element of each toolbox element the page takes (DisplayPageBase's rule: the
        /// visible elements), made for the page's display.
        /// </summary>
        private static readonly Dictionary<System.Type, System.Func<DisplayTypes, XmlDisplayElementBase>> ToolboxElements =
            new Dictionary<System.Type, System.Func<DisplayTypes, XmlDisplayElementBase>>
            {
                [typeof(DisplayNumericElement)] = display => new XmlDisplayNumericElement(),
                [typeof(DisplayNumericLargeElement)] = display => new XmlDisplayNumericElement(),
                [typeof(DisplayUnibarElement)] = display => new XmlDisplayBargraphElement(),
                [typeof(DisplayAlarmElement)] = display => new XmlDisplayAlarmElement(display),
            };

        private static System.Func<DisplayTypes, XmlDisplayElementBase> ToolboxElement(IDataObject data)
        {
            var item = (data.GetData(typeof(ToolDataItem)) as ToolDataItem)?.Item;
            return item != null && ToolboxElements.TryGetValue(item.GetType(), out var make) ? make : null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = !Page.IsProtected(false) && ToolboxElement(e.Data) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>The dropped toolbox element's page element is added at the drop point, as one undoable step.</summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var make = ToolboxElement(e.Data);
            if (make == null)
            {
                return;
            }
            XmlDisplayElementBase element = make(Page.getParent<GroupDisplay>().DisplayType);
            var location = PointToClient(new Point(e.X, e.Y));
            location.Offset(-DisplayRect.X - AutoScrollPosition.X, -DisplayRect.Y - AutoScrollPosition.Y);
            element.Location = location;
            CmdStack.add(new CmdAddNode(Page, element), true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var area = DisplayRect;
            area.Offset(AutoScrollPosition);
            e.Graphics.FillRectangle(Brushes.Black, area);
            e.Graphics.DrawRectangle(Pens.Gray, area.X - 1, area.Y - 1, area.Width + 1, area.Height + 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mElementCtrls.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>The page, and behind it the display's all-page when this is a plain page.</summary>
        private List<BoxElement> ShownPages()
        {
            var pages = new List<BoxElement> { Page };
            var allPage = (Page as DisplayPage)?.Parent?.getDirectBoxElement<DisplayPageAll>();
            if (allPage != null)
            {
                pages.Add(allPage);
            }
            return pages;
        }

        /// <summary>
        /// Builds one control per element. Controls added first lie on top, so the page's own
        /// elements cover the all-page's.
        /// </summary>
        private void CreateElementCtrls()
        {
            SuspendLayout();
            try
            {
                foreach (var ctrl in mElementCtrls)
                {
                    Controls.Remove(ctrl);
                    ctrl.Dispose();
                }
                mElementCtrls.Clear();

                foreach (var page in ShownPages())
                {
                    foreach (var element in page.getDirectBoxElementList<XmlDisplayElementBase>())
                    {
                        var ctrl = new DisplayElementCtrlDDU8(element, Color.Black, mToolbox);
                        PlaceCtrl(ctrl);
                        ctrl.Selected = SelectionController.SelectedElements.ContainsKey(element);
                        mElementCtrls.Add(ctrl);
                        Controls.Add(ctrl);
                    }
                }
                AlertTab.BringToFront();
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void PlaceCtrl(DisplayElementCtrlDDU8 ctrl)
        {
            var bounds = ctrl.Element.Bounds;
            bounds.Offset(DisplayRect.Location);
            bounds.Offset(AutoScrollPosition);
            ctrl.Bounds = bounds;
        }

        /// <summary>
        /// One tab per alarm on a spot; a click selects that alarm and brings it to the front.
        /// </summary>
        internal sealed class AlertTabStrip : FlowLayoutPanel
        {
            private readonly DisplayCtrlSheetDDU8 mSheet;

            internal AlertTabStrip(DisplayCtrlSheetDDU8 sheet)
            {
                mSheet = sheet;
                AutoSize = true;
                WrapContents = false;
                Visible = false;
                BackColor = SystemColors.Control;
            }

            internal List<BoxElement> AlertElements { get; private set; } = new List<BoxElement>();

            internal void SetElements(List<BoxElement> elements)
            {
                AlertElements = elements;
                foreach (Control c in Controls.Cast<Control>().ToList())
                {
                    c.Dispose();
                }
                Controls.Clear();
                foreach (var element in elements)
                {
                    var tab = new Button { Text = element.Name, AutoSize = true, Tag = element, FlatStyle = FlatStyle.Flat };
                    tab.Click += Tab_Click;
                    Controls.Add(tab);
                }
            }

            private void Tab_Click(object sender, System.EventArgs e)
            {
                var element = (BoxElement)((Control)sender).Tag;
                mSheet.mElementCtrls.FirstOrDefault(x => x.Element == element)?.BringToFront();
                BringToFront();
                BoxElement.mBox?.selectedBoxElement(mSheet, element);
            }
        }
    }
}
