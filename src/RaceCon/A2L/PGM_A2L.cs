using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RaceCon.A2L {
    /// <summary>
    /// A struct, so copying an element from Sectors gives a copy. Its setters are internal and
    /// cannot be used from outside this assembly anyway.
    /// </summary>
    public struct SECTOR {
        //Name for sector. name.ch(IDENT)
        public string Name { get; internal set; }
        //Commands
        //  Index for sector. Unique for this sector in this module.
        //  [PGM_SECTOR COMM_MODE_BASIC]
        public byte No { get; internal set; }
        //Address of sector.
        //  Important: The sector_no example of the demonstration program is defined on a64 byte
        //  bundary starting at address 0 (e.g. 0, 64…). Therefore the address only specify the sector start index.
        public uint Address { get; internal set; }
        //Length of sector in bytes
        public uint Length { get; internal set; }
        //Clear sequence no
        //  Number of PGM_CLEAR_SEQUENCE sequence which is used to erase that flash sector
        //  [PGM_SECTOR_CLEAR_SEQUENCE COMM_MODE_BASIC]
        public byte ClearSequenceNo { get; internal set; }
        //Program sequence no
        //  Number of PGM_PROGRAM_SEQUENCE sequence which is used to program that flash sector
        //  [PGM_SECTOR_PROGRAM_SEQUENCE COMM_MODE_BASIC]
        public byte ProgramSequenceNo { get; internal set; }
        //Program method
        //  Number of PGM_PROGRAM_METHOD sequence which is used to clear that flash sector
        //  [PGM_SECTOR_PROGRAM_METHOD COMM_MODE_BASIC]
        public byte ProgramMethod { get; internal set; }
    }

    /// <summary>
    /// Holds all "program" properties
    /// </summary>
    public sealed class PGM {
        public readonly PGMMode Mode;                   //!< Required sequence of sub commands
        //[PGM_SECTOR_NUMBER COMM_MODE_INFO]
        public byte MaxSectors;                         //!< The number of flash sectors which are available inside the coresponding segment.
        //[PGM_MAX_CTO_PGM COMM_MODE_INFO]
        public byte MaxCTO;
        public IList<SECTOR> Sectors { get; internal set; }

        /// <summary>
        /// Leaves Sectors null until the parser assigns it.
        /// </summary>
        internal PGM(PGMMode mode, byte maxSectors, byte maxCTO) {
            Mode = mode;
            MaxSectors = maxSectors;
            MaxCTO = maxCTO;
        }
    }
}
