using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using App.Properties;
using System;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Base class for all loggingchannels of ixdalin c20 and c60 devices.
    /// Wraps a reference to a rec channel of the underlying device and
    /// sets its sampling rate.
    /// </summary>
    public abstract class LoggingChannelIXDALIN : LoggingChannel
    {
        /// <summary>
        /// Gets the display type name of the channel.
        /// </summary>
        /// <returns>A string, containing the display type name.</returns>
        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeLoggingChannel;
        }

        /// <summary>Represents the rate type.</summary>
        [Obsolete("The sampling rate type 'not logged' is no longer supported.")]
        protected SamplingRateTypes mRateType = SamplingRateTypes.Rate_10_ms;

        /// <summary>Represents the rate type log.</summary>
        protected SamplingRateTypesLog mRateTypeLog = SamplingRateTypesLog.Rate_10_ms;

        /// <summary>Represents whether the channel is logged. </summary>
        protected bool mLogged = true;

        /// <summary>
        /// Gets the rate string of the recording channel. This String is simply displayed in the property window.
        /// </summary>
        /// <value>The rate string.</value>
        [XmlIgnore]
        [Print("Rate")]
        [Category("Channel properties")]
        [DisplayName("Sampling rate")]
        [Description("Sampling rate of the channel")]
        [ReadOnly(true)]
        [Filter]
        public abstract string RateString
        {
            get;
        }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public LoggingChannelIXDALIN()
            : base()
        {
        }

        /// <summary>
        /// Create instance of this type by adding channel to BoxModel.
        /// </summary>
        /// <param name="channel"></param>
        private protected LoggingChannelIXDALIN(Channel channel)
            : base(channel)
        {
            // A new channel starts with the recording rate preset by its source channel, not with
            // the 10 ms field default.
            mRateTypeLog = channel.GetPresetRecordingRate();
        }

        #region Object Interface

        /// <summary>
        /// Gets the table value.
        /// </summary>
        /// <param name="column">The log column.</param>
        /// <param name="isDataVisible">if set to <c>true</c> [is data visible].</param>
        /// <returns>String.</returns>
        public override string GetTableValue(LoggingChannelBase.LogColumn column, bool isDataVisible)
        {
            if (column == LoggingChannelBase.LogColumn.Logged)
            {
                return mLogged.ToString();
            }

            return base.GetTableValue(column, isDataVisible);
        }

        /// <summary>
        /// checkProjectLoadState is called from Element-method checkAndFixProjectLoadState right at the start.
        /// Here we check for multiple link on this element. 
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool revisionUpgrade = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            #region Version Update: LoggingChannel with RateType not logged in SnapshotCollectionTypeList

            if (versionLastWritten < BoxElement.mRCVersion2_3_3_0)
            {
                if (mRateType == SamplingRateTypes.Rate_not_logged)
                {
                    mRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
                    mLogged = false;
                }
                else
                {
                    mRateTypeLog = (SamplingRateTypesLog)mRateType;
                    mLogged = true;
                }
                // The upgrade is flagged even when the value did not change, so that every older
                // project is saved in the new format.
                revisionUpgrade = true;

            }
            #endregion

            return revisionUpgrade;
        }
        #endregion
        #region LoggingChannelBase

        /// <summary>
        /// Gets the log channel rate.
        /// </summary>
        /// <value>
        /// The rate string.
        /// </value>
        public virtual string GetRateStringFromProperty()
        {
            return SamplingRate.toRateToString(RateTypeLog);
        }

        /// <summary>
        /// Sets the log channel rate.
        /// </summary>
        /// <param name="newRate">The new log channel rate.</param>
        public virtual void SetNewRateStringToProperty(string newRate)
        {
            mRateTypeLog = SamplingRate.getSamplingRateType(newRate);
        }

        #endregion
        #region RecordingChannel

        /// <summary>
        /// Gets and sets the recording rate.
        /// </summary>
        /// <value>
        /// The rate type.
        /// </value>
        /// <remarks>To be obsolete</remarks>
        public SamplingRateTypes RateType
        {
            get { return mRateType; }
            // The value is capped at 1048576 before storing. Larger enum values would lie outside
            // the rates the logger accepts.
            set { mRateType = (SamplingRateTypes)Math.Min(1048576, (int)value); }
        }

        /// <summary>
        /// Gets or sets the recording rate type.
        /// </summary>
        /// <value>
        /// The type of the rate.
        /// </value>
        public virtual SamplingRateTypesLog RateTypeLog
        {
            get
            {
                return mRateTypeLog;
            }

            set
            {
                // The value is compared as unsigned, so a negative enum value becomes a large
                // number and is capped at 1048576 as well.
                var newValue = (SamplingRateTypesLog)Math.Min(1048576u, (uint)value);
                // SetValue marks the recording or display part of the device configuration as
                // changed, so the device config gets rewritten.
                this.SetValue(ref mRateTypeLog, newValue, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [logged].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [logged]; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool Logged
        {
            get
            {
                return mLogged;
            }

            set
            {
                this.SetValue(ref mLogged, value, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }
        #endregion
    }
}
