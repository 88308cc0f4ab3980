/*
 * Serves as the base sheet for one measurement source's user channel. A header panel fills the
 * control and shows the parent source's name, with " - " and its description appended when a
 * description is set. OnLoad fills in the header, then calls initGraph and passes the Measurements
 * list to addMeasurements. Subclasses override initGraph and updateValues to build and refresh
 * their graph. The periodic timer reaches updateValues only while the sheet is initialized and
 * visible and its top-level form is not minimized, and ElementUpdate keeps the header and tab
 * title current when the parent source changes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer.DocView;

using ZedGraph;

using GardeVik;


namespace RaceCon.GuiLayer
{
    public class UserChannelCtrlBase : MeasurementBaseSheet
    {
        protected HeaderPanel pnlHeader;

        internal readonly List<IMeasurement> Measurements = new List<IMeasurement>();

        public UserChannelCtrlBase(BoxElement element)
        {
            InitializeComponent();

            BoxElement = element;
        }

        public UserChannelCtrlBase(BaseView view, BoxElement element)
        {
            InitializeComponent();
         
            BoxElement = element;
            View = view;
        }

        protected UserChannelCtrlBase() { InitializeComponent(); }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Only a parameter change or addition on the parent measurement source refreshes the
            // header; the tab title then takes this element's own name, not the source's.
            MeasurementSourceBase chl = BoxElement.getParent<MeasurementSourceBase>();
            if (chl == element && 
                (action == BoxElementAction.ParameterChanged
                || action == BoxElementAction.ParameterAdded))
            {
                pnlHeader.LabelText = String.IsNullOrEmpty(chl.Description)
                    ? chl.Name
                    : chl.Name + " - " + chl.Description;
                BaseTabPage tabPage = GetTabPage();
                if (tabPage != null)
                    tabPage.Text = BoxElement.Name;
            }

            base.ElementUpdate(element, action);
        }

        /// <summary>
        /// Sealed so the visibility and minimized checks always run first; subclasses put their
        /// refresh work in updateValues instead.
        /// </summary>
        protected sealed override void onUpdateTimer()
        {
            if (!mInitialized || !Visible
                || (TopLevelControl != null
                    && (TopLevelControl as Form).WindowState == FormWindowState.Minimized))
                return;

            updateValues();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Designer instances stop here and skip all setup that reads the model through
            // BoxElement.
            if (DesignMode)
                return;

            pnlHeader.BackColor = SystemColors.Window;
            pnlHeader.HeaderImage = BoxElement.getParent<MeasurementSourceBase>().getImageSmall3D();

            BaseTabPage tabPage = GetTabPage();
            if (tabPage != null)
                tabPage.IsNameFixed = false;

            MeasurementSourceBase chl = BoxElement.getParent<MeasurementSourceBase>();
            pnlHeader.LabelText = String.IsNullOrEmpty(chl.Description)
                ? chl.Name
                : chl.Name + " - " + chl.Description;

            // The subclass graph is built before addMeasurements receives the list.
            initGraph();

            addMeasurements(Measurements);
        }

        protected void DrawRectangle(GraphPane pane, double x, double y, double width, double height)
        {
            // x is a fraction of the chart rect, so 0..1 spans it; y is in scale units. The fill is
            // semi-transparent green behind the grid.
            BoxObj rect = new BoxObj(x, y, width, height, Color.Empty, Color.FromArgb(100, Color.LightGreen))
            {
                ZOrder               = ZOrder.F_BehindGrid,
                Location             = { CoordinateFrame = CoordType.XChartFractionYScale },
                IsClippedToChartRect = true
            };

            // Only the first BoxObj in the pane is swapped in place, so repeated calls keep a
            // single highlight box rather than stacking new ones; other graph objects stay
            // untouched.
            BoxObj item = (BoxObj)pane.GraphObjList.FirstOrDefault(c => c is BoxObj);
            if (item != null)
                pane.GraphObjList[pane.GraphObjList.IndexOf(item)] = rect;
            else
                pane.GraphObjList.Add(rect);
        }
        
        protected virtual void updateValues() { }

        protected virtual void initGraph() { }


        protected override void Dispose(bool disposing)
        {
            // The list is cleared whether or not disposing is true, before the components are
            // released.
            Measurements.Clear();

            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            pnlHeader = new HeaderPanel();
            SuspendLayout();

            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name     = "pnlHeader";
            pnlHeader.Size     = new Size(355, 150);
            pnlHeader.TabIndex = 1;

            AutoScroll = true;
            AutoSize = true;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(199, 207, 220);
            Controls.Add(pnlHeader);
            Name = "UserChannelCtrlBase";
            Size = new Size(355, 150);

            ResumeLayout(false);
        }
    }
}
