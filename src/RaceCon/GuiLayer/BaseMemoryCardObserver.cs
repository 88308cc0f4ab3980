/*
 * Base for memory-card dialogs that observe a device. Progress reports are posted to the UI thread
 * through a handler the subclass sets, and the last reported device error is kept in mErrorCode
 * for the subclass to check at completion. State-change and finish notifications are ignored.
 */
using RaceCon.DeviceLayer;
using RaceCon.Model;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public class BaseMemoryCardObserver : DialogForm, IDeviceControllerObserver
    {
        /// <summary>
        /// Zero means no error reported; onError overwrites it and nothing here resets it.
        /// </summary>
        protected uint mErrorCode = 0;

        protected delegate void updateProgressEH(uint maxCount, uint currentCount);
        protected updateProgressEH mProgressEH;

        internal BaseMemoryCardObserver() : base()
        {            
        }

        void IDeviceControllerObserver.onChangedState(IDeviceController device, DeviceState state)
        {
        }

        void IDeviceControllerObserver.onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
        {
            // Without a window handle BeginInvoke can't post, so reports that arrive before then
            // are dropped.
            if (!IsHandleCreated) return;
            // Posts asynchronously to mProgressEH; the message text is not passed on.
            BeginInvoke(mProgressEH, new object[]{ maxCount, currentCount });
        }

        void IDeviceControllerObserver.onError(IDeviceController device, uint deviceErrorCode)
        {
            // Only the latest code is kept, and each one is also logged.
            mErrorCode = deviceErrorCode;
            MessageModel.AddLogMessage(LogLevel.Error, 
                string.Format(App.Properties.Resources.strFmtUSBReceivedErrorFromWriting, deviceErrorCode));
        }

        void IDeviceControllerObserver.OnFinish(IDeviceController device)
        {
        }

        protected void setProgressHandler(updateProgressEH progressHandler)
        {
            mProgressEH = progressHandler;
        }
    }
}
