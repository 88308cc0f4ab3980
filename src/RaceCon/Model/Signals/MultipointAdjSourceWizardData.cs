namespace RaceCon.Model.Signals
{
	using RaceCon.Common;

	/// <summary>
	/// Data which are needed to create new instance of MultipointAdjSource.
	/// </summary>
	internal sealed class MultipointAdjSourceWizardData : AnalogSourceWizardData
	{
		/// <summary>
		/// Adjustment points. (yValueBase)
		/// </summary>
		internal AdjustmentPoints AdjustmentPoints = new AdjustmentPoints(new[]
		{
			0d,
			5000d
		});

		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="sensorWizardData"> sensor data </param>
		public MultipointAdjSourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
			// A sensor-specific source is swapped for a plain MultipointAdjSource, so the wizard
			// only builds the plain type.
			if ((MeasSource is IxdalinSensorSource) || (MeasSource is CustomSensorSource))
			{
				// If the MeasSource is a IxdalinSensor (or custom) we need a "normal" MultipointAdj, not a
				// IxdalinSensor (or custom) one.
				// NOTE: Below, we only work with the 'public' members, so it doesn't matter.
				MeasSource = new MultipointAdjSource();
			}

			// Min and Max follow the adjustment points, which start at 0 and 5000.
			Min = AdjustmentPoints.getMin();
			Max = AdjustmentPoints.getMax();
		}

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="multipointAdjSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal MultipointAdjSourceWizardData(MultipointAdjSource multipointAdjSource, BoxElement be)
			: base(multipointAdjSource, be)
		{
			if (IsEditMode())
			{
				// Edit mode clones the stored points so that wizard edits do not change the source
				// directly.
				var curve = multipointAdjSource.getBoxElement<Model.Signals.Transformations.AdjustmentCurve>();
				AdjustmentPoints = curve.Points.Clone() as AdjustmentPoints;
			}
			else
			{
				// A new source always turns the adjustment offset on.
				UseAdjustmentOffset = true;

				// A new source gets two points, at the inherited Min and Max.
				AdjustmentPoints = new AdjustmentPoints();
				AdjustmentPoints.Add(Min);
				AdjustmentPoints.Add(Max);
			}
		}
	}
}
