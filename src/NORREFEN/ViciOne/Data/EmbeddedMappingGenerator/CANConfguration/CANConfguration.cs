/*
 * Turns output signal entries into CAN addresses and writes the CAN configuration model as XML.
 * Each OutputSignalEntry adds a resolved field offset to its block image start to get an absolute
 * image offset. ConfigurationFile.Save packs that offset, the low byte of the configuration PID
 * and a fixed marker byte into a hex address on each entry's output signal. It then writes the
 * model's XML into the output folder. ResolveOffset has to run on every entry before Save, or Save
 * reads the default offset of zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums;
using NORREFEN.ViciOne.Data.PBXCommon;
using NORREFEN.ViciOne.Data.PBXCommon.CANDataModel;
using NORREFEN.ViciOne.Data.PBXCommon.CANDataModel.Enums;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.CANConfguration
{
    /// <summary>
    /// Pairs an output signal with the parts needed to locate its source value, the block image
    /// start and the field offset inside it.
    /// </summary>
    public class OutputSignalEntry : IOffsetResolver
    {
        private uint sourceLocalFullFunctionBlockImageOffset;

        public uint SourceLocalFullFunctionBlockImageOffset
        {
            get
            {
                return sourceLocalFullFunctionBlockImageOffset;
            }
            set
            {
                sourceLocalFullFunctionBlockImageOffset = value;
            }
        }

        private uint sourceBlockImageStart;

        public uint SourceBlockImageStart
        {
            get
            {
                return sourceBlockImageStart;
            }
            set
            {
                sourceBlockImageStart = value;
            }
        }

        private ClassFieldDetails fieldForSourceImageOffset;

        public ClassFieldDetails FieldForSourceImageOffset
        {
            get
            {
                return fieldForSourceImageOffset;
            }
            set
            {
                fieldForSourceImageOffset = value;
            }
        }

        private NORREFEN.ViciOne.Data.PBXCommon.CANDataModel.CANSignal_Out_SIG outputSignal;

        public NORREFEN.ViciOne.Data.PBXCommon.CANDataModel.CANSignal_Out_SIG OutputSignal
        {
            get
            {
                return this.outputSignal;
            }
            set
            {
                this.outputSignal = value;
            }
        }

        /// <summary>
        /// Throws if the field is missing or its offset is still -1. The checked block makes a sum
        /// above uint.MaxValue, or any other negative offset, throw OverflowException instead of
        /// wrapping. Example: start 0x100 with field offset 0x20 gives 0x120.
        /// </summary>
        public void ResolveOffset()
        {
            if (FieldForSourceImageOffset == null || FieldForSourceImageOffset.FieldOffset == -1)
            {
                throw new InvalidOperationException("FieldForSourceImageOffset is not resolved");
            }

            SourceLocalFullFunctionBlockImageOffset = checked(SourceBlockImageStart + (uint)FieldForSourceImageOffset.FieldOffset);
        }
    }

    public sealed class ConfigurationFile
    {
        private const string CANConfigurationFilename = "CAN.XML";
        /// <summary>
        /// Fixed value placed in bits 16-23 of every generated address.
        /// </summary>
        private const byte ByteInt24Injection = 0x7c;
        private CANDataModel.CANConfigModel canConfigurationModel;
        private ushort canConfigurationPID;
        /// <summary>
        /// Save processes these in list order and stops at the first entry whose offset is too
        /// large.
        /// </summary>
        private List<OutputSignalEntry> outputSignalEntries = new List<OutputSignalEntry>();

        public CANDataModel.CANConfigModel Model
        {
            get
            {
                return this.canConfigurationModel;
            }
            set
            {
                this.canConfigurationModel = value;
            }
        }

        public ushort PID
        {
            get
            {
                return this.canConfigurationPID;
            }
            set
            {
                this.canConfigurationPID = value;
            }
        }

        public List<OutputSignalEntry> OutputSignalEntries
        {
            get
            {
                return this.outputSignalEntries;
            }
        }

        /// <summary>
        /// Saves the configuration to a file.
        /// </summary>
        public bool Save(String outputFolderName, out String errorMessage)
        {
            /* Create the file content */
            foreach (OutputSignalEntry _outputSignalEntry in this.outputSignalEntries)
            {
                // The address has only bits 0-15 for the offset, so larger offsets cannot be
                // encoded.
                if (_outputSignalEntry.SourceLocalFullFunctionBlockImageOffset <= 0xFFFF)
                {
                    UInt16 _SourceBlockImageOffset_ShortVersion = (ushort)_outputSignalEntry.SourceLocalFullFunctionBlockImageOffset; // Cast as UInt16. Otherwise it will WRONG for what we need.
                    UInt32 _commandStructure = 0;
                    // Only the low byte of the PID survives. PID 0x1234 contributes 0x34 to bits
                    // 24-31.
                    _commandStructure |= ((uint)(byte)this.canConfigurationPID) << 24;  // Bit 24-31 <<- Config PID LSB Byte
                    _commandStructure |= _SourceBlockImageOffset_ShortVersion;    // Bit 00-15 <<- Short Version of the External SignalConnection Origin Addr [Type:LFFB-Output-TOC-2-Offset]
                    _commandStructure |= (uint)(ByteInt24Injection << 16);

                    // Example: PID 0x12 and offset 0x0340 give 0x127C0340, written as "127C0340".
                    // With a PID low byte of zero, X06 still pads to six digits, as in "7C0340".
                    _outputSignalEntry.OutputSignal.adr = _commandStructure.ToString("X06");
                }
                else
                {
                    /* Otherwise Error, as we cannot connect it */
                    errorMessage = "The signal '" + _outputSignalEntry.OutputSignal.Name + "' cannot be connected to the configuration data, because its image offet exceed the size of 65535 byte.";
                    // Returns before any file is written, but adr values already set on earlier
                    // entries stay changed.
                    return (false);
                }
            }

            /* Get the Save Content and Generate the File */
            string _xmlData = this.canConfigurationModel.GetXmlRepresentation();
            var _fileName = Path.Combine(outputFolderName, ConfigurationFile.CANConfigurationFilename);

            // An out parameter must be assigned on every path, and null here means success.
            errorMessage = null;
            try
            {
                // Uses the model's own encoding. IO failures such as a missing folder or denied
                // access are reported through errorMessage instead of being thrown.
                System.IO.File.WriteAllText(_fileName, _xmlData, CANConfigModel.XmlEncoding);
            }
            catch (Exception _exception)
            {
                errorMessage = _exception.Message;
                return (false);
            }

            return (true);
        }
    }
}
