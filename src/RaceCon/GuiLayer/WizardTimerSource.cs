/*
 * A wizard that builds or edits a timer computed channel with one timer panel. It places new
 * timers in the computed channels container of the device rather than under a pin.
 */
using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;

using GardeVik;
using App.Properties;

namespace RaceCon.GuiLayer {
	#region - WizardTimerSource -

/// <summary>
/// Implements the Wizard Dialog used for definition of a timer computed channel.
/// </summary>
	internal sealed class WizardTimerSource : WizardMeasurementSourceBase {

		#region - Construction & Destruction -
		// ===========================

		public WizardTimerSource(TimerSource timerSource, BoxElement be):
			base(new TimerSourceWizardData(timerSource, be)) {
			WizardData wizardData = mController.WizardData as WizardData;
			// The header image comes from the source held in the wizard data.
			HeaderImage = wizardData.MeasSource.getImageSmall3D();

			// dialog title setup
			Text = Resources.strTimerWizard;
			// The title parts come from localized resources, with either an edit suffix plus the
			// source name or an add suffix.
			Text = Text + (wizardData.IsEditMode() ? Resources.strDashEdit + wizardData.MeasSource.Name :
					Resources.strDashAddNew);

			PanelTimerSource panel = new PanelTimerSource();
			// This is the only panel, so there are no navigation targets to link.
			mController.AddPanel(panel);
		}
		#endregion


		#region - Specific Methods of the generic WizardMeasurementSourceBase<PanelTimerSource> class -
		// ======================


		// methods required by Template Method Pattern
		private protected override MeasurementSourceBase createSource(string name, string description)
		{
			TimerSourceWizardData wizardData = mController.WizardData as TimerSourceWizardData;

			// create transformation
			ComputedChannelsContainer ccc = (ComputedChannelsContainer)GetParentFromMeasurementSource(wizardData);
			// If the device has no computed channels container, nothing is created or queued, and
			// null is returned.
			if (ccc != null) {
				TimerSource timerSource = new TimerSource(wizardData, name, description);

				// The add command goes to the undo stack on its own, without an action list or
				// label.
				CmdStack.add(new CmdAddNode(ccc, timerSource, -1), true);

				return timerSource;
			}

			return null;
		}


		/// <summary>
		/// Create a template source.
		/// </summary>
		/// <returns>
		/// The template source.
		/// </returns>
		private protected override MeasurementSourceBase CreateTemplateSource() {
			TimerSourceWizardData wizardData = mController.WizardData as TimerSourceWizardData;

			// create template transformation
			return new TimerSource(wizardData);
		}

		private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
		{
			// The device must be set, because the container is looked up directly beneath it.
			return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
		}

		#endregion
	}
	#endregion

}
