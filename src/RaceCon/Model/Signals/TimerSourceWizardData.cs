using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Wizard data for a timer: its mode, its time, and three input channels, each with an edge
	/// flag.
	/// </summary>
	internal sealed class TimerSourceWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="timerSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal TimerSourceWizardData(TimerSource timerSource, BoxElement be)
			: base(timerSource, be)
		{
			// The existing timer is detected by TimerMain being present, not by IsEditMode.
			var main = timerSource.getDirectBoxElement<TimerMain>();

			if (main!=null)
			{
				Mode = main.Mode;
				Time = main.Time;
				UseExpirationToReset = main.UseExpirationToReset;
				// The array lengths follow the stored references, so they can differ from
				// InputChannelsCount.
				InChannels = timerSource.getDirectBoxElementList<Transformations.ChannelRef>().ConvertAll(
					x => x.Channel).ToArray();
				InEdges = timerSource.getDirectBoxElementList<TimerSource.EdgedChannelRef>().ConvertAll(
					x => x.UseRisingEdge).ToArray();
		}
			else
			{
				// A new timer gets three empty slots, since the first blocks are mandatory.
				InChannels = new Channel[InputChannelsCount];
				InEdges = new bool[InputChannelsCount];
			}
		}

		internal TimerMode Mode;
		internal float Time;
		internal Channel[] InChannels;
		internal bool[] InEdges;
		internal bool UseExpirationToReset = true;

		/// <summary>
		/// Number of input channels (from 1:Trigger up to 3:Reset).
		/// </summary>
		/// <remarks>
		/// The first blocks are mandatory, they will be generated correctly although there is no correspond layout item.
		/// </remarks>
		private const int InputChannelsCount = 3;
	}
}
