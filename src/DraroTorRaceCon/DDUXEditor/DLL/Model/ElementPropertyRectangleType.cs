using System;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using DraroTorRaceCon.DDUXEditor.Communication;
using RaceCon.Common;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using System.Xml.Linq;

namespace DraroTorRaceCon.DDUXEditor.DLL.Model
{
    /// <summary>
    /// Represents DDUX element property that uses 'RectangleType'.
    /// </summary>
    /// <typeparam name="T">Type that implements ElementPropertyValue interfaces.</typeparam>
    [Serializable]
    public sealed class ElementPropertyRectangleType<T> : ElementProperty<T> 
        where T : RectangleType, IEquatable<T>, IComparable
    {
        /// <summary>
        /// No device converter is passed, so this property never produces a device Var.
        /// </summary>
        public ElementPropertyRectangleType(string propertyName, ToSBEngineDelegate byteConverter, ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
            : base(propertyName, byteConverter, null, xmlSerializer, xmlDeserializer)
        {
        }

        public ElementPropertyRectangleType(IComparable value, string propertyName, MxeEntryFunc luaFunction, ToSBEngineDelegate byteConverter, ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
            : this(propertyName, byteConverter, xmlSerializer, xmlDeserializer)
        {
            mValue = (T)value;
            mLuaFunction = luaFunction;
        }

        /// <summary>
        /// Get or set value of property and immediately sends it to SBEngine.
        /// </summary>
        public override T Value
        {
            get
            {
                return mValue;
            }
            set
            {
                // The setter passes everything to SetValue with true. Unlike the TickType
                // property, it does no equality check of its own here.
                SetValue(value, true);
            }
        }

        /// <summary>
        /// Sends data to SBEngine without value validation.
        /// </summary>
        /// <returns>True on success.</returns>
        public override bool SendDataWithoutValueValidation()
        {
            return SendData(mValue);
        }

        /// <summary>
        /// Sends data to SBEngine.
        /// </summary>
        /// <param name="value">Value which should be send.</param>
        /// <returns>True on success.</returns>
        protected internal override bool SendData(T value)
        {

            // no device
            if (mCommunication == null || CtrId == null || PropertyName.Equals("AlarmInput"))
            {
                // Without a device or control id there is nothing to send, so this counts as
                // success. AlarmInput rectangles are never sent.
                return true;
            }

            // The bounds go through the SetBounds API rather than as a byte variable.
            ApiReturnType requestResponse = mCommunication.SetBounds(value.X.Value, value.Y.Value, value.Width.Value, value.Height.Value, CtrId);

            if (!requestResponse.IsSuccess)
            {
                RcLogger.Warn(this, requestResponse.Message);
                return false;
            }

            return true;
        }
    }
}
