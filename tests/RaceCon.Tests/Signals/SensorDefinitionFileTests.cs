using System.IO;
using RaceCon.Common;
using RaceCon.Model.Signals;
using Xunit;

namespace RaceCon.Tests.Signals
{
    // A user's own sensor is saved as an .sdf file (PanelSdfFile) and read back with the sensor
    // directory (RCDataAccess); its conversion decides whether the wizard builds a
    // sensitivity/offset source or a characteristic curve source.
    public class SensorDefinitionFileTests
    {
        [Fact]
        public void A_saved_sensor_definition_reads_back_with_its_conversion()
        {
            var sensor = new DLSDeskSensor();
            sensor.Version.Major = 1;
            sensor.SensorDefinition.Name = "PT100";
            sensor.SensorDefinition.UsePullup = DLSDeskSensor.SensorDefinitionType.TriStateType.True;
            sensor.SensorDefinition.PullupValue = 4.99;
            sensor.SensorDefinition.Unit = "degC";
            // Two sampling points: 500 reads -40 degC, 4500 reads 150 degC.
            sensor.SensorDefinition.SamplingPointList.Add(new SamplingPoint(500, -40));
            sensor.SensorDefinition.SamplingPointList.Add(new SamplingPoint(4500, 150));

            string file = Path.GetTempFileName();
            try
            {
                // Overwrites the empty temp file.
                sensor.saveToFile(file);
                var read = DLSDeskSensor.createFromFile(file);

                Assert.Equal(1, read.Version.Major);
                Assert.Equal("PT100", read.SensorDefinition.Name);
                Assert.Equal(DLSDeskSensor.SensorDefinitionType.TriStateType.True, read.SensorDefinition.UsePullup);
                // The pull-up value reads back exactly.
                Assert.Equal(4.99, read.SensorDefinition.PullupValue);
                Assert.Equal(2, read.SensorDefinition.SamplingPointList.Count);
                Assert.Equal(4500, read.SensorDefinition.SamplingPointList[1].XValue);
                Assert.Equal(150, read.SensorDefinition.SamplingPointList[1].YValue);
                // A curve sensor: no sensitivity/offset conversion.
                Assert.False(read.SensorDefinition.UseSensitivityOffsetConv);

                // The setting changed on the read copy must survive a second save and read through
                // the same file.
                read.SensorDefinition.UseSensitivityOffset = DLSDeskSensor.SensorDefinitionType.BoolType.True;
                read.SensorDefinition.Sensitivity = 2.5;
                read.saveToFile(file);
                read = DLSDeskSensor.createFromFile(file);
                Assert.True(read.SensorDefinition.UseSensitivityOffsetConv);
                Assert.Equal(2.5, read.SensorDefinition.Sensitivity);
            }
            finally
            {
                // Deleted even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
