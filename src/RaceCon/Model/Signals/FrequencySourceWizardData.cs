namespace RaceCon.Model.Signals
{

	/// <summary>
	/// Data which are needed to create new instance of FrequencySource.
	/// </summary>
	internal abstract class FrequencySourceWizardData : WizardData
	{
		/// <summary>
		/// Only serves as a base for the derived wizard data of new sources; it adds nothing of its
		/// own.
		/// </summary>
		protected FrequencySourceWizardData(SensorWizardData sensorWizardData)
			: base(sensorWizardData)
		{
		}

		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="frequencySource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal FrequencySourceWizardData(RevolutionSource frequencySource, BoxElement be)
			: base(frequencySource, be)
		{
			// The transformation is mandatory for the Revolution
			var interfaceType = be.getDirectBoxElement<Model.Signals.Transformations.HardwareInterface>();
			// The interface type is optional here, so the string stays unset when the
			// transformation is missing.
			if (interfaceType!=null)
			{
				HardwareInterfaceTypeStr = interfaceType.HardwareInterfaceType.ToString();
		}
		}

		/// <see cref="WizardData.TypeSet" />
		internal override PinType TypeSet
		{
			get
			{
				return PinType.Frequency;
			}
		}
	}
}
