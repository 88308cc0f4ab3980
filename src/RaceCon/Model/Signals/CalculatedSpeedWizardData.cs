using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{

	/// <summary>
	/// Data which are needed to create new instance of SpeedCalculated.
	/// </summary>
	internal sealed class CalculatedSpeedWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="speedCalculated"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal CalculatedSpeedWizardData(SpeedCalculated speedCalculated, BoxElement be)
			: base(speedCalculated, be)
		{
		}

		/// <summary>
		/// Only the speed difference (5) and the drive type (four-wheel) have defaults; the wheel
		/// channels start null.
		/// </summary>
		internal SpeedInputTypes SpeedInputType;
		internal Channel SpeedFL;
		internal Channel SpeedFR;
		internal Channel SpeedRL;
		internal Channel SpeedRR;
		internal int SpeedDifference = 5;
		internal DriveShaftType DriveType = DriveShaftType.FourWheel;
	}
}
