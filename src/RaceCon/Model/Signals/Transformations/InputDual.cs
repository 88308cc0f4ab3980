/*
 * Input item labelled as an input range. It stores whether the signal is single-ended, defaulting
 * to SingleEnded, and resets its vertical position on every project load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class InputDual : Input
    {
        /// <summary>
        /// Initialised to SingleEnded, so a new item matches the DefaultValue and stays out of the
        /// XML until changed.
        /// </summary>
        private InputSignal mSignalType = InputSignal.SingleEnded;

        public InputDual() { }
        
        public InputDual(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Input range"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Runs for every saved version, not only older ones. Any Y other than 199 is reset to
            // 199 and reported as an update; for example, Y 150 becomes 199 and the method returns
            // true.
            if (mBounds.Y != 199)
            {
                mBounds.Y = 199;
                doUpdate = true;
            }
            return doUpdate;
        }

        [Browsable(false)]
        [DefaultValue(InputSignal.SingleEnded)]
        public InputSignal SignalType
        {
            get { return mSignalType; }
            set
            {
                SetValue(ref mSignalType, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
