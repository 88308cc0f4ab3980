/*
 * A menu function that carries an Entry record. The Entry's ID, Tag, Name and Tooltip round-trip
 * through the project XML as attributes of an Entry child element. Display output carries only the
 * Tag, as a single special_function Var. Equality follows Entry's own Equals.
 */
using System.Xml;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.FunctionLayer.BoxModel;
using TorleTo.Display.Menu.Controls;

using System.Xml.Serialization;


namespace TorleTo.Display.Menu.Functions
{
    [XmlInclude(typeof(Entry))]
    public sealed class MenuFunctionSpecialFunction : MenuFunction
    {
        public MenuFunctionSpecialFunction() { }

        public MenuFunctionSpecialFunction(Entry entry)
        {
            Entry = entry;
        }

        public override IEditControl EditControl { get { return EditControlCache.GetControl(typeof(EditControlSpecialFunction)); } }

        public override string XmlAttributeType { get { return "special_function"; } }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj is MenuFunctionSpecialFunction && Equals((MenuFunctionSpecialFunction)obj);
        }

        /// <summary>
        /// Returns 0 when Entry is null, which happens after the parameterless constructor or a read
        /// with no Entry child.
        /// </summary>
        public override int GetHashCode()
        {
            return Entry != null ? Entry.GetHashCode() : 0;
        }

        public override void SerializeTo(XmlTextWriter xmlTextWriter, int index)
        {
            // With no Entry, nothing is written for this function.
            if (Entry != null)
            {
                xmlTextWriter.WriteStartElement("Var");
                xmlTextWriter.WriteAttributeString("name", "special_function");
                xmlTextWriter.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                xmlTextWriter.WriteAttributeString("value", Entry.Tag);
                xmlTextWriter.WriteEndElement();
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            // The new Entry is assigned only when an Entry descendant is found. Otherwise Entry
            // keeps its current value, which is null for an instance made with the parameterless
            // constructor.
            var entry = new Entry();
            if (reader.ReadToDescendant("Entry"))
            {
                // TryParse leaves ID at 0 when the attribute is missing or not an integer.
                // GetAttribute gives null for a missing Tag, Name or Tooltip.
                int.TryParse(reader.GetAttribute("ID"), out entry.ID);
                entry.Tag = reader.GetAttribute("Tag");
                entry.Name = reader.GetAttribute("Name");
                entry.Tooltip = reader.GetAttribute("Tooltip");
                Entry = entry;
                // Skip moves past the Entry element so that ReadEndElement next consumes the
                // wrapper element's end tag.
                reader.Skip();
            }
            reader.ReadEndElement();
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Entry must be non-null here, because its members are read without a check.
            writer.WriteStartElement("Entry");

            writer.WriteAttributeString("ID", Entry.ID.ToString());
            writer.WriteAttributeString("Tag", Entry.Tag);
            writer.WriteAttributeString("Name", Entry.Name);
            writer.WriteAttributeString("Tooltip", Entry.Tooltip);

            writer.WriteEndElement();
        }

        public override MenuFunction GetDefaultInstance()
        {
            // Unlike the parameterless constructor, this gives a non-null Entry, so both
            // SerializeTo and WriteXml have an Entry to write.
            return new MenuFunctionSpecialFunction(new Entry());
        }

        public override string ToString()
        {
            return App.Properties.Resources.strDisplayMenuFunctionSpecialEvent;
        }

        public Entry Entry { get; private set; }

        private bool Equals(MenuFunctionSpecialFunction other)
        {
            // object.Equals treats two null Entries as equal and otherwise defers to Entry's
            // Equals.
            return object.Equals(Entry, other.Entry);
        }
    }
}
