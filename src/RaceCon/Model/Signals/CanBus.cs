/*
 * Models one CAN interface of the logger as a project element that holds a CAN In channel
 * container and, optionally, a CAN Out message container. What the interface supports (baud rate
 * switching, termination resistor, CAN FD) is looked up each time through InterfaceIndex in the
 * feature description of the parent PlatformLoggerPPM2, so these answers depend on where the bus
 * sits in the tree. Property setters go through SetValue with a DeviceConfigPart, and adding,
 * removing or moving children reports a CAN In configuration change. The context menu and paste
 * hand work to the two containers. DBC export first drops elements that are not visible, and
 * project loading moves the single CanBaudRate value into BaudRateCfg.
 */
using RaceCon.Common;
using static RaceCon.Common.ECC;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;


namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Container object for all Channels (with CAN protocol) defined in an application
	/// </summary>
	public sealed class CanBus : BoxElement, IImportElement, IConnectorReference
	{
		/// <summary>
		/// Enumeration of supported CAN Baud rates
		/// </summary>
		public enum BaudRate
		{
			/// <summary>
			/// The numbers do not rise with speed (1 MBit/s is 0, 125 kBit/s is 5), but every real
			/// rate is at least 0, so the "&gt; NotUsed" test in checkProjectLoadState holds for
			/// all of them.
			/// </summary>
			NotUsed = -1,
			[Description("125 kBits/s")]
			_125 = 5,
			[Description("250 kBits/s")]
			_250 = 3,
			[Description("500 kBits/s")]
			_500 = 1,
			[Description("1 MBit/s")]
			_1000 = 0,
		}

		/// <summary>
		/// Enumeration of supported CAN Baud rates for CAN_FD
		/// </summary>
		public enum BaudrateFD
		{
			/// <summary>
			/// Unlike BaudRate, these values rise with speed, and NotUsed is 0, so a default
			/// BaudRateCfgType has no data phase.
			/// </summary>
			[Description("Not used")]
			NotUsed = 0,
			[Description("125 kBits/s")]
			_125 = 1,
			[Description("250 kBits/s")]
			_250 = 2,
			[Description("500 kBits/s")]
			_500 = 3,
			[Description("1 MBit/s")]
			_1000 = 4,
			[Description("2 MBit/s")]
			_2000 = 5,
			[Description("4 MBit/s")]
			_4000 = 6,
			[Description("5 MBit/s")]
			_5000 = 7,
			[Description("8 MBit/s")]
			_8000 = 8,
		}

		public enum CanSignalTypes
		{
			[Description("Signal")]
			Signal = 0,
			[Description("Multiplexer signal")]
			MultiplexerSignal = 1,
			[Description("Multiplexed signal")]
			MultiplexedSignal = 2,
		}

		/// <summary>
		/// Nominal and data phase timing are written as XML attributes; XmlSerializer leaves out
		/// fields equal to their DefaultValue, while BitRateNom has none and is always written.
		/// </summary>
		public struct BaudRateCfgType
		{
			[XmlAttribute] 
			public BaudRate BitRateNom;
			[XmlAttribute, DefaultValue(0)]
			public int TSeg1Nom;
			[XmlAttribute, DefaultValue(0)]
			public int TSeg2Nom;
			[XmlAttribute, DefaultValue(0)]
			public int SJWNom;
			[XmlAttribute, DefaultValue(BaudrateFD.NotUsed)]
			public BaudrateFD BitRateData;
			[XmlAttribute, DefaultValue(0)]
			public int TSeg1Data;
			[XmlAttribute, DefaultValue(0)]
			public int TSeg2Data;
			[XmlAttribute, DefaultValue(0)]
			public int SJWNData;

			/// <summary>
			/// Example: nominal _500 with data _2000 gives "500 kBits/s/2 MBit/s"; with data
			/// NotUsed only the nominal text is returned, or an empty string if that is null.
			/// </summary>
			public override string ToString()
			{
				return BitRateData == BaudrateFD.NotUsed
					? BitRateNom.GetDescription() ?? string.Empty
					: BitRateNom.GetDescription() + "/" + BitRateData.GetDescription();
			}
		}

		internal const string CAN_BUS_TIMING = "CAN_BUS_TIMING";
		internal const string CanOut_startdelay = "CanOut_startdelay";
		internal const string CanOut_rate_limit = "CanOut_rate_limit";
		internal const string CfgMat_CanVersion = "CfgMat_CanVersion";
		private const string CAT = "CAN Bus properties";

		/// <summary>
		/// The baud rate to be used.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(BaudRate.NotUsed)]
		public BaudRate CanBaudRate { get; set; } = BaudRate.NotUsed;
		/// <summary>
		/// New buses start at 1 MBit/s nominal with no data phase.
		/// </summary>
		private BaudRateCfgType mBaudRateCfg = new BaudRateCfgType() { BitRateNom =  BaudRate._1000, BitRateData = BaudrateFD.NotUsed};


		[Browsable(false)]
		public BaudRateCfgType BaudRateCfg {
			get { return mBaudRateCfg; }
			// The struct is returned by value, so a caller cannot change one of its fields in
			// place and must assign a whole new value, which then goes through SetValue.
			set { SetValue(ref mBaudRateCfg, value, DeviceConfigPart.None, true);}
		}

		private bool mResistor = false;
		/// <summary>
		/// Indicates whether CAN bus resistor enabled.
		/// </summary>
		[PrintAttribute]
		[Filter]
		[Category(CAT)]
		[Description("Indicates the resistor ON/OFF of the CAN bus")]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool Resistor
		{
			get { return mResistor; }
			set { SetValue(ref mResistor, value, DeviceConfigPart.None, false); }
		}


		private ushort mCanOutStartDelay;

		/// <summary>
		/// Indicates the start delay for the CAN Out Bus messages.
		/// </summary>
		[PrintAttribute]
		[Filter]
		[Category(CAT)]
		[DisplayName("CAN Out start delay [ms]")]
		[DefaultValue(typeof(UInt16), "0")]
		public ushort CanOutStartDelay
		{
			get { return mCanOutStartDelay; }
			set { SetValue(ref mCanOutStartDelay, value, DeviceConfigPart.None, false); }
		}

		private float mCanOutRateLimit;

		/// <summary>
		/// Indicates the rate limit for all CAN signals put on the CAN Out Bus messages.
		/// </summary>
		[PrintAttribute]
		[Filter]
		[Category(CAT)]
		[DisplayName("CAN Out rate limit")]
		[DefaultValue(0f)]
		public float CanOutRateLimit
		{
			get { return mCanOutRateLimit; }
			set { SetValue(ref mCanOutRateLimit, value, DeviceConfigPart.None, false); }
		}

		[Browsable(false)]
		public int InterfaceIndex { get; set; }

		[XmlIgnore, Browsable(false)]
		public bool IsBaudrateSupported => GetInterface() is null || GetInterface().BaudrateSwitch == BoolType.True;

		public bool IsResistorSupported => GetInterface() is { ResistorSwitch: BoolType.True };

		public bool IsFDSupported => GetInterface() is { CanFD: BoolType.True };

		private bool mIsDisabled = false;
		[XmlAttribute, DefaultValue(false), Browsable(false)]
		public bool IsDisabled
		{
			get => mIsDisabled;
			set 
			{
				// Nothing more happens when SetValue reports false or while deserializing, so
				// loading a project does not hide elements or raise change notifications.
				if (!SetValue(ref mIsDisabled, value, false) || IsDeserializing)
					return;
				// Only a disabled bus on a configurable connector is hidden; a bus on a connector
				// that is not configurable stays shown even when disabled.
				if (IsConfigurable() && mIsDisabled)
					hiddenBoxElement(new BoxElement[] { this });
				else
					shownBoxElement(new BoxElement[] { this });
				deviceConfigurationChanged(DeviceConfigPart.All); configurationChanged();
			}
		}

		[Browsable(false)]
		public string ConnectorId => GetInterface()?.ConnectorId ?? string.Empty;

		public bool IsConfigurable()
		{
			// False when the bus has no PlatformLoggerPPM2 parent.
			return getParent<PlatformLoggerPPM2>() is { } ecu && ecu.DLP.Features.IsConnectorConfigurable(ConnectorId);
		}

		private CANINTERFACE GetInterface()
		{
			// InterfaceIndex is zero-based here, while Name shows it plus one.
			return getParent<PlatformLoggerPPM2>() is { } ecu
				? ecu.DLP.Features.GetCANInterface(InterfaceIndex)
				: null;
		}

		public CanBus() : base() {}

		/// <summary>
		/// Constructor to create a new CAN Bus. This constructor adds the two containers handling CAN In and CAN out elements automatically.
		/// </summary>
		/// <param name="ifIdx">Index of the CAN interface.</param>
		/// <param name="hasCanOut">Indicates whether a CAN out container is added.</param>
		internal CanBus(int ifIdx, bool hasCanOut = true)
		{
			// The CAN In container is added first, then the optional CAN Out container; the rest
			// of the class finds both by type with getDirectBoxElement.
			InterfaceIndex = ifIdx;
			AddBoxElement(new BoxElement[] { new ChannelContainer(App.Properties.Resources.strCanInput) }, false, -1);
			if (hasCanOut)
				AddBoxElement(new BoxElement[] { new CanOutChannelContainer() }, false, -1);
		}

		[XmlIgnore, Browsable(false)]
		public override int SortLevel => 3030;

		[XmlIgnore]
		public override string Name
		{
			// Example: index 0 on an FD-capable interface gives "CANFD Bus 1", and otherwise "CAN
			// Bus 1".
			get => string.Format("CAN{0} Bus {1}", IsFDSupported ? "FD" : string.Empty, InterfaceIndex + 1);
			// Assignments are ignored because the name is always derived, which matches
			// isNameEditable returning false.
			set { }
		}

		public override bool CanChangeProtectionState => true;

		public override bool CanChangeVisibility => true;

		public override bool canExport() => true;

		/// <summary>
		/// An element is exported only if both the element and its data are visible.
		/// </summary>
		private static bool DbcExportPredicate(BoxElement element) => element.isObjectVisible() && element.isDataVisible();

		[CoverageExclude]
		public override List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			// Every later Insert(0) pushes the earlier entries down, so the final order is: new
			// CAN In message, new CAN Out message, separator, DBC import, CAN Out import, then the
			// export-all block and the single exports, above the base items.
			var items = base.getCMItems(ribbonView);
			getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);

			var canInContainer = getDirectBoxElement<ChannelContainer>();
			var canOutContainer = getDirectBoxElement<CanOutChannelContainer>();

			items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
			// The CAN Out export entry needs at least one direct CanMessage that passes the
			// visibility filter; 0 is used when there is no CAN Out container.
			int numCanOutMessages = canOutContainer?.getDirectBoxElementList<CanMessage>().Where(DbcExportPredicate).Count() ?? 0;
			if (numCanOutMessages > 0)
			{
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strExportCanOutToDbcFile, null, OnExportCanOutToDBCFile));
			}
			// CAN In messages are counted from the platform's CANInCache, keeping only those that
			// lie under this bus's CAN In container.
			int numCanInMessages = canInContainer?.getParent<Platform>().CANInCache.Where(DbcExportPredicate).Where(e => e.isChild(canInContainer)).Count() ?? 0;
			if (numCanInMessages > 0)
			{
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strExportCanInToDbcFile, null, OnExportCanInToDBCFile));
			}
			if (numCanInMessages > 0 || numCanOutMessages > 0)
			{
				items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strExportCanToDbcFile, null, OnExportCanToDBCFile));
				items.Insert(0, new System.Windows.Forms.ToolStripSeparator()); 
			}

			// Create and import entries appear only when the bus is not protected, but the export
			// entries are offered either way.
			if (!IsProtected(false))
			{
				if (canOutContainer != null)
					items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strImportToCANOut, null, canOutContainer.OnImportDBCToCanOut));
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.onImportToDBCFile, null, OnImportToDBCFile));
				items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strCANOutNewMessage, null, OnCreateCanOutMessage));
				items.Insert(0, new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strCANInNewMessage, null, OnCreateCANChannel));
			}
			return items;
		}

		private void OnImportToDBCFile(Object sender, EventArgs e) { getDirectBoxElement<ChannelContainer>().ImportToDBCFile(); }
		private void OnExportCanInToDBCFile(Object sender, EventArgs e) { OnExportToDBCFile(getDirectBoxElement<ChannelContainer>()); }
		private void OnExportCanOutToDBCFile(Object sender, EventArgs e) { OnExportToDBCFile(null, getDirectBoxElement<CanOutChannelContainer>()); }
		private void OnExportCanToDBCFile(Object sender, EventArgs e) { OnExportToDBCFile(getDirectBoxElement<ChannelContainer>(), getDirectBoxElement<CanOutChannelContainer>()); }

		private void OnCreateCANChannel(Object sender, EventArgs e) { getDirectBoxElement<ChannelContainer>().CreateChannel(); }
		private void OnCreateCanOutMessage(Object sender, EventArgs e) { getDirectBoxElement<CanOutChannelContainer>().CreateMsg(); }

		public override System.Drawing.Image getImageSmall2D() => App.Properties.Resources.can_bus;

		public override VisibilityType getVisibilityType(bool testHidden = true)
		{
			// A disabled bus on a configurable connector is hidden outright; otherwise any
			// visibility from the base other than None is narrowed to ProjectView.
			if (testHidden && IsConfigurable() && mIsDisabled)
				return VisibilityType.None;
			return base.getVisibilityType(testHidden) == VisibilityType.None ? VisibilityType.None : VisibilityType.ProjectView;
		}

		public override DocumentType getDocumentType() => DocumentType.Sheet;

		public override bool isNameEditable() => false;

		public override PrintType getPrintType() => PrintType.Container;

		public override bool hasDocument() => true;

		public override void paste(List<BoxElement> elements)
		{
			if (elements.Count == 0)
				return;

			// Pasted CAN In channels and CAN Out messages go to their own containers, and all
			// other elements go to the base paste; if a container is absent, its group is not
			// passed on.
			var canInElements = elements.OfType<ChannelCan>().Cast<BoxElement>().ToList();
			if (canInElements.Count > 0)
				getDirectBoxElement<ChannelContainer>()?.paste(canInElements);
			var canOutElements = elements.OfType<CanMessage>().Cast<BoxElement>().ToList();
			if (canOutElements.Count > 0)
				getDirectBoxElement<CanOutChannelContainer>()?.paste(canOutElements);

			var restElements = elements.Except(canInElements).Except(canOutElements).ToList();
			if (restElements.Count > 0)
				base.paste(restElements);
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			// Example: a project with CanBaudRate _500 (value 1) gets BitRateNom _500 and
			// CanBaudRate NotUsed, which is then no longer written because it equals its
			// DefaultValue; the backing field is set directly, so SetValue is not called, and the
			// result is forced to true.
			if (CanBaudRate > BaudRate.NotUsed)
			{
				mBaudRateCfg.BitRateNom = CanBaudRate;
				CanBaudRate = BaudRate.NotUsed;
				result = true;
			}
			return result;
		}

		internal void OnExportToDBCFile(ChannelContainer canIn = null, CanOutChannelContainer canOut = null)
		{
			var exportFileDlg = ApplicationPaths.GetSaveFileDlg();
			exportFileDlg.InitialDirectory = ApplicationPaths.AppLastDbcFilePath;
			exportFileDlg.Title = App.Properties.Resources.strExportToDbcFile;
			exportFileDlg.Filter = App.Properties.Resources.strDbcFileFilter;
			exportFileDlg.CheckFileExists = false;
			try
			{
				// Cancelling the dialog ends the export without writing anything.
				if (exportFileDlg.ShowDialog(TaskDialog.MainFormHandle) != System.Windows.Forms.DialogResult.OK)
					return;
				ApplicationPaths.AppLastDbcFilePath = exportFileDlg.FileName;
				// These queries are lazy, so each Count() runs them again over the current
				// children.
				var canInChannels = (canIn?.getDirectBoxElementList<ChannelCan>().Where(e => e.isChild(canIn))) ?? Enumerable.Empty<ChannelCan>();
				var filteredCanInChannels = canInChannels.Where(DbcExportPredicate);
				if (filteredCanInChannels.Count() < canInChannels.Count())
				{
					// Example: 5 channels with 2 not visible logs that 2 were filtered out and
					// exports 3.
					MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strCanInMessagesFilteredOut, canInChannels.Count() - filteredCanInChannels.Count()), this, false);
				}
				// A CAN Out message is kept only if it has a CanOutChannel whose source is not
				// Linked or whose LinkedChannel is set.
				var canOutMessages = (canOut?.getDirectBoxElementList<CanMessage>().Where(x => x.getBoxElement<CanOutChannel>() is { } channel && (channel.SourceType != CANOutType.Linked || channel.LinkedChannel != null))) ?? Enumerable.Empty<CanMessage>();
				var filteredCanOutMessages = canOutMessages.Where(DbcExportPredicate);
				if (filteredCanOutMessages.Count() < canOutMessages.Count())
				{
					MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strCanOutMessagesFilteredOut, canOutMessages.Count() - filteredCanOutMessages.Count()), this, false);
				}
				DBCFile.export(filteredCanInChannels, filteredCanOutMessages, exportFileDlg.FileName, this);
			}
			catch (IOException exIo)
			{
				// Only IOException is caught here and shown as an inaccessible path; other
				// exceptions pass to the caller.
				RcLogger.Error(typeof(CanBus), "Caught Exception", exIo);
				TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strErrorSavingDBCExportToFile, App.Properties.Resources.strSelectedPathNotAccessible, App.Properties.Resources.strMakeSurePathAvailable, TaskDialogButtons.OK, SysIcons.Error);
			}
		}

		public override void removedBoxElement(BoxElement element)
		{
			base.removedBoxElement(element);
			// The same CAN In configuration part is reported for every removal, addition or move
			// below the bus, whichever container it touches.
			deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
		}

		public override void removedBoxElement(BoxElement[] elements)
		{
			base.removedBoxElement(elements);
			deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
		}

		public override void addedBoxElement(BoxElement[] elements, bool isFromImport)
		{
			base.addedBoxElement(elements, isFromImport);
			deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
		}

		public override void movedToBoxElement(BoxElement[] elements)
		{
			base.movedToBoxElement(elements);
			deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
		}

		/// <summary>
		/// Double dispatch: the visitor's overload for CanBus decides what importing this element
		/// produces.
		/// </summary>
		public T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
	}

}
