/*
 * Base for conversions between raw and physical values. The derived classes in this model set
 * mMethodType in their constructors, which Type then reports, and supply unit, format, text and
 * both conversion directions. Default is one shared identity conversion.
 */
namespace RaceCon.Model
{
    public abstract class A2LCompuMethod
    {
        private static readonly A2LCompuMethod mDefault = new A2LCompuMethodDefault();

        protected A2LCompuMethodType mMethodType;
        protected string mUnit;

        public abstract override string ToString();

        public abstract string Unit { get; }
        public abstract string A2lUnit { get; set; }
        public abstract string Format { get; set; }

        public abstract double ToPhysical(double rawValue);

        public abstract double ToRaw(double physicalValue, bool isFloat);

        public static A2LCompuMethod Default
        {
            get { return mDefault; }
        }

        public A2LCompuMethodType Type
        {
            get { return mMethodType; }
        }
    }
}
