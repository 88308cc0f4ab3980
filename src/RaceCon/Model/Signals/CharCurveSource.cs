/*
 * Models a sensor whose input value is mapped to a physical value through a characteristic curve
 * of sampling points. The wizard constructor builds a diagram of box elements: input, then Curve,
 * Saturation and OutputDataType into an output concentrator, with an AdjustmentOffset joining that
 * concentrator through its switch. A second plain branch runs from the input, and channels are
 * created on the two direct outputs. CreateAWM and CreateCharacteristics both read the Curve
 * element and pass its points through BuildCurvePoints, which turns ohm X values into millivolts
 * when the pin has a pull-up. Wizard edits become CmdValueChanged commands, and the HTML view
 * shows a rendered chart next to a point table.
 */
namespace RaceCon.Model.Signals
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Text;
    using System.Windows.Forms;
    using App.Properties;
    using RaceCon.Common;
    using static RaceCon.Common.DLPToXML.AWMConfig;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals.Transformations;
    using RaceCon.GuiLayer.Ribbon;
    using ZedGraph;

    public class CharCurveSource : AnalogInputSource
    {
        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeSensorCurve;
        }

        public CharCurveSource()
        {
        }

        public CharCurveSource(PinType type, string name, string description)
            : base(type, name, description)
        {
            mCategoryIndex = 1;
        }

        internal CharCurveSource(CharCurveSourceWizardData wizardData, PinType type, string name, string description)
            : base(type, name, description)
        {
            IxdalinSensor ixdalinSensor = wizardData.IxdalinSensor;
            // Sensor category, family and BNumber are copied only when a sensor is given and has
            // at least one definition; otherwise these fields keep the values the base constructor
            // left.
            if (ixdalinSensor != null && ixdalinSensor.SensorDefinitionList.Count > 0)
            {
                mSensorType = ixdalinSensor.Category.Name;
                mSensorTemplate = ixdalinSensor.FamilyName;
                mBNumber = ixdalinSensor.BNumber;
            }

            mXAxisUnit = wizardData.XAxisUnit;
            mUnitGroup = wizardData.UnitGroup.Name;
            mUnit = wizardData.Unit.Name;
            // Bounds are ordered so that mMin <= mMax even if the wizard supplies them swapped.
            // For example, Min 100 and Max 0 give mMin 0 and mMax 100, and Saturation receives
            // those ordered values.
            mMin = Math.Min(wizardData.Min, wizardData.Max);
            mMax = Math.Max(wizardData.Min, wizardData.Max);
            mMeasSheet = wizardData.MeasSheet;

            // Each rectangle places its element in the diagram. Concentrators get zero width and
            // height and act only as junction points.
            Curve curve = new Curve(wizardData.SamplingPointList, new Rectangle(75, 127, 50, 50));
            Saturation saturation = new Saturation(mMin, mMax, new Rectangle(162, 127, 50, 50));
            AdjustmentOffsetSwitch useAdjOffset = new AdjustmentOffsetSwitch(wizardData.UseAdjustmentOffset, new Rectangle(226, 183, 50, 50));
            AdjustmentOffset adjustmentOffset = new AdjustmentOffset(wizardData.AdjustmentOffsetValue, new Rectangle(162, 183, 50, 50));
            Concentrator concentratorInput = new Concentrator(new Rectangle(50, 150, 0, 0));
            Concentrator concentratorOutput = new Concentrator(new Rectangle(293, 150, 0, 0));
            Concentrator concentratorOutputDirect = new Concentrator(new Rectangle(346, 150, 0, 0));
            Concentrator concentratorInput2 = new Concentrator(new Rectangle(50, 274, 0, 0));
            Concentrator concentratorOutputDirect2 = new Concentrator(new Rectangle(346, 274, 0, 0));
            TransformationItem outputDataType = new OutputDataType(wizardData.OutputType, new Rectangle(226, 127, 50, 50));

            // Only the first concentrator is flagged as the input end. concentratorInput2 is
            // reached through a link from it.
            concentratorInput.Input = true;
            AddBoxElement(new BoxElement[] { curve, saturation, outputDataType, useAdjOffset, adjustmentOffset, concentratorInput, concentratorOutput, concentratorOutputDirect, concentratorInput2, concentratorOutputDirect2 });
            // The links form the main chain, input -> curve -> saturation -> output type -> output
            // -> direct output. The offset enters through its switch at the output concentrator,
            // and the last two links form the second branch that ends at
            // concentratorOutputDirect2.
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

        internal CharCurveSource(CharCurveSourceWizardData wizardData, PinType type)
            : base(type, string.Empty, string.Empty)
        {
            // The template variant gets empty name and description and only template channels for
            // the pin. It adds no Curve, Saturation or offset elements.
            CreateTemplateChannels(wizardData.Pin);
        }

        /// <summary>
        /// These overrides pass straight through to the base and only attach attributes. Category
        /// groups XAxisUnit under "Channel properties" in a property grid.
        /// </summary>
        [System.ComponentModel.Category("Channel properties")]
        public override string XAxisUnit
        {
            get
            {
                return base.XAxisUnit;
            }

            set
            {
                base.XAxisUnit = value;
            }
        }

        /// <summary>
        /// Filter is attached to the sensor template properties; the getters and setters add no
        /// logic.
        /// </summary>
        [Filter]
        public override string SensorTemplate
        {
            get
            {
                return base.SensorTemplate;
            }

            set
            {
                base.SensorTemplate = value;
            }
        }

        [Filter]
        public override string SensorTemplateType
        {
            get
            {
                return base.SensorTemplateType;
            }

            set
            {
                base.SensorTemplateType = value;
            }
        }

        [Filter]
        public override string SensorTemplateBNumber
        {
            get
            {
                return base.SensorTemplateBNumber;
            }

            set
            {
                base.SensorTemplateBNumber = value;
            }
        }

        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // Returns 18 only for a non-null pin that is not a PinAnalogBase, and 2 otherwise,
            // including when pin is null. The result feeds getPrefix, which picks the
            // characteristic names used below.
            if (pin != null && !(pin is PinAnalogBase))
            {
                return 18;
            }
            else
            {
                return 2;
            }
        }

        [CoverageExcludeAttribute]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> toolStripItems = base.getCMItems(ribbonView);
            // The SDF export entry is added only for sources that are neither protected nor
            // computed, after a separator, and it is tagged NotMultiSelect.
            if (!IsProtected() && !isComputedSource())
            {
                toolStripItems.Add(new ToolStripSeparator());
                ToolStripMenuItem exportSDF = new ToolStripMenuItem(Resources.strExport2SDFFile, Resources.MoveToFolder, onExportToSDFFile);
                exportSDF.Tag = TaskCapability.NotMultiSelect;
                toolStripItems.Add(exportSDF);
            }

            return toolStripItems;
        }

        public override bool saveAsSDFSensor()
        {
            // Export goes through the open form named "MainView". It returns false when no such
            // form is open or when that form does not implement IExportAsSDF.
            IExportAsSDF form = Application.OpenForms["MainView"] as IExportAsSDF;
            if (form == null)
            {
                return false;
            }

            return form.exportMeasurementSourceAsSDF(this);
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardCharCurveSource(this, be);
        }

        private SamplingPointListType BuildCurvePoints(Pin pin, Curve curve)
        {
            // The conversion below writes into the result of Clone, not into curve.SamplingPoints
            // directly, so the stored curve keeps its ohm values.
            SamplingPointListType clonedSamplingPointListType = curve.SamplingPoints.Clone() as SamplingPointListType;
            // Points are converted only when the X unit equals the default ohm unit string and the
            // pin is an analog pin with a direct PinPullUp. In every other case the cloned points
            // are returned unchanged.
            if (XAxisUnit == RcSettings.Default.strDefUnitOhm)
            {
                PinAnalogBase pinAnalog = pin as PinAnalogBase;
                PinPullUp pinpPullUp = pinAnalog?.getDirectBoxElement<PinPullUp>();
                if (pinpPullUp != null)
                {
                    uint resistorValueInKOhm;
                    PinPullUp.valueTokOhm(pinpPullUp.Value, out resistorValueInKOhm);
                    for (int i = clonedSamplingPointListType.Count - 1; i >= 0; i--)
                    {
                        // Each X value goes from ohm to mV using the pull-up resistor in kOhm and
                        // the pin's raw range. Each point is converted independently, so the
                        // reverse loop order does not change the result.
                        clonedSamplingPointListType[i].XValue =
                            Units.convert(
                            XAxisUnits.ohm,
                            XAxisUnits.mV,
                            resistorValueInKOhm,
                            pinAnalog?.getRawRange() ?? 5000,
                            clonedSamplingPointListType[i].XValue);
                    }
                }
            }

            return clonedSamplingPointListType;
        }

        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            // The base builds the AWM, then its curve is replaced with the points from
            // BuildCurvePoints, so the AWM sees mV values whenever the ohm conversion applies.
            AWM avmBase = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            Curve curveElement = getDirectBoxElement<Curve>();
            SamplingPointListType clonedSamplingPointListType = BuildCurvePoints(pin, curveElement);
            avmBase.curve = new AWM.Curve();
            ushort curveIndex = 0;
            foreach (SamplingPoint s in clonedSamplingPointListType)
            {
                avmBase.curve.value.Add(new AWM.Curve.Value(curveIndex++, s.XValue, s.YValue));
            }

            // curveIndex ends at the number of points. For example, three points get indices 0, 1
            // and 2, and num is set to 3.
            avmBase.curve.num = curveIndex;
            return avmBase;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            CharacteristicDynamicList characteristicsBase = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);

            Pin pin = getParent<Pin>();

            Curve curveElement = getDirectBoxElement<Curve>();

            // The prefix is derived from the same evaluation module as the AWM path, so the curve
            // characteristic is looked up as prefix + ParCurve.
            string pre = getPrefix(getEvaluationModule(logger, pin));

            CharacteristicDynamic characteristic = characteristicsBase.find(pre + ParCurve);
            // Both arrays take the maximum axis point count from the first axis description. Slots
            // beyond the curve's point count stay 0, and only the first SamplingPoints.Count axis
            // points are reported as used.
            double[] axPts = new double[characteristic.getA2LAxisDescription(0).MaxAxisPoints];
            double[,,] values = new double[characteristic.getA2LAxisDescription(0).MaxAxisPoints, 1, 1];

            // The characteristic receives the same converted points as the AWM, so both outputs
            // agree on the X unit.
            var pts = BuildCurvePoints(pin, curveElement);
            for (int i = pts.Count - 1; i >= 0; i--)
            {
                SamplingPoint spTemp = pts[i];
                axPts[i] = spTemp.XValue;
                values[i, 0, 0] = spTemp.YValue;
            }

            characteristic.ValueWP.setAxisPtsValue(ValueObjectFormat.Physical, ValueRequestType.XAxis, axPts, curveElement.SamplingPoints.Count);
            characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, values, false);

            return characteristicsBase;
        }

        public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
        {
            // The channels are sorted by channelTypeSorter, so the order on the measurement page
            // does not depend on creation order.
            channels = getDirectBoxElementList<PinChannelMsi>();
            channels.Sort(channelTypeSorter);

            Platform pl = getDevice() as Platform;
            int eval = getEvaluationModule(pl, getParent<Pin>());
            string pre = getPrefix(eval);
            characteristics = new List<Characteristic>();

            AdjustmentOffsetSwitch adjOffSwitch = getDirectBoxElement<AdjustmentOffsetSwitch>();
            // When the switch element is missing or off, the method returns with an empty
            // characteristics list and leaves both ref arguments unchanged.
            bool useAdjustmentOffset = adjOffSwitch != null && adjOffSwitch.AdjustmentOffset;
            if (!useAdjustmentOffset)
            {
                return;
            }

            // Only the adjustment value characteristic (prefix + ParAdjVal) is handed out,
            // together with the ECU array it is calibrated in.
            CharacteristicDynamicList characteristicList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());

            // [SensorName]_ParAdjOffset
            characteristics.Add(characteristicList.find(pre + ParAdjVal));

            // adjust_data_nv_copy
            calibrationDataArray = pl.findCharacteristicECU("adjust_data_nv_copy");

            // Index into adjustment data array
            arrayIndexIntoDataArray = CalibIndex * 7;
        }

        internal override void updateAfterSave()
        {
            // After saving, the adjustment characteristic's value is copied back into the
            // AdjustmentOffset element. When no characteristic with that prefixed name exists,
            // nothing changes.
            Platform pl = getDevice() as Platform;
            int eval = getEvaluationModule(pl, getParent<Pin>());
            string pre = getPrefix(eval);

            CharacteristicDynamicList characteristicsList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
            CharacteristicDynamic adjOffsetCharacteristic = characteristicsList.find(pre + ParAdjVal);
            if (adjOffsetCharacteristic != null)
            {
                AdjustmentOffset adjOffsetBoxElement = getDirectBoxElement<AdjustmentOffset>();
                adjOffsetBoxElement.updateFromChar(adjOffsetCharacteristic);
            }
        }

        public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
        {
            // When data is hidden, only the base representation is emitted.
            if (!isDataVisible())
            {
                base.getHTMLRepresentation(htmlRepresentation);
                return;
            }

            htmlRepresentation.Append(getHTMLNameRepresentation());
            htmlRepresentation.Append("<br><div>" + Resources.strHTMLTableStart);
            htmlRepresentation.Append("<tr>");
            htmlRepresentation.Append("<td valign=\"top\">");
            // The chart image is skipped under unit tests, because getImageFile renders a control
            // and writes a PNG file.
            if (!UnitTestDetector.IsRunningFromUnitTest)
            {
                htmlRepresentation.Append(BoxElement.getHTMLImageRepresentation(getImageFile(), string.Empty));
            }

            htmlRepresentation.Append("</td>");
            htmlRepresentation.Append("<td valign=\"top\">");
            htmlRepresentation.Append(Resources.strHTMLTableStart);
            htmlRepresentation.Append("<th></th>");
            htmlRepresentation.Append("<th>" + mXAxisUnit + "</th>");
            htmlRepresentation.Append("<th>" + mUnit + "</th>");

            // The table lists the stored sampling points numbered from 1. It shows the points as
            // entered, without the ohm-to-mV conversion.
            SamplingPointListType spList = getDirectBoxElement<Curve>().SamplingPoints;
            for (int i = 0; i < spList.Count; i++)
            {
                htmlRepresentation.Append("<tr>");
                htmlRepresentation.Append("<td>" + (i + 1) + "</td>");
                htmlRepresentation.Append("<td>" + spList[i].XValue + "</td>");
                htmlRepresentation.Append("<td>" + spList[i].YValue + "</td>");
                htmlRepresentation.Append("</tr>");
            }
            htmlRepresentation.Append(Resources.strHTMLCloseTable);
            htmlRepresentation.Append("</td>");
            htmlRepresentation.Append("<td valign=\"top\">");
            getHTMLPropertiesRepresentation(htmlRepresentation, false);
            htmlRepresentation.Append("</td>");
            htmlRepresentation.Append("</tr>");
            htmlRepresentation.Append("</table></div>");
        }

        public override string getImageKey()
        {
            // A source under a PinFrequency parent gets the "_freq" suffix, for example
            // "CharCurveSource_freq" for this class. The image and filter-type methods below
            // branch on the same parent check.
            return GetType().Name + ((Parent is PinFrequency) ? "_freq" : string.Empty);
        }

        public override Image getImageSmall2D()
        {
            return this.Parent is PinFrequency ? Resources.sensor_digital_16 : Resources.sensor_analog_16;
        }

        public override Image getImageSmall3D()
        {
            return this.Parent is PinFrequency ? Resources.sensor_digital_48 : Resources.sensor_analog_48;
        }

        public override FilterElementType getFilterType()
        {
            return this.Parent is PinFrequency ? FilterElementType.SensorFrequency : FilterElementType.SensorAnalog;
        }

        internal override void updateFromWizard(WizardData wizardData)
        {
            // The commands are pushed only if at least one value differs. They are wrapped in a
            // single CmdActionList whose text names this source.
            List<ICmd> commands = GetCommands(wizardData);
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, string.Format("Changed characteristic curve \"{0}\".", Name)), true);
            }
        }

        internal override List<ICmd> GetCommands(WizardData wizardData)
        {
            CharCurveSourceWizardData data = wizardData as CharCurveSourceWizardData;
            List<ICmd> commands = base.GetCommands(wizardData);
            // A unit change is recorded with the current value as old and the wizard value as new,
            // so the command can restore either.
            if (data.XAxisUnit != mXAxisUnit)
            {
                commands.Add(new CmdValueChanged(this, "XAxisUnit", XAxisUnit, data.XAxisUnit));
            }

            List<TransformationItem> transformationItemList = getDirectBoxElementList<TransformationItem>();
            foreach (TransformationItem transformationItem in transformationItemList)
            {
                if (transformationItem is Curve)
                {
                    Curve curve = transformationItem as Curve;
                    // Any Curve whose points differ from the wizard list gets a command whose new
                    // value is a Clone of the wizard list, not the list itself.
                    if (!data.SamplingPointList.Equals(curve.SamplingPoints))
                    {
                        commands.Add(new CmdValueChanged(curve, "SamplingPoints", curve.SamplingPoints, data.SamplingPointList.Clone() as SamplingPointListType));
                    }
                }
            }

            return commands;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Renders the curve with ZedGraph into a 395x315 PNG named after the source, in the
        /// current working directory, and returns that file name.
        /// </summary>
        private string getImageFile()
        {
            string imageFile;
            using (ZedGraphControl zgc = new ZedGraphControl())
            {
                zgc.GraphPane.Border.IsVisible = false;
                zgc.Size = new Size(395, 315);
                zgc.GraphPane.Title.Text = string.Empty;
                zgc.GraphPane.XAxis.Title.Text = mXAxisUnit;
                zgc.GraphPane.YAxis.Title.Text = mUnit;
                zgc.GraphPane.XAxis.MajorGrid.IsVisible = zgc.GraphPane.YAxis.MajorGrid.IsVisible = true;
                zgc.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
                zgc.GraphPane.XAxis.MajorGrid.Color = zgc.GraphPane.YAxis.MajorGrid.Color = Color.Gray;
                SamplingPointListType spList = getDirectBoxElement<Curve>().SamplingPoints;
                GraphPane pane = zgc.GraphPane;

                // Add a curve
                PointPairList points = new PointPairList();
                pane.CurveList.Clear();
                // The sampling points are plotted as a red line with diamond markers, using the
                // raw stored X values.
                foreach (SamplingPoint sp in spList)
                {
                    points.Add(new PointPair(sp.XValue, sp.YValue));
                }

                pane.AddCurve(string.Empty, points, Color.Red, SymbolType.Diamond);

                // An invisible two-point series at x = 0 spanning mMin..mMax makes the automatic Y
                // scale include the whole sensor range even when the curve does not reach it.
                points = new PointPairList();
                points.Add(new PointPair(0, mMin));
                points.Add(new PointPair(0, mMax));
                pane.AddCurve(string.Empty, points, Color.Transparent, SymbolType.None);

                // The green band marks the sensor range. Its X values are chart fractions, so 0 to
                // 1 covers the full width, and its Y values are scale units. With mMin 0 and mMax
                // 100, the top edge sits at 100 and the height is 100.
                BoxObj sensorRangeBox = new BoxObj(0, mMax, 1, mMax - mMin, Color.Empty, Color.FromArgb(255, Color.LightGreen));
                pane.GraphObjList.Clear();
                sensorRangeBox.ZOrder = ZOrder.C_BehindChartBorder;
                sensorRangeBox.Location.CoordinateFrame = CoordType.XChartFractionYScale;
                sensorRangeBox.IsClippedToChartRect = true;
                pane.GraphObjList.Add(sensorRangeBox);

                // AxisChange recomputes the scales from the added series before Refresh and
                // GetImage, so the saved image uses the final axis ranges.
                zgc.AxisChange();
                zgc.Refresh();

                imageFile = mName + "_chart.png";

                zgc.GetImage().Save(imageFile, ImageFormat.Png);
                return imageFile;
            }
        }
    }
}
