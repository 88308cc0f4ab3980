using System;
using System.IO;
using System.Linq;
using NORREFEN.A2L;
using NORREFEN.A2L.Data.Parser;
using RaceCon.FileWriter;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class DcmParTests
    {
        /// <summary>
        /// One block of each kind: a single value, a value block, a curve with an ST/X axis, and a
        /// map whose ST/Y value heads each WERT row.
        /// </summary>
        private const string Sample = @"KONSERVIERUNG_FORMAT 2.0

FESTWERT SpeedLimit
   LANGNAME ""Speed limit""
   EINHEIT_W ""km/h""
   WERT 120.5
END

FESTWERTEBLOCK Gains 3
   WERT 1 2 3.5
END

KENNLINIE Boost 3
   ST/X 1000 2000 3000
   WERT 0.5 0.75 1
END

KENNFELD Spark 2 2
   ST/X 10 20
   ST/Y 1
   WERT 5 6
   ST/Y 2
   WERT 7 8
END
";

        private static string TempFile(string content)
        {
            var file = Path.GetTempFileName() + ".dcm";
            File.WriteAllText(file, content);
            return file;
        }

        /// <summary>
        /// Sorting by name and the invariant culture make the dump independent of dictionary order
        /// and of the local decimal separator.
        /// </summary>
        private static string Dump(Module module)
        {
            return string.Join("\n", module.Characteristics.Values.OrderBy(c => c.Name).Select(c => c.Name + " " + c.CharacteristicType + " " + Show(c.Value)))
                + "\n" + string.Join("\n", module.AxisPoints.Values.OrderBy(a => a.Name).Select(a => a.Name + " " + Show(a.Value)));
        }

        private static string Show(object value)
        {
            var array = value as Array;
            // Arrays, nested ones included, are flattened into one comma-separated list.
            return array == null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
                : string.Join(",", array.Cast<object>().Select(Show));
        }

        [Fact]
        public void DcmFileLoadsAndWritesBack()
        {
            var parser = new DcmPar();
            var source = TempFile(Sample);
            var module = parser.LoadFile(source);
            var target = TempFile(string.Empty);
            try
            {
                Assert.True(parser.SaveFile(module, CharFile.FileType.DCM, target, "EPK", "DS"));
                var again = new DcmPar().LoadFile(target);
                Assert.Equal(120.5, Convert.ToDouble(module.Characteristics["SpeedLimit"].Value));
                Assert.Equal(CharacteristicTypes.Map, module.Characteristics["Spark"].CharacteristicType);
                // The round trip compares loaded content, so number formatting in the written file
                // may differ.
                Assert.Equal(Dump(module), Dump(again));
                var written = File.ReadAllText(target);
                // The curve's axis points and the map's row heads are written back in the same DCM
                // form.
                Assert.Contains("ST/X 1000 2000 3000", written);
                Assert.Contains("ST/Y 2", written);
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
            }
        }
    }
}
