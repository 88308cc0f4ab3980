/*
 * Declares a sensor that can belong to named adjustment groups: membership is added, removed,
 * queried and renamed by group name, and startCalibration returns two out values alongside its
 * bool result.
 */
using System.Data.SqlClient;

namespace RaceCon.Model.Signals
{
  public interface IGroupAdjustedSensor
  {
    string Name { get; }
    string Unit { get; }
    bool IsAdjustable { get; }
    bool IsMarkedAsActive { get; }
    double AdjustmentValue { get; }
    ushort CalibIndex { get; set; }
    GroupAdjustNamesList GANames { get; }

    short getMeasurementIndex();
    void NameChanged(string oldGAName, string newGAName);
    bool isAdjusted(string gaName);
    void addToAdjustmentGroup(string gaName);
    void removeFromAdjustmentGroup(string gaName);
    bool startCalibration(out bool copyWorkToRefRequired, out IPlatform logger);
  }
}
