/*
 * Abstract WinForms control base that wraps one model BoxElement, keeps an absolute position
 * assigned by callers, and leaves selection state and the title to subclasses.
 */
using System.Drawing;

using RaceCon.Model;

namespace RaceCon.GuiLayer {
    /// <summary>
    /// Not all members should be accessible/visible for all control types ==> access levels
    /// </summary>
    public abstract class DisplayElementCtrlBase : System.Windows.Forms.UserControl {

        /// <summary>
        /// Stays at the default (0,0) until AbsPosition is set, because the constructor does not
        /// assign it.
        /// </summary>
        protected Point mAbsolutePosition;

        protected BoxElement mDisplayElement = null;

        internal DisplayElementCtrlBase(BoxElement dispElement) {
            mDisplayElement = dispElement;
        }

        internal Point AbsPosition {
            get { return mAbsolutePosition; }
            set { mAbsolutePosition = value; }
        }
        
        public BoxElement DispElement {
            get { return mDisplayElement; }
        }

        internal abstract bool Selected {
            get;
            set;
        }
        internal abstract string
            Title {
            get;
        }

        protected override void Dispose(bool disposing) {
            // Clearing the reference before base disposal makes DispElement return null
            // afterwards.
            mDisplayElement = null;
            base.Dispose(disposing);
        }
        

    }
}
