using System;
using System.Runtime.InteropServices;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    // Results and arguments of IProtectedDevice (seed and key, PIN administration). The replies
    // are parsed with Conversion.parseStructure and the arguments sent with
    // Conversion.structureToByteArray, so each record is packed in the order of its fields; the
    // field sizes are this build's own, written from the callers.

    public sealed class ResultConvertPassword : ResultBase
    {
        /// <summary>
        /// Filled from the reply packed as a single 32-bit word.
        /// </summary>
        public uint Password;
    }

    public sealed class ResultGetEcuStatus : ResultBase
    {
        public sProtectionStatus Data;

        public struct sProtectionStatus
        {
            public ProtSections LockedSections;

            /// <summary>The protected resources of the XCP status reply as sections.</summary>
            public static sProtectionStatus ParseXCP(XCP.ResourceType protection)
            {
                var sections = ProtSections.None;
                if ((protection & XCP.ResourceType.CAL_PAG) != 0) sections |= ProtSections.CAL;
                if ((protection & XCP.ResourceType.DAQ) != 0) sections |= ProtSections.DAQ;
                if ((protection & XCP.ResourceType.PGM) != 0) sections |= ProtSections.PGM;
                return new sProtectionStatus { LockedSections = sections };
            }
        }
    }

    public sealed class ResultGetEcuStatusByPEP : ResultBase
    {
        public sPin Data;

        /// <summary>
        /// Pack = 1 puts the four hash bytes straight after Status, with no padding between them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct sPin
        {
            public PEPPinState Status;

            /// <summary>
            /// Exactly four bytes are marshalled, so Hash is always eight hex digits once the reply
            /// is parsed, e.g. "0A1B2C3D".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] mHash;

            /// <summary>The device's PIN hash as hex digits, shown for an emergency unlock.</summary>
            public string Hash => mHash == null ? string.Empty : BitConverter.ToString(mHash).Replace("-", string.Empty);

            /// <summary>
            /// True only when every bit of flags is set in Status; an empty flags value always
            /// gives true.
            /// </summary>
            public bool hasFlags(PEPPinState flags) => (Status & flags) == flags;
        }
    }

    public sealed class ResultGetFeaturesStatusByPEP : ResultBase
    {
        public sStatusData Data;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct sStatusData
        {
            /// <summary>Number of features; they are read one by one with their numbers 0..Count-1.</summary>
            public byte Count;

            /// <summary>
            /// Eight bytes on the wire, so OneWireID reads as sixteen hex digits; an unparsed
            /// record shows sixteen zeros.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private byte[] mOneWireID;

            public string OneWireID => BitConverter.ToString(mOneWireID ?? new byte[8]).Replace("-", string.Empty);

            /// <summary>
            /// State of a device that reported nothing: no features and an all-zero ID, with the
            /// array already sized for marshalling.
            /// </summary>
            public void SetDefault()
            {
                Count = 0;
                mOneWireID = new byte[8];
            }
        }
    }

    public sealed class ResultGetFeatureInfoByPEP : ResultBase
    {
        public sFeature Data;

        /// <summary>
        /// Fixed record of 1 + 1 + 16 + 64 = 82 bytes; a ByValTStr keeps at most SizeConst - 1
        /// characters before its terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct sFeature
        {
            /// <summary>
            /// Byte-sized, so Status takes exactly one byte of the record.
            /// </summary>
            public enum States : byte
            {
                NotActivated = 0,
                Activated = 1
            }

            public byte Number;

            public States Status;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Name;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string LongName;

            public void SetDefault()
            {
                Number = 0;
                Status = States.NotActivated;
                Name = string.Empty;
                LongName = string.Empty;
            }
        }
    }

    public sealed class ResultGetVersionPEP : ResultBase
    {
        public sVersion Data;

        /// <summary>
        /// Two bytes, shown as "Major.Minor", e.g. 1 and 4 give "1.4".
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct sVersion
        {
            public byte Major;
            public byte Minor;

            public override string ToString() => $"{Major}.{Minor}";
        }
    }

    /// <summary>Outcome of a PEP write service; Details tells a refused PIN or key apart.</summary>
    public class ResultPepWrite : ResultBase
    {
        public enum DetailStates
        {
            None,
            OperationFailed
        }

        public DetailStates Details;
    }

    public sealed class ResultPepRead : ResultBase
    {
        public byte[] Data;
    }

    public sealed class ResultUnlockBySAK : ResultBase { }

    public sealed class ResultUnlockByPEP : ResultPepWrite { }

    public sealed class ResultUnlockFeatureByPEP : ResultPepWrite { }

    public sealed class ResultSetPinByPEP : ResultPepWrite { }

    public sealed class ResultLockByPEP : ResultPepWrite { }

    /// <summary>
    /// Carries the sections for the seed-and-key unlock; unlike the PEP arguments it has no byte
    /// form.
    /// </summary>
    public struct sArgumentUnlockBySAK
    {
        public sArgumentUnlockBySAK(XCP.ResourceType sections)
        {
            Sections = sections;
        }

        public XCP.ResourceType Sections;
    }

    /// <summary>
    /// Packed as PinType immediately followed by the 32-bit password.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sArgumentUnlockByPEP
    {
        public sArgumentUnlockByPEP(PEPResource pinType, uint password)
        {
            PinType = pinType;
            Password = password;
        }

        public PEPResource PinType;
        public uint Password;

        public byte[] ToByteArray() => Conversion.structureToByteArray(this);
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sArgumentLockByPEP
    {
        public sArgumentLockByPEP(PEPResource pinType)
        {
            PinType = pinType;
        }

        public PEPResource PinType;

        public byte[] ToByteArray() => Conversion.structureToByteArray(this);
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sArgumentSetPinByPEP
    {
        /// <summary>
        /// PasswordOld is 0 unless given; both words are always sent, new before old.
        /// </summary>
        public sArgumentSetPinByPEP(PEPResource pinType, uint passwordNew, uint passwordOld = 0)
        {
            PinType = pinType;
            PasswordNew = passwordNew;
            PasswordOld = passwordOld;
        }

        public PEPResource PinType;
        public uint PasswordNew;
        public uint PasswordOld;

        public byte[] ToByteArray() => Conversion.structureToByteArray(this);
    }

    /// <summary>
    /// 1 + 32 = 33 bytes; a key longer than 31 characters is cut, and characters outside the ANSI
    /// code page are converted by the marshaller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct sArgumentUnlockFeatureByPEP
    {
        public byte Number;

        /// <summary>The feature key as entered.</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;

        public byte[] ToByteArray() => Conversion.structureToByteArray(this);
    }
}
