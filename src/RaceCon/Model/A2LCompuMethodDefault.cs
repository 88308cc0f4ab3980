/*
 * An identity conversion used as the shared default. Both directions return their input unchanged,
 * and unit, format and text are fixed.
 */
namespace RaceCon.Model
{
    public class A2LCompuMethodDefault : A2LCompuMethod
    {
        public A2LCompuMethodDefault()
        {
            mMethodType = A2LCompuMethodType.Default;
        }

        public override string Unit
        {
            get { return "none"; }
        }

        public override string A2lUnit
        {
            get
            {
                return "none";
            }
            // The setter stores the value, but the getter always returns "none", so the stored
            // unit is never read here.
            set
            {
                mUnit = value;
            }
        }

        /// <summary>
        /// Format always reads "8.2", and assigned values are discarded.
        /// </summary>
        public override string Format
        {
            get { return "8.2"; }
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        public override double ToPhysical(double rawValue)
        {
            return rawValue;
        }

        public override double ToRaw(double physicalValue, bool isFloat)
        {
            return physicalValue;
        }

        public override string ToString()
        {
            return "x";
        }
    }
}
