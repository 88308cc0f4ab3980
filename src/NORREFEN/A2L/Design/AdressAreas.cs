/*
 * Value type that pairs a start address with a size for one memory area. XDataSet keeps two lists
 * of these.
 */
namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Because this is a struct, an item read from a Collection is a copy. To change an area,
    /// replace the whole element instead of setting a property on the indexer result.
    /// </summary>
    public struct AdressAreas
    {
        private int mAreaAddress;
        private int mAreaSize;

        public AdressAreas(int areaAddress, int areaSize)
        {
            mAreaAddress = areaAddress;
            mAreaSize = areaSize;
        }

        public int AreaAddress
        {
            get { return mAreaAddress; }
            set { mAreaAddress = value; }
        }

        public int AreaSize
        {
            get { return mAreaSize; }
            set { mAreaSize = value; }
        }
    }
}
