/*
 * Builds a computed source whose box diagram links an input channel reference, an output data
 * type, an adjustment offset, a concentrator and a physical output channel, and turns that diagram
 * into AWM configuration and characteristics. The dialog constructor lays out and links all five
 * boxes, while the import constructor adds only the output channel. CreateAWM and
 * CreateCharacteristics find the child boxes by type and use the linked input channel's Min/Max as
 * the physical range. Factor, Offset and ForceQuantization reach only the characteristic output
 * coefficients, because the AWM always gets factor 1, offset 0 and no forced quantization.
 * updateFromWizard compares wizard data with the boxes and fields and pushes the differences as
 * one command list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
	/// <summary>
	///     Adjustment channel is the only source, even if it is not computed
	///     (in a general meaning) in the evaluation module adjustment. This module
	///     forwards the input pseudophys2_dac_conv_lut. Therefore this "exception" is
	///     hardcoded in wizard parameters and internal channel evaluation.
	/// </summary>
	public sealed class PLGroupAdjustmentChannelSource : PinLessMeasurementSource
	{
		#region Fields
		/// <summary>
		/// Scaling factor passed to CalcAndSetOutputCoeffs in CreateCharacteristics; the default of
		/// 1 matches the DefaultValue on Factor, so XmlSerializer leaves it out of the file when
		/// unchanged.
		/// </summary>
		private double mFactor = 1d;
		/// <summary>
		/// Scaling offset used only for the characteristic output coefficients; its default of 0
		/// matches the DefaultValue on Offset.
		/// </summary>
		private double mOffset = 0d;
		/// <summary>
		/// When true, CreateCharacteristics passes forced quantization to the coefficient
		/// calculation; CreateAWM always passes false.
		/// </summary>
		private bool mForceQuantization = false;
		#endregion

		#region Constructors

		/// <summary>
		///     Default constructor for serialisation only.
		/// </summary>
		public PLGroupAdjustmentChannelSource()
		{
		}

		/// <summary>
		/// Sets only name and description and creates no child boxes, so the box lookups in the
		/// other methods find nothing until boxes are added.
		/// </summary>
		public PLGroupAdjustmentChannelSource(string name, string description)
			: base(name, description)
		{
		}

		/// <summary>
		///     Internal constructor for dialogs.
		/// </summary>
		internal PLGroupAdjustmentChannelSource(PLGroupAdjustmentSourceChannelWizardData wizardData, string name, string description)
			: base(name, description)
		{
			// Writes the field directly, so the MeasSheet setter's SetValue call is not made
			// during construction.
			mMeasSheet = wizardData.MeasSheet;

			// Create Scaling data      
			mForceQuantization = wizardData.ForceQuantization;
			mFactor = wizardData.Factor;
			mOffset = wizardData.Offset;

			// Create channels
			Rectangle bounds = new Rectangle(10, 127, 140, 50);
			// Layout trace: input at (10,127,140,50); after width 50 and offset (200,0) the output
			// type sits at (210,127,50,50), after (0,56) the adjustment at (210,183,50,50), after
			// (125,-33) the concentrator at (335,150,50,50).
			var input = new InputChannelRef(wizardData.InputChannel, bounds);
			bounds.Width = 50;
			bounds.Offset(200, 0);
			var outt = new OutputDataType(wizardData.OutputDataType, bounds);
			bounds.Offset(0, 56);
			var adjust = new AdjustmentOffset(wizardData.AdjustValue, bounds);
			bounds.Offset(125, -33);
			var concentrator = new Concentrator(bounds);

			// Create parproxy channel
			Platform platform = wizardData.Device as Platform;
			// The output channel box is moved to (449,127) and widened to 150, giving bounds
			// (449,127,150,50).
			Point pin = new Point(449, 127);
			Point offset = new Point(6, 127);
			bounds.Location = pin;
			bounds.Width = 150;
			int eval = getEvaluationModule(platform);
			// wizardData.Device must be a Platform; the 'as' cast gives null otherwise and this
			// call then throws.
			var cha = platform.getOutputChannel(eval, ChannelType.Physical, string.Empty);
			var channel = new PinChannelMsi(ChannelType.Physical, cha, pin, offset, bounds);

			// Links form two paths into the output channel: input → output type → channel and
			// adjustment → concentrator → channel.
			AddBoxElement(new BoxElement[] { input, adjust, concentrator, outt, channel });
			addLink(input, outt);
			addLink(outt, channel);
			addLink(adjust, concentrator);
			addLink(concentrator, channel);
		}

		/// <summary>
		///     Internal constructor for import.
		/// </summary>
		internal PLGroupAdjustmentChannelSource(PLGroupAdjustmentSourceChannelWizardData wizardData)
			: base(string.Empty, string.Empty)
		{
			Platform platform = wizardData.Device as Platform;
			int eval = getEvaluationModule(platform);
			var cha = platform.getOutputChannel(eval, ChannelType.Physical, string.Empty);
			// The import path adds just the physical output channel straight to the child list,
			// without bounds or links.
			mChildElements.Add(new PinChannelMsi(ChannelType.Physical, cha));
		}

		#endregion

		#region Properties
		[Browsable(true)]
		public override string MeasSheet
		{
			get { return mMeasSheet; }
			set { SetValue(ref mMeasSheet, value); }
		}

		[XmlIgnore()]
		[Browsable(false)]
		public override string Unit
		{
			get
			{
				// Unit follows the linked input channel and falls back to the default unit setting
				// when there is no input box or no linked channel; the setter discards values.
				var chan = getDirectBoxElement<InputChannelRef>();
				var outCh = chan != null ? chan.Channel : null;
				if (outCh == null)
				{
					return RcSettings.Default.strDefUnitDefault;
				}
				return outCh.Unit;
			}
			set
			{ }
		}

		#endregion

		#region Methods
		/// <summary>
		///     See base class for details.
		/// </summary>
		public override Image getImageSmall2D()
		{
			return Resources.rcfl_cs_adjustch_16px;
		}

		/// <summary>
		///     See base class for details.
		/// </summary>
		public override Image getImageSmall3D()
		{
			return Resources.rcfl_cs_adjustch_48px;
		}

		public override FilterElementType getFilterType()
		{
			return FilterElementType.SensorComputed;
		}		

		/// <summary>
		/// Ignores both arguments and always returns 20; the result selects the characteristic
		/// prefix and the output channel.
		/// </summary>
		public override int getEvaluationModule(Platform logger, Pin pin = null)
		{
			return 20;
		}

		public override bool isComputedSource()
		{
			return true;
		}

		public override WizardMeasurementSourceBase getWizard(BoxElement be)
		{
			return new WizardPLGroupAdjustmentSourceChannel(this, be);
		}

		internal override DataTypes getDataType(UserChannel channel)
		{
			// Ignores the channel argument; the type always comes from the OutputDataType box,
			// which must exist.
			var outputData = getDirectBoxElement<OutputDataType>();
			return toDataType(outputData.OutputTypeMath);
		}
		
		protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
		{
			// After the base AWM is built, the input box is registered under the name "IN".
			var ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
			InitInput<InputChannelRef>(ret, true, true, "IN");

			// Create parameters
			var offsetChan = getDirectBoxElement<AdjustmentOffset>();
			// The adjustment parameter is only added when an AdjustmentOffset box exists.
			if (offsetChan != null)
			{
				AddVariableParameter(ret, ParAdjVal, offsetChan.OffsetValue);
			}

			var outtype = getDirectBoxElement<OutputDataType>().ExOutputType;
			// Uses the input range with fixed factor 1, offset 0 and no forced quantization,
			// unlike CreateCharacteristics.
			CalcAndSetOutputCoeffs(ret, outtype, GetMinPhys(), GetMaxPhys(), false, 1, 0);

			return ret;
		}

		internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
		{
			CharacteristicDynamicList ret = base.CreateCharacteristics(logger, out sensorSizeInBytes);
			string prefix = getPrefix(getEvaluationModule(logger));
			var outputData = getDirectBoxElement<OutputDataType>();
			var input = getDirectBoxElement<InputChannelRef>();
			var chan = input.Channel;
			var offsetChannel = getDirectBoxElement<AdjustmentOffset>();
			// Takes the explicit offset or, for a variable, its initial value; 0 when no
			// adjustment box exists.
			double offset = offsetChannel != null ? offsetChannel.OffsetValue.GetExplicitValueOrVariableInitialValue() : 0d;

			// Input characteristics are written even for an unlinked input; the missing link then
			// only produces a warning.
			SetInputChannelCharacteristics(ret, prefix, "IN", chan);
			if (chan == null)
			{
				MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strMissingInput, "IN"), this, true);
			}

			// Expects the base list to contain the prefixed adjustment characteristic; its value
			// is set in raw format.
			var measurement = ret.find(prefix + ParAdjVal);
			measurement.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, offset, false);

			var minphys = GetMinPhys();
			var maxphys = GetMaxPhys();

			// Here the user Factor, Offset and ForceQuantization are applied, with the output type
			// passed as an int.
			CalcAndSetOutputCoeffs(ret, prefix, (int)outputData.ExOutputType, minphys, maxphys, ForceQuantization, Factor, Offset);

			return ret;
		}

		/// <summary>
		/// Without a linked input the range becomes 0 to Int32.MaxValue (2147483647).
		/// </summary>
		public override double GetMinPhys()
		{
			var chan = getDirectBoxElement<InputChannelRef>().Channel;
			if (chan == null)
			{
				return 0;
			}
			return chan.Min;
		}

		public override double GetMaxPhys()
		{
			var chan = getDirectBoxElement<InputChannelRef>().Channel;
			if (chan == null)
			{
				return Int32.MaxValue;
			}
			return chan.Max;
		}

		public override short getMeasurementIndex()
		{
			// Returns index 0 when the source is not attached to a Platform.
			var device = getDevice() as Platform;
			if (device == null)
			{
				return 0;
			}
			return device.getMeasurementIndex(this);
		}

		public override Characteristic getMacroCharacteristic(Characteristic characteristic)
		{
			return null;
		}

		public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
		{
			//// channel stuff
			channels = getDirectBoxElementList<PinChannelMsi>();
			channels.Sort(channelTypeSorter);

			//// characteristic stuff
			var platform = getDevice() as Platform;
			// The parent pin is passed, but the evaluation module is still 20, so the prefix
			// matches CreateCharacteristics.
			string prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));
			characteristics = new List<Characteristic>();
			var charsDynamic = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
			characteristics.Add(charsDynamic.find(prefix + ParAdjVal));

			calibrationDataArray = platform.findCharacteristicECU("adjust_data_nv_copy");
			// The slot in the calibration array is CalibIndex times 7; for CalibIndex 3 the index
			// is 21.
			arrayIndexIntoDataArray = CalibIndex * 7;
		}

		/// <summary>
		///     Appends the HTML string representation that is used for tooltips or printing. Only the
		///     name is appended if the data is not visible.
		/// </summary>
		public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
		{
			// Hidden data yields only the name; otherwise a one-row table with input, its device,
			// adjust value with unit and output type.
			if (!isDataVisible())
			{
				htmlRepresentation.Append(getHTMLNameRepresentation());
			}
			else
			{
				htmlRepresentation.Append(Resources.strHTMLTableStart);
				htmlRepresentation.Append(buildHTMLTableHeader(
					new string[] { "Name", "Input channel", "Source", "Adjust value", "Output type" }
					));
				var inputCh = getDirectBoxElement<InputChannelRef>().Channel;
				var outputType = getDirectBoxElement<OutputDataType>().OutputTypeMath;
				var adjust = getDirectBoxElement<AdjustmentOffset>();
				htmlRepresentation.Append(buildHTMLTableRow(
					new string[] {
						getHTMLNameRepresentation(),
						inputCh != null ? inputCh.getHTMLNameRepresentation() : Resources.strNotLinked,
						inputCh != null ? inputCh.getDevice().Name : string.Empty,
						string.Format("{0} {1}", adjust.OffsetValue, Unit),
						EnumDesc.GetDescription(outputType)
					}));
			}
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

			// assing ids to missing channels
			foreach(BoxElement boxElem in ChildElements)
			{
				// Any child loaded with an invalid id gets a fresh one, and the result turns true
				// even if the base returned false.
				if (boxElem.Id == sId.Invalid)
				{
					boxElem.Id = BoxElement.getNewId();
					ret = true;
				}
			}
			return ret;
		}

		internal override void updateFromWizard(WizardData wizardData)
		{
			// Throws InvalidCastException for any other wizard data type.
			var wd = (PLGroupAdjustmentSourceChannelWizardData)wizardData;

			InputChannelRef myInput = getDirectBoxElement<InputChannelRef>();
			AdjustmentOffset myOffset = getDirectBoxElement<AdjustmentOffset>();
			OutputDataType myOutput = getDirectBoxElement<OutputDataType>();
			List<ICmd> changes = new List<ICmd>();
			if (wd.InputChannel != myInput.Channel)
			{
				changes.Add(new CmdValueChanged(myInput, "Channel", myInput.Channel, wd.InputChannel));
			}
			if (wd.AdjustValue != myOffset.OffsetValue)
			{
				changes.Add(new CmdValueChanged(myOffset, "OffsetValue", myOffset.OffsetValue, wd.AdjustValue));
			}
			if (wd.OutputDataType != myOutput.OutputTypeMath)
			{
				changes.Add(new CmdValueChanged(myOutput, "OutputTypeMath", myOutput.OutputTypeMath, wd.OutputDataType));
			}			
			if (wd.ForceQuantization != mForceQuantization)
			{
				changes.Add(new CmdValueChanged(this, "ForceQuantization", mForceQuantization, wd.ForceQuantization));
			}
			if (wd.Factor != mFactor)
			{
				changes.Add(new CmdValueChanged(this, "Factor", mFactor, wd.Factor));
			}
			if (wd.Offset != mOffset)
			{
				changes.Add(new CmdValueChanged(this, "Offset", mOffset, wd.Offset));
			}
			if (wd.MeasSheet != mMeasSheet)
			{
				// The old value is read through the property, which returns the same field.
				changes.Add(new CmdValueChanged(this, "MeasSheet", MeasSheet, wd.MeasSheet));
			}
			if (changes.Count == 0)
			{
				return;
			}
			// All differences go onto the command stack as one CmdActionList; nothing is pushed
			// when nothing differs.
			CmdStack.add(new CmdActionList(changes, string.Format("Changed {0} {1}.", Resources.strAdjustmentChannel, mName)));
		}

		#endregion

		#region Xml access



		[XmlAttribute()]
		[System.ComponentModel.DefaultValue(false)]
		[Browsable(false)]
		public bool ForceQuantization
		{
			[DebuggerStepThrough()]
			get { return mForceQuantization; }
			// Changes go through SetValue like the other persisted properties.
			set { SetValue(ref mForceQuantization, value); }
		}

		[XmlAttribute()]
		[System.ComponentModel.DefaultValue(1d)]
		[Browsable(false)]
		public double Factor
		{
			[DebuggerStepThrough()]
			get { return mFactor; }
			set { SetValue(ref mFactor, value); }
		}

		[XmlAttribute()]
		[System.ComponentModel.DefaultValue(0d)]
		[Browsable(false)]
		public double Offset
		{
			[DebuggerStepThrough()]
			get { return mOffset; }
			set { SetValue(ref mOffset, value); }
		}

		#endregion
	}
}
