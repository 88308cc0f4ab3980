/*
 * Runs one shell command on the device over the flash process's remote shell connection and judges
 * success by matching the reply against an end pattern. With an interval of zero it sends once and
 * waits up to the timeout. Otherwise it reports the flashing status, announces the start of
 * flashing, then resends the command in a loop. Each round forwards any percentage found in the
 * reply as progress and stops on an end match or once the overall timeout has passed.
 */
using RaceCon.Common;
using RaceCon.Core.RemoteShellService;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace RaceCon.Common
{
    public class CommandNode : FlashingNodeBase
    {
        private readonly string mExec;
        private readonly Regex mEndFlashRegEx;
        private readonly int mTimeout;
        private readonly int mInterval;
        private readonly string mIntervalPattern;
        private readonly FlashFirmware mFlashFirmware;
        /// <summary>
        /// Captures one to three digits after a colon and up to two spaces, so a reply "Progress:
        /// 42" reports 42 percent.
        /// </summary>
        private readonly Regex mStatusRgx = new Regex(@".*:[ ]{0,2}([0-9]{1,3})");

        public CommandNode(string exec, string pattern, int timeout, int interval, string intervalPattern, FlashFirmware flashFirmware, int position)
            : base(position)
        {
            mExec = exec;
            mEndFlashRegEx = new Regex(pattern);
            mTimeout = timeout;
            mInterval = interval;
            mIntervalPattern = intervalPattern;
            mFlashFirmware = flashFirmware;
        }

        public override bool Execute()
        {
            var connection = mFlashFirmware.FlashProcess.RemoteShellServiceConnection;
            if (mInterval == 0)
                return mEndFlashRegEx.IsMatch(connection.SendAndWait(mExec, mEndFlashRegEx, mTimeout));

            // A true result means the user cancelled, so the node fails before the command is
            // sent.
            if (mFlashFirmware.SendStatusAndCheckCancel(FlashFirmware.StatusId.FLASHING_ECU_CONTROLLERS))
                return false;

            mFlashFirmware.SendBeginFlash();
            var abortTime = DateTime.Now.AddMilliseconds(mTimeout);
            var intervalRegex = new Regex(mIntervalPattern);
            while(true)
            {
                var result = connection.SendAndWait(mExec, intervalRegex, mInterval);
                var matchStatusResult = mStatusRgx.Match(result);
                if (matchStatusResult.Success && matchStatusResult.Groups.Count > 1)
                {
                    var percent = int.Parse(matchStatusResult.Groups[1].Value);
                    mFlashFirmware.SendProgress(percent);
                }
                if (mEndFlashRegEx.IsMatch(result))
                    return true;
                // The deadline is checked only after each reply and before the sleep, so the total
                // time can pass mTimeout by up to one send-and-wait.
                if (DateTime.Now > abortTime)
                    return false;

                Thread.Sleep(mInterval);
            }
        }
    }
}
