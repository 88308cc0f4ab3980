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
                CompareResults results = handler.CompareDataSet(master, other);

                Assert.Equal(new[] { "Same" }, results.EqualCharacteristics.ToArray());
                Assert.Equal(new[] { "Changed" }, results.RelevantDifferentCharacteristics.ToArray());
                Assert.Equal(new[] { "OnlyMaster" }, results.MissingCharacteristics.ToArray());
            }
        }
    }
}
