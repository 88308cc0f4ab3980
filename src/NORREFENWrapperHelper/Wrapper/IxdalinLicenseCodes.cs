/*
 * Two fixed 64-bit keys and two shift counts; since 18 + 46 = 64, the shifts together rotate a
 * 64-bit value.
 */
namespace NORREFENWrapperHelper.Wrapper
{
    public static class IxdalinLicenseCodes
    {
        public const ulong PTBOSCH_KEY1    = 6268976637470729484UL;
        public const ulong PTBOSCH_KEY2   = 12419017215542476545UL;
        public const int PTBOSCH_SHIFTR = 18;
        public const int PTBOSCH_SHIFTL = 46;
    }
}
