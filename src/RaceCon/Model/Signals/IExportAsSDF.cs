/*
 * Exporter that turns a measurement source into SDF and returns a bool.
 */
namespace RaceCon.Model.Signals
{
    public interface IExportAsSDF
    {
        bool exportMeasurementSourceAsSDF(MeasurementSource source);
    }
}
