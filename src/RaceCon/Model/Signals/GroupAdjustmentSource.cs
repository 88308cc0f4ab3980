/*
 * Builds and maintains a group adjustment measurement source: a threshold level feeds detection
 * time and retrigger lock time elements, whose result fans out through concentrators to one MSI
 * channel per platform output channel of evaluation module 4. Its three settings travel both ways
 * between the transformation elements and characteristics named with the module prefix:
 * CreateCharacteristics writes them out, updateAfterSave reads them back, and the measurement page
 * exposes them. Wizard edits are gathered into one command list pushed to CmdStack. Removing a
 * source element also removes the vehicle's group adjustments linked to it, and loading older
 * projects shifts channel positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Model.Signals.Transformations;

using RaceCon.GuiLayer;
using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;
using RaceCon.Licensing;

namespace RaceCon.Model.Signals
{
	public sealed class GroupAdjustmentSource : MeasurementSource
	{
		/// <summary>
		/// Fixed expanded size returned by ExpandedSize, whatever the number of channels the wizard
		/// created.
		/// </summary>
		private static readonly Size mDefaultSize = new Size ( 524, 239 );

		#region unique de/serialization

		public static string getDisplayTypeName ( )
		{
			return App.Properties.Resources.strDisplayTypeSensorGroupAdjustment;
		}

		#endregion unique de/serialization


		#region instatiation

		public GroupAdjustmentSource ( )
			: base ( PinType.GroupAdjustment )
		{
			this.mCategoryIndex = 1;
		} // GroupAdjustmentSource


		public GroupAdjustmentSource ( string name, string description )
			: base ( PinType.GroupAdjustment, name, description )
		{
			this.mCategoryIndex = 1;
		} // GroupAdjustmentSource


		/// <summary>
		/// Internal constructor for use when creating an instance from the Wizard,
		/// used by the part of RaceCon that creates a new channel from a wizard.
		/// </summary>
		internal GroupAdjustmentSource ( GroupAdjustmentSourceWizardData wizardData, PinType type, string name, string description )
			: base ( type, name, description )
		{
			// Lays out a fixed chain: the input concentrator feeds the threshold level, whose
			// concentrator feeds detection time and retrigger lock time in parallel. Those two
			// join again at the output concentrator, which passes on to the channel concentrator.
			this.mMeasSheet = wizardData.MeasSheet;

			// create the "transformation functional elements":
			ThresholdLevel thresholdLevel = new ThresholdLevel ( wizardData.ThresholdLevel, new Rectangle ( 75, 127, 50, 50 ) );
			DetectionTime detectionTime = new DetectionTime ( wizardData.DetectionTime, new Rectangle ( 162, 127, 50, 50 ) );
			RetriggerLockTime retriggerLockTime = new RetriggerLockTime ( wizardData.RetriggerLockTime, new Rectangle ( 162, 183, 50, 50 ) );

			Concentrator inputConc = new Concentrator ( new Rectangle ( 50, 150, 0, 0 ) );
			Concentrator threshConc = new Concentrator ( new Rectangle ( 141, 150, 0, 0 ) );
			Concentrator outputConc = new Concentrator ( new Rectangle ( 228, 150, 0, 0 ) );
			Concentrator chanConc = new Concentrator ( new Rectangle ( 346, 150, 0, 0 ) );

			// Marks the first concentrator as the entry point of the chain.
			inputConc.Input = true;

			base.AddBoxElement ( new BoxElement[] {
				thresholdLevel, detectionTime, retriggerLockTime,
				inputConc, threshConc, outputConc, chanConc } );

			base.addLink ( inputConc, thresholdLevel );
			base.addLink ( thresholdLevel, threshConc );
			base.addLink ( threshConc, detectionTime );
			base.addLink ( threshConc, retriggerLockTime );
			base.addLink ( detectionTime, outputConc );
			base.addLink ( retriggerLockTime, outputConc );
			base.addLink ( outputConc, chanConc );

			// create the "MSI channel" and all dependencies:
			Platform platform = wizardData.Pin.getDevice ( ) as Platform;
			// The module comes from the override below and is always 4, so the channel list
			// depends only on the platform.
			int evalModule = this.getEvaluationModule ( platform, wizardData.Pin );

			IList<BCOutput> platformOutputChannels = platform.getOutputChannels ( evalModule );

			Rectangle bob = new Rectangle ( 399, 27, 250, 50 ); // bob: bound-o-bob
			Point expPoint = new Point ( 399, 127 );
			Point colPoint = new Point ( 6, 27 );
			// Each output channel gets its own MSI channel fed from the channel concentrator,
			// stacked 56 units down in the expanded view and 131 units right when collapsed. For
			// the third channel (i = 2) this gives expanded point (399, 239), collapsed point
			// (268, 27) and bounds Y 139.
			for ( int i = 0; i < platformOutputChannels.Count; i++ )
			{
				BCOutput platformOutputChannel = platformOutputChannels [ i ];
				PinChannelMsi cacheChan = new PinChannelMsi ( ChannelType.Other, platformOutputChannel, expPoint, colPoint, bob );
				expPoint.Y += 56;
				colPoint.X += 131;
				bob.Y += 56;
				base.addLink ( chanConc, cacheChan );
				base.AddBoxElement ( new BoxElement[] { cacheChan } );
			} // for i
		} // GroupAdjustmentSource


		/// <summary>
		/// Version of the class to be used when only the MSI is needed.
		/// </summary>
		internal GroupAdjustmentSource ( GroupAdjustmentSourceWizardData wizardData, PinType type )
			: base ( type, string.Empty, string.Empty )
		{
			// Creates only the MSI channels, one per output channel of module 4, with no layout
			// positions, links or transformation elements.
			Platform platform = wizardData.Pin.getDevice ( ) as Platform;
			int evalModule = this.getEvaluationModule ( platform, wizardData.Pin );

			IList<BCOutput> platformOutputChannels = platform.getOutputChannels ( evalModule );
			for ( int i = 0; i < platformOutputChannels.Count; i++ )
			{
				BCOutput channel = platformOutputChannels [ i ];
				this.mChildElements.Add ( new PinChannelMsi ( ChannelType.Other, channel ) );
			}
		} // GroupAdjustmentSource

		#endregion instatiation


		#region display

		/// <inheritdoc/>
		[Browsable ( false )]
		public override string XAxisUnit
		{
			// Fixed unit; any value written to the setter, including a deserialized one, is
			// discarded.
			get { return "mV"; }
			set { }
		} // XAxisUnit


		/// <inheritdoc/>
		[Print ( false )]
		[XmlIgnore]
		[Browsable ( false )]
		public override string UnitGroup
		{
			// Unit group and unit always come from application settings and are neither stored nor
			// printed.
			get { return RcSettings.Default.strDefUnitGroupDefault; }
			set { }
		} // UnitGroup

		/// <inheritdoc/>
		[Print ( false )]
		[XmlIgnore]
		[Browsable ( false )]
		public override string Unit
		{
			get { return RcSettings.Default.strDefUnitDefault; }
			set { }
		} // Unit

		#endregion display


		#region overridden operations

		public override Size ExpandedSize
		{
			get { return mDefaultSize; }
		}

		/// <inheritdoc/>
		public override void removedBoxElement ( BoxElement[] elements )
		{
			base.removedBoxElement ( elements );

			// For every removed element, each group adjustment in the vehicle whose
			// LinkedElementId equals the removed id is removed as well. The vehicle's list is
			// fetched again for each removed element.
			foreach ( BoxElement boxElement in elements )
			{
				List<GroupAdjustment> groupAdjustmentList = this.getVehicle ( ).getBoxElementList<GroupAdjustment> ( );
				foreach ( GroupAdjustment groupAdjustment in groupAdjustmentList )
				{
					if ( groupAdjustment.LinkedElementId == boxElement.Id )
					{
						base.removeBoxElement ( new BoxElement[] { groupAdjustment } );
					}
				}
			}
		} // removedBoxElement

		#endregion overridden operations


		#region GUI method overrides

		public override Image getImageSmall2D ( )
		{
			return App.Properties.Resources.sensor_digital_16;
		}

		public override Image getImageSmall3D ( )
		{
			return App.Properties.Resources.sensor_digital_48;
		}

		#endregion GUI method overrides


		#region platform configuration operations


		/// <inheritdoc/>
		public override int getEvaluationModule ( Platform logger, Pin pin )
		{
			// Group adjustment always uses module 4, whatever the logger or pin; the prefix of the
			// characteristic names is derived from it.
			return 4;
		}

		protected internal override AWM CreateAWM ( Platform platform, Pin pin, int idx,
			IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels )
		{
			AWM awm = base.CreateAWM ( platform, pin, idx, configDict, inputChannels );

			// After the base configuration, resets the AWM config to float data in the unit taken
			// from settings.
			awm.config.SetToDefault ( this.Unit, ConfigBase.DataType.tFloat );

			return awm;
		} // CreateAWM


		/// <inheritdoc /> 
		internal override CharacteristicDynamicList CreateCharacteristics ( Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null )
		{
			int evalModule = this.getEvaluationModule ( logger, this.getParent<Pin> ( ) );

			// The base builds the list without a channel cache. The input characteristics then use
			// the "IN" channel name, and the output coefficients use the standard set.
			CharacteristicDynamicList list = base.CreateCharacteristics ( logger, out sensorSizeInBytes, null );

			string prefix = getPrefix ( evalModule );
			double [] channelCharacteristics = ECC.StandardCoeffs;
			SetInputChannelCharacteristics ( list, prefix, "IN", null, false, 0 );
			SetOutputCoeffs ( list, prefix, 2, channelCharacteristics );

			// set threshold coefficients
			double detectTime = this.getDirectBoxElement<DetectionTime> ( ).ActiveTime;
			CharacteristicDynamic detectTimeChar = list.find ( prefix + "DETECT_TIME" );
			detectTimeChar.ValueWP.setValues ( ValueObjectFormat.Raw, ValueRequestType.FncValues, detectTime );

			double retriggerLockTime = this.getDirectBoxElement<RetriggerLockTime> ( ).AllowSignalRestart;
			detectTimeChar = list.find ( prefix + "RETRIG_LOCK" );
			detectTimeChar.ValueWP.setValues ( ValueObjectFormat.Raw, ValueRequestType.FncValues, retriggerLockTime );

			double threshold = (double) this.getDirectBoxElement<ThresholdLevel> ( ).ThresholdLevelType;
			detectTimeChar = list.find ( prefix + "ACTIVATION" );
			detectTimeChar.ValueWP.setValues ( ValueObjectFormat.Raw, ValueRequestType.FncValues, threshold );

			return list;
		} // CreateCharacteristics


		public override WizardMeasurementSourceBase getWizard ( BoxElement be )
		{
			Platform platform = be.getDevice ( ) as Platform;
			// Platforms that support the newer PL group adjustment get an information message and
			// no wizard. A device that is not a Platform falls through to the wizard.
			if ( platform?.supportsPLGroupAdjustment ( ) == true )
			{
				TaskDialog.MessageBox ( TaskDialog.MainFormHandle,
					App.Properties.Resources.strDisplayTypeSensorGroupAdjustment,
					string.Format ( App.Properties.Resources.strUseNewGAAdjustMain, platform.Name ),
					App.Properties.Resources.strUseNewGAAdjustDesc,
					TaskDialogButtons.Ok, SysIcons.Information );
				return null;
			}

			return new WizardGroupAdjustmentSource ( this, be );
		} // getWizard

		#endregion platform configuration operations


		#region measurement page support items

		public override void getItemsForMeasPage ( out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray )
		{
			// Channels are sorted by channel type. The characteristics are always returned in the
			// order detection time, retrigger lock, activation, each with its read-only flag set
			// from settings, and the calibration array and index are left unchanged.
			channels = this.getDirectBoxElementList<PinChannelMsi> ( );
			channels.Sort ( channelTypeSorter );

			Platform platform = this.getDevice ( ) as Platform;
			int evalModule = this.getEvaluationModule ( platform, this.getParent<Pin> ( ) );
			string prefix = getPrefix ( evalModule );

			characteristics = new List<Characteristic> ( );
			CharacteristicDynamicList list = new CharacteristicDynamicList ( this.getDirectBoxElementList<CharacteristicDynamic> ( ) );
			CharacteristicDynamic detectTimeChar = list.find ( prefix + "DETECT_TIME" );
			detectTimeChar.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add ( detectTimeChar );

			detectTimeChar = list.find ( prefix + "RETRIG_LOCK" );
			detectTimeChar.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add ( detectTimeChar );

			detectTimeChar = list.find ( prefix + "ACTIVATION" );
			detectTimeChar.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
			characteristics.Add ( detectTimeChar );
		} // getItemsForMeasPage


		internal override void updateAfterSave ( )
		{
			Platform platform = this.getDevice ( ) as Platform;
			int evalModule = this.getEvaluationModule ( platform, this.getParent<Pin> ( ) );
			string prefix = getPrefix ( evalModule );

			CharacteristicDynamicList list = new CharacteristicDynamicList ( this.getDirectBoxElementList<CharacteristicDynamic> ( ) );

			// Reverse of CreateCharacteristics: each characteristic that is found updates its
			// transformation element, and a missing one leaves that element as it was.
			CharacteristicDynamic detectTimeChar = list.find ( prefix + "DETECT_TIME" );
			if ( detectTimeChar != null )
			{
				DetectionTime detectTime = this.getDirectBoxElement<DetectionTime> ( );
				detectTime.updateFromChar ( detectTimeChar );
			}

			detectTimeChar = list.find ( prefix + "RETRIG_LOCK" );
			if ( detectTimeChar != null )
			{
				RetriggerLockTime detectTime = this.getDirectBoxElement<RetriggerLockTime> ( );
				detectTime.updateFromChar ( detectTimeChar );
			}

			detectTimeChar = list.find ( prefix + "ACTIVATION" );
			if ( detectTimeChar != null )
			{
				ThresholdLevel outputThreshold = this.getDirectBoxElement<ThresholdLevel> ( );
				outputThreshold.updateFromChar ( detectTimeChar );
			}
		} // updateAfterSave

		#endregion measurement page support items


		#region from XML de/serialization

		/// <inheritdoc/>
		protected override bool checkProjectLoadState ( ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport )
		{
			bool changesMade = base.checkProjectLoadState ( versionLastWritten, parentElement, calledFromImport );

			// Projects last written at or before this version have every channel with bounds Y
			// above 27 moved one unit down and its collapsed position moved ten units right. In
			// the wizard layout that is every row after the first; for example, bounds Y 83
			// becomes 84 and collapsed X 137 becomes 147.
			if ( versionLastWritten <= BoxElement.mRCVersion2_0_0_7 )
			{
				List<PinChannelMsi> pinChannelMsis = this.getDirectBoxElementList<PinChannelMsi> ( );
				for ( int i = 0; i < pinChannelMsis.Count; i++ )
				{
					PinChannelMsi pcMsi = pinChannelMsis [ i ];
					if ( pcMsi.Bounds.Y > 27 )
					{
						pcMsi.ExpandedPosition = new Point ( pcMsi.ExpandedPosition.X, pcMsi.ExpandedPosition.Y + 1 );
						pcMsi.CollapsedPosition = new Point ( pcMsi.CollapsedPosition.X + 10, pcMsi.CollapsedPosition.Y );
						pcMsi.Bounds = new Rectangle ( pcMsi.Bounds.X, pcMsi.Bounds.Y + 1, pcMsi.Bounds.Width, pcMsi.Bounds.Height );
					}
				}
			}

			return changesMade;
		} // checkProjectLoadState

		#endregion from XML de/serialization


		#region updateXmlDataFromWizard

		internal override void updateFromWizard ( WizardData wizardData )
		{
			// Expects GroupAdjustmentSourceWizardData; the cast yields null for any other wizard
			// data type.
			GroupAdjustmentSourceWizardData gasWD = wizardData as GroupAdjustmentSourceWizardData;

			//// BEGIN COLLECT ALL DATA TO CHANGE	
			List<ICmd> oldStuffGoesAway = new List<ICmd> ( );
			// Starts with the pin's own commands for the wizard data, then adds a value change for
			// each setting that differs from the wizard.
			gasWD.Pin.getCommands ( gasWD, oldStuffGoesAway );

			// collect top-level elements for comparison:
			if ( gasWD.MeasSheet != this.mMeasSheet )
			{
				oldStuffGoesAway.Add ( new CmdValueChanged ( this, "MeasSheet", this.MeasSheet, gasWD.MeasSheet ) );
			}

			List<TransformationItem> transformationFuncs = this.getDirectBoxElementList<TransformationItem> ( );
			foreach ( TransformationItem transformationFunc in transformationFuncs )
			{
				if ( transformationFunc is ThresholdLevel )
				{
					ThresholdLevel tl = transformationFunc as ThresholdLevel;
					if ( gasWD.ThresholdLevel != tl.ThresholdLevelType )
					{
						oldStuffGoesAway.Add ( new CmdValueChanged ( tl, "ThresholdLevelType", tl.ThresholdLevelType, gasWD.ThresholdLevel ) );
					}
				}
				else if ( transformationFunc is DetectionTime )
				{
					DetectionTime dt = transformationFunc as DetectionTime;
					if ( gasWD.DetectionTime != dt.ActiveTime )
					{
						oldStuffGoesAway.Add ( new CmdValueChanged ( dt, "ActiveTime", dt.ActiveTime, gasWD.DetectionTime ) );
					}
				}
				else if ( transformationFunc is RetriggerLockTime )
				{
					RetriggerLockTime rlt = transformationFunc as RetriggerLockTime;
					if ( gasWD.RetriggerLockTime != rlt.AllowSignalRestart )
					{
						oldStuffGoesAway.Add ( new CmdValueChanged ( rlt, "AllowSignalRestart", rlt.AllowSignalRestart, gasWD.RetriggerLockTime ) );
					}
				}
				//else concentrator or unimportant TransformationItem
			} // foreach
			//// END COLLECT ALL DATA TO CHANGE		
			if ( oldStuffGoesAway.Count == 0 )
			{
				// Nothing differs, so no command list is pushed.
				return;
			}
			//// now process the change commands that were collected..
			CmdStack.add ( new CmdActionList ( oldStuffGoesAway, string.Format ( "Changed group adjustment channel source \"{0}\".", this.Name ) ), true );
		} // updateXmlDataFromWizard

		#endregion updateXmlDataFromWizard
	} // GroupAdjustmentSource
}
