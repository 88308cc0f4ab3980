using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using ComputedChannelsContainer = RaceCon.Model.Signals.ComputedChannelsContainer;
using Environment = System.Environment;
using Transformations = RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer
{
    #region Sensor

    /// <summary>
    /// Wizard for adding a Ixdalin sensor to a pin. One wizard hosts the panels for every source
    /// kind the sensor can turn into, and the runtime type of the wizard data decides which kind is
    /// built.
    /// </summary>
    internal sealed class WizardIxdalinSensor : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardIxdalinSensor"/> class.
        /// </summary>
        /// <param name="ixdalinSensorSource">
        /// The Ixdalin sensor source.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardIxdalinSensor(IxdalinSensorSource ixdalinSensorSource, BoxElement be)
            : base(new SensorWizardData(ixdalinSensorSource, be))
        {
            // This cast relies on the base constructor having stored the SensorWizardData passed
            // in above.
            var wizardData = mController.WizardData as SensorWizardData;

            // configure wizard
            this.Text = "Ixdalin Sensor Wizard";
            this.HeaderImage = wizardData.MeasSource.getImageSmall3D();

            var panelSensor = new PanelBoschSensor();
            var panelSensorType = new PanelBoschSensorType(this.Controller);
            var panelCharCurveSource = new PanelCharCurveSource();
            var panelMultiPointAdjSource = new PanelMultiPointAdjSource();
            var panelSensOffsetSource = new PanelSensOffsetSource();
            var panelAnalogSource = new PanelAnalogSource(this.Controller);
            var panelRevolutionSource = new PanelRevolutionSource();
            var panelVelocitySource = new PanelVelocitySource();
            var panelGroupAdjustmentSource = new PanelGroupAdjustmentSource();

            // panel navigation
            panelSensorType.NavigatePreviousTarget = typeof(PanelBoschSensor).ToString();
            // Navigation targets are panel type names, so every target named here must also be
            // registered with the controller below. Using typeof keeps the strings in step if a
            // panel class is renamed.
            panelCharCurveSource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();
            panelCharCurveSource.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            panelMultiPointAdjSource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();
            panelMultiPointAdjSource.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            panelSensOffsetSource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();
            panelSensOffsetSource.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            panelRevolutionSource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();
            panelVelocitySource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();
            panelGroupAdjustmentSource.NavigatePreviousTarget = typeof(PanelBoschSensorType).ToString();

            // Every panel that is the target of a navigation link must be registered here, or that
            // link leads nowhere.
            this.mController.AddPanel(panelSensor);
            this.mController.AddPanel(panelSensorType);
            this.mController.AddPanel(panelCharCurveSource);
            this.mController.AddPanel(panelMultiPointAdjSource);
            this.mController.AddPanel(panelSensOffsetSource);
            this.mController.AddPanel(panelAnalogSource);
            this.mController.AddPanel(panelRevolutionSource);
            this.mController.AddPanel(panelVelocitySource);
            this.mController.AddPanel(panelGroupAdjustmentSource);
        }

        /// <summary>
        /// The create source.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            // The controller's data can be replaced by a more specific WizardData subclass while
            // the wizard runs. The checks below go from that runtime type, not from the
            // SensorWizardData the wizard was built with.
            var wizardData = this.Controller.WizardData as WizardData;
            MeasurementSourceBase src;

            // Each branch matches one concrete wizard-data type. Order matters only if one of
            // these types derives from another, since the first match wins.
            if (wizardData is CharCurveSourceWizardData)
            {
                // check for errors
                PinLVDT pinLvdt = wizardData.Pin as PinLVDT;
                // An LVDT pin cannot take a curve whose X axis is in ohms. This is rejected before
                // any source object is built, so nothing reaches the command stack.
                if (pinLvdt != null && wizardData.XAxisUnit == Common.RcSettings.Default.strDefUnitOhm)
                {
                    TaskDialog.MessageBox(
                        TaskDialog.MainFormHandle, 
                        App.Properties.Resources.strAddIxdalinSensorTitle, 
                        string.Format(App.Properties.Resources.strAddSensorFailedMain, pinLvdt.getLogMessageName()), 
                        App.Properties.Resources.strAddSensorFailedDesc, 
                        TaskDialogButtons.OK, 
                        SysIcons.Error, 
                        false);
                    // A null return means nothing was created and no undo entry was recorded.
                    return null;
                }

                src = new CharCurveSource(wizardData as CharCurveSourceWizardData, wizardData.TypeSet, name, description);
            }
            else if (wizardData is SensOffsetSourceWizardData)
            {
                src = new SensOffsetSource(
                    wizardData as SensOffsetSourceWizardData, 
                    wizardData.TypeSet, 
                    name, 
                    description);
            }
            else if (wizardData is MultipointAdjSourceWizardData)
            {
                src = new MultipointAdjSource(
                    wizardData as MultipointAdjSourceWizardData, 
                    wizardData.TypeSet, 
                    name, 
                    description);
            }
            else if (wizardData is RevolutionSourceWizardData)
            {
                src = new RevolutionSource(
                    wizardData as RevolutionSourceWizardData, 
                    wizardData.TypeSet, 
                    name, 
                    description);
            }
            else if (wizardData is VelocitySourceWizardData)
            {
                src = new VelocitySource(
                    wizardData as VelocitySourceWizardData, 
                    wizardData.TypeSet, 
                    name, 
                    description);
            }
            else if (wizardData is GroupAdjustmentSourceWizardData)
            {
                src = new GroupAdjustmentSource(
                    wizardData as GroupAdjustmentSourceWizardData, 
                    wizardData.TypeSet, 
                    name, 
                    description);
            }
            else
            {
                // Wizard data of any other type produces no source and records no command.
                return null;
            }

            // Pin validation runs after the source object is built but before any command is
            // pushed. If the user declines, the new object is discarded and the model stays as it
            // was.
            if (!this.ValidatePinSettings(wizardData))
            {
                return null;
            }

            // The node addition comes first, then the pin commands from getAnalogPinCommands. Both
            // are wrapped in one CmdActionList, so a single undo removes the sensor and reverts
            // its pin changes together.
            var cmdList = new List<ICmd>();
            cmdList.Add(new CmdAddNode(this.GetParentFromMeasurementSource(wizardData), src));

            WizardMeasurementSourceBase.getAnalogPinCommands(wizardData, cmdList);

            // The undo entry text reads "Add <name> to <pin log name>", so the data must hold a
            // pin by this point.
            CmdStack.add(new CmdActionList(cmdList, "Add " + name + " to " + wizardData.Pin.getLogMessageName()), true);

            return src;
        }

        /// <summary>
        /// The create template source.
        /// </summary>
        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            // The template source is built with the type-set only. It gets no name and is not
            // added to the tree or the command stack.
            var wizardData = this.Controller.WizardData as WizardData;

            var charCurveData = wizardData as CharCurveSourceWizardData;
            if (charCurveData != null)
            {
                return new CharCurveSource(charCurveData, charCurveData.TypeSet);
            }

            var mSensOffsetSourceWizardData = wizardData as SensOffsetSourceWizardData;
            if (mSensOffsetSourceWizardData != null)
            {
                return new SensOffsetSource(mSensOffsetSourceWizardData, mSensOffsetSourceWizardData.TypeSet);
            }

            var data = wizardData as MultipointAdjSourceWizardData;
            if (data != null)
            {
                return new MultipointAdjSource(data, data.TypeSet);
            }

            var sourceWizardData = wizardData as RevolutionSourceWizardData;
            if (sourceWizardData != null)
            {
                return new RevolutionSource(sourceWizardData, sourceWizardData.TypeSet);
            }

            var velocitySourceWizardData = wizardData as VelocitySourceWizardData;
            if (velocitySourceWizardData != null)
            {
                return new VelocitySource(velocitySourceWizardData, velocitySourceWizardData.TypeSet);
            }

            var adjustmentSourceWizardData = wizardData as GroupAdjustmentSourceWizardData;
            if (adjustmentSourceWizardData != null)
            {
                return new GroupAdjustmentSource(adjustmentSourceWizardData, adjustmentSourceWizardData.TypeSet);
            }

            // Data of an unmatched type yields no template.
            return null;
        }

        /// <summary>
        /// The get parent from measurement source.
        /// </summary>
        /// <param name="wizardData">
        /// The wizard data.
        /// </param>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Sensors hang directly under their pin in the box-element tree.
            return wizardData.Pin;
        }

        /// <summary>
        /// The validate pin settings.
        /// </summary>
        /// <param name="wizData">
        /// The wiz data.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private protected override bool ValidatePinSettings(WizardData wizData)
        {
            // The pull-up check applies only when the Ixdalin sensor has at least one definition.
            // Otherwise the pin settings are accepted unchanged.
            if (wizData != null && wizData.IxdalinSensor.SensorDefinitionList.Count > 0)
            {
                // The user is asked only when the pin already carries a measurement source
                // directly. A free or missing pin never triggers the question.
                if (wizData.Pin == null || wizData.Pin.getDirectBoxElement<MeasurementSource>() == null)
                {
                    // value could be changed without dialog top be shown!
                    return true;
                }

                // SensorIndex must be a valid index into SensorDefinitionList here. Only Count > 0
                // is checked above.
                var sensorDef = wizData.IxdalinSensor.SensorDefinitionList[wizData.SensorIndex];
                var pinPullUp = wizData.Pin != null ? wizData.Pin.getDirectBoxElement<Transformations.PinPullUp>() : null;
                // Expected pull-up: the definition's PullupValue is mapped to the enum when
                // UsePullup is True. False or any other tri-state value means NoPU.
                Transformations.PullUpValue pullupVal = sensorDef.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True
                                                            ? (Transformations.PullUpValue)
                                                              PullUpWizardData.ToPullupEnumValue(
                                                                  sensorDef.SensorDefinition.PullupValue)
                                                            : Transformations.PullUpValue.Off;
                // A pin with no PinPullUp element is never questioned. Only a differing existing
                // value prompts the user.
                if (pinPullUp != null && pinPullUp.Value != pullupVal)
                {
                    string msg = string.Format(
                                     App.Properties.Resources.strPinSettingsMayChangeByIxdalinSensor, 
                                     wizData.Pin.Name, 
                                     Environment.NewLine);
                    DialogResult result = TaskDialog.MessageBox(
                        TaskDialog.MainFormHandle, 
                        Application.ProductName, 
                        App.Properties.Resources.strAddIxdalinSensorTitle, 
                        msg, 
                        App.Properties.Resources.strPinSettingsMayChangFooter, 
                        string.Empty, 
                        string.Empty, 
                        TaskDialogButtons.YesNo, 
                        SysIcons.Warning, 
                        SysIcons.Information);

                    // "No" aborts creation. "Yes" lets creation go on, and the pin pull-up is then
                    // changed to match the sensor.
                    if (result == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Wizard with a single panel that adds a calculated speed channel to the device.
    /// </summary>
    internal sealed class WizardCalculatedSpeed : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardCalculatedSpeed"/> class.
        /// </summary>
        /// <param name="speedCalculated">
        /// The speed calculated.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardCalculatedSpeed(SpeedCalculated speedCalculated, BoxElement be)
            : base(new CalculatedSpeedWizardData(speedCalculated, be))
        {
            this.Text = "Calculated Speed Wizard - Add New";
            this.HeaderImage = (this.Controller.WizardData as CalculatedSpeedWizardData).MeasSource.getImageSmall3D();
            this.mController.AddPanel(new PanelCalculatedSpeed());
        }

        /// <summary>
        /// The create measurement source.
        /// </summary>
        private protected override MeasurementSourceBase createMeasurementSource()
        {
            var wdat = this.Controller.WizardData as CalculatedSpeedWizardData;
            // Name and description always come from resources, so every calculated speed source
            // added here starts with the same name.
            var calcSpeed = new SpeedCalculated(wdat, App.Properties.Resources.strSpeedCalc, App.Properties.Resources.strSpeedCalcDesc);

            // add new node to structure
            this.AddMeasurementSource(calcSpeed, wdat.Device as Ecu);

            return calcSpeed;
        }
    }

    /// <summary>
    /// The char curve source wizard.
    /// </summary>
    internal sealed class WizardCharCurveSource : WizardMeasurementSourceBase
    {
        /// <summary>
        /// The m panel 2.
        /// </summary>
        private readonly PanelCharCurveSource mPanel2 = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardCharCurveSource"/> class.
        /// </summary>
        /// <param name="charCurveSource">
        /// The char curve source.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardCharCurveSource(CharCurveSource charCurveSource, BoxElement be)
            : base(new CharCurveSourceWizardData(charCurveSource, be))
        {
            var wizardData = mController.WizardData as WizardData;

            HeaderImage = charCurveSource.getImageSmall3D();

            // title of the wizard
            Text = "Characteristic Curve Wizard";
            // In edit mode the title shows the existing source name. Otherwise it ends in " - Add
            // New".
            Text += wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New";

            // "---" marks a source with no sensor template, so template details are appended only
            // when a real template number is set.
            if (wizardData.IsEditMode() && charCurveSource.SensorTemplateBNumber != "---")
            {
                Text += string.Format(" ({0}, {1}, {2})", charCurveSource.SensorTemplate, charCurveSource.SensorTemplateType, charCurveSource.SensorTemplateBNumber);
            }

            // check if there are pins available with support for curve
            var platform = wizardData.Device as Platform;
            // Without a device no pin choice is offered. A frequency pin qualifies only if the
            // platform supports both a curve on frequency pins and hardware selection of the pin
            // frequency. Any non-frequency pin, or none, qualifies.
            bool pinsAvailble = wizardData.Device != null
                                && ((wizardData.Pin is PinFrequency && platform != null && platform.supportsCurveOnFreqPin() && platform.supportsPinFreqHardwareSelection()) || !(wizardData.Pin is PinFrequency));

            var panelAnalog = new PanelAnalogSource(this.Controller);

            mPanel2 = new PanelCharCurveSource();

            // add panel to select a pin
            if (wizardData.Pin == null | pinsAvailble)
            {
                var panelPin = new PanelPinAnalog(true);

                // panel navigation
                panelPin.NavigateNextTarget = typeof(PanelCharCurveSource).ToString();

                mPanel2.NavigatePreviousTarget = typeof(PanelPinAnalog).ToString();

                mController.AddPanel(panelPin);
            }

            // panel navigation
            mPanel2.NavigateNextTarget = typeof(PanelAnalogSource).ToString();
            panelAnalog.NavigatePreviousTarget = typeof(PanelCharCurveSource).ToString();

            mController.AddPanel(mPanel2);
            mController.AddPanel(panelAnalog);
        }

        /// <summary>
        /// The create source.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            var data = this.Controller.WizardData as CharCurveSourceWizardData;

            // check for errors
            PinLVDT pinLvdt = data.Pin as PinLVDT;
            // Same LVDT / ohm-axis restriction as in the Ixdalin wizard, with the dialog owned by
            // this wizard.
            if (pinLvdt != null && data.XAxisUnit == Common.RcSettings.Default.strDefUnitOhm)
            {
                TaskDialog.MessageBox(
                    this, 
                    App.Properties.Resources.strAddCustomSensorTitle, 
                    string.Format(App.Properties.Resources.strAddSensorFailedMain, pinLvdt.getLogMessageName()), 
                    App.Properties.Resources.strAddSensorFailedDesc, 
                    TaskDialogButtons.OK, 
                    SysIcons.Error, 
                    false);
                return null;
            }

            var charCurveSrc = new CharCurveSource(data, data.TypeSet, name, description);

            // The node addition and the pin commands are recorded as one undo step, in that order.
            var l = new List<ICmd>();
            l.Add(new CmdAddNode(this.GetParentFromMeasurementSource(data), charCurveSrc));

            WizardMeasurementSourceBase.getAnalogPinCommands(data, l);

            CmdStack.add(new CmdActionList(l, "Add " + name + " to " + data.Pin.getLogMessageName()), true);

            return charCurveSrc;
        }

        /// <summary>
        /// The create template source.
        /// </summary>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            var data = this.Controller.WizardData as CharCurveSourceWizardData;
            // The template holds only the type-set, with no name, and is not put on the command
            // stack.
            return new CharCurveSource(data, data.TypeSet);
        }

        /// <summary>
        /// The on closing.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // check if other dialog is already cancelling
            base.OnClosing(e);
            if (e.Cancel)
            {
                return;
            }

            // Only a Cancel result consults the curve panel. Its wantToCancel answer decides
            // whether the close goes ahead.
            if (DialogResult == DialogResult.Cancel)
            {
                // ask if dialog should realy be cancelled
                e.Cancel = !this.mPanel2.wantToCancel();
            }
        }

        /// <summary>
        /// The get parent from measurement source.
        /// </summary>
        /// <param name="wizardData">
        /// The wizard data.
        /// </param>
        /// <returns>
        /// The <see cref="BoxElement"/>.
        /// </returns>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Pin;
        }
    }

    /// <summary>
    /// Wizard for a computed characteristic curve, which has no pin. It lives in the device's
    /// computed-channels container.
    /// </summary>
    internal sealed class WizardComputedCharCurveSource : WizardMeasurementSourceBase
    {
        /// <summary>
        /// The m panel 1.
        /// </summary>
        private readonly PanelComputedCharCurveSource mPanel1 = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardComputedCharCurveSource"/> class.
        /// </summary>
        /// <param name="computedCharCurveSource">
        /// The computed char curve source.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardComputedCharCurveSource(ComputedCharCurveSource computedCharCurveSource, BoxElement be)
            : base(new CharCurveSourceWizardData(computedCharCurveSource, be))
        {
            var wizardData = mController.WizardData as WizardData;

            HeaderImage = (wizardData as CharCurveSourceWizardData).MeasSource.getImageSmall3D();

            // title of the wizard
            Text = "Computed Characteristic Curve Wizard";
            Text += wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New";

            mPanel1 = new PanelComputedCharCurveSource();
            var panelSensor = new PanelComputedAnalogSource(this.Controller);

            // panel navigation
            mPanel1.NavigateNextTarget = typeof(PanelComputedAnalogSource).ToString();
            panelSensor.NavigatePreviousTarget = typeof(PanelComputedCharCurveSource).ToString();

            mController.AddPanel(mPanel1);
            mController.AddPanel(panelSensor);
        }

        /// <summary>
        /// The create source.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            var data = this.Controller.WizardData as CharCurveSourceWizardData;
            // A device without a ComputedChannelsContainer gets no source, and nothing is pushed
            // on the command stack.
            var parent = this.GetParentFromMeasurementSource(data) as ComputedChannelsContainer;
            if (parent != null)
            {
                // PinType.None because computed channels are not bound to a hardware pin.
                var charCurveSrc = new ComputedCharCurveSource(parent, data, PinType.None, name, description);

                // Only the node addition is recorded. There are no pin commands for computed
                // sources.
                CmdStack.add(new CmdAddNode(parent, charCurveSrc), true);

                return charCurveSrc;
            }

            return null;
        }

        /// <summary>
        /// The create template source.
        /// </summary>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            var data = this.Controller.WizardData as CharCurveSourceWizardData;
            var parent = this.GetParentFromMeasurementSource(data) as ComputedChannelsContainer;
            // Without a container there is no template either.
            if (parent == null)
            {
                return null;
            }

            return new ComputedCharCurveSource(parent);
        }

        /// <summary>
        /// The on closing.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // check if other dialog is already cancelling
            base.OnClosing(e);
            if (e.Cancel)
            {
                return;
            }

            // The same cancel confirmation as for pin-based curves, asked through the
            // computed-curve panel.
            if (DialogResult == DialogResult.Cancel)
            {
                // ask if dialog should realy be cancelled
                e.Cancel = !mPanel1.wantToCancel();
            }
        }

        /// <summary>
        /// The get parent from measurement source.
        /// </summary>
        /// <param name="wizardData">
        /// The wizard data.
        /// </param>
        /// <returns>
        /// The <see cref="BoxElement"/>.
        /// </returns>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // The wizard data must hold a device. The parent is that device's computed-channels
            // container, not the pin.
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }

    /// <summary>
    /// The computed sens offset source wizard.
    /// </summary>
    internal sealed class WizardComputedSensOffsetSource : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardComputedSensOffsetSource"/> class.
        /// </summary>
        /// <param name="computedSensOffsetSource">
        /// The computed sens offset source.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardComputedSensOffsetSource(ComputedSensOffsetSource computedSensOffsetSource, BoxElement be)
            : base(new SensOffsetSourceWizardData(computedSensOffsetSource, be))
        {
            var wizardData = mController.WizardData as WizardData;

            HeaderImage = (wizardData as SensOffsetSourceWizardData).MeasSource.getImageSmall3D();

            // title of the wizard
            Text = "Computed Sensitivity / Offset Wizard";
            Text += wizardData.IsEditMode() ? " - Edit " + wizardData.MeasSource.Name : " - Add New";

            var panelSensor = new PanelComputedSensOffsetSource();
            var panelSignal = new PanelComputedAnalogSource(this.Controller);

            // panel navigation
            panelSensor.NavigateNextTarget = typeof(PanelComputedAnalogSource).ToString();
            panelSignal.NavigatePreviousTarget = typeof(PanelComputedSensOffsetSource).ToString();

            mController.AddPanel(panelSensor);
            mController.AddPanel(panelSignal);
        }

        /// <summary>
        /// The create source.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            var data = this.Controller.WizardData as SensOffsetSourceWizardData;
            var parent = this.GetParentFromMeasurementSource(data) as ComputedChannelsContainer;
            // A missing computed-channels container leaves the model and the command stack
            // untouched.
            if (parent != null)
            {
                // PinType.None because the source is computed, not measured on a pin.
                var sensOffsetSrc = new ComputedSensOffsetSource(parent, data, PinType.None, name, description);

                CmdStack.add(new CmdAddNode(parent, sensOffsetSrc), true);

                return sensOffsetSrc;
            }

            return null;
        }

        /// <summary>
        /// The create template source.
        /// </summary>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            var data = this.Controller.WizardData as SensOffsetSourceWizardData;
            var parent = this.GetParentFromMeasurementSource(data) as ComputedChannelsContainer;
            if (parent == null)
            {
                return null;
            }
            return new ComputedSensOffsetSource(parent);
        }

        /// <summary>
        /// The get parent from measurement source.
        /// </summary>
        /// <param name="wizardData">
        /// The wizard data.
        /// </param>
        /// <returns>
        /// The <see cref="BoxElement"/>.
        /// </returns>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            // Requires a device in the wizard data.
            return wizardData.Device.getDirectBoxElement<ComputedChannelsContainer>();
        }
    }

    /// <summary>
    /// Wizard for a customized sensor, built as either a sensitivity/offset source or a curve
    /// source depending on the wizard data type.
    /// </summary>
    internal sealed class WizardCustomSensor : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardCustomSensor"/> class.
        /// </summary>
        /// <param name="customSensorSource">
        /// The custom sensor source.
        /// </param>
        /// <param name="be">
        /// The mBe.
        /// </param>
        public WizardCustomSensor(CustomSensorSource customSensorSource, BoxElement be) :
            base(new AnalogSourceWizardData(customSensorSource, be))
        {
            var wizardData = mController.WizardData as SensorWizardData;

            // configure wizard
            this.Text = "Customized Sensor Wizard";
            this.HeaderImage = wizardData.MeasSource.getImageSmall3D();

            var panelCustomSensor = new PanelCustomSensor();
            var panelSensOffSource = new PanelSensOffsetSource();
            var panelCharCurveSource = new PanelCharCurveSource();
            var panelAnalogSource = new PanelAnalogSource(this.Controller);

            // add panel to select a pin
            if (wizardData.Pin == null || wizardData.Pin is PinLVDT || wizardData.Pin is PinAnalogDual)
            {
                var panelPin = new PanelPinAnalog(true);

                panelPin.NavigateNextTarget = typeof(PanelCustomSensor).ToString();

                // Only with the pin panel present does the custom sensor panel get a previous
                // target.
                panelCustomSensor.NavigatePreviousTarget = typeof(PanelPinAnalog).ToString();

                mController.AddPanel(panelPin);
            }

            // panel navigation
            panelSensOffSource.NavigatePreviousTarget = typeof(PanelCustomSensor).ToString();
            panelSensOffSource.NavigateNextTarget = typeof(PanelAnalogSource).ToString();

            panelCharCurveSource.NavigatePreviousTarget = typeof(PanelCustomSensor).ToString();
            panelCharCurveSource.NavigateNextTarget = typeof(PanelAnalogSource).ToString();

            this.mController.AddPanel(panelCustomSensor);
            this.mController.AddPanel(panelSensOffSource);
            this.mController.AddPanel(panelCharCurveSource);
            this.mController.AddPanel(panelAnalogSource);
        }

        /// <summary>
        /// The create source.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase createSource(string name, string description)
        {
            var analogSourceData = this.Controller.WizardData as AnalogSourceWizardData;

            MeasurementSource src = null;

            // Sensitivity/offset data is built directly. Any other analog data takes the curve
            // path, including the LVDT / ohm check.
            if (analogSourceData is SensOffsetSourceWizardData)
            {
                src = new SensOffsetSource(
                    analogSourceData as SensOffsetSourceWizardData, 
                    analogSourceData.TypeSet, 
                    name, 
                    description);
            }
            else
            {
                PinLVDT pinlvdt = analogSourceData.Pin as PinLVDT;
                if (pinlvdt != null && analogSourceData.XAxisUnit == Common.RcSettings.Default.strDefUnitOhm)
                {
                    TaskDialog.MessageBox(
                        this, 
                        App.Properties.Resources.strAddCustomSensorTitle, 
                        string.Format(App.Properties.Resources.strAddSensorFailedMain, pinlvdt.getLogMessageName()), 
                        App.Properties.Resources.strAddSensorFailedDesc, 
                        TaskDialogButtons.OK, 
                        SysIcons.Error, 
                        false);
                    return null;
                }

                src = new CharCurveSource(
                    analogSourceData as CharCurveSourceWizardData, 
                    analogSourceData.TypeSet, 
                    name, 
                    description);
            }

            // Pull-up validation runs before anything is recorded, so a "No" leaves the model
            // untouched.
            if (!this.ValidatePinSettings(analogSourceData))
            {
                return null;
            }

            // As in the other pin-based wizards, the node addition and the pin commands form one
            // undo step.
            var cmdList = new List<ICmd>();
            cmdList.Add(new CmdAddNode(this.GetParentFromMeasurementSource(analogSourceData), src));

            WizardMeasurementSourceBase.getAnalogPinCommands(analogSourceData, cmdList);

            CmdStack.add(
                new CmdActionList(cmdList, "Add " + name + " to " + analogSourceData.Pin.getLogMessageName()), 
                true);

            return src;
        }

        /// <summary>
        /// The create template source.
        /// </summary>
        /// <returns>
        /// The <see cref="MeasurementSourceBase"/>.
        /// </returns>
        private protected override MeasurementSourceBase CreateTemplateSource()
        {
            var wizardData = this.Controller.WizardData as AnalogSourceWizardData;

            // Data that is not sensitivity/offset is treated as curve data for the template.
            SensOffsetSourceWizardData sensWizData = wizardData as SensOffsetSourceWizardData;
            if (sensWizData == null)
            {
                return new CharCurveSource(wizardData as CharCurveSourceWizardData, wizardData.TypeSet);
            }

            return new SensOffsetSource(sensWizData, sensWizData.TypeSet);
        }

        /// <summary>
        /// The get parent from measurement source.
        /// </summary>
        /// <param name="wizardData">
        /// The wizard data.
        /// </param>
        private protected override BoxElement GetParentFromMeasurementSource(SensorWizardData wizardData)
        {
            return wizardData.Pin;
        }

        /// <summary>
        /// The validate pin settings.
        /// </summary>
        /// <param name="wizData">
        /// The wiz Data.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private protected override bool ValidatePinSettings(WizardData wizData)
        {
            // Same pull-up rule as the Ixdalin wizard. Only the message text and title differ.
            if (wizData != null && wizData.IxdalinSensor.SensorDefinitionList.Count > 0)
            {
                if (wizData.Pin == null || wizData.Pin.getDirectBoxElement<MeasurementSource>() == null)
                {
                    // value could be changed without dialog top be shown!
                    return true;
                }

                // SensorIndex must be within SensorDefinitionList. Only non-emptiness is checked
                // above.
                var sensorDef = wizData.IxdalinSensor.SensorDefinitionList[wizData.SensorIndex];
                var pinPullUp = wizData.Pin != null ? wizData.Pin.getDirectBoxElement<Transformations.PinPullUp>() : null;
                Transformations.PullUpValue pullupVal = sensorDef.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True
                                                            ? (Transformations.PullUpValue)
                                                              PullUpWizardData.ToPullupEnumValue(
                                                                  sensorDef.SensorDefinition.PullupValue)
                                                            : Transformations.PullUpValue.Off;
                if (pinPullUp != null && pinPullUp.Value != pullupVal)
                {
                    string msg = string.Format(
                                     App.Properties.Resources.strPinSettingsMayChangeByCustomSensor, 
                                     wizData.Pin.Name, 
                                     Environment.NewLine);
                    DialogResult result = TaskDialog.MessageBox(
                        TaskDialog.MainFormHandle, 
                        Application.ProductName, 
                        App.Properties.Resources.strAddCustomSensorTitle, 
                        msg, 
                        App.Properties.Resources.strPinSettingsMayChangFooter, 
                        string.Empty, 
                        string.Empty, 
                        TaskDialogButtons.YesNo, 
                        SysIcons.Warning, 
                        SysIcons.Information);

                    // "No" stops creation before any command is pushed.
                    if (result == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Dialog for creating or editing custom sensor definitions outside any pin. It is built with
    /// no box element, and only a Close button is shown.
    /// </summary>
    public sealed class WizardCustomSensorDlg : WizardMeasurementSourceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardCustomSensorDlg"/> class.
        /// </summary>
        /// <param name="customSensorSource">
        /// The custom sensor source.
        /// </param>
        public WizardCustomSensorDlg(CustomSensorSource customSensorSource) :
            base(new AnalogSourceWizardData(customSensorSource, null))
        {
            this.Text = App.Properties.Resources.strCreateEditSensorTitle;
            this.HeaderImage = App.Properties.Resources.CreateEditSensor;
            // Previous, Next and Finish are hidden because there is a single panel and no source
            // to create. Closing is the only way out.
            this.NavigatePrevious.Visible = false;
            this.NavigateNext.Visible = false;
            this.NavigateFinish.Visible = false;
            this.NavigateCancel.Text = "Close";

            PanelCustomSensor panelCustomSensor = new PanelCustomSensor();
            panelCustomSensor.Headline = App.Properties.Resources.strCreateEditSensorTitle;
            panelCustomSensor.Description = App.Properties.Resources.strCreateEditSensorDesc;

            this.mController.AddPanel(panelCustomSensor);
        }
    }

    #endregion
}
