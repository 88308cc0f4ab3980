namespace RaceCon.Model.Signals
{
	using RaceCon.Common;

	/// <summary>
	/// Data which are needed to create new instance of PWMOutSource.
	/// </summary>
	internal sealed class PWMOutSourceWizardData : WizardData
	{
		/// <summary>
		/// Sampling point list of curve.
		/// </summary>
		internal SamplingPointListType SamplingPointList = new SamplingPointListType();

		///<summary>
		///	Output frequency, use AnalogOut instead
		///	for frequencies under 50 Hz.
		///</summary>
		internal uint Frequency = 1000;

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="pwmOutSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal PWMOutSourceWizardData(PWMOutSource pwmOutSource, BoxElement be)
			: base(pwmOutSource, be)
		{
			// Edit mode copies the stored curve and frequency; a new source starts with an empty
			// curve and 1000 Hz.
			if (IsEditMode())
			{
				var curve = pwmOutSource.getBoxElement<Model.Signals.Transformations.Curve>();
				// The curve is cloned so that wizard edits do not change the live source.
				SamplingPointList = curve.SamplingPoints.Clone() as SamplingPointListType;
				var type = pwmOutSource.getBoxElement<Model.Signals.Transformations.PwmOutFrequency>();
				// A missing PwmOutFrequency keeps the 1000 Hz default.
				if (type != null)
				{
					Frequency = type.Frequency;
				}
			}
			else
			{
				SamplingPointList = new SamplingPointListType();
			}
		}

		/// <see cref="WizardData.TypeSet" />
		internal override PinType TypeSet
		{
			get
			{
				// Always PWMOut, whatever the base class reports.
				return PinType.PWMOut;
			}
		}
	}
}
