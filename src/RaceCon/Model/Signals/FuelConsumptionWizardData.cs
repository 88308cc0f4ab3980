using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{

	/// <summary>
	/// Data which are needed to create new instance of FuelConsumption.
	/// </summary>
	internal sealed class FuelConsumptionWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="fuelConsumption"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal FuelConsumptionWizardData(FuelConsumption fuelConsumption, BoxElement be)
			: base(fuelConsumption, be)
		{
			// Every value is copied straight from the source with no edit-mode check, so a new
			// source gets whatever defaults the FuelConsumption object holds.
			ResetMode = fuelConsumption.ResetMode;
			LapRemainingMode = fuelConsumption.LapRemainingMode;
			FuelInputMode = fuelConsumption.FuelInputMode;
			TankCapacity = fuelConsumption.TankCapacity;
			AdaptionFactor = fuelConsumption.AdaptionFactor;
			CorrectionFactor = fuelConsumption.CorrectionFactor;
			TargetLapCons = fuelConsumption.TargetLapCons;
			ThresholdLevel = fuelConsumption.ResetSourceThresholdLevel;
			ReleaseThreshold = fuelConsumption.ResetSourceReleaseThreshold;
			SelectedDisplayUnitFuel = fuelConsumption.SelectedDisplayUnit;
		}

		/// <summary>
		/// The two channels are never set in this constructor and stay null until assigned
		/// elsewhere.
		/// </summary>
		internal Channel ResetSignalSource;
		internal Channel FuelConsInput;
		internal FuelConsumption.ResetModeType ResetMode;
		internal FuelConsumption.LapRemainingModeType LapRemainingMode;
		internal FuelConsumption.FuelInputModeType FuelInputMode;
		internal double TankCapacity;
		internal double AdaptionFactor;
		internal double CorrectionFactor;
		internal double TargetLapCons;
		internal ThresholdLevels ThresholdLevel;
		internal double ReleaseThreshold;
		internal FuelConsumption.DisplayUnitFuel SelectedDisplayUnitFuel;
	}
}
