/*
 * Holds the list that maps channel values to gear display values. The constructor clones the given
 * list, while the setter stores the assigned instance through SetValue as a sensor configuration
 * change. Older projects get their box moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GearLookupTable : TransformationItem
    {
        private GearLookupItemList mMappingList;

        /// <summary>
        /// The parameterless constructor leaves MappingList null until it is deserialized or
        /// assigned.
        /// </summary>
        public GearLookupTable()
        { }
        public GearLookupTable(GearLookupItemList mappingList, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            // Cloned so that the caller's list is not shared.
            mMappingList = mappingList.Clone() as GearLookupItemList;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Mapping"; }
        }

        /// <summary>
        /// Mapping channel values to a specific gear display value
        /// </summary>
        [Browsable(false)]
        public GearLookupItemList MappingList
        {
            get
            {
                return mMappingList;
            }
            set
            {
                // No clone is made here, so the assigned list is shared with the caller.
                SetValue(ref mMappingList, value, DeviceConfigPart.SensorConfig);
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down and sets the result to true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
