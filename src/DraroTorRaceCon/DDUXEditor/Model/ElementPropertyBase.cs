/*
 * Provides the type-independent base for element properties: it keeps the property name, the
 * control id bytes and the renderer channel, declares the serialization and send hooks that
 * subclasses override, and raises PropertyChanged with arguments that carry whether model events
 * should be created. The channel can only be set, through CommunicationInstance, and stays null
 * until that happens.
 */
using DraroTorRaceCon.DDUXEditor.Interfaces;
using System;
using System.ComponentModel;
using System.Xml;
using RaceCon.Model;
using RaceCon.Model.Signals;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;

namespace DraroTorRaceCon.DDUXEditor.Model
{
    /// <summary>
    /// Lets handlers tell changes that should create model events apart from changes that should
    /// not, as chosen by ElementProperty.SetValue.
    /// </summary>
    public sealed class ExPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public readonly bool CreateModelEvents;

        internal ExPropertyChangedEventArgs(string propertyName, bool createModelEvents)
            : base(propertyName)
        {
            CreateModelEvents = createModelEvents;
        }
    }

    public abstract class ElementPropertyBase : IElementPropertyValidation, ICloneable
    {
        public event EventHandler<ExPropertyChangedEventArgs> PropertyChanged;

        protected IRendererCommunication mCommunication;
        protected string mPropertyName;
        protected byte[] mCtrId;

        public abstract bool SendDataWithoutValueValidation();

        //----------------------------
        public IRendererCommunication CommunicationInstance
        {
            set
            {
                mCommunication = value;
            }
        }

        public abstract IComparable GetValue { get;  }
        public abstract MxeEntryFunc GetLuaFunc { get; }

        //----------------------------
        public string PropertyName
        {
            get
            {
                return mPropertyName;
            }
        }

        //----------------------------
        protected void OnPropertyChanged(bool createModelEvents = true)
        {
            // Without subscribers nothing is raised; the event name is the current property name.
            PropertyChanged?.Invoke(this, new ExPropertyChangedEventArgs(mPropertyName, createModelEvents));
        }

        //----------------------------
        protected abstract bool SendData(byte[] value);

        //----------------------------
        protected ElementPropertyBase(string propertyName)
        {
            this.mPropertyName = propertyName;
        }

        //----------------------------
        public abstract object Clone();

        //----------------------------
        public virtual void ReadXml(XmlReader reader)
        {
        }

        //----------------------------
        public virtual void ToXml(XmlWriter reader)
        {
        }

        //----------------------------
        public virtual void WriteXml(XmlWriter writer)
        {
            // Subclasses call this first so that Name is written before their own attributes and
            // raw content.
            writer.WriteAttributeString("Name", this.mPropertyName);
        }

        //----------------------------
        public virtual byte[] ToRaw()
        {
            // This default is what ElementProperty.ToRaw returns when it has no byte converter.
            return new byte[0];
        }

        public byte[] CtrId
        {
            get
            {
                return mCtrId;
            }

            set
            {
                mCtrId = value;
            }
        }

        //----------------------------
        public BoxElement AssociatedElement { get; set; }

        /// <summary>
        /// Renames the property without raising PropertyChanged.
        /// </summary>
        public void MigratePropertyName(string newName)
        {
            mPropertyName = newName;
        }
    }
}
