using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System.Linq;
using System.Windows.Forms;

namespace  RaceCon.GuiLayer
{
    /// <summary>
    /// UserControl for the ECUMeasurement 
    /// </summary>
    internal sealed class MeasurementPanel : BaseSheet
    {
        #region fields
        /// <summary>
        /// sheet which will contain all the master data of the panel
        /// </summary>
        private NORREFENMeasurementSheet mNORREFENMeasSheet;
        #endregion

        #region parameter access
        /// <summary>
        /// gets if this sheet is suppoting race mode (and has races to switch on)
        /// </summary>
        public readonly bool IsRaceMode;
        #endregion

        #region constructor
        /// <summary>
        /// parameter-less constructor just to set properties
        /// </summary>
        public MeasurementPanel()
            : base()
        {
            Dock = DockStyle.Fill;
            this.mIsLast = false;
        }

        /// <summary>
        /// contructor of MeasurementPanel
        /// </summary>
        /// <param name="view">reference to the view</param>
        /// <param name="page">reference to the device page</param>
        /// <param name="raceMode">whether device is in race mode</param>
        /// <remarks>this.Dock is set to DockStyle.Fill</remarks>
        public MeasurementPanel(BaseView view, MeasurementPage page, bool raceMode)
            : base(view, page)
        {
            IsRaceMode = raceMode;
            Dock = DockStyle.Fill;
            this.mIsLast = false;
        }

        #endregion

        #region public methods

        /// <summary>
        /// sets all controls to enabled that makes sense
        /// </summary>
        public override void enableSheet()
        {
            // set all common controls to enabled
            Enabled = true;
        }

        /// <summary>
        /// initBasics of MeasurementPanel
        /// </summary>
        /// <returns>true if initialization is completed</returns>
        public override bool initBasics()
        {
            if (!base.initBasics())
            {
                // A false result from base means initialization is already in progress or done, so
                // no second inner sheet is created.
                return false; // in use (second try)
            }

            if (Parent != null)
            {
                Parent.Padding = Padding.Empty;
            }

            // The inner sheet is created only here, not in the constructor. Until then the
            // null-conditional calls below make idle, update and select calls no-ops.
            mNORREFENMeasSheet = new NORREFENMeasurementSheet(GetView<BaseView>(), BoxElement as MeasurementPage, IsRaceMode);
            Controls.Add(mNORREFENMeasSheet);

            // The panel reports as initialized only once the inner sheet has also finished its
            // initialization.
            return mNORREFENMeasSheet.initBasics();

        }

        /// <summary>
        /// Update all sheets
        /// </summary>
        /// <param name="idleCounter">idleCounter supplied from PowerBoxView</param>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            mNORREFENMeasSheet?.onIdle(idleCounter);
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // base class behavior: also update sheet
            base.ElementUpdate(element, action);
            mNORREFENMeasSheet?.ElementUpdate(element, action);
            // Any element update re-enables the panel, which undoes a disable made elsewhere.
            Enabled = true;
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // The inner sheet sees the selection first, and the base handling runs after it.
            mNORREFENMeasSheet?.ElementSelect(sender,boxElementSet,selectionChangeMode);
            base.ElementSelect(sender,boxElementSet,selectionChangeMode);
        }
        #endregion
    }
}
