/*
 * Replaces an enum with a flag set of up to 128 bits held in two ulong words, so element kinds can
 * be named, combined and tested. Each public static field is one named value with a single bit
 * set, and the & and | operators build a new instance from the words of both operands without
 * changing either. Equality and hashing look only at the two words, so a combined value equals a
 * named one exactly when their bits match. ToString and GetDescription find names by reflecting
 * over the public static fields, so a new field of this type appears in their output with no
 * further change.
 */
using System;
using System.Linq;

namespace RaceCon.Model
{
    /// <summary>
    /// BoxElement type identifier.
    /// 
    /// Can be extended by common bit-shifting of the two member attributes:
    /// e.g.
    /// BoxElementType measurement_cycle = BoxElementType.MeasurementElement | BoxElementType.MeasurementPage;
    /// </summary>
    public sealed class BoxElementType : IEquatable<BoxElementType>
    {
        #region Equality Members
        /// <summary>
        /// Two values are equal only when all 128 flag bits match.
        /// </summary>
        public bool Equals(BoxElementType other)
        {
            // A null other returns false before either word is read. Equal references need no
            // separate case, because they always have equal words.
            return other != null &&
                flags0 == other.flags0 &&
                flags1 == other.flags1;
        }

        /// <summary>
        /// A non-BoxElementType object becomes null through the as cast, so it compares unequal
        /// instead of throwing.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as BoxElementType);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-add wrap silently instead of throwing when the build has
            // overflow checking switched on.
            unchecked
            {
                // Both words go through the same seed-and-multiplier steps, so equal words always
                // give equal hashes, as Equals requires. Order matters: a value with only flags1
                // set hashes differently from one with the same bits only in flags0.
                int hash = 486187739;
                hash = (hash * 92821) + flags0.GetHashCode();
                hash = (hash * 92821) + flags1.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Object.Equals treats two nulls as equal and a single null as unequal before it calls
        /// Equals.
        /// </summary>
        public static bool operator ==(BoxElementType rhs, BoxElementType lhs)
        {
            // Object.Equals is used instead of == on the operands, because == inside this operator
            // would call itself and recurse without end.
            return Object.Equals(rhs, lhs);
        }

        public static bool operator !=(BoxElementType rhs, BoxElementType lhs)
        {
            // Written as the exact negation of the same call, so == and != can never disagree.
            return !Object.Equals(rhs, lhs);
        }
        #endregion

        #region Operators
        /// <summary>
        /// Bitwise intersection of both words. Both operands must be non-null.
        /// </summary>
        public static BoxElementType operator &(BoxElementType rhs, BoxElementType lhs)
        {
            // The result is a new instance. An intersection with no common bits equals no named
            // value. For example, Box & Vehicle gives flags0 = 2 & 4 = 0 and flags1 = 0.
            return new BoxElementType()
            {
                flags0 = rhs.flags0 & lhs.flags0,
                flags1 = rhs.flags1 & lhs.flags1
            };
        }

        public static BoxElementType operator |(BoxElementType rhs, BoxElementType lhs)
        {
            // Example: Box | Vehicle gives flags0 = 2 | 4 = 6 and flags1 = 0. That value equals
            // neither field, and ToString lists both the Box and the Vehicle names for it.
            return new BoxElementType()
            {
                flags0 = rhs.flags0 | lhs.flags0,
                flags1 = rhs.flags1 | lhs.flags1
            };
        }
        #endregion

        #region String Repesentations
        /// <summary>
        /// Lists the name of every public static flag fully contained in this value, so a combined
        /// value yields several names.
        /// </summary>
        public override string ToString()
        {
            // A field counts when every one of its bits is set here, tested as (this & b) == b. A
            // value with no bits set matches no field, because no field is zero, so it yields an
            // empty string.
            return String.Join(", ", typeof(BoxElementType)
                .GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Where(fi => {
                    // GetValue(null) reads the static field. The cast assumes that every public
                    // static field is of this type, so a public static field of any other type
                    // would make this throw.
                    var b = (BoxElementType)fi.GetValue(null);
                    return (this & b) == b;
                })
                .Select(fi => fi.Name)
                .ToArray());
        }

        /// <summary>
        /// Returns the Description of the static field exactly equal to this value. Combined or
        /// unnamed values fall back to the name list from ToString.
        /// </summary>
        public string GetDescription()
        {
            // The first field whose value equals this one in both words is taken. The
            // null-conditional chain turns into null when no field matches or when the matching
            // field has no Description attribute.
            var desc = typeof(BoxElementType)
                .GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .FirstOrDefault(fi => Equals(fi.GetValue(null)))
                ?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                ?.Cast<System.ComponentModel.DescriptionAttribute>()
                ?.FirstOrDefault()
                ?.Description;

            if (desc == null)
            {
                desc = this.ToString();
            }

            return desc;
        }
        #endregion

        #region Private Constructor/Attributes

        /// <summary>
        /// Private, so values are only made by the static fields below and by the &amp; and |
        /// operators.
        /// </summary>
        BoxElementType()
        {
        }

        // Note: This is an uint64[2] array with 128 bits capacity
        ulong flags0 = 0;
        /// <summary>
        /// Holds bits 64 to 127. Equals, GetHashCode and both operators treat it exactly like
        /// flags0.
        /// </summary>
        ulong flags1 = 0;
        #endregion
        #region Enum Replacement Attributes
        /// <summary>
        /// Each value sets one bit. Bits from 31 upward need 1UL, because an int shift would not
        /// reach the upper half of the 64-bit word.
        /// </summary>
        [System.ComponentModel.Description("Unknown")]
        public static BoxElementType Unknown = new BoxElementType() { flags0 = 1 << 0 };
        [System.ComponentModel.Description("Box")]
        public static BoxElementType Box = new BoxElementType() { flags0 = 1 << 1 };

        /// <summary>
        /// StandardTyp 
        /// </summary>
        [System.ComponentModel.Description("Vehicle")]
        public static BoxElementType Vehicle = new BoxElementType() { flags0 = 1 << 2 };
        /// <summary>
        /// MSI, MSR2.0 ...
        /// </summary>
        [System.ComponentModel.Description("Device")]
        public static BoxElementType Device = new BoxElementType() { flags0 = 1 << 3 };
        [System.ComponentModel.Description("ECU")]
        public static BoxElementType Ecu = new BoxElementType() { flags0 = 1 << 4 };

        [System.ComponentModel.Description("Display")]
        public static BoxElementType Display = new BoxElementType() { flags0 = 1 << 5 };
        [System.ComponentModel.Description("Display page")]
        public static BoxElementType DisplayPage = new BoxElementType() { flags0 = 1 << 6 };
        [System.ComponentModel.Description("Display element")]
        public static BoxElementType DisplayElement = new BoxElementType() { flags0 = 1 << 7 };

        [System.ComponentModel.Description("Macro")]
        public static BoxElementType Macro = new BoxElementType() { flags0 = 1 << 8 };

        [System.ComponentModel.Description("Measurement page")]
        public static BoxElementType MeasurementPage = new BoxElementType() { flags0 = 1 << 9 };
        [System.ComponentModel.Description("Measurement folder")]
        public static BoxElementType MeasurementFolder = new BoxElementType() { flags0 = 1 << 10 };
        [System.ComponentModel.Description("Measurement folder container")]
        public static BoxElementType MeasurementFolderContainer = new BoxElementType() { flags0 = 1 << 11 };
        [System.ComponentModel.Description("Measurement element")]
        public static BoxElementType MeasurementElement = new BoxElementType() { flags0 = 1 << 12 };

        /// <summary>
        /// Each logger platform owns its own bit, so a set holding several platforms can be tested
        /// against each one with &amp;.
        /// </summary>
        [System.ComponentModel.Description("MS5.5-Logger")]
        public static BoxElementType PlatformLoggerMS55 = new BoxElementType() { flags0 = 1 << 13 };
        [System.ComponentModel.Description("MS5.6-Logger")]
        public static BoxElementType PlatformLoggerMS56 = new BoxElementType() { flags0 = 1 << 14 };
        [System.ComponentModel.Description("MS6-Logger")]
        public static BoxElementType PlatformLoggerMS6 = new BoxElementType() { flags0 = 1 << 15 };
        [System.ComponentModel.Description("MS7-Logger")]
        public static BoxElementType PlatformLoggerMS7 = new BoxElementType() { flags0 = 1 << 16 };
        [System.ComponentModel.Description("C50")]
        public static BoxElementType PlatformLoggerC50 = new BoxElementType() { flags0 = 1 << 17 };
        [System.ComponentModel.Description("C60")]
        public static BoxElementType PlatformLoggerC60 = new BoxElementType() { flags0 = 1 << 18 };
        [System.ComponentModel.Description("C65")]
        public static BoxElementType PlatformLoggerC65 = new BoxElementType() { flags0 = 1 << 20 };
        [System.ComponentModel.Description("C70")]
        public static BoxElementType PlatformLoggerC70 = new BoxElementType() { flags0 = 1 << 21 };
        [System.ComponentModel.Description("DDU8")]
        public static BoxElementType PlatformLoggerDDU8 = new BoxElementType() { flags0 = 1 << 22 };
        [System.ComponentModel.Description("DDU7")]
        public static BoxElementType PlatformLoggerDDU7 = new BoxElementType() { flags0 = 1 << 23 };

        /// <summary>
        /// The Description text and the field name differ here. GetDescription on this value
        /// returns "Telemetry", while ToString returns "TelemetryFM40".
        /// </summary>
        [System.ComponentModel.Description("Telemetry")]
        public static BoxElementType TelemetryFM40 = new BoxElementType() { flags0 = 1 << 24 };
        [System.ComponentModel.Description("BT60")]
        public static BoxElementType DeviceBT60 = new BoxElementType() { flags0 = 1 << 25 };

        [System.ComponentModel.Description("Recording")]
        public static BoxElementType LoggingContainer = new BoxElementType() { flags0 = 1 << 26 };
        [System.ComponentModel.Description("Recording group")]
        public static BoxElementType LoggingGroup = new BoxElementType() { flags0 = 1 << 27 };
        [System.ComponentModel.Description("Recording channel")]
        public static BoxElementType LoggingChannel = new BoxElementType() { flags0 = 1 << 28 };

        [System.ComponentModel.Description("Conditions container")]
        public static BoxElementType ConditionsContainer = new BoxElementType() { flags0 = 1 << 29 };
        [System.ComponentModel.Description("User defined condition")]
        public static BoxElementType UserDefCondition = new BoxElementType() { flags0 = 1 << 30 };
        /// <summary>
        /// 1 &lt;&lt; 31 as an int is already negative and cannot be stored in the ulong, so 31 is
        /// the first bit that needs the 1UL form. An int shift count also wraps at 32, so 1
        /// &lt;&lt; 32 as an int would give 1 again and collide with Unknown.
        /// </summary>
        [System.ComponentModel.Description("Sampling condition")]
        public static BoxElementType SamplingCondition = new BoxElementType() { flags0 = 1UL << 31 };
        /// <summary>
        /// Bit 32, the first value in the upper half of flags0.
        /// </summary>
        [System.ComponentModel.Description("Start condition")]
        public static BoxElementType StartCondition = new BoxElementType() { flags0 = 1UL << 32 };

        [System.ComponentModel.Description("Telemetry channel")]
        public static BoxElementType TelemetryChannel = new BoxElementType() { flags0 = 1UL << 33 };

        [System.ComponentModel.Description("Pin")]
        public static BoxElementType Pin = new BoxElementType() { flags0 = 1UL << 34 };

        [System.ComponentModel.Description("Measurement source")]
        public static BoxElementType MeasurementSource = new BoxElementType() { flags0 = 1UL << 35 };

        [System.ComponentModel.Description("Transformation item")]
        public static BoxElementType TransformationItem = new BoxElementType() { flags0 = 1UL << 36 };

        [System.ComponentModel.Description("MSI-60")]
        public static BoxElementType MSI60 = new BoxElementType() { flags0 = 1UL << 37 };
        [System.ComponentModel.Description("M60")]
        public static BoxElementType M60 = new BoxElementType() { flags0 = 1UL << 38 };

        [System.ComponentModel.Description("CAN container")]
        public static BoxElementType CanContainer = new BoxElementType() { flags0 = 1UL << 39 };
        [System.ComponentModel.Description("Channel")]
        public static BoxElementType Channel = new BoxElementType() { flags0 = 1UL << 40 };
        [System.ComponentModel.Description("CAN channel")]
        public static BoxElementType ChannelCan = new BoxElementType() { flags0 = 1UL << 41 };
        [System.ComponentModel.Description("CAN out channel")]
        public static BoxElementType CanOutChannel = new BoxElementType() { flags0 = 1UL << 42 };
        [System.ComponentModel.Description("CAN message")]
        public static BoxElementType CanMessage = new BoxElementType() { flags0 = 1UL << 43 };
        [System.ComponentModel.Description("CAN row")]
        public static BoxElementType CanRow = new BoxElementType() { flags0 = 1UL << 44 };

        [System.ComponentModel.Description("Characteristic")]
        public static BoxElementType Characteristic = new BoxElementType() { flags0 = 1UL << 45 };
        [System.ComponentModel.Description("Computation channel")]
        public static BoxElementType ChannelComputation = new BoxElementType() { flags0 = 1UL << 46 };
        [System.ComponentModel.Description("Group adjustment")]
        public static BoxElementType GroupAdjustment = new BoxElementType() { flags0 = 1UL << 47 };
        [System.ComponentModel.Description("Channel container")]
        public static BoxElementType ChannelContainer = new BoxElementType() { flags0 = 1UL << 48 };

        [System.ComponentModel.Description("CAN Routing")]
        public static BoxElementType CanRouting = new BoxElementType() { flags0 = 1UL << 49 };

        [System.ComponentModel.Description("Group display")]
        public static BoxElementType GroupDisplay = new BoxElementType() { flags0 = 1UL << 50 };
        [System.ComponentModel.Description("Group logger")]
        public static BoxElementType GroupLogger = new BoxElementType() { flags0 = 1UL << 51 };
        [System.ComponentModel.Description("Display alarm container")]
        public static BoxElementType DisplayAlarmContainer = new BoxElementType() { flags0 = 1UL << 52 };

        [System.ComponentModel.Description("DDU-S2 Plus")]
        public static BoxElementType DDUS2Plus = new BoxElementType() { flags0 = 1UL << 53 };

        [System.ComponentModel.Description("DDU9")]
        public static BoxElementType DDU9 = new BoxElementType() { flags0 = 1UL << 54 };
        [System.ComponentModel.Description("CG65")]
        public static BoxElementType CG65 = new BoxElementType() { flags0 = 1UL << 55 };
        [System.ComponentModel.Description("DDU10")]
        public static BoxElementType DDU10 = new BoxElementType() { flags0 = 1UL << 56 };
        [System.ComponentModel.Description("CAS-M3")]
        public static BoxElementType CASM3 = new BoxElementType() { flags0 = 1UL << 57 };

        [System.ComponentModel.Description("Event")]
        public static BoxElementType Event = new BoxElementType() { flags0 = 1UL << 58 };

        [System.ComponentModel.Description("C80")]
        public static BoxElementType PlatformLoggerC80 = new BoxElementType() { flags0 = 1UL << 59 };

        /// <summary>
        /// Bit 60 of flags0. A new value must take a bit that no field above uses. If two fields
        /// shared a bit, Equals would treat them as one value, GetDescription would return the
        /// first field's text for both, and ToString would list both names.
        /// </summary>
        [System.ComponentModel.Description("DDU11")]
        public static BoxElementType DDU11 = new BoxElementType() { flags0 = 1UL << 60 };
        #endregion
    }
}
