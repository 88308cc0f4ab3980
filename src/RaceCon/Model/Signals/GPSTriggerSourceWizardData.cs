using System;
using System.Linq;

using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Wizard data for a GPS lap trigger: its input channels, fudge factor, detection ranges and
	/// per-entry parameters.
	/// </summary>
	internal sealed class GPSTriggerSourceWizardData : WizardData
	{
		/// <summary>
		/// Number of input channels (from 1:LaptriggerValid up to 14:StartupTime).
		/// <para/>
		/// The first blocks are mandatory, they will be generated correctly although there is no correspond layout item.
		/// </summary>
		private const int InputChannelsCount = 14;

		/// <summary>
		/// Create new set of data with default value.
		/// </summary>
		/// <param name="gpsTriggerSource"> the GPSTriggerSource object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal GPSTriggerSourceWizardData(GPSTriggerSource gpsTriggerSource, BoxElement be)
			: base(gpsTriggerSource, be)
		{
			// Initialize default parameters.
			int parameterArraySize = gpsTriggerSource.GetParameterArraySize((Devices.Platform)Device);
			// One Parameter is repeated for every entry; if Parameter is a struct, each array
			// element is its own copy.
			var parameter = new GpsTriggerMain.Parameter
			{
				DetRange = 20.0f
			};
			// The array size follows the device, so it is rebuilt here even for an existing
			// source.
			Parameters = Enumerable.Repeat(parameter, parameterArraySize).ToArray();

			// Apply parameters from existing source
			var gpsTriggerMain = gpsTriggerSource.getDirectBoxElement<GpsTriggerMain>();
			if (gpsTriggerMain != null)
			{
				// The stored channel list is used as it is, so its length can differ from the 14
				// used for a new source.
				InChannels = gpsTriggerSource.getDirectBoxElementList<Transformations.ChannelRef>().ConvertAll(
					x => x.Channel).ToArray();
				FudgeFactor = gpsTriggerMain.FudgeFactor;
				MacroDetectionRange = gpsTriggerMain.MacroDetRange.ToArray();

				// Copies at most parameterArraySize entries: a longer stored list is cut short and
				// a shorter one keeps the defaults in the remaining entries.
				int elementCount = Math.Min(parameterArraySize, gpsTriggerMain.Parameters.Length);
				Array.Copy(gpsTriggerMain.Parameters, Parameters, elementCount);
			}
			else
			{
				InChannels = new Channel[InputChannelsCount];
				// The detection range size depends on the device, and each entry defaults to 20.
				MacroDetectionRange = Enumerable.Repeat(20.0f, gpsTriggerSource.GetDetectionRangeArraySize((Devices.Platform)Device)).ToArray();
			}
		}

		/// <summary>
		/// Input channels: every block corresponds to a row of the ui boxwizard.
		/// </summary>
		internal Channel[] InChannels;

		// These values are defaulted in the ctor.
		/// <summary>
		/// FudgeFactor will be scaled to (1 -> 65535)
		/// <para/>
		/// default 1,
		/// <para/>
		/// valid [0.1,6.5535].
		/// </summary>
		internal float FudgeFactor = 1;

		/// <summary>
		/// Only set in the constructor; its length follows either the stored data or the device.
		/// </summary>
		internal float[] MacroDetectionRange;

		/// <summary>
		/// Always parameterArraySize long once the constructor finishes.
		/// </summary>
		internal GpsTriggerMain.Parameter[] Parameters;
	}
}
