/*
 * Base dialog that observes a device controller: transfer progress is handed to a handler set by
 * derived forms and run on the form's UI thread, while device errors are stored and logged; state
 * changes and finish notifications are ignored.
 */
using System;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.Model;

using App.Properties;

namespace RaceCon.GuiLayer
{
    public class BaseMemoryCardObserver : GardeVik.DialogForm, IDeviceControllerObserver
    {
        protected uint mErrorCode;
        protected delegate void updateProgressEH(uint maxCount, uint currentCount);
        protected updateProgressEH          mProgressEH;

        internal BaseMemoryCardObserver()
        { }

        #region IDeviceControllerObserver メンバ

        void IDeviceControllerObserver.onChangedState(IDeviceController device, DeviceState state)
        { }

        void IDeviceControllerObserver.onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
        {
            // BeginInvoke needs a window handle, so progress reported before the form has one is
            // dropped.
            if (!IsHandleCreated)
                return;

            // setProgressHandler should be called before transfers begin, because mProgressEH is
            // the delegate queued here.
            BeginInvoke(mProgressEH, new object[] { maxCount, currentCount });
        }

        void IDeviceControllerObserver.onError(IDeviceController device, uint deviceErrorCode)
        {
            // The last error code stays in mErrorCode for derived forms to inspect.
            mErrorCode = deviceErrorCode;
            MessageModel.AddLogMessage(LogLevel.ERROR, String.Format(Resources.strFmtUSBReceivedErrorFromWriting, deviceErrorCode), null, false);
        }

        void IDeviceControllerObserver.OnFinish(IDeviceController device)
        { }

        #endregion

        protected void setProgressHandler(updateProgressEH progressHandler)
        {
            mProgressEH = progressHandler;
        }

    }
}
