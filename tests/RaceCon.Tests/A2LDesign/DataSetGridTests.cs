using System.IO;
using System.Linq;
using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using Xunit;

namespace RaceCon.Tests.A2LDesign
{
    // The calibration grid (A2LHandler): the data sets of an ECU side by side, compared against
    // the master data set.
    public class DataSetGridTests
    {
        private static XDataSet NewDataSet(string name, params (string Name, double Value)[] values)
        {
            var module = new Module { Name = name };
            var layout = new RecordLayout { Name = "RL_UBYTE", Module = module };
            layout.FunctionValues = new FunctionValuesLayout(1, DataTypes.UByte);
            module.RecordLayouts.Add(layout.Name, layout);
            foreach (var (charName, value) in values)
            {
                // Every data set gets the same layout, conversion and limits, so a comparison
                // turns only on the values.
                module.Characteristics.Add(charName, new Characteristic(charName)
                {
                    Module = module,
                    CharacteristicType = CharacteristicTypes.Value,
                    Conversion = "NO_COMPU_METHOD",
                    Deposit = "RL_UBYTE",
                    LowerLimit = 0,
                    UpperLimit = 100,
                    Value = value
                });
            }

            var project = new Project();
            project.Modules.Add(name, module);
            return new XDataSet(project) { DisplayName = name };
        }

        [Fact]
        public void CompareDataSet_ListsEqualDifferentAndMissingCharacteristics()
        {
            var master = NewDataSet("Master", ("Same", 5), ("Changed", 5), ("OnlyMaster", 1));
            var other = NewDataSet("Other", ("Same", 5), ("Changed", 7));

            using (var handler = new A2LHandler())
            {
                // The results are relative to the first argument. A characteristic present only in
                // master counts as missing.
                CompareResults results = handler.CompareDataSet(master, other);

                Assert.Equal(new[] { "Same" }, results.EqualCharacteristics.ToArray());
                // Changed holds 5 against 7; Same holds 5 in both.
                Assert.Equal(new[] { "Changed" }, results.RelevantDifferentCharacteristics.ToArray());
                Assert.Equal(new[] { "OnlyMaster" }, results.MissingCharacteristics.ToArray());
            }
        }
    
        [Fact]
        public void CompareDataSet_ReportsACurveWhoseValuesDifferFromTwoDcmFiles()
        {
            // A two-point curve with fixed axis and first value; only the second value varies,
            // 0.75 against 5.
            string Dcm(string value) => "KONSERVIERUNG_FORMAT 2.0\n\nKENNLINIE Boost 2\n   ST/X 1000 2000\n   WERT 0.5 " + value + "\nEND\n";
            var files = new[] { Path.GetTempFileName() + ".dcm", Path.GetTempFileName() + ".dcm" };
            File.WriteAllText(files[0], Dcm("0.75"));
            File.WriteAllText(files[1], Dcm("5"));
            try
            {
                using (var handler = new A2LHandler())
                {
                    Assert.True(handler.LoadSimpleFile(files[0], true, true, out XDataSet master));
                    Assert.True(handler.LoadSimpleFile(files[1], true, true, out XDataSet other));

                    CompareResults results = handler.CompareDataSet(master, other);

                    // A curve counts as different when any one of its values differs.
                    Assert.Equal(new[] { "Boost" }, results.RelevantDifferentCharacteristics.ToArray());
                    // The two files hold only this curve, so nothing is equal.
                    Assert.Empty(results.EqualCharacteristics);
                }
            }
            finally
            {
                foreach (var file in files) File.Delete(file);
            }
        }
    }
}
