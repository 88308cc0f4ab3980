using GardeVik.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    public class MSRListBox : ListBox
    {
        /// <summary>
        /// creates the 'effect' of animation on our controls
        /// by updating/painting only the visible client area 
        /// of the control rather than the entire control
        /// </summary>
        private const Int32 PRF_CLIENT = 0x00000004;
        /// <summary>
        /// When set, drag-over handling runs at most once per MouseHoverTime.
        /// </summary>
        private Boolean mDelayedSelectionOnDragOver;
        private System.DateTime mDelayedSelectionTime = System.DateTime.Now;
        private Boolean mRightMouseButtonSelection;

        public MSRListBox()
            : base()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // With UserPaint on, OnPaint draws the native list itself through WM_PRINTCLIENT.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        public override DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }

            set
            {
                base.DrawMode = value;
                // An owner-draw mode turns UserPaint back on, so painting still goes through
                // OnPaint.
                if (base.DrawMode == DrawMode.OwnerDrawFixed || base.DrawMode == DrawMode.OwnerDrawVariable)
                    SetStyle(ControlStyles.UserPaint, true);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            /*
        WM_PRINTCLIENT requested by us in OnPaint.  The call to DefWndProc will
        send the WM_PRINTCLIENT message to base.WndProc which will respond to the
        message and draw the control's non-visible components ONTO THE SCREEN.

        Section of screen receiving topmost draw is based on this listbox's position.

        If multiple owner-drawn listboxes exist on a Form and are stacked on top
        of each other, we must take steps to avoid having listbox events/hover
        bleedover onto adjacent or underlying listbox.
        */
            if (GetStyle(ControlStyles.UserPaint))
            {
                Message m = new System.Windows.Forms.Message();
                m.HWnd = this.Handle;
                m.Msg = 0x0318;  // WM_PRINTCLIENT
                // The Graphics cannot be used between GetHdc and ReleaseHdc. The HDC must be
                // released before base.OnPaint raises Paint.
                m.WParam = e.Graphics.GetHdc();

                m.LParam = (IntPtr)PRF_CLIENT;
                DefWndProc(ref m);

                e.Graphics.ReleaseHdc(m.WParam);
            }

            base.OnPaint(e);  // raise the Paint event
        }

        /// <summary>
        /// DRAG/SELECT BOTTOM OR TOP OF LISTBOX and
        /// dynamically AUTO SCROLL and AUTO SELECT!!
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);  // raise the DragOver event

            // The timestamp is only renewed at the end of a full pass, so an early return does not
            // extend the delay.
            if (this.mDelayedSelectionOnDragOver && System.DateTime.Now.Subtract(this.mDelayedSelectionTime).TotalMilliseconds <= SystemInformation.MouseHoverTime)
                return;

            //  GET DRAG COORDS
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));

            //  EXTRA LISTBOX SCROLLING SENSITIVITY
            int n = ItemHeight / 2;

            // DRAGGING OVER THE BOTTOM OF LISTBOX
            if (p.Y > (Height - n))
                GardeVik.Win32.Interop.SendMessage(Handle, GardeVik.Win32.Interop.WM_VSCROLL, GardeVik.Win32.Interop.SB_LINEDOWN, IntPtr.Zero);

            // DRAGGING OVER THE TOP OF LISTBOX
            else if (p.Y < n)
                GardeVik.Win32.Interop.SendMessage(Handle, GardeVik.Win32.Interop.WM_VSCROLL, GardeVik.Win32.Interop.SB_LINEUP, IntPtr.Zero);

            // IndexFromPoint returns -1 outside any row, and the range check then skips the
            // selection.
            int currentIndex = IndexFromPoint(p);
            if (currentIndex >= 0 && currentIndex < Items.Count)
                SelectedIndex = currentIndex;

            // Marks this pass for the delay check above.
            this.mDelayedSelectionTime = System.DateTime.Now;
        }

        /// <summary>
        /// Right Mouse Button Selection
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Focus comes first, so the selection is made in a focused list.
            if (this.mRightMouseButtonSelection && e.Button == MouseButtons.Right)
            {
                int itempos = this.IndexFromPoint(e.Location);
                if ((itempos >= 0) && (itempos <= Items.Count))
                {
                    this.Focus();
                    SelectedIndex = itempos;
                }
            }
        }

        [Category("MSRListBox"), Description("Delayes the item selection on dragging over by 'MouseHoverTime'"), DefaultValue((Boolean)false)]
        public Boolean DelayedSelectionOnDragOver
        {
            get { return this.mDelayedSelectionOnDragOver; }
            set { this.mDelayedSelectionOnDragOver = value; }
        }

        [Category("MSRListBox"), Description("Enable to support right mouse button selection."), DefaultValue((Boolean)false)]
        public Boolean RightMouseButtonSelection
        {
            get { return this.mRightMouseButtonSelection; }
            set { this.mRightMouseButtonSelection = value; }
        }
    }
}
