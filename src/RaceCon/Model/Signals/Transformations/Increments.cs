/*
 * Stores a number of increments, 44 by default, and has a constructor that sets both the count and
 * the box bounds. updateFromChar reloads the count from a characteristic's physical value.
 * checkProjectLoadState moves boxes from projects older than mRCVersion2_5_0_1001 down by 100.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Increments : TransformationItem
    {
        private int mNumberOfIncrements = 44;

        public Increments()
        {
        }

        public Increments(int numberOfIncrements, Rectangle bounds)
            : base(bounds)
        {
            mNumberOfIncrements = numberOfIncrements;
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Number of increments";
            }
        }

        /// <summary>
        /// This method makes elements loadable that have been saved with older Racecon-versions.
        /// </summary>
        /// <param name="versionLastWritten">Version of configuration that was loaded</param>
        /// <param name="parentElement">Element that called this method</param>
        /// <returns>True, if some changes have been made, false otherwise</returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool loadChanges = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Layout shift for older projects: Y = 10 becomes Y = 110, and the other bounds stay
            // unchanged.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                loadChanges = true;
            }

            return loadChanges;
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // Reads the characteristic's physical function value and truncates it to int, so 44.9
            // becomes 44 and -3.7 becomes -3.
            int newValue = (int)((double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues));
            // Assigning through the property rather than the field sends the new count through
            // SetValue.
            NumberOfIncrements = newValue;
        }

        /// <summary>
        /// DefaultValue(44) matches the field's starting value, so XmlSerializer omits the count
        /// when it is 44.
        /// </summary>
        [Print, Browsable(false), DefaultValue(44)]
        public int NumberOfIncrements
        {
            get
            {
                return mNumberOfIncrements;
            }
            set
            {
                SetValue(ref mNumberOfIncrements, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
