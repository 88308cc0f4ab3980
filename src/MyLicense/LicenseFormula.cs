namespace MyLicense
{
    public class LicenseFormula
    {

        /// <summary>
        /// Berechnung der Lizensiernummer aus einem gegebenen seed (<paramref name="seed"/>)
        /// </summary>
        public static uint formula(uint seed, uint shift, uint mask, uint summand)
        {
            // The two XORs commute, but both must precede the addition; example: seed 5, shift 3,
            // mask 1, summand 10 gives 17.
            uint value = seed;

            value ^= shift;
            value ^= mask;
            // Wraps modulo 2^32 on overflow unless compiled as checked.
            value += summand;

            return value;
        }
    }
}
