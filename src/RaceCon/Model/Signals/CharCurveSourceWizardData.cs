namespace RaceCon.Model.Signals
{
	using RaceCon.Common;
	using RaceCon.GuiLayer;
	using RaceCon.Model.Signals.Transformations;

	/// <summary>
	///	Data which are needed to create new instance of CharCurveSource.
	/// </summary>
	/// <remarks>
	/// For now the CharCurveSource is compatible with older systems where "Speed"
	/// was (mis)used to define a frequency input, maximum 65535 Hz.
	/// If a Frequency was selected from the user interface, this is
	/// created implicitly.
	/// </remarks>
	internal sealed class CharCurveSourceWizardData : AnalogSourceWizardData
	{
		/// <summary>
		///	Sampling point list of curve.
		/// </summary>
		internal SamplingPointListType SamplingPointList = new SamplingPointListType(new[]
		{
			new SamplingPoint(0, 0),
			new SamplingPoint(5000, 5000)
		});

		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="sensorWizardData"> sensor data </param>
		public CharCurveSourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
			// A sensor-specific source is swapped for a plain CharCurveSource, so the wizard only
			// builds the plain curve type and never a sensor-typed one.
			if (MeasSource is IxdalinSensorSource || MeasSource is CustomSensorSource)
			{
				// If the MeasSource is a IxdalinSensor (or custom) we need a "normal" CharCurve, not a
				// IxdalinSensor (or custom) one.
				MeasSource = new CharCurveSource();
			}

			// from here on, this is used for sensors only - XAxisUnit can't be set by the user but only by the sensor type
			if (IxdalinSensor != null && SensorIndex >= 0)
			{
				// SensorIndex is checked for >= 0 above, so this index is only used when a sensor
				// is chosen.
				var sens = IxdalinSensor.SensorDefinitionList[SensorIndex];
				// start and end point are computed indirectly from the pullup property
				SamplingPointList = (SamplingPointListType)sens.SensorDefinition.SamplingPointList.Clone();
				// Only TriStateType.True gives the sensor's pull-up, every other value, including an
				// undefined one, gives Off.
				PullUpValue = (sens.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True) ? ToPullupEnumValue(sens.SensorDefinition.PullupValue) : Transformations.PullUpValue.Off;
			}

			// Min and Max come from the curve's Y range, so a sensor curve overrides the default 0
			// and 5000 from the field initializer.
			Min = SamplingPointList.getMinYValue();
			Max = SamplingPointList.getMaxYValue();
		}

		/// <summary>
		///	Create new set of data with values from existing object.
		/// </summary>
		/// <param name="charCurveSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal CharCurveSourceWizardData(CharCurveSource charCurveSource, BoxElement be)
			: base(charCurveSource, be)
		{
			// If the pin exists we work with the existing pin, otherwise we'll use the pin that has been passed:
			var pin = IsEditMode() ? charCurveSource.getParent<Pin>() : Pin;

			// When editing a CharCurveSource, we have to be able to distinguish if it was created as CharCurve or Frequency.
			// Detect if it was created as frequency or as char curve with parent PWMOut
			if (pin is PinFrequency || (charCurveSource.TypeSet & PinType.Frequency) > 0)
			{
				// a CharCurveSource can be added with a PWM out pin so this must also be taken into account
				XAxisUnit = XAxisUnits.Hz.GetDescription();
			}

			// In edit mode the stored curve replaces the defaults; a new source gets a straight
			// line from Min to Max instead.
			if (IsEditMode())
			{
				var curve = charCurveSource.getBoxElement<Curve>();
				// The points are cloned so that wizard edits do not change the live curve until
				// the source is rebuilt.
				SamplingPointList = curve.SamplingPoints.Clone() as SamplingPointListType;
				// Only computed sources carry quantization, factor and offset, so these stay at
				// their base defaults otherwise.
				if (isComputedSource())
				{
					var tempSource = charCurveSource as ComputedCharCurveSource;
					ForceQuantization = tempSource.ForceQuantization;
					Factor = tempSource.Factor;
					Offset = tempSource.Offset;
				}
			}
			else
			{
				if (IsFrequencyType)
				{
					// when a new Source is created the values must be adapted:
					Min = 0;
					// A new frequency source gets a range of 0 to 10000 before the identity line
					// is built from Min and Max.
					Max = 10000;
				}
				// An identity line, for example (0,0) to (10000,10000), so the output equals the
				// input until it is edited.
				SamplingPointList = new SamplingPointListType();
				SamplingPointList.Add(new SamplingPoint(Min, Min));
				SamplingPointList.Add(new SamplingPoint(Max, Max));
			}
		}

		/// <see cref="WizardData.TypeSet" />
		internal override PinType TypeSet
		{
			get
			{
				// the actual interpretatation is done by analyzing the XAxisUnit parameter:
				return IsFrequencyType ? PinType.Frequency : base.TypeSet;
			}
		}

		// when the XAxisUnits are set to frequency the CharCurveSource is treated as the newer FrequencySource
		// and the Frequency pin is absolutely mandatory		
		internal bool IsFrequencyType
		{
			// Frequency mode depends only on this string compare, so XAxisUnit must hold exactly
			// the description text of XAxisUnits.Hz.
			get { return XAxisUnit == XAxisUnits.Hz.GetDescription(); }
		}
	}
}
