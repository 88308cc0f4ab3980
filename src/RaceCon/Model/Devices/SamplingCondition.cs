using System.ComponentModel;
using RaceCon.Licensing;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Devices
{
	[CoverageExcludeAttribute]
	public sealed class SamplingCondition : ConditionsRef
	{
		/// <summary>
		/// A shared instance created without an ID.
		/// </summary>
		public static SamplingCondition mEmptySamplingCondition = new SamplingCondition(doNotCreateID: true);

		[Browsable(false)]
		public ConditionsContainer.BooleanType Boolean { get; set; }

		[Browsable(false)]
		public override string Name { get; set; } = string.Empty;

		[Browsable(false)]
		public SamplingRateTypesLog RateFastType { get; set; } = SamplingRateTypesLog.Rate_10_ms;

		[Browsable(false)]
		public SamplingRateTypesLog RateSlowType { get; set; } = SamplingRateTypesLog.Rate_10_ms;

		public SamplingCondition()
		{
		}

		public SamplingCondition(bool doNotCreateID)
			: base(doNotCreateID)
		{
		}

		public override bool canCopy()
		{
			return true;
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			// The slow rate is set equal to the fast rate when the two rates use different modes,
			// or when the slow rate's frequency exceeds the fast one. Either case returns true so
			// the caller knows the state was changed.
			if (versionLastWritten < mRCVersion2_5_0_0)
			{
				SamplingRate slowRate = SamplingRate.getRate(RateSlowType);
				SamplingRate fastRate = SamplingRate.getRate(RateFastType);
				if (slowRate.Mode != fastRate.Mode)
				{
					RateSlowType = RateFastType;
					result = true;
				}
				else if (slowRate.Freq > fastRate.Freq)
				{
					RateSlowType = RateFastType;
					result = true;
				}
			}
			return result;
		}
	}
}
