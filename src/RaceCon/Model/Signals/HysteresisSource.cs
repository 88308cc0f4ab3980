/*
 * Models a computed hysteresis measurement source whose settings live in child box elements rather
 * than in fields of its own. The full wizard constructor builds a chain of elements: an input
 * channel reference, a HysteresisInput (thresholds, delays, A/B outputs, power-on delay, default
 * state), a HysteresisOutput (output type and scaling), a concentrator, and a physical and a
 * logical output MSI. CreateAWM and CreateCharacteristics both read the same two settings children
 * and write eight parameters under the names in the constants, so those names must stay in step
 * with the lookups in getItemsForMeasPage. updateFromWizard compares fresh wizard data against the
 * children and records the differences as commands. getImageFile draws the settings as a PNG chart
 * used by getHTMLRepresentation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using static RaceCon.Common.ECC;
using App.Properties;
using RaceCon.Common.DLPToXML;
using System.Drawing.Imaging;
using ZedGraph;
using static RaceCon.GuiLayer.PanelHysteresisBase;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Settings are read through getDirectBoxElement on each call, so any member that reads
	/// HysteresisInput or HysteresisOutput expects those children to exist.
	/// </summary>
	public sealed class HysteresisSource : PinLessMeasurementSource
	{
		///<summary>Name of the AWM Parameter Threshold A-&gt;B.</summary>
		const string ParThresholdAB = "THRESHOLD_AB";

		///<summary>Name of the AWM Parameter Threshold B-&gt;A.</summary>
		const string ParThresholdBA = "THRESHOLD_BA";

		///<summary>Name of the AWM Parameter Delay A-&gt;B.</summary>
		const string ParDelayAB = "DELAY_AB";

		///<summary>Name of the AWM Parameter Delay B-&gt;A.</summary>
		const string ParDelayBA = "DELAY_BA";

		/// <summary>Name of the AWM Parameter A-Value.</summary>
		const string ParOutputA = "OUTPUT_A";

		/// <summary>Name of the AWM Parameter B-Value.</summary>
		const string ParOutputB = "OUTPUT_B";

		/// <summary>Name of the AWM Parameter Output is 0/A until DelayON elapsed.</summary>
		const string ParPowerOnDelay = "POWER_ON_DELAY";

		/// <summary>
		/// Name of the AWM Parameter Init state of the FUP
		/// 0=StB 1=StA.
		/// </summary>
		const string ParDefaultState = "DEFAULT_STATE";

		#region getDisplayTypeName

		/// <summary>
		/// This method returns a human readable description of this class. This method should be used for
		/// GUI elements only.
		/// </summary>
		/// <returns>returns a human readable description of this class</returns>
		public static string getDisplayTypeName()
		{
			return Resources.strDisplayTypeSensorHysteresis;
		}

		#endregion getDisplayTypeName

		#region HysteresisCalculationSource

		/// <summary>
		/// Creates a new computed hysteresis source without hysteresis settings, box elements and links.
		/// </summary>
		public HysteresisSource() { }

		/// <summary>
		/// Adds no child elements itself.
		/// </summary>
		internal HysteresisSource(string name, string description) : base(name, description) { }

		/// <summary>
		/// wizardData.Device must be a Platform; the `as` cast yields null otherwise, and the first
		/// getOutputChannel call then throws.
		/// </summary>
		internal HysteresisSource(HysteresisSourceWizardData wizardData, string name, string description)
			: base(name, description)
		{
			Platform logger = wizardData.Device as Platform;
			// The override below ignores both arguments and returns 15, so the null pin has no
			// effect.
			int evaluationModul = getEvaluationModule(logger, null);

			// The rectangles lay the chain out left to right on one row at y=127: input at x=10,
			// hysteresis input at 208, concentrator at 298, hysteresis output at 338, MSIs at 449.
			InputChannelRef inputChannel = new InputChannelRef(wizardData.InputChannel, new Rectangle(10, 127, 140, 50));
			HysteresisInput hysteresisInput = new HysteresisInput(wizardData, new Rectangle(208, 127, 50, 50));
			HysteresisOutput hysteresisOutput = new HysteresisOutput(wizardData, new Rectangle(338, 127, 50, 50));
			// The concentrator has zero size, so it only marks the point at (298,150) where the
			// output fans out to both MSIs.
			Concentrator concentrator = new Concentrator(new Rectangle(298, 150, 0, 0));

			Point newLocationPhysical = new Point(449, 127);
			Point logicalConnectorPosAnchor = new Point(6, 127);
			Rectangle physicalMSI = new Rectangle(449, 127, 150, 50);

			BCOutput channel;
			channel = logger.getOutputChannel(evaluationModul, ChannelType.Physical, string.Empty, string.Empty);
			PinChannelMsi physicalMsi = new PinChannelMsi(ChannelType.Physical, channel,
					newLocationPhysical, logicalConnectorPosAnchor, physicalMSI);

			// Rectangle and Point are structs, so these copies can be offset without moving the
			// physical originals. The logical MSI ends up at (449,187) and its anchor at
			// (137,127).
			Rectangle logicalMSI = physicalMSI;
			logicalMSI.Offset(0, 60);
			Point newLocationLogical = newLocationPhysical;
			newLocationLogical.Offset(0, 60);
			Point connectorPosAnchorLogical = logicalConnectorPosAnchor;
			connectorPosAnchorLogical.Offset(131, 0);
			// The logical output channel is requested as ChannelType.Other with the "_boolean"
			// argument, while the physical one used ChannelType.Physical with empty strings.
			channel = logger.getOutputChannel(evaluationModul, ChannelType.Other, "_boolean", string.Empty);

			PinChannelMsi logicalMsi = new PinChannelMsi(ChannelType.Other, channel,
					newLocationLogical, connectorPosAnchorLogical, logicalMSI);

			// The sheet is stored directly in the field, so no change notification from SetValue
			// is raised during construction.
			mMeasSheet = wizardData.MeasSheet;
			AddBoxElement([inputChannel, hysteresisInput, hysteresisOutput, concentrator, physicalMsi, logicalMsi,]);

			// The links form one path, input → hysteresis input → hysteresis output →
			// concentrator, and the concentrator then feeds both MSIs.
			addLink(inputChannel, hysteresisInput);
			addLink(hysteresisInput, hysteresisOutput);
			addLink(hysteresisOutput, concentrator);
			addLink(concentrator, physicalMsi);
			addLink(concentrator, logicalMsi);
		}

		/// <summary>
		/// Adds only the two output MSIs straight to mChildElements, without positions, links,
		/// input channel or settings elements.
		/// </summary>
		internal HysteresisSource(HysteresisSourceWizardData wizardData) : base(string.Empty, string.Empty)
		{
			Platform logger = wizardData.Device as Platform;
			int evaluationModul = getEvaluationModule(logger, null);

			BCOutput channel;
			channel = logger.getOutputChannel(evaluationModul, ChannelType.Physical, string.Empty, string.Empty);
			mChildElements.Add(new PinChannelMsi(ChannelType.Physical, channel));
			channel = logger.getOutputChannel(evaluationModul, ChannelType.Other, "_boolean", string.Empty);
			mChildElements.Add(new PinChannelMsi(ChannelType.Other, channel));
		}

		/// <summary>
		/// Writes go through SetValue, which updateFromWizard reaches through a CmdValueChanged on
		/// nameof(MeasSheet).
		/// </summary>
		[Browsable(true)]
		public override string MeasSheet
		{
			get { return mMeasSheet; }
			set { SetValue(ref mMeasSheet, value); }
		}

		/// <summary>
		/// Unit and UnitGroup are delegated to the HysteresisInput child, and the setters discard
		/// the value. XmlIgnore keeps them out of serialization because the child already carries
		/// them.
		/// </summary>
		[XmlIgnore] [Browsable(false)]
		public override string Unit
		{
			get { return getDirectBoxElement<HysteresisInput>().Unit; }
			set { }
		}

		[XmlIgnore] [Browsable(false)]
		public override string UnitGroup
		{
			get { return getDirectBoxElement<HysteresisInput>().UnitGroup; }
			set { }
		}

		/// <summary>
		/// Returns the fixed module 15 for every logger and pin. This value drives both the output
		/// channel lookup and the characteristic name prefix.
		/// </summary>
		public override int getEvaluationModule(Platform logger, Pin pin)
		{
			return 15;
		}

		/// <summary>
		/// The base entry is created first. The IN input is then bound to the InputChannelRef, and
		/// the eight settings are added as parameters. Only the thresholds are cast to float; the
		/// other six values are passed as they are typed on HysteresisInput.
		/// </summary>
		protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx,
				IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
		{
			AWM entry = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
			InitInput<InputChannelRef>(entry, true, true, "IN", -1);
			HysteresisInput hysteresisInput = getDirectBoxElement<HysteresisInput>();
			HysteresisOutput outputSettings = getDirectBoxElement<HysteresisOutput>();

			AddVariableParameter(entry, ParThresholdAB, (float)hysteresisInput.ThresholdAB);
			AddVariableParameter(entry, ParThresholdBA, (float)hysteresisInput.ThresholdBA);
			AddVariableParameter(entry, ParDelayAB, hysteresisInput.DelayAB);
			AddVariableParameter(entry, ParDelayBA, hysteresisInput.DelayBA);
			AddVariableParameter(entry, ParOutputA, hysteresisInput.OutputA);
			AddVariableParameter(entry, ParOutputB, hysteresisInput.OutputB);
			AddVariableParameter(entry, ParPowerOnDelay, hysteresisInput.PowerOnDelay);
			AddVariableParameter(entry, ParDefaultState, hysteresisInput.DefaultState);

			// OutputA and OutputB are passed as the two output levels, together with the type and
			// scaling from HysteresisOutput.
			CalcAndSetOutputCoeffs(entry, (InputDataTypes)outputSettings.MathOutputType,
						hysteresisInput.OutputA, hysteresisInput.OutputB,
						outputSettings.ForceQuantization, outputSettings.Factor, outputSettings.Offset);

			return entry;
		}

		/// <summary>
		/// Builds the base characteristic list, then overwrites each hysteresis characteristic with
		/// the current raw setting. Each lookup uses prefix + name, for example prefix +
		/// "THRESHOLD_AB". Every find must succeed, because its result is dereferenced without a
		/// null check.
		/// </summary>
		internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
		{
			CharacteristicDynamicList list = base.CreateCharacteristics(logger, out sensorSizeInBytes);
			// The logger argument does not change the prefix, since the module is always 15.
			string prefix = getPrefix(getEvaluationModule(logger, null));
			HysteresisInput hysteresisInput = getDirectBoxElement<HysteresisInput>();
			HysteresisOutput outputSettings = getDirectBoxElement<HysteresisOutput>();
			CalcAndSetOutputCoeffs(list, prefix, (int)outputSettings.MathOutputType,
						hysteresisInput.OutputA, hysteresisInput.OutputB,
						outputSettings.ForceQuantization, outputSettings.Factor, outputSettings.Offset);

			InitInput<InputChannelRef>(this, list, prefix, "IN", true, true, 0, 0);

			CharacteristicDynamic cdParThresholdAB = list.find(prefix + ParThresholdAB);
			double valueParThresholdAB = hysteresisInput.ThresholdAB;
			cdParThresholdAB.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParThresholdAB, false);

			CharacteristicDynamic cdThresholdBA = list.find(prefix + ParThresholdBA);
			double valueParThresholdBA = hysteresisInput.ThresholdBA;
			cdThresholdBA.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParThresholdBA, false);

			CharacteristicDynamic cdParDelayAB = list.find(prefix + ParDelayAB);
			double valueParDelayAB = hysteresisInput.DelayAB;
			cdParDelayAB.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParDelayAB, false);

			CharacteristicDynamic cdDelayBA = list.find(prefix + ParDelayBA);
			double valueParDelayBA = hysteresisInput.DelayBA;
			cdDelayBA.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParDelayBA, false);

			CharacteristicDynamic cdOutputA = list.find(prefix + ParOutputA);
			double valueParOutputA = hysteresisInput.OutputA;
			cdOutputA.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParOutputA, false);

			CharacteristicDynamic cdOutputB = list.find(prefix + ParOutputB);
			double valueParOutputB = hysteresisInput.OutputB;
			cdOutputB.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParOutputB, false);

			CharacteristicDynamic cdParPowerOnDelay = list.find(prefix + ParPowerOnDelay);
			double valueParPowerOnDelay = hysteresisInput.PowerOnDelay;
			cdParPowerOnDelay.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueParPowerOnDelay, false);

			CharacteristicDynamic cdDefaultState = list.find(prefix + ParDefaultState);
			double valueDefaultState = hysteresisInput.DefaultState;
			cdDefaultState.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valueDefaultState, false);

			return list;
		}

		/// <summary>
		/// Channels are the MSI children sorted by channelTypeSorter. The characteristics are
		/// looked up among this element's own CharacteristicDynamic children by the same prefix +
		/// name keys. Seven parameters are returned; DEFAULT_STATE is not added to the page.
		/// </summary>
		public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics,
				ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
		{
			channels = getDirectBoxElementList<PinChannelMsi>();
			channels.Sort(channelTypeSorter);
			Platform logger = getDevice() as Platform;
			// getParent<Pin>() is ignored by getEvaluationModule, so this prefix equals the one
			// used in CreateCharacteristics.
			string prefix = getPrefix(getEvaluationModule(logger, getParent<Pin>()));
			characteristics = [];
			CharacteristicDynamicList cdl = new(getDirectBoxElementList<CharacteristicDynamic>());
			CharacteristicDynamic cd = cdl.find(prefix + HysteresisSource.ParThresholdAB);
			// Each characteristic's read-only flag is taken from the global setting at the time
			// this method is called, overwriting any earlier value.
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParThresholdBA);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParDelayAB);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParDelayBA);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParOutputA);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParOutputB);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);

			cd = cdl.find(prefix + HysteresisSource.ParPowerOnDelay);
			cd.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(cd);
		}

		/// <summary>
		/// Returns null because this source provides no macro characteristic.
		/// </summary>
		public override Characteristic getMacroCharacteristic(Characteristic characteristic)
		{
			return null;
		}

		/// <summary>
		/// The data type follows the HysteresisOutput's MathOutputType and does not depend on the
		/// channel argument.
		/// </summary>
		internal override A2L.DataTypes getDataType(UserChannel channel)
		{
			HysteresisOutput outputSettings = getDirectBoxElement<HysteresisOutput>();
			return toDataType(outputSettings.MathOutputType);
		}

		/// <summary>
		/// The physical range is fixed at 0 to 100, independent of the configured outputs.
		/// </summary>
		public override double GetMinPhys()
		{
			return 0;
		}

		public override double GetMaxPhys()
		{
			return 100;
		}

		public override bool isComputedSource()
		{
			return true;
		}

		public override WizardMeasurementSourceBase getWizard(BoxElement be)
		{
			return new WizardHysteresisSource(this, be);
		}

		/// <summary>
		/// When no HysteresisOutput child exists, the base collection is returned unchanged.
		/// </summary>
		public override PropertyDescriptorCollection getPrintProperties()
		{
			PropertyDescriptorCollection descriptorCollection = base.getPrintProperties();
			HysteresisOutput outputSettings = getDirectBoxElement<HysteresisOutput>();

			if (outputSettings is null)
			{
				return descriptorCollection;
			}

			// The name stands as written, but the value is ForceQuantization. Factor and Offset
			// are printed only when it is true.
			bool InputIsFloat = outputSettings.ForceQuantization;

			// The loop runs backwards so that RemoveAt shifts only entries that have already been
			// visited.
			for (int iForIndex = descriptorCollection.Count - 1; iForIndex >= 0; iForIndex--)
			{
				PropertyDescriptor pd = descriptorCollection[iForIndex];
				if (pd.Name == "Factor" || pd.Name == "Offset")
				{
					if (InputIsFloat == false)
						descriptorCollection.RemoveAt(iForIndex);
				}
			}

			return descriptorCollection;
		}

		/// <summary>
		/// Writes a two-cell table with the chart image on the left and the properties on the
		/// right; without visible data it falls back to the base rendering.
		/// </summary>
		public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
		{
			if (isDataVisible())
			{
				htmlRepresentation.Append(getHTMLNameRepresentation());
				htmlRepresentation.Append("<br><div>" + Resources.strHTMLTableStart);
				htmlRepresentation.Append("<tr>");

				htmlRepresentation.Append("<td valign=\"top\">");
				// The chart is not rendered under unit tests, so tests create no control and write
				// no PNG file.
				if (!UnitTestDetector.IsRunningFromUnitTest)
					htmlRepresentation.Append(BoxElement.getHTMLImageRepresentation(getImageFile(), string.Empty));
				htmlRepresentation.Append("</td>");

				htmlRepresentation.Append("<td valign=\"top\">");
				getHTMLPropertiesRepresentation(htmlRepresentation, false);
				htmlRepresentation.Append("</td>");

				htmlRepresentation.Append("</tr>");
				htmlRepresentation.Append("</table></div>");
			}
			else
			{
				base.getHTMLRepresentation(htmlRepresentation);
			}
		}

		public override Image getImageSmall2D()
		{
			return Resources.rcfl_cs_hysteresis_16px;
		}

		public override Image getImageSmall3D()
		{
			return Resources.rcfl_cs_hysteresis_48px;
		}

		public override FilterElementType getFilterType()
		{
			return FilterElementType.SensorComputed;
		}

		#endregion HysteresisCalculationSource

		#region updateFromWizard

		/// <summary>
		/// Updates this instance from the hysteresis wizard.
		/// </summary>
		/// <param name="wizardData">The wizard data.</param>
		internal override void updateFromWizard(WizardData wizardData)
		{
			// wizardData must be a HysteresisSourceWizardData, or the first dereference throws.
			HysteresisSourceWizardData hysteresisData = wizardData as HysteresisSourceWizardData;
			// Each differing value becomes one CmdValueChanged holding the old and new value, in
			// the order of the checks below.
			List<ICmd> cmdList = [];

			InputChannelRef inputChannel = getDirectBoxElement<InputChannelRef>();
			HysteresisInput hysteresisInput = getDirectBoxElement<HysteresisInput>();
			HysteresisOutput hysteresisOutput = getDirectBoxElement<HysteresisOutput>();

			if (hysteresisData.InputChannel != inputChannel.Channel)
				cmdList.Add(new CmdValueChanged(inputChannel, nameof(InputChannelRef.Channel), inputChannel.Channel, hysteresisData.InputChannel));

			// A null Unit or UnitGroup in the wizard data leaves the current value in place.
			// Otherwise the values are compared by their ToString text.
			if (hysteresisData.UnitGroup != null && hysteresisData.UnitGroup.ToString() != hysteresisInput.UnitGroup)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.UnitGroup), hysteresisInput.UnitGroup, hysteresisData.UnitGroup.ToString()));

			if (hysteresisData.Unit != null && hysteresisData.Unit.ToString() != hysteresisInput.Unit)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.Unit), hysteresisInput.Unit, hysteresisData.Unit.ToString()));

			if (hysteresisData.OutputA != hysteresisInput.OutputA)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.OutputA), hysteresisInput.OutputA, hysteresisData.OutputA));

			if (hysteresisData.ThresholdAB != hysteresisInput.ThresholdAB)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.ThresholdAB), hysteresisInput.ThresholdAB, hysteresisData.ThresholdAB));

			if (hysteresisData.DelayAB != hysteresisInput.DelayAB)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.DelayAB), hysteresisInput.DelayAB, hysteresisData.DelayAB));

			if (hysteresisData.OutputB != hysteresisInput.OutputB)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.OutputB), hysteresisInput.OutputB, hysteresisData.OutputB));

			if (hysteresisData.ThresholdBA != hysteresisInput.ThresholdBA)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.ThresholdBA), hysteresisInput.ThresholdBA, hysteresisData.ThresholdBA));

			if (hysteresisData.DelayBA != hysteresisInput.DelayBA)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.DelayBA), hysteresisInput.DelayBA, hysteresisData.DelayBA));

			if (hysteresisData.PowerOnDelay != hysteresisInput.PowerOnDelay)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.PowerOnDelay), hysteresisInput.PowerOnDelay, hysteresisData.PowerOnDelay));

			if (hysteresisData.DefaultState != hysteresisInput.DefaultState)
				cmdList.Add(new CmdValueChanged(hysteresisInput, nameof(HysteresisInput.DefaultState), hysteresisInput.DefaultState, hysteresisData.DefaultState));

			if (hysteresisData.MathOutputType != hysteresisOutput.MathOutputType)
				cmdList.Add(new CmdValueChanged(hysteresisOutput, nameof(HysteresisOutput.MathOutputType), hysteresisOutput.MathOutputType, hysteresisData.MathOutputType));

			if (hysteresisData.ForceQuantization != hysteresisOutput.ForceQuantization)
				cmdList.Add(new CmdValueChanged(hysteresisOutput, nameof(HysteresisOutput.ForceQuantization), hysteresisOutput.ForceQuantization, hysteresisData.ForceQuantization));

			if (hysteresisData.Factor != hysteresisOutput.Factor)
				cmdList.Add(new CmdValueChanged(hysteresisOutput, nameof(HysteresisOutput.Factor), hysteresisOutput.Factor, hysteresisData.Factor));

			if (hysteresisData.Offset != hysteresisOutput.Offset)
				cmdList.Add(new CmdValueChanged(hysteresisOutput, nameof(HysteresisOutput.Offset), hysteresisOutput.Offset, hysteresisData.Offset));

			if (hysteresisData.MeasSheet != mMeasSheet)
				cmdList.Add(new CmdValueChanged(this, nameof(MeasSheet), mMeasSheet, hysteresisData.MeasSheet));

			// Nothing is pushed when no value differs. Otherwise every change goes onto CmdStack
			// as a single CmdActionList named after the source.
			if (cmdList.Count > 0)
				CmdStack.add(new CmdActionList(cmdList, $"Changed hysteresis source \"{Name}\"."));
		}

		#endregion updateFromWizard

		#region Methods

		/// <summary>
		/// Creates an image of the actual hysteresis settings.
		/// </summary>
		private string getImageFile()
		{
			// The off-screen control is disposed by the using block once the PNG has been written.
			using (ZedGraphControl chart = new())
			{
				chart.GraphPane.Border.IsVisible = false;
				chart.Size = new Size(395, 315);
				chart.GraphPane.Title.Text = string.Empty;
				chart.GraphPane.XAxis.MajorGrid.IsVisible = chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
				chart.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
				chart.GraphPane.XAxis.MajorGrid.Color = chart.GraphPane.YAxis.MajorGrid.Color = Color.Gray;
				Channel channel = getDirectBoxElement<InputChannelRef>().Channel;

				// Without an input channel, only an empty gridded chart is saved.
				if (channel != null)
				{
					HysteresisInput hysteresisSettings = getDirectBoxElement<HysteresisInput>();
					// Each value is rounded with the argument 8 before plotting.
					double thresholdBA = Conversion.round(hysteresisSettings.ThresholdBA, 8);
					double outputA = Conversion.round(hysteresisSettings.OutputA, 8);
					double thresholdAB = Conversion.round(hysteresisSettings.ThresholdAB, 8);
					double outputB = Conversion.round(hysteresisSettings.OutputB, 8);
					string xUnit = channel.Unit;
					string yUnit = hysteresisSettings.Unit;

					DefaultStates defaultState = (DefaultStates)hysteresisSettings.DefaultState;

					var gp = chart.GraphPane;
					gp.CurveList.Clear();
					gp.GraphObjList.Clear();

					// yDir is the sign of thresholdAB - thresholdBA and sets the direction of the
					// x offsets below. xDir is the sign of outputB - outputA and sets the
					// direction of the y label offsets.
					double yDir = thresholdAB >= thresholdBA ? 1 : -1;
					double xDir = outputB >= outputA ? 1 : -1;

					// Each arrow sits on one vertical step, 12% to 16% inside the output span. For
					// outputA=0 and outputB=100, the red arrow at thresholdBA runs from y=88 to
					// y=84, and the blue arrow at thresholdAB runs from 12 to 16.
					ArrowObj lineEndArrow_1A_2B = new ArrowObj(Color.Red, 30, thresholdBA,
					outputB - (outputB - outputA) / 100 * 12, thresholdBA, outputB - (outputB - outputA) / 100 * 16);
					gp.GraphObjList.Add(lineEndArrow_1A_2B);
					lineEndArrow_1A_2B.ZOrder = ZOrder.C_BehindChartBorder;
					ArrowObj lineEndArrow_2A_1B = new ArrowObj(Color.Blue, 30, thresholdAB,
					outputA + (outputB - outputA) / 100 * 12, thresholdAB, outputA + (outputB - outputA) / 100 * 16);
					gp.GraphObjList.Add(lineEndArrow_2A_1B);
					lineEndArrow_2A_1B.ZOrder = ZOrder.C_BehindChartBorder;

					PointPairList listAB = [];
					PointPairList listBA = [];

					// The blue path starts beyond thresholdBA by 25% of the threshold gap, runs at
					// outputA to thresholdAB, then steps up to outputB. For thresholdBA=20 and
					// thresholdAB=60, it starts at x=10.
					listAB.Add(thresholdBA - (yDir * (Math.Abs(thresholdAB - thresholdBA) / 100 * 25)), outputA);
					listAB.Add(thresholdAB, outputA);
					listAB.Add(thresholdAB, outputB);

					LineItem lineBA = gp.AddCurve(string.Empty, listAB, Color.Blue, SymbolType.None);
					lineBA.Line.Width = 3.0f;

					// The red path mirrors it: with the same numbers it starts at x=70 on outputB,
					// runs to 20, then steps down to outputA.
					listBA.Add(thresholdAB + (yDir * (Math.Abs(thresholdAB - thresholdBA) / 100 * 25)), outputB);
					listBA.Add(thresholdBA, outputB);
					listBA.Add(thresholdBA, outputA);

					LineItem lineAB = gp.AddCurve(string.Empty, listBA, Color.Red, SymbolType.None);
					lineAB.Line.Width = 3.0f;
					// AxisChange must run before the scale lengths are read, so that the label
					// offsets use the computed axis ranges.
					gp.AxisChange();

					double xScaleLength = Math.Abs(gp.XAxis.Scale.Max - gp.XAxis.Scale.Min);
					double yScaleLength = Math.Abs(gp.YAxis.Scale.Max - gp.YAxis.Scale.Min);

					double xTextPos, yTextPos;

					// Labels are offset by 7% of each axis length. On a 0..100 x scale, "A" sits 7
					// units beyond thresholdBA, above or below outputA depending on xDir.
					xTextPos = thresholdBA - (xScaleLength / 100 * 7);
					yTextPos = outputA + (yScaleLength / 100 * 7 * xDir);

					TextObj textA = new TextObj("A", xTextPos, yTextPos, CoordType.AxisXYScale);
					textA.FontSpec.Size = 28;
					textA.FontSpec.IsBold = true;
					textA.FontSpec.FontColor = Color.Blue;
					// A coloured border marks the default state; the other label gets a white
					// border.
					textA.FontSpec.Border.Color = defaultState == DefaultStates.StateA ? Color.Blue : Color.White;
					textA.ZOrder = ZOrder.C_BehindChartBorder;
					gp.GraphObjList.Add(textA);

					xTextPos = thresholdAB + (xScaleLength / 100 * 7);
					yTextPos = outputB - (yScaleLength / 100 * 7 * xDir);

					TextObj textB = new TextObj("B", xTextPos, yTextPos, CoordType.AxisXYScale);
					textB.FontSpec.Size = 28;
					textB.FontSpec.IsBold = true;
					textB.FontSpec.FontColor = Color.Red;
					textB.FontSpec.Border.Color = defaultState == DefaultStates.StateB ? Color.Red : Color.White;
					textB.ZOrder = ZOrder.C_BehindChartBorder;
					gp.GraphObjList.Add(textB);

					gp.XAxis.Title.Text = xUnit;
					gp.YAxis.Title.Text = yUnit;
				}

				// The chart is rescaled and redrawn before GetImage. The file name is mName +
				// "_chart.png", relative to the working directory, so each call overwrites the
				// previous image for the same name.
				chart.AxisChange();
				chart.Refresh();
				string imageFile = mName + "_chart.png";
				chart.GetImage().Save(imageFile, ImageFormat.Png);

				return imageFile;
			}
		}

		#endregion Methods
	}
}
