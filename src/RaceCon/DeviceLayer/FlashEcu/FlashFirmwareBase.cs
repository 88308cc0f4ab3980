/*
 * Base for firmware flashers: StartFlash runs the subclass's runFlash on a long-running task and
 * returns at once, so results arrive only through Events.
 */
using System;
using System.Threading.Tasks;

namespace RaceCon.DeviceLayer.FlashEcu
{
    public abstract class FlashFirmwareBase : IDisposable
    {
        public abstract event EventHandler<FlashFirmware.FlashEventArgs> Events;
        public abstract event EventHandler<RemoteShellEventArgs> RemoteShellRawMessageReceived;
        public void StartFlash()
        {
            Task.Factory.StartNew(runFlash, TaskCreationOptions.LongRunning);
        }

        public abstract bool ExecuteShellReset();

        protected abstract void runFlash();

        public virtual void Dispose()
        {
        }
    }
}
