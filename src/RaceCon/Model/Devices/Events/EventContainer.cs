/*
 * Holds a device's Event children under a fixed, non-editable name. It keeps BaseChannel pointing
 * at the event array channel in the device's calibration items container and refreshes it before
 * its own resources are recreated. After children are added or removed, it reruns
 * recreateResources on every child event so that each event channel's index follows its position.
 * It reports configuration changes to the device and, when applicable, to the vehicle's system
 * logger. It also renders the printed event table and checks the event count limit of PPM2
 * loggers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;

using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices.Events
{
  public class EventContainer : BoxElement, IImportElement
  {
    #region Properties

    public override bool canExport()
    {
      return true;
    }

    [XmlIgnore]
    [Browsable( false )]
    public override int SortLevel
    {
      get
      {
        return 3041;
      }
    }
    [XmlIgnore]
    [Category( "Event container properties" )]
    [ReadOnly( true )]
    [Filter]
    public override string Name
    {
      // Always returns the resource text, and the setter ignores every value; together with
      // isNameEditable returning false, the container cannot be renamed.
      get
      {
        return Resources.strEventContainerName; // readonly
      }
      set
      {
        //not changeable
      }
    }

    public override bool CanChangeProtectionState
    {
      get { return true; }
    }
    public override bool CanChangeVisibility
    {
      get { return true; }
    }
    #endregion

    #region BoxElement
    public override Image getImageSmall2D()
    {
      return Resources.event_container;
    }
    public override bool isNameEditable()
    {
      return false;
    }
    #region Contextmenu
    [CoverageExclude]
    public override List<ToolStripItem> getCMItems( RibbonPageType ribbonView )
    {
      List<ToolStripItem> cmItems = new List<ToolStripItem>();

      getBasicCMItems( BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, cmItems );

      return cmItems;
    }
    #endregion

    // visibility
    public override VisibilityType getVisibilityType( bool testHidden = true )
    {
      // Stays hidden whenever the base reports None; in every other case it is shown in the
      // project view.
      if( base.getVisibilityType( testHidden ) == VisibilityType.None )
        return VisibilityType.None;

      return VisibilityType.ProjectView;
    }

    public override DocumentType getDocumentType()
    {
      return DocumentType.Sheet;
    }

    [CoverageExclude]
    public override bool canDropFromGui( DragDropEffects effect, IDataObject data )
    {
      return false;
    }

    public override PrintType getPrintType()
    {
      return PrintType.Container;
    }

    /// <summary>
    /// Emits nothing when printing is off for this element, when it is hidden, or when it has no
    /// direct events. Otherwise it writes one table with a row per event: a ballot box for Active,
    /// the name, the description, and the trigger channel name, or an empty cell when no channel is
    /// referenced.
    /// </summary>
    public override void getHTMLSequence( StringBuilder htmlSequence )
    {
      if( !mPrint || getVisibilityType() == VisibilityType.None )
        return;

      var events = getDirectBoxElementList<Event>();
      if( events.Count > 0 )
      {
        htmlSequence.Append( Resources.strHtmlPrintDivisionStart ); //division open

        htmlSequence.Append( getHTMLNameRepresentation() ); //title

        htmlSequence.Append( Resources.strHtmlPrintParagraphStart ); // paragraph open
        htmlSequence.Append( Resources.strHTMLTableStart );

        htmlSequence.Append( buildHTMLTableHeader( new string[] { Resources.strActive, Resources.strName, Resources.strDescription, Resources.strHdrTriggerChannel } ) );

        foreach( Event e in getDirectBoxElementList<Event>() ) //overview
        {
          htmlSequence.Append( buildHTMLTableRow( new string[] { e.Active ? Resources.strHtmlPrintBallotBoxWithCheck : Resources.strHtmlPrintBallotBox, e.Name, e.Description, e.getRefElement<Channel>()?.Name ?? string.Empty } ) );
        }

        htmlSequence.Append( Resources.strHTMLCloseTable );
        htmlSequence.Append( Resources.strHtmlPrintParagraphEnd ); //paragraph close
        htmlSequence.Append( Resources.strHtmlPrintDivisionEnd ); //division close

      }
    }

    public override void recreateResources()
    {
      // Refreshed before the base call, so any event recreation reached through it reads the
      // current BaseChannel.
      UpdateBaseChannel();

      base.recreateResources();
    }

    /// <summary>
    /// Rebuilds every child event, not only the new ones, because event channel indices come from
    /// OrderIndex. Inserting at index 0, for example, moves every existing event one slot down. The
    /// configuration change notice comes from addedBoxElement.
    /// </summary>
    public override void AddBoxElement( BoxElement[] elements, bool isFromImport, int index = -1 )
    {
      base.AddBoxElement( elements, isFromImport, index );

      // when adding new Events, A2L indices may have to be adjusted
      foreach( var ev in ChildElements.Where( e => e is Event ) )
      {
        ev.recreateResources();
      }
    }
    public override void addedBoxElement( BoxElement[] elements, bool isFromImport )
    {
      base.addedBoxElement( elements, isFromImport );
      EventConfigurationChanged();
    }
    /// <summary>
    /// Reindexes the remaining events as in AddBoxElement and then reports the configuration
    /// change.
    /// </summary>
    public override void removeBoxElement( BoxElement[] elements )
    {
      base.removeBoxElement( elements );

      // when removing Events, A2L indices may have to be adjusted
      foreach( var ev in ChildElements.Where( e => e is Event ) )
      {
        ev.recreateResources();
      }

      EventConfigurationChanged();
    }
    #endregion
    [XmlIgnore]
    public ChannelA2L BaseChannel { get; private set; } // Needed for export

    /// <summary>
    /// Marks this device's recording or display configuration as changed. When the vehicle's system
    /// logger is a PPM2 logger other than this device and supports event configuration, that logger
    /// is marked as well.
    /// </summary>
    public void EventConfigurationChanged()
    {
      deviceConfigurationChanged( DeviceConfigPart.RecordingOrDisplayConfig );

      Vehicle vehicle = getVehicle();
      if( vehicle != null && vehicle.SystemLogger is PlatformLoggerPPM2 sl && !sl.Equals( getDevice() ) && sl.IsEventConfigurationSupported )
      {
        sl.deviceConfigurationChanged( DeviceConfigPart.RecordingOrDisplayConfig );
      }
    }

    /// <summary>
    /// Leaves BaseChannel unchanged when the container has no device.
    /// </summary>
    public void UpdateBaseChannel()
    {
      var device = getDevice();
      if( device != null )
      {
        BaseChannel = Event.FindEventArrayChannel( device.getDirectBoxElement<CalibrationItemsContainer>() );
      }
    }

    /// <summary>
    /// Only PPM2 devices have a limit; any other device, or no device, counts as reached. For
    /// example, 9 events, a limit of 10 and an additionalCount of 1 give 10 &gt;= 10, which is
    /// reached. When the ECU reports no event feature, the limit is null and the comparison yields
    /// false.
    /// </summary>
    public virtual bool EventCountLimitReached( int additionalCount = 0 )
    {
      if( getDevice() is PlatformLoggerPPM2 ppm2 )
      {
        var directEvents = getDirectBoxElementList<Event>().Count;
        var eventLimit = ppm2.ECU.Features.Events?.Count;

        return directEvents + additionalCount >= eventLimit;
      }
      return true;
    }

		/// <summary>
		/// Lets an import visitor dispatch on the container's concrete type.
		/// </summary>
		public T Accept<T>( IImportVisitor<T> visitor )
		{
			return visitor.Visit( this );
		}
	}
}
