/*
 * Enumerations for licensed file handling: forced encryption of file usage, which file extensions
 * and type categories apply, parameter file kinds, forced recording format, and visibility.
 * FileExtensions and FileTypeCategory are ulong bit flags whose group members are masks of
 * consecutive bits. Several enums give alias names that share a base member's value.
 */
using System;
using System.ComponentModel;

namespace RaceCon.Licensing
{
    /// <summary>
    /// Numbers differ from FileUsageType: Any is 1 here and 0 there, and each forced mode is one
    /// higher, so casting by number between the two enums mismatches.
    /// </summary>
    public enum DeviceSpecificFileUsageType
    {
        [Description("Same as File usage")]
        SameAsFileUsage = 0,
        Any = 1,
        [Description("Force encrypted")]
        ForceEncrypted = 2,
        [Description("Force unencrypted")]
        ForceUnencrypted = 3,
    }

    /// <summary>
    /// Each family owns a bit block with its unencrypted half first: data files bits 0-11,
    /// parameter files 12-27, program archives 28-43. For example, ParameterFilesAll = 2^28 - 2^12
    /// = 268431360 covers bits 12-27, so it includes DCM, PAR, DCV, DCV2, PAV and PAV2.
    /// </summary>
    [Flags]
    public enum FileExtensions : ulong
    {
        [Description("Default - Not set value")]
        NULL = 0UL,
        [Description("Motorola S19 file (*.s19)")]
        S19 = 1UL,
        [Description("Intel HEX file (*.hex)")]
        HEX = 2UL,
        /// <summary>
        /// 63 sets bits 0-5: S19, HEX and four bits with no named member.
        /// </summary>
        [Description("All unencrypted data files")]
        DataFilesUnencrypted = 63UL,
        [Description("Encrypted Motorola S19 file (*.s19v)")]
        S19V = 64UL,
        [Description("Encrypted Intel HEX file (*.hexv)")]
        HEXV = 128UL,
        /// <summary>
        /// 4032 is 63 shifted left by 6, bits 6-11, holding S19V and HEXV.
        /// </summary>
        [Description("All unencrypted data files")]
        DataFilesEncrypted = 4032UL,
        [Description("All unencrypted data files")]
        DataFilesAll = 4095UL,
        [Description("DCM 2.0 files (*.dcm)")]
        DCM = 4096UL,
        [Description("Parameter files (*.par)")]
        PAR = 8192UL,
        [Description("All unencrypted parameter files")]
        ParameterFilesUnencrypted = 258048UL,
        [Description("Encrypted DCM 2.0 files (*.dcv)")]
        DCV = 262144UL,
        [Description("AES Encrypted DCM 2.0 files (*.dcv2)")]
        DCV2 = 524288UL,
        [Description("Encrypted parameter files (*.pav)")]
        PAV = 1048576UL,
        [Description("AES Encrypted parameter files (*.pav2)")]
        PAV2 = 2097152UL,
        /// <summary>
        /// 268173312 = 2^28 - 2^18, bits 18-27, taking DCV, DCV2, PAV and PAV2.
        /// </summary>
        [Description("All encrypted parameter files")]
        ParameterFilesEncrypted = 268173312UL,
        [Description("All parameter files")]
        ParameterFilesAll = 268431360UL,
        [Description("Program archive files (*.pst)")]
        PST = 268435456UL,
        [Description("Program archive files (*.prg)")]
        PRG = 536870912UL,
        [Description("A2L files (*.a2l)")]
        A2L = 1073741824UL,
        [Description("All unencrypted program files")]
        ProgramArchiveUnencrypted = 68451041280UL,
        [Description("Encrypted program archive files (*.psv)")]
        PSV = 68719476736UL,
        [Description("Encrypted program archive files (*.prv)")]
        PRV = 137438953472UL,
        [Description("Encrypted A2L files (*.a2v)")]
        A2V = 274877906944UL,
        [Description("All encrypted program files")]
        ProgramArchiveEncrypted = 17523466567680UL,
        /// <summary>
        /// 17591917608960 = 2^44 - 2^28, bits 28-43. SWCF to TTERM_H sit at bits 44-49, so only All
        /// includes them.
        /// </summary>
        [Description("All program files")]
        ProgramArchiveAll = 17591917608960UL,
        // program archive content types the rules override widens by; no category grants them
        SWCF = 1UL << 44,
        DESC = 1UL << 45,
        SWCFG = 1UL << 46,
        DESCG = 1UL << 47,
        TTERM = 1UL << 48,
        TTERM_H = 1UL << 49,
        All = 18446744073709551615UL,
    }

    /// <summary>
    /// Eight single-bit categories in bits 0-7; All sets the low 32 bits.
    /// </summary>
    [Flags]
    public enum FileTypeCategory : ulong
    {
        ParameterFiles_All = 1UL,
        ParameterFiles_DCM_Only = 2UL,
        ParameterFiles_PAR_Only = 4UL,
        ProgramArchive_All = 8UL,
        ProgramArchive_PST_Only = 16UL,
        ProgramArchive_A2L_Only = 32UL,
        ProgramArchive_PRG_Only = 64UL,
        DataFiles = 128UL,
        // the program archive categories the devices extract with
        ProgramArchive = ProgramArchive_All,
        DeviceDescription = ProgramArchive_All,
        MS6 = ProgramArchive_All,
        AdminFiles = ProgramArchive_All,
        Shared = ProgramArchive_All,
        PST_EDS_DCP_A2L_SGO_ECC = ProgramArchive_All,
        PBXFiles = ProgramArchive_All,
        ProgramArchivePBX90O = ProgramArchive_All,
        Unknown = ProgramArchive_All,
        DcpOnly = ProgramArchive_All,
        /// <summary>
        /// A2lMain shares value 32 with ProgramArchive_A2L_Only; the other aliases equal 8, so a
        /// value of 8 cannot tell them apart.
        /// </summary>
        A2lMain = ProgramArchive_A2L_Only,
        ProgramArchiveContent = ProgramArchive_All,
        All = 4294967295UL,
    }

    public enum FileUsageType
    {
        Any = 0,
        [Description("Force encrypted")]
        ForceEncrypted = 1,
        [Description("Force unencrypted")]
        ForceUnencrypted = 2,
    }

    /// <summary>
    /// DCM_PAR is DCM | PAR (1 | 2 = 3); DO_NOT_USE is the empty set.
    /// </summary>
    [Flags]
    public enum ParFileUsageType
    {
        DO_NOT_USE = 0,
        [Description("Only DCM paramter files")]
        DCM = 1,
        [Description("Only PAR paramter files")]
        PAR = 2,
        [Description("Both DCM and PAR paramter files")]
        DCM_PAR = 3,
    }

    public enum RecordingFormats : ushort
    {
        [Description("Not Forced")]
        NotForced = 0,
        [Description("WinDARAB V6")]
        WinDarabV6 = 261,
        [Description("WinDARAB V7")]
        WinDarabV7 = 262,
    }

    public enum VisibilityState
    {
        [Description("Visible")]
        Visible = 0,
        [Description("Data invisible")]
        DataInvisible = 1,
        [Description("Object invisible")]
        ObjectInvisible = 2,
        // the names the model and the licence roles use for the same states
        Full = Visible,
        /// <summary>
        /// Each alias equals one of the three base values, so DataOnly and DataNotLicensed both
        /// equal 1 and compare equal to DataInvisible.
        /// </summary>
        NotProtected = Visible,
        Yes = Visible,
        DataNotLicensed = DataInvisible,
        DataOnly = DataInvisible,
        NotLicensed = ObjectInvisible,
        No = ObjectInvisible,
    }
}
