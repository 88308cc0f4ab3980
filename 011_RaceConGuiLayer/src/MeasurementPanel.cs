/*
 * Fills its parent with a single NORREFENMeasurementSheet built for this panel's MeasurementPage,
 * and passes idle ticks, element updates and selection changes on to it. initBasics creates that
 * inner sheet, adds it as a child control and returns the inner sheet's own initBasics result.
 * Until that happens, the null checks make the forwarding methods skip the inner sheet. The
 * race-mode flag is fixed at construction and handed to the inner sheet.
 */
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.GuiLayer.DocView;

namespace RaceCon.GuiLayer
{
	// ReSharper disable once InconsistentNaming
	public sealed class MeasurementPanel : BaseSheet
	{
		#region private members
        /// <summary>
        /// This value is passed on to the NORREFENMeasurementSheet created in initBasics.
        /// </summary>
        private readonly bool mRaceMode;
		private NORREFENMeasurementSheet mNORREFENMeasSheet;
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves mRaceMode false and passes no view or page to the base class.
		/// </summary>
		public MeasurementPanel()
		{
            Dock = DockStyle.Fill;
            mIsLast = false;
		}

		public MeasurementPanel(BaseView view, MeasurementPage page, bool raceMode)
			: base(view, page)
		{
            mRaceMode = raceMode;
			Dock = DockStyle.Fill;
			mIsLast = false;
		}

		#endregion

		#region public overrides

		public override void enableSheet()
		{
			base.Enabled = true;
		}


        public override bool initBasics()
        {
			// If base setup fails, the method stops before any inner sheet is created, so
			// mNORREFENMeasSheet stays null.
			if (!base.initBasics()) return false;
 
			// Clearing the parent's padding lets this fill-docked panel cover the parent's whole
			// client area.
			if (Parent != null)
				Parent.Padding = Padding.Empty;

			// If BoxElement is not a MeasurementPage, the cast passes null as the page.
			mNORREFENMeasSheet = new NORREFENMeasurementSheet(base.GetView<BaseView>(), BoxElement as MeasurementPage, mRaceMode);
			Controls.Add(mNORREFENMeasSheet);

			return mNORREFENMeasSheet.initBasics();
           
        }

        public override void onIdle(uint idleCounter)
        {
			base.onIdle(idleCounter);

			if (mNORREFENMeasSheet != null)
				mNORREFENMeasSheet.onIdle(idleCounter);
        }

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			base.ElementUpdate(element, action);
		
			if (mNORREFENMeasSheet != null)
				mNORREFENMeasSheet.ElementUpdate(element, action);
			
			// The panel is re-enabled after every element update, whatever the action.
			Enabled = true;
		}

		public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
		{
			// The inner sheet sees the selection change before the base class handles it.
			if (mNORREFENMeasSheet != null)
				mNORREFENMeasSheet.ElementSelect(sender, boxElementSet, selectionChangeMode);

			base.ElementSelect(sender, boxElementSet, selectionChangeMode);
		}

		#endregion

		#region protected members

		protected override Point ScrollToControl(Control activeControl)
		{
			// Returning the current scroll position keeps the panel from auto-scrolling when a
			// child control gets focus.
			return AutoScrollPosition;
		}

		protected override void Dispose(bool disposing)
		{
			// The reference is dropped so any later forwarding call skips the sheet; it is still
			// in Controls, so base disposal reaches it.
			mNORREFENMeasSheet = null;

			base.Dispose(disposing);
		}

		#endregion

        #region Properties
        public bool IsRaceMode
        {
            get { return mRaceMode; }
        }
        #endregion
    }
}
