/*
 * Base wizard form for creating or editing measurement sources. runWizard shows the dialog modally
 * and, on OK, either writes the edits into the existing source or runs createMeasurementSource.
 * For a non-computed source without a pin, createMeasurementSource first asks for a pin, then
 * shows a channel dialog that previews CreateTemplateSource, and finally calls createSource with
 * the chosen name and description. Subclasses supply createSource, CreateTemplateSource and
 * GetParentFromMeasurementSource, or override createMeasurementSource outright; the base versions
 * throw. On load in edit mode, the start panel and focus control are chosen by matching the edited
 * transformation's type against control Tags.
 */
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public class WizardMeasurementSourceBase : WizardForm
    {
        /// <summary>
        /// Index of the panel StartWizard opens; it stays 0 unless setSelection finds a matching
        /// panel in edit mode.
        /// </summary>
        protected int mWizardStartIndex;
        /// <summary>
        /// Control focused after the wizard starts. In edit mode getControl sets it; in add mode it
        /// is the first panel's FocusedControl.
        /// </summary>
        protected Control mControlToFocus = null;

        /// <summary>
        /// Parameterless constructor that passes no wizard data and skips InitializeComponent.
        /// </summary>
        internal WizardMeasurementSourceBase() : base()
        {
        }

        private protected WizardMeasurementSourceBase(SensorWizardData wizardData)
            : base(wizardData)
        {
            InitializeComponent();
        }

        #region Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Stops before the wizard-data casts and panel access when the form is hosted in the
            // designer.
            if (DesignMode) return;

            SensorWizardData wizData = WizardData as SensorWizardData;
            
            if (wizData.IsEditMode())
            {
                setSelection(wizData.TransformationItem);
            }
            else
            {
                // Panels[0] must be a PanelWizardBase; in add mode the wizard starts at index 0,
                // so its preferred control receives focus.
                mControlToFocus = ((PanelWizardBase) Controller.Panels[0]).FocusedControl;
            }

            // StartWizard runs before focusing, so the focused control belongs to the panel being
            // shown.
            mController.StartWizard(mWizardStartIndex);
            if (mControlToFocus != null)
            {
                mControlToFocus.Select();
                mControlToFocus.Focus();
            }
        }

        private protected virtual BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Subclasses that use the base createMeasurementSource must override this method,
            // because it is also called to build the channel dialog.
            throw new NotImplementedException("GetParentFromMeasurementSource must be overridden");
        }

        private protected virtual Boolean ValidatePinSettings(WizardData wizData)
        {
            return true;
        }

        public void runWizard()
        {
            // A cancelled dialog changes nothing. In the finally block the wait cursor is restored
            // even if the create or update throws.
            if (ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if ((Controller.WizardData as SensorWizardData).IsEditMode())
                    {
                        updateMeasurementSource();
                    }
                    else
                    {
                        createMeasurementSource();
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        void setSelection(TransformationItem item)
        {
            // Panels are scanned from last to first, so when several panels hold a matching
            // control, the highest index wins. When nothing matches, neither mWizardStartIndex nor
            // mControlToFocus changes.
            for (int i = mController.Panels.Count - 1; i >= 0; i--)
            {
                if (getControl(mController.Panels[i] as PanelWizardBase, item))
                {
                    mWizardStartIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Collects the descendants of control with ControlsHelper.getChilds and checks them in
        /// reverse order. It picks the first control whose Tag is a Type equal to the item's
        /// runtime type or a base class of it, so an item of a class derived from a tagged type
        /// matches that tag. Interfaces in a Tag never match, because IsSubclassOf covers classes
        /// only. As a side effect it sets mControlToFocus on a match.
        /// </summary>
        bool getControl(Control control, TransformationItem item)
        {
            Type itemImplType = item.GetType();
            List<Control> pagesList = new List<Control>();
            ControlsHelper.getChilds(control, pagesList);

            for (int i = pagesList.Count - 1; i >= 0; i--)
            {
                Control control_i = (pagesList[i] as Control);
                if (control_i.Tag is Type control_i_Type)
                {
                    if (itemImplType == control_i_Type || itemImplType.IsSubclassOf(control_i_Type))
                    {
                        mControlToFocus = control_i;
                        return true;
                    }
                }
            }
            return false;
        }

        private protected virtual MeasurementSourceBase createMeasurementSource()
        {
            SensorWizardData wizData = Controller.WizardData as SensorWizardData;

            // Returns null when the wizard data is not a SensorWizardData.
            if (wizData == null) return null;

            // start pin selection for analog measurement sources if not added
            if (!wizData.isComputedSource() && (wizData.Pin == null))
            {
                // A cancelled pin dialog leaves Pin null, and the next check then returns null.
                using (PinSelectDlg dlg = new PinSelectDlg(wizData))
                {
                    if (DialogResult.OK == dlg.ShowDialog(TaskDialog.MainFormHandle))
                    {
                        wizData.Pin = dlg.SelectedPin;
                    }
                }
            }

            // no pin and no computed source ?
            if (!wizData.isComputedSource() && (wizData.Pin == null)) return null;

            // Reached only with a pin or a computed source. The subclass template may be null, in
            // which case the existing MeasSource is shown instead.
            MeasurementSourceBase templateSource = CreateTemplateSource();

            // The parent from the subclass tells the channel dialog where the new channel will go;
            // cancelling it returns null before createSource runs.
            using (CreateChannelDlg dlg = new CreateChannelDlg((BoxElement)templateSource ?? wizData.MeasSource, GetParentFromMeasurementSource(wizData)))
            {
                dlg.Text = "Create channel on " + wizData.Device.Name;
                if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                {
                    return null;
                }
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // The subclass may return null, for example when it finds no container; only a
                    // non-null source is selected.
                    MeasurementSourceBase measSource = createSource(dlg.ChannelName, dlg.ChannelDescription);
                    if (measSource != null)
                    {
                        measSource.selectedBoxElement(this, measSource);
                    }

                    return measSource;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Adds the vehicle source under its vehicle and links the given Ecu to its ConfigDevice
        /// reference. Both commands go into one CmdActionList, so a single undo removes both. The
        /// source is then selected. vms must expose a SimpleReference named ConfigDevice.
        /// </summary>
        private protected void AddMeasurementSource(VehicleMeasurementSource vms, Ecu cfgDevice)
        {
            String cmdDesc = "Add " + vms.GetTypeDisplayName() + " \"" + vms.Name + "\"";

            SimpleReference cfgDev2Vms = vms.GetByName<SimpleReference>("ConfigDevice");

            List<Common.ICmd> commands = new List<Common.ICmd>()
            {
                new CmdAddNode(vms.getVehicle(), vms),
                new CmdAddLink(cfgDevice, cfgDev2Vms),
            };

            CmdStack.add(new CmdActionList(commands, cmdDesc), true);

            vms.selectedBoxElement(this, vms);
        }

        private protected void updateMeasurementSource()
        {
            WizardData wizardData = Controller.WizardData as WizardData;
            // The edit path hands the wizard data to the existing source; no command is pushed
            // here.
            wizardData.MeasSource.updateFromWizard(wizardData);
        }

        private protected virtual MeasurementSourceBase createSource(string name, string description)
        {
            // Called by createMeasurementSource after the channel dialog; subclasses that rely on
            // that flow must override it.
            throw new ApplicationException("createSource must be overridden");
        }

        private protected virtual MeasurementSourceBase CreateTemplateSource()
        {
            throw new NotImplementedException("CreateTemplateSource must be overridden");
        }

        /// <summary>
        /// Appends a CmdValueChanged for each pin setting to commandList and does not execute any
        /// of them. Pull-up, LVDT frequency and voltage, and range monitoring are added only when
        /// they differ from the wizard values. Signal type is added whenever an InputDual exists.
        /// Gain and offset are added whenever their wizard strings are non-null, after
        /// EnumDesc.GetValue converts them. Nothing is added without a pin. wizardData must be an
        /// AnalogSourceWizardData once any of these elements is present.
        /// </summary>
        private protected static void getAnalogPinCommands(WizardData wizardData, List<Common.ICmd> commandList)
        {
            // Adding channel pin commands
            AnalogSourceWizardData anWizardData = (wizardData as AnalogSourceWizardData);
            Pin pin = wizardData.Pin;
            if (pin == null) return;

            PinPullUp pinPullUp = pin.getBoxElement<PinPullUp>();
            // The pull-up is found with getBoxElement, while the other elements below use
            // getDirectBoxElement on the pin.
            if (pinPullUp != null && pinPullUp.Value != anWizardData.PullUpValue)
                commandList.Add(new CmdValueChanged(pinPullUp, "Value", pinPullUp.Value, anWizardData.PullUpValue));

            InputDual dualMeasurementTransformation = pin.getDirectBoxElement<InputDual>();
            if (dualMeasurementTransformation != null)
                commandList.Add(new CmdValueChanged(dualMeasurementTransformation, "SignalType", dualMeasurementTransformation.SignalType, anWizardData.SignalType));

            ElectricalGainPL pinGain = pin.getDirectBoxElement<ElectricalGainPL>();
            if (pinGain != null && anWizardData.ElectricalGainStr != null)
                commandList.Add(new CmdValueChanged(pinGain, "Gain", pinGain.Gain, EnumDesc.GetValue<ElectricalGainPL.GainTypePL>(anWizardData.ElectricalGainStr)));

            ElectricalOffsetPL pinOffset = pin.getDirectBoxElement<ElectricalOffsetPL>();
            if (pinOffset != null && anWizardData.ElectricalOffsetStr != null)
                commandList.Add(new CmdValueChanged(pinOffset, "Offset", pinOffset.Offset, EnumDesc.GetValue<ElectricalOffsetPL.ElectricalOffsetTypePL>(anWizardData.ElectricalOffsetStr)));

            LVDTProps lvdt = pin.getDirectBoxElement<LVDTProps>();
            if (lvdt != null)
            {
                if (lvdt.Freq != anWizardData.LVDTFreq)
                    commandList.Add(new CmdValueChanged(lvdt, "Freq", lvdt.Freq, anWizardData.LVDTFreq));

                if (lvdt.Voltage != anWizardData.LVDTVoltage)
                    commandList.Add(new CmdValueChanged(lvdt, "Voltage", lvdt.Voltage, anWizardData.LVDTVoltage));
            }

            Platform eParent = wizardData.Device as Platform;
            // Range monitoring is considered only when the device is a Platform that reports
            // support for it; comparing with true treats a non-Platform device as unsupported.
            if (eParent?.supportsDiagRangeMonitoring() == true)
            {
                PinAnalogBase pinAna = pin as PinAnalogBase;
                // Only analog pins carry RangeMon, so other pin types are skipped.
                if (pinAna != null && anWizardData.RangeMon != pinAna.RangeMon)
                    commandList.Add(new CmdValueChanged(pinAna, "RangeMon", pinAna.RangeMon, anWizardData.RangeMon));
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WizardMeasurementSourceBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(584, 441);
            this.MinimumSize = new System.Drawing.Size(600, 550);
            this.Name = "WizardMeasurementSourceBase";
            this.Text = "Northwind Sensor Wizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Vom Komponenten-Designer generierter Code

        #endregion Windows Form Designer generated code
    }
}
