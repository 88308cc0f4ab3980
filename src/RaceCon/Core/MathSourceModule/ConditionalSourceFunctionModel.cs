/*
 * Plain data record for a named conditional formula source. It holds three formula strings next to
 * numeric, unit, raster and output-type settings. Because it is a record, two instances whose
 * property values all match compare equal.
 */
namespace RaceCon.Core.MathSourceModule
{
    public record ConditionalSourceFunctionModel
    {
        public string Name { get; set; } = null;
        public string Description { get; set; } = null;
        /// <summary>
        /// With no initializer, Factor starts at 0 unless set, while DefaultValue and Offset are
        /// given 0 explicitly.
        /// </summary>
        public double Factor { get; set; }
        public double DefaultValue { get; set; } = 0;
        public bool ForceQuantization { get; set; } = false;
        public string FormulaIf { get; set; } = null;
        public string FormulaOther { get; set; } = null;
        public string FormulaThen { get; set; } = null;
        public RaceCon.Model.Signals.OutputDataTypeMath MathOutputType { get; set; }
        public RaceCon.Model.Signals.PinLessMeasurementSource.GridTypesMath MathRaster { get; set; }
        public double Max { get; set; }
        public double Min { get; set; }
        public double Offset { get; set; } = 0;
        public string Unit { get; set; } = null;
        public string UnitGroup { get; set; } = null;
    }
}
