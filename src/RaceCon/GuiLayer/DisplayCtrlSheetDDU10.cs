using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DisplayCtrl.GuiLayer.SBEngine;
using DraroTorRaceCon.DDUXEditor;
using DraroTorRaceCon.DDUXEditor.Communication;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Model;
using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The page editor of the displays the device's engine renders (DDU10 and DDU11): the page is
    /// one screen of the host's renderer, its elements are controls created there, and the sheet
    /// shows the finished frames of that screen with the selection frames of the selected elements
    /// on top. A click selects the element under it, or the page.
    /// </summary>
    public sealed class DisplayCtrlSheetDDU10 : BaseSheet
    {
        /// <summary>Gap between the sheet's edge and the rendered screen.</summary>
        private static readonly Point DisplayOffset = new Point(10, 10);

        private readonly DDU10DisplayHost DisplayHost;
        private readonly ushort ScreenIdx;
        private readonly object Sync = new object();
        private Bitmap mScreen;

        public DisplayCtrlSheetDDU10(BaseView view, DDU10DisplayHost displayHost, DisplayPageBase page)
            : base(view, page)
        {
            DisplayHost = displayHost;
            Dock = DockStyle.Fill;
            AutoScroll = true;
            DoubleBuffered = true;
            AutoScrollMinSize = new Size(displayHost.RenderSize.Width + 2 * DisplayOffset.X, displayHost.RenderSize.Height + 2 * DisplayOffset.Y);

            ScreenIdx = displayHost.CreateScreenIdx(page as DisplayPage);
            CreateElements(page);
            displayHost.Renderer.SbEngineDrawingFinishedEvent += Renderer_SbEngineDrawingFinishedEvent;
        }

        private DisplayPageBase Page => BoxElement as DisplayPageBase;

        /// <summary>
        /// Delete, copy, cut and paste act on the first given element. Other keys are not handled.
        /// </summary>
        internal bool ProcessCmdKeyOnElement(IEnumerable<DDUXElement> elements, Keys keyData)
        {
            var element = elements?.FirstOrDefault();
            if (element == null || element.IsProtected(false))
            {
                return false;
            }

            switch (keyData)
            {
                case Keys.Delete:
                    element.menuHandlerDelete(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.C:
                    element.menuHandlerCopy(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.X:
                    element.menuHandlerCut(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.V:
                    element.menuHandlerPaste(this, System.EventArgs.Empty);
                    return true;
            }

            return false;
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);
            if (element == Page || element?.Parent == Page)
            {
                Invalidate();
            }
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
            Invalidate();
        }

        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);
            if (visible)
            {
                DisplayHost.Renderer.ShowScreen(ScreenIdx);
                DisplayHost.Renderer.Redraw(Rectangle.Empty);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SelectionController.SelectedElements.contains<DDUXElement>()
                && ProcessCmdKeyOnElement(SelectionController.SelectedElements.getElements<DDUXElement>(), keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var p = e.Location;
            p.Offset(-DisplayOffset.X - AutoScrollPosition.X, -DisplayOffset.Y - AutoScrollPosition.Y);
            // The last element lies on top, so the search runs backwards.
            BoxElement hit = Page.getDirectBoxElementList<DDUXElement>().LastOrDefault(x => x.Visible && x.Bounds.Contains(p));
            BoxElement.mBox?.selectedBoxElement(this, hit ?? Page);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var offset = DisplayOffset;
            offset.Offset(AutoScrollPosition);

            lock (Sync)
            {
                if (mScreen != null)
                {
                    e.Graphics.DrawImageUnscaled(mScreen, offset);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.Black, new Rectangle(offset, DisplayHost.RenderSize));
                }
            }

            foreach (var element in Page.getDirectBoxElementList<DDUXElement>())
            {
                element.DrawElement(e.Graphics, SelectionController.SelectedElements.ContainsKey(element), offset);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribed first so the renderer stops calling into this sheet while it is torn down.
            DisplayHost.Renderer.SbEngineDrawingFinishedEvent -= Renderer_SbEngineDrawingFinishedEvent;
            DisplayHost.RemoveScreenIdx(ScreenIdx);
            base.Dispose(disposing);
            lock (Sync)
            {
                mScreen?.Dispose();
                mScreen = null;
            }
        }

        /// <summary>
        /// Creates the page's elements as controls of the page's screen and hands each property its
        /// control, as the alarm sheet does for the alarms.
        /// </summary>
        private void CreateElements(DisplayPageBase page)
        {
            IRenderer renderer = DisplayHost.Renderer;
            renderer.ShowScreen(ScreenIdx);

            foreach (var element in page.getDirectBoxElementList<DDUXElement>())
            {
                string controlName = element.Name;
                Rectangle bounds = element.Bounds;
                ApiReturnType returnTyp = renderer.CreateControl((short)bounds.X, (short)bounds.Y, ((ElementProperty<string>)element.Properties["TemplateOfCtrl"]).Value, controlName);
                if (!returnTyp.IsSuccess)
                {
                    RcLogger.Error(this, returnTyp.Message);
                    continue;
                }

                foreach (ElementPropertyBase property in element.Properties.Values)
                {
                    property.CommunicationInstance = (IRendererCommunication)renderer;
                    property.CtrId = controlName.WithTerminator("\0").ToByteArray();
                    property.AssociatedElement = element;

                    if (property.GetLuaFunc != null)
                    {
                        renderer.SetVariable(property.PropertyName, property.ToRaw(), property.GetLuaFunc.MxaEventFormat, controlName);
                    }
                }
            }
        }

        private void Renderer_SbEngineDrawingFinishedEvent(object sender, SBEngineDrawingFinishedArgs e)
        {
            if (e.ScreenIdx != ScreenIdx)
            {
                return;
            }

            // The event may come off the UI thread and the renderer reuses its bitmap, so the
            // sheet keeps its own copy under Sync.
            lock (Sync)
            {
                mScreen?.Dispose();
                mScreen = new Bitmap(e.Result);
            }

            if (Visible && IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
        }
    }
}
