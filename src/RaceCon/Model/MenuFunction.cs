/*
 * MenuFunction is the base for the function a menu item carries. Each subclass reads and writes
 * itself through IXmlSerializable, names its type with XmlAttributeType, and may add display-side
 * Var elements in SerializeTo, which by default writes nothing. MenuFunctionLabel holds plain
 * text, compares by that text and writes no Var.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using AppResources = App.Properties.Resources;

namespace RaceCon.Model
{
    public abstract class MenuFunction : IXmlSerializable
    {
        public abstract void ReadXml(XmlReader reader);

        public abstract void WriteXml(XmlWriter writer);
        public abstract string XmlAttributeType { get; }

        /// <summary>
        /// Returns a fresh instance of the same kind with its starting value.
        /// </summary>
        public abstract MenuFunction GetDefaultInstance();

        internal virtual void SerializeTo(XmlWriter tw, int index) { }

        /// <summary>
        /// Returns null, as IXmlSerializable implementations normally do.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
    }

    public sealed class MenuFunctionLabel : MenuFunction
    {
        public string Value { get; set; }

        public MenuFunctionLabel() { }

        public MenuFunctionLabel(string value)
        {
            Value = value;
        }

        public override string XmlAttributeType => "label";

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Two labels are equal when their texts match; no other MenuFunction type is ever
            // equal to a label.
            return obj is MenuFunctionLabel && Equals((MenuFunctionLabel)obj);
        }

        public override int GetHashCode()
        {
            // Matches Equals; a null text hashes to 0.
            return Value?.GetHashCode() ?? 0;
        }

        public override void ReadXml(XmlReader reader)
        {
            // Reads the text of the current element and consumes its end tag; if the reader is not
            // on an element, Value stays unchanged.
            if (reader.MoveToContent() == XmlNodeType.Element)
            {
                Value = reader.ReadElementContentAsString();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // A null text is written as an empty string, so after a round trip Value is "" rather
            // than null.
            writer.WriteValue(Value ?? String.Empty);
        }

        public override MenuFunction GetDefaultInstance()
        {
            return new MenuFunctionLabel(AppResources.strMnuFncDefault);
        }

        public override string ToString()
        {
            return AppResources.strMnuLbl;
        }

        private bool Equals(MenuFunctionLabel other)
        {
            return string.Equals(Value, other.Value);
        }
    }
}
