/*
 * Sets the clock of a measuring device as a macro step. Run checks that the device has a measuring
 * controller that supports setting the time and is connected. It then picks the time by the chosen
 * strategy and passes it to the controller. A false result or an exception fails the step.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;
using RaceCon.DeviceLayer;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.Model.Devices
{
    public class ActionSetDeviceTime : MacroAction
    {
        /// <summary>
        /// These are the three accepted TimeStrategy values. GetTime matches them exactly,
        /// including case.
        /// </summary>
        public const string LocalTime = "LocalTime";
        public const string LocalTimeUtc = "LocalTimeUTC";
        public const string SpecificTime = "Specific";

        private string timeStrategy = LocalTime;
        /// <summary>
        /// Used only by the Specific strategy, and left at DateTime.MinValue unless set.
        /// </summary>
        private DateTime timeForSpecificTime = DateTime.MinValue;

        [XmlIgnore]
        public override string Name => Resources.strMASetDeviceTime;

        /// <summary>
        /// No channel or parameter is involved, so both cells report null.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override Channel ValueCell => null; // we're only changing devices

        [Browsable(false)]
        [XmlIgnore]
        public override Characteristic ActionCell => null;

        public string TimeStrategy
        {
            get => timeStrategy;
            set => SetValue(ref timeStrategy, value);
        }

        public DateTime TimeForSpecificTime
        {
            get => timeForSpecificTime;
            set => SetValue(ref timeForSpecificTime, value);
        }

        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            var controller = getDevice()?.GetDeviceController() as MeasuringDeviceController;
            if (controller == null)
            {
                return MacroExecState.Fail(Resources.strDeviceControllerNotFound);
            }

            if (!controller.SetDateTimeAvailable)
            {
                return MacroExecState.Fail(Resources.strSetDeviceTimeNotSupported);
            }

            // The time is only sent to a device in the Connected state. Any other state fails
            // without contacting it.
            if (controller.DeviceState != DeviceState.Connected)
            {
                return MacroExecState.Fail(Resources.strSetDeviceTimeNotCompleted);
            }

            // GetTime is called outside the try, so an unknown strategy's NotSupportedException
            // leaves Run instead of becoming a failed step.
            DateTime converted = GetTime();
            try
            {
                bool success = controller.setDateTime(converted);
                if (!success)
                {
                    return MacroExecState.Fail(Resources.strSetDeviceTimeFailed);
                }
            }
            catch (Exception e)
            {
                return MacroExecState.Fail(e.Message);
            }

            return MacroExecState.Success();
        }

        private DateTime GetTime()
        {
            switch (TimeStrategy)
            {
                case LocalTime:
                    return DateTime.Now;
                case LocalTimeUtc:
                    // Converts the current local time to UTC, giving a value of UTC kind.
                    return DateTime.Now.ToUniversalTime();
                case SpecificTime:
                    return TimeForSpecificTime;
                default:
                    throw new NotSupportedException("Unimplemented strategy");
            }
        }
    }
}
