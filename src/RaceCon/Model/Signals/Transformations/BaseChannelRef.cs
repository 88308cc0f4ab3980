using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// A reference to any BoxElement within the same subtree.
    /// This type does not appear in the GUI.
    /// </summary>
    public class BaseChannelRef : BaseElementRef
    {
        public BaseChannelRef()
        {
        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "BaseChannelRef";
            }
            set
            {
                // do nothing; value can not be set
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public new Channel Channel
        {
            get
            {
                return this.Element as Channel;
            }
            set
            {
                // call set for BaseElementRef.Element avoiding recursion
                BoxElement me = this.Element;
                if (value == me)
                    return;
                // Delegates the link swap to Element, then reports a sensor configuration change
                // that Element alone does not raise.
                base.Element = value;

                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
            }
        }

        public override Image getImageSmall2D()
        {
            // Falls back to the base image when no channel is linked.
            if (Channel == null)
                return base.getImageSmall2D();
            return Channel.getImageSmall2D();
        }
    }
}
