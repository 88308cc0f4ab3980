/*
 * Input item that records which sensor interface type a channel uses and migrates the layout of
 * projects saved by older versions. On load it first runs the base check. Then, for projects
 * written before a fixed version, it moves the linked concentrator and its own box to set
 * positions and reports whether anything changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.GuiLayer;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class HardwareInterface : Input
    {
        public enum HardwareInterfaceTypes
        {
            Halleffect,
            Inductive,
            DF11
        }

        private HardwareInterfaceTypes mHardwareInterfaceType;

        public HardwareInterface() { }
        
        public HardwareInterface(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Hardware interface"; }
        }

        /// <summary>
        /// Returns true if either the base check or this override changed the layout, so the caller
        /// can treat the project as updated.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Only projects last written before mRCVersion2_0_0_11 are migrated. The concentrator
            // is moved only if one is linked and it is not already at (113, 50) with zero size.
            // The item's own bounds are reset only if they differ from (20, 27, 50, 30).
            if (versionLastWritten < mRCVersion2_0_0_11)
            {
                Rectangle concentratorBounds = new Rectangle(113, 50, 0, 0);
                Concentrator concentrator = getLinkedElement<Concentrator>();
                if (concentrator != null && concentrator.Bounds != concentratorBounds)
                {
                    concentrator.Bounds = concentratorBounds;
                    doUpdate = true;
                }

                Rectangle inputBounds = new Rectangle(20, 27, 50, 30);
                if (mBounds != inputBounds)
                {
                    mBounds = inputBounds;
                    doUpdate = true;
                }
            }
            return doUpdate;
        }

        /// <summary>
        /// Print supplies the label used when the property is exported. Halleffect, the first enum
        /// member, is the default and is left out of the XML.
        /// </summary>
        [Print("Sensor type")]
        [DefaultValue(HardwareInterfaceTypes.Halleffect)]
        public HardwareInterfaceTypes HardwareInterfaceType
        {
            get { return mHardwareInterfaceType; }
            set
            {
                SetValue(ref mHardwareInterfaceType, value, DeviceConfigPart.SensorConfig);
            }
        }
        
        #endregion
        
        public string getTypeStr()
        {
            return EnumDesc.GetDescription(mHardwareInterfaceType);
        }
    }
}
