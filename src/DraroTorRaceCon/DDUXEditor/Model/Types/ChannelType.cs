/*
 * Wraps a reference to a channel by its sId: the Channel is fetched lazily from BoxElement.mBox on
 * the first read of ChannelReference and then cached, and address, mask, data type, six
 * coefficients, limits, decimals and name are read through it, falling back to zero or empty when
 * nothing resolves. Equality, ordering and hashing use LinkId alone. VTab fills the nested
 * VTabData table from the A2L compu method when there is a verbal one, else from the channel's own
 * verbal data.
 */
using System;
using System.Collections.Generic;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.Signals;
using Convert = System.Convert;

namespace DraroTorRaceCon.DDUXEditor.Model.Types
{
    public class ChannelType : IEquatable<ChannelType>, IComparable, IComparable<ChannelType>
    {
        /// <summary>
        /// Value type for one verbal table; ordering compares Name, DefaultValue and Unit only,
        /// while Equals also compares every dictionary entry, so two tables can compare as 0 yet be
        /// unequal.
        /// </summary>
        public struct VTabData : IComparable<VTabData>, IComparable
        {
            public VTabData(string name, string defaultValue, Dictionary<long, string> verbsDict, string unit) : this()
            {
                Name = name;
                DefaultValue = defaultValue;
                VerbsDict = verbsDict;
                Unit = unit;
            }

            /// <inheritdoc />
            public int CompareTo(object obj)
            {
                // A null object sorts first, so any table compares greater than null.
                if (obj == null)
                {
                    return 1;
                }

                if (!(obj is VTabData))
                {
                    throw new ArgumentException("Object must be of type VTabData");
                }

                return CompareTo((VTabData)obj);
            }

            /// <inheritdoc />
            public int CompareTo(VTabData other)
            {
                // Ordinal comparison by character code: "Gear" sorts before "gear" because 'G'
                // (71) is below 'g' (103).
                var result = string.Compare(Name, other.Name, StringComparison.Ordinal);
                if (result != 0)
                {
                    return result;
                }

                result = string.Compare(DefaultValue, other.DefaultValue, StringComparison.Ordinal);
                if (result != 0)
                {
                    return result;
                }

                return string.Compare(Unit, other.Unit, StringComparison.Ordinal);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                return obj is VTabData data && Equals(data);
            }

            public override int GetHashCode()
            {
                // Hash uses the dictionary's entry count, not its reference, so tables with equal
                // contents held in different dictionaries land in the same bucket.
                unchecked
                {
                    var hashCode = (Name != null ? Name.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (DefaultValue != null ? DefaultValue.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (VerbsDict != null ? VerbsDict.Count : 0);
                    hashCode = (hashCode * 397) ^ (Unit != null ? Unit.GetHashCode() : 0);
                    return hashCode;
                }
            }

            public string Name { get; }
            public string DefaultValue { get; }
            public Dictionary<long, string> VerbsDict { get; }
            public string Unit { get; }
            /// <summary>
            /// True for default(VTabData), which VTab returns when the channel has no verbal
            /// conversion.
            /// </summary>
            public bool IsEmpty => string.IsNullOrEmpty(Name);

            public bool Equals(VTabData other)
            {
                // Static string.Equals is ordinal and treats two nulls as equal; these cheap field
                // checks reject a mismatch before any dictionary is walked.
                if (!string.Equals(Name, other.Name) || !string.Equals(DefaultValue, other.DefaultValue) || !string.Equals(Unit, other.Unit))
                {
                    return false;
                }

                var otherDict = other.VerbsDict;
                var dict = VerbsDict;
                // The same dictionary instance, or both null, needs no walk.
                if (ReferenceEquals(dict, otherDict))
                {
                    return true;
                }

                // Exactly one null, or a different entry count, cannot match.
                if (dict == null || otherDict == null || dict.Count != otherDict.Count)
                {
                    return false;
                }

                // All keys are checked first so the indexer in the next loop cannot throw
                // KeyNotFoundException.
                foreach (var key in dict.Keys)
                {
                    if (!otherDict.ContainsKey(key))
                    {
                        return false;
                    }
                }

                foreach (var keyValuePair in dict)
                {
                    // Values compare ordinally: {0:"Off",1:"On"} and {0:"Off",1:"ON"} are unequal.
                    if (!string.Equals(keyValuePair.Value, otherDict[keyValuePair.Key]))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public static readonly ChannelType Empty = new ChannelType();
        /// <summary>
        /// Cached channel; null until ChannelReference resolves it, or set directly by the public
        /// constructor.
        /// </summary>
        Channel RefChannel;

        
        public ChannelType(Channel refChannel)
        {
            // A null channel leaves LinkId at sId.Empty, so ChannelReference never attempts a
            // lookup.
            LinkId         = refChannel?.Id ?? sId.Empty;
            this.RefChannel = refChannel;
        }

        /// <summary>
        /// Only the id is known here; the channel is fetched on the first read of ChannelReference.
        /// </summary>
        internal ChannelType(sId id)
        {
            LinkId = id;
        }

        private ChannelType() { }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (!(obj is ChannelType))
            {
                throw new ArgumentException("Object must be of type ChannelType");
            }

            return CompareTo((ChannelType)obj);
        }

        /// <inheritdoc />
        public int CompareTo(ChannelType other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            // Order and identity come from LinkId only, so two wrappers for the same id match
            // whether or not either has resolved its channel.
            return LinkId.CompareTo(other.LinkId);
        }

        /// <inheritdoc />
        public bool Equals(ChannelType other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(LinkId, other.LinkId);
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

            // An exact type match is required, so an instance of a derived type never equals a
            // ChannelType.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ChannelType)obj);
        }

        public override int GetHashCode()
        {
            return LinkId.GetHashCode();
        }

        public override string ToString()
        {
            // Uses the channel's plain Name, not the cached A2L name that the Name property
            // returns, and gives an empty string when no channel resolves.
            return ChannelReference?.Name ?? string.Empty;
        }

        public VTabData VTab
        {
            get
            {
                // A verbal A2L compu method takes precedence; its entries are copied into a new
                // dictionary and its unit is kept.
                if (A2LChannel?.getA2LCompuMethod() is A2LCompuMethodVerbal convert)
                {
                    return new VTabData(A2LChannel.GetVerbalDictionaryKey(), convert.DefaultValue, new Dictionary<long, string>(convert.VerbsDict), convert.Unit);
                }

                // Otherwise the channel's own verbal table is used with an empty unit, and with no
                // verbal conversion the result is default(VTabData), whose IsEmpty is true.
                return ChannelReference != null && ChannelReference.isVerbalConversion() ? new VTabData(ChannelReference.GetVerbalDictionaryKey(), ChannelReference.GetVerbalDictionaryDefaultValue(), ChannelReference.getVerbalDict(), string.Empty) : new VTabData();
            }
        }

        /// <summary>
        /// Each accessor here returns 0 when no channel resolves.
        /// </summary>
        public uint Address => ChannelReference?.Address ?? 0;
        public uint Mask => (uint)(ChannelReference?.getBitmask() ?? 0);
        public DataTypes DataType => ChannelReference?.DataType ?? 0;
        /// <summary>
        /// Reads Coeffs indices 0 to 5, so a resolved channel needs at least six coefficients.
        /// </summary>
        public double QuantA => ChannelReference?.Coeffs[0] ?? 0;
        public double QuantB => ChannelReference?.Coeffs[1] ?? 0;
        public double QuantC => ChannelReference?.Coeffs[2] ?? 0;
        public double QuantD => ChannelReference?.Coeffs[3] ?? 0;
        public double QuantE => ChannelReference?.Coeffs[4] ?? 0;
        public double QuantF => ChannelReference?.Coeffs[5] ?? 0;
        /// <summary>
        /// When the left side is null, the limit comes from the data type's range; with no channel
        /// at all that is the range of DataTypes value 0.
        /// </summary>
        public double Min => ChannelReference?.Min ?? (ChannelReference?.DataType ?? 0).GetMinValue();
        public double Max => ChannelReference?.Max ?? (ChannelReference?.DataType ?? 0).GetMaxValue();
        /// <summary>
        /// Convert.ToByte gives 0 when no channel resolves and throws OverflowException for counts
        /// above 255.
        /// </summary>
        public byte DecimalPlaces => Convert.ToByte(ChannelReference?.getFormatValueDecimalCount());

        public string Name
        {
            get
            {
                // ChannelA2L names come from the vehicle's A2L name cache; other channels give
                // their own Name, and a missing channel gives null.
                return ChannelReference is ChannelA2L ch ? ch.getVehicle().GetA2lNameFromCache(ChannelReference) : ChannelReference?.Name;
            }
        }

        /// <summary>
        /// Private setter because ChannelReference clears it when the id no longer resolves.
        /// </summary>
        public sId LinkId { get; private set; }
        /// <summary>
        /// Needs the channel to resolve to a ChannelA2L, since A2LChannel is null otherwise.
        /// </summary>
        public string A2LChannelName => A2LChannel.A2LName;
        internal Channel ChannelReference
        {
            get
            {
                // Lookup is skipped while BoxElement.IsDeserializing is set, returning null
                // without touching LinkId so a later read retries; once found, the channel is
                // cached and not fetched again.
                if (RefChannel == null && LinkId != sId.Empty && !BoxElement.IsDeserializing)
                {
                    RefChannel = BoxElement.mBox.getBoxElement(LinkId) as Channel;
                    // A failed lookup resets LinkId to sId.Empty, so later reads stop retrying and
                    // the wrapper then equals, and hashes like, any other empty reference.
                    if (RefChannel == null)
                    {
                        LinkId = sId.Empty;
                    }
                }

                return RefChannel;
            }
        }
        ChannelA2L A2LChannel => ChannelReference as ChannelA2L;
    }
}
