using System;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using DraroTorRaceCon.DDUXEditor.Communication;
using RaceCon.Common;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;

namespace DraroTorRaceCon.DDUXEditor.DLL.Model
{
    /// <summary>
    /// Represents DDUX element property that uses 'TickType'.
    /// </summary>
    /// <typeparam name="T">Type that implements ElementPropertyValue interfaces.</typeparam>
    [Serializable]
    public sealed class ElementPropertyTickType<T> : ElementProperty<T>
        where T : TickType, IEquatable<T>, IComparable
    {
        /// <summary>
        /// This form leaves mValue unset. The constructor that takes a value sets it.
        /// </summary>
        public ElementPropertyTickType(string propertyName, ToSBEngineDelegate byteConverter, ToDeviceDelegate deviceConverter, ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
            : base(propertyName, byteConverter, deviceConverter, xmlSerializer, xmlDeserializer)
        {
        }

        public ElementPropertyTickType(IComparable value, string propertyName, MxeEntryFunc luaFunction, 
            ToSBEngineDelegate byteConverter, ToDeviceDelegate deviceConverter, 
            ToProjectDelegate xmlSerializer, FromProjectDelegate xmlDeserializer)
            : this(propertyName, byteConverter, deviceConverter, xmlSerializer, xmlDeserializer)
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
                // The value is stored only after a send succeeds. A failed send keeps the old
                // value and raises no change event.
                if (!Equals(mValue, value))
                {
                    if (SendData(value))
                    {
                        mValue = value;
                        OnPropertyChanged(true);
                    }
                }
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
            TickType tickTypeData = (TickType)value;

            // no device
            if (mCommunication == null)
            {
                return true;
            }

            // tick_mode variable is same for all TickType variables
            ApiReturnType requestResponse = mCommunication.SetVariable("tick_mode", new byte[] { tickTypeData.TickMarkMode.ModeNumber }, tickTypeData.TickMarkMode.LuaFunction.MxaEventFormat, AssociatedElement.Name);

            if (!requestResponse.IsSuccess)
            {
                RcLogger.Warn(this, requestResponse.Message);
                return false;
            }

            // Tick data is sent only after tick_mode has been set successfully.
            return base.SendData(ToSBEngineInstance(value, mCommunication?.Device));
        }
    }
}
