/*
 * Describes one menu entry: a MenuFunction, display-format settings, and a ChannelToDisplay child
 * that names the channel shown with it. SerializeTo writes a MenuElement XML element with idx and
 * the function's type. Only when a channel is set does it add displayType, decimals and a ChInput
 * channel. Then it writes a text Var holding the item name and lets the function append its own
 * content before closing the element. Elements added from an item's context menu go into its
 * parent MenuPage.
 */
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using static RaceCon.Model.DisplayElements.XmlDisplayAlphaNumericElement;

namespace RaceCon.Model
{
    public sealed class MenuItem : MenuElement
    {
        public static string getDisplayTypeName()
        {
            // Returns the class name "MenuItem", not a resource string.
            return typeof(MenuItem).Name;
        }

        // Private members
        private MenuFunction function;
        private UserDisplayMode displayType;
        private int decimalCount;

        #region Constructors

        public MenuItem()
        {
        }

        /// <summary>
        /// The ChannelToDisplay child is created only here. An item made with the parameterless
        /// constructor has no such child unless one is added elsewhere; its ChannelToDisplay getter
        /// then returns null and its setter does nothing.
        /// </summary>
        public MenuItem(string name, MenuFunction function) : base(name)
        {
            this.function = function;

            AddBoxElement(new BoxElement[] { new ChannelToDisplay() }, false, -1);
        }

        #endregion

        internal override void SerializeTo(IList<IConfigurationFileBuilder.LocationInfo> files, XmlWriter tw, int index,
            bool onlyForChecksum)
        {
            tw.WriteStartElement("MenuElement");
            tw.WriteAttributeString("idx", index.ToString());
            // Requires function to be set, because it supplies both the type attribute and the
            // trailing content written below.
            tw.WriteAttributeString("type", function.XmlAttributeType);
            var chTD = getDirectBoxElement<ChannelToDisplay>();
            // XmlWriter accepts attributes only before any child content. That is why displayType
            // and decimals are written ahead of the ChInput channel and the Var element.
            if (chTD != null && chTD.Channel != null)
            {
                tw.WriteAttributeString("displayType", displayType.ToString());
                tw.WriteAttributeString("decimals", decimalCount.ToString());
                chTD.Channel.SerializeChannel(tw, "ChInput");
            }

            // The item's own name is exported as a STRING variable named "text".
            tw.WriteStartElement("Var");
            tw.WriteAttributeString("name", "text");
            tw.WriteAttributeString("type", DisplayDataType.STRING.ToString());
            tw.WriteAttributeString("value", Name);
            tw.WriteEndElement();
            function.SerializeTo(tw, index);
            tw.WriteEndElement();
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.menuItem_16x;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.menuItem_32x;
        }

        private protected override BoxElement GetNewMenuElementParent()
        {
            return getParent<MenuPage>();
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #region Properties

        /// <summary>
        /// Each of the three XmlElement attributes maps a MenuFunction subtype to its own element
        /// name. The element name written therefore records the concrete class, and deserialization
        /// restores that class.
        /// </summary>
        [XmlElement("FunctionLabel", typeof(MenuFunctionLabel))]
        [XmlElement("FunctionTriggerEvent", typeof(MenuFunctionTriggerEvent))]
        [XmlElement("FunctionSpecialFunction", typeof(MenuFunctionSpecialFunction))]
        public MenuFunction Function
        {
            get => function;
            set => SetValue(ref function, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
        }

        [Browsable(false)]
        [XmlIgnore]
        [Print("Channel to display")]
        public Channel ChannelToDisplay
        {
            get => getDirectBoxElement<ChannelToDisplay>()?.Channel;
            set
            {
                // Returns without notifying anything when the item has no ChannelToDisplay child.
                var channel = getDirectBoxElement<ChannelToDisplay>();
                if (channel == null) return;

                channel.Channel = value;
                // After writing to the child, raises value, device-configuration and configuration
                // change notifications on this item.
                changedBoxElementValue(new BoxElement[] { this });
                deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
                configurationChanged();
            }
        }

        [Browsable(false)]
        [XmlAttribute]
        [Print("Channel type")]
        [TypeConverter(typeof(EnumDesc))]
        public UserDisplayMode DisplayType
        {
            get => displayType;
            set => SetValue(ref displayType, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
        }

        [Browsable(false)]
        [XmlAttribute]
        [Print("Decimal count")]
        public int DecimalCount
        {
            get => decimalCount;
            set => SetValue(ref decimalCount, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
        }

        #endregion
    }
}
