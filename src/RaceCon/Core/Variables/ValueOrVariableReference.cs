/*
 * Holds either an explicit double or a reference to a ChannelVariable. A reference is either held
 * directly, when created through Reference, or stored as an identifier read from XML. That
 * identifier is resolved on each access against the SimpleReference children of the Parent
 * supplied by EnsureInitialized. XML holds just the number or the identifier as element text, and
 * implicit conversions to and from double use the explicit value or the variable's Initial value.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.Core.Variables
{
    /// <summary>
    /// This class encapsulates a value which can either be an explicit number or a reference to a ChannelVariable.
    /// </summary>
    public class ValueOrVariableReference : IXmlSerializable
    {
        /// <summary>
        /// Decides which side is meaningful: explicitValue, or the variable and identifier.
        /// </summary>
        public bool IsExplicit { get; private set; }

        private double explicitValue;
        /// <summary>
        /// Set only by Reference; when present, it takes precedence over lookup by identifier.
        /// </summary>
        private ChannelVariable variable;

        public string VariableReferenceIdentifier { get; private set; }
        public BoxElement Parent { get; private set; }

        private ValueOrVariableReference()
        {
        }

        /// <summary>
        /// After ReadXml, this must be called before a reference can resolve; without a Parent,
        /// lookup returns null.
        /// </summary>
        public void EnsureInitialized(BoxElement parent, string variableReferenceIdentifier)
        {
            Parent = parent;
            VariableReferenceIdentifier = variableReferenceIdentifier;
        }

        public double GetExplicitValueOrVariableInitialValue()
        {
            // A reference that does not resolve yields 0.
            return IsExplicit ? explicitValue : (GetChannelVariableOrNullIfExplicit()?.Initial ?? 0);
        }

        public SimpleReference GetChannelVariableReference()
        {
            if (VariableReferenceIdentifier != null)
            {
                var parent = Parent;
                // Picks the first SimpleReference child whose Name equals the identifier; returns
                // null when there is no parent or no match.
                return parent?.ChildElements.OfType<SimpleReference>().FirstOrDefault(cv => cv.Name == VariableReferenceIdentifier);
            }

            return null;
        }

        public ChannelVariable GetChannelVariableOrNullIfExplicit()
        {
            if (IsExplicit)
            {
                return null;
            }

            // The directly held variable wins; otherwise the named reference's linked element is
            // used.
            return variable ?? GetChannelVariableReference()?.getLinkedElement<ChannelVariable>();
        }

        public object GetExplicitValueOrChannelVariable()
        {
            // Returns a boxed double for explicit values, and otherwise the resolved
            // ChannelVariable, which may be null.
            return IsExplicit ? GetExplicitValueOrVariableInitialValue() : (object)GetChannelVariableOrNullIfExplicit();
        }

        public static ValueOrVariableReference ExplicitValue(double explicitValue = 0.0)
        {
            return new ValueOrVariableReference()
            {
                IsExplicit = true,
                explicitValue = explicitValue
            };
        }

        public static ValueOrVariableReference Reference(ChannelVariable variable)
        {
            return new ValueOrVariableReference()
            {
                variable = variable,
                IsExplicit = false
            };
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var text = reader.ReadElementContentAsString();
            // Text that Parsers.TryParse accepts becomes explicit and anything else becomes an
            // identifier. For example, "12.5" gives explicit 12.5, while "Gain" gives a reference
            // named Gain.
            if (Parsers.TryParse(text, out double value))
            {
                explicitValue = value;
                IsExplicit = true;
            }
            else
            {
                VariableReferenceIdentifier = text;
                IsExplicit = false;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (IsExplicit)
            {
                writer.WriteValue(explicitValue);
            }
            else
            {
                // Only the identifier is written, so a reference survives a save and reload only
                // through its identifier.
                writer.WriteValue(VariableReferenceIdentifier);
            }
        }

        bool Equals(ValueOrVariableReference other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two explicit values compare as doubles, and two references compare by their resolved
            // variables, so two unresolved references are equal. A mix of the two is never equal.
            if (IsExplicit && other.IsExplicit)
            {
                return explicitValue.Equals(other.explicitValue);
            }

            if (IsExplicit == false && other.IsExplicit == false)
            {
                return GetChannelVariableOrNullIfExplicit() == other.GetChannelVariableOrNullIfExplicit();
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ValueOrVariableReference)obj);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, whose result depends on variables
            // resolved at call time; as a cost, all instances share one hash bucket.
            return 0;
        }

        public static bool operator ==(ValueOrVariableReference left, ValueOrVariableReference right)
        {
            // Calls the static object.Equals, which handles null and identical operands before
            // using the override.
            return Equals(left, right);
        }

        public static bool operator !=(ValueOrVariableReference left, ValueOrVariableReference right)
        {
            return !Equals(left, right);
        }

        public static implicit operator double(ValueOrVariableReference x)
        {
            // A null reference converts to 0.
            return x?.GetExplicitValueOrVariableInitialValue() ?? 0;
        }

        public static implicit operator ValueOrVariableReference(double v)
        {
            return new ValueOrVariableReference()
            {
                IsExplicit = true,
                explicitValue = v
            };
        }

        public static explicit operator decimal(ValueOrVariableReference x)
        {
            // Converts through double, so the explicit double-to-decimal conversion applies and
            // throws OverflowException for NaN, infinity or values beyond decimal's range.
            return x == null ? 0 : (decimal)(double)x;
        }
    }

    public static class VariableExtensions
    {
        /// <summary>
        /// Decimal and double become explicit values, and a ChannelVariable becomes a reference.
        /// Anything else, such as an int or null, returns null.
        /// </summary>
        public static ValueOrVariableReference ToValueOrVariableReference(this object o)
        {
            var value = o switch
            {
                decimal dec => Convert.ToDouble(dec),
                double d => d,
                _ => (double?)null
            };

            if (value != null)
            {
                return ValueOrVariableReference.ExplicitValue(value.Value);
            }

            if (o is ChannelVariable variable)
            {
                return ValueOrVariableReference.Reference(variable);
            }

            return null;
        }
    }
}
