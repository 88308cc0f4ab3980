/*
 * Bridges the vehicle's measuring devices to an API measurement stream and rate-control calls.
 * Each subscription to Measurements attaches handlers to every configured device controller on the
 * main sync context. It emits metadata whenever a device's DAQ lists start and a value list
 * whenever measurements arrive. When the last subscriber leaves, it removes the channels that
 * TrySetMeasurementRate recorded in the shared per-device set. The query methods switch to the
 * main thread before reading the device tree or the active sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RaceCon.A2L;
using RaceCon.Api.MeasurementService;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Google.Protobuf.WellKnownTypes;
using Channel = RaceCon.Model.Signals.Channel;

namespace RaceCon.Api;

public class MeasurementServiceBackend : IMeasurementClient
{
    /// <summary>
    /// Channels this backend asked each device to measure, keyed by device instance; it is emptied
    /// when the subscriber count falls to zero.
    /// </summary>
    private readonly Dictionary<Device, HashSet<Channel>> ApiMeasuredChannels;

    /// <summary>
    /// Live subscriptions to Measurements; it is changed only inside Invoke, so increments and
    /// decrements run on the sync context one after another.
    /// </summary>
    private int SubscribersCount;
    
    public IObservable<IMeasurementsUpdate> Measurements { get; }
    
    private readonly IMainView MainView;

    public MeasurementServiceBackend(IMainView mainView)
    {
        // With reference equality, two distinct Device objects never share an entry, even if they
        // compare equal by value.
        ApiMeasuredChannels = new(ReferenceEqualityComparer<object>.Comparer);
        MainView = mainView;
        
        // Observable.Create runs the lambda once per subscriber, so each subscriber gets its own
        // handlers and metadata dictionary, while SubscribersCount and ApiMeasuredChannels are
        // shared by all.
        Measurements = Observable.Create<IMeasurementsUpdate>(
            observer =>
            {
                // Send blocks until setup finishes on the main context, so the box tree is read
                // and handlers are attached there before the disposable is returned.
                return Invoke(() =>
                {
                    SubscribersCount++;

                    var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
                    var devices = vehicle.getDirectBoxElementList<Device>();
                    
                    var disposable = new CompositeDisposable();
                    
                    disposable.Add(Disposable.Create(() =>
                    {
                        Invoke(() =>
                        {
                            SubscribersCount--;
                            // Only the last departing subscriber cancels: with two subscribers,
                            // disposing one leaves the count at 1 and the measurements keep
                            // running.
                            if (SubscribersCount == 0)
                            {
                                // Cancel old measurements
                                foreach (var kvp in ApiMeasuredChannels)
                                {
                                    // Devices whose set is empty get no removeMeasurement call.
                                    if (kvp.Value.Any())
                                    {
                                        kvp.Key.removeMeasurement(kvp.Value);
                                    }
                                }

                                ApiMeasuredChannels.Clear();
                            }
                        });
                    }));
                    
                    // Latest DAQ list info per device id; every metadata update resends the lists
                    // of all devices seen so far, not only the one that just started.
                    var measurements = new Dictionary<uint, List<MeasurementsUpdate.Types.MeasurementListInfo>>();

                    foreach (var device in devices)
                    {
                        // Devices lacking a controller or a configuration get no handlers and
                        // produce no updates for this subscriber.
                        if (device.DeviceController is not { } controller) continue;
                        if (device.GetDeviceConfiguration() == null) continue;

                        var deviceName = device.Name;
                        var deviceId = device.Id.Id;
                        
                        EventHandler<MeasuringDeviceController.MeasurementsStartingEventArgs> measurementsStartingHandler = (_, e) =>
                        {
                            // Replacing the device's entry drops its previous lists, so a restart
                            // with fewer DAQ lists leaves no stale ones in the metadata.
                            measurements[deviceId] = e.DaqList.Select(x => new MeasurementsUpdate.Types.MeasurementListInfo
                            {
                                DeviceId = deviceId,
                                MeasurementListId = x.Number,
                                Channels = { x.Measurements.Select(c => new MeasurementService.Channel(new ChannelWrapper(c, deviceName))) },
                            }).ToList();
                                
                            observer.OnNext(new MeasurementsUpdate
                            {
                                Metadata = new MeasurementsUpdate.Types.MeasurementsMetadata
                                {
                                    MeasurementListInfos = { measurements.SelectMany(kvp => kvp.Value) },
                                },
                            });
                        };
                        
                        // It seems to only handle it after it has started
                        controller.MeasurementsStarting += measurementsStartingHandler;
                        // The handler is detached on disposal, so the controller stops calling
                        // into a finished observer.
                        disposable.Add(Disposable.Create(() =>
                        {
                            controller.MeasurementsStarting -= measurementsStartingHandler;
                        }));

                        // When a DAQ list already exists, metadata is emitted at once, so a
                        // subscriber that joins while measuring runs gets channel info before any
                        // values.
                        if (controller.mDAQList is { } list)
                        {
                            measurementsStartingHandler(this, new(list));
                        }

                        EventHandler<MeasuringDeviceController.MeasurementsReceivedEventArgs> measurementsReceivedHandler = (_, e) =>
                        {
                            // Value updates carry only the device id and list number; consumers
                            // match them to channels through the metadata sent earlier.
                            // Timestamp.FromDateTime accepts only UTC times, which is why the
                            // timestamp is converted first.
                            observer.OnNext(new MeasurementsUpdate
                            {
                                MeasurementList = new MeasurementsUpdate.Types.MeasurementList
                                {
                                    DeviceId = device.Id.Id,
                                    MeasurementListId = e.DAQNumber,
                                    Timestamp = Timestamp.FromDateTime(e.Timestamp.ToUniversalTime()),
                                    Measurements = { e.Values },
                                },
                            });
                        };
                        controller.MeasurementsReceived += measurementsReceivedHandler;
                        disposable.Add(Disposable.Create(() =>
                        {
                            controller.MeasurementsReceived -= measurementsReceivedHandler;
                        }));
                    }
                
                    return disposable;
                });
            });
    }


    /// <summary>
    /// Pairs a model channel with its device name behind IChannel. The name is read on first access
    /// and then cached, so a wrapper keeps showing the name it first read.
    /// </summary>
    private record ChannelWrapper(Channel Channel, string DeviceName) : IChannel
    {
        private string? _channelName;
        public string ChannelName => _channelName ??= Channel.Name;
    }

    /// <summary>
    /// Requests are grouped by device name and then by cycle; unknown device names and channel
    /// names not among the measurable channels are ignored.
    /// </summary>
    public async Task TrySetMeasurementRate(IEnumerable<(string deviceName, string channelName, uint measurementCycle)> channels)
    {
        await GlobalSyncHandler.SwitchToMainThread();

        var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
        // ToDictionary throws if two devices share a name.
        var devices = vehicle.getDirectBoxElementList<Device>().ToDictionary(d => d.Name);

        foreach (var group in channels.GroupBy(x => x.deviceName, x => (Channel: x.channelName, Frequency: x.measurementCycle)))
        {
            // Update stimulation rates
            if (!devices.TryGetValue(group.Key, out var device))
            {
                continue;
            }

            var config = device.GetDeviceConfiguration();
            // Devices without a configuration or controller are skipped, as in subscriptions.
            if (config == null) continue;
            if (device.DeviceController is not { } controller) continue;
            // Names match case-insensitively, so "RPM" finds a channel named "Rpm".
            var channelsByName = GetMeasurableChannels(device).ToDictionary(c => c.Name, StringComparer.InvariantCultureIgnoreCase);
            var dict = new Dictionary<Channel, int>();
            // For example, cycles 10, 10 and 100 on one device make two groups, and each group
            // resolves to a single configuration index shared by its channels.
            foreach (var rateGroup in group.GroupBy(x => x.Frequency))
            {
                var index = config.GetIndexFromMeasurementFrequency(rateGroup.Key);
                // A negative index means no configured rate matches the requested cycle.
                if (index < 0) index = 0; // Set it to the fastest rate
                
                foreach (var name in rateGroup.Select(x => x.Channel))
                {
                    if (channelsByName.TryGetValue(name, out var c))
                    {
                        // If a channel is listed under two cycles, the group handled later
                        // overwrites the earlier index.
                        dict[c] = index;
                    }
                }
            }
            
            if (!ApiMeasuredChannels.TryGetValue(device, out var measuredChannels))
            {
                measuredChannels = new HashSet<Channel>(ReferenceEqualityComparer<object>.Comparer);
                ApiMeasuredChannels[device] = measuredChannels;
            }

            var currentlyMeasured = device.MeasurementDict.GetMeasuredChannels(device);
            foreach (var kvp in dict)
            {
                // So that the rate in dict is used in place of the old rate for the same channel
                currentlyMeasured.Remove(kvp.Key);
            }
            // The check sees the device's existing channels together with the requested rates.
            // Changes are applied only when it returns a non-null list; on null, neither the
            // device nor the recorded set is touched.
            var fallbacks = controller.CheckRateAvailablility(currentlyMeasured, dict);
            if (fallbacks != null)
            {
                // Update the rates with the fallback rates where neccessary.
                foreach (var fallback in fallbacks)
                {
                    var fallbackRate = fallback.FallbackRate;
                    // A fallback overrides the requested index for each channel it lists; for
                    // example, a request for index 0 becomes the fallback's index 2.
                    foreach (var channel in fallback.ReplacedChannels)
                    {
                        dict[channel] = fallbackRate;
                    }
                }

                // Channels already recorded are removed before addMeasurement, so each ends up
                // measured once, at the new rate.
                var toRemove = new List<Channel>();
                foreach (var kvp in dict)
                {
                    if (!measuredChannels.Add(kvp.Key))
                    {
                        // The channel was already measured with a 'stale' rate, so it needs to be removed first.
                        toRemove.Add(kvp.Key);
                    }
                }
                
                device.removeMeasurement(toRemove);
                device.addMeasurement(dict.Select(kvp => new MeasChannelAndRate(kvp.Key, kvp.Value)));
            }
        }
    }

    /// <summary>
    /// Returns the channels linked to elements on the active sheet, each with its device's raster
    /// frequency for the element's desired rate.
    /// </summary>
    public async Task<IEnumerable<(IChannel, uint)>> GetMeasuredChannelsOnCurrentSheet()
    {
        await GlobalSyncHandler.SwitchToMainThread();

        // Get all measured channels
        if (MainView.GetActiveSheet() is not MeasurementBaseSheet sheet)
        {
            return Array.Empty<(IChannel, uint)>();
        }

        // DistinctBy keeps the first pairing found for a channel, so a channel shown by two
        // elements with different rates is reported once, at the earlier element's rate.
        var measurements = BoxElement.enumerate(sheet.BoxElement)
            .Select(x => (x, x.getLinkedElements<Channel>()))
            .Where(x => x.Item2.Count > 0)
            .SelectMany(x =>
            {
                // Chart measurements carry their own rate, other elements inherit it from the
                // nearest MeasurementElement parent, and elements with neither contribute nothing.
                var desiredMeasurementRate = x.Item1 switch
                {
                    MeasurementZGChartElement.ChartMeasurement item => item.DesiredMeasurementRate,
                    var item when item.getParent<MeasurementElement>() is { } parent =>
                        parent.DesiredMeasurementRate,
                    _ => default(int?),
                };

                if (desiredMeasurementRate is null) return Array.Empty<(Channel Channel, int MeasRate)>();

                return x.Item2.Select(channel => (Channel: channel, MeasRate: desiredMeasurementRate.Value));
            })
            .DistinctBy(x => x.Channel)
            .ToList();

        var result = new List<(IChannel Channel, uint Frequency)>();
        // Grouping by device and rate lets GetRasterFrequency run once per pair instead of once
        // per channel.
        foreach (var device in measurements.GroupBy(g => new { Device = g.Channel.GetMeasuringDevice(), DesiredMeasurementRate = g.MeasRate }))
        {
            // Groups with a desired rate of -2 are left out of the result.
            if (device.Key.DesiredMeasurementRate == -2)
            {
                continue;
            }

            var rasterFrequency = device.Key.Device.GetDeviceConfiguration().GetRasterFrequency(device.Key.DesiredMeasurementRate);
            foreach (var (channel, _) in device)
            {
                // Channels hidden from the data view are dropped after the raster frequency is
                // computed, so filtering does not change the frequency.
                if (!BoxElement.IsVisibleObjectsForGUI(channel, VisibilityType.DataView)) continue;

                result.Add((new ChannelWrapper(channel, device.Key.Device.Name), rasterFrequency));
            }
        }

        return result;
    }

    /// <summary>
    /// Runs func synchronously on the main context through Send and hands back its value to the
    /// calling thread.
    /// </summary>
    private static T Invoke<T>(Func<T> func) where T : class
    {
        T? result = null;
        
        GlobalSyncHandler.SyncContext.Send(_ =>
        {
            result = func();
        }, null);

        return result!;
    }
    
    private static void Invoke(Action func)
    {
        GlobalSyncHandler.SyncContext.Send(_ =>
        {
            func();
        }, null);
    }

    private static IEnumerable<Channel> GetMeasurableChannels(Device device)
    {
        // Channel master devices with address 0 are excluded from the device's own channels.
        var deviceChannels = device.getBoxElementList<Channel>().Where(c => c is not ChannelMasterDevice { Address: 0 });

        var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
        // MSI pin channels are added from every vehicle measurement source whose ConfigDevice is
        // this device.
        var msiChannels = vehicle.getDirectBoxElementList<VehicleMeasurementSource>()
            .Select(vms => new { vms, configDevice = vms.ConfigDevice })
            .Where(a => a.configDevice == device)
            .SelectMany(a => a.vms.getBoxElementList<PinChannelMsi>(), (a, channel) => channel);
        
        // Both sets are filtered together for data-view visibility.
        return BoxElement.removeInvisibleObjectsForGUI<Channel>(VisibilityType.DataView,
            deviceChannels.Concat(msiChannels).ToList());
    }

    public async Task<IEnumerable<IChannel>> GetChannels()
    {
        await GlobalSyncHandler.SwitchToMainThread();
        
        var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
        
        // ToList runs the whole enumeration while still on the main thread, so callers receive a
        // finished list rather than a lazy query over the box tree.
        return vehicle.getDirectBoxElementList<Device>()
            .SelectMany(device => GetMeasurableChannels(device)
                .Select(channel => (IChannel)new ChannelWrapper(channel, device.Name)))
            .ToList();
    }
}
