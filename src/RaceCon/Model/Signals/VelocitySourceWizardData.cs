using RaceCon.Common;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Data which are needed to create new instance of VelocitySource.
	/// </summary>
	internal sealed class VelocitySourceWizardData : FrequencySourceWizardData
	{
		/// <summary>
		/// 44 increments and 2000 are the defaults for a new source; the edit path overwrites both.
		/// </summary>
		private int mNumberOfIncrements = 44;
		private int mWheelCircumferenceValue = 2000;

		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="sensorWizardData"> sensor data </param>
		public VelocitySourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
			// A sensor-specific source is swapped for a plain VelocitySource, so the wizard only
			// builds the plain type.
			if (MeasSource is IxdalinSensorSource || MeasSource is CustomSensorSource)
			{
				// If the MeasSource is a IxdalinSensor (or custom) we need a "normal" Velocity, not a
				// IxdalinSensor (or custom) one.
				// NOTE: Below, we only work with the 'public' members, so it doesn't matter.
				MeasSource = new VelocitySource();
			}
		}

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="velocitySource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal VelocitySourceWizardData(VelocitySource velocitySource, BoxElement be)
			: base(velocitySource, be)
		{
			// Set before the edit branch, so a source without Saturation keeps 0 to 400.
			Min = 0;
			Max = 400; // Unused - just added, if Saturation is not loaded afterwards.
			if (IsEditMode())
			{
				// Increments and WheelCircumference are read without null checks, so an existing
				// velocity source must always have both.
				NumberOfIncrements = velocitySource.getBoxElement<Model.Signals.Transformations.Increments>().NumberOfIncrements;
				WheelCircumferenceValue = velocitySource.getBoxElement<Model.Signals.Transformations.WheelCircumference>().WheelCircumferenceValue;
				var saturation = velocitySource.getDirectBoxElement<Model.Signals.Transformations.Saturation>(); // because IxdalinSensorSource inherits the Saturation, it exists also for them...
				if (saturation != null)
				{
					Min = saturation.Min;
					Max = saturation.Max;
				}
			}
			else
			{
				// The indexer throws when the configured velocity group name is not in the
				// dictionary.
				UnitGroup = ECCFile.Instance.BaseCon.UnitGroupNamesDict[RcSettings.Default.strDefUnitGroupVelocity];
				var unit = getUnit(UnitGroup, RcSettings.Default.strDefUnitVelocity);
				// Falls back to the group's default unit when the configured unit is not found.
				Unit = unit ?? UnitGroup.getDefaultUnit();
			}
		}

		/// <summary>
		/// Number of increments per Mount Rotation: [44 ... 1000]
		/// </summary>
		internal int NumberOfIncrements
		{
			get
			{
				return mNumberOfIncrements;
			}
			set
			{
				// No range check is made here, so values outside 44 to 1000 are accepted as they
				// are.
				mNumberOfIncrements = value;
			}
		}

		/// <summary>
		/// Wheel circumference: [0... 100000](1/100 mm)
		/// </summary>
		internal int WheelCircumferenceValue
		{
			get
			{
				return mWheelCircumferenceValue;
			}
			set
			{
				// No range check is made here either; the unit is 1/100 mm, so 2000 is 20 mm.
				mWheelCircumferenceValue = value;
			}
		}
	}
}
