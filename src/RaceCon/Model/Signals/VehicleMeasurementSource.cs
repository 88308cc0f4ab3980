/*
 * Abstract base for measurement sources that are computed on a vehicle device. The device is held
 * as a child SimpleReference named after ConfigDevice, which links to an Ecu; device queries are
 * routed through that link. Changing the device builds an undoable command list:
 * UpdateConfigDeviceReference swaps the link, and InitializeConfigDevice refreshes sensor caches,
 * asks the subclass to rebuild channels, renames if needed and drops dynamic characteristics on an
 * old platform. On project load, checkProjectLoadState moves the element under the vehicle if
 * needed, converts a legacy ConfigLoggerID or picks a logger, and defers device initialization
 * until the vehicle next recreates resources.
 */
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public abstract class VehicleMeasurementSource : MeasurementSource
    {
        public abstract override Image getImageSmall2D();

        public abstract override Image getImageSmall3D();

        /// <summary>
        /// Subclasses return the commands that build their channels for the given device. The
        /// argument can be null, for example through SetConfigDevice(null) or from
        /// checkProjectLoadState when no device is linked, so implementations have to handle it.
        /// </summary>
        protected internal abstract IEnumerable<ICmd> rebuildChannels( Ecu ecu );

        /// <summary>
        /// Parameterless constructor so derived types can be created by XmlSerializer, which the
        /// XmlIgnore attributes show is in use.
        /// </summary>
        public VehicleMeasurementSource() { }

        private protected VehicleMeasurementSource( PinType typeSet, string name, string description )
            : base( typeSet, name, description )
        { }

        #region Public Properties
        /// <summary>
        /// Only read in checkProjectLoadState: a non-empty value is turned into the ConfigDevice
        /// link and then reset to sId.Empty.
        /// </summary>
        [Browsable( false )]
        public sId ConfigLoggerID
        { get; set; }


        /// <summary>
        /// Gets the name of the unit in which the channel data is expected.
        /// </summary>
        [XmlIgnore, Browsable( false )]
        public sealed override string XAxisUnit { get => string.Empty; set { } }

        /// <summary>
        /// Getter returns the configured default unit; the setter discards any value, so
        /// deserialization cannot change it.
        /// </summary>
        [Print( false )]
        [XmlIgnore, Browsable( false )]
        public sealed override string Unit { get => RcSettings.Default.strDefUnitDefault; set { } }

        [Print( false )]
        [XmlIgnore, Browsable( false )]
        public sealed override string UnitGroup { get => RcSettings.Default.strDefUnitGroupDefault; set { } }

        [XmlIgnore, Browsable( false )]
        public sealed override string MeasSheet { get => null; set { } }

        /// <summary>
        /// Reports PinType.None and ignores assignments.
        /// </summary>
        [XmlIgnore, Browsable( false )]
        public sealed override PinType TypeSet { get => PinType.None; set { } }

        /// <summary>
        /// Not stored itself; it is resolved on every access from the child reference, which is
        /// what gets persisted.
        /// </summary>
        [Print]
        [XmlIgnore]
        [Filter]
        [Category( "Channel properties" )]
        [DisplayName( "Computing device" )]
        [Description( "The device where the channel is computed." )]
        public virtual Ecu ConfigDevice => getLoggerDevice();
        #endregion

        #region overrides
        public virtual string GetTypeDisplayName()
        {
            return null;
        }

        public sealed override FilterElementType getFilterType()
        {
            return FilterElementType.SensorComputed;
        }

        public sealed override bool canCopy()
        {
            return false;
        }

        /// <summary>
        /// Returns null when the reference child does not exist yet or links to nothing that is an
        /// Ecu.
        /// </summary>
        public sealed override Ecu getLoggerDevice()
        {
            return GetByName<SimpleReference>( nameof( ConfigDevice ) )?.getLinkedElement<Ecu>();
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.TabbedDocument;
        }

        /// <summary>
        /// Forwards only when the device is a Platform; for other devices or null it does nothing.
        /// </summary>
        public sealed override void deviceConfigurationChanged( DeviceConfigPart configParts )
        {
            ( ConfigDevice as Platform )?.deviceConfigurationChanged( configParts );
        }

        public sealed override Device getDevice()
        {
            return ConfigDevice;
        }

        public sealed override IDeviceController GetDeviceController()
        {
            return ConfigDevice?.GetDeviceController();
        }

        public sealed override DeviceConfiguration GetDeviceConfiguration()
        {
            return ConfigDevice?.GetDeviceConfiguration();
        }

        /// <summary>
        /// Uses getLoggerDevice directly, so an override of the virtual ConfigDevice does not
        /// affect this result.
        /// </summary>
        public sealed override Device GetMeasuringDevice()
        {
            return ( getLoggerDevice() as Platform )?.GetMeasuringDevice();
        }

        internal sealed override void updateAfterSave()
        {
            return;
        }

        public sealed override void getItemsForMeasPage( out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray )
        {
            throw new System.NotSupportedException( string.Format( "Not supported for sensors of type {0}", GetType().Name ) );
        }

        public sealed override Characteristic getMacroCharacteristic( Characteristic characteristic )
        {
            throw new System.NotSupportedException( string.Format( "Not supported for sensors of type {0}", GetType().Name ) );
        }

        protected override bool checkProjectLoadState( ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport )
        {
            var needsSave = base.checkProjectLoadState( versionLastWritten, parentElement, calledFromImport );

            // getVehicle is dereferenced without a check, so the element must sit under a vehicle
            // when loaded.
            var vehicle = getVehicle();
            var box = vehicle.getBox();
            // Done before the legacy sensor initialization because it can cause a reconfiguration of the ConfigDevice which
            // would overwrite the legacy setting of ConfigLoggerID.
            if( ( versionLastWritten < BoxElement.mRCVersion1_4_0 ) && ( parentElement != vehicle ) )
            {
                // Moving the element changes the project structure, so the caller is told to save.
                needsSave = true;
                parentElement.ChildElements.Remove( this );
                vehicle.ChildElements.Add( this );
            }

            // Executed for legacy projects that were saved before configuring logger assignment was introduced.
            if( ConfigLoggerID != sId.Empty )
            {
                // Resolves to null when the id is unknown or the element is not an Ecu.
                var elementFromConfigLoggerID = box.getBoxElement( ConfigLoggerID ) as Ecu;
                // Cleared before the null check so the migration runs only once, even when the id
                // no longer resolves.
                ConfigLoggerID = sId.Empty;
                if( elementFromConfigLoggerID != null )
                {
                    // The link is set right away; only the heavier initialization is deferred.
                    var (setLogger, oldConfigDevice) = UpdateConfigDeviceReference( elementFromConfigLoggerID );
                    setLogger.Execute();

                    // Declared as null first so the lambda can refer to itself and unsubscribe on
                    // its first call, which makes the initialization run once on the vehicle's
                    // next resource recreation.
                    Action configDeviceInitializer = null;
                    configDeviceInitializer = () =>
                    {
                        vehicle.AdditionalRecreateResourcesLogic -= configDeviceInitializer;
                        InitializeConfigDevice( oldConfigDevice, elementFromConfigLoggerID ).Execute();
                    };
                    vehicle.AdditionalRecreateResourcesLogic += configDeviceInitializer;
                }
            }

            // Also reached when the legacy migration found no usable Ecu.
            if( ConfigDevice == null )
            {
                // if multiple loggers of the same capability are available we select the one with
                // the lowest MSI ID to ensure deterministic program behaviour
                IEnumerable<Ecu> devices = vehicle.GetLoggersSupporting( GetType() );
                if( devices.Any() )
                {
                    // Example: with loggers of Ids 5, 2 and 9 the Min is 2, so the logger with Id
                    // 2 is chosen.
                    Ecu oldestLogger = devices.First( x => ( x.Id.Id == devices.Min( y => y.Id.Id ) ) );

                    // Only the commands are used; with no current device the old device is null,
                    // which is why InitializeConfigDevice gets null below.
                    IEnumerable<ICmd> setLogger = UpdateConfigDeviceReference( oldestLogger ).Item1;
                    setLogger.Execute();

                    Action configDeviceInitializer = null;
                    configDeviceInitializer = () =>
                    {
                        vehicle.AdditionalRecreateResourcesLogic -= configDeviceInitializer;
                        InitializeConfigDevice( null, oldestLogger ).Execute();
                    };
                    vehicle.AdditionalRecreateResourcesLogic += configDeviceInitializer;

                    RcLogger.Info( this, $"Set new configuring logger for {mName} to {ConfigDevice}" );
                    needsSave = true;
                }
            }

            // Channels are rebuilt only if a PinChannelMsi child exists and the device is not a
            // Platform, a null device included.
            Ecu measObj = ConfigDevice;
            // platform channels are not supported in the new dynamic device platform scheme anyway
            if( !( measObj is Platform ) && getDirectBoxElement<PinChannelMsi>() != null )
            {
                needsSave = true;
                rebuildChannels( measObj ).Execute();
            }

            return needsSave;
        }

        /// <summary>
        /// Offers delete, cut/copy and properties entries.
        /// </summary>
        public sealed override List<ToolStripItem> getCMItems( RibbonPageType ribbonView = RibbonPageType.None )
        {
            var ret = new List<ToolStripItem>();
            getBasicCMItems( BasicBoxElementTasks.Delete
                | BasicBoxElementTasks.CutAndCopy
                | BasicBoxElementTasks.Properties, ret );
            return ret;
        }

        #endregion

        #region Public Methods

        public void SetConfigDeviceAndPushChangesToCommandStack( Ecu newConfigDevice )
        {
            // Builds the undo label from the element name, the property name and the old and new
            // device names, using the undefined text for null.
            string commandName = string.Format( App.Properties.Resources.strValueChanged, Name, nameof( ConfigDevice ), ConfigDevice?.ToString() ?? App.Properties.Resources.strUndefined, newConfigDevice?.ToString() ?? App.Properties.Resources.strUndefined );
            // ToList creates every command up front, so the lazily built parts of
            // InitializeConfigDevice, such as the rebuilt channels and the valid name, are
            // computed against the state before any of the commands run.
            CmdStack.add( new CmdActionList( SetConfigDevice( newConfigDevice ).ToList(), commandName ), true );
        }

        /// <summary>
        /// Both parts are lazy; the link commands come first and must run before the initialization
        /// commands.
        /// </summary>
        public IEnumerable<ICmd> SetConfigDevice( Ecu newConfigDevice )
        {
            var (updateReference, oldConfigDevice) = UpdateConfigDeviceReference( newConfigDevice );

            return Enumerable.Concat( updateReference, InitializeConfigDevice( oldConfigDevice, newConfigDevice ) );
        }

        /// <summary>
        /// Builds the commands without running them and returns the device linked at call time.
        /// Example: from A to B gives RemoveLink A then AddLink B; from A to null gives only
        /// RemoveLink A; from none to B adds the reference node and then links B.
        /// </summary>
        private (IEnumerable<ICmd> undoAbleCommands, Ecu oldConfigDevice) UpdateConfigDeviceReference( Ecu newConfigDevice )
        {
            var commands = new List<ICmd>();
            var refName = nameof( ConfigDevice );
            var existingConfigRef = GetByName<SimpleReference>( refName );
            // First assignment: the reference node is created by a command as well, so undo
            // removes it again.
            if( existingConfigRef == null )
            {
                existingConfigRef = new SimpleReference { Name = refName };
                commands.Add( new CmdAddNode( this, existingConfigRef, -1 ) );
            }

            var oldConfigDevice = existingConfigRef.getLinkedElement<Ecu>();
            if( oldConfigDevice != null )
            {
                commands.Add( new CmdRemoveLink( existingConfigRef, oldConfigDevice ) );
            }
            if( newConfigDevice != null )
            {
                commands.Add( new CmdAddLink( existingConfigRef, newConfigDevice ) );
            }
            return (commands, oldConfigDevice);
        }

        /// <summary>
        /// Iterator: nothing here runs until the result is enumerated.
        /// </summary>
        private IEnumerable<ICmd> InitializeConfigDevice( Ecu oldConfigDevice, Ecu newConfigDevice )
        {
            // Refreshes the sensor caches of both platforms, tells every platform directly under
            // the vehicle that its sensor config changed, and raises a change event for this
            // element.
            Action refreshSensorConfig = () =>
            {
                ( newConfigDevice as Platform )?.UpdateSensorsCache();
                ( oldConfigDevice as Platform )?.UpdateSensorsCache();

                foreach( var platform in getVehicle().getDirectBoxElementList<Platform>() )
                {
                    platform.deviceConfigurationChanged( DeviceConfigPart.SensorConfig );
                }
                changedBoxElementValue( this );
            };
            // The same action is used for both delegates, so the refresh also happens when the
            // list is undone.
            yield return new DelegateCommand( "", refreshSensorConfig, refreshSensorConfig );

            foreach( var cmd in rebuildChannels( newConfigDevice ) )
            {
                yield return cmd;
            }

            // The name is compared with GetValidName for the current parent; a different result
            // adds a rename command that stores both names so it can be reverted.
            string newName = GetValidName( Name, Parent );
            string oldName = Name;

            if( !string.Equals( newName, oldName ) )
            {
                yield return new DelegateCommand( "",
                    () => setNewName( newName ),
                    () => setNewName( oldName ) );
            }

            // Only a Platform can hold dynamic characteristics for this sensor; a null result from
            // DeleteDynamicCharacteristics is treated as no commands.
            if( oldConfigDevice is Platform oldPlatform )
            {
                foreach( var cmd in oldPlatform.DeleteDynamicCharacteristics( this ) ?? Enumerable.Empty<ICmd>() )
                {
                    yield return cmd;
                }
            }

            // Refreshes again at the other end of the list, so in either direction a refresh
            // follows the channel, name and characteristic changes.
            yield return new DelegateCommand( "", refreshSensorConfig, refreshSensorConfig );
        }


        /// <summary>
        /// Rebuilds for the currently linked device.
        /// </summary>
        internal IEnumerable<ICmd> RebuildChannels()
        {
            return rebuildChannels( ConfigDevice );
        }

        /// <summary>
        /// Retrieve the list of defined output channels for the given PC or platform.
        /// </summary>
        private protected IList<BCOutput> GetDefinedOutputs( Ecu ecu )
        {
            // A null or non-Platform device, or null outputs from the platform, yields an empty
            // list instead of null.
            var platform = ecu as Platform;
            return platform?.getOutputChannels( getEvaluationModule( platform, null ) )?.ToList() ?? new List<BCOutput>();
        }

        /// <summary>
        /// Synchronizes the module channels of a PC or platform with the passed lists.
        /// </summary>
        /// <param name="channelsToDelete">The channels that will be removed.</param>
        /// <param name="channelsToAdd">The channels that will be added.</param>
        private protected IEnumerable<ICmd> ResynchroniseChannels( IList<UserChannel> channelsToDelete, IEnumerable<BCOutput> channelsToAdd )
        {
            // remove them from the parent
            foreach( var channel in channelsToDelete )
            {
                // Each channel is removed from its own parent, which need not be this element.
                yield return new CmdRemoveNode( channel, channel.Parent, false );
            }

            // add new outputs as measurement value channels of the sensor
            foreach( var channel in channelsToAdd )
            {
                // Each output becomes a new PinChannelMsi of ChannelType.Other appended to this
                // element.
                yield return new CmdAddNode( this, new PinChannelMsi( ChannelType.Other, channel ) );
            }
        }

        /// <summary>
        /// Tries to restore link for rebuilt channels.
        /// Linking instructions for all boxelements are stored in a special MissingLinkList. Boxelements are referenced 
        /// by their id. It may happen that new channels with the same Id are created while old missing lists are still 
        /// available. This function tries to find old links for new channels.
        /// </summary>
        protected internal IEnumerable<ICmd> TryRestoreChannelLinks()
        {
            // Snapshot of the direct channels, taken when enumeration starts.
            List<Channel> channels = getDirectBoxElementList<Channel>();

            // Filled during enumeration and read by both delegate commands, so it is complete
            // before either of them runs.
            var changedList = new List<BoxElement>();
            // The first command acts only on its second delegate and the last only on its first,
            // so the change event is raised at the end of the list going forward and at its start
            // going back.
            yield return new DelegateCommand( "", () => { }, () =>
            {
                if( changedList.Count > 0 )
                {
                    changedBoxElementValue( changedList.ToArray() );
                }
            } );

            // iterating from highest index to lowest
            for( int i = channels.Count - 1; i >= 0; i-- )
            {
                var ch = channels[i];
                RcLogger.Info( this, $"Trying to restore links for channel {ch}" );
                // Every element of the whole box is tried; each one that accepts the channel
                // yields its missing-link removal commands followed by the link command.
                foreach( var be in BoxElement.enumerate( BoxElement.mBox ) )
                {
                    if( be.tryLinkWith( ch ) )
                    {
                        RcLogger.Info( this, $"Relinking channel {ch} with element {be} ({be.GetType().Name})" );
                        IEnumerable<ICmd> removeFromMLL = be.RemoveLinkFromMissingLinkList( ch );
                        ICmd cmdAddLink = new CmdAddLink( ch, be );
                        foreach( var cmd in removeFromMLL.Append( cmdAddLink ) )
                        {
                            yield return cmd;
                        }
                    }
                }

                // Every channel is reported as changed, whether or not any link was restored.
                changedList.Add( ch );
            }

            yield return new DelegateCommand( "", () =>
            {
                if( changedList.Count > 0 )
                {
                    changedBoxElementValue( changedList.ToArray() );
                }
            }, () => { } );
        }

        public bool startMacro( string macroName )
        {
            // A null ConfigDevice and a non-Platform device both end up null here.
            var configPlatform = ConfigDevice as Platform;
            // A null ConfigDevice or a non-Platform device cannot run a macro, so it returns false.
            if( configPlatform == null )
            {
                return false;
            }
            // A platform that is not connected is rejected with a warning in the log.
            if( configPlatform != null && configPlatform.ConnectionState != ConnectionState.Connected )
            {
                MessageModel.AddLogMessage( LogLevel.Warning, string.Format( App.Properties.Resources.strExMacroDevNotReadyMsg, getLogMessageName() ), configPlatform );
                return false;
            }


            // Macros run only while the platform shows its work page; any other page logs an
            // error.
            if( configPlatform != null && configPlatform.ActivePage != DevicePage.WorkPage )
            {
                MessageModel.AddLogMessage( LogLevel.Error, string.Format( App.Properties.Resources.strRpNotWriteableMsg, getLogMessageName() ), configPlatform );
                return false;
            }

            // Wraps the platform's direct dynamic characteristics for the macro run.
            CharacteristicDynamicList _mmList = new CharacteristicDynamicList( configPlatform.getDirectBoxElementList<CharacteristicDynamic>() );

            bool dummy;
            // The out value of runMacro is discarded; only the returned result is passed on.
            return runMacro( configPlatform, _mmList, macroName, 1, 0, out dummy );
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for this static type is chosen.
        /// </summary>
        public override T Accept<T>( IImportVisitor<T> visitor )
        {
            return visitor.Visit( this );
        }
        #endregion



        internal enum AWMType { Speed = 7, Laptrigger = 8, Fuel = 10 };
    }
}
