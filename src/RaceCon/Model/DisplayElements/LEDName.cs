/*
 * LED names L01 to L15 whose values equal their numbers, starting at 1 with no zero member.
 */
namespace RaceCon.Model.DisplayElements
{
    public enum LEDName
    {
        L01 = 1,
        L02 = 2,
        L03 = 3,
        L04 = 4,
        L05 = 5,
        L06 = 6,
        L07 = 7,
        L08 = 8,
        L09 = 9,
        L10 = 10,
        L11 = 11,
        L12 = 12,
        L13 = 13,
        L14 = 14,
        L15 = 15
    }
}
