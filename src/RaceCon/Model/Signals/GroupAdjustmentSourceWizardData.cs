namespace RaceCon.Model.Signals
{
	using RaceCon.Common;

	/// <summary>
	/// Data which are needed to create new instance of GroupAdjustmentSource.
	/// </summary>
	internal sealed class GroupAdjustmentSourceWizardData : AnalogSourceWizardData
	{
		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="sensorWizardData"> sensor data </param>
		public GroupAdjustmentSourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
			// A sensor-specific source is swapped for a plain GroupAdjustmentSource, so the wizard
			// only builds the plain type.
			if (MeasSource is IxdalinSensorSource || MeasSource is CustomSensorSource)
			{
				// If the MeasSource is a IxdalinSensor (or custom) we need a "normal" GroupAdjustment, not a
				// IxdalinSensor (or custom) one.
				// NOTE: Below, we only work with the 'public' members, so it doesn't matter.
				MeasSource = new GroupAdjustmentSource();
			}
		}

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="groupAdjustmentSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal GroupAdjustmentSourceWizardData(GroupAdjustmentSource groupAdjustmentSource, BoxElement be)
			: base(groupAdjustmentSource, be)
		{
			// The three elements are read without null checks, so an existing source must always
			// hold all of them.
			if (IsEditMode())
			{
				ThresholdLevel = groupAdjustmentSource.getBoxElement<Model.Signals.Transformations.ThresholdLevel>().ThresholdLevelType;
				DetectionTime = groupAdjustmentSource.getBoxElement<Model.Signals.Transformations.DetectionTime>().ActiveTime;
				// RetriggerLockTime takes its value from AllowSignalRestart on that element.
				RetriggerLockTime = groupAdjustmentSource.getBoxElement<Model.Signals.Transformations.RetriggerLockTime>().AllowSignalRestart;
			}
		}

		/// <summary>
		/// Defaults for a new source: the enum's default value, 1000 for detection and 100 for the
		/// retrigger lock.
		/// </summary>
		internal Transformations.ThresholdLevels ThresholdLevel;
		internal int DetectionTime = 1000;
		internal int RetriggerLockTime = 100;

		/// <see cref="WizardData.TypeSet" />
		internal override PinType TypeSet
		{
			get
			{
				// Always GroupAdjustment, whatever the base class reports.
				return PinType.GroupAdjustment;
			}
		}
	}
}
