using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using Xunit;

namespace RaceCon.Tests.Descriptions
{
    public class DescriptionFileTests
    {
        /// <summary>
        /// CallerFilePath holds this source file's path, so data files are found next to the source
        /// and not in the build output.
        /// </summary>
        internal static string DataFile(string name, [CallerFilePath] string source = "")
            => Path.Combine(Path.GetDirectoryName(source), name);

        [Fact]
        public void ProfetFileMapsEcusByName()
        {
            var profet = PROFET.deserialize(DataFile("PROFET.xml"));

            Assert.Equal(new[] { "DLP", "MS6" }, profet.NameToECUIPMap.Keys.OrderBy(x => x));
            Assert.Equal("127.0.0.1", profet.NameToECUIPMap["MS6"].IPAddress);
            Assert.True(profet.NameToECUIPMap["MS6"].UseSsh);
            Assert.Equal(3, profet.NameToECUIPMap["MS6"].DefaultPid);
            Assert.Equal(-1, profet.NameToECUIPMap["DLP"].DefaultPid);
            Assert.Equal(30, profet.Telnet.CommandTimeout);
            // Pre-download actions keep the order they have in the file.
            Assert.Equal(new[] { "stop", "mount" }, profet.Telnet.EcuPreparation.Pre_Download.Select(x => x.Action));
        }

        [Fact]
        public void CanInputFileListsItsChannels()
        {
            var cif = CIFFile.Deserialize(DataFile("Inputs.cif"));

            // ToString of a CAN input gives its channel name.
            Assert.Equal(new[] { "nmot", "tmot" }, cif.CANInput.Select(x => x.ToString()));
            Assert.Equal(256u, cif.CANInput[0].CanID);
            Assert.Equal(0.25, cif.CANInput[0].Quantity);
            Assert.Equal(ECC.BoolType.True, cif.CANInput[0].UseBigSizeCanID);
            Assert.Equal(ECC.BoolType.False, cif.CANInput[1].UseBigSizeCanID);
        }

        [Fact]
        public void EccFileBuildsItsLookupTables()
        {
            var ecc = ECC.deserialize(DataFile("Test.ecc"));

            // module number from the label's hex digits, or the explicit AwmType
            Assert.Equal("Lookup", ecc.GetAWM(0x1A).Name_ENG);
            Assert.Equal("Math", ecc.GetAWM(3).Name_ENG);
            // A module number with no entry gives null, not an exception.
            Assert.Null(ecc.GetAWM(4));
            // units of group -1 are dropped
            Assert.Equal(new[] { 10, 11 }, ecc.BaseCon.UnitsDict.Keys.OrderBy(x => x));
            Assert.Equal("Temperature", ecc.BaseCon.getDefaultUnitGroup().Name);
            Assert.Equal("AN01", ecc.BaseCon.PinDict[1].ConnectorId);
            Assert.Equal(ECC.PinTypes.Frequency, ecc.BaseCon.PinDict[2].PType);
        }

        [Fact]
        public void EccCoefficientsComeFromTheFactorOrTheConversionRule()
        {
            var ecc = ECC.deserialize(DataFile("Test.ecc"));
            var outputs = ecc.GetAWM(0x1A).Outputs;

            Assert.Equal(new[] { 0, 0.5, -5, 0, 0, 1 }, ecc.GetCoeffs(outputs[0]));
            Assert.Equal("bar", ecc.GetUnit(outputs[0]));
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, ecc.GetCoeffs(outputs[1]));
        }

        [Fact]
        public void EccMatchesHandwrittenUnitNames()
        {
            var baseCon = ECC.deserialize(DataFile("Test.ecc")).BaseCon;

            var unit = "degC";
            // A hand-written unit is matched to the nearest known one and rewritten through ref to
            // its canonical form. With no match the group is empty and the unit stays as typed.
            Assert.Equal("Temperature", baseCon.getNearestUnitGroupFromUnitName(ref unit));
            Assert.Equal("°C", unit);
            unit = "furlong";
            Assert.Equal(string.Empty, baseCon.getNearestUnitGroupFromUnitName(ref unit));
            Assert.Equal("furlong", unit);
        }

        [Fact]
        public void EccPinIdChangeIsSeenOnlyWhenOneSideUsesTypeZero()
        {
            var old = ECC.deserialize(DataFile("Test.ecc"));
            var changed = ECC.deserialize(DataFile("Test.ecc"));
            // Two reads of the same file count as unchanged.
            Assert.False(old.hasPinIDsChanged(changed));

            changed.BaseCon.Pins = new[] { new ECC.IOPin { ID = 1, Type = 0 } };
            Assert.True(old.hasPinIDsChanged(changed));
        }

        [Fact]
        public void DeviceDescriptionFindsItsDevicesAndSharedConnectors()
        {
            var description = MS6DeviceDescription.deserialize(DataFile("DeviceDescription.xml"));

            var logger = description.getLogger();
            Assert.Equal("Logger", logger.Description);
            Assert.Equal("Engine", description.getEngineController().Description);
            Assert.Equal("127.0.0.3", description.GetDiscoverableDevice().Discover.GetIP(1));

            // AN-1,2 names AN-1 and AN-2; only CAN01 is used by two connectors
            Assert.Equal(new[] { "AN-1", "AN-2" }, logger.Features.PinDict[1].GetUsedConnectors());
            var configurable = logger.Features.GetConfigurableConnectors();
            Assert.Equal(new[] { "CAN01" }, configurable.Keys);
            // The shared group is keyed by its first connector and lists every member.
            Assert.Equal(new[] { "CAN01", "X1" }, configurable["CAN01"].Select(x => x.ConnectorId));
            Assert.True(logger.Features.IsConnectorConfigurable("X1"));
            Assert.False(logger.Features.IsConnectorConfigurable("CAN02"));
            // Index 1 gives CAN02.
            Assert.Equal("CAN02", logger.Features.GetCANInterface(1).ConnectorId);
        }

        [Fact]
        public void ConnectorUseIsACollisionInTheSharedSet()
        {
            var description = MS6DeviceDescription.deserialize(DataFile("DeviceDescription.xml"));
            var features = description.getLogger().Features;
            var used = new HashSet<string>();

            // IsConnectorUsed records into the set as it checks: the CAN interface claims the
            // shared set first, so the connector checked next collides with it.
            Assert.False(features.GetCANInterface(0).IsConnectorUsed(used));
            Assert.True(features.Connectors[0].IsConnectorUsed(used));
        }

        [Fact]
        public void FaultMemoryTextIsFoundByErrorTypeAndLocation()
        {
            var faults = FAULT_MEMORY_INFORMATION.deserialize(DataFile("FaultMemory.xml"));

            // Locations are looked up by range, so 10 and 30 give the same text.
            Assert.Equal("sensor short", faults.getErrorText(3, 9));
            Assert.Equal("sensor open", faults.getErrorText(3, 10));
            Assert.Equal("sensor open", faults.getErrorText(3, 30));
            // gaps, unknown types and the later duplicate of a type give no text
            Assert.Equal(string.Empty, faults.getErrorText(3, 25));
            Assert.Equal(string.Empty, faults.getErrorText(3, 50));
            Assert.Equal(string.Empty, faults.getErrorText(4, 0));
        }

        [Fact]
        public void DlpConfigurationIsWrittenAsTheDeviceReadsIt()
        {
            var configuration = new Configuration
            {
                DLPResponsibilities = new Configuration.Responsibilities
                {
                    time_master = ECC.BoolType.True,
                    laptrigger_master = ECC.BoolType.False,
                    fuelcons_master = ECC.BoolType.True,
                }
            };

            // The stream comes back already rewound to 0, so it can be read at once.
            using var written = configuration.Serialize();

            Assert.Equal(0, written.Position);
            // Compared as XML trees; loading without PreserveWhitespace means indentation does not
            // matter.
            Assert.True(XNode.DeepEquals(XDocument.Load(DataFile("Configuration.xml")), XDocument.Load(written)));
            Assert.Equal("config.xml", ConfigBase.GetDeviceFileName(ConfigType.config));
        }

        [Fact]
        public void AwmConfigWritesInputsByAddressOrNameAndLeavesDefaultsOut()
        {
            var awm = new AWMConfig.AWM { awm_type = 3, name = "Math", config = new AWMConfig.AWM.Config { unit = "bar" } };
            // SetToDefault replaces the unit bar with kPa and sets the type. Settings left at
            // their defaults, raster and hwChannelIdx, are not written.
            awm.config.SetToDefault("kPa", ConfigBase.DataType.Float);
            // Input by address: the address and mask are written in hex together with the data
            // type.
            awm.input.Add(new ConfigBase.Input("IN", 0x1234u, 0xFFul, RaceCon.A2L.DataTypes.WORD, new[] { 0.0, 2.0 }, 0));
            // Input by device and measurement name, written without a pid.
            awm.input.Add(new ConfigBase.Input("IN", "MS6", "nmot", 1));
            // UPN values are written as two-digit hex bytes: 1 gives 01, 2.7 gives 02 and 255
            // gives FF. num is their count, 3.
            awm.upn = new List<AWMConfig.AWM.MathUPN> { new AWMConfig.AWM.MathUPN("UPN", new[] { 1, 2.7, 255 }) };
            var config = new AWMConfig { AWMs = { awm } };

            var xml = XDocument.Load(config.Serialize()).Root.Element("AWMs").Element("AWM");

            Assert.Equal("kPa", (string)xml.Element("config").Attribute("unit"));
            Assert.Equal("Float", (string)xml.Element("config").Attribute("type"));
            Assert.Null(xml.Element("config").Attribute("raster"));
            Assert.Null(xml.Element("config").Attribute("hwChannelIdx"));
            var inputs = xml.Elements("input").ToList();
            Assert.Equal(new[] { "address", "name" }, inputs.Select(x => (string)x.Attribute("adrType")));
            Assert.Equal("0x1234", (string)inputs[0].Attribute("adr"));
            Assert.Equal("0xFF", (string)inputs[0].Attribute("mask"));
            Assert.Equal("WORD", (string)inputs[0].Attribute("type"));
            Assert.Equal("MS6", (string)inputs[1].Attribute("device"));
            Assert.Null(inputs[1].Attribute("pid"));
            Assert.Equal("0102FF", (string)xml.Element("upn").Attribute("upn"));
            Assert.Equal("3", (string)xml.Element("upn").Attribute("num"));
        }

        [Fact]
        public void CanOutputSignalsAreWrittenByAddressOrByName()
        {
            var canOut = new Can.CANOUT();
            // Signal by address: 0x8000_1000 is written as 0x80001000, and no fact attribute is
            // written when none is set.
            canOut.Signals.Add(new Can.CANOUT.CanSignal(0x8000_1000u, 2, 0xFFFFul, RaceCon.A2L.DataTypes.WORD, false, false));
            // Signal by name: no data_type and no pid, while fact 0.5 and signed true are written.
            canOut.Signals.Add(new Can.CANOUT.CanSignal("MS6", "nmot", true, false, 6) { fact = 0.5f });
            // ToHexString(7) gives 0x7, without zero padding.
            canOut.Signals.Add(new Can.CANOUT.CanConstant { value = ConfigBase.ToHexString(7) });
            var can = new Can { CanOut = canOut };

            var signals = XDocument.Load(can.Serialize()).Root.Element("CanOut").Elements().ToList();

            Assert.Equal(new[] { "CanSignal", "CanSignal", "CanConstant" }, signals.Select(x => x.Name.LocalName));
            Assert.Equal("meas_by_address", (string)signals[0].Attribute("adrType"));
            Assert.Equal("0x80001000", (string)signals[0].Attribute("adr"));
            Assert.Equal("0xFFFF", (string)signals[0].Attribute("mask"));
            Assert.Equal("WORD", (string)signals[0].Attribute("data_type"));
            Assert.Null(signals[0].Attribute("fact"));
            Assert.Equal("meas_by_name", (string)signals[1].Attribute("adrType"));
            Assert.Null(signals[1].Attribute("data_type"));
            Assert.Null(signals[1].Attribute("pid"));
            Assert.Equal("0.5", (string)signals[1].Attribute("fact"));
            Assert.Equal("true", (string)signals[1].Attribute("signed"));
            Assert.Equal("0x7", (string)signals[2].Attribute("value"));
        }
    }
}
