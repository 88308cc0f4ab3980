using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RaceCon.Common;
using RaceCon.Core.MathSourceModule;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Signals
{
    /// <summary>
    /// The logger evaluates the sources; the program configures them and writes each one as an
    /// entry of the logger's evaluation configuration (PlatformConfigurationFileBuilder.BuildAWMConfig,
    /// the "sc" XML file of the configuration download). The sources are made as the program makes
    /// them: the math dialog's model converted into a new source, the wizards' createSource, the
    /// condition dialog's CreateSource, each added to the logger through the command stack.
    /// The logger gets its evaluation modules from a description file (in the program: from its
    /// program archive).
    /// </summary>
    [Collection("Project model")]
    public class SourceConfigurationTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        private static string Module(int type) =>
            $"<EvaluationModules ASAPRawDataLabel=\"AWM_{type}\" AwmType=\"{type}\" Name_ENG=\"m{type}\" MaxInstances=\"4\"><Outputs>" +
            "<BCOutput Name_ENG=\"phys\" ConvFact=\"0.5\" ConvOffs=\"-10\" /><BCOutput Name_ENG=\"bool\" Suffix=\"_boolean\" OutputSignalType=\"1\" /></Outputs></EvaluationModules>";

        private static readonly string Ecc =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><DLSDeskBaseConfig Description=\"test\"><Version Major=\"1\" Minor=\"0\" />" +
            "<BaseConfiguration PCode=\"1\"><EvaluationModules>" + Module(2) + Module(12) + Module(15) + Module(16) + "</EvaluationModules>" +
            "<Pins><Pin Name=\"AN01\" ID=\"1\" ChNum=\"0\" Num=\"1\" Type=\"1\" /></Pins></BaseConfiguration></DLSDeskBaseConfig>";

        private readonly BoxModel mModel = new BoxModel();
        private readonly string mFile = Path.GetTempFileName();
        private readonly PlatformLoggerC60 mLogger = new PlatformLoggerC60 { Name = "Logger" };
        private readonly ChannelCan mRpm = new ChannelCan(false) { Name = "RPM" };

        public SourceConfigurationTests()
        {
            CmdStack.clear();
            MessageModel.clear();
            File.WriteAllText(mFile, Ecc);
            var vehicle = new Vehicle("Car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            vehicle.AddBoxElement(new BoxElement[] { mLogger }, false, -1);
            mLogger.BaseConfig = ECC.deserialize(mFile);
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Any, null, new object[] { 0, true }, null);
            mLogger.AddBoxElement(new BoxElement[] { bus, new MathSourceContainer(), new ConditionSourceContainer(), new ComputedChannelsContainer() }, false, -1);
            bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(new BoxElement[] { mRpm }, false, -1);
        }

        public void Dispose()
        {
            CmdStack.clear();
            MessageModel.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        /// <summary>The source's entry as the logger's configuration writer writes it.</summary>
        private XElement Written(string name)
        {
            object builder = mLogger.ConfigurationFileBuilder;
            builder = ((IEnumerable<object>)builder.GetType().GetField("Builders", Any).GetValue(builder)).First();
            Type type = builder.GetType();
            while (type.GetMethod("BuildAWMConfig", Any) == null)
            {
                type = type.BaseType;
            }
            var inputs = mLogger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels);
            var stream = (MemoryStream)type.GetMethod("BuildAWMConfig", Any).Invoke(builder, new object[] { inputs });
            return XDocument.Load(new MemoryStream(stream.ToArray())).Descendants("AWM").Single(a => (string)a.Attribute("name") == name);
        }

        private static double Parameter(XElement awm, string name) =>
            (double)awm.Elements("parameter").Single(p => (string)p.Attribute("parName") == name).Attribute("value");

        private string RpmAddress => "0x" + mRpm.getRecordingAddress().ToString("X8");

        private static void Set(object target, string field, object value) => target.GetType().GetField(field, Any).SetValue(target, value);

        /// <summary>A new source from its wizard (getWizard on the toolbox's template, then createSource).</summary>
        private static T FromWizard<T>(MeasurementSourceBase template, BoxElement be, string name, Action<object> fill) where T : MeasurementSourceBase
        {
            using (var wizard = template.getWizard(be))
            {
                var controller = (global::GardeVik.WizardController)wizard.GetType().GetProperty("Controller", Any).GetValue(wizard);
                fill(controller.WizardData);
                return (T)wizard.GetType().GetMethod("createSource", Any).Invoke(wizard, new object[] { name, string.Empty });
            }
        }

        private MathSource AddMath(string name, string formula)
        {
            var container = mLogger.getDirectBoxElement<MathSourceContainer>();
            MathSource math = new MathSourceModel { Name = name, Formula = formula }.ConvertToNewMathSource(container);
            CmdStack.add(new CmdAddNode(container, math), true);
            return math;
        }

        [Fact]
        public void A_math_channel_is_written_with_its_formula_compiled_for_its_input_channel()
        {
            AddMath("Twice", "#Logger#RPM * 2 + 1");

            XElement awm = Written("Twice");
            Assert.Equal("16", (string)awm.Attribute("awm_type"));
            XElement input = awm.Elements("input").First();
            Assert.Equal("1", (string)input.Attribute("idx"));
            Assert.Equal(RpmAddress, (string)input.Attribute("adr"));
            // The program the logger runs: push input 1, push 2.0, multiply, push 1.0, add, end.
            Assert.StartsWith("0101" + "02" + "0000000000000040" + "12" + "02" + "000000000000F03F" + "10" + "00",
                (string)awm.Element("upn").Attribute("upn"));
        }

        [Fact]
        public void A_formula_that_does_not_parse_or_names_no_channel_is_reported_and_written_without_its_program()
        {
            AddMath("Broken", "#Logger#RPM * (2");
            AddMath("Unknown", "#Logger#Speed + 1");

            foreach (string name in new[] { "Broken", "Unknown" })
            {
                Assert.Matches("^0+$", (string)Written(name).Element("upn").Attribute("upn"));
            }
            string[] errors = MessageModel.Messages.Where(m => m.LogLevel == LogLevel.Error).Select(m => m.Message).ToArray();
            Assert.Contains(errors, m => m.Contains("Speed"));
            Assert.True(errors.Length >= 2, string.Join("\n", errors));
        }

        [Fact]
        public void A_hysteresis_made_by_its_wizard_is_added_and_written_with_its_thresholds_and_input()
        {
            var hysteresis = FromWizard<HysteresisSource>(new HysteresisSource(), mLogger, "Hot", data =>
            {
                Set(data, "InputChannel", mRpm);
                Set(data, "ThresholdAB", 6000.0);
                Set(data, "ThresholdBA", 5500.0);
                Set(data, "OutputA", 0.0);
                Set(data, "OutputB", 1.0);
            });

            Assert.Same(mLogger.getDirectBoxElement<ComputedChannelsContainer>(), hysteresis.Parent);
            Assert.Equal(2, hysteresis.getDirectBoxElementList<PinChannelMsi>().Count);
            XElement awm = Written("Hot");
            Assert.Equal("15", (string)awm.Attribute("awm_type"));
            Assert.Equal(RpmAddress, (string)awm.Element("input").Attribute("adr"));
            Assert.Equal(6000, Parameter(awm, "THRESHOLD_AB"));
            Assert.Equal(5500, Parameter(awm, "THRESHOLD_BA"));
            Assert.Equal(1, Parameter(awm, "OUTPUT_B"));

            CmdStack.undo();
            Assert.Empty(mLogger.getDirectBoxElement<ComputedChannelsContainer>().getDirectBoxElementList<HysteresisSource>());
        }
    }
}
