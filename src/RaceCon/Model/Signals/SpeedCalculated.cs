/*
 * Configures a calculated vehicle speed that is taken either from one external speed channel or
 * from four wheel-speed channels, depending on the chosen speed input type and drive type. The
 * wizard constructor stores these choices as child box elements and then rebuilds the output
 * channels against the ECU. CreateAWM and CreateCharacteristics both read the same child elements
 * and write the same parameter set: tolerated difference, drive select, input select and maximum
 * speed. CreateAWM adds an AWM input list in front-left, front-right, rear-left, rear-right order,
 * while CreateCharacteristics fills REF_SPEED and IN1 to IN4. getPrintProperties hides the inputs
 * that do not apply to the current configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.Model.Signals
{
    public class SpeedCalculated : VehicleMeasurementSource
    {
        /// <summary>
        /// Worked number: 111 × 3.6 = 399.6 km/h. The same constant is written as the MAX_SPEED AWM
        /// parameter and as the MAX_SPEED characteristic value.
        /// </summary>
        private const double MaxSpeed_ms = 111;                                                                       // 400 km/h

        /// <summary>
        /// These names serve both as AWM variable parameter names and as suffixes appended to the
        /// evaluation-module prefix when looking up characteristics.
        /// </summary>
        private const string ParMaxDiff = "MAX_DIFF";
        private const string ParMaxSpeed = "MAX_SPEED";
        private const string ParDriveSelect = "DRIVE_SELECT";
        private const string ParSpeedInSelect = "SPEED_IN_SELECT";
        /// <summary>
        /// Used only in CreateCharacteristics, for the reference speed input.
        /// </summary>
        private const string ParRefSpeed = "REF_SPEED";

        #region Constructors

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strDisplayTypeSensorCalculatedSpeed;
        }

        /// <summary>
        /// Sets no category, unit or child elements.
        /// </summary>
        public SpeedCalculated()
        {
        }

        /// <summary>
        /// Sets category and velocity units but adds no child box elements, unlike the wizard
        /// constructor.
        /// </summary>
        internal SpeedCalculated(String name, String description)
            : base(PinType.None, name, description)
        {
            mCategoryIndex = 2;
            mUnitGroup = "velocity";
            mUnit = "velocity (km/h)";
        }

        internal SpeedCalculated(CalculatedSpeedWizardData wizardData, String name, String description)
            : base(PinType.None, name, description)
        {
            mCategoryIndex = 2;
            mUnitGroup = "velocity";
            mUnit = "velocity (km/h)";

            // In external mode the single external channel is stored in the front-left slot. Later
            // code reads the external input from SpeedChannelRef_FL.
            Channel speedChannel = wizardData.SpeedInputType == SpeedInputTypes.ExternalSpeed
                ? wizardData.InputChannel
                : wizardData.SpeedFL;

            // Every configuration element that CreateAWM, CreateCharacteristics and
            // getPrintProperties later look up with getDirectBoxElement is added here.
            AddBoxElement(new BoxElement[]
            {
                new SimpleReference {Name = "ConfigDevice"},
                new SpeedInputSelect(wizardData.SpeedInputType),
                new SpeedChannelRef_FL(speedChannel),
                new SpeedChannelRef_FR(wizardData.SpeedFR),
                new SpeedChannelRef_RL(wizardData.SpeedRL),
                new SpeedChannelRef_RR(wizardData.SpeedRR),
                new ToleratedSpeedDifference(wizardData.SpeedDifference),
                new DriveShaft(wizardData.DriveType),
                new MaxSpeed()
            });
            // The cast throws if the wizard's device is not an Ecu.
            Ecu config = (Ecu)wizardData.Device;
            // The command sequence from rebuildChannels is passed straight to Execute, so the
            // outputs are matched and resynchronised during construction.
            rebuildChannels(config).Execute();
        }
        #endregion

        public override string GetTypeDisplayName()
        {
            return App.Properties.Resources.strSpeedCalc;
        }

        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // Module 7 also determines the characteristic prefix in CreateCharacteristics.
            return 7;
        }

        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx,
            IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            // Resets the output config to a constant default in the current unit before the speed
            // parameters are added.
            awm.config.SetToDefault(Unit, ConfigBase.DataType.Constant);

        
            int speedDifference = getDirectBoxElement<ToleratedSpeedDifference>().SpeedDifference;
            AddVariableParameter(awm, ParMaxDiff, speedDifference);

        
            DriveShaftType driveType = getDirectBoxElement<DriveShaft>().DriveType;
            // Enum values are sent as their integer codes. CreateCharacteristics writes the same
            // codes as doubles.
            AddVariableParameter(awm, ParDriveSelect, (int) driveType);

        
            SpeedInputTypes speedInputType = getDirectBoxElement<SpeedInputSelect>().SpeedInputType;
            AddVariableParameter(awm, ParSpeedInSelect, (int) speedInputType);

            AddVariableParameter(awm, ParMaxSpeed, MaxSpeed_ms);

        
            // A fresh list is created so that the four aux calls below fill indices 0 to 3 in a
            // fixed FL, FR, RL, RR order.
            awm.inputList = new AWM.InputList();

            #region Speed Channel
            // Front-left is required when it carries the external speed, or in wheel mode when the
            // rear or all wheels are driven. Example: WheelSpeed with FrontWheel gives FL and FR
            // not required and RL and RR required, so the undriven axle is always demanded.
            bool required = (speedInputType == SpeedInputTypes.ExternalSpeed) ||
                            (driveType == DriveShaftType.RearWheel) ||
                            (driveType == DriveShaftType.FourWheel);
      
            aux(getDirectBoxElement<SpeedChannelRef_FL>(), required, awm);

            // Front-right is only ever required in wheel mode, because external mode uses the
            // front-left slot alone.
            required = (speedInputType == SpeedInputTypes.WheelSpeed) &&
                       ((driveType == DriveShaftType.RearWheel ||
                         driveType == DriveShaftType.FourWheel));       
            aux(getDirectBoxElement<SpeedChannelRef_FR>(), required, awm);

            required = (speedInputType == SpeedInputTypes.WheelSpeed) &&
                       ((driveType == DriveShaftType.FrontWheel ||
                         driveType == DriveShaftType.FourWheel));
            aux(getDirectBoxElement<SpeedChannelRef_RL>(), required, awm);

            required = (speedInputType == SpeedInputTypes.WheelSpeed) &&
                       ((driveType == DriveShaftType.FrontWheel ||
                         driveType == DriveShaftType.FourWheel));        
            aux(getDirectBoxElement<SpeedChannelRef_RR>(), required, awm);
            #endregion
        
            // The count comes from the list itself, which is always 4 here because aux appends
            // even when a channel is missing.
            awm.inputList.num = (ushort) awm.inputList.input.Count;

            return awm;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes,
            List<BoxElement> channelCache = null)
        {
            CharacteristicDynamicList ccs =
                base.CreateCharacteristics(logger, out sensorSizeInBytes);

            // The prefix depends only on the fixed evaluation module. The pin argument is unused,
            // so null is passed.
            string prefix = getPrefix(getEvaluationModule(logger, null));

            // A copy is passed so that the shared StandardCoeffs array stays unchanged, whatever
            // SetOutputCoeffs does with its argument.
            double[] coeffs = StandardCoeffs.Clone() as double[];
            SetOutputCoeffs(ccs, prefix, 2, coeffs);

            // Max speed diff
            int speedDifference = getDirectBoxElement<ToleratedSpeedDifference>().SpeedDifference;
            CharacteristicDynamic speedaddr = ccs.find(prefix + ParMaxDiff);
            speedaddr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double) speedDifference);
        
            // Drive Select
            DriveShaftType driveType = getDirectBoxElement<DriveShaft>().DriveType;
            speedaddr = ccs.find(prefix + ParDriveSelect);
            speedaddr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double) driveType);
        
            // Speed In Select
            SpeedInputTypes speedInputType = getDirectBoxElement<SpeedInputSelect>().SpeedInputType;
            speedaddr = ccs.find(prefix + ParSpeedInSelect);
            speedaddr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double) speedInputType);

        
            #region Speed ECU Channel Ref
            // REF_SPEED is filled from the front-left reference in every mode, but it is marked
            // required only when that slot holds the external speed.
            InitInput<SpeedChannelRef_FL>(this, ccs, prefix, ParRefSpeed,
                (speedInputType == SpeedInputTypes.ExternalSpeed), true);

            // Inputs are numbered from 1. In wheel mode FL, FR, RL and RR become IN1 to IN4. The
            // front pair is required for rear or four-wheel drive, and the rear pair for front or
            // four-wheel drive.
            int count = 1;
            if (speedInputType == SpeedInputTypes.WheelSpeed)
            {
                bool required = ((driveType == DriveShaftType.RearWheel) ||
                                 (driveType == DriveShaftType.FourWheel));
               
                InitInput<SpeedChannelRef_FL>(this, ccs, prefix, string.Format("IN{0}", count++), required, true);
               
                InitInput<SpeedChannelRef_FR>(this, ccs, prefix, string.Format("IN{0}", count++), required, true);
               
                required = ((driveType == DriveShaftType.FrontWheel) ||
                            (driveType == DriveShaftType.FourWheel));
              
                InitInput<SpeedChannelRef_RL>(this, ccs, prefix, string.Format("IN{0}", count++), required, true);
               
                InitInput<SpeedChannelRef_RR>(this, ccs, prefix, string.Format("IN{0}", count++), required, true);
            }
            else if (speedInputType == SpeedInputTypes.ExternalSpeed)
            {
                // In external mode the one external channel is written into all four IN slots, IN1
                // to IN4.
                Channel inChannel = getDirectBoxElement<SpeedChannelRef_FL>().Channel;
                SetInputChannelCharacteristics(ccs, prefix, string.Format("IN{0}", count++), inChannel, true);
                SetInputChannelCharacteristics(ccs, prefix, string.Format("IN{0}", count++), inChannel, true);
                SetInputChannelCharacteristics(ccs, prefix, string.Format("IN{0}", count++), inChannel, true);
                SetInputChannelCharacteristics(ccs, prefix, string.Format("IN{0}", count++), inChannel, true);
            }
            #endregion

            // Max Speed
            speedaddr = ccs.find(prefix + ParMaxSpeed);
            // This is written unconverted, in the same units as the AWM parameter.
            speedaddr.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, MaxSpeed_ms);


            return ccs;
        }

        internal override DataTypes getDataType(UserChannel channel)
        {
            // The output is FLOAT32 whatever the channel.
            return DataTypes.FLOAT32;
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardCalculatedSpeed(this, be);
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.rcfl_cs_speed_16px;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.rcfl_cs_speed_48px;
        }

        public override PropertyDescriptorCollection getPrintProperties()
        {
            PropertyDescriptorCollection descCollection = base.getPrintProperties();
            // Without an input-select element, the base properties are returned unfiltered.
            SpeedInputSelect inputSelect = getDirectBoxElement<SpeedInputSelect>();
            if (inputSelect == null)
            {
                return descCollection;
            }

            SpeedInputTypes speedInputType = inputSelect.SpeedInputType;
            switch (speedInputType)
            {
                case SpeedInputTypes.WheelSpeed:
                    DriveShaftType driveType = getDirectBoxElement<DriveShaft>().DriveType;
                    // Iterating from the end lets RemoveAt run without shifting entries that have
                    // not yet been visited.
                    for (int i = descCollection.Count - 1; i >= 0; i--)
                    {
                        PropertyDescriptor desc = descCollection[i];
                        if (desc.Name == "ExternalSpeed")
                            descCollection.RemoveAt(i);
                        PrintAttribute print;
                        switch (driveType)
                        {
                            // The front-wheel drive case hides the front inputs, matching
                            // CreateAWM, where front channels are optional for front-wheel drive.
                            // FourWheel hides none of the four inputs.
                            case DriveShaftType.FrontWheel:
                                print = desc.Attributes[typeof(PrintAttribute)] as PrintAttribute;
                                if (print.PrintName == "Speed input front left" ||
                                    print.PrintName == "Speed input front right")
                                {
                                    descCollection.RemoveAt(i);
                                }

                                break;
                            case DriveShaftType.RearWheel:
                                print = desc.Attributes[typeof(PrintAttribute)] as PrintAttribute;
                                if (print.PrintName == "Speed input rear left" ||
                                    print.PrintName == "Speed input rear right")
                                {
                                    descCollection.RemoveAt(i);
                                }

                                break;
                        }
                    }

                    break;
                case SpeedInputTypes.ExternalSpeed:
                    // In external mode the four wheel inputs, drive type and tolerated difference
                    // are hidden from the printout, although CreateAWM still writes the last two
                    // as parameters.
                    for (int i = descCollection.Count - 1; i >= 0; i--)
                    {
                        PropertyDescriptor desc = descCollection[i];
                        PrintAttribute print = desc.Attributes[typeof(PrintAttribute)] as PrintAttribute;
                        if (print.PrintName == "Speed input front left" ||
                            print.PrintName == "Speed input front right" ||
                            print.PrintName == "Speed input rear left" ||
                            print.PrintName == "Speed input rear right" ||
                            desc.Name == "DriveType" ||
                            desc.Name == "SpeedDifference")
                        {
                            descCollection.RemoveAt(i);
                        }
                    }

                    break;
            }

            return descCollection;
        }
        
        /// <summary>
        /// Pairs existing user channels with defined outputs by Suffix. Matched channels are
        /// reinitialised from A2L, and both sides of each match are removed, so only the leftovers
        /// reach ResynchroniseChannels. Example: outputs [A, B] and channels [B, C] leave outputs
        /// [A] and channels [C].
        /// </summary>
        protected internal override IEnumerable<ICmd> rebuildChannels(Ecu ecu)
        {
            IList<BCOutput> outputs = GetDefinedOutputs(ecu);
            List<UserChannel> channels = getDirectBoxElementList<UserChannel>();

            // Both loops run backwards so that RemoveAt is safe. The break leaves the inner loop
            // after a match because outputs[i] has just been removed.
            for (int i = outputs.Count - 1; i >= 0; i--)
            {
                for (int j = channels.Count - 1; j >= 0; j--)
                {
                    if (channels[j].Suffix == outputs[i].Suffix)
                    {
                        channels[j].initFromA2l();
                        channels.RemoveAt(j);
                        outputs.RemoveAt(i);
                        break;
                    }
                }
            }

            return ResynchroniseChannels(channels, outputs)
                .Concat(TryRestoreChannelLinks());
        }


        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
            bool calledFromImport)
        {
            bool res = false;
            if (versionLastWritten <= mRCVersion1_5_0_0)
            {
                if (getDirectBoxElement<SpeedInputSelect>() == null)
                {
                    mChildElements.Add(new SpeedInputSelect());
                    res = true;
                }
            }

            // The base check always runs, and its result is ORed in so that a change reported by
            // either side is kept.
            res |= base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            return res;
        }

        #region visitor
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Dispatches to the visitor's overload for this concrete type.
            return visitor.Visit(this);
        }
        #endregion

    
        /// <summary>
        /// Always appends one input, even for a null channel, so that the position of each wheel
        /// slot in the input list stays fixed. The new input's index is the current list count. A
        /// warning naming the reference is logged only when the channel is missing and the slot is
        /// required.
        /// </summary>
        private void aux<T>(T cRef, bool isRequired, AWM awm) where T : SpeedChannelRef
        {
            awm.inputList.input.Add(CreateInput(cRef?.Channel, true, awm.inputList.input.Count));
            
            if (cRef?.Channel == null & isRequired)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strMissingInput, cRef?.Name), this);
            }
        }
    }
}
