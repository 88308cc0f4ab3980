/*
 * Exposes a display element's channel setting as a property whose value lives in the element tree,
 * not in a field. Reads and writes go through a NamedChannelRef child of AssociatedElement, named
 * after the property, which is created on first access. Setting the value swaps that child's link
 * and raises a change notification. SendData pushes the channel name and its verbal table to the
 * device, and ToXml writes the device form.
 */
using System.Xml;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using DraroTorRaceCon.DDUXEditor.Communication;

namespace DraroTorRaceCon.DDUXEditor.DLL.Model
{
    using ChannelType = DraroTorRaceCon.DDUXEditor.Model.Types.ChannelType;
    /// <summary>
    /// Element property representing a channel type for DDUX
    /// </summary>
    public sealed class ElementPropertyChannelType : ElementProperty<ChannelType>
    {
        public ElementPropertyChannelType(string propertyName, ToDeviceDelegate deviceConverter, ToProjectDelegate xmlSerializer,
            FromProjectDelegate xmlDeserializer) : base(propertyName, null, deviceConverter, xmlSerializer, xmlDeserializer)
        {
            mValue = new ChannelType(sId.Empty);
        }

        public ElementPropertyChannelType(string propertyName, MxeEntryFunc luaFunction, ToDeviceDelegate deviceConverter, ToProjectDelegate xmlSerializer,
            FromProjectDelegate xmlDeserializer) : this(propertyName, deviceConverter, xmlSerializer, xmlDeserializer)
        {
            this.mLuaFunction = luaFunction;
        }

        public override System.IComparable GetValue => this.Value;

        public override ChannelType Value
        {
            // Reading the value can create the link child as a side effect; with no
            // AssociatedElement, the channel passed to ChannelType is null.
            get => new ChannelType(GetOrCreateLinkChild()?.getRefElement<Channel>());
            set
            {
                // Reassigning the same channel returns here, before any link is touched or any
                // change event is raised.
                if (Equals(this.Value, value))
                {
                    return;
                }

                if (this.AssociatedElement == null)
                {
                    throw new System.Exception(
                        "Tried to set a channel onto an improperly initialized display element. Please report this error.");
                }

                var child = this.GetOrCreateLinkChild();

                // Each read of Value rebuilds it from the child's current link, so the old link is
                // removed before the new one is added. An empty LinkId on either side skips that
                // step, which is how a channel is cleared.
                if (this.Value.LinkId != sId.Empty)
                {
                    child.removeLink(child, this.Value.ChannelReference);
                }

                if (value.LinkId != sId.Empty)
                {
                    child.addLink(child, value.ChannelReference);
                }

                this.OnPropertyChanged(true);
            }
        }

        public override byte[] ToRaw()
        {
            // The device form is the channel name passed through WithTerminator with a NUL
            // character, then encoded as UTF-8.
            return System.Text.Encoding.UTF8.GetBytes(this.Value.Name.WithTerminator("\0"));
        }

        public override bool SendDataWithoutValueValidation()
        {
            return this.SendData(this.Value);
        }

        public override void ToXml(XmlWriter writer)
        {
            writer.WriteRaw(this.ToDeviceinstance(this.Value, this.mPropertyName));
        }

        /// <summary>
        /// Gets the link child.
        /// </summary>
        /// <returns>Current link child or null.</returns>
        private SingleChannelReference GetOrCreateLinkChild()
        {
            var linkRef = this.AssociatedElement?.GetByName<NamedChannelRef>(this.PropertyName);
            // Returns null only when there is no AssociatedElement; otherwise a missing child is
            // created and added so that later link calls have a target.
            if (linkRef == null && this.AssociatedElement != null)
            {
                linkRef = new NamedChannelRef { Name = this.PropertyName };
                this.AssociatedElement.AddBoxElement(new BoxElement[] { linkRef }, false, -1);
            }
            return linkRef;
        }

        /// <summary>
        /// Sends the value to the device.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if sent successfully, otherwise false.
        /// </returns>
        protected internal override bool SendData(ChannelType value)
        {
            // Only the ChInput property is sent, and only when a communication object exists;
            // every other case reports success without sending.
            if (this.mCommunication == null || !this.PropertyName.Equals("ChInput"))
            {
                return true;
            }
            ApiReturnType apiReturn = this.mCommunication.SetVariable("channel", this.ToRaw(), "1s0 channel",
                this.AssociatedElement.Name);
            if (!apiReturn.IsSuccess)
                return false;
            // A non-empty verbal table is created, filled entry by entry and then selected by
            // name; the first failing update returns false, and a failed creation returns its
            // failed result. Without a table, an empty name is selected instead.
            if (!value.VTab.IsEmpty)
            {
                apiReturn = this.mCommunication.CreateVerbalTab(value.VTab.Name, value.VTab.DefaultValue);
                if (apiReturn.IsSuccess)
                {
                    foreach (var pair in value.VTab.VerbsDict)
                    {
                        if (!this.mCommunication.UpdateVerbalTab((int)pair.Key, pair.Value, "").IsSuccess)
                            return false;
                    }
                    apiReturn = this.mCommunication.SetVerbalTab(value.VTab.Name, "");
                }
            }
            else
            {
                apiReturn = this.mCommunication.SetVerbalTab(string.Empty, "");
            }
            return apiReturn.IsSuccess;
        }
    }
}
