/*
 * Describes one tick mark mode as a mode number from 0 to 255 plus a Lua event name and format
 * held in an MxeEntryFunc. ReadXml builds an instance from a TickMarkMode element, and WriteXml
 * writes the same element with the same three attributes, so a written mode reads back. Instances
 * are not changed after construction; SetModeNumber and Clone return new objects. Sorting uses the
 * mode number alone, while equality also compares the Lua function.
 */
using System;
using System.Globalization;
using System.Xml;
using RaceCon.Common;
using App.Properties;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    public class TickMarkMode : IComparable<TickMarkMode>, IComparable
    {
        public static TickMarkMode ReadXml(XmlReader reader)
        {
            // The reader must be positioned on a TickMarkMode element; any other element is logged
            // and gives null.
            if (reader.Name == "TickMarkMode")
            {
                string modeNumberAttribute = reader.GetAttribute("ModeNumber");
                if (modeNumberAttribute == null)
                {
                    RcLogger.ErrorFormat(typeof(TickMarkMode), Resources.strMissingAttribute, "ModeNumber", typeof(TickMarkMode));
                    return null;
                }

                // Parsed as a byte with the invariant culture, so the number must be 0 to 255:
                // "300" or "-1" fails, is logged and gives null.
                if (!byte.TryParse(modeNumberAttribute, NumberStyles.Integer, CultureInfo.InvariantCulture, out var modeNumber))
                {
                    RcLogger.ErrorFormat(typeof(TickMarkMode), Resources.strWrongValue, "ModeNumber", typeof(TickMarkMode));
                    return null;
                }

                // Each missing attribute is logged and returns null without moving the reader,
                // which is only advanced on success.
                string eventFormatAttribute = reader.GetAttribute("LuaEventFormat");
                if (eventFormatAttribute == null)
                {
                    RcLogger.ErrorFormat(typeof(TickMarkMode), Resources.strMissingAttribute, "LuaEventFormat", typeof(TickMarkMode));
                    return null;
                }

                string eventNameAttribute = reader.GetAttribute("LuaEventName");
                if (eventNameAttribute == null)
                {
                    RcLogger.ErrorFormat(typeof(TickMarkMode), Resources.strMissingAttribute, "LuaEventName", typeof(TickMarkMode));
                    return null;
                }

                var luaFunction = new MxeEntryFunc(eventNameAttribute, eventFormatAttribute);
                // Moves the reader past the whole element, so the caller continues at the next
                // sibling.
                reader.Skip();

                return new TickMarkMode(luaFunction, modeNumber);
            }

            RcLogger.Error(typeof(TickMarkMode), $"The XML tag name is {reader.Name} instead of {"TickMarkMode"} for the {typeof(TickMarkMode)} type.");
            return null;
        }

        public TickMarkMode(MxeEntryFunc luaFunction, byte modeNumber)
        {
            LuaFunction = luaFunction;
            ModeNumber = modeNumber;
        }

        /// <summary>
        /// Copy constructor used by Clone. It builds a new MxeEntryFunc from the name and format
        /// rather than sharing the source's function object.
        /// </summary>
        private TickMarkMode(TickMarkMode tickMarkMode)
        {
            LuaFunction = new MxeEntryFunc(tickMarkMode.LuaFunction.MxaEventName, tickMarkMode.LuaFunction.MxaEventFormat);
            ModeNumber = tickMarkMode.ModeNumber;
        }

        public byte ModeNumber { get; }

        public MxeEntryFunc LuaFunction { get; }

        public TickMarkMode Clone()
        {
            return new TickMarkMode(this);
        }

        /// <summary>
        /// Returns a new mode with the given number; unlike Clone, the new mode shares this
        /// instance's LuaFunction object.
        /// </summary>
        public TickMarkMode SetModeNumber(byte modeNumber)
        {
            return new TickMarkMode(LuaFunction, modeNumber);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("TickMarkMode");
            // Written as a plain number, which the byte parsing in ReadXml reads back.
            writer.WriteAttributeString("ModeNumber", ModeNumber.ToString());
            writer.WriteAttributeString("LuaEventName", LuaFunction.MxaEventName);
            writer.WriteAttributeString("LuaEventFormat", LuaFunction.MxaEventFormat);
            writer.WriteEndElement();
        }

        public int CompareTo(object obj)
        {
            // Null sorts before every instance, so CompareTo(null) is 1; an argument that is not a
            // TickMarkMode throws.
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (!(obj is TickMarkMode))
            {
                throw new ArgumentException("Object must be of type TickMarkMode");
            }

            return CompareTo((TickMarkMode) obj);
        }

        public int CompareTo(TickMarkMode other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            // Orders by ModeNumber only: mode 2 against mode 7 gives a negative result, and two
            // modes numbered 3 with different Lua functions compare as 0 even though Equals is
            // false for them.
            return ModeNumber.CompareTo(other.ModeNumber);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TickMarkMode) obj);
        }

        /// <summary>
        /// Expects a non-null argument; the public Equals checks for null and an exact type match
        /// before calling it.
        /// </summary>
        protected bool Equals(TickMarkMode other)
        {
            // The static object.Equals handles a null LuaFunction on either side before deferring
            // to the function's own Equals.
            return ModeNumber == other.ModeNumber && Equals(LuaFunction, other.LuaFunction);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same two fields as Equals, using 397 as the multiplier and 0 for a
                // null function; unchecked lets the product wrap instead of throwing.
                return (ModeNumber.GetHashCode() * 397) ^ (LuaFunction != null ? LuaFunction.GetHashCode() : 0);
            }
        }
    }
}
