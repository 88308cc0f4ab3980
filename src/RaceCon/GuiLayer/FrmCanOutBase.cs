using System;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base of the source-specific settings panels of the CAN out message dialog (linked channel,
    /// constant, counter, checksum). Set loads a signal into the panel; UpdateFromUI writes the
    /// panel back and reports the change through DataChanged.
    /// </summary>
    internal class FrmCanOutBase : UserControl
    {
        /// <summary>
        /// Set while the controls are being loaded, so their change events write nothing back.
        /// </summary>
        protected bool InInit;

        /// <summary>
        /// The CAN out settings carried by the signal being edited.
        /// </summary>
        protected CANBaseMsgDlg.CanOut canOut;

        /// <summary>
        /// The signal being edited.
        /// </summary>
        protected CANMsgCtrl.Signal Signal { get; private set; }

        /// <summary>
        /// Raised after the panel wrote its values into the signal.
        /// </summary>
        internal event EventHandler<CANMsgCtrl.SignalEventArgs> DataChanged;

        /// <summary>
        /// Loads a signal; dlc is the frame size in bytes.
        /// </summary>
        internal virtual void Set(CANMsgCtrl.Signal signal, byte dlc)
        {
            Signal = signal;
            canOut = signal.Tag as CANBaseMsgDlg.CanOut;
        }

        internal virtual void UpdateFromUI(object sender, EventArgs e)
        {
            if (InInit || Signal == null) return;
            DataChanged?.Invoke(this, new CANMsgCtrl.SignalEventArgs(Signal));
        }
    }
}
