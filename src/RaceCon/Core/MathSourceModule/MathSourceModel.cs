/*
 * Plain data record for a single-formula math source. A single Formula string takes the place of
 * the conditional record's FormulaIf, FormulaThen and FormulaOther, and it has no DefaultValue.
 * Record equality compares every property.
 */
namespace RaceCon.Core.MathSourceModule
{
    public record MathSourceModel
    {
        public string Name { get; set; } = null;
        public string Description { get; set; } = null;
        public double Factor { get; set; }
        public bool ForceQuantization { get; set; } = false;
        public string Formula { get; set; } = null;
        public RaceCon.Model.Signals.OutputDataTypeMath MathOutputType { get; set; }
        public RaceCon.Model.Signals.PinLessMeasurementSource.GridTypesMath MathRaster { get; set; }
        /// <summary>
        /// Max and Min have no initializer, so both start at 0 until set.
        /// </summary>
        public double Max { get; set; }
        public double Min { get; set; }
        public double Offset { get; set; } = 0;
        public string Unit { get; set; } = null;
        public string UnitGroup { get; set; } = null;
    }
}
