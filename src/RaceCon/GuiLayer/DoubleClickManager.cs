using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Class to detect double-click from with-in idle-loop.
    /// </summary>
    static class DoubleClickManager
    {
        private enum Actions : int
        {
            SingleClick = 0,
            DoubleClick = 1
        }



        internal delegate void ClickAction();


        /// <summary>
        /// Stored until the idle loop runs it once the system double-click time has passed without
        /// a double click.
        /// </summary>
        private static ClickAction mSingleClickAction;

        private static ClickAction mDoubleClickAction;

        private static DateTime mSingleClickTime = DateTime.MinValue;

        /// <summary>
        /// Stops a double-click action from starting again while it is already running, for example
        /// when the idle loop fires inside it.
        /// </summary>
        private static bool mStillExecutingDoubleClick = false;


        internal static void flagSingleClick(ClickAction singleClickAction)
        {
            mSingleClickAction = singleClickAction;
            // A time of DateTime.MinValue means no single click is pending.
            mSingleClickTime = DateTime.Now;
        }

        internal static void flagDoubleClick(ClickAction doubleClickAction)
        {
            mDoubleClickAction = doubleClickAction;
            // Runs the double click at once rather than waiting for idle; any pending single click
            // is cleared by the reset that follows.
            executeClickAction();
        }

        /// <summary>
        /// With both false only the single-click state is cleared, so a double click that is still
        /// running keeps its guard.
        /// </summary>
        internal static void Reset(bool both = true)
        {
            mSingleClickAction = null;
            if (both)
            {
                mStillExecutingDoubleClick = false;
                mDoubleClickAction = null;
            }
            mSingleClickTime = DateTime.MinValue;
        }

        internal static void onIdle()
        {
            executeClickAction();
        }

        private static void executeClickAction()
        {
            // Because the doubleclick executes all changes of a singleclick first, the singleclick is not detected but executed.
            if (mDoubleClickAction != null && !mStillExecutingDoubleClick)
            {
                mStillExecutingDoubleClick = true;
                try
                {
                    mDoubleClickAction.Invoke();
                }
                finally
                {
                    // Clears the single click too, so a double click never also runs its pending
                    // single click afterwards.
                    Reset();
                }

            }


            if (mSingleClickAction != null && mSingleClickTime != DateTime.MinValue)
            {
                // Waits for the system double-click interval, for example 500 ms, so a second
                // click can still turn the pair into a double click.
                if (DateTime.Now.Subtract(mSingleClickTime).TotalMilliseconds >= SystemInformation.DoubleClickTime)
                {
                    try
                    {
                        mSingleClickAction.Invoke();
                    }
                    catch (ObjectDisposedException)
                    {
                        // Ignore disposed exceptions during application shutdown because they are "normal" 
                        // because GUI elements are (must be) explicitly disposed there but event listeners 
                        // (click-actions) may still be attached.
                    }
                    finally
                    {
                        Reset(false);
                    }

                }
            }
        }
    }
}
