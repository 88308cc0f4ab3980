/*
 * A flashing step that sends one command over the device's telnet session and judges success by
 * matching the reply against an end pattern. With an interval of zero, it sends once and waits up
 * to the timeout. Otherwise it first reports a flashing status, which may cancel the step, and
 * signals the start of flashing. It then resends the command at each interval, reads a percentage
 * from each reply to report progress, and stops when the end pattern appears or the deadline
 * passes.
 */
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace RaceCon.Common
{
    public class TelnetNode : FlashingNodeBase
    {
        /// <summary>
        /// Captures one to three digits after a colon and up to two spaces; for "Progress: 42"
        /// group 1 is "42".
        /// </summary>
        private readonly Regex mStatusRgx = new Regex(@".*:[ ]{0,2}([0-9]{1,3})");
        private readonly string mExec;
        private readonly Regex mEndFlashRegEx;
        private readonly int mTimeout;
        private readonly int mInterval;
        private readonly string mIntervalPattern;
        private readonly FlashFTPFirmware mFlashFtpFirmware;


        public TelnetNode(string exec, string pattern, int timeout, int interval, string intervalPattern, FlashFTPFirmware flashFtpFirmware, int position) : base(position)
        {
            this.mExec = exec;
            this.mEndFlashRegEx = new Regex(pattern);
            this.mTimeout = timeout;
            this.mInterval = interval;
            this.mIntervalPattern = intervalPattern;
            this.mFlashFtpFirmware = flashFtpFirmware;
        }

        /// <summary>
        /// Executes the content of this TelnetNode.
        /// </summary>
        /// <returns>Flash operation was successful</returns>
        public override bool Execute()
        {
            var telnet = this.mFlashFtpFirmware.FtpEcu.Telnet;
            // An interval of zero selects the single-shot path, and no status, begin-flash or
            // progress messages are sent on it.
            if(this.mInterval == 0)
            {
                string answer = telnet.SendAndWait(mExec, this.mEndFlashRegEx, this.mTimeout);
                return this.mEndFlashRegEx.IsMatch(answer);
            }

            // A true result from the status call ends the step with false before SendBeginFlash is
            // sent.
            if(this.mFlashFtpFirmware.SendStatusAndCheckCancel(FlashFTPFirmware.StatusId.FLASHING_ECU_CONTROLLERS))
                return false;
            mFlashFtpFirmware.SendBeginFlash();

            // The deadline is checked only after each reply and before the sleep, so the loop can
            // run past it by up to one SendAndWait wait.
            var endTime = DateTime.Now.AddMilliseconds(this.mTimeout);
            var rgx = new Regex(this.mIntervalPattern);
            while(true)
            {
                string answer = telnet.SendAndWait(mExec, rgx, this.mInterval);
                var m = this.mStatusRgx.Match(answer);
                if(m.Success && m.Groups.Count > 1)
                {
                    // The group holds only one to three digits, so the parsed value falls in 0 to
                    // 999.
                    var status = int.Parse(m.Groups[1].Value);
                    mFlashFtpFirmware.SendProgress(status);
                }

                // The end check comes after the progress report, so the reply that ends flashing
                // still has its percentage forwarded.
                if(this.mEndFlashRegEx.IsMatch(answer))
                    return true;

                if(DateTime.Now > endTime)
                    return false;

                // The same interval is used both as the reply timeout and as the pause between
                // polls, so each round takes up to twice the interval.
                Thread.Sleep(this.mInterval);
            }
        }
    }
}
