using System;


using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;

using App.Properties;

namespace RaceCon.GuiLayer
{
	#region - WizardPLGroupAdjustmentSourceChannel -

/// <summary>
/// Class to implement the dialog for configuring an adjustment channel row (the transformation is contained in
/// a PLGroupAdjustmentChannelSource element, whereas the whole transformation with all adjustment channels of
/// the A2L PLGrouAdjustment is implemented by the PLGroupAdjustmentSource element). Therefore, this dialog
/// implements the second step in a two-step process of defining an adjustment channel: First the adjustment
/// source JSON file is read, then each adjustment channel signal row is configured.
/// </summary>
	internal sealed class WizardPLGroupAdjustmentSourceChannel: WizardMeasurementSourceBase
	{

		// Panels
		private readonly PanelPLGroupAdjustmentSourceChannel mPanel1;

		#region - Construction & Destruction -
		// ===========================

	public WizardPLGroupAdjustmentSourceChannel(PLGroupAdjustmentChannelSource adjustChannelSource,
		                                            BoxElement device):
			base(new PLGroupAdjustmentSourceChannelWizardData(adjustChannelSource, device)) {
			
			// The base constructor put the wizard data into the controller; it is read back for
			// the title.
			WizardData wizardData = mController.WizardData as RaceCon.Model.Signals.WizardData;
			HeaderImage = adjustChannelSource.getImageSmall2D();

			// dialog title setup

			Text = Resources.strAdjustmentChannel;
			Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");

			// create user panels
			mPanel1 = new PanelPLGroupAdjustmentSourceChannel(mController);

			// Only one panel is added, so this wizard has no previous or next navigation.
			mController.AddPanel(mPanel1);
		}

		#endregion Construction & Destruction


		#region - Wizard methods -
		// ============================

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// header setup
			HeaderText = "Configure the adjustment channel";
			// Line breaks in the resource text are flattened so the description fits on one header
			// line.
			DescriptionText = Resources.strAdjustmentChannelDesc.Replace("\r\n", " ");

		}


		#endregion Wizard methods
		

		#region - Specific Methods of the generic WizardMeasurementSourceBase<PanelPLGroupAdjustmentSourceChannelWizardData> class -
		// =======================
		
		// methods required by Template Method Pattern
		private protected override MeasurementSourceBase createSource(string name, string description) {

			PLGroupAdjustmentSourceChannelWizardData wizardData = (PLGroupAdjustmentSourceChannelWizardData)mController.WizardData;
			// The cast assumes the device holds a ComputedChannelsContainer. If it does not, a
			// null parent is passed to CmdAddNode.
			ComputedChannelsContainer ccc = (ComputedChannelsContainer)GetParentFromMeasurementSource(wizardData);

			// create transformation
			PLGroupAdjustmentChannelSource adjustChannelSource = new PLGroupAdjustmentChannelSource(
				                                   wizardData, name, description);
			
			// The channel is added to the device's computed-channels container, not to a pin. It
			// is recorded as a single undoable command.
			CmdStack.add(new CmdAddNode(ccc, adjustChannelSource, -1), true);

			return adjustChannelSource;
		}

		
		
		/// <summary>
		/// Create a template source.
		/// </summary>
		/// <returns>
		/// The template source.
		/// </returns>
		private protected override MeasurementSourceBase CreateTemplateSource() {

			PLGroupAdjustmentSourceChannelWizardData wizardData = (PLGroupAdjustmentSourceChannelWizardData) mController.WizardData;

			// create template transformation
			return new PLGroupAdjustmentChannelSource(wizardData);
		}

		private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
		{
			// Adjustment channels belong to the device's computed-channels container. This needs
			// Device to be non-null.
			return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
		}

        #endregion


    }
	#endregion
}
