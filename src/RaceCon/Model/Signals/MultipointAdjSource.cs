namespace RaceCon.Model.Signals
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using App.Properties;
    using RaceCon.Common;
    using static RaceCon.Common.DLPToXML.AWMConfig;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals.Transformations;

    /// <summary>
    /// Analog sensor adjusted at several points: the user gives the physical values of the points
    /// (the adjustment curve), the platform records the raw value at each point when it calibrates
    /// it, and computes the sensor's value from the curve through these points; the result is
    /// saturated, typed and optionally offset like the other analog sensors.
    /// </summary>
    public class MultipointAdjSource : AnalogInputSource
    {
        /// <summary>
        /// Names of the module's characteristics: ADJ_POINT1.. hold the physical value of each
        /// point (the one-based digit at the end is the point, as AdjustmentCurve reads it back),
        /// CALIB_POINT takes the one-based point the platform is to calibrate now.
        /// </summary>
        internal const string ParAdjPoint = "ADJ_POINT";
        internal const string ParCalibPoint = "CALIB_POINT";

        public static string getDisplayTypeName()
        {
            return Resources.strMpAdjustment;
        }

        public MultipointAdjSource()
        {
        }

        public MultipointAdjSource(PinType type, string name, string description)
            : base(type, name, description)
        {
            mCategoryIndex = 1;
        }

        /// <summary>
        /// Builds the chain of the wizard's data: input, adjustment curve, saturation, output type
        /// and the switched adjustment offset, beside the raw path of the pin.
        /// </summary>
        internal MultipointAdjSource(MultipointAdjSourceWizardData wizardData, PinType type, string name, string description)
            : base(type, name, description)
        {
            mXAxisUnit = wizardData.XAxisUnit;
            mUnitGroup = wizardData.UnitGroup.Name;
            mUnit = wizardData.Unit.Name;
            mMin = Math.Min(wizardData.Min, wizardData.Max);
            mMax = Math.Max(wizardData.Min, wizardData.Max);
            mMeasSheet = wizardData.MeasSheet;

            var curve = new AdjustmentCurve(wizardData.AdjustmentPoints, new Rectangle(75, 127, 50, 50));
            var saturation = new Saturation(mMin, mMax, new Rectangle(162, 127, 50, 50));
            var useAdjOffset = new AdjustmentOffsetSwitch(wizardData.UseAdjustmentOffset, new Rectangle(226, 183, 50, 50));
            var adjustmentOffset = new AdjustmentOffset(wizardData.AdjustmentOffsetValue, new Rectangle(162, 183, 50, 50));
            var concentratorInput = new Concentrator(new Rectangle(50, 150, 0, 0));
            var concentratorOutput = new Concentrator(new Rectangle(293, 150, 0, 0));
            var concentratorOutputDirect = new Concentrator(new Rectangle(346, 150, 0, 0));
            var concentratorInput2 = new Concentrator(new Rectangle(50, 274, 0, 0));
            var concentratorOutputDirect2 = new Concentrator(new Rectangle(346, 274, 0, 0));
            TransformationItem outputDataType = new OutputDataType(wizardData.OutputType, new Rectangle(226, 127, 50, 50));

            concentratorInput.Input = true;
            AddBoxElement(new BoxElement[] { curve, saturation, outputDataType, useAdjOffset, adjustmentOffset, concentratorInput,
                concentratorOutput, concentratorOutputDirect, concentratorInput2, concentratorOutputDirect2 });
            addLink(concentratorInput, curve);
            addLink(curve, saturation);
            addLink(saturation, outputDataType);
            addLink(outputDataType, concentratorOutput);
            addLink(concentratorOutput, concentratorOutputDirect);
            addLink(adjustmentOffset, useAdjOffset);
            addLink(useAdjOffset, concentratorOutput);
            addLink(concentratorInput, concentratorInput2);
            addLink(concentratorInput2, concentratorOutputDirect2);
            CreateChannels(wizardData.Pin, concentratorOutputDirect, concentratorOutputDirect2);
        }

        /// <summary>Builds only the template channels of the pin.</summary>
        internal MultipointAdjSource(MultipointAdjSourceWizardData wizardData, PinType type)
            : base(type, string.Empty, string.Empty)
        {
            CreateTemplateChannels(wizardData.Pin);
        }

        /// <summary>The physical values of the adjustment points (none without a curve).</summary>
        public AdjustmentPoints getAdjustmentPoints() =>
            getDirectBoxElement<AdjustmentCurve>()?.Points ?? new AdjustmentPoints();

        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            return (int)ModulIds.MultipointAdj;
        }

        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWM ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            // The points' raw values are the platform's own calibration: the curve carries their
            // order (x) and physical values (y).
            AdjustmentPoints points = getAdjustmentPoints();
            ret.curve = new AWM.Curve { parName = ParCurve, num = (ushort)points.Count };
            for (int i = 0; i < points.Count; i++)
            {
                ret.curve.value.Add(new AWM.Curve.Value((ushort)i, i, points[i]));
            }
            return ret;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            CharacteristicDynamicList list = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);
            string prefix = getPrefix(getEvaluationModule(logger, getParent<Pin>()));
            AdjustmentPoints points = getAdjustmentPoints();
            for (int i = 0; i < points.Count; i++)
            {
                list.find(prefix + ParAdjPoint + (i + 1))?.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, points[i], false);
            }
            return list;
        }

        public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics,
            ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
        {
            channels = getDirectBoxElementList<PinChannelMsi>();
            channels.Sort(channelTypeSorter);

            var platform = getDevice() as Platform;
            string prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));
            var charList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
            characteristics = new List<Characteristic>();
            for (int i = 0; i < getAdjustmentPoints().Count; i++)
            {
                CharacteristicDynamic point = charList.find(prefix + ParAdjPoint + (i + 1));
                if (point != null)
                {
                    point.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
                    characteristics.Add(point);
                }
            }

            // The platform's calibration table holds seven values per sensor: the offset, then
            // the raw values of the points.
            calibrationDataArray = platform?.findCharacteristicECU("adjust_data_nv_copy");
            arrayIndexIntoDataArray = CalibIndex * 7;
        }

        /// <summary>Takes the points back from the characteristics after the description was saved.</summary>
        internal override void updateAfterSave()
        {
            var platform = getDevice() as Platform;
            string prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));
            AdjustmentCurve curve = getDirectBoxElement<AdjustmentCurve>();
            if (curve == null)
            {
                return;
            }
            foreach (CharacteristicDynamic characteristic in getDirectBoxElementList<CharacteristicDynamic>()
                         .Where(c => c.A2LName.StartsWith(prefix + ParAdjPoint, StringComparison.Ordinal)))
            {
                curve.updateFromChar(characteristic);
            }
        }

        /// <summary>
        /// Has the platform calibrate point pointIndex (0 for the first): it records the raw value
        /// the sensor gives now as that point's. False when the point or the platform's
        /// characteristic isn't there or the value can't be written.
        /// </summary>
        public bool plStartCalibrationOnPoint(int pointIndex)
        {
            if (pointIndex < 0 || pointIndex >= getAdjustmentPoints().Count)
            {
                return false;
            }
            var platform = getDevice() as Platform;
            string prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));
            CharacteristicDynamic calibPoint = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>())
                .find(prefix + ParCalibPoint);
            return calibPoint != null && calibPoint.writeValue(pointIndex + 1, ValueObjectFormat.Raw);
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardMultipointAdjSource(this, be);
        }

        internal override void updateFromWizard(WizardData wizardData)
        {
            List<ICmd> cmds = GetCommands(wizardData);
            if (cmds.Count > 0)
            {
                CmdStack.add(new CmdActionList(cmds, string.Format("Changed multipoint adjustment source \"{0}\".", Name)), true);
            }
        }

        internal override List<ICmd> GetCommands(WizardData wizardData)
        {
            List<ICmd> cmds = base.GetCommands(wizardData);
            AdjustmentCurve curve = getDirectBoxElement<AdjustmentCurve>();
            if (wizardData is MultipointAdjSourceWizardData data && curve != null && !data.AdjustmentPoints.Equals(curve.Points))
            {
                cmds.Add(new CmdValueChanged(curve, nameof(AdjustmentCurve.Points), curve.Points, data.AdjustmentPoints));
            }
            return cmds;
        }

        public override Image getImageSmall2D()
        {
            return Resources.sensor_analog_16;
        }

        public override Image getImageSmall3D()
        {
            return Resources.sensor_analog_48;
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.SensorAnalog;
        }
    }
}
