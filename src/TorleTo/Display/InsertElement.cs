/*
 * Holds a new and a current X/Y position pair, all starting at zero.
 */
namespace TorleTo.Display
{
    internal class InsertElement
    {
        public int NewXpos = 0;
        public int NewYpos = 0;
        public int CurrentXpos = 0;
        public int CurrentYpos = 0;
    }
}
