using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Core.Interceptors;
using RaceCon.Api;
using RaceCon.Api.MeasurementService;
using Xunit;
using Channel = RaceCon.Api.MeasurementService.Channel;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The measurement service bound as ApiServer binds it (with the licence interceptor), served on
    /// 127.0.0.1 and called by a gRPC client.
    /// </summary>
    public class ApiServerTests
    {
        /// <summary>
        /// Records the rates the service forwards. When unlicensed it throws the licence exception,
        /// so the interceptor's mapping shows at the client.
        /// </summary>
        private sealed class Backend : IMeasurementClient
        {
            public bool Licensed = true;
            public readonly List<(string, string, uint)> Rates = new List<(string, string, uint)>();

            /// <summary>
            /// No updates are pushed; these tests use only the unary calls.
            /// </summary>
            public IObservable<IMeasurementsUpdate> Measurements => Observable.Empty<IMeasurementsUpdate>();

            public Task TrySetMeasurementRate(IEnumerable<(string deviceName, string channelName, uint measurementCycle)> channels)
            {
                Rates.AddRange(channels);
                return Task.CompletedTask;
            }

            public Task<IEnumerable<(IChannel, uint)>> GetMeasuredChannelsOnCurrentSheet()
                => Task.FromResult(Enumerable.Empty<(IChannel, uint)>());

            public Task<IEnumerable<IChannel>> GetChannels()
            {
                if (!Licensed) throw new LicenseException(typeof(MeasurementServiceImpl), this, "The API needs a licence.");
                return Task.FromResult<IEnumerable<IChannel>>(new[] { new Channel { DeviceName = "MS6", ChannelName = "nmot" } });
            }
        }

        private static (Server, MeasurementService.MeasurementServiceClient) Start(Backend backend)
        {
            var server = new Server
            {
                Services = { MeasurementService.BindService(new MeasurementServiceImpl(backend)).Intercept(new LicenseExceptionInterceptor()) },
                Ports = { new ServerPort("127.0.0.1", 0, ServerCredentials.Insecure) },
            };
            server.Start();
            // BoundPort is known only after Start, so the client is built after it.
            var channel = new Grpc.Core.Channel("127.0.0.1", server.Ports.First().BoundPort, ChannelCredentials.Insecure);
            return (server, new MeasurementService.MeasurementServiceClient(channel));
        }

        [Fact]
        public async Task Server_answers_channels_and_takes_rates()
        {
            var backend = new Backend();
            var (server, client) = Start(backend);
            try
            {
                var result = await client.GetChannelsAsync(new Empty());
                Assert.Equal("MS6/nmot", string.Join(";", result.Channels.Select(c => c.DeviceName + "/" + c.ChannelName)));

                var request = new TrySetMeasurementRateRequest();
                // 100 Hz arrives at the backend as the uint 100 in the measurementCycle slot,
                // passed through unchanged.
                request.Channels.Add(new ChannelAndRate { Channel = new Channel { DeviceName = "MS6", ChannelName = "nmot" }, MeasurementFrequencyInHz = 100 });
                await client.TrySetMeasurementRateAsync(request);
                Assert.Equal(new[] { ("MS6", "nmot", 100u) }, backend.Rates);
            }
            finally
            {
                // KillAsync cancels calls still running instead of waiting for them, so a failed
                // assert cannot leave the test hanging.
                await server.KillAsync();
            }
        }

        [Fact]
        public async Task Licence_error_reaches_the_client_as_permission_denied()
        {
            var (server, client) = Start(new Backend { Licensed = false });
            try
            {
                var e = await Assert.ThrowsAsync<RpcException>(async () => await client.GetChannelsAsync(new Empty()));
                Assert.Equal(StatusCode.PermissionDenied, e.StatusCode);
                // The exception's message travels to the client as the status detail.
                Assert.Equal("The API needs a licence.", e.Status.Detail);
            }
            finally
            {
                await server.KillAsync();
            }
        }
    }
}
