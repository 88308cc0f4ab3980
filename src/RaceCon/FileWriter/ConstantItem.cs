using Common.Logging;
using System.Globalization;
using System.Xml;
using RaceCon.Common;

namespace RaceCon.FileWriter
{
    /// <remarks>
    /// This class represents a constant with a name and a value.
    /// </remarks>
    [CoverageExclude]
    public sealed class ConstantItem
    {
        #region constructors

        /// <remarks>
        /// Constructs a new ConstantItem.
        /// </remarks>
        public ConstantItem()
        {
        }

        /// <remarks>
        /// Constructs a new ConstantItem with the given name and value.
        /// </remarks>
        /// <param name="name"> The constant's name.</param>
        /// <param name="value"> The constant's value.</param>
        public ConstantItem(string name, float value)
        {
            // No validation is done here: a null or empty name and any float, including NaN, are
            // stored as given.
            Name = name;
            Value = value;
        }

        #endregion

        #region properties

        /// <remarks>
        /// Constant's name.
        /// </remarks>
        public string Name { get; set; }

        /// <remarks>
        /// Constant's value.
        /// </remarks>
        public float Value { get; set; }

        #endregion

        #region private methods

        /// <remarks>
        /// Writes the constant's attributes as XML using the given xml writer.
        /// </remarks>
        /// <param name="writer"> The XML writer to be used to serialize the constant item.</param>
        private void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("Name", Name);
            // The invariant culture makes sure a decimal point is always written, so files load
            // the same way in any locale. For example, 1.5 is written as "1.5", not "1,5".
            writer.WriteAttributeString("Value", Value.ToString(CultureInfo.InvariantCulture));
        }

        /// <remarks>
        /// Reads the given XML node and sets the constant's attributes as read from it.
        /// </remarks>
        /// <param name="node"> The XML node to be used to deserialize the constant item.</param>
        /// <returns> True if deserialization succeeded, false otherwise.</returns>
        private bool ReadXmlAttributes(XmlNode node)
        {
            // A missing or empty name is only logged. Reading goes on, and the method can still
            // return true when the value parses.
            Name = node.GetAttributeValueWithFallback("Name", "");
            if (string.IsNullOrEmpty(Name))
            {
                RcLogger.Error(this, "Unable to parse the name for a constant item.");
            }
            // A missing Value attribute falls back to "0.0", which parses successfully, so the
            // item loads with 0.
            string valueString = node.GetAttributeValueWithFallback("Value", "0.0");
            // NumberStyles.Any also accepts thousands separators, currency symbols, exponents and
            // parentheses for negatives. For example, "1,000" parses as 1000.
            if (float.TryParse(valueString, NumberStyles.Any, CultureInfo.InvariantCulture, out var res))
            {
                Value = res;
                return true;
            }
            RcLogger.Error(this, $"Unable to parse the value \"{valueString}\" for the constant item \"{Name}\" as float.");
            // On failure, Name has already been overwritten, but Value keeps its previous value.
            return false;
        }

        #endregion

        #region public methods

        /// <remarks>
        /// Writes the constant's properties as XML using the given xml writer.
        /// </remarks>
        /// <param name="writer"> The XML writer to be used to serialize the constant item.</param>
        public void WriteXmlProperties(XmlWriter writer)
        {
            if (writer == null)
            {
                RcLogger.Error(this, $"Unable to serialize the ConstantItem \"{Name}\", because no serializer instance was set.");
                return;
            }
            // Each constant is written as an empty ConstantItem element with Name and Value
            // attributes.
            writer.WriteStartElement("ConstantItem");
            WriteXmlAttributes(writer);
            writer.WriteEndElement();
        }

        /// <remarks>
        /// Reads the given XML node and sets the constant's properties as read from it.
        /// </remarks>
        /// <param name="node"> The XML node to be used to deserialize the constant item.</param>
        /// <returns> True if deserialization succeeded, false otherwise.</returns>
        public bool ReadXmlProperties(XmlNode node)
        {
            if (node == null)
            {
                // Name here is whatever the item already held, usually null for a new item.
                RcLogger.Error(this, $"Unable to deserialize the ConstantItem \"{Name}\", because no serializer instance was set.");
                return false;
            }
            return ReadXmlAttributes(node);
        }

        #endregion
    }
}
