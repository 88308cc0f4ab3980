namespace RaceCon.Model.Signals
{
	using RaceCon.Model.Signals.Transformations;

	/// <summary>
	/// Wizard data for display page switching: the up, down and max-pages channels, edge flags, a
	/// page count and wrap-around.
	/// </summary>
	internal sealed class DisplaySwitchWizardData : WizardData
	{
		/// <summary>
		/// Each element is optional in edit mode; a missing one leaves its property at the default
		/// value.
		/// </summary>
		internal DisplaySwitchWizardData(DisplaySwitchSource pageSwitchSource, BoxElement element)
			: base(pageSwitchSource, element)
		{
			if (IsEditMode())
			{
				// Ensures that this pin has a PageUpChannelRef. If it
				// doesn't have one we just leave it alone.
				var pageUp = pageSwitchSource.getDirectBoxElement<PageUpChannelRef>();
				if (pageUp != null)
				{
					SignalSourcePageUp = pageUp.Channel;
				}

				// Ensures that this pin has a PageDownChannelRef. If it
				// doesn't have one we just leave it alone.
				var pageDown = pageSwitchSource.getDirectBoxElement<PageDownChannelRef>();
				if (pageDown != null)
				{
					SignalSourcePageDown = pageDown.Channel;
				}
				
				// Ensures that this pin has a PageUpSignalEdge. If it
				// doesn't have one we just leave it alone.
				var pageUpSignalEdge = pageSwitchSource.getDirectBoxElement<PageUpSignalEdge>();
				if (pageUpSignalEdge != null)
				{
					SignalPageUpRising = pageUpSignalEdge.RisingEdge;
				}

				// Ensures that this pin has a PageDownSignalEdge. If it
				// doesn't have one we just leave it alone.
				var pageDownSignalEdge = pageSwitchSource.getDirectBoxElement<PageDownSignalEdge>();
				if (pageDownSignalEdge != null)
				{
					SignalPageDownRising = pageDownSignalEdge.RisingEdge;
				}

				// MaxPagesCount is read only when a MaxPages channel exists, so a stored count
				// without that channel is ignored.
				var maxPages = pageSwitchSource.getDirectBoxElement<MaxPagesChannelRef>();
				if (maxPages != null)
				{
					SignalSourceMaxPages = maxPages.Channel;

						var maxPagesCount = pageSwitchSource.getDirectBoxElement<MaxPagesCount>();
						if (maxPagesCount != null)
						{
							MaxPages = maxPagesCount.MaxPages;
						}
					}

				// Wrap-around is checked last so that it can clear a page-down channel that was
				// loaded above.
				var wrapAround = pageSwitchSource.getDirectBoxElement<WrapAround>();
				if (wrapAround != null)
				{
					DisplaySwitchDoesWrapAround = wrapAround.DoesWrapAround;

					// With wrap-around only page up is used, so page down is dropped.
					if (DisplaySwitchDoesWrapAround)
				{
						// Page Down Source n/a if Switch Does Wrap Around is True
						SignalSourcePageDown = null;
					}
				}
			}
			else
			{
				// A new switch gets 12 pages and wraps around, so it has no page-down source.
				MaxPages = 12;
				DisplaySwitchDoesWrapAround = true;

				// Page Down Source n/a if Switch Does Wrap Around is True
				SignalSourcePageDown = null;
			}
		}

		/// <summary>
		///		Gets or sets the <see cref="Channel"/> containing the signal that indicates "Page Up".
		/// </summary>
		internal Channel SignalSourcePageUp { get; set; }

		/// <summary>
		///		Gets or sets the <see cref="Channel"/> containing the signal that indicates "Page Down".
		/// </summary>
		internal Channel SignalSourcePageDown { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="Channel"/> that contains an optional signal, which defines
		/// the number of pages.
		/// </summary>
		internal Channel SignalSourceMaxPages { get; set; }

		/// <summary>
		/// Gets or sets the number of pages that must be displayed.
		/// </summary>
		internal int MaxPages { get; set; }

		/// <summary>
		/// Gets or sets the value that defines if the switch will wrap around when reaching the
		/// end or the beginning of the page list.
		/// </summary>
		internal bool DisplaySwitchDoesWrapAround { get; set; }

		/// <summary>
		/// Gets or sets the value that defines if the "PageUp" signal will be active on level (true) or edge (false).
		/// </summary>
		internal bool SignalPageUpRising { get; set; }

		/// <summary>
		/// Gets or sets the value that defines if the "PageDown" signal will be active on level (true) or edge (false).
		/// </summary>
		internal bool SignalPageDownRising { get; set; }
	}
}
