/*
 * Drives the program's own creation paths for sources (the math dialog, the wizards, condition
 * constructors and recorded commands) against a logger built from a small description file, then
 * reads back the evaluation configuration the logger's writer produces and checks each source's
 * entry. Each test starts fresh: the constructor clears the static command stack and message
 * model, writes the description to a temp file and builds vehicle, logger, CAN bus and RPM
 * channel, and Dispose clears the statics again and deletes the file. Private fields, constructors
 * and methods of builders, wizards and panels are reached by reflection with the Any flags.
 * Written rebuilds the configuration on every call, so it reflects whatever was added, changed or
 * undone just before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
    /// them: the math dialog, the wizards' createSource, conditions by their constructors and
    /// changed by the commands the condition dialog records (the dialog itself reads the logger's
    /// description file, ConditionSourceDlg.cs:259), each added to the logger through the command stack.
    /// The logger gets its evaluation modules from a description file (in the program: from its
    /// program archive).
    /// </summary>
    [Collection("Project model")]
    public class SourceConfigurationTests : IDisposable
    {
        /// <summary>
        /// Public and non-public, instance and static together, so one flag set finds the private
        /// fields, non-public constructors and methods the tests reach; without NonPublic, GetField
        /// and GetMethod return null for private members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// One module entry of the description for the given type, e.g. type 12 gives label AWM_12,
        /// AwmType 12 and name m12; every module declares the same five outputs (plain, boolean,
        /// two raw_ prefixed and a _fi suffixed one) and allows four instances.
        /// </summary>
        internal static string Module(int type) =>
            $"<EvaluationModules ASAPRawDataLabel=\"AWM_{type}\" AwmType=\"{type}\" Name_ENG=\"m{type}\" MaxInstances=\"4\"><Outputs>" +
            "<BCOutput Name_ENG=\"phys\" /><BCOutput Name_ENG=\"bool\" Suffix=\"_boolean\" OutputSignalTypeEnum=\"boolean\" /><BCOutput Name_ENG=\"fi\" Suffix=\"_fi\" />" +
            "<BCOutput Name_ENG=\"raw\" Prefix=\"raw_\" /><BCOutput Name_ENG=\"rawfi\" Prefix=\"raw_\" Suffix=\"_fi\" /></Outputs></EvaluationModules>";

        /// <summary>The frequency sources' module, whose raw outputs are named freq_.</summary>
        private static string FrequencyModule(int type) => Module(type).Replace("Prefix=\"raw_\"", "Prefix=\"freq_\"");

        /// <summary>
        /// The logger's description: one base configuration with modules of types 2, 5 (the
        /// frequency variant), 11, 12, 13, 15 and 16 and a single analog pin ANA01 on hardware
        /// channel 0; the awm_type values the tests expect are all among these.
        /// </summary>
        internal static readonly string Ecc =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><DLSDeskBaseConfig Description=\"test\"><Version Major=\"1\" Minor=\"0\" />" +
            "<BaseConfiguration PCode=\"1\"><EvaluationModules>" + Module(2) + FrequencyModule(5) + Module(11) + Module(12) + Module(13) + Module(15) + Module(16) + "</EvaluationModules>" +
            "<Pins><Pin Name=\"ANA01\" ID=\"1\" ChNum=\"0\" Num=\"1\" Type=\"1\" /></Pins></BaseConfiguration></DLSDeskBaseConfig>";

        /// <summary>
        /// Owned by this test instance and disposed in Dispose.
        /// </summary>
        private readonly BoxModel mModel = new BoxModel();
        /// <summary>
        /// GetTempFileName already creates an empty file at this path; Dispose deletes it.
        /// </summary>
        private readonly string mFile = Path.GetTempFileName();
        private readonly PlatformLoggerC60 mLogger;
        /// <summary>
        /// The one input channel most sources read; written adr attributes are compared with its
        /// recording address.
        /// </summary>
        private readonly ChannelCan mRpm = new ChannelCan(false) { Name = "RPM", Max = 16000 };

        /// <summary>
        /// xUnit makes a new instance per test, so this setup runs before every test.
        /// </summary>
        public SourceConfigurationTests()
        {
            // The command stack and message model are static and shared by the collection's tests;
            // clearing them keeps undo and message assertions to this test's own commands and
            // messages.
            CmdStack.clear();
            MessageModel.clear();
            // The file must hold the description before the logger is created from it.
            File.WriteAllText(mFile, Ecc);
            mLogger = Devices.DeviceFamilyTests.C60(mFile);
            mLogger.Name = "Logger";
            Build(mModel, mFile, mLogger, mRpm);
        }

        /// <summary>
        /// A vehicle with the logger, whose evaluation modules come from the description file, a CAN
        /// bus holding the RPM channel, and the given containers.
        /// </summary>
        internal static void Build(BoxModel model, string file, PlatformLoggerC60 logger, ChannelCan rpm, params BoxElement[] containers)
        {
            // Build writes the file again so that ECC.deserialize below always reads Ecc, also
            // when another test class calls Build with its own file.
            File.WriteAllText(file, Ecc);
            // The vehicle goes into the box before the logger goes into the vehicle, so the logger
            // sits in the model's tree when its base configuration is set.
            var vehicle = new Vehicle("Car");
            model.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            vehicle.AddBoxElement(new BoxElement[] { logger }, false, -1);
            logger.BaseConfig = ECC.deserialize(file);
            // CanBus is made through its non-public constructor with the arguments 0 and true,
            // which a plain new cannot reach.
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Any, null, new object[] { 0, true }, null);
            // The bus and any extra containers are added in one call; the RPM channel then goes
            // into the bus's own ChannelContainer.
            logger.AddBoxElement(new BoxElement[] { bus }.Concat(containers).ToArray(), false, -1);
            bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(new BoxElement[] { rpm }, false, -1);
        }

        /// <summary>
        /// Clears the statics before disposing the model, then removes the temp file.
        /// </summary>
        public void Dispose()
        {
            CmdStack.clear();
            MessageModel.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        /// <summary>
        /// The source's entry as the logger's configuration writer writes it (the writer puts this
        /// file in the download of a measure-by-name logger, which comes from a program archive).
        /// </summary>
        private XElement Written(string name) => Written(mLogger, name);

        /// <summary>The source's entry as the logger's configuration writer writes it; null when it has none.</summary>
        internal static XElement Written(PlatformLoggerC60 logger, string name)
        {
            // Takes the first builder of the writer's Builders list, then walks up its base types
            // until one declares BuildAWMConfig, because GetMethod does not return a private
            // method declared on a base class.
            object builder = logger.ConfigurationFileBuilder;
            builder = ((IEnumerable<object>)builder.GetType().GetField("Builders", Any).GetValue(builder)).First();
            Type type = builder.GetType();
            while (type.GetMethod("BuildAWMConfig", Any) == null)
            {
                type = type.BaseType;
            }
            // The channels offered to the writer, all but the master device's, as the writer is
            // given them.
            var inputs = logger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels);
            // ToArray copies the whole buffer whatever the returned stream's position, and the new
            // stream starts at zero, so Load reads from the beginning; SingleOrDefault gives null
            // for no entry of that name and throws for two.
            var stream = (MemoryStream)type.GetMethod("BuildAWMConfig", Any).Invoke(builder, new object[] { inputs });
            return XDocument.Load(new MemoryStream(stream.ToArray())).Descendants("AWM").SingleOrDefault(a => (string)a.Attribute("name") == name);
        }

        /// <summary>
        /// Single throws if the parameter is missing or repeated; the explicit double conversion
        /// parses with XML rules, so "5000" gives 5000.0 whatever the culture.
        /// </summary>
        private static double Parameter(XElement awm, string name) =>
            (double)awm.Elements("parameter").Single(p => (string)p.Attribute("parName") == name).Attribute("value");

        /// <summary>
        /// The adr attribute's form: 0x and eight uppercase hex digits, e.g. an address of 255
        /// gives 0x000000FF.
        /// </summary>
        private string RpmAddress => "0x" + mRpm.getRecordingAddress().ToString("X8");

        /// <summary>
        /// Sets a field whatever its access; GetField returns null for an unknown name, so a
        /// misspelt field fails with a NullReferenceException.
        /// </summary>
        private static void Set(object target, string field, object value) => target.GetType().GetField(field, Any).SetValue(target, value);

        /// <summary>A new source from its wizard (getWizard on the toolbox's template, then createSource).</summary>
        private static T FromWizard<T>(MeasurementSourceBase template, BoxElement be, string name, Action<object> fill) where T : MeasurementSourceBase
        {
            // The wizard is disposed on return; it is neither shown nor stepped through its pages,
            // so only the data filled in decides the source.
            using (var wizard = template.getWizard(be))
            {
                var controller = (global::GardeVik.WizardController)wizard.GetType().GetProperty("Controller", Any).GetValue(wizard);
                fill(controller.WizardData);
                // createSource gets the name and an empty second string; the cast throws if the
                // wizard makes another source type.
                return (T)wizard.GetType().GetMethod("createSource", Any).Invoke(wizard, new object[] { name, string.Empty });
            }
        }

        /// <summary>
        /// Converts a MathSourceModel into a MathSource of the logger's container and adds it
        /// through the command stack, which puts it where the writer finds it.
        /// </summary>
        private MathSource AddMath(string name, string formula)
        {
            var container = mLogger.getDirectBoxElement<MathSourceContainer>();
            MathSource math = new MathSourceModel { Name = name, Formula = formula }.ConvertToNewMathSource(container);
            CmdStack.add(new CmdAddNode(container, math), true);
            return math;
        }

        [Fact]
        public void A_math_channel_made_in_its_dialog_is_written_with_its_formula_compiled_for_its_input_channel()
        {
            var container = mLogger.getDirectBoxElement<MathSourceContainer>();
            // Makes the handler fill and apply only the first MathSourceDlg it sees.
            bool pressed = false;
            MathSource math;
            using (new Start.ModalAnswers(form =>
            {
                // The dialog is filled and applied once; one still open after that is cancelled.
                if (form.GetType().Name != "MathSourceDlg" || pressed)
                {
                    return false;
                }
                pressed = true;
                // Reads a private control of the form or of its expression control by field name.
                Control Field(object owner, string name) => (Control)owner.GetType().GetField(name, Any).GetValue(owner);
                Field(form, "tbxName").Text = "Twice";
                // The formula refers to the RPM channel as #Logger#RPM, the logger's name followed
                // by the channel's.
                Field(Field(form, "ctrlMathExpression"), "txtFormula").Text = "#Logger#RPM * 2 + 1";
                ((Button)form.Controls.Find("btnDlgApply", true)[0]).PerformClick();
                return true;
            }))
            {
                // Returns the source the dialog made; it is not in the container until the command
                // below adds it.
                math = MathSourceModelConverter.showMathSourceDialog(new List<ICmd>(), null, container);
            }
            Assert.NotNull(math);
            CmdStack.add(new CmdAddNode(container, math), true);

            XElement awm = Written("Twice");
            Assert.Equal("16", (string)awm.Attribute("awm_type"));
            XElement input = awm.Elements("input").First();
            // The formula's only channel is input 1, the index the program pushes.
            Assert.Equal("1", (string)input.Attribute("idx"));
            Assert.Equal(RpmAddress, (string)input.Attribute("adr"));
            // The program the logger runs: push input 1, push 2.0, multiply, push 1.0, add, end.
            Assert.StartsWith("0101" + "02" + "0000000000000040" + "12" + "02" + "000000000000F03F" + "10" + "00",
                (string)awm.Element("upn").Attribute("upn"));
        }

        [Fact]
        public void A_formula_that_does_not_parse_names_no_channel_or_more_than_four_is_reported_and_written_without_its_program()
        {
            // Five channels, one more than the four inputs a formula may use.
            var inputs = Enumerable.Range(1, 5).Select(i => new ChannelCan(false) { Name = "In" + i }).ToArray();
            mRpm.Parent.AddBoxElement(inputs, false, -1);
            // An unbalanced parenthesis, a channel name no channel has, and five inputs.
            var sources = new[]
            {
                AddMath("Broken", "#Logger#RPM * (2"),
                AddMath("Unknown", "#Logger#Speed + 1"),
                AddMath("Many", string.Join(" + ", inputs.Select(c => "#Logger#" + c.Name))),
            };

            foreach (MathSource source in sources)
            {
                // The entry is still written, but its program is all zeros.
                Assert.Matches("^0+$", (string)Written(source.Name).Element("upn").Attribute("upn"));
                // Each error is tied to the failing source by its id.
                Assert.Contains(MessageModel.Messages, m => m.LogLevel == LogLevel.Error && Equals(m.BoxElementId, source.Id) && m.Message.StartsWith("Formula error"));
            }
            // The message holds the count found and the limit.
            Assert.Contains(MessageModel.Messages, m => m.Message.Contains("Too many input channels: 5, 4"));
        }

        [Fact]
        public void An_old_projects_computation_ahead_of_a_can_channel_becomes_a_math_channel_on_load()
        {
            // As a project written before 2.1 holds them: a computation channel among the CAN channels.
            var computation = new ChannelComputation { Name = "Doubled", ConversionStr = "#Logger#RPM * 2" };
            // A CAN channel after the computation, which must stay a CAN channel.
            mRpm.Parent.AddBoxElement(new BoxElement[] { computation, new ChannelCan(false) { Name = "Speed" } }, false, -1);

            var box = (Box)mModel.Box;
            // An older last-written version makes checkProjectLoadState convert the computation as
            // for an old project.
            box.VersionLastWritten = "2.0.0.0";
            box.checkProjectLoadState(false);

            // Only the computation moved into the math container; Speed is not among the math
            // sources.
            Assert.Equal(new[] { "Doubled" }, mLogger.getDirectBoxElement<MathSourceContainer>().getDirectBoxElementList<MathSource>().Select(m => m.Name));
        }

        /// <summary>
        /// The result shows that a reference is only replaced whole: Speed becomes ref1 while
        /// FrontSpeed and #Logger#Speed, which end in Speed, keep their own refs.
        /// </summary>
        [Fact]
        public void A_channel_name_ending_another_referenced_name_is_stored_as_its_own_ref_only()
        {
            // Speed (a vehicle channel, by its bare name) comes first, so it is replaced first.
            Assert.Equal("ref1 + ref2 * ref3", MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs("Speed + FrontSpeed * #Logger#Speed",
                new[] { ("Speed", "ref1"), ("FrontSpeed", "ref2"), ("#Logger#Speed", "ref3") }));
        }

        [Fact]
        public void A_hysteresis_made_by_its_wizard_is_added_and_written_with_its_thresholds_and_input()
        {
            var hysteresis = FromWizard<HysteresisSource>(new HysteresisSource(), mLogger, "Hot", data =>
            {
                // The data fields the wizard pages would fill: input, the two thresholds and the
                // two output values.
                Set(data, "InputChannel", mRpm);
                Set(data, "ThresholdAB", 6000.0);
                Set(data, "ThresholdBA", 5500.0);
                Set(data, "OutputA", 0.0);
                Set(data, "OutputB", 1.0);
            });

            // createSource places the hysteresis in the logger's computed channels container.
            Assert.Same(mLogger.getDirectBoxElement<ComputedChannelsContainer>(), hysteresis.Parent);
            // It carries two output channels of its own.
            Assert.Equal(2, hysteresis.getDirectBoxElementList<PinChannelMsi>().Count);
            XElement awm = Written("Hot");
            Assert.Equal("15", (string)awm.Attribute("awm_type"));
            Assert.Equal(RpmAddress, (string)awm.Element("input").Attribute("adr"));
            Assert.Equal(6000, Parameter(awm, "THRESHOLD_AB"));
            Assert.Equal(5500, Parameter(awm, "THRESHOLD_BA"));
            Assert.Equal(1, Parameter(awm, "OUTPUT_B"));

            // A single undo removes it, so createSource added it through the command stack.
            CmdStack.undo();
            Assert.Empty(mLogger.getDirectBoxElement<ComputedChannelsContainer>().getDirectBoxElementList<HysteresisSource>());
        }

        [Fact]
        public void The_hysteresis_wizard_refuses_a_missing_input_and_thresholds_not_apart()
        {
            using (var wizard = new HysteresisSource().getWizard(mLogger))
            {
                var controller = (global::GardeVik.WizardController)wizard.GetType().GetProperty("Controller", Any).GetValue(wizard);
                // The first page is the one validating input and thresholds.
                var input = controller.Panels[0];
                bool Valid(Channel channel, double ab, double ba)
                {
                    Set(controller.WizardData, "InputChannel", channel);
                    Set(controller.WizardData, "ThresholdAB", ab);
                    Set(controller.WizardData, "ThresholdBA", ba);
                    // InitPanel reloads the page from the wizard data before IsInputValid checks
                    // it.
                    input.InitPanel();
                    return input.IsInputValid(global::GardeVik.LeaveAction.Next);
                }

                // Only a channel with ThresholdAB above ThresholdBA passes: 6000 over 5500 does,
                // equal values or 5000 under 5500 do not, nor a null channel.
                Assert.True(Valid(mRpm, 6000, 5500));
                Assert.False(Valid(null, 6000, 5500));
                Assert.False(Valid(mRpm, 5500, 5500));
                Assert.False(Valid(mRpm, 5000, 5500));
                // Going back is allowed even with the refused values still set.
                Assert.True(input.IsInputValid(global::GardeVik.LeaveAction.Previous));
            }
        }

        /// <summary>
        /// The condition is added through the command stack first, then its input channel is
        /// pointed at RPM.
        /// </summary>
        private ConditionSourceEvaluation AddCondition(ConditionSourceEvaluation condition)
        {
            CmdStack.add(new CmdAddNode(mLogger.getDirectBoxElement<ConditionSourceContainer>(), condition), true);
            condition.InputChannelRef.Channel = mRpm;
            return condition;
        }

        [Fact]
        public void A_condition_on_a_channel_is_written_with_its_comparison()
        {
            // The arguments give the name, the constant compared with, the operator and the
            // turn-off delay, which is written as 100.
            AddCondition(new ConditionSourceEvaluation("Revving", 5000, ConditionSourceEvaluation.Operators.Greater, 100u));

            XElement awm = Written("Revving");
            Assert.Equal("12", (string)awm.Attribute("awm_type"));
            Assert.Equal(RpmAddress, (string)awm.Element("input").Attribute("adr"));
            // The channel is the comparison's first operand.
            Assert.Equal("OPERAND1", (string)awm.Element("input").Attribute("parName"));
            Assert.Equal(5000, Parameter(awm, "CONSTVAR"));
            Assert.Equal(100, Parameter(awm, "TURN_OFF_DELAY"));
        }

        [Fact]
        public void A_conditions_input_changed_in_its_dialog_and_undone_is_written_with_the_channel_it_points_at()
        {
            var condition = AddCondition(new ConditionSourceEvaluation("Revving", 5000, ConditionSourceEvaluation.Operators.Greater, 0u));
            var speed = new ChannelCan(false) { Name = "Speed" };
            mRpm.Parent.AddBoxElement(new BoxElement[] { speed }, false, -1);

            // As ConditionSourceDlg.GetChanges records a new input channel.
            CmdStack.add(new CmdActionList(new List<ICmd> { new CmdValueChanged(condition.InputChannelRef, "Channel", mRpm, speed) }, "Changed"), true);
            Assert.Same(speed, condition.InputChannelRef.Channel);
            // The writer reads the channel the reference currently points at.
            Assert.Equal("0x" + speed.getRecordingAddress().ToString("X8"), (string)Written("Revving").Element("input").Attribute("adr"));

            CmdStack.undo();
            Assert.Same(mRpm, condition.InputChannelRef.Channel);
            Assert.Equal(RpmAddress, (string)Written("Revving").Element("input").Attribute("adr"));
        }

        [Fact]
        public void A_range_condition_writes_its_bounds_and_combined_conditions_are_written_as_or_of_ands()
        {
            var revving = AddCondition(new ConditionSourceEvaluation("Revving", 5000, ConditionSourceEvaluation.Operators.Greater, 0u));
            // In range mode the constant and operator play no part; the bounds 2000 and 4000 are
            // written instead.
            var band = AddCondition(new ConditionSourceEvaluation("Band", 0, ConditionSourceEvaluation.Operators.Equals, 0u)
            {
                CompareMode = ConditionSourceEvaluation.CompareModes.Range, RangeMinValue = 2000, RangeMaxValue = 4000,
            });
            XElement range = Written("Band");
            Assert.Equal(2000, Parameter(range, "RANGE_LEFT"));
            Assert.Equal(4000, Parameter(range, "RANGE_RIGHT"));
            Assert.DoesNotContain(range.Elements("parameter"), p => (string)p.Attribute("parName") == "CONSTVAR");

            // Operator 1 is "and" (one AND vector of both), 2 "or" (an AND vector each).
            foreach (var (name, op, vectors) in new[] { ("Both", 1, new[] { 2 }), ("Either", 2, new[] { 1, 1 }) })
            {
                // The combination has a non-public constructor taking its name, the two conditions
                // and the operator number.
                var combination = (ConditionSourceCombination)Activator.CreateInstance(typeof(ConditionSourceCombination), Any, null,
                    new object[] { name, revving, band, op }, null);
                CmdStack.add(new CmdAddNode(mLogger.getDirectBoxElement<ConditionSourceContainer>(), combination), true);
                XElement awm = Written(name);
                Assert.Equal("13", (string)awm.Attribute("awm_type"));
                // "and" gives one AND vector with two condIn, "or" two AND vectors with one each.
                Assert.Equal(vectors, awm.Element("orVecs").Elements("andVec").Select(v => v.Elements("condIn").Count()));
                // One input with an address for each combined condition.
                Assert.Equal(2, awm.Element("inputList").Elements("input").Count(i => i.Attribute("adr") != null));
            }
        }

        /// <summary>The logger's first analog pin, in its input channels, with its transformations.</summary>
        private PinAnalog AnalogPin() => LoggerPin(new PinAnalog(1));

        /// <summary>The given pin of the logger, in its input channels, with its transformations.</summary>
        private T LoggerPin<T>(T pin) where T : Pin
        {
            // Each call adds another input channels container to the logger; transformations are
            // created once the pin is in the tree.
            var pins = new InputChannelsContainer();
            mLogger.AddBoxElement(new BoxElement[] { pins }, false, -1);
            pins.AddBoxElement(new BoxElement[] { pin }, false, -1);
            pin.createTransformations(mLogger);
            return pin;
        }

        [Fact]
        public void A_characteristic_curve_in_ohm_is_written_in_millivolts_through_the_pins_pull_up()
        {
            PinAnalog pin = AnalogPin();
            var template = new CharCurveSource(PinType.Analog, "Curve", string.Empty);
            var curve = FromWizard<CharCurveSource>(template, pin, "Oil", data =>
            {
                // Two points: 0 ohm reads 150, 4990 ohm reads 20.
                Set(data, "SamplingPointList", new SamplingPointListType(new[] { new SamplingPoint(0, 150), new SamplingPoint(4990, 20) }));
                Set(data, "XAxisUnit", RcSettings.Default.strDefUnitOhm);
                Set(data, "PullUpValue", PullUpValue._4990);
            });
            Assert.Same(pin, curve.Parent);
            // The wizard's pull-up choice is set on the pin's pull-up element.
            Assert.Equal(PullUpValue._4990, pin.getDirectBoxElement<PinPullUp>().Value);
            XElement awm = Written("Oil");
            Assert.Equal("2", (string)awm.Attribute("awm_type"));
            // ANA01 is on hardware channel 0 in the description.
            Assert.Equal("0", (string)awm.Element("config").Attribute("hwChannelIdx"));
            // The sensor against the 4990 ohm pull-up divides the 5 V range: 4990 ohm reads 2500 mV.
            Assert.Equal(new[] { (0.0, 150.0), (2500.0, 20.0) },
                awm.Element("curve").Elements("value").Select(v => ((double)v.Attribute("x"), (double)v.Attribute("y"))));
        }

        /// <summary>
        /// Shows a curve wizard filled by the given action and goes on from the pin's page, which
        /// comes first, to the curve page; returns the wizard's controller.
        /// </summary>
        private static global::GardeVik.WizardController ShowCurvePage(Form wizard, Action<object> fill)
        {
            // Show and DoEvents let the form create its controls and load before NavigateNext is
            // called as the Next button's handler would be.
            var controller = (global::GardeVik.WizardController)wizard.GetType().GetProperty("Controller", Any).GetValue(wizard);
            fill(controller.WizardData);
            wizard.Show();
            Application.DoEvents();
            controller.Wizard_NavigateNext(wizard, EventArgs.Empty);
            return controller;
        }

        /// <summary>
        /// The curve page of the wizard: after the x axis is switched from ohm to millivolts, pasted
        /// points join the millivolt points shown, not the ohm points.
        /// </summary>
        [Fact]
        public void Points_pasted_after_switching_the_curves_x_axis_unit_join_the_points_of_the_unit_shown()
        {
            PinAnalog pin = AnalogPin();
            using (var wizard = new CharCurveSource(PinType.Analog, "Curve", string.Empty).getWizard(pin))
            {
                ShowCurvePage(wizard, data =>
                {
                    Set(data, "SamplingPointList", new SamplingPointListType(new[] { new SamplingPoint(0, 150), new SamplingPoint(4990, 20) }));
                    Set(data, "XAxisUnit", RcSettings.Default.strDefUnitOhm);
                });
                // The curve page's panel.
                object panel = wizard.GetType().GetField("mPanel2", Any).GetValue(wizard);
                var unit = (ComboBox)panel.GetType().GetField("cmbXAxisUnit", Any).GetValue(panel);
                var points = (BindingSource)panel.GetType().GetField("bsSamplingPoints", Any).GetValue(panel);

                // Switching the unit to millivolts converts the points shown, so 4990 ohm no
                // longer appears.
                unit.SelectedItem = GuiLayer.EnumDesc.GetDescription(XAxisUnits.mV);
                var shown = ((SamplingPointListType)points.DataSource).Select(p => p.XValue).ToList();
                Assert.DoesNotContain(4990, shown);
                // A paste of one row, x 100 and y 7, with event arguments made through their
                // non-public constructor.
                panel.GetType().GetMethod("dgvSamplingPoints_OnPasteFromClipboard", Any)
                    .Invoke(panel, new object[] { null, Activator.CreateInstance(typeof(global::GardeVik.PasteFromClipboardEventArgs), Any, null, new object[] { "100\t7" }, null) });

                // The pasted point joins the millivolt points, kept in order of x.
                Assert.Equal(shown.Concat(new[] { 100.0 }).OrderBy(x => x), ((SamplingPointListType)points.DataSource).Select(p => p.XValue));
                wizard.Close();
            }
        }

        /// <summary>
        /// The curve page holding its sixteen points offers no new row; an x value repeating the
        /// last point's is refused as any repeated x value is.
        /// </summary>
        [Fact]
        public void A_full_curve_refuses_an_x_value_repeating_the_last_points()
        {
            using (var wizard = new CharCurveSource(PinType.Analog, "Curve", string.Empty).getWizard(AnalogPin()))
            {
                ShowCurvePage(wizard, data => Set(data, "SamplingPointList",
                    new SamplingPointListType(Enumerable.Range(0, 16).Select(i => new SamplingPoint(i * 100, i)).ToArray())));
                object panel = wizard.GetType().GetField("mPanel2", Any).GetValue(wizard);
                var grid = (DataGridView)panel.GetType().GetField("dgvSamplingPoints", Any).GetValue(panel);
                var points = (BindingSource)panel.GetType().GetField("bsSamplingPoints", Any).GetValue(panel);
                Assert.False(grid.AllowUserToAddRows);

                // The first point's x is set to 1500, the last point's x.
                grid.CurrentCell = grid[0, 0];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "1500";
                grid.EndEdit();

                // The edit is refused and every x stays as it was.
                Assert.Equal(Enumerable.Range(0, 16).Select(i => i * 100.0), ((SamplingPointListType)points.DataSource).Select(p => p.XValue));
                wizard.Close();
            }
        }

        /// <summary>
        /// The curve wizard's output page: the output type chosen is taken when the page is left;
        /// shown again with 32 bits, the adjustment value still spins in a step above zero.
        /// </summary>
        [Fact]
        public void The_adjustment_value_of_a_32_bit_curve_output_spins_in_a_step_above_zero()
        {
            using (var wizard = new CharCurveSource(PinType.Analog, "Curve", string.Empty).getWizard(AnalogPin()))
            {
                var controller = ShowCurvePage(wizard, data => Set(data, "SamplingPointList", new SamplingPointListType(new[] { new SamplingPoint(0, 0), new SamplingPoint(5000, 100) })));
                // On to the output page.
                controller.Wizard_NavigateNext(wizard, EventArgs.Empty);
                object panel = controller.Panels.Single(p => p.GetType().Name == "PanelAnalogSource");
                ((ComboBox)panel.GetType().GetField("cmbOutput", Any).GetValue(panel)).SelectedItem = GuiLayer.EnumDesc.GetDescription(OutputDataTypes.SLONG);
                // Leaving the page takes the 32-bit output; coming back shows the page again with
                // it.
                controller.Wizard_NavigatePrevious(wizard, EventArgs.Empty);
                controller.Wizard_NavigateNext(wizard, EventArgs.Empty);

                var adjustment = (global::GardeVik.ComboNumericUpDown)panel.GetType().GetField("nudAdjustmentValue", Any).GetValue(panel);
                Assert.True(adjustment.Increment > 0m);
                wizard.Close();
            }
        }

        [Fact]
        public void A_velocity_sources_channel_is_declared_with_the_signed_type_of_its_output()
        {
            // A frequency pin, number 2, placed like the analog pin.
            var pin = LoggerPin(new PinFrequency(2));
            var velocity = FromWizard<VelocitySource>(new VelocitySource(PinType.Frequency, "Velocity", string.Empty), pin, "Speed",
                data => Set(data, "OutputType", OutputDataTypes.SSHORT));

            PinChannelMsi physical = velocity.getDirectBoxElementList<PinChannelMsi>().Single(c => c.Type == ChannelType.Physical);
            // The signed 16-bit output type gives a signed word channel.
            Assert.Equal(RaceCon.A2L.DataTypes.SWORD, physical.DataType);
        }

        /// <summary>
        /// Deleting an item inside a pin's source control closes no gap on the pin's sheet: the
        /// item's position is inside its source, not on the sheet.
        /// </summary>
        [Fact]
        public void Deleting_an_item_of_a_pins_first_source_leaves_the_second_source_in_place()
        {
            PinAnalog pin = AnalogPin();
            foreach (string name in new[] { "Oil", "Water" })
            {
                FromWizard<CharCurveSource>(new CharCurveSource(PinType.Analog, "Curve", string.Empty), pin, name, data =>
                    Set(data, "SamplingPointList", new SamplingPointListType(new[] { new SamplingPoint(0, 150), new SamplingPoint(4990, 20) })));
            }
            using (var form = new Form())
            {
                // The sheet is given the pin through its BoxElement property, then shown so the
                // controls are laid out.
                var sheet = new GuiLayer.PinToChannelSheet();
                typeof(GuiLayer.BaseSheet).GetProperty("BoxElement").SetValue(sheet, pin);
                form.Controls.Add(sheet);
                form.Show();
                // The two curve sources' controls in the order they appear on the sheet.
                var sources = sheet.Controls.OfType<GuiLayer.TransformationItemCtrl>().Where(c => c.HostedBoxElement is CharCurveSource).OrderBy(c => c.Top).ToList();
                // The topmost item inside the first source, which sits above the second source.
                var item = sources[0].Controls.OfType<GuiLayer.TransformationItemCtrl>().OrderBy(c => c.Top).First();
                int top = sources[1].Top;
                Assert.True(item.Top < top);

                // Deletion is reported to the sheet as the model would report it.
                sheet.ElementUpdate(item.HostedBoxElement, BoxElementAction.Delete);

                Assert.Equal(top, sources[1].Top);
            }
        }

        [Fact]
        public void A_sources_output_channels_turn_the_loggers_raw_values_into_physical_values_and_back()
        {
            MathSource math = AddMath("Scaled", "#Logger#RPM / 4");
            // A signed 16-bit output over 0 to 10000.
            math.MathOutputType = OutputDataTypeMath.SSHORT;
            math.Min = 0;
            math.Max = 10000;
            PinChannelMsi physical = math.getDirectBoxElementList<PinChannelMsi>().Single(c => c.Type == ChannelType.Physical);
            PinChannelMsi flag = math.getDirectBoxElementList<PinChannelMsi>().Single(c => c.Type == ChannelType.Other);

            // An integer output: the range is quantized in a step the logger scales its raw value by.
            XElement config = Written("Scaled").Element("config");
            double step = (double)config.Attribute("fact");
            // Physical value = raw × fact + offs, so one raw step is fact and raw 0 is offs.
            Assert.Equal(step, physical.toPhysical(1) - physical.toPhysical(0), 6);
            Assert.Equal((double)config.Attribute("offs"), physical.toPhysical(0), 6);
            Assert.InRange(physical.toRaw(10000), short.MinValue, short.MaxValue);
            // 7000 converts to raw and back unchanged within six decimals.
            Assert.Equal(7000, physical.toPhysical(physical.toRaw(7000)), 6);

            // A forced quantization takes the given factor and offset.
            math.ForceQuantization = true;
            // With forced quantization the factor and offset given are used as they stand.
            math.Factor = 0.5;
            math.Offset = 100;
            // Rebuilds the configuration before the channels are checked; its entry is not used.
            Written("Scaled");
            // Raw = (5000 − 100) / 0.5 = 9800.
            Assert.Equal(9800, physical.toRaw(5000), 6);
            Assert.Equal(5000, physical.toPhysical(9800), 6);

            // The boolean output is not scaled.
            Assert.Equal(1, flag.toPhysical(1));
            // The boolean output passes its values unscaled both ways.
            Assert.Equal(1, flag.toRaw(1));
        }

        [Fact]
        public void An_integer_output_whose_range_is_a_tenth_of_the_types_is_written_in_steps_of_a_tenth()
        {
            MathSource math = AddMath("Tenths", "#Logger#RPM / 4");
            math.MathOutputType = OutputDataTypeMath.SSHORT;
            math.Min = 0;
            // A 0 to 6553.5 range over the 65535 steps of a signed short gives 6553.5 / 65535 =
            // 0.1 a step.
            math.Max = 6553.5;

            Assert.Equal(0.1, (double)Written("Tenths").Element("config").Attribute("fact"), 6);
        }
    }
}
