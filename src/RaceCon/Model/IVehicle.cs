/*
 * Contract for a vehicle model: a settable system logger, device lists for time masters and
 * loggers that can be filtered by visibility, named datasets, and a per-element cache that is
 * updated through add and remove notifications and queried for A2L names.
 */
using RaceCon.Model.Vehicles;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public interface IVehicle
    { 
        BoxElement SystemLogger { get; set; }

        List<BoxElement> GetAvailableTimeMasters(bool checkVisibility = true);
        List<BoxElement> GetAvailableLoggerDevices(bool onlyLoggingEnabledOnes, bool checkVisibility = true);
        void AddDataSet(string name, string description, string creator, BoxElement device);
        bool IsDatasetExisting(string name);
        bool BurstChannelsVisible();
        void UpdateCacheRemoved(BoxElement element);
        void UpdateCacheAdded(BoxElement element);
        string GetA2lNameFromCache(BoxElement element);
    }
}
