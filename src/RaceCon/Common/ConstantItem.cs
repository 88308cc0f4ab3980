/*
 * Holds a named float constant and converts it to and from XML as one ConstantItem element
 * carrying Name and Value attributes. WriteXmlProperties opens the element and delegates the
 * attributes to WriteXmlAttributes, while ReadXmlProperties takes an existing node and fills both
 * properties through ReadXmlAttributes. Problems are logged through RcLogger rather than thrown,
 * and reading reports success as a bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

namespace RaceCon.Common
{
    /// <summary>
    /// This class holds interesting informations for a constant.
    /// </summary>
    [CoverageExclude]
    public sealed class ConstantItem
    {
        #region Constructor

        public ConstantItem()
        {
        }

        public ConstantItem(string name, float value)
        {
            Name = name;
            Value = value;
        }
        #endregion
        #region Properties

        public string Name { get; private set; }

        public float Value { get; private set; }

        #endregion
        #region Methods
        #region IXmlSerializable Member

        private void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("Name",Name);
            // Invariant culture writes 1.5 as "1.5" rather than "1,5", matching the invariant
            // parse in ReadXmlAttributes.
            writer.WriteAttributeString("Value",Value.ToString(CultureInfo.InvariantCulture));
        }

        private bool ReadXmlAttributes(XmlNode node)
        {
            Name = node.GetAttributeValueWithFallback("Name");
            // A missing name is only logged; reading continues and can still succeed.
            if( string.IsNullOrEmpty(Name) )
            {
                RcLogger.Error(this,"Unable to parse the name for a constant item.");
            }

            // An absent Value attribute falls back to "0.0", giving 0, but a present empty
            // attribute yields "" and fails the parse.
            string value = node.GetAttributeValueWithFallback("Value","0.0");
            float val;
            if( !float.TryParse(value,NumberStyles.Any,CultureInfo.InvariantCulture,out val) )
            {
                RcLogger.Error(this,string.Format("Unable to parse the value \"{0}\" for the constant item \"{1}\" as float.",value,Name));
                // Name has already been overwritten here, while Value keeps its previous content.
                return false;
            }
            Value = val;

            return true;
        }

        public void WriteXmlProperties(XmlWriter writer)
        {
            if( writer == null )
            {
                RcLogger.Error(this,string.Format("Unable to serialize the ConstantItem \"{0}\", because no serializer instance was set.",Name));
                return;
            }

            writer.WriteStartElement("ConstantItem");
            WriteXmlAttributes(writer);
            writer.WriteEndElement();
        }

        public bool ReadXmlProperties(XmlNode node)
        {
            if( node == null )
            {
                RcLogger.Error(this,string.Format("Unable to deserialize the ConstantItem \"{0}\", because no serializer instance was set.",Name));
                return false;
            }

            // False comes only from a null node or an unparsable value.
            return ReadXmlAttributes(node);
        }

        #endregion IXmlSerializable Member
        #endregion Methods
    }
}
