using System.IO;
using System.Xml.Serialization;
using RaceCon.Common;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// A sensor definition file (.sdf): the sensor's name, category and family, its pull-up, its
    /// units, and its conversion, either a sampling point curve or sensitivity and offset. Read
    /// for the sensors of the sensor directory and written for a user's own sensor.
    /// </summary>
    [XmlRoot("DLSDeskSensor")]
    public sealed class DLSDeskSensor
    {
        public sealed class VersionType
        {
            [XmlAttribute] public int Major;
            [XmlAttribute] public int Minor;
        }

        public sealed class SensorDefinitionType
        {
            public enum BoolType
            {
                False = 0,
                True = 1,
            }

            public enum TriStateType
            {
                False = 0,
                True = 1,
                Undefined = 2,
            }

            public string Name = string.Empty;
            public string Description = string.Empty;
            public string CategoryName = string.Empty;
            public string FamilyName = string.Empty;
            public BoolType Protection;
            public TriStateType UsePullup = TriStateType.Undefined;
            /// <summary>Pull-up resistance in kOhm.</summary>
            public double PullupValue;
            public string SpecialUnit = string.Empty;
            public string UnitGroup = string.Empty;
            public string Unit = string.Empty;
            public BoolType UseSensitivityOffset;
            public double Sensitivity = 1.0;
            public double Offset;
            public BoolType XAxisSigned;
            public BoolType YAxisSigned;
            public SamplingPointListType SamplingPointList = new SamplingPointListType();

            /// <summary>True when the conversion is sensitivity and offset, not the curve.</summary>
            [XmlIgnore]
            public bool UseSensitivityOffsetConv => UseSensitivityOffset == BoolType.True;
        }

        public VersionType Version = new VersionType();

        public SensorDefinitionType SensorDefinition = new SensorDefinitionType();

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(DLSDeskSensor));

        public static DLSDeskSensor createFromFile(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return (DLSDeskSensor)serializer.Deserialize(stream);
        }

        public void saveToFile(string fileName)
        {
            using (var stream = File.Create(fileName))
                serializer.Serialize(stream, this);
        }
    }
}
