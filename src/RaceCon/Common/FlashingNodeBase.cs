/*
 * Base for flashing steps: each step keeps its position and reports success through Execute.
 */
namespace RaceCon.Common
{
    public abstract class FlashingNodeBase
    {
        public int Position { get; set; }

        protected FlashingNodeBase(int position)
        {
            Position = position;
        }

        public abstract bool Execute();
    }
}
