using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using RaceCon.Api.CharacteristicService;
using RaceCon.Api.MeasurementService;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.ProjectTree;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.Api
{
    /// <summary>
    /// The program's API as it starts it: MainViewController creates the ApiController, and the
    /// main window's idle pass (Program's Application.Idle) hands on to its OnIdle, which starts the
    /// gRPC server when the "Enable API" setting is on and the licence holds the API right. Every
    /// RPC runs behind that check, so under the standard licence the job is its refusal.
    /// </summary>
    [Collection("User settings")]
    public class ApiControllerTests
    {
        private const string Refusal = "API has been disabled because your license does not permit API usage. Please contact your Contoso representative.";

        [Fact]
        public void EnablingTheApiIsRefusedUnderTheStandardLicenceSwitchingItOffWithOneErrorAndNoServer()
        {
            Form view = MainWindowTests.StartMainWindow();
            bool enabled = RcSettings.Default.EnableAPI;
            MethodInfo onIdle = view.GetType().GetMethod("onIdle", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                int before = Refusals();
                RcSettings.Default.EnableAPI = true;
                onIdle.Invoke(view, null);

                Assert.False(RcSettings.Default.EnableAPI);
                Assert.Equal(before + 1, Refusals());
                using (var client = new TcpClient())
                {
                    Assert.ThrowsAny<SocketException>(() => client.Connect("127.0.0.1", 30060));
                }

                // switched on again, the check runs again and refuses, but the same error is not logged twice
                RcSettings.Default.EnableAPI = true;
                onIdle.Invoke(view, null);
                Assert.False(RcSettings.Default.EnableAPI);
                Assert.Equal(before + 1, Refusals());
            }
            finally
            {
                RcSettings.Default.EnableAPI = enabled;
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void WithTheApiRightAClientListsTheProjectsCharacteristicsAndChannelsFromTheUiThread()
        {
            Form view = MainWindowTests.StartMainWindow();
            bool enabled = RcSettings.Default.EnableAPI;
            var channel = new Grpc.Core.Channel("localhost", 30060, ChannelCredentials.Insecure);
            try
            {
                CanBus bus = CanImportExportTests.AddLoggerWithBus(view, ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getDirectBoxElement<Vehicle>());
                bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(new ChannelCan { Name = "RPM" });
                bus.getParent<Device>().AddBoxElement(new CharacteristicECUUser { Name = "Boost" });
                StartApi(view);

                var characteristics = Answer(new CharacteristicService.CharacteristicServiceClient(channel).GetCharacteristicsAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(20)).ResponseAsync);
                Assert.Contains(characteristics.Characteristics, c => c.DeviceName == "Logger" && c.CharacteristicName == "Boost");
                var channels = Answer(new MeasurementService.MeasurementServiceClient(channel).GetChannelsAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(20)).ResponseAsync);
                Assert.Contains(channels.Channels, c => c.DeviceName == "Logger" && c.ChannelName == "RPM");
            }
            finally
            {
                channel.ShutdownAsync().Wait();
                RcSettings.Default.EnableAPI = enabled;
                MainWindowTests.Close(view);
            }
        }

        /// <summary>
        /// The main window's idle pass starts the API, with the licence check's answer for the API right in
        /// this process only; the backends post to this thread.
        /// </summary>
        internal static void StartApi(Form view)
        {
            PostToThisThread();
            object api = MainWindowTests.Get(MainWindowTests.Get(view, "mController"), "ApiController");
            api.GetType().GetField("Licensed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(api, true);
            RcSettings.Default.EnableAPI = true;
            view.GetType().GetMethod("onIdle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts through one control, made on the first
        /// thread that used it; the test host runs tests on more than one thread, so it is made
        /// again on this test's UI thread.
        /// </summary>
        private static void PostToThisThread()
        {
            var control = new Control();
            control.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, control);
        }

        /// <summary>The backends switch to the UI thread: its messages are pumped until the call answers or its deadline passes.</summary>
        private static T Answer<T>(Task<T> call)
        {
            while (!call.IsCompleted)
            {
                Application.DoEvents();
            }
            return call.Result;
        }

        private static int Refusals()
        {
            lock (MessageModel.Messages)
            {
                return MessageModel.Messages.Count(m => m.LogLevel == LogLevel.Error && m.Message == Refusal);
            }
        }
    }
}
