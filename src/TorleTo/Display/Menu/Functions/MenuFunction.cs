/*
 * Base for the function a menu item runs, which is written two ways. Through IXmlSerializable it
 * goes into the project XML, where MenuItem picks the element name by subtype. Through SerializeTo
 * it goes into display output, where each subtype adds its own Var elements inside the item's
 * MenuElement node.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TorleTo.Display.Menu.Controls;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.FunctionLayer.BoxModel;







namespace TorleTo.Display.Menu.Functions
{
    #region MenuFunction
    public abstract class MenuFunction : IXmlSerializable, IDisplayXmlWriter
    {
        #region Serialize

        public XmlSchema GetSchema()
        {
            return null;
        }

        public abstract void SerializeTo(XmlTextWriter xmlTextWriter, int index);
        public abstract void ReadXml(XmlReader reader);
        public abstract void WriteXml(XmlWriter writer);

        #endregion

        /// <summary>
        /// MenuItem.SerializeTo writes this as the type attribute of its MenuElement node.
        /// </summary>
        public abstract string XmlAttributeType { get; }
        public abstract IEditControl EditControl { get; }
        /// <summary>
        /// Returns a new instance holding that subtype's starting values.
        /// </summary>
        public abstract MenuFunction GetDefaultInstance();
    }
    #endregion MenuFunction
}
