/*
 * Builds a computed timer source from one edged input reference per wizard input channel, a
 * TimerMain box and two output channels named with the time and trigger suffixes. Each input's
 * role (trigger, stop, reset) comes from its position among the sibling edged inputs, so the order
 * in which they are added matters. CreateAWM and CreateCharacteristics both write mode, time and
 * one edge parameter per input. When UseExpirationToReset is set, the reset input is fed from the
 * source's own trigger output instead of the linked channel. updateFromWizard pairs wizard inputs
 * with the existing inputs by index and pushes all differences as one command list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;
//---------------------------------------------------------------------------
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Core.Variables;
using RaceCon.A2L;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using App.Properties;
using System.Text;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Lets XmlSerializer recognise the nested TimerMain and EdgedChannelRef types among the child
	/// elements.
	/// </summary>
	[XmlInclude(typeof(TimerMain))]
	[XmlInclude(typeof(EdgedChannelRef))]
	public sealed class TimerSource : PinLessMeasurementSource
	{
		#region Constants

		/// <summary>
		/// The static definitions are saved as an instance for speedup.
		/// </summary>
		private static readonly Rectangle BdRect = new Rectangle(10, 117, 524, 3 * (InChannel.Height + 10));

		/// <summary>
		/// Width of the TimerMain box; the constructor centres it with BdRect.Width / 2 - 35, so
		/// 524 / 2 - 35 = 227.
		/// </summary>
		private const int MainWidth = 70;

		/// <summary>
		/// Suffix for the timer output; the trigger suffix is also used to find that output among
		/// the children by Name + suffix.
		/// </summary>
		private const string TimerSuffix = "_time";

		private const string TriggerSuffix = "_trig";

		/// <summary>
		/// Parameter and characteristic name for the timer mode, which is written as an int.
		/// </summary>
		private const string ParMode = "MODE";

		public const string ParTime = "TIME";

		#endregion

		#region Fields

		#endregion

		#region Constructors

		/// <summary>
		/// Used as the heading of the property table built in getPropertiesStringRepresentations.
		/// </summary>
		public static string getDisplayTypeName()
		{
			return Resources.strDisplayTypeSensorTimer;
		}

		/// <summary>
		///     Default constructor for serialisation only.
		/// </summary>
		public TimerSource()
		{
		}

		public TimerSource(string name, string description)
			: base(name, description)
		{
		}

		/// <summary>
		///     Internal constructor for dialogs.
		/// </summary>
		internal TimerSource(TimerSourceWizardData wizardData, string name, string description)
			: base(name, description)
		{
			MeasSheet = wizardData.MeasSheet;
			List<BoxElement> elements = new List<BoxElement>();

			// Create channels
			Rectangle bounds = new Rectangle(BdRect.Width / 2 - 35, 137, MainWidth, wizardData.InChannels.Length * InChannel.Height);
			// TimerMain is placed at (227,137), 70 wide and as tall as the inputs together, for
			// example 3 * InChannel.Height for three inputs.
			TimerMain timermain = new TimerMain(wizardData, bounds);

			bounds = new Rectangle(10, 127, InChannel.Width, InChannel.Height);
			// InEdges is indexed in step with InChannels, so it must be at least as long.
			for (int i = 0; i < wizardData.InChannels.Length; i++)
			{
				elements.Add(new EdgedChannelRef(wizardData.InChannels[i], wizardData.InEdges[i], bounds));
				// Each input is moved down by InChannel.Height + 10 below the previous one,
				// starting at (10,127).
				bounds.Offset(0, InChannel.Height + 10);
			}

			// Links are made before TimerMain joins the list, so it is not linked to itself.
			elements.ForEach(delegate (BoxElement input)
			{
				addLink(input, timermain);
			});
			// Inputs stay first in the list, so their positions give the trigger, stop and reset
			// roles read by GetTimerType.
			elements.Add(timermain);

			// Create output channel
			var device = (Platform)wizardData.Device;
			int eval = getEvaluationModule(device);
			Point offset = new Point(10, 25);
			// The outputs are right-aligned 10 from the diagram edge: x = 524 - OutChannel.Width -
			// 10.
			bounds = new Rectangle(BdRect.Width - OutChannel.Width - 10, 127, OutChannel.Width, OutChannel.Height);
			var timerchan = device.getOutputChannel(eval, ChannelType.Other, TimerSuffix);
			var timer = new PinChannelMsi(ChannelType.Other, timerchan, bounds.Location, offset, bounds);
			addLink(timermain, timer);
			elements.Add(timer);
			// The trigger output sits one row lower, and its pin offset moves right by
			// OutChannel.Width + 10.
			bounds.Offset(0, OutChannel.Height + 10);
			offset.Offset(OutChannel.Width + 10, 0);
			var trigchan = device.getOutputChannel(eval, ChannelType.Other, TriggerSuffix);
			var trig = new PinChannelMsi(ChannelType.Other, trigchan, bounds.Location, offset, bounds);
			addLink(timermain, trig);
			elements.Add(trig);

			AddBoxElement(elements.ToArray());
		}

		/// <summary>
		///     Internal constructor for import.
		/// </summary>
		internal TimerSource(TimerSourceWizardData wizardData)
			: base(string.Empty, string.Empty)
		{
			// The direct cast throws InvalidCastException when Device is not a Platform.
			var device = (Platform)wizardData.Device;
			int eval = getEvaluationModule(device);
			var timerchan = device.getOutputChannel(eval, ChannelType.Other, TimerSuffix);
			// Import creates only the two output channels, with no inputs and no TimerMain.
			mChildElements.Add(new PinChannelMsi(ChannelType.Other, timerchan));
			var trigchan = device.getOutputChannel(eval, ChannelType.Other, TriggerSuffix);
			mChildElements.Add(new PinChannelMsi(ChannelType.Other, trigchan));
		}

		#endregion

		#region Properties

		/// <summary>
		/// A little layout magic to get a decent preview image.
		/// </summary>
		[XmlIgnore()]
		public override Size ExpandedSize
		{
			// Width is the diagram width of 524; height is the three-row input area plus 127 (the
			// 117 top plus 10 margin).
			get { return new Size(BdRect.Width, BdRect.Height + 117 + 10); }
		}

		[System.ComponentModel.Browsable(true)]
		public override string MeasSheet
		{
			get { return mMeasSheet; }
			set { SetValue(ref mMeasSheet, value); }
		}
		#endregion

		#region Methods

		public override int getEvaluationModule(Platform logger, Pin pin = null)
		{
			// Always 22, whatever the arguments; the result selects the characteristic prefix and
			// the output channels.
			return 22;
		}
		
		/// <summary>
		///     This method creates the AWM configuration for the platform's hardware module configuration file.
		/// </summary>
		/// <param name="platform">This parameter must not be null.</param>
		/// <param name="pin">If all channels belongs to <b>one</b> pin is was set to that pin.</param>
		/// <param name="idx">This index is used to identify the adressed AWM by others.</param>
		/// <returns>
		///     The AWM configuration for the hardware module configuration file (hw_config), not <c>null</c>.
		/// </returns>
		protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
		{
			var ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
			// The base configuration is reset to defaults with this source's unit and a signed
			// integer data type.
			ret.config.SetToDefault(Unit, ConfigBase.DataType.signed_integer);

			TimerMain timermain = getDirectBoxElement<TimerMain>();
			AddVariableParameter(ret, ParTime, timermain.Time);
			AddVariableParameter(ret, ParMode, (int)timermain.Mode);

			foreach (var inChannel in getDirectBoxElementList<EdgedChannelRef>())
			{
				var timerType = inChannel.GetTimerType();
				string channelName = timerType.ToString();
				// With expiration reset, the reset input is wired to this source's own trigger
				// output by MBN name with index -1, instead of the linked channel.
				if (timerType == TimerInChannelType.IN_RESET && timermain.UseExpirationToReset)
				{
					var tc = mChildElements.find<Channel>(Name + TriggerSuffix);
					ret.input.Add(new ConfigBase.Input(channelName, platform.Name, tc.GetMbnName(), -1));
				}
				else
				{
					InitInput<EdgedChannelRef>(ret, timerType == TimerInChannelType.IN_TRIG, false, timerType.ToString(), (int)timerType);
				}
				// The edge parameter name drops the "IN" prefix: IN_STOP gives "EDGE_STOP",
				// IN_RESET gives "EDGE_RESET".
				string edgeParam = "EDGE" + channelName.Substring(2);
				// Rising edge is written as 1 and falling as 0, including for a reset fed from the
				// trigger output.
				AddVariableParameter(ret, edgeParam, inChannel.UseRisingEdge ? 1 : 0);
			}

			return ret;
		}

		internal override CharacteristicDynamicList CreateCharacteristics(Platform platform, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
		{
			CharacteristicDynamicList ret = base.CreateCharacteristics(platform, out sensorSizeInBytes);
			string prefix = getPrefix(getEvaluationModule(platform));

			TimerMain timermain = getDirectBoxElement<TimerMain>();
			CharacteristicDynamic ch = ret.find(prefix + ParMode);
			ch.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)(int)timermain.Mode, false);
			ch = ret.find(prefix + ParTime);
			ch.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)timermain.Time, false);
			// Output coefficients use the standard set at index 0 instead of an input range.
			SetOutputCoeffs(ret, prefix, 0, StandardCoeffs);

			var inChannels = getDirectBoxElementList<EdgedChannelRef>();
			// Visits as many roles as there are edged inputs: two inputs give IN_TRIG and IN_STOP,
			// three add IN_RESET.
			for (TimerInChannelType type = TimerInChannelType.IN_TRIG; (int)type < inChannels.Count; type++)
			{
				string channelName = type.ToString();
				// Stays 1 for a reset fed from the trigger output; otherwise it takes the input's
				// edge flag.
				double useRisingEdge = 1;
				if (type == TimerInChannelType.IN_RESET &&  timermain.UseExpirationToReset)
				{
					var tc = mChildElements.find<Channel>(Name + TriggerSuffix);
					SetInputChannelCharacteristics(ret, prefix, channelName, tc);
				}
				else
				{
					InitInput<ChannelRef>(ret, prefix, channelName, type == TimerInChannelType.IN_TRIG, false, (int)type);
					useRisingEdge = inChannels[(int)type].UseRisingEdge ? 1 : 0;
				}
				string edgeParam = "EDGE" + channelName.Substring(2);
				ch = ret.find(prefix + edgeParam);
				// Writes the edge value into the characteristic named like the AWM edge parameter,
				// for example prefix + "EDGE_TRIG".
				ch.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, useRisingEdge);
			}
			return ret;
		}
		/// <summary>
		///     Gets the information if this channel is a <b>measurement source</b> or a pure <b>computing</b> element. If
		///     this method returns <c>true</c> at least one of the following properties has to be <c>null</c>:
		///     <list type="bullet">
		///         <item> <description><see cref="AWM"/></description></item>
		///         <item><description><see cref="PinChannelMsi"/></description></item>
		///     </list>
		///     If this method returns <c>false</c> all of the mentioned properties has to have a valid value.
		/// </summary>
		public override bool isComputedSource()
		{
			return true;
		}

		public override WizardMeasurementSourceBase getWizard(BoxElement be)
		{
			return new WizardTimerSource(this, be);
		}

		public override List<string[]> getPropertiesStringRepresentations()
		{
			List<string[]> ret = base.getPropertiesStringRepresentations();
			StringBuilder sb = new StringBuilder();
			// When the data is hidden, the entry still appears with the display name but an empty
			// table string.
			if (isDataVisible())
			{
				TimerMain timer = getDirectBoxElement<TimerMain>();
				sb.Append(Resources.strHTMLTableStart);
				sb.Append(buildHTMLTableHeader(new string[] { Resources.strProps, Resources.strValue }));
				sb.Append(buildHTMLTableRow(new string[] { ParMode, timer.Mode.ToString() }));
				sb.Append(buildHTMLTableRow(new string[] { ParTime, timer.Time.ToString() }));
				sb.Append(buildHTMLTableRow(new string[] { Resources.strUseTimerExpiration, timer.UseExpirationToReset.ToString() }));
				sb.Append(Resources.strHTMLCloseTable);
			}
			ret.Add(new string[] { getDisplayTypeName(), sb.ToString() });

			return ret;
		}
		
		/// <summary>
		///     See base class for details.
		/// </summary>
		public override Image getImageSmall2D()
		{
			return Resources.rcfl_cs_timer_16px;
		}

		/// <summary>
		///     See base class for details.
		/// </summary>
		public override Image getImageSmall3D()
		{
			return Resources.rcfl_cs_timer_48px;
		}

		public override FilterElementType getFilterType()
		{
			return FilterElementType.SensorComputed;
		}

		internal override void updateFromWizard(WizardData wizardData)
		{
			var wd = (TimerSourceWizardData)wizardData;
			List<ICmd> changes = new List<ICmd>();
			// The old value is read through the MeasSheet property.
			if (mMeasSheet != wizardData.MeasSheet)
			{
				changes.Add(new CmdValueChanged(this, "MeasSheet", MeasSheet, wd.MeasSheet));
			}
			TimerMain timer = getDirectBoxElement<TimerMain>();
			if (wd.Mode != timer.Mode)
			{
				changes.Add(new CmdValueChanged(timer, "Mode", timer.Mode, wd.Mode));
			}
			if (wd.Time != timer.Time)
			{
				changes.Add(new CmdValueChanged(timer, "Time", timer.Time, wd.Time));
			}
			if (wd.UseExpirationToReset != timer.UseExpirationToReset)
			{
				changes.Add(new CmdValueChanged(timer, "UseExpirationToReset", timer.UseExpirationToReset, wd.UseExpirationToReset));
			}
			var inputs = getDirectBoxElementList<EdgedChannelRef>();
			// Pairs wizard inputs with existing inputs by index, so there must be at least as many
			// inputs as wizard channels; no inputs are added or removed here.
			for (int i = 0; i < wd.InChannels.Length; i++)
			{
				var inChannel = inputs[i];
				if (inChannel.Channel != wd.InChannels[i])
				{
					changes.Add(new CmdValueChanged(inChannel, "Channel", inChannel.Channel, wd.InChannels[i]));
				}
				if (inChannel.UseRisingEdge != wd.InEdges[i])
				{
					changes.Add(new CmdValueChanged(inChannel, "UseRisingEdge", inChannel.UseRisingEdge, wd.InEdges[i]));
				}
			}

			if (changes.Count == 0)
			{
				return;
			}
			// All differences go onto the command stack as one CmdActionList; nothing is pushed
			// when nothing differs.
			CmdStack.add(new CmdActionList(changes, string.Format(Resources.strChangedElementProperty, Name)));
		}

		public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
		{
			channels = getDirectBoxElementList<PinChannelMsi>();
			channels.Sort(channelTypeSorter);

			var platform = (Platform)getDevice();
			string prefix = getPrefix(getEvaluationModule(platform));
			characteristics = new List<Characteristic>();
			var charsDynamic = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
			// Both mode and time characteristics take their read-only flag from the current
			// setting; the calibration array arguments are left unchanged.
			var macroDynamic = charsDynamic.find(prefix + ParMode);
			macroDynamic.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(macroDynamic);

			macroDynamic = charsDynamic.find(prefix + ParTime);
			macroDynamic.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add(macroDynamic);
		}

		public override Characteristic getMacroCharacteristic(Characteristic characteristic)
		{
			return null;
		}
		#endregion

		#region embedded helper

		/// <summary>
		/// Input reference that carries an edge flag; its role and display name come from its index
		/// among sibling edged inputs.
		/// </summary>
		public sealed class EdgedChannelRef : ChannelRef
		{
			private bool useRisingEdge = false;

			public EdgedChannelRef()
			{
			}

			public EdgedChannelRef(Channel channel, bool _useRisingEdge, Rectangle bounds)
				: base(channel, bounds)
			{
				useRisingEdge = _useRisingEdge;
			}

			[XmlAttribute]
			[System.ComponentModel.Browsable(false)]
			[System.ComponentModel.DefaultValue(false)]
			public bool UseRisingEdge
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return useRisingEdge; }
				set
				{
					// Changes go through SetValue tagged with the sensor configuration part.
					SetValue(ref useRisingEdge, value, DeviceConfigPart.SensorConfig, true);
				}
			}

			[XmlAttribute()]
			[XmlIgnore()]
			public override bool IsMandatory
			{
				// Only the input in the trigger position is mandatory; the setter discards values.
				get { return GetTimerType() == TimerInChannelType.IN_TRIG; }
				set { }
			}

			public override string Name
			{
				// The name is the role's description, so the second input shows as "Stop signal".
				get { return EnumDesc.GetDescription(GetTimerType()); }
			}

			internal TimerInChannelType GetTimerType()
			{
				int myIndx = getParentIndex<EdgedChannelRef>();
				if (myIndx < 0)
				{
					// An input that is not found among siblings (negative index) is treated as the
					// trigger.
					return TimerInChannelType.IN_TRIG;
				}
				return (TimerInChannelType)myIndx;
			}
		}

		/// <summary>
		/// Values equal input positions, and the names after the "IN" prefix build the EDGE
		/// parameter names.
		/// </summary>
		internal enum TimerInChannelType
		{
			[System.ComponentModel.Description("Trigger signal")]
			IN_TRIG = 0,

			[System.ComponentModel.Description("Stop signal")]
			IN_STOP = 1,

			[System.ComponentModel.Description("Reset signal")]
			IN_RESET = 2
		};
		#endregion
	}
}
