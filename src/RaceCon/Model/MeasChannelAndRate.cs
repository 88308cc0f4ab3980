/*
 * Pairs a measurement with an integer rate; the measurement is fixed at construction, while the
 * rate stays writable.
 */
namespace RaceCon.Model
{
    public struct MeasChannelAndRate
    {
        public readonly IMeasurement Measurement;
        public int MeasRate;

        public MeasChannelAndRate(IMeasurement measurement, int measRate)
        {
            this.Measurement = measurement;
            this.MeasRate = measRate;
        }
    }
}
