/*
 * Base for every block in a signal transformation chain. It keeps each block's rectangle and input
 * flag, and reports changes to them through changedBoxElementValue when they change outside
 * deserialization. It answers unit questions by asking the nearest MeasurementSourceBase parent,
 * falling back to RcSettings defaults. It also plugs blocks into the pin-to-channel view and the
 * import visitor, and fixes their visibility, print and import-GUI behaviour. Subclasses supply
 * the Name and, where a characteristic can set them, updateFromChar.
 */
using RaceCon.Common;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System;

namespace RaceCon.Model.Signals.Transformations
{
    public abstract class TransformationItem : BoxElement, IPin2ChannelItem, IImportElement
    {
        /// <summary>
        /// Protected so a subclass can change a coordinate in place without the Bounds setter's
        /// notification.
        /// </summary>
        protected Rectangle mBounds;
        private bool mInput = false;

        // This flag is only needed to have a custom node text for
        // certain transformation assignments in the pin to channel view 
        private bool mVisibleInPinToChannel = true;

        protected TransformationItem() { }

        public TransformationItem(Rectangle bounds)
        {
            mBounds = bounds;
        }

        #region Pin2ChannelView

        #region Implementation of IPin2ChannelItem

        [XmlIgnore]
        [Browsable(false)]
        public ConnectedTo ConnectedToSwitch
        {
            // Constant. The setter discards what it is given.
            get { return ConnectedTo.BaseChannelSwitch; }
            set { }
        }


        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override LinkType getLinkType()
        {
            return LinkType.Source;
        }

        /// <summary>
        /// Sealed, so every transformation block reports None here.
        /// </summary>
        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        public override PrintType getPrintType()
        {
            return PrintType.None;
        }

        /// <summary>
        /// Converts a BoxElement to an IPin2ChannelItem.
        /// </summary>
        /// <param name="boxElement">the BoxElement to convert</param>
        /// <returns>the IPinChannelItem object</returns>
        public static IPin2ChannelItem Pin2ChannelConverter(BoxElement boxElement)
        {
            // Uses as, so an element that does not implement IPin2ChannelItem becomes null instead
            // of throwing.
            return boxElement as IPin2ChannelItem;
        }

        [CoverageExclude]
        internal virtual void updateFromChar(Characteristic characteristic)
        {
            // Default for blocks that can't be set from a characteristic. The message names the
            // block through Name, which is empty unless a subclass overrides it.
            throw new ApplicationException(string.Format("not implemented for {0}",this.Name));
        }

        #endregion

        #endregion

        #region Block infos

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            // Subclasses override only the getter, so writes land in this empty setter and are
            // dropped.
            get { return string.Empty; }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual string UnitGroup
        {
            get 
            {
                MeasurementSourceBase source = getParent<MeasurementSourceBase>();

                // Without a MeasurementSourceBase parent, the configured default unit group is
                // returned.
                if (source == null)
                {
                    return RcSettings.Default.strDefUnitGroupDefault;
                }
                {
                    return source.UnitGroup;
                }
            }
            // Ignored; the value always comes from the parent or the default.
            set
            {
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual string Unit
        {
            get 
            {
                MeasurementSourceBase source = getParent<MeasurementSourceBase>();

                if (source == null)
                {
                    return RcSettings.Default.strDefUnitDefault;
                }
                {
                    return source.Unit;
                }
            }
            set
            {
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string XAxisUnit
        {
            get 
            {
                // Read-only and not virtual, unlike Unit and UnitGroup.
                MeasurementSourceBase source = getParent<MeasurementSourceBase>();

                if (source == null)
                {
                    return RcSettings.Default.strDefUnitmV;
                }
                {
                    return source.XAxisUnit;
                }
            }
        }

        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return mBounds; }
            set
            {
                // Only a real change is stored and announced; an equal rectangle does nothing.
                // During deserialization the field is set silently.
                if (value != mBounds)
                {
                    mBounds = value;
                    if (!IsDeserializing)
                        changedBoxElementValue(new BoxElement[] { this });
                }
            }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool Input
        {
            get { return mInput; }
            set
            {
                // Same rule as Bounds: only a differing value is stored and announced, and
                // silently while deserializing.
                if (value != mInput)
                {
                    mInput = value;
                    if (!IsDeserializing)
                        changedBoxElementValue(new BoxElement[] { this });
                }
            }
        }

        [Browsable(false)]
        [DefaultValue(true)]
        public virtual bool VisibleInPinToChannel
        {
            get { return mVisibleInPinToChannel; }
            // No change notification, unlike Bounds and Input.
            set { mVisibleInPinToChannel = value; }
        }

        /// <summary>
        /// Gets all pin structel items that follow in the chain todays this item
        /// </summary>
        /// <returns>list of 'next' items</returns>
        public List<IPin2ChannelItem> getSuccessors()
        {
            // getSuccessors(this) returns BoxElements, and each one is converted with
            // Pin2ChannelConverter. The result therefore has the same length and may hold nulls.
            List<BoxElement> successorItems = getSuccessors(this);
            return successorItems.ConvertAll(Pin2ChannelConverter);
        }

        #endregion

        [XmlIgnore]
        [Browsable(false)]
        public Point CollapsedPosition
        {
            get
            {
                // Both positions are Point.Empty, (0, 0), for every transformation block.
                return Point.Empty;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Point ExpandedPosition
        {
            get
            {
                return Point.Empty;
            }
        }

        public virtual string GetNameInPinToChannelView()
        {
            return Name;
        }

        public sealed override bool showInImportGui()
        {
            // Sealed false: transformation blocks never appear in the import GUI.
            return false;
        }

        public virtual T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the Visit overload is picked for the static type TransformationItem
            // unless a subclass overrides Accept.
            return visitor.Visit(this);
        }
    }
}
