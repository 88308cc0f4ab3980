/*
 * Stores whether the lap trigger is enforced, as a bool that starts true and is saved under an XML
 * type name other than the class name.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved as EnforceTriggerSwitch; changing this string changes the name written to and expected
    /// in project XML.
    /// </summary>
    [XmlType("EnforceTriggerSwitch")]
    public sealed class EnforceLaptriggerSwitch : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Enforce laptrigger";
            }
        }

        [Print]
        public bool EnforceTrigger
        {
            get
            {
                return mEnforceTrigger;
            }
            set
            {
                SetValue(ref mEnforceTrigger, value, DeviceConfigPart.SensorConfig);
            }
        }

        private bool mEnforceTrigger = true;
    }
}
