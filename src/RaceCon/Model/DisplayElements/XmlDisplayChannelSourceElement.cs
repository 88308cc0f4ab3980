/*
 * Abstract base for display elements that show a linked channel's value, with a main border
 * decoration and optional upper and lower limit decorations. Each DecoType holds an alphanumeric
 * part and a bar graph part; the color and style properties read the alphanumeric part when it is
 * present and otherwise the bar graph part. Linking a channel copies its name into the element and
 * seeds the limit decorations from the channel's Min and Max. SetFormatFromElement copies
 * decorations and text format from another element, converting between bar graph and alphanumeric
 * layouts, and either queues undoable commands or writes the fields directly.
 */
using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using App.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model.DisplayElements
{
#pragma warning disable CA1036 // Overridde methods on comparable types
    /// <summary>
    /// Represents a channel source display element that can visualize a channel value
    /// </summary>
    /// <seealso cref="RaceCon.Model.DisplayElements.XmlDisplayElementBase" />
    public abstract class XmlDisplayChannelSourceElement : XmlDisplayElementBase
    {
        /// <summary>
        /// Indicates whether the upper limit deco should be used
        /// </summary>
        private protected bool mUseUpperLimit;

        /// <summary>
        /// The upper limit deco
        /// </summary>
        private protected DecoULType mUpperLimitDeco;

        /// <summary>
        /// Indicates whether the lower limit deco should be used
        /// </summary>
        private protected bool mUseLowerLimit;

        /// <summary>
        /// The lower limit deco
        /// </summary>
        private protected DecoULType mLowerLimitDeco;

        /// <summary>
        /// The current value of this channel source display element
        /// </summary>
        private protected string mValue;

        /// <summary>
        /// The deco of this channel source display element
        /// </summary>
        private protected DecoType mDeco;

        private protected bool mTestValues = true;

        /// <summary>
        /// Name of the channel source this element was last set up from; setPropsFromNewLink
        /// compares against it to tell a genuinely new link from a repeat, and it is persisted
        /// through the UsedSource attribute with an empty default.
        /// </summary>
        private string mUsedSource = string.Empty;

        /// <summary>
        /// A plain enum cast, so each border type maps to the StyleType member with the same
        /// underlying numeric value.
        /// </summary>
        private protected static StyleType toBorderStyle( DisplayElementBorderType borderStyle ) => (StyleType)borderStyle;

        public XmlDisplayChannelSourceElement() : base()
        {
        }

        /// <summary>
        /// Builds the element from a DisplayVisibleElement: the value becomes its string form, the
        /// title is copied and the main deco is always created as an alphanumeric deco from the
        /// source's border type and seven colors. The limit decos stay null here until a link
        /// supplies defaults.
        /// </summary>
        private protected XmlDisplayChannelSourceElement( DisplayVisibleElement srcElement ) : base( srcElement )
        {
            this.mValue = srcElement.Val.ToString();
            this.mTitle = srcElement.Title;
            this.mDeco = new DecoType( new AlphaNumDecoType( toBorderStyle( srcElement.BorderType ), srcElement.Background.ToColor(), srcElement.TitleBackground.ToColor(), srcElement.TitleForeground.ToColor(), srcElement.BorderBackground.ToColor(), srcElement.BorderForeground.ToColor(), srcElement.TextBackground.ToColor(), srcElement.TextForeground.ToColor() ) );
        }

        /// <summary>
        /// Overridden only to hide the property from XML serialization and the property grid; get
        /// and set pass straight through to the base.
        /// </summary>
        [XmlIgnore]
        [Browsable( false )]
        public override Channel LinkedChannel
        {
            get => base.LinkedChannel;
            set => base.LinkedChannel = value;
        }

        /// <summary>
        /// Offers the parent platform's input channels, excluding master device channels. The
        /// null-conditional plus ?? falls back to the base list both when there is no Platform
        /// ancestor and when the platform returns null.
        /// </summary>
        public override IList<BoxElement> getLinkableChannels()
        {
            var platform = getParent<Platform>();

            return platform?.getAvailableInputChannels( AvailableChannelsMode.AllButMasterDeviceChannels, true ) ??
                base.getLinkableChannels();
        }

        /// <summary>
        /// Updates this element's own state before the base link handling runs, then raises a
        /// configuration change afterwards only for Channel links.
        /// </summary>
        public override void linkChanged( BoxElement linkedElement, LinkAction linkAction )
        {
            switch ( linkAction )
            {
                case LinkAction.Unlinked:
                    // Set unlinked errorname to prevent resetting name when moving from origin to fixture
                    this.mName = GetValidName( "unlinked", Parent );
                    break;

                case LinkAction.Linked:
                case LinkAction.Pasted:
                    // Pasted links also reach setPropsFromNewLink, but that method ignores
                    // LinkAction.Pasted, so a pasted element keeps its name, source and limits.
                    if ( linkedElement is IDragDropChannelType dropElement )
                    {
                        setPropsFromNewLink( dropElement, linkAction );
                    }
                    break;
            }

            base.linkChanged( linkedElement, linkAction );

            // Other BoxElement kinds that are linked or unlinked go through the base handler
            // without raising a configuration change here.
            if ( linkedElement is Channel )
            {
                configurationChanged();
            }
        }

        /// <summary>
        /// Copies the main deco, the limit decos with their enable flags, and font size and
        /// alignment from formatBase. With useCommandStack each change becomes a CmdValueChanged
        /// added to commands and nothing is written yet; without it the private fields are assigned
        /// directly, bypassing SetValue and its notifications.
        /// </summary>
        public override void SetFormatFromElement( List<ICmd> commands, BoxElement formatBase, bool useCommandStack )
        {
            if ( formatBase is XmlDisplayChannelSourceElement srcEl )
            {
                // The reference check skips work when both elements already share the same deco
                // object, for example when an element is formatted from itself.
                if ( !ReferenceEquals( srcEl.Deco, this.Deco ) )
                {
                    var newDeco = this.Deco;
                    // The target keeps its own layout. A bar graph source onto an alphanumeric
                    // target converts the source's BarGraphDeco to alphanumeric, and the reverse
                    // converts AlphaNumDeco to bar graph. Same kinds get a clone, so the two
                    // elements do not share one deco that the color setters mutate in place.
                    if ( srcEl is XmlDisplayBargraphElement && !( this is XmlDisplayBargraphElement ) )
                    { //convert from bargraph
                        newDeco = new DecoType( DecoType.ConvertDeco<AlphaNumDecoType>( srcEl.Deco.BarGraphDeco ) );
                    }
                    else if ( !( srcEl is XmlDisplayBargraphElement ) && this is XmlDisplayBargraphElement )
                    { //convert to bargraph
                        newDeco = new DecoType( DecoType.ConvertDeco<BarGraphDecoType>( srcEl.Deco.AlphaNumDeco ) );
                    }
                    else
                    { //dont convert
                        newDeco = (DecoType)srcEl.Deco.Clone();
                    }
                    if ( useCommandStack )
                    {
                        commands.Add( new CmdValueChanged( this, nameof( Deco ), Deco, newDeco ) );
                    }
                    else
                    {
                        this.mDeco = newDeco;
                    }
                }

                // A limit deco is only copied when the source has one; if the source's is null,
                // the target's limit deco and its UseUpperLimit flag are both left unchanged.
                if ( srcEl.UpperLimitDeco != null && !ReferenceEquals( srcEl.UpperLimitDeco, this.UpperLimitDeco ) )
                {
                    var newDeco = this.UpperLimitDeco;
                    if ( srcEl is XmlDisplayBargraphElement && !( this is XmlDisplayBargraphElement ) )
                    { //convert from bargraph
                        // Conversion rebuilds the limit deco and carries over Limit and hyst
                        // unchanged; only the visual part changes layout.
                        newDeco = new DecoULType( srcEl.UpperLimitDeco.Limit, srcEl.UpperLimitDeco.hyst, DecoType.ConvertDeco<AlphaNumDecoType>( srcEl.UpperLimitDeco.BarGraphDeco ) );
                    }
                    else if ( !( srcEl is XmlDisplayBargraphElement ) && this is XmlDisplayBargraphElement )
                    { //convert to bargraph
                        newDeco = new DecoULType( srcEl.UpperLimitDeco.Limit, srcEl.UpperLimitDeco.hyst, DecoType.ConvertDeco<BarGraphDecoType>( srcEl.UpperLimitDeco.AlphaNumDeco ) );
                    }
                    else
                    { //dont convert
                        newDeco = (DecoULType)srcEl.UpperLimitDeco.Clone();
                    }
                    if ( useCommandStack )
                    {
                        commands.Add( new CmdValueChanged( this, nameof( UpperLimitDeco ), UpperLimitDeco, newDeco ) );
                        // In command mode the enable flag gets a command only when it differs,
                        // while the direct path below assigns it unconditionally, which has the
                        // same end result.
                        if ( srcEl.UseUpperLimit != this.UseUpperLimit )
                        {
                            commands.Add( new CmdValueChanged( this, nameof( UseUpperLimit ), this.UseUpperLimit, srcEl.UseUpperLimit ) );
                        }
                    }
                    else
                    {
                        this.mUpperLimitDeco = newDeco;
                        this.mUseUpperLimit = srcEl.UseUpperLimit;
                    }
                }

                // Same rules as the upper limit: skipped when the source has no lower limit deco
                // or already shares the target's object.
                if ( srcEl.LowerLimitDeco != null && !ReferenceEquals( srcEl.LowerLimitDeco, this.LowerLimitDeco ) )
                {
                    var newDeco = this.LowerLimitDeco;
                    if ( srcEl is XmlDisplayBargraphElement && !( this is XmlDisplayBargraphElement ) )
                    { //convert from bargraph
                        newDeco = new DecoULType( srcEl.LowerLimitDeco.Limit, srcEl.LowerLimitDeco.hyst, DecoType.ConvertDeco<AlphaNumDecoType>( srcEl.LowerLimitDeco.BarGraphDeco ) );
                    }
                    else if ( !( srcEl is XmlDisplayBargraphElement ) && this is XmlDisplayBargraphElement )
                    { //convert to bargraph
                        newDeco = new DecoULType( srcEl.LowerLimitDeco.Limit, srcEl.LowerLimitDeco.hyst, DecoType.ConvertDeco<BarGraphDecoType>( srcEl.LowerLimitDeco.AlphaNumDeco ) );
                    }
                    else
                    { //dont convert
                        newDeco = (DecoULType)srcEl.LowerLimitDeco.Clone();
                    }
                    if ( useCommandStack )
                    {
                        commands.Add( new CmdValueChanged( this, nameof( LowerLimitDeco ), LowerLimitDeco, newDeco ) );
                        if ( srcEl.UseLowerLimit != this.UseLowerLimit )
                        {
                            commands.Add( new CmdValueChanged( this, nameof( UseLowerLimit ), this.UseLowerLimit, srcEl.UseLowerLimit ) );
                        }
                    }
                    else
                    {
                        this.mLowerLimitDeco = newDeco;
                        this.mUseLowerLimit = srcEl.UseLowerLimit;
                    }
                }

                // Text format is copied only when both source and target implement ITextFormat;
                // bar graph and alphanumeric pairings that lack it skip this step.
                if ( formatBase is ITextFormat txtFormatSource && this is ITextFormat txtDestFormat )
                {
                    // One command per differing property, so copying between elements with equal
                    // font sizes but different alignments adds just one command.
                    if ( useCommandStack )
                    {
                        if ( txtFormatSource.FontSize != txtDestFormat.FontSize )
                        {
                            commands.Add( new CmdValueChanged( this, nameof( ITextFormat.FontSize ), txtDestFormat.FontSize, txtFormatSource.FontSize ) );
                        }

                        if ( txtFormatSource.Alignment != txtDestFormat.Alignment )
                        {
                            commands.Add( new CmdValueChanged( this, nameof( ITextFormat.Alignment ), txtDestFormat.Alignment, txtFormatSource.Alignment ) );
                        }
                    }
                    else
                    {
                        txtDestFormat.FontSize = txtFormatSource.FontSize;
                        txtDestFormat.Alignment = txtFormatSource.Alignment;
                    }
                }
            }

            // The base runs last, so its commands follow this class's in the list.
            base.SetFormatFromElement( commands, formatBase, useCommandStack );
        }

        /// <summary>
        /// Upgrades projects last written before mRCVersion2_5_1_1501, which have no UsedSource
        /// yet: it is filled from the linked channel's name, or empty when nothing is linked. In
        /// that case the result is forced to true whatever the base returned; newer projects pass
        /// the base result through unchanged.
        /// </summary>
        protected override bool checkProjectLoadState( Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport )
        {
            var retVal = base.checkProjectLoadState( versionLastWritten, parentElement, calledFromImport );

            if ( versionLastWritten < mRCVersion2_5_1_1501 )
            {
                UsedSource = getLinkedChannel()?.Name ?? string.Empty;

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// A plain auto-style property with no change notification, unlike the SetValue-backed
        /// properties below, so writes from linking or loading raise no change events of their own.
        /// </summary>
        [XmlAttribute]
        [DefaultValue( "" )]
        [Browsable( false )]
        public string UsedSource
        {
            get => this.mUsedSource;
            set => this.mUsedSource = value;
        }

        /// <summary>
        /// Border design 
        /// </summary>
        [Browsable( false )]
        public DecoType Deco
        {
            get => this.mDeco;
            // Routed through SetValue, so a replacement deco is reported as a recording or display
            // configuration change.
            set => SetValue( ref this.mDeco, value, DeviceConfigPart.RecordingOrDisplayConfig, true );
        }

        [PrintAttribute( "Border style" )]
        [XmlAttribute]
        [DefaultValue( StyleType.single_line )]
        [Browsable( false )]
        [TypeConverter( typeof( EnumDesc ) )]
        public StyleType BorderStyle
        {
            // The setter edits the existing deco object in place rather than replacing Deco. It
            // writes to the alphanumeric part when present, otherwise to the bar graph part. It
            // returns early when the style is unchanged and raises change notifications only
            // outside deserialization.
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.style : this.mDeco.AlphaNumDeco.style;
            set
            {
                StyleType oldValue = BorderStyle;
                if ( oldValue == value )
                {
                    return;
                }

                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.style = value;
                }
                else if ( this.mDeco.BarGraphDeco != null )
                {
                    this.mDeco.BarGraphDeco.style = value;
                }

                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Background" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color BackGround
        {
            // Reads only the border background. The chained assignment evaluates right to left, so
            // BorderBackGround is set first, then TextBackGround, then TitleBackGround. Each
            // setter compares and notifies on its own, so one assignment can raise up to three
            // notifications.
            get => BorderBackGround;
            set => TitleBackGround = TextBackGround = BorderBackGround = value;
        }

        [PrintAttribute( "Foreground" )]
        [XmlIgnore]
        [Browsable( false )]
        public virtual Color ForeGround
        {
            // Same pattern as BackGround for foreground colors: the getter reflects the border
            // foreground and the setter fans the value out to the border, text and title
            // foregrounds.
            get => BorderForeGround;
            set => TitleForeGround = TextForeGround = BorderForeGround = value;
        }

        [PrintAttribute( "Title foreground" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color TitleForeGround
        {
            // Colors are stored as ColorType and converted back to Color for reading; the
            // unchanged check compares Color values before any ColorType is built.
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.TitleFGCol.ToColor() : this.mDeco.AlphaNumDeco.TitleFGCol.ToColor();
            set
            {
                // The early return avoids creating a new ColorType and raising change events when
                // the color is already set.
                Color oldColor = TitleForeGround;
                if ( oldColor == value )
                {
                    return;
                }

                var newColor = new ColorType( value );
                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.TitleFGCol = newColor;
                }
                else
                {
                    this.mDeco.BarGraphDeco.TitleFGCol = newColor;
                }
                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Title background" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color TitleBackGround
        {
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.TitleBGCol.ToColor() : this.mDeco.AlphaNumDeco.TitleBGCol.ToColor();
            set
            {
                Color oldColor = TitleBackGround;
                if ( oldColor == value )
                {
                    return;
                }

                var newColor = new ColorType( value );
                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.TitleBGCol = newColor;
                }
                else
                {
                    this.mDeco.BarGraphDeco.TitleBGCol = newColor;
                }
                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Border foreground" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color BorderForeGround
        {
            // Same routing as the other color setters: the alphanumeric part when present,
            // otherwise the bar graph part.
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.BorderFGCol.ToColor() : this.mDeco.AlphaNumDeco.BorderFGCol.ToColor();
            set
            {
                Color oldColor = BorderForeGround;
                if ( oldColor == value )
                {
                    return;
                }

                var newColor = new ColorType( value );

                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.BorderFGCol = newColor;
                }
                else
                {
                    this.mDeco.BarGraphDeco.BorderFGCol = newColor;
                }
                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Border background" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color BorderBackGround
        {
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.BorderBGCol.ToColor() : this.mDeco.AlphaNumDeco.BorderBGCol.ToColor();
            set
            {
                Color oldColor = BorderBackGround;
                if ( oldColor == value )
                {
                    return;
                }
                    
                ColorType newColor = new ColorType( value );
                    
                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.BorderBGCol = newColor;
                }
                else
                {
                    this.mDeco.BarGraphDeco.BorderBGCol = newColor;
                }
                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Text foreground" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color TextForeGround
        {
            // On a bar graph deco the text colors map to the bar colors, BarFGCol here and
            // BarBGCol for the background, so one property edits whichever element the layout has.
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.BarFGCol.ToColor() : this.mDeco.AlphaNumDeco.TextFGCol.ToColor();
            set
            {
                Color oldColor = TextForeGround;
                if ( oldColor == value )
                {
                    return;
                }

                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.TextFGCol = new ColorType( value );
                }
                else
                {
                    this.mDeco.BarGraphDeco.BarFGCol = new ColorType( value );
                }

                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        [PrintAttribute( "Text background" )]
        [XmlIgnore]
        [Browsable( false )]
        public Color TextBackGround
        {
            // Reads BarBGCol for bar graph decos, matching where the setter writes.
            get => this.mDeco.AlphaNumDeco == null ? this.mDeco.BarGraphDeco.BarBGCol.ToColor() : this.mDeco.AlphaNumDeco.TextBGCol.ToColor();
            set
            {
                Color oldColor = TextBackGround;
                if ( oldColor == value )
                {
                    return;
                }
                if ( this.mDeco.AlphaNumDeco != null )
                {
                    this.mDeco.AlphaNumDeco.TextBGCol = new ColorType( value );
                }
                else
                {
                    this.mDeco.BarGraphDeco.BarBGCol = new ColorType( value );
                }
                if ( !IsDeserializing )
                {
                    changedBoxElementValue( this );
                    configurationChanged();
                }
            }
        }

        /// <summary>
        /// Specifies if upper limit is enabled for this value
        /// </summary>
        [Browsable( false )]
        [XmlAttribute]
        [DefaultValue( false )]
        public bool UseUpperLimit
        {
            get => this.mUseUpperLimit;
            // Enabling a limit only toggles this flag; the limit value and look live in
            // UpperLimitDeco, which SetFormatFromElement and setPropsFromNewLink manage
            // separately.
            set => SetValue( ref this.mUseUpperLimit, value, DeviceConfigPart.RecordingOrDisplayConfig, true );
        }

        /// <summary>
        /// Defines how the border is drawn when the used upper limit is reached
        /// </summary>
        [Browsable( false )]
        public DecoULType UpperLimitDeco
        {
            get => this.mUpperLimitDeco;
            // Replacing the whole limit deco goes through SetValue, but edits to its Limit inside
            // setPropsFromNewLink write the field directly without notification.
            set => SetValue( ref this.mUpperLimitDeco, value, DeviceConfigPart.RecordingOrDisplayConfig, true );
        }

        /// <summary>
        /// Specifies if lower limit is enabled for this value
        /// </summary>
        [Browsable( false )]
        [XmlAttribute]
        [DefaultValue( false )]
        public bool UseLowerLimit
        {
            get => this.mUseLowerLimit;
            set => SetValue( ref this.mUseLowerLimit, value, DeviceConfigPart.RecordingOrDisplayConfig, true );
        }

        /// <summary>
        /// Defines how the border is drawn when the lower limit is reached
        /// </summary>
        [Browsable( false )]
        public DecoULType LowerLimitDeco
        {
            get => this.mLowerLimitDeco;
            set => SetValue( ref this.mLowerLimitDeco, value, DeviceConfigPart.RecordingOrDisplayConfig, true );
        }

        /// <summary>
        /// The current value of this channel source display element.
        /// This value is also used to check if value supports element.
        /// </summary>
        [XmlAttribute]
        [DefaultValue( (string)null )]
        [Browsable( false )]
        public string Value
        {
            get => this.mValue;
            // Uses the SetValue overload without a DeviceConfigPart, unlike the deco and limit
            // properties.
            set => SetValue( ref this.mValue, value, false );
        }

        /// <summary>
        /// By default the displayed value comes from the linked channel; subclasses can override
        /// this to take the value from another channel.
        /// </summary>
        public virtual Channel getValueChannel() => LinkedChannel;

        /// <summary>
        /// Runs only for Linked actions whose source name differs from UsedSource, so relinking the
        /// same source keeps any limits and name the user edited. It records the new source,
        /// derives a unique element name from it and fills any missing limit decos from the
        /// alphanumeric element's defaults before setting the limits.
        /// </summary>
        private protected virtual void setPropsFromNewLink(IDragDropChannelType linkedElement, LinkAction action )
        {
            if ( action != LinkAction.Pasted && UsedSource != linkedElement.Name )
            {
                UsedSource = linkedElement.Name;
                mName = GetValidName( linkedElement.Name, Parent );

                // use default decos when none are set yet
                if ( this.mLowerLimitDeco == null )
                {
                    this.mLowerLimitDeco = XmlDisplayAlphaNumericElement.mDefaultLowerDeco;
                }
                if ( this.mUpperLimitDeco == null )
                {
                    this.mUpperLimitDeco = XmlDisplayAlphaNumericElement.mDefaultUpperDeco;
                }

                // The limits follow the channel's range, narrowed to float: a channel with Min -10
                // and Max 150 gives a lower limit of -10f and an upper limit of 150f, regardless
                // of whether UseLowerLimit or UseUpperLimit is enabled.
                this.mLowerLimitDeco.Limit = (float)linkedElement.Min;
                this.mUpperLimitDeco.Limit = (float)linkedElement.Max;
            }
        }
    }
#pragma warning restore CA1036 // Overridde methods on comparable types
}
