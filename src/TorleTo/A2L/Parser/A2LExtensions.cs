/*
 * Converts objects read through the A2L library wrapper into the program's own A2L model objects.
 * ToA2LModule copies module-level layout and project data. ToA2LCharacteristic builds the axis
 * list, maps the byte order and resolves the memory address. When the A2L holds no address, it
 * asks the library through GetCharacteristicAddress, and it can strip a page ID from the address.
 * It also pulls optional visualisation values from the same library instance, so that instance
 * must be passed in for every characteristic.
 */
namespace TorleTo.A2L.Parser
{
    using RaceCon.Model;
    using RaceCon.SasLibWrapper;
    using System.Collections.Generic;
    using System.Linq;
    using static RaceCon.SasLibWrapper.tCharacteristic;

    public static class A2LExtensions
    {
        /// <summary>
        /// Keeps only the low 24 bits of an address, so 0x12345678 becomes 0x345678.
        /// </summary>
        private const uint ADR_PID_MASK = 0xFFFFFF;

        /// <summary>
        /// Builds the common and parameter parts first and then attaches them to the module.
        /// Surrounding double quotes are trimmed from both ends of each string, so "\"ECU\""
        /// becomes ECU.
        /// </summary>
        public static A2LModule ToA2LModule(this tModule module)
        {
            A2LModuleCommon moduleCommonInfo = new A2LModuleCommon()
            {
                Alignment = new A2LAlignment()
                {
                    Byte = module.ModCommon.Alignment.Byte,
                    Word = module.ModCommon.Alignment.Word,
                    Long = module.ModCommon.Alignment.Long,
                    Float32IEEE = module.ModCommon.Alignment.Float32IEEE,
                    Float64IEEE = module.ModCommon.Alignment.Float64IEEE,
                },
                ByteOrder = (module.ModCommon.ByteOrder == TByteOrder.BIG_ENDIAN || module.ModCommon.ByteOrder == TByteOrder.MSB_FIRST) ? ByteOrders.BigEndian : ByteOrders.LittleEndian,
                DepositType = module.ModCommon.DepositType,
                Description = module.ModCommon.Description.Str.Trim('\"'),
                RecordLayout = module.ModCommon.RecordLayout.Str.Trim('\"')
            };

            A2LModulePar modulePar = new A2LModulePar()
            {
                AddrEpk = module.ModPar.AddrEpk,
                Comment = module.ModPar.Comment.Str.Trim('\"'),
                CpuType = module.ModPar.CpuType.Str.Trim('\"'),
                Customer = module.ModPar.Customer.Str.Trim('\"'),
                CustomerNo = module.ModPar.CustomerNo.Str.Trim('\"'),
                Ecu = module.ModPar.Ecu.Str.Trim('\"'),
                EcuCalibrationOffset = module.ModPar.EcuCalibrationOffset,
                Epk = module.ModPar.Epk.Str.Trim('\"'),
                NoOfInterfaces = module.ModPar.NoOfInterfaces,
                PhoneNo = module.ModPar.PhoneNo.Str.Trim('\"'),
                Supplier = module.ModPar.Supplier.Str.Trim('\"'),
                User = module.ModPar.User.Str.Trim('\"'),
                Version = module.ModPar.Version.Str.Trim('\"')
            };

            A2LModule a2LModule = new A2LModule()
            {
                Name = module.Name.Str.Trim('\"'),
                Description = module.Description.Str.Trim('\"'),
                ModCommon = moduleCommonInfo,
                ModPar = modulePar,
                UserData = module.UserData
            };

            return a2LModule;
        }

        /// <summary>
        /// Resolves the address (sentinel lookup, then optional page masking) before it reads the
        /// visualisation data. Everything is then passed to the model constructor in its positional
        /// order.
        /// </summary>
        public static A2LCharacteristic ToA2LCharacteristic(this tCharacteristic characteristic, SAsLib sasLibInstance, bool handleAsPlatformSensorBox)
        {
            List<A2LAxisDescription> axisDescriptions = new List<A2LAxisDescription>();
            switch (characteristic.CharacteristicType)
            {
                case tCharacteristicType.VAL_BLK:
                case tCharacteristicType.CURVE:
                case tCharacteristicType.MAP:
                    {
                        // The loop count is the integer value of the characteristic type enum, so
                        // that value acts as the number of axes read from AxisDescription,
                        // starting at index 0. Every other characteristic type leaves the list
                        // empty.
                        for (int i = 0; i < (int)characteristic.CharacteristicType; i++)
                        {
                            tAxisDescription axis = characteristic.AxisDescription[i];
                            // Unlike the other strings in this file, the axis strings are passed
                            // without quote trimming. Any ReadOnly value above zero counts as
                            // read-only.
                            axisDescriptions.Add(new A2LAxisDescription(axis.Measurement.Str, axis.CompuMethod.Str, axis.Format.Str, axis.AxisPtsRef.Str,
                                                                        axis.MaxAxisPoints, axis.LowerLimit.Dbl, axis.UpperLimit.Dbl, axis.ExtendedLimits.LowerLimit.Dbl,
                                                                        axis.ExtendedLimits.UpperLimit.Dbl, axis.ReadOnly > 0, axis.AxisType, axis.DepositType, axis.AxisPtsType,
                                                                        new A2LAxisDescription.A2LFixAxisPar(axis.FixAxisPar.Offset, axis.FixAxisPar.ShiftDistance, axis.FixAxisPar.NumberApo))); ;
                        }
                    }
                    break;
            }

            // Big endian stays in place for any byte order value that the switch does not list.
            ByteOrders byteOrder = ByteOrders.BigEndian;
            switch (characteristic.ByteOrder)
            {
                case TByteOrder.BIG_ENDIAN:
                case TByteOrder.MSB_FIRST:
                    byteOrder = ByteOrders.BigEndian;
                    break;
                case TByteOrder.LITTLE_ENDIAN:
                case TByteOrder.MSB_LAST:
                    byteOrder = ByteOrders.LittleEndian;
                    break;
            }

            // These defaults survive when the visualisation lookup returns non-zero.
            int maxNumberOfValidBytes = 1;
            double scalingFactor = 0.0;

            uint memoryAddress = characteristic.MemoryAddress;
            // uint.MaxValue marks a missing address. If the library lookup also fails, the
            // sentinel comes back unchanged.
            if (uint.MaxValue == memoryAddress) //  no ECU address stored in A2L, so SAScal retrieves ECU address by name
            {
                memoryAddress = GetCharacteristicAddress(characteristic.Name.Str, sasLibInstance);
            }
            if (handleAsPlatformSensorBox) // the address itself contains already the PageID which must be filtered out
            {
                // For example, a stored address of 0x01ABCDEF becomes 0xABCDEF, which drops the
                // top byte.
                memoryAddress = memoryAddress & ADR_PID_MASK;
            }

            tExtVisualisation visData = new tExtVisualisation();
            var retVal = sasLibInstance.getCharacteristicVisualisationData(characteristic.Name.Str, ref visData);
            // A return of 0 is success, and only then are the visualisation values taken.
            if (retVal == 0)
            {
                // An indexBase of -1 keeps the default of 1, while any other value replaces it.
                if ((int)visData.indexBase != -1)
                {
                    maxNumberOfValidBytes = (int)visData.indexBase;
                }
                scalingFactor = visData.stepSize;
            }

            // Min/Max order each limit pair even if it is stored swapped, so lower 10 with upper
            // -5 becomes the range -5 to 10.
            A2LCharacteristic a2lCharacteristic = new A2LCharacteristic(characteristic.CompuMethod.Str.Trim('\"'), characteristic.RecordLayout.Str.Trim('\"'),
                                                                        characteristic.Description.Str.Trim('\"'),
                                                                        System.Math.Min(characteristic.LowerLimit.Dbl, characteristic.UpperLimit.Dbl),
                                                                        System.Math.Max(characteristic.LowerLimit.Dbl, characteristic.UpperLimit.Dbl),
                                                                        System.Math.Min(characteristic.ExtendedLimits.LowerLimit.Dbl, characteristic.ExtendedLimits.UpperLimit.Dbl),
                                                                        System.Math.Max(characteristic.ExtendedLimits.LowerLimit.Dbl, characteristic.ExtendedLimits.UpperLimit.Dbl),
                                                                        characteristic.BitMask, characteristic.ReadOnly > 0, characteristic.CharacteristicType, characteristic.Number,
                                                                        characteristic.Format.Str.Trim('\"'), axisDescriptions.ToArray(),
                                                                        new A2LMaxRefresh(characteristic.MaxRefresh.ScalingUnit, characteristic.MaxRefresh.Rate), byteOrder, memoryAddress,
                                                                        maxNumberOfValidBytes, scalingFactor);

            return a2lCharacteristic;
        }

        /// <summary>
        /// Tries the interfaces ASAP1B_CCP, then ASAP1B_KWP2000, then DIM, and the first lookup
        /// that returns 0 supplies the address. With a null library or three failures it returns
        /// uint.MaxValue.
        /// </summary>
        private static uint GetCharacteristicAddress(string characteristicName, SAsLib sasLibInstance)
        {
            if (null != sasLibInstance)
            {
                tObjIfData ifData = new tObjIfData("ASAP1B_CCP", string.Empty);
                try
                {
                    if (sasLibInstance.getCharaIfData(characteristicName, ref ifData) == 0) // basicErrors.SC_NO_ERROR
                    {
                        // The address is read when the return expression is evaluated, which
                        // happens before the finally block disposes ifData.
                        return ifData.Address;
                    }
                }
                finally
                {
                    ifData.Dispose();
                }

                try
                {
                    // A new instance replaces the one just disposed, so each interface query gets
                    // a fresh object that its own finally disposes.
                    ifData = new tObjIfData("ASAP1B_KWP2000", string.Empty);
                    if (sasLibInstance.getCharaIfData(characteristicName, ref ifData) == 0) // basicErrors.SC_NO_ERROR
                    {
                        return ifData.Address;
                    }
                }
                finally
                {
                    ifData.Dispose();
                }

                try
                {
                    ifData = new tObjIfData("DIM", string.Empty);
                    if (sasLibInstance.getCharaIfData(characteristicName, ref ifData) == 0) // basicErrors.SC_NO_ERROR
                    {
                        return ifData.Address;
                    }
                }
                finally
                {
                    ifData.Dispose();
                }
            }
            return uint.MaxValue;
        }
    }
}
