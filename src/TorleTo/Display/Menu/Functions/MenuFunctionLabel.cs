/*
 * A menu function that only carries a text Value. Value round-trips through the project XML as the
 * element's text content. SerializeTo writes nothing, so display output for a label item holds
 * only the item's own text Var. Equality and hashing both follow Value, null included.
 */
using System.Xml;
using RaceCon.Model;
using RaceCon.FunctionLayer.BoxModel;
using TorleTo.Display.Menu.Controls;

using System.Xml.Serialization;


namespace TorleTo.Display.Menu.Functions
{
    public sealed class MenuFunctionLabel : MenuFunction
    {
        public MenuFunctionLabel() {}

        public MenuFunctionLabel(string value)
        {
            Value = value;
        }

        public override IEditControl EditControl { get { return EditControlCache.GetControl(typeof(EditControlLabel)); } }
        public override string XmlAttributeType { get { return "label"; } }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Checks the exact type first, then compares Value ordinally, so two labels whose
            // Value is null are equal.
            return obj is MenuFunctionLabel && Equals((MenuFunctionLabel)obj);
        }

        public override int GetHashCode()
        {
            return (Value != null ? Value.GetHashCode() : 0);
        }


        public override void SerializeTo(XmlTextWriter xmlTextWriter, int index)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            // MoveToContent advances to the element, and ReadElementContentAsString then consumes
            // it through its end tag. If the reader is not on an element, Value keeps what it
            // held.
            if (reader.MoveToContent() == XmlNodeType.Element)
                Value = reader.ReadElementContentAsString();
        }

        public override void WriteXml(XmlWriter writer)
        {
            // A null Value is written as empty text, so it reads back as an empty string rather
            // than null.
            writer.WriteValue(Value ?? string.Empty);
        }

        public override MenuFunction GetDefaultInstance()
        {
            return new MenuFunctionLabel(App.Properties.Resources.strFunctionLabelDefaultValue);
        }

        public override string ToString()
        {
            return App.Properties.Resources.strDisplayMenuFunctionLabel;
        }

        public string Value { get; set; }

        private bool Equals(MenuFunctionLabel other)
        {
            return string.Equals(Value, other.Value);
        }
    }
}
