using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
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

        private static int Refusals()
        {
            lock (MessageModel.Messages)
            {
                return MessageModel.Messages.Count(m => m.LogLevel == LogLevel.Error && m.Message == Refusal);
            }
        }
    }
}
