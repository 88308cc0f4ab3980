namespace RaceCon.Model.Signals
{
	using RaceCon.Common;

	/// <summary>
	/// Data which are needed to create new instance of HysteresisSource.
	/// </summary>
	internal sealed class HysteresisSourceWizardData : WizardData
	{
		#region Input

		///<summary>
		///	Output value when threshold A -> B is activated.
		///</summary>
		///<remarks>
		///	Valid values are: 0 ... 100 %
		///	Specified as real number (up to 1 decimals)
		///	Allowed resolution: 16bit
		///</remarks>
		internal double OutputA;

		///<summary>
		///	Threshold level (A -> B).
		///</summary>
		///<remarks>
		///	Valid values are: 0 ... 100 %
		///	Specified as real number (up to 1 decimals)
		///	Allowed resolution: 16bit
		///</remarks>
		internal double ThresholdAB = 90;

		///<summary>
		///	Delay time in ms (thresholdAB > thresholdBA).
		///</summary>
		///<remarks>
		///	Range: 0 ... 65535 ms
		///	Resolutions: 1 ms
		///</remarks>
		internal ushort DelayAB;

		///<summary>
		///	Output value when threshold B -> A is activated.
		///</summary>
		///<remarks>
		///	Valid values are: 0 ... 100 %
		///	Specified as real number (up to 1 decimals)
		///	Allowed resolution: 16bit
		///</remarks>
		internal double OutputB = 100;

		///<summary>
		///	Threshold level (A <- B).
		///</summary>
		///<remarks>
		///	Valid values are: 0 ... 100 %
		///	Specified as real number (up to 1 decimals)
		///	Allowed resolution: 16bit
		///</remarks>
		internal double ThresholdBA = 80;

		///<summary>
		///	Delay time in ms (thresholdAB < thresholdBA).
		///</summary>
		///<remarks>
		///	Range: 0 ... 65535 ms
		///	Resolutions: 1 ms
		///</remarks>
		internal ushort DelayBA;

		///<summary>
		///	Output value after power on while threshold is activated.
		///</summary>
		///<remarks>
		///	Range: 0 ... 65535 ms
		///	Resolutions: 1 ms
		///</remarks>
		internal ushort PowerOnDelay = 3000;

		///<summary>
		///	Default hysteresis mode: A or B.
		///</summary>
		///<remarks>
		///	Range: 0 ... 1
		///	Resolutions: 8bit
		///</remarks>
		internal byte DefaultState;

		#endregion

		#region Output

		///<summary>
		///	Uniform selection of mathematic output data type.
		///</summary>
		internal OutputDataTypeMath MathOutputType = OutputDataTypeMath.SSHORT;

		///<summary>
		///	Quantization Flag.
		///</summary>
		///<remarks>
		///	Allow to force output to a step of resolution.
		///</remarks>
		///<value>
		///	true if you want to force value to a step of resolution (resolution calculated).
		///</value>
		internal bool ForceQuantization;

		///<summary>
		///	Result value will be multiply by factor.
		///</summary>
		///<remarks>
		///	Range: -65535 ... 65535
		///	Resolution = 0.001
		///</remarks>
		internal double Factor = 1;

		///<summary>
		///	Result value will be add by offset.
		///</summary>
		///<remarks>
		///	Range: -65535 ... 65535
		///	Resolution = 0.001
		///</remarks>
		internal double Offset;

		#endregion


		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="hysteriesisSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal HysteresisSourceWizardData(HysteresisSource hysteriesisSource, BoxElement be)
			: base(hysteriesisSource, be)
		{
			// If the Source was created, apply the parameters from it to our wizard data
			if (IsEditMode())
			{
				// Input
				var hysteresisInput = hysteriesisSource.getDirectBoxElement<Model.Signals.Transformations.HysteresisInput>();
				
				// HysteresisInput is used without a null check, so an existing source must always
				// have one.
				OutputA = hysteresisInput.OutputA;
				ThresholdAB = hysteresisInput.ThresholdAB;
				DelayAB = hysteresisInput.DelayAB;
				
				OutputB = hysteresisInput.OutputB;
				ThresholdBA = hysteresisInput.ThresholdBA;
				DelayBA = hysteresisInput.DelayBA;
				
				PowerOnDelay = hysteresisInput.PowerOnDelay;
				DefaultState = hysteresisInput.DefaultState;

				// Output
				var hysteresisOutput = hysteriesisSource.getDirectBoxElement<Model.Signals.Transformations.HysteresisOutput>();

				// HysteresisOutput is also used without a null check, so it must always exist as
				// well.
				MathOutputType = hysteresisOutput.MathOutputType;
				ForceQuantization = hysteresisOutput.ForceQuantization;
				Factor = hysteresisOutput.Factor;
				Offset = hysteresisOutput.Offset;

				// The indexer throws when the stored group name is not in the dictionary.
				UnitGroup = ECCFile.Instance.BaseCon.UnitGroupNamesDict[hysteresisInput.UnitGroup];

				// Unlike the velocity and revolution wizards, there is no default-unit fallback
				// here, so Unit can end up null.
				Unit = getUnit(UnitGroup, hysteresisInput.Unit);
			}
			else
			{
				// A new hysteresis source always starts in the percentage group with that group's
				// default unit.
				UnitGroup = ECCFile.Instance.BaseCon.UnitGroupNamesDict["percentage"];
				Unit = UnitGroup.getDefaultUnit();
			}
		}
	}
}
