/*
 * Links an element to the group adjustment source of its own device. Its name, deletion and HTML
 * view all defer to that GroupAdjustmentSource, which LinkedElement finds by searching the device
 * rather than by the stored id. Renaming through Name renames the source, and deleting this
 * element removes the source too. The HTML view lists every analog input on the device whose
 * adjustment offset switch is on, with its pin or input channel and its group adjustment setting.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using System.Xml.Serialization;

using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Each <see cref="Vehicle"/> device contains an instance of this 
	/// class, which represents the linkage between physical analog inputs
	/// and the logging data channels: These are known under the
	/// designation "group adjustment channels". Whether a certain analog
	/// input contributes to this system is determined by its 
	/// <see cref="AnalogInputSource.UseWithGroupAdjustment"/> setting.
	/// </summary>
	[XmlType("BoxElementLink")]
	public sealed class GroupAdjustment : BoxElement
	{
		/// <summary>
		/// Serialized id of the linked element. It stays sId.Empty after the parameterless
		/// constructor until deserialization or the setter fills it.
		/// </summary>
		private sId mLinkedElementId = sId.Empty;

		#region instantiation

		/// <summary>
		/// Parameterless constructor that XmlSerializer requires; the link id stays empty.
		/// </summary>
		public GroupAdjustment ( ) { }

		/// <summary>
		/// Only the id of linkedElement is kept, not the object, so linkedElement must not be null.
		/// </summary>
		public GroupAdjustment ( BoxElement linkedElement )
		{
			this.mLinkedElementId = linkedElement.Id;
		}

		#endregion instantiation


		#region display

		/// <inheritdoc/>
		[XmlIgnore]
		[System.ComponentModel.Category ("Group adjustment properties")]
		[Filter]
		public override string Name
		{
			// Falls back to a fixed label when the device has no group adjustment source, so the
			// name is never stored on this element itself.
			get
			{
				BoxElement linkedElement = this.LinkedElement;
				return linkedElement != null
					? linkedElement.Name
					: "Group adjustment";
			}
			set
			{
				// While loading, the setter returns early so that restoring this property cannot
				// rename the source element.
				if ( BoxElement.IsDeserializing )
				{
					return;
				}

				BoxElement linkedElement = this.LinkedElement;
				// Renames only when a source exists and the name differs, then reports the change
				// for this element; with no source the value is dropped.
				if ( linkedElement != null && value != linkedElement.Name )
				{
					linkedElement.setNewName ( value );
					this.changedBoxElementName ( new BoxElement[] { this } );
				}
			}
		} // Name

		/// <inheritdoc/>
		public override bool IsExport
		{
			// Never exported; the setter discards any value.
			get { return false; }
			set { }
		}

		public override VisibilityType getVisibilityType ( bool testHidden = true )
		{
			VisibilityType visibilityType = base.getVisibilityType ( testHidden );
			// Hidden elements stay hidden, and any other visibility from the base is narrowed to
			// the project view.
			if ( visibilityType == VisibilityType.None )
			{
				return VisibilityType.None;
			}

			return VisibilityType.ProjectView;
		} // getVisibilityType

		/// <inheritdoc/>
		public override DocumentType getDocumentType ( )
		{
			return DocumentType.Sheet;
		}

		#endregion display


		#region menuitems

		/// <inheritdoc />
		public override List<ToolStripItem> getCMItems ( RibbonPageType ribbonView )
		{
			List<ToolStripItem> cmItems = base.getCMItems ( ribbonView );
			// Adds delete and properties entries on top of the base context menu items.
			base.getBasicCMItems ( BasicBoxElementTasks.Delete | BasicBoxElementTasks.Properties, cmItems );
			return cmItems;
		}

		#endregion menuitems


		#region deletion

		/// <inheritdoc/>
		public override bool canDelete ( )
		{
			return !IsProtected ( false );
		}

		/// <inheritdoc/>
		public override void addCommandsOnDelete ( List<ICmd> commandList, BoxElementList selectedElements )
		{
			// Deleting this element also queues removal of the device's group adjustment source
			// and marks it selected, before the base adds its own commands.
			GroupAdjustmentSource mySource = this.getDevice ( ).getBoxElement<GroupAdjustmentSource> ( );
			if ( mySource != null )
			{
				commandList.Add ( new CmdRemoveNode ( mySource, mySource.Parent, false ) );
				selectedElements.Add ( mySource );
			}

			base.addCommandsOnDelete ( commandList, selectedElements );
		} // addCommandsOnDelete

		#endregion deletion


		#region GUI method overrides

		/// <inheritDoc/>
		public override Image getImageSmall2D ( )
		{
			return App.Properties.Resources.sensor_digital_link_16;
		}

		/// <see cref="BoxElement.getHTMLRepresentation" />
		public override void getHTMLRepresentation ( StringBuilder htmlRepresentation )
		{
			// Without visible data, only the base representation is written.
			if ( !this.isDataVisible ( true ) )
			{
				base.getHTMLRepresentation ( htmlRepresentation );
				return;
			}

			StringBuilder htmlInputTable = new StringBuilder ( );
			htmlRepresentation.Append ( this.getHTMLNameRepresentation ( ) );

			IList<AnalogInputSource> allAnalogInputChannels =
				this.getDevice ( ).getBoxElementList<AnalogInputSource> ( );

			foreach ( AnalogInputSource analogInputSource in allAnalogInputChannels )
			{
				AdjustmentOffsetSwitch adjustmentOffsetSwitch =
					analogInputSource.getDirectBoxElement<AdjustmentOffsetSwitch> ( );

				// Only inputs whose adjustment offset switch is on get a row, and the Calibrate
				// column then shows their group adjustment setting as yes or no.
				if ( adjustmentOffsetSwitch.AdjustmentOffset )
				{
					Pin pin = analogInputSource.getParent<Pin> ( );
					BoxElement inputSource = pin;
					// Inputs that are not under a pin take their source from the referenced input
					// channel; if that is null too, the cell is empty.
					if ( inputSource == null )
					{
						inputSource = analogInputSource.getDirectBoxElement<InputChannelRef> ( ).Channel;
					}
					string analogInputChannelSourceString =
						inputSource?.Name ?? string.Empty;

					htmlInputTable.Append ( BoxElement.buildHTMLTableRow (
						analogInputSource.Name,
						analogInputSource.getDevice ( ).Name,
						analogInputChannelSourceString,
						analogInputSource.UseWithGroupAdjustment
							? "yes"
							: "no"
						) );
				}
			} // foreach

			// With no rows, only the name is output and no table is opened.
			if ( htmlInputTable.Length == 0 )
			{
				return;
			}

			htmlRepresentation.Append ( "<br><div>" + App.Properties.Resources.strHTMLTableStart );

			htmlRepresentation.Append ( BoxElement.buildHTMLTableHeader ( new string[]
			{
				"Sensor",
				"Input device",
				"Input source",
				"Calibrate"
			} ) );
			htmlRepresentation.Append ( htmlInputTable );
			htmlRepresentation.Append ( "</table></div>" );
		} // getHTMLRepresentation

		#endregion GUI method overrides


		#region properties

		/// <summary>
		/// Id of the element this group adjustment is linked to.
		/// </summary>
		[Browsable(false)]
		public sId LinkedElementId
		{
			get { return this.mLinkedElementId; }
			set { this.mLinkedElementId = value; }
		} // LinkedElementId


		/// <summary>
		/// Returns the <see cref="GroupAdjustmentSource"/> of this element's device.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public GroupAdjustmentSource LinkedElement
		{
			get
			{
				// LinkedElementId is not used here: the source is looked up on this element's
				// device, and null is returned when there is no device or no source.
				BoxElement boxElement = this.getDevice ( );
				return boxElement?.getBoxElement<GroupAdjustmentSource> ( );
			}
		} // LinkedElement

		#endregion properties
	} // GroupAdjustment
}
