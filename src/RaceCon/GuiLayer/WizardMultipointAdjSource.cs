/*
 * Two wizard dialogs. The first builds or edits a multipoint adjustment source on an analog pin.
 * Its constructor wraps the source and box element in wizard data. It then registers an optional
 * pin-selection panel, the adjustment panel and the analog panel, linked by type-name navigation
 * targets. Its overrides create the source and queue one undoable action list that adds it under
 * the pin. The second dialog edits an existing pin through a single analog pin panel and writes
 * the wizard data back to the pin only when closed with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;

using RaceCon.Model;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.GuiLayer {

    #region - WizardMultipointAdjSource -

/// <summary>
/// Implements the Wizard Dialog used for definition of a multipoint adjustment source implementation.
/// </summary>
    internal sealed class WizardMultipointAdjSource : WizardMeasurementSourceBase {

        // Panels
        private readonly PanelMultiPointAdjSource mPanel2;
        private readonly PanelAnalogSource mPanel3;

        #region - Construction & Destruction -
        // ===========================

        public WizardMultipointAdjSource(MultipointAdjSource multipointAdjSource, BoxElement be):
                base(new MultipointAdjSourceWizardData(multipointAdjSource, be)) {
            // The same wizard data drives the header image, the title and the panel choice below,
            // so every later step reads the controller's copy rather than the constructor
            // arguments.
            WizardData wizardData = mController.WizardData as WizardData;
            HeaderImage = (wizardData as MultipointAdjSourceWizardData).MeasSource.getImageSmall3D();

            // dialog title setup
            Text = "Multipoint Adjustment Wizard";
            // Example: in edit mode for a source named "Adj1" the title becomes "Multipoint
            // Adjustment Wizard - Edit Adj1"; otherwise it becomes "Multipoint Adjustment Wizard -
            // Add New".
            Text = Text + (wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New");

            // create user panels
            mPanel2 = new PanelMultiPointAdjSource();
            mPanel3 = new PanelAnalogSource(mController);

            // create navigation targets
            if (wizardData.Device != null || wizardData.Pin == null) {
                PanelPinAnalog panel1 = new PanelPinAnalog(true);
                // Navigation targets are full type names as strings, so they must match the exact
                // type of the panel being linked to, or navigation will not find it.
                panel1.NavigateNextTarget = typeof(PanelMultiPointAdjSource).ToString();
                mPanel2.NavigatePreviousTarget = typeof(PanelPinAnalog).ToString();
                mController.AddPanel(panel1);
            }
            // The adjustment panel always leads on to the analog panel, whether or not the pin
            // panel was added before it.
            mPanel2.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            mPanel3.NavigatePreviousTarget = typeof(PanelMultiPointAdjSource).ToString();

            // Panels are registered in navigation order, so the optional pin panel, added inside
            // the branch above, precedes these two.
            mController.AddPanel(mPanel2);
            mController.AddPanel(mPanel3);
        }

        #endregion Construction & Destruction


        #region - Specific Methods of the generic WizardMeasurementSourceBase<PanelMultiPointAdjSource> class -
        // ==========================

        // methods required by Template Method Pattern
        private protected override MeasurementSourceBase createSource(string name, string description) {
            MultipointAdjSourceWizardData wizardData = mController.WizardData as MultipointAdjSourceWizardData;

            // create transformation
            MultipointAdjSource multipointAdjSource = new MultipointAdjSource(
                                    wizardData, wizardData.TypeSet, name, description);

            List<ICmd> cmdList = new List<ICmd>();
            // The new source is attached to the pin returned by GetParentFromMeasurementSource, so
            // the wizard data must hold a pin by this point.
            cmdList.Add(new CmdAddNode(GetParentFromMeasurementSource(wizardData), multipointAdjSource, -1));

            // The analog pin commands are appended to the same list, so adding the source and
            // changing the pin form one undo step.
            getAnalogPinCommands(wizardData, cmdList);

            // The undo label is built from the source name and the pin's log name, for example
            // "Add Adj1 to " followed by that log name.
            CmdStack.add(new CmdActionList(cmdList, "Add " + name + " to " + wizardData.Pin.getLogMessageName()),
                         true);

            return multipointAdjSource;
        }


        /// <summary>
        /// Create a template source.
        /// </summary>
        /// <returns>
        /// The template source.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource() {
            MultipointAdjSourceWizardData wizardData = mController.WizardData as MultipointAdjSourceWizardData;

            // create template transformation
            return new MultipointAdjSource(wizardData, wizardData.TypeSet);
        }
		

        // on closing the dialog
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // If the base handler already vetoed closing, its decision stands and neither panel is
            // asked.
            if (e.Cancel) {
                return;
            }
            // Cancel asks the adjustment panel whether the user really wants to leave, while OK
            // asks the last (analog) panel whether it can finish; either answer of no keeps the
            // dialog open.
            if (DialogResult == DialogResult.Cancel) {
                e.Cancel = !mPanel2.wantToCancel();
            } else if (DialogResult == DialogResult.OK) {
                e.Cancel = !mPanel3.wantToFinish();
            }
        }

        /// <summary>
        /// Sources of this wizard live directly under the pin, unlike computed channels, which hang
        /// under a container of the device.
        /// </summary>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Pin;
        }

        #endregion
    }
	#endregion


    #region - WizardPinConfigDlg -

    public sealed class WizardPinConfigDlg : WizardForm {

        #region - Construction & Destruction -
        // ===========================

        public WizardPinConfigDlg(Pin pin): base(new AnalogSourceWizardData(pin)) {
            InitializeComponent();
            HeaderImage = pin.getImageSmall3D();

            // dialog title setup
            Text = "Pin Configuration Wizard";
            Text = Text + " - Edit " + pin.Name;

            PanelPinAnalog panel1 = new PanelPinAnalog(false);

            // With only one panel there is nowhere to navigate, so all three navigation buttons
            // start disabled.
            NavigatePrevious.Enabled = false;
            NavigateNext.Enabled = false;
            NavigateFinish.Enabled = false;

            mController.AddPanel(panel1);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The wizard is started on load rather than in the constructor, beginning at panel
            // index 0, the single pin panel.
            mController.StartWizard(0);
        }

        public void RunWizard()
        {
            // The dialog is owned by the open form named "MainView", and the pin is changed only
            // when the result is OK.
            if (ShowDialog(Application.OpenForms["MainView"]) == DialogResult.OK) {
                try {
                    // The wait cursor is reset in the finally block, so it is restored even if
                    // updating the pin throws.
                    Cursor.Current = Cursors.WaitCursor;

                    UpdatePin();
                } finally {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void UpdatePin() {
            WizardData wd = mController.WizardData as WizardData;

            // The pin copies its new configuration from the edited wizard data.
            wd.Pin.updateFromWizard(wd);
        }
        #endregion Construction & Destruction


        #region - Component Designer generated code -
        // ===========================


        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Text = "WizardPinConfigDlg";
        }
        #endregion Component Designer generated code
    }
	#endregion

}
