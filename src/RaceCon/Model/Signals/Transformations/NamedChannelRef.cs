/*
 * Channel reference that carries its own name as an XML attribute and raises a change only when
 * the name really changes. Whenever its link changes, it has the parent push its properties onto
 * it.
 */
using System;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class NamedChannelRef : BaseChannelRef
    {
        private string name;

        [XmlAttribute]
        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Static Equals treats two nulls as equal, so assigning null again, or the same
                // string, raises no change notification.
                if (!Equals(name, value))
                {
                    name = value;
                    changedBoxElementValue(this);
                }
            }
        }


        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);
            // The null-conditional call skips the parent update when there is no parent. The
            // recording or display configuration is flagged as changed in every case.
            Parent?.setPropsToLinkedElement(this);
            deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
        }
    }
}
