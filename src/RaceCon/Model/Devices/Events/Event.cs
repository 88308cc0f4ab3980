/*
 * Models one configurable event that references a single trigger channel and carries the category,
 * edge, id, description, reset delay and active flag used for the event array. Every property
 * setter goes through the SetValue override. Outside deserialization, that override tells the
 * parent EventContainer that the event configuration changed, and the container then marks the
 * device configuration as changed. recreateResources creates an EventChannel child if none exists,
 * initialises it from the container's base channel and the event's order index, and names it "ev_"
 * plus the event name. A rename reruns this and renames derived telemetry and logging channels.
 * Editing goes through a dialog whose change set is pushed to the command stack, and
 * WriteXmlProperties writes the event and its trigger channel as XML.
 */
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.FunctionLayer.BoxModel.Utils;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using App.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices.Events
{
  /// <summary>
  /// This class represents an event in the GUI event container with the possibility to be configured.
  /// </summary>
  public sealed class Event : SingleChannelReference, IChildNamesDependency, IImportElement
  {
    #region Private fields
    /// <summary>
    /// Fixed name that FindEventArrayChannel looks up; the container keeps the channel it finds as
    /// BaseChannel, which every event's EventChannel is initialised from.
    /// </summary>
    internal const string strEventArrayChannelName = "Cfg_events_arr";

    private EventCategory category;
    private TriggerEdge edge;
    private int eventId;
    private string name = string.Empty; // BoxElement
    private string description = string.Empty;
    /// <summary>
    /// Default in milliseconds, written unchanged as the evMeasChDelayTime attribute.
    /// </summary>
    private int resetDelay = 200; // ms
    /// <summary>
    /// Shown as a checked or empty ballot box in the container's printed overview;
    /// WriteXmlProperties does not write it.
    /// </summary>
    private bool active = true; // Is event active (appearing in list) or not

    #endregion
    #region Constructors

    public Event()
      : base()
    { }

    /// <summary>
    /// Sets only the ECU id; all other settings keep their field defaults.
    /// </summary>
    public Event( int id )
      : this()
    {
      eventId = id;
    }

    #endregion

    #region Properties

    [XmlAttribute]
    [Category( "Event properties" )]
    [ReadOnly( true )]
    [Filter]
    public override string Name
    {
      get => name;
      set
      {
        // The follow-up work runs only when SetValue reports a change, so assigning the current
        // name again does nothing.
        if( SetValue( ref name, value ) )
        {
          // Passes each direct child channel its own current name through setNewName, which runs
          // that channel's rename handling without changing its name.
          var ownChannels = getDirectBoxElementList<Channel>();
          foreach( var c in ownChannels )
          {
            c.setNewName( c.Name );
          }

          // Derived telemetry and logging channels - Adjust names
          var linkedChannels = getBoxElementList<Channel>();
          // For every channel below the event, renames each linked telemetry or logging channel to
          // a valid name based on that channel's name, checked within the linked element's own
          // parent.
          for( int i = linkedChannels.Count - 1; i >= 0; i-- )
          {
            var channel = linkedChannels[i];
            var linkedElements = channel.getLinkedElements<BoxElement>();
            for( int j = linkedElements.Count - 1; j >= 0; j-- )
            {
              var linkedElement = linkedElements[j];
              if( linkedElement is TelemetryChannel || linkedElement is LoggingChannel )
              {
                linkedElement.Name = linkedElement.GetValidName( channel.Name, linkedElement.Parent );
              }
            }
          }

          // Rebuilds the EventChannel so that its name follows the new event name.
          recreateResources(); // reinit
        }
      }
    }

    /// <summary>
    /// Name uniqueness is judged by type group within the region GetNameUniqueRegion returns, which
    /// is the device.
    /// </summary>
    protected override NameUniqueType NameUniqueType => NameUniqueType.TypeGroup;
    protected override NameValidationType NameValidationType => NameValidationType.PlainText;

    // UI
    [Category( "Event properties" )]
    [ReadOnly( true )]
    [Filter]
    public string Description
    {
      get => description;
      set => SetValue( ref description, value );
    }

    // Downloaded in event array to ECU
    [Browsable( false )]
    public EventCategory Category
    {
      get => category;
      set => SetValue( ref category, value );
    }
    // Downloaded in event array to ECU
    [Browsable( false )]
    public TriggerEdge Edge
    {
      get => edge;
      set => SetValue( ref edge, value );
    }
    [Browsable( false )]
    public int ResetDelay
    {
      get => resetDelay;
      set => SetValue( ref resetDelay, value );
    }
    [Browsable( false )]
    public bool Active
    {
      get => active;
      set => SetValue( ref active, value );
    }
    // Each event has an id, which is used to identify the event on the ECU
    [Browsable( false )]
    public int EventId
    {
      get => eventId;
      set => SetValue( ref eventId, value );
    }

    /// <summary>
    /// Passes false for isName to the base regardless of the argument. When the base reports a
    /// change and no deserialization is running, the parent container is notified. Because every
    /// property setter uses this, setting Edge to a new value causes one notification, while
    /// loading from XML causes none. Without a parent EventContainer the change is stored but
    /// nobody is notified.
    /// </summary>
    private protected override bool SetValue<T>( ref T field, T value, bool isName = false )
    {
      bool changed = base.SetValue( ref field, value, false );
      if( changed && !IsDeserializing )
      {
        getParent<EventContainer>()?.EventConfigurationChanged();
      }
      return changed;
    }
    #endregion

    #region Class-Interface

    /// <summary>
    /// Returns whatever the name lookup among the parent's child elements yields; the container
    /// calls this with the device's calibration items container.
    /// </summary>
    public static ChannelA2L FindEventArrayChannel( BoxElement parent )
    {
      return parent.ChildElements.find<ChannelA2L>( strEventArrayChannelName, true );
    }

    #endregion

    #region BoxElement

    /// <summary>
    /// Reports the one dependent name, that of the event channel derived from the given name, so
    /// that name checks can also consider it.
    /// </summary>
    public ISet<string> GetChildNamesWithName( string nameParam )
    {
      ISet<string> result = new HashSet<string>();

      result.Add( EventChannel.GetNameWithParentName( nameParam ) );
      return result;
    }

    public override bool ProvidesDataInfos => false;

    /// <summary>
    /// Does nothing beyond the base work unless the event sits under an EventContainer. The
    /// EventChannel is created only when missing, but it is re-initialised on every call. The
    /// rename happens only when the name differs, so for an event named Overheat the channel
    /// becomes "ev_Overheat" once, and later calls leave it alone.
    /// </summary>
    public override void recreateResources()
    {
      base.recreateResources();

      var container = getParent<EventContainer>();
      if( container != null )
      {
        var eventChannel = getDirectBoxElement<EventChannel>();
        if( eventChannel == null )
        {
          eventChannel = new EventChannel();
          AddBoxElement( eventChannel );
        }
        // The event's OrderIndex, cast to uint, is passed on each call, which is why the container
        // reruns this for every event after children are added or removed.
        eventChannel.Init( container.BaseChannel, (uint)OrderIndex );

        string newName = "ev_" + Name;
        if( eventChannel.Name != newName )
        {
          eventChannel.Name = newName;
        }
      }
    }

    public override Image getImageSmall2D()
    {
      return Resources.event_16;
    }

    public override FilterElementType getFilterType()
    {
      return FilterElementType.Event;
    }

    public override T Accept<T>( IImportVisitor<T> visitor )
    {
      return visitor.Visit( this );
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Protected events cannot be edited. The dialog edits a controller, not the event itself. Only
    /// OK with a non-empty change set pushes one CmdActionList, labelled with the controller's
    /// name, and returns true. Cancel, or OK without changes, returns false and changes nothing.
    /// </summary>
    protected override bool RequestEditingInternal( object sender )
    {
      if( IsProtected() )
        return false;

      EventController controller = EventController.MakeControllerForEditingExistingEvent( this );
      using( EventDlg dlg = new EventDlg( controller ) )
      {
        if( dlg.ShowDialog( TaskDialog.TopmostFormHandle ) == DialogResult.OK )
        {
          var changes = controller.GetChangeSet();
          if( changes.Count > 0 )
          {
            CmdStack.add( new CmdActionList( changes,
              string.Format( Resources.strEventContainerEditedEvent, controller.Name ) ) );

            return true;
          }
        }
      }

      return false;
    }

    public override bool canCopy()
    {
      return !IsProtected();
    }

    public override bool canDelete()
    {
      return !IsProtected();
    }

    /// <summary>
    /// Pastes into the parent, so pasted elements become siblings of this event rather than
    /// children.
    /// </summary>
    public override void paste( List<BoxElement> elements )
    {
      CmdStack.add( new CmdPasteNode( Parent, elements ) );
    }

    // visibility
    public override VisibilityType getVisibilityType( bool testHidden = true )
    {
      return VisibilityType.DataView;
    }

    public override DocumentType getDocumentType()
    {
      return DocumentType.Unknown;
    }

    public override PrintType getPrintType()
    {
      return PrintType.None;
    }

    public override LinkType getLinkType()
    {
      return LinkType.Destination;
    }

    /// <summary>
    /// Uses the device of the proposed parent when one is given and has a device, otherwise this
    /// event's own device; the result is null when neither has one.
    /// </summary>
    protected override BoxElement GetNameUniqueRegion( BoxElement parent )
    {
      Device device = parent?.getDevice();
      if( device == null )
      {
        device = getDevice();
      }
      return device;
    }

    /// <summary>
    /// Any change to a linked element, such as a replaced trigger channel, also counts as an event
    /// configuration change.
    /// </summary>
    public override void linkChanged( BoxElement linkedElement, LinkAction linkAction )
    {
      base.linkChanged( linkedElement, linkAction );
      getParent<EventContainer>()?.EventConfigurationChanged();
    }

    /// <summary>
    /// Captures the old name before the base renames the event, so that each EventChannel child can
    /// adjust names built from it. When the base refuses the rename, false is returned and the
    /// channels are untouched.
    /// </summary>
    public sealed override bool setNewName( string newName )
    {
      string oldName = name;
      if( !base.setNewName( newName ) )
      {
        return false;
      }

      foreach( var eventChannel in getDirectBoxElementList<EventChannel>() )
      {
        eventChannel.AdjustDependentNames( oldName );
      }
      return true;
    }

    #endregion
    #region Contextmenu

    [CoverageExclude]
    public override List<ToolStripItem> getCMItems( RibbonPageType ribbonView )
    {
      List<ToolStripItem> cmItems = base.getCMItems( ribbonView );

      getBasicCMItems( BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, cmItems );

      // Protected or hidden events get only the basic items. Otherwise, inserting the separator
      // and then the Edit item at index 0 puts Edit first with the separator under it; Edit is
      // limited to single selection.
      if( IsProtected() || !isDataVisible() )
      {
        return cmItems;
      }

      cmItems.Insert( 0, new ToolStripSeparator() );
      cmItems.Insert( 0, new ToolStripMenuItem( Resources.strEditEventContextMenu, Resources.event_action_edit, OnEditEventClick ) { Tag = TaskCapability.NotMultiSelect } );

      return cmItems;
    }

    #endregion

    #region User actions

    private void OnEditEventClick( object sender, EventArgs e )
    {
      RequestEditing( sender );
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Writes nothing, only an error log, when either the EventChannel or the referenced trigger
    /// channel is missing, so no half-written Event element appears.
    /// </summary>
    public void WriteXmlProperties( XmlWriter writer )
    {
      var eventChannel = getDirectBoxElement<EventChannel>();
      if( eventChannel == null )
      {
        RcLogger.Error( this, "Unable to serialize the event " + Name + ". No assoziated event channel found." );
        return;
      }
      var channel = getRefElement<Channel>();
      if( channel == null )
      {
        RcLogger.Error( this, "Unable to serialize the event " + Name + ". No linked trigger channel found." );
        return;
      }

      writer.WriteStartElement( "Event" );

      writer.WriteAttributeString( "evMeasChDelayTime", ResetDelay.ToString() ); // No info in device at the moment
      writer.WriteAttributeString( "name", Name );
      // Enums are written by name: a Warning category gives "Warning", and a Rising edge gives
      // "rising" after lowercasing.
      writer.WriteAttributeString( "severity", Category.ToString() );
      writer.WriteAttributeString( "text", Description );
      writer.WriteAttributeString( "triggerEdge", Edge.ToString().ToLower() );
      writer.WriteAttributeString( "eventId", EventId.ToString() );
      // idx is the EventChannel's A2L index, which differs from eventId.
      writer.WriteAttributeString( "idx", eventChannel.A2LIndex.ToString() );

      writer.WriteStartElement( "triggerInput" );

      // Writes the display data type and six coefficients, a to f, using the invariant culture so
      // the decimal separator is always "."; Coeffs must hold at least six entries.
      writer.WriteAttributeString( "type", TypeConversion.ToDisplayDataType( channel.DataType ).ToString() );
      writer.WriteAttributeString( "a", channel.Coeffs[0].ToString( CultureInfo.InvariantCulture ) );
      writer.WriteAttributeString( "b", channel.Coeffs[1].ToString( CultureInfo.InvariantCulture ) );
      writer.WriteAttributeString( "c", channel.Coeffs[2].ToString( CultureInfo.InvariantCulture ) );
      writer.WriteAttributeString( "d", channel.Coeffs[3].ToString( CultureInfo.InvariantCulture ) );
      writer.WriteAttributeString( "e", channel.Coeffs[4].ToString( CultureInfo.InvariantCulture ) );
      writer.WriteAttributeString( "f", channel.Coeffs[5].ToString( CultureInfo.InvariantCulture ) );
      // Address and bitmask are written as uppercase hexadecimal without a prefix, so 4096 becomes
      // "1000".
      writer.WriteAttributeString( "adr", channel.Address.ToString( "X" ) );
      writer.WriteAttributeString( "mask", channel.getBitmask().ToString( "X" ) ); // optional

      writer.WriteEndElement();

      writer.WriteEndElement();
    }

    #endregion
    #region Enumerations

    /// <summary>
    /// Written by name as the severity attribute; the numeric values are fixed explicitly.
    /// </summary>
    public enum EventCategory
    {
      Info = 0,
      Warning = 1,
      Error = 2,
      Alert = 3
    }

    /// <summary>
    /// Written in lowercase as the triggerEdge attribute.
    /// </summary>
    public enum TriggerEdge
    {
      Rising = 0,
      Falling = 1,
      Both = 2
    }

    #endregion
  }
}
