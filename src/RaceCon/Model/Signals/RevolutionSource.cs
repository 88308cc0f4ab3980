/*
 * Models a revolution sensor as a small graph of box elements and turns that graph into
 * evaluation-module parameters, calibration characteristics and output channels. The wizard
 * constructor builds the graph. The input concentrator multiplies by the increment count, then
 * passes through saturation and the output data type to the physical connector; a second branch
 * runs to the raw connector. createChannels then hangs the pin channels off those two connectors.
 * CreateAWM and CreateCharacteristics read the Increments, Saturation and OutputDataType elements
 * back out of that graph, so those elements must be present before either is called. Wizard edits
 * go through undoable commands, and checkProjectLoadState migrates older saved projects on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
	public class RevolutionSource : MeasurementSource
	{
		/// <summary>
		/// Suffix that, with the module prefix from getPrefix, names both the AWM parameter and the
		/// characteristic carrying the increment count.
		/// </summary>
		protected internal const string ParIncrements = "INCREMENTS";
		/// <summary>
		/// Upper bound given to the Saturation that replaces a Quantization during project
		/// migration.
		/// </summary>
		internal const double UpperLimitRev = 20000;

		public static string getDisplayTypeName()
		{
			return App.Properties.Resources.strDisplayTypeSensorRevolution;
		}
		/// <summary>
		/// Leaves all state at defaults; XmlSerializer needs a public parameterless constructor to
		/// create instances.
		/// </summary>
		public RevolutionSource()
		{
		}
		public RevolutionSource(PinType type, string name, string description)
			: base(type, name, description)
		{
			mCategoryIndex = 2;
			mUnitGroup = Common.RcSettings.Default.strDefUnitGroupRevolution;
			mUnit = Common.RcSettings.Default.strDefUnitRevolution;
		}
		internal RevolutionSource(RevolutionSourceWizardData wizardData, PinType type, string name, string description)
			: base(type, name, description)
		{
			mXAxisUnit = wizardData.XAxisUnit;
			mUnitGroup = wizardData.UnitGroup.Name;
			mUnit = wizardData.Unit.Name;
			mMeasSheet = wizardData.MeasSheet;

			// The rectangles are diagram positions and sizes for each element on the editing
			// canvas.
			Product product = new Product(new Rectangle(134, 142, 20, 20));
			Increments inc = new Increments(wizardData.NumberOfIncrements, new Rectangle(162, 183, 50, 50));
			Concentrator conConSensor = new Concentrator(new Rectangle(50, 150, 0, 0)) { Input = true };
			Concentrator conSensorPhys = new Concentrator(new Rectangle(346, 150, 0, 0));
			Concentrator conSensorRaw = new Concentrator(new Rectangle(50, 274, 0, 0));
			Concentrator conNegSensorRaw = new Concentrator(new Rectangle(346, 274, 0, 0));
			OutputDataType outDataType = null;

			outDataType = new OutputDataType(wizardData.OutputType, new Rectangle(226, 127, 50, 50));
			TransformationItem sat = new Saturation(wizardData.Min, wizardData.Max, new Rectangle(162, 127, 50, 50));

			AddBoxElement(new BoxElement[] { product, inc,
						sat, conConSensor, conSensorPhys, conSensorRaw, conNegSensorRaw }, false);
			if (outDataType != null)
			{
				AddBoxElement(new BoxElement[] { outDataType }, false);
			}

			// Links give the physical path: the input concentrator and the increments feed the
			// product, which then runs through saturation and the output type to conSensorPhys. A
			// separate raw path runs from the input concentrator through two concentrators.
			addLink(conConSensor, product);
			addLink(inc, product);
			addLink(product, sat);
			addLink(sat, outDataType);
			addLink(outDataType, conSensorPhys);
			addLink(conConSensor, conSensorRaw);
			addLink(conSensorRaw, conNegSensorRaw);

			// Channels attach to conSensorPhys and conNegSensorRaw, the two ends of the paths
			// linked above.
			createChannels(wizardData.Pin, conSensorPhys, conNegSensorRaw);
		}


		/// <summary>
		/// Builds only the channel set without any transformation graph, name or description, for
		/// use as a template.
		/// </summary>
		internal RevolutionSource(RevolutionSourceWizardData wizardData, PinType type) : base(type, String.Empty, String.Empty)
		{
			CreateTemplateChannels(wizardData.Pin);
		}

		[Browsable(false)]
		public override string XAxisUnit
		{
			get => base.XAxisUnit;
			set => base.XAxisUnit = value;
		}
		[XmlIgnore]
		[Browsable(false)]
		public override double Min
		{
			// Minimum is fixed at 0 and assignments are discarded, so the output range always
			// starts at zero.
			get => 0.0;
			set { }
		}
		[XmlIgnore]
		[Browsable(false)]
		public override double Max
		{
			// Maximum always comes from the Saturation element, and assignments are discarded.
			get => GetMaxPhys();
			set { }
		}
		[XmlIgnore]
		[Browsable(false)]
		public override bool UnitGroupFixed
		{
			get => true;
			set { }
		}
		public override bool getUnitFixed()
		{
			return true;
		}
		public override sealed double GetMinPhys()
		{
			return getDirectBoxElement<Saturation>().Min;
		}
		public override sealed double GetMaxPhys()
		{
			// With no Saturation element the maximum falls back to float.MaxValue, widened to
			// double.
			var sat = getDirectBoxElement<Saturation>();
			if (sat == null)
				return float.MaxValue;
			return sat.Max;
		}
		public override int getEvaluationModule(Platform logger, Pin pin)
		{
			// A fixed module number, independent of logger and pin; it selects the characteristic
			// prefix and the output channels.
			return 6;
		}
		internal override DataTypes getDataType(UserChannel channel)
		{
			var outType = getDirectBoxElement<OutputDataType>();
			if (outType == null)
				return DataTypes.FLOAT32;
			// The output-type enum sits one below InputDataTypes, so an OutputType with value 0
			// maps to InputDataTypes value 1. Without an OutputDataType element the channel is
			// FLOAT32.
			return toDataType((InputDataTypes)((int)outType.OutputType + 1));
		}
		protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
		{
			var awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
			var inc = getDirectBoxElement<Increments>();
			var numberOfIncrements = inc.NumberOfIncrements;
			// Publishes the Increments element's count as the INCREMENTS parameter of the module.
			AddVariableParameter(awm, ParIncrements, numberOfIncrements);

			var outputType = getDirectBoxElement<OutputDataType>();
			var outType = outputType.ExOutputType;
			// Coefficients cover the range Min..Max, that is 0 up to the saturation maximum. The
			// next line then divides the second coefficient by 60 on top of what the shared
			// calculation set.
			CalcAndSetOutputCoeffs(awm, outType + 1, Min, Max, false, 1, 0);
			mCoeffs[1] /= 60.0;
			return awm;
		}
		internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
		{
			var prefix = getPrefix(getEvaluationModule(logger, null));

			var list = base.CreateCharacteristics(logger, out sensorSizeInBytes);

			var inc = getDirectBoxElement<Increments>();
			double numberOfIncrements = inc.NumberOfIncrements;

			// The characteristic named prefix + INCREMENTS is expected in the list produced by the
			// base class; its raw value is overwritten with the current increment count.
			var charIncrements = list.find(prefix + ParIncrements);
			charIncrements.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, numberOfIncrements, false);

			var outputType = getDirectBoxElement<OutputDataType>();
			var outType = outputType.OutputType;
			// Same coefficient calculation as in CreateAWM, but it uses OutputType rather than
			// ExOutputType and writes into the characteristic list.
			CalcAndSetOutputCoeffs(list, prefix, (int)outType + 1, Min, Max, false, 1.0, 0.0);
			mCoeffs[1] /= 60.0;
			return list;
		}
		public override sealed Image getImageSmall2D()
		{
			return App.Properties.Resources.sensor_digital_16;
		}
		public override sealed Image getImageSmall3D()
		{
			return App.Properties.Resources.sensor_digital_48;
		}
		public override FilterElementType getFilterType()
		{
			return FilterElementType.SensorFrequency;
		}
		public override WizardMeasurementSourceBase getWizard(BoxElement be)
		{
			return new WizardRevolutionSource(this, be);
		}
		public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
		{
			// Channels are ordered with channelTypeSorter so the page lists them in a stable type
			// order.
			channels = getDirectBoxElementList<PinChannelMsi>();
			channels.Sort(channelTypeSorter);

			var device = getDevice() as Platform;
			var prefix = getPrefix(getEvaluationModule(device, getParent<Pin>()));

			// Only the increments characteristic is offered on the page, read-only when
			// ShCreateReadonlyCharacteristics is set. The calibration array and index are passed
			// through unchanged.
			characteristics = new List<Characteristic>();
			var list = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
			var charIncrements = list.find(prefix + ParIncrements);
			charIncrements.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(charIncrements);
		}
		internal override void updateAfterSave()
		{
			var device = getDevice() as Platform;
			var prefix = getPrefix(getEvaluationModule(device, getParent<Pin>()));
			// Copies the saved characteristic value back into the Increments element so the graph
			// matches what was stored. Nothing happens if the characteristic is absent.
			var list = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
			var charIncrements = list.find(prefix + ParIncrements);
			if (charIncrements != null)
			{
				var inc = getDirectBoxElement<Increments>();
				inc.updateFromChar(charIncrements);
			}
		}
		public override sealed PropertyDescriptorCollection getPrintProperties()
		{
			var props = base.getPrintProperties();
			// Iterates backwards so RemoveAt does not shift entries that have not yet been
			// checked.
			for (int i = props.Count - 1; i >= 0; i--)
			{
				var prop = props[i];
				if (prop.Name == "UnitGroup" || prop.Name == "Unit")
					props.RemoveAt(i);
			}
			return props;
		}
		protected override bool checkProjectLoadState(Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool changed = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			// Projects last written before mRCVersion1_5_0_0 have their unit forced to the default
			// revolution unit.
			if (versionLastWritten < mRCVersion1_5_0_0)
			{
				if (mUnit != RcSettings.Default.strDefUnitRevolution)
				{
					mUnit = RcSettings.Default.strDefUnitRevolution;
					changed = true;
				}
			}
			if (versionLastWritten < mRCVersion2_3_3_0 && getDevice() is Platform && !(this is VelocitySource))
			{
				// Quantization wurde durch Saturation ersetzt, allerdings nur bei allen Sensoren, die keine Geschwindigkeitssensoren sind
				var quantization = getDirectBoxElement<Quantization>();
				if (quantization != null)
				{
					// The Saturation takes over the old element's bounds, Id and Parent, so links
					// and layout keep pointing at the same position. Its range is
					// 0..UpperLimitRev.
					var satItem = new Saturation(0.0, UpperLimitRev, quantization.Bounds);
					satItem.Id = quantization.Id;
					satItem.Parent = quantization.Parent;
					mChildElements.Remove(quantization);
					mChildElements.Add(satItem);

					var crangeVis = getDirectBoxElementList<CharacteristicDynamic>();
					// All dynamic characteristics are dropped along with the Quantization, and the
					// project is reported as changed.
					foreach (var item in crangeVis)
					{
						mChildElements.Remove(item);
					}
					changed = true;
				}
			}
			return changed;
		}
		internal override void updateFromWizard(WizardData wizardData)
		{
			var wizRevolutionSourceData = wizardData as RevolutionSourceWizardData;

			var commands = new List<ICmd>();
			// The pin contributes its own commands first; every change is collected into one list
			// so the whole edit becomes a single undo step.
			wizRevolutionSourceData.Pin.getCommands(wizRevolutionSourceData, commands);

			if (wizRevolutionSourceData.MeasSheet != mMeasSheet)
			{
				commands.Add(new CmdValueChanged(this, "MeasSheet", MeasSheet, wizRevolutionSourceData.MeasSheet));
			}
			foreach (var transformationItem in getDirectBoxElementList<TransformationItem>())
			{
				if (transformationItem is Saturation)
				{
					var sat = (Saturation)transformationItem;
					// Saturation Min and Max commands are added even when the values are
					// unchanged, so a Saturation element alone makes the list non-empty.
					commands.Add(new CmdValueChanged(sat, nameof(Saturation.Min), sat.Min, wizRevolutionSourceData.Min));
					commands.Add(new CmdValueChanged(sat, nameof(Saturation.Max), sat.Max, wizRevolutionSourceData.Max));
				}
				// This chain is separate from the Saturation check above; at most one of
				// InputChannelRef, Increments or OutputDataType matches, and each adds a command
				// only when its value differs.
				if (transformationItem is InputChannelRef)
				{
					var inputChannelRef = transformationItem as InputChannelRef;
					if (wizRevolutionSourceData.InputChannel != inputChannelRef.Channel)
					{
						commands.Add(new CmdValueChanged(inputChannelRef, nameof(InputChannelRef.Channel), inputChannelRef.Channel, wizRevolutionSourceData.InputChannel));
					}
				}
				else if (transformationItem is Increments)
				{
					var inc = transformationItem as Increments;
					if (wizRevolutionSourceData.NumberOfIncrements != inc.NumberOfIncrements)
					{
						commands.Add(new CmdValueChanged(inc, nameof(Increments.NumberOfIncrements), inc.NumberOfIncrements, wizRevolutionSourceData.NumberOfIncrements));
					}
				}
				else if (transformationItem is OutputDataType)
				{
					var conv = transformationItem as OutputDataType;
					if (wizRevolutionSourceData.OutputType != conv.OutputType)
					{
						commands.Add(new CmdValueChanged(conv, nameof(OutputDataType.OutputType), conv.OutputType, wizRevolutionSourceData.OutputType));
					}
				}
			}
			// Nothing is pushed to CmdStack when no command was collected.
			if (commands.Count > 0)
			{
				CmdStack.add(new CmdActionList(commands, string.Format("Changed revolution source \"{0}\".", Name)));
			}
		}
		protected virtual void createChannels(BoxElement parent, TransformationItem physConnector, TransformationItem rawConnector)
		{
			var device = parent.getDevice() as Platform;
			var module = getEvaluationModule(device, null);

			// A Pin parent gets four channels (physical, physical filtered, raw, raw filtered);
			// any other parent gets only the physical one. Its channel column also starts 50 units
			// further left.
			var isPin = parent is Pin;
			var boundsChannel = new Rectangle(isPin ? 399 : 449, 127, 150, 50);
			var locationChannel = new Point(boundsChannel.X, boundsChannel.Y);
			var labelLocation = new Point(6, 27);
			for (int i = 0; i < (isPin ? 4 : 1); i++)
			{
				ChannelType type;
				BCOutput channel;
				PinChannelMsi pinChannelMsi;
				Filter filter;
				switch (i)
				{
					case 0:
						type = ChannelType.Physical;
						channel = device.getOutputChannel(module, type, string.Empty, string.Empty);
						pinChannelMsi = new PinChannelMsi(type, channel, locationChannel, labelLocation, boundsChannel);
						AddBoxElement(new[] { pinChannelMsi }, false);
						addLink(physConnector, pinChannelMsi);
						break;

					case 1:
						type = ChannelType.PhysicalFiltered;
						// Filtered channels pass "_fi" to getOutputChannel, and raw channels pass
						// "freq_" as the last argument.
						channel = device.getOutputChannel(module, type, "_fi", string.Empty);
						pinChannelMsi = new PinChannelMsi(type, channel, locationChannel, labelLocation, boundsChannel);
						AddBoxElement(new[] { pinChannelMsi }, false);
						filter = new Filter(new Rectangle(323, 183, 50, 50), false);
						AddBoxElement(new[] { filter }, false);
						addLink(physConnector, filter);
						addLink(filter, pinChannelMsi);
						break;

					case 2:
						type = ChannelType.Raw;
						channel = device.getOutputChannel(module, type, string.Empty, "freq_");
						pinChannelMsi = new PinChannelMsi(type, channel, locationChannel, labelLocation, boundsChannel);
						AddBoxElement(new[] { pinChannelMsi }, false);
						addLink(rawConnector, pinChannelMsi);
						break;

					case 3:
						type = ChannelType.RawFiltered;
						channel = device.getOutputChannel(module, type, "_fi", "freq_");
						pinChannelMsi = new PinChannelMsi(type, channel, locationChannel, labelLocation, boundsChannel);
						AddBoxElement(new[] { pinChannelMsi }, false);
						// The raw-path filter is created with true, the physical one with false;
						// each filter sits between its connector and its channel.
						filter = new Filter(new Rectangle(323, 306, 50, 50), true);
						AddBoxElement(new[] { filter }, false);
						addLink(rawConnector, filter);
						addLink(filter, pinChannelMsi);
						break;
				}
				// The step after the second channel is larger, so starting at Y 127 the four
				// channels land at 127, 183, 251 and 307. The label moves 131 to the right each
				// time.
				boundsChannel.Y += i == 1 ? 68 : 56;    //add-on for spacing
				locationChannel.Y += i == 1 ? 68 : 56;  //add-on for spacing
				labelLocation.X += 131;
			}
		}
		protected void CreateTemplateChannels(BoxElement parent)
		{
			var device = parent.getDevice() as Platform;
			var module = getEvaluationModule(device, null);

			ChannelType type = ChannelType.Physical;
			BCOutput channel = device.getOutputChannel(module, type, string.Empty, string.Empty);
			// Same channels as createChannels, but with default layout and no filters or links,
			// added directly to the child list.
			mChildElements.Add(new PinChannelMsi(type, channel));
			if (parent is Pin)
			{
				type = ChannelType.PhysicalFiltered;
				channel = device.getOutputChannel(module, type, "_fi", string.Empty);
				mChildElements.Add(new PinChannelMsi(type, channel));
				type = ChannelType.Raw;
				channel = device.getOutputChannel(module, type, string.Empty, "freq_");
				mChildElements.Add(new PinChannelMsi(type, channel));
				type = ChannelType.RawFiltered;
				channel = device.getOutputChannel(module, type, "_fi", "freq_");
				mChildElements.Add(new PinChannelMsi(type, channel));
			}
		}
	}
}
