/*
 * A leaf of the display menu: a text, the MenuFunction it runs, and an optional channel whose
 * value it shows with a display mode and decimal count. The channel lives in a ChannelToDisplay
 * child element. The named constructor creates that child, but the parameterless one does not, and
 * the ChannelToDisplay setter does nothing without it. SerializeTo writes the item as one
 * MenuElement node for display output, and the function appends its own Var nodes inside that
 * node.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TorleTo.Display.Menu.Functions;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Displays.Direktanzeige;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using TextInfo = System.Globalization.TextInfo;

namespace TorleTo.Display.Menu
{
    public sealed class MenuItem : MenuElement, IDisplayXmlWriter
    {
        private string name;
        private MenuFunction function;
        private XmlDisplayAlphaNumericElement.UserDisplayMode displayType;
        private int decimalCount;

        public MenuItem() {}

        public MenuItem(string name, MenuFunction function)
            : this()
        {
            this.name = name;
            this.function = function;
            AddBoxElement(new ChannelToDisplay(), false, -1);
        }

        public void SerializeTo(XmlTextWriter xmlTextWriter, int index)
        {
            xmlTextWriter.WriteStartElement("MenuElement");

            // idx is the index the caller passes in.
            xmlTextWriter.WriteAttributeString("idx", index.ToString());
            xmlTextWriter.WriteAttributeString("type", function.XmlAttributeType);

            var channelToDisplay = getDirectBoxElement<ChannelToDisplay>();
            // displayType and decimals are written only when a channel is set. They must come
            // before ChInput, because an XmlWriter accepts attributes only ahead of an element's
            // content.
            if (channelToDisplay != null && channelToDisplay.Channel != null)
            {
                xmlTextWriter.WriteAttributeString("displayType", displayType.ToString());
                xmlTextWriter.WriteAttributeString("decimals", decimalCount.ToString());
                channelToDisplay.Channel.SerializeChannel(xmlTextWriter, "ChInput", false);
            }
            xmlTextWriter.WriteStartElement("Var");
            xmlTextWriter.WriteAttributeString("name", "text");
            xmlTextWriter.WriteAttributeString("type", DisplayDataType.STRING.ToString());
            xmlTextWriter.WriteAttributeString("value", name);
            xmlTextWriter.WriteEndElement();

            // Written before the closing tag, so the function's Vars nest inside this item's
            // MenuElement.
            function.SerializeTo(xmlTextWriter, index);

            xmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// Requires a MenuPage parent, or the cast throws. Example: a root page has Level 0, a page
        /// inside it has Level 1, and an item in that inner page has Level 2.
        /// </summary>
        public override int Level { get { return ((MenuPage)Parent).Level + 1; } }

        public override string Name
        {
            get
            {
                return
                    name;
            }
            set
            {
                // An unchanged value raises no notifications. While deserializing, the field is
                // set without notifying.
                if (!Equals(name, value))
                {
                    name = value;
                    if (!IsDeserializing)
                    {
                        changedBoxElementName(this);
                        deviceConfigurationChanged(DeviceConfigPart.None);
                        configurationChanged();
                    }
                }
            }
        }

        public override BoxElementType BoxElementType { get { return BoxElementType.MenuItem; } }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override VisibilityType getVisibilityType()
        {
            return VisibilityType.None;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.menuItem_16x;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.menuItem_16x;
        }

        protected override BoxElement GetNewMenuElementParent()
        {
            // Pages and items added from an item's context menu go under the item's MenuPage,
            // becoming siblings of this item.
            return getParent<MenuPage>();
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// XmlSerializer picks the element name from the runtime subtype. For example, a
        /// MenuFunctionTriggerEvent is written as FunctionTriggerEvent, and that subtype's ReadXml
        /// and WriteXml then handle the contents.
        /// </summary>
        [XmlElement("FunctionLabel", typeof(MenuFunctionLabel))]
        [XmlElement("FunctionTriggerEvent", typeof(MenuFunctionTriggerEvent))]
        [XmlElement("FunctionSpecialFunction", typeof(MenuFunctionSpecialFunction))]
        public MenuFunction Function
        {
            get { return function; }
            set
            {
                // SetValue's result is used as the changed flag. The setter returns early when
                // nothing changed or while deserializing, and otherwise raises
                // configurationChanged.
                if (!SetValue(ref function, value, DeviceConfigPart.None, false) || IsDeserializing)
                    return;

                configurationChanged();
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Print("Channel to display")]
        public Channel ChannelToDisplay
        {
            get { return getDirectBoxElement<ChannelToDisplay>()?.Channel; }
            set
            {
                var channelToDisplay = getDirectBoxElement<ChannelToDisplay>();
                // Does nothing when the item has no ChannelToDisplay child. Unlike Name, this
                // setter notifies even for an unchanged value and during deserialization.
                if (channelToDisplay != null)
                {
                    channelToDisplay.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
                    configurationChanged();
                }
            }
        }

        [XmlAttribute]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        [Print("Channel type")]
        public XmlDisplayAlphaNumericElement.UserDisplayMode DisplayType
        {
            get { return displayType; }
            // Change detection and notification go through SetValue, tagged
            // RecordingOrDisplayConfig. DecimalCount uses the same call.
            set { SetValue(ref displayType, value, DeviceConfigPart.RecordingOrDisplayConfig, true); }
        }

        [XmlAttribute]
        [Browsable(false)]
        [Print("Decimal count")]
        public int DecimalCount
        {
            get { return decimalCount; }
            set { SetValue(ref decimalCount, value, DeviceConfigPart.RecordingOrDisplayConfig, true); }
        }
    }
}
