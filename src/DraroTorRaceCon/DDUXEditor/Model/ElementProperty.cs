/*
 * Holds one typed value for a display element property and passes every format conversion to four
 * delegates given at construction: project XML reading and writing, a device XML string, and a
 * byte encoding for the renderer. A change to the value first goes through SendData, which encodes
 * the value and may send it as a Lua event with the control id bytes appended. The stored value
 * and the change event are updated only when that send succeeds or is skipped. ReadXml restores
 * the Lua function and control id from attributes before the deserializer reads the value, and
 * WriteXml writes them back under the same attribute names.
 */
namespace DraroTorRaceCon.DDUXEditor.Model
{
    using DraroTorRaceCon.DDUXEditor.Interfaces;
    using System;
    using System.Linq;
    using System.Xml;
    using System.Text;
    using RaceCon.Common;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;

    /// <summary>
    /// A property used for elements.
    /// Simply create a property class inherited from this class.
    /// </summary>
    public partial class ElementProperty<T> : ElementPropertyBase
        where T : IEquatable<T>, IComparable
    {
        /// <summary>
        /// ToSBEngineInstance may be null, in which case ToRaw and SendData fall back to empty
        /// bytes; the other three delegates are invoked without a null check.
        /// </summary>
        protected readonly ToSBEngineDelegate ToSBEngineInstance;
        protected readonly ToProjectDelegate ToProjectInstance;
        protected readonly ToDeviceDelegate ToDeviceinstance;
        protected readonly FromProjectDelegate FromProjectInstance;

        /// <summary>
        /// Holds default(T) after the name-only constructor until ReadXml or a setter fills it.
        /// </summary>
        protected T mValue;
        /// <summary>
        /// When null, SendData sends nothing and reports success, so value changes only take effect
        /// locally.
        /// </summary>
        protected MxeEntryFunc mLuaFunction;

        //----------------------------
        /// <summary>Initializes a new instance of a new property.</summary>
        /// <param name="propertyName">The XML-tag label, which is created with the default XML-Handling (.FromProject and .ToProject)</param>
        /// <param name="byteConverter">The function that translates the gApp data</param>
        /// <param name="deviceConverter">The function that serializes the data in the device specific XML-String</param>
        /// <param name="xmlSerializer">The function that serializes the data in the project XML-String</param>
        /// <param name="xmlDeserializer">The function that deserializes the data from the project XML-String</param>
        public ElementProperty(string propertyName, ToSBEngineDelegate byteConverter, ToDeviceDelegate deviceConverter, ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
            : base(propertyName)
        {
            ToSBEngineInstance = byteConverter;
            ToDeviceinstance = deviceConverter;
            ToProjectInstance = xmlSerializer;
            FromProjectInstance = xmlDeserializer;
        }

        public ElementProperty(IComparable value, string propertyName, MxeEntryFunc luaFunction, ToSBEngineDelegate byteConverter, ToDeviceDelegate deviceConverter, ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
           : this(propertyName, byteConverter, deviceConverter, xmlSerializer, xmlDeserializer)
        {
            // Throws InvalidCastException when the boxed value is not a T, for example an int
            // passed to an ElementProperty<float>.
            mValue = (T)value;
            mLuaFunction = luaFunction;
        }

        /// <summary>Initializes a property with a value and no Lua function.</summary>
        public ElementProperty(IComparable value, string propertyName, ToSBEngineDelegate converterToSBEngine, ToDeviceDelegate converterToDevice, ToProjectDelegate converterToXml, FromProjectDelegate converterFromXml)
           : this(value, propertyName, null, converterToSBEngine, converterToDevice, converterToXml, converterFromXml)
        {
        }

        //----------------------------
        public override IComparable GetValue => mValue;
        public override MxeEntryFunc GetLuaFunc => mLuaFunction;

        //----------------------------
        public override void ToXml(XmlWriter writer)
        {
            // The device string is written raw, so the delegate must return well-formed XML
            // itself.
            writer.WriteRaw(ToDeviceinstance(mValue, mPropertyName));
        }


        //----------------------------
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            if (reader.HasAttributes)
            {
                string luaEventName = reader.GetAttribute("LuaEventName");
                string luaEventFormat = reader.GetAttribute("LuaEventFormat");
                string ctrId = reader.GetAttribute("CtrId");

                // reader has LUA attribut
                if ((!string.IsNullOrEmpty(luaEventName)) && (!string.IsNullOrEmpty(luaEventFormat)))
                {
                    mLuaFunction = new MxeEntryFunc(luaEventName, luaEventFormat);
                }

                if (!string.IsNullOrEmpty(ctrId))
                {
                    // The id is stored as UTF-8 bytes after WithTerminator("\0"), so SendData can
                    // append it directly to a payload; WriteXml trims trailing NULs when writing
                    // it back.
                    mCtrId = Encoding.UTF8.GetBytes(ctrId.WithTerminator("\0"));
                }
            }


            // Because of the out parameter, mValue is overwritten even when the deserializer
            // fails; the failure is logged and turned into an XmlException.
            if (!FromProjectInstance(reader, out mValue))
            {
                var error = "Unable to load the stored project value for " + mPropertyName + ".";
                RcLogger.Error(this, error);
                throw new XmlException(error);
            }
        }

        //----------------------------
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // Uses the CLR type name, for example "Int32" for int or "Single" for float.
            writer.WriteAttributeString("Type", typeof(T).Name);

            if (mLuaFunction != null)
            {
                writer.WriteAttributeString("LuaEventName", mLuaFunction.MxaEventName);
                writer.WriteAttributeString("LuaEventFormat", mLuaFunction.MxaEventFormat);
            }

            if (mCtrId != null)
            {
                writer.WriteAttributeString("CtrId", Encoding.UTF8.GetString(mCtrId).TrimEnd('\0'));
            }

            // Raw content must come last, because XmlWriter accepts no further attributes after
            // it.
            writer.WriteRaw(ToProjectInstance(mValue));
        }

        //----------------------------
        public override byte[] ToRaw()
        {
            // Without a byte converter this falls back to the base class's empty array.
            return ToSBEngineInstance == null ? base.ToRaw() : ToSBEngineInstance(mValue, mCommunication?.Device);
        }

        public override bool SendDataWithoutValueValidation()
        {
            // Sends the current value again without the equality check that Value and SetValue
            // perform.
            return SendData(mValue);
        }

        /// <summary>
        /// Converts the value to the renderer's bytes and sends them; typed properties that must
        /// send more first override this.
        /// </summary>
        protected internal virtual bool SendData(T value)
        {
            return SendData(ToSBEngineInstance?.Invoke(value, mCommunication?.Device) ?? new byte[0]);
        }

        //----------------------------
        protected override bool SendData(byte[] value)
        {
            // These early returns report success, so callers still store the new value when there
            // is no channel, no bytes or no Lua function.
            if (mCommunication == null || value.Length == 0 || mLuaFunction == null)
            {
                return true;
            }

            try
            {
                var ctrIdLog = string.Empty;

                if (mCtrId != null)
                {
                    // The control id bytes go after the value bytes, so 4 value bytes plus a
                    // 3-byte id gives a 7-byte payload, and a fixed suffix is added to the event
                    // format to match.
                    value = value.Concat(mCtrId).ToArray();
                    ctrIdLog = " 1s0 ctrl";
                }

                // On a failed result the message is logged as a warning and false is returned, so
                // the caller keeps the old value.
                var result = mCommunication.SendEvent(mLuaFunction.MxaEventName, mLuaFunction.MxaEventFormat + ctrIdLog, value);
                if (result.IsSuccess)
                {
                    return true;
                }

                RcLogger.Warn(this, result.Message);
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Renderer sendEvent to SBengine failed.", ex);
            }

            return false;
        }

        public override object Clone()
        {
            // This is a shallow copy, so the delegates, the Lua function, the mCtrId array, the
            // channel and the PropertyChanged subscribers are shared with the clone.
            return MemberwiseClone();
        }

        public virtual T Value
        {
            get
            {
                return mValue;
            }
            set
            {
                // The static Equals handles null values; the change is raised with
                // createModelEvents left at true.
                if (!Equals(mValue, value))
                {
                    if (SendData(value))
                    {
                        mValue = value;
                        OnPropertyChanged();
                    }
                }
            }
        }

        public void SetValue(T value, bool createModelEvents = true)
        {
            // Like the Value setter, but lets the caller suppress model events through the flag
            // passed on to OnPropertyChanged.
            if (value.Equals(mValue) || !SendData(value))
            {
                return;
            }

            mValue = value;
            OnPropertyChanged(createModelEvents);
        }

        /// <summary>
        /// The four conversion signatures are tied to T, so each closed generic type needs its own
        /// matching set.
        /// </summary>
        public delegate string ToDeviceDelegate(T value, string name);

        public delegate string ToProjectDelegate(T value);

        public delegate byte[] ToSBEngineDelegate(T value, IDeviceGappSource device);

        public delegate bool FromProjectDelegate(XmlReader data, out T value);
    }
}
