/*
 * Finds this pin channel's base-channel definition on the platform and caches it, along with its
 * coefficient vector, so later reads skip the platform lookup.
 */
using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    public sealed partial class PinChannelMsi
    {
        #region Internals
        /// <summary>
        /// Returns null and sets platform to null unless an ancestor measurement source reports a
        /// Platform logger; otherwise returns the cached or newly looked-up channel, which may
        /// itself be null.
        /// </summary>
        BCOutput GetBaseChannel(out Platform platform)
        {
            platform = null;
            var ms = this.getParent<MeasurementSourceBase>();
            if (ms != null && ms.getLoggerDevice() is Platform platform1) {
                platform = platform1;
                if (mBaseChannel == null) //its needed when GetChannel returned NULL because the BC was just not yet loaded.
                {
                    var emIdx = ms.getEvaluationModule(platform, this.getParent<Pin>());
                    mBaseChannel = platform.getOutputChannel(emIdx, Type, Suffix, Prefix);
                }
                return mBaseChannel;
            }
            return null;
        }

        /// <summary>
        /// Retrieve all coefficients for provided channel
        /// </summary>
        private double[] GetBCOutputCoeffs()
        {
            if (BCOutputCoeffs == null)
            {
                var bc = GetBaseChannel(out Platform p);
                if (bc != null)
                {
                    BCOutputCoeffs = p.BaseConfig.GetCoeffs(bc);
                }
            }
            // A null lookup leaves BCOutputCoeffs empty, so the next call tries again, and the
            // standard coefficients are returned until then.
            return BCOutputCoeffs ?? Common.ECC.StandardCoeffs;
        }
        #endregion
    }
}
