namespace RaceCon.Model.Signals
{
	using RaceCon.Core.Variables;

	/// <summary>
	/// Data which are needed to create new instance of PLGroupAdjustmentChannelSource.
	/// </summary>
	internal sealed class PLGroupAdjustmentSourceChannelWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="measSource"> source which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal PLGroupAdjustmentSourceChannelWizardData(PLGroupAdjustmentChannelSource measSource, BoxElement be)
			: base(measSource, be)
		{
			// If the Source was created, apply the parameters from it to our wizard data
			if (IsEditMode())
			{
				// These are copied only in edit mode; a new source keeps factor 1, offset 0 and no
				// quantization.
				ForceQuantization = measSource.ForceQuantization;
				Factor = measSource.Factor;
				Offset = measSource.Offset;

				// The output type is optional, so SSHORT stays the default when it is absent.
				var outputType = measSource.getDirectBoxElement<Model.Signals.Transformations.OutputDataType>();
				if (outputType != null)
				{
					OutputDataType = (OutputDataTypeMath)outputType.ExOutputType;
		}

				// The AdjustmentOffset is read without a null check, so an existing source must
				// always have one.
				var transformAdjOffset = measSource.getDirectBoxElement<Model.Signals.Transformations.AdjustmentOffset>();

				AdjustValue = transformAdjOffset.OffsetValue;
			}
		}

		internal ValueOrVariableReference AdjustValue;

		// BoxWizObjectMath
		internal OutputDataTypeMath OutputDataType = OutputDataTypeMath.SSHORT;
		internal bool ForceQuantization;
		internal double Factor = 1;
		internal double Offset;
	}
}
