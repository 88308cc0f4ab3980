namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Data which are needed to create new instance of LapTrigger.
	/// </summary>
	internal sealed class LapTriggerWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="lapTrigger"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal LapTriggerWizardData(LapTrigger lapTrigger, BoxElement be)
			: base(lapTrigger, be)
		{
		}

		/// <summary>
		/// Channel of the lap signal.
		/// </summary>
		internal Channel SignalSource;

		/// <summary>
		/// Channel of the speed input signal.
		/// </summary>
		internal Channel SpeedInput;

		/// <summary>
		/// Depreciated, only added for compatibility with existing src files and own xml reader (only used in CC&DL)
		/// </summary>
		internal bool UseGpsLaptrigger = false;

		/// <summary>
		/// Track distance in 1/100m 
		/// </summary>
		internal double TrackDistanceValue = 4000;
	}
}
