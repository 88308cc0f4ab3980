/*
 * Describes one memory page of a device: its type, address extension, start address, size in
 * bytes, who initialises it, and its segment and page number.
 */
using System;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model {
    /// <summary>
    /// Page definition [ASAP2 V1.6 p.97]
    /// </summary>
    [Serializable]
    public struct sPage {
        /// <summary>
        /// Unknown is 0, so a default-initialised sPage reports Unknown.
        /// </summary>
        public enum InitByType {
            Unknown = 0,
            Ecu = 1,
            Tool = 2,
        }

        public readonly DevicePage PageType;
        public readonly byte AddressExtension;  //!< Address extension
        /// <summary>
        /// Backing field for Address, the only member that can change after construction. Because
        /// sPage is a struct, changing Address on a copy, such as one read from a property, leaves
        /// the stored page unchanged until the copy is assigned back.
        /// </summary>
        private uint z;
        public uint Address {                   //!< Page destination address
            get { return z; }
            set { z = value; }
        }
        public readonly uint Length;            //!< [Byte] Page size
        public readonly InitByType InitBy;
        public readonly byte SegmentNumber;
        public readonly byte PageNumber;

        /// <summary>
        /// Segment and page number default to 0 here; the longer overload chains to this one and
        /// then overwrites them.
        /// </summary>
        internal sPage(DevicePage pageType, InitByType initBy, byte addressExtension, uint address, uint length) {
            this.PageType = pageType;
            this.AddressExtension = addressExtension;
            this.Address = address;
            this.Length = length;
            this.InitBy = initBy;
            this.SegmentNumber = 0;
            this.PageNumber = 0;
        }
        internal sPage(DevicePage pageType, InitByType initBy, byte addressExtension, uint address, uint length, byte segmentNumber, byte pageNumber)
            : this(pageType, initBy, addressExtension, address, length) {
            this.SegmentNumber = segmentNumber;
            this.PageNumber = pageNumber;
        }
    }
}
