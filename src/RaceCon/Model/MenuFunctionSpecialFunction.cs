/*
 * Defines a menu function that refers to an Entry with ID, Tag, Name and Tooltip. In project XML
 * it is stored as a child Entry element with those four attributes. In display XML it becomes a
 * single special_function Var holding only the Tag. Equality and hashing go through the Entry's
 * own Equals and GetHashCode.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.FunctionLayer.BoxModel;
using AppResources = App.Properties.Resources;

namespace RaceCon.Model
{
    [XmlInclude(typeof(Entry))]
    public sealed class MenuFunctionSpecialFunction : MenuFunction
    {
        /// <summary>
        /// Set only by the constructor or by ReadXml.
        /// </summary>
        public Entry Entry { get; private set; }

        public MenuFunctionSpecialFunction() { }

        public MenuFunctionSpecialFunction(Entry entry)
        {
            Entry = entry;
        }

        public override string XmlAttributeType => "special_function";

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is MenuFunctionSpecialFunction && Equals((MenuFunctionSpecialFunction)obj);
        }

        public override int GetHashCode()
        {
            // A missing Entry hashes to 0.
            return ((object)Entry)?.GetHashCode() ?? 0;
        }

        internal override void SerializeTo(XmlWriter tw, int index)
        {
            // Nothing is written when no Entry is set.
            if (Entry != null)
            {
                tw.WriteStartElement("Var");
                tw.WriteAttributeString("name", "special_function");
                tw.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                tw.WriteAttributeString("value", Entry.Tag);
                tw.WriteEndElement();
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            Entry entry = new Entry();

            // Reads the first Entry descendant. A missing or non-numeric ID becomes 0, because
            // TryParse yields 0 on failure ("abc" gives 0), and missing attributes become null. If
            // no Entry element is found, the reader stops at the wrapper's end tag and the Entry
            // property keeps its previous value.
            if (reader.ReadToDescendant("Entry"))
            {
                int.TryParse(reader.GetAttribute("ID"), out int id);
                entry.ID = id;
                entry.Tag = reader.GetAttribute("Tag");
                entry.Name = reader.GetAttribute("Name");
                entry.Tooltip = reader.GetAttribute("Tooltip");
                Entry = entry;
                reader.Skip();
            }

            // Consumes the wrapper element's end tag, so the reader ends up after this function.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Expects Entry to be set, since its ID is read directly.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Entry");
            writer.WriteAttributeString("ID", Entry.ID.ToString());
            writer.WriteAttributeString("Tag", Entry.Tag);
            writer.WriteAttributeString("Name", Entry.Name);
            writer.WriteAttributeString("Tooltip", Entry.Tooltip);
            writer.WriteEndElement();
        }

        public override MenuFunction GetDefaultInstance()
        {
            // The default wraps a new Entry with default field values.
            return new MenuFunctionSpecialFunction(new Entry());
        }

        public override string ToString()
        {
            return AppResources.strMnuFnc;
        }

        private bool Equals(MenuFunctionSpecialFunction other)
        {
            return object.Equals(Entry, other.Entry);
        }
    }
}
