using RaceCon.Common;

namespace RaceCon.Model.Signals
{

	/// <summary>
	/// Data which are needed to create new instance of RevolutionSource.
	/// </summary>
	internal sealed class RevolutionSourceWizardData : FrequencySourceWizardData
	{
		/// <summary>
		/// Number of increments per rotation.
		/// </summary>
		internal int NumberOfIncrements = 44;

		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="sensorWizardData"> sensor data </param>
		public RevolutionSourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
			// A sensor-specific source is swapped for a plain RevolutionSource, so the wizard only
			// builds the plain type.
			if (MeasSource is IxdalinSensorSource || MeasSource is CustomSensorSource)
			{
				// If the MeasSource is a IxdalinSensor (or custom) we need a "normal" Revolution, not a
				// IxdalinSensor (or custom) one.
				// NOTE: Below, we only work with the 'public' members, so it doesn't matter.
				MeasSource = new RevolutionSource();
			}
		}

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="revolutionSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal RevolutionSourceWizardData(RevolutionSource revolutionSource, BoxElement be)
			: base(revolutionSource, be)
		{
			// These are set before the edit branch, so a source without Saturation keeps 0 to
			// 20000.
			Min = 0;
			Max = 20000; // The default for frequency is always [0...20000]
			if (IsEditMode())
			{
				// Increments are read without a null check, so an existing revolution source must
				// always have them.
				NumberOfIncrements = revolutionSource.getBoxElement<Model.Signals.Transformations.Increments>().NumberOfIncrements;
				var saturation = revolutionSource.getDirectBoxElement<Model.Signals.Transformations.Saturation>(); // because IxdalinSensorSource inherits the Saturation, it exists also for them...
				if (saturation != null)
				{
					Min = saturation.Min;
					Max = saturation.Max;
				}
			}
			else
			{
				// The indexer throws when the configured group name is not in the dictionary.
				UnitGroup = ECCFile.Instance.BaseCon.UnitGroupNamesDict[RcSettings.Default.strDefUnitGroupRevolution];
					var unit = getUnit(UnitGroup, RcSettings.Default.strDefUnitRevolution);
				// Falls back to the group's default unit when the configured unit is not in that
				// group.
				Unit = unit ?? UnitGroup.getDefaultUnit();
			}
		}
	}
}
