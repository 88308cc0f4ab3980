/*
 * Adapts an IMeasurementClient backend to the generated gRPC measurement service. Most calls
 * convert backend tuples to protobuf messages. Subscribe pushes observable measurement updates
 * into an unbounded channel. A dedicated thread drains that channel into the response stream until
 * the call is cancelled or a write fails, optionally throttling per measurement list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using RaceCon.Common;

namespace RaceCon.Api.MeasurementService {
	public class MeasurementServiceImpl : MeasurementService.MeasurementServiceBase {
		private IMeasurementClient be;

		public MeasurementServiceImpl(IMeasurementClient Backend) {
			this.be = Backend;
		}

		public override Task<Empty> TrySetMeasurementRate(TrySetMeasurementRateRequest request, ServerCallContext context) {
			be.TrySetMeasurementRate(request.Channels.Select(c => (c.Channel.DeviceName, c.Channel.ChannelName, c.MeasurementFrequencyInHz)));
			return Task.FromResult(new Empty());
		}

		public override async Task<GetMeasuredChannelsOnCurrentSheetResult> GetMeasuredChannelsOnCurrentSheet(Empty request, ServerCallContext context) {
			var channels = await be.GetMeasuredChannelsOnCurrentSheet();
			return new GetMeasuredChannelsOnCurrentSheetResult() {
				Channels = { channels.Select(c => new ChannelAndRate() {
					Channel = new Channel(c.Item1),
					MeasurementFrequencyInHz = c.Item2
				})}
			};
		}

		/// <summary>
		/// The returned task completes only when the dispatcher thread stops, which keeps the
		/// streaming call open until then.
		/// </summary>
		public override Task Subscribe(SubscriptionRequest request, IServerStreamWriter<MeasurementsUpdate> responseStream, ServerCallContext context) {
			var observable = be.Measurements;

			TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
			CancellationTokenSource cts = new CancellationTokenSource();
			// Client cancellation is forwarded to the local source, which both ends the observable
			// subscriptions and stops the dispatcher loop.
			context.CancellationToken.Register(() => {
				cts.Cancel();
			});

			var writingChannel = System.Threading.Channels.Channel.CreateUnbounded<IMeasurementsUpdate>();
			// Polls the channel with a 1 ms sleep when empty, so writes to the response stream
			// stay on one thread and never overlap.
			Thread dispatcherThread = new Thread(() => {
				while (true) {
					if (cts.IsCancellationRequested) {
						tcs.TrySetResult(null);
						return;
					}
					if (writingChannel.Reader.TryRead(out var update)) {
						try {
							// Updates that are not already MeasurementsUpdate messages are wrapped
							// by constructing one from them.
							responseStream.WriteAsync((update as MeasurementsUpdate) ?? new MeasurementsUpdate(update)).Wait(cts.Token);
						} catch (Exception e) {
							cts.Cancel();
							tcs.SetResult(null);
							RcLogger.Error(this, "Error writing measurements update", e);
							return;
						}
					} else {
						Thread.Sleep(1);
					}
				}
			});
			dispatcherThread.Start();

			// A rate of 0 means no throttling, and every update is forwarded.
			if (request.MaxMeasurementFrequencyInHz == 0) {
				observable.Subscribe(x => { writingChannel.Writer.TryWrite(x); }, cts.Token);
			} else {
				// Example: 4 Hz gives a 250 ms window. Updates of one list at 0, 200 and 300 ms
				// pass, drop and pass, because 300 − 0 > 250 but 200 − 0 is not.
				TimeSpan window = TimeSpan.FromSeconds(1.0 / request.MaxMeasurementFrequencyInHz);
				Dictionary<(uint deviceId, ushort mId), DateTime> lastUpdateTimes = new Dictionary<(uint deviceId, ushort mId), DateTime>();
				observable.Subscribe(x => {
					// Metadata updates bypass throttling entirely.
					if (x.Metadata != null) {
						writingChannel.Writer.TryWrite(x);
					} else {
						var list = x.MeasurementList;
						if (list != null) {
							var measurementKey = (list.DeviceId, list.MeasurementListId);
							// DateTime.MinValue makes the first update of each device and list
							// pair always pass.
							var lastUpdateTime = lastUpdateTimes.TryGetValue(measurementKey, out var t) ? t : DateTime.MinValue;
							if (list.Timestamp - lastUpdateTime > window) {
								lastUpdateTimes[measurementKey] = list.Timestamp;
								writingChannel.Writer.TryWrite(x);
							}
						}
					}
				}, cts.Token);
			}

			return tcs.Task;
		}

		public override async Task<GetChannelsResult> GetChannels(Empty request, ServerCallContext context) {
			var channels = await be.GetChannels();
			return new GetChannelsResult() {
				Channels = { channels.Select(c => new Channel(c))},
			};
		}
	}
}
