using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public sealed partial class PinChannelMsi
    {
        #region Public members
        [XmlIgnore]
        public string EvalModuleType
        {
            get
            {
                var baseChannel = GetBaseChannel(out Platform platform);
                if (baseChannel == null)
                    return string.Empty;
                return platform.getEvalModuleName(this);
            }
        }

        [XmlIgnore]
        public string Pin
        {
            get
            {
                return this.getParent<Pin>()?.Name ?? string.Empty;
            }
        }

        [XmlIgnore]
        public double Value
        {
            get
            {
                return getValue();
            }
        }

        /// <summary>
        /// For converter package. Contains maximum count of available pin channel indexes for MSI-channels with optional number-identifier in name.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int MaxIdx { get; set; }

        /// <summary>
        /// A channel is disabled along with its pin. A channel without a pin is never disabled
        /// here.
        /// </summary>
        public override bool IsDisabled => this.getParent<Pin>()?.IsDisabled ?? false;

        /// <summary>
        /// Public interface to get the internal channel definition.
        /// </summary>
        public BCOutput getBaseChannel()
        {
            // The result is cached only once it is non-null, so a channel description that has not
            // loaded yet is looked up again on the next call.
            if (mBaseChannel == null) //its needed when GetChannel returned NULL because the BC was just not yet loaded.
            {
                var ms = this.getParent<MeasurementSourceBase>();
                // Without a platform logger device the channel stays unresolved and null is
                // returned.
                if (ms?.getLoggerDevice() is Platform platform)
                {
                    var emIdx = ms.getEvaluationModule(platform, this.getParent<Pin>());
                    mBaseChannel = platform.getOutputChannel(emIdx, Type, Suffix, Prefix);
                }
            }
            return mBaseChannel;
        }

        public bool IsFilteredChannel()
        {
            var bc = getBaseChannel();
            // Only the base channel's suffix counts. A channel with no resolved base channel is
            // not filtered.
            return bc != null && Equals(bc.Suffix, "_fi");
        }

        ChannelOutputType getOutputType()
        {
            // With no base channel resolved, the channel is treated as a plain physical channel.
            return getBaseChannel()?.OutputType ?? ChannelOutputType.numeric;
        }

        /// <summary>
        /// Returns the connector name of the parent pin, or an empty string if there is none.
        /// </summary>
        public string getConnectorName()
        {
            return this.getParent<Pin>()?.ConnectorName ?? string.Empty;
        }
        #endregion

        #region Members
        /// <summary>
        /// Stores the base channel specification internally by getBaseChannel.
        /// </summary>
        private BCOutput mBaseChannel;
        #endregion
    }
}
