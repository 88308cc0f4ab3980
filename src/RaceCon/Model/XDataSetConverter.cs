/*
 * Builds an in-memory A2L data set from one device's calibration values on either the working page
 * or the reference page, for the merge-and-compare tool. Create copies the device's module header,
 * module parameters and memory segments. It then walks the device's sorted characteristics and
 * adds each one, together with the shared items it references: conversion methods, verbal tables,
 * record layouts, axis points and functions. Shared items are keyed by name and added only once,
 * so the first characteristic that references an item decides its content. All created objects
 * point back to one Module, which is wrapped in a Project and then in the returned XDataSet.
 */
namespace RaceCon.Model
{
    using NORREFEN.A2L;
    using NORREFEN.A2L.Design;
    using RaceCon.A2L;
    using RaceCon.Common;
    using RaceCon.FunctionLayer;
    using RaceCon.FunctionLayer.BoxModel;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using ByteOrders = NORREFEN.A2L.ByteOrders;
    using Characteristic = RaceCon.Model.Signals.Characteristic;

    /// <summary>
    /// This class provides support to convert device calibration values including the required A2L information to
    /// <see cref="NORREFEN.A2L"/>/<see cref="NORREFEN.A2L.Design.XDataSet"/>.
    /// </summary>
    public static class XDataSetConverter
    {
        #region Public Methods

        /// <summary>
        /// Creates a new <see cref="NORREFEN.A2L.Design.XDataSet"/> object its A2L definition based on device calibration values of the
        /// specified device <paramref name="page"/>.
        /// </summary>
        public static XDataSet Create(Device device, string name, string description, DevicePage page, bool readOnly)
        {
            // The device's parsed A2L module supplies the header fields copied below; the
            // per-characteristic data is read separately from each characteristic.
            var a2lModule = device.GetA2LModule();

            // The module is created empty first so that every part built below can point back to
            // it; its Common and Par parts are attached further down.
            var module = new Module();

            var moduleCommon = new ModuleCommon()
            {
                AlignmentByte = a2lModule.ModCommon.Alignment.Byte,
                AlignmentFloat32 = a2lModule.ModCommon.Alignment.Float32IEEE,
                AlignmentFloat64 = a2lModule.ModCommon.Alignment.Float64IEEE,
                AlignmentLong = a2lModule.ModCommon.Alignment.Long,
                AlignmentWord = a2lModule.ModCommon.Alignment.Word
            };
            // Missing source strings are stored as empty strings, not null, here and in every `??
            // string.Empty` below.
            moduleCommon.Comment = a2lModule.ModCommon.Description ?? string.Empty;
            // Only little endian is carried over as such. Every other source byte order becomes big endian.
            moduleCommon.ByteOrder = a2lModule.ModCommon.ByteOrder == A2L.ByteOrders.LittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian;
            // Cast by underlying enum value, so the source and target deposit-type enums must use
            // the same numbering.
            moduleCommon.DepositType = (DepositTypes)a2lModule.ModCommon.DepositType;
            moduleCommon.StandardRecordLayout = a2lModule.ModCommon.RecordLayout ?? string.Empty;
            moduleCommon.Module = module;

            // The numeric header fields below are plain casts to int or short, so a source value
            // is kept only while it fits the target type.
            var modulePar = new ModulePar()
            {
                AddressEPK = (int)a2lModule.ModPar.AddrEpk
            };
            modulePar.Comment = a2lModule.ModPar.Comment ?? string.Empty;
            modulePar.CPUType = a2lModule.ModPar.CpuType ?? string.Empty;
            modulePar.Customer = a2lModule.ModPar.Customer ?? string.Empty;
            modulePar.CustomerNumber = a2lModule.ModPar.CustomerNo ?? string.Empty;
            modulePar.ECU = a2lModule.ModPar.Ecu ?? string.Empty;
            modulePar.ECUCalibrationOffset = (int)a2lModule.ModPar.EcuCalibrationOffset;
            modulePar.EPK = a2lModule.ModPar.Epk ?? string.Empty;
            modulePar.NumberOfInterfaces = (short)a2lModule.ModPar.NoOfInterfaces;
            modulePar.PhoneNumber = a2lModule.ModPar.PhoneNo ?? string.Empty;
            modulePar.Supplier = a2lModule.ModPar.Supplier ?? string.Empty;
            modulePar.User = a2lModule.ModPar.User ?? string.Empty;
            modulePar.Version = a2lModule.ModPar.Version ?? string.Empty;
            modulePar.Module = module;

            // Each memory segment of the device is converted and stored under its own name in the
            // module parameters.
            foreach (var i in device.A2LDataProvider.MemorySegments)
            {
                var memorySegment = BuildMemorySegment(i.Value, module);
                modulePar.MemorySegments.Add(memorySegment.Name, memorySegment);
            }

            // Common must be attached before any characteristic is added, because
            // AddRecordLayoutToModule copies its alignment values from norrefenModule.Common.
            module.Common = moduleCommon;
            module.Par = modulePar;
            module.Description = a2lModule.Description ?? string.Empty;
            module.Name = a2lModule.Name ?? string.Empty;

            // Sorting fixes the order in which characteristics are added. This matters because
            // shared conversions, layouts and axis points are added on first use only, so the
            // first characteristic decides their content.
            var list = device.getBoxElementList<CharacteristicECU>();
            list.Sort();
            foreach (var characteristic in list)
            {
                AddCharacteristicToModule(characteristic, module, page);
            }

            var project = new Project()
            {
                Header = new ProjectHeader()
                {
                    Comment = string.Empty,
                    ProjectNumber = string.Empty,
                    Version = string.Empty
                }
            };
            // The page is recorded as a short tag in the project description: "WP" for the working
            // page, anything else "RP".
            project.Description = page == DevicePage.WorkPage ? "WP" : "RP";
            // The current tick count is appended, so two calls with the same name normally give
            // different project names, e.g. "Base_638..." and "Base_638...1".
            project.Name = name + "_" + DateTime.Now.Ticks;

            // The module is registered under its own name, which is empty if the source module had
            // none.
            project.Modules.Add(module.Name, module);

            // The caller's display name, description and read-only flag go on the data set itself,
            // separate from the timestamped project name.
            var xDataSet = new XDataSet(project)
            {
                DisplayName = name,
                Description = description,
                ReadOnly = readOnly
            };

            return xDataSet;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts one device characteristic into the target model and adds it, with its axes,
        /// functions, conversion and record layout, to the module. Only CURVE, VAL_BLK, MAP, VALUE
        /// and ASCII are handled; any other type returns before anything is added. Values come from
        /// the working or reference page according to devicePage. When the characteristic uses a
        /// verbal conversion, its block, curve or map values are stored as texts instead of
        /// numbers.
        /// </summary>
        private static void AddCharacteristicToModule(Characteristic characteristic, Module norrefenModule, DevicePage devicePage)
        {
            CharacteristicTypes type;
            switch (characteristic.Type)
            {
                case A2L.A2LCharacteristicType.CURVE:
                    type = CharacteristicTypes.Curve;
                    break;

                case A2L.A2LCharacteristicType.VAL_BLK:
                    type = CharacteristicTypes.ValueBlock;
                    break;

                case A2L.A2LCharacteristicType.MAP:
                    type = CharacteristicTypes.Map;
                    break;

                case A2L.A2LCharacteristicType.VALUE:
                    type = CharacteristicTypes.Value;
                    break;

                case A2L.A2LCharacteristicType.ASCII:
                    type = CharacteristicTypes.ASCII;
                    break;

                default:
                    return;
            }

            // The parsed A2L definition supplies the address, layout, format and conversion
            // references; the device characteristic supplies limits, values and state.
            var a2lCharacteristic = characteristic.getA2LCharacteristic();

            // These start at the full double range and are passed by ref, so if getHardLimits
            // leaves them unchanged the extended limits span all doubles.
            double lowerLimitExtended = double.MinValue;
            double upperLimitExtended = double.MaxValue;
            characteristic.getHardLimits(true, ValueRequestType.FncValues, ref lowerLimitExtended, ref upperLimitExtended);

            // CalibrationAccess is always Calibration. Visibility and protection depend on the
            // license checks below; otherwise the characteristic's own visibility state is cast to
            // the target enum by its number.
            var norrefenCharacteristic = new NORREFEN.A2L.Characteristic()
            {
                Module = norrefenModule,
                Name = characteristic.A2LName,
                Description = a2lCharacteristic.Description,
                Address = (int)a2lCharacteristic.Address,
                BitMask = (int)a2lCharacteristic.Bitmask,
                ByteOrder = a2lCharacteristic.ByteOrder == A2L.ByteOrders.LittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian,
                CalibrationAccess = CalibrationAccesses.Calibration,
                CharacteristicType = type,
                Conversion = a2lCharacteristic.RefCompuMethod.Name,
                Deposit = a2lCharacteristic.RefRecordLayout.Name,
                ExtendedLimits = new ExtendedLimits(lowerLimitExtended, upperLimitExtended) { Module = norrefenModule },
                Format = a2lCharacteristic.Format,
                LowerLimit = characteristic.Min,
                UpperLimit = characteristic.Max,
                Number = a2lCharacteristic.Number,
                ReadOnly = a2lCharacteristic.Readonly,
                Visibility = BlockVisibilitySetting() ? NORREFEN.A2L.VisibilityState.Visible : (NORREFEN.A2L.VisibilityState)characteristic.getVisibilityState(),
                Protected = BlockProtectionSetting() ? false : characteristic.IsProtected()
            };

            // Any page other than WorkPage reads the reference-page value object.
            var characteristicValue = devicePage == DevicePage.WorkPage ? characteristic.ValueWP : characteristic.ValueRP;
            // Physical function values come back as an object. The cases below expect a double[]
            // for ASCII and value blocks, and a double[,,] for curves and maps.
            var values = characteristicValue.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            // Non-null only for a verbal (table) conversion; it decides whether numbers are
            // replaced by their texts.
            var compuMethodVerbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
            switch (type)
            {
                // Each value is a character code truncated to a byte (e.g. 72.0 -> 72) and the
                // bytes are decoded with the platform's default encoding.
                case CharacteristicTypes.ASCII:
                    var byteValues = Array.ConvertAll(values as double[], new Converter<double, byte>(d => (byte)d));
                    norrefenCharacteristic.Value = Encoding.Default.GetString(byteValues);
                    break;

                // With a verbal conversion each number is looked up by its truncated integer
                // value, e.g. 2.0 -> key 2 -> that key's text. Without one, Value stays null and
                // the numbers are set after the switch.
                case CharacteristicTypes.ValueBlock:
                    if (compuMethodVerbal != null)
                    {
                        var dValues = (double[])values;
                        var svValues = new string[dValues.Length];
                        for (int i = dValues.Length - 1; i >= 0; --i)
                        {
                            svValues[i] = compuMethodVerbal.ToPhysical((long)dValues[i]);
                        }
                        norrefenCharacteristic.Value = svValues;
                    }
                    break;

                // A curve has one axis, index 0. Its values use only the first dimension of the
                // 3-D array, and the texts are written to [i,0,0].
                case CharacteristicTypes.Curve:
                    norrefenCharacteristic.XAxisDescription = BuildAxisDescription(characteristic, norrefenModule, 0, devicePage);
                    if (compuMethodVerbal != null)
                    {
                        var dValues = (double[,,])values;
                        var svValues = new string[dValues.GetLength(0), 1, 1];
                        for (int i = dValues.GetLength(0) - 1; i >= 0; --i)
                        {
                            svValues[i, 0, 0] = compuMethodVerbal.ToPhysical((long)dValues[i, 0, 0]);
                        }
                        norrefenCharacteristic.Value = svValues;
                    }
                    break;

                // A map has X (index 0) and Y (index 1) axes. Its values fill the first two
                // dimensions, so a 4x3 map gives a string[4,3,1].
                case CharacteristicTypes.Map:
                    norrefenCharacteristic.XAxisDescription = BuildAxisDescription(characteristic, norrefenModule, 0, devicePage);
                    norrefenCharacteristic.YAxisDescription = BuildAxisDescription(characteristic, norrefenModule, 1, devicePage);
                    if (compuMethodVerbal != null)
                    {
                        var d3Values = (double[,,])values;
                        var sv3Values = new string[d3Values.GetLength(0), d3Values.GetLength(1), 1];
                        for (int i = d3Values.GetLength(0) - 1; i >= 0; --i)
                        {
                            for (int j = d3Values.GetLength(1) - 1; j >= 0; --j)
                            {
                                sv3Values[i, j, 0] = compuMethodVerbal.ToPhysical((long)d3Values[i, j, 0]);
                            }
                        }
                        norrefenCharacteristic.Value = sv3Values;
                    }
                    break;
            }

            // Value is still null for VALUE types and for blocks, curves and maps without a verbal
            // conversion; they keep the raw physical values.
            if(norrefenCharacteristic.Value == null)
            {
                norrefenCharacteristic.Value = values;
            }

            // Annotations are copied one by one, each pointing back to the same module.
            foreach (var annotation in characteristic.getAnnotations())
            {
                norrefenCharacteristic.Annotations.Add(new Annotation() { Module = norrefenModule, Label = annotation.Label, Origin = annotation.Origin, Text = annotation.Text });
            }

            // The characteristic is registered before its functions, conversion and layout, so
            // those lookups already see it in the module.
            norrefenModule.Characteristics.Add(norrefenCharacteristic.Name, norrefenCharacteristic);

            // Functions is a comma-separated list; empty entries are dropped and names trimmed,
            // e.g. "F1, F2,,F3" gives F1, F2 and F3.
            if (!string.IsNullOrEmpty(characteristic.Functions))
            {
                foreach (var functionName in characteristic.Functions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var funcName = functionName.Trim();
                    norrefenCharacteristic.Functions.Add(funcName);
                    AddFunctionToModule(funcName, characteristic, norrefenModule);
                }
            }

            if (!norrefenModule.Characteristics.ContainsKey(norrefenCharacteristic.Name))
            {
                norrefenModule.Characteristics.Add(norrefenCharacteristic.Name, norrefenCharacteristic);
            }

            // Both calls return early if an item of the same name already exists, so
            // characteristics that share a conversion or layout add it once.
            AddCompuMethodToModule(a2lCharacteristic.RefCompuMethod, characteristic, norrefenModule);
            AddRecordLayoutToModule(a2lCharacteristic.RefRecordLayout, characteristic, norrefenModule);
        }

        /// <summary>
        /// True for a master license or a license that allows changing data visibility; every
        /// exported characteristic is then marked Visible.
        /// </summary>
        private static bool BlockVisibilitySetting()
        {
            return LicenseVerifier.LicenseProperties.IsMasterLicense || LicenseVerifier.LicenseProperties.ChangeDataVisibility;
        }

        /// <summary>
        /// True for a master license or a license with protection bypass; exported characteristics
        /// are then marked unprotected.
        /// </summary>
        private static bool BlockProtectionSetting()
        {
            return LicenseVerifier.LicenseProperties.IsMasterLicense || LicenseVerifier.LicenseProperties.BypassProtection;
        }

        /// <summary>
        /// Adds the conversion method named by a2lCompuMethod unless one of that name exists.
        /// Rational functions carry their coefficients, and verbal tables carry a table reference
        /// plus the table itself. Any other type is logged as an error and not added.
        /// </summary>
        private static void AddCompuMethodToModule(A2LCompuMethod a2lCompuMethod, Characteristic characteristic, Module norrefenModule)
        {
            // Conversion methods are shared and keyed by name, so later references to the same
            // name change nothing.
            if (norrefenModule.ConversionMethods.ContainsKey(a2lCompuMethod.Name))
            {
                return;
            }

            var norrefenCompuMethod = new CompuMethod()
            {
                Format = a2lCompuMethod.Format,
                Name = a2lCompuMethod.Name,
                Unit = a2lCompuMethod.A2lUnit,
                Module = norrefenModule
            };

            // Type decides the conversion; the cast to the subclass is checked before its specific
            // data is read.
            switch (a2lCompuMethod.Type)
            {
                case A2LCompuMethodType.RAT_FUNC:
                    var rationalConversion = a2lCompuMethod as A2LCompuMethodRational;
                    if (null != rationalConversion)
                    {
                        var coeffs = rationalConversion.Coeffs;
                        // The six rational-function coefficients are passed in stored order, so
                        // Coeffs needs at least six entries.
                        norrefenCompuMethod.Coefficients = new Coefficients(coeffs[0], coeffs[1], coeffs[2], coeffs[3], coeffs[4], coeffs[5])
                        {
                            Module = norrefenModule
                        };
                        norrefenCompuMethod.ConversionType = ConversionTypes.RationalFunction;
                    }

                    break;

                // A verbal conversion refers to its table by name, and the table is added to the
                // module as well.
                case A2LCompuMethodType.TAB_VERB:
                    var representationConversion = a2lCompuMethod as A2LCompuMethodVerbal;
                    if (null != representationConversion)
                    {
                        norrefenCompuMethod.Coefficients = null;
                        norrefenCompuMethod.ConversionTable = representationConversion.CompuTab;
                        norrefenCompuMethod.ConversionType = ConversionTypes.TableVerbal;
                        AddCompuVTabToModule(representationConversion, norrefenModule);
                    }

                    break;

                // The log names the characteristic, or a resource text when the method has no
                // name. The method then returns without adding the conversion.
                default:
                    RcLogger.ErrorFormat(typeof(XDataSetConverter), "Skipping Characteristic \"{0}\" for the Merge and Compare Tool, because it references to an unknown Compu Method ({1}).", new object[] { characteristic.A2LName, !string.IsNullOrEmpty(a2lCompuMethod.Name) ? a2lCompuMethod.Name : App.Properties.Resources.strUnknown });
                    return;
            }

            norrefenModule.ConversionMethods.Add(norrefenCompuMethod.Name, norrefenCompuMethod);
        }

        /// <summary>
        /// Maps A2L address types to the target enum. Direct and pointer addressing for byte and
        /// word sizes map one to one.
        /// </summary>
        private static AddressTypes ToAddrType(A2L.A2LAddrType addrType)
        {
            switch (addrType)
            {
                case A2L.A2LAddrType.DIRECT:
                    return AddressTypes.Direct;

                case A2L.A2LAddrType.PBYTE:
                    return AddressTypes.PByte;

                case A2L.A2LAddrType.PWORD:
                    return AddressTypes.PWord;

                // Every other address type (PLONG, PLONGLONG) is treated as PLong.
                default:
                    return AddressTypes.PLong;
            }
        }

        /// <summary>
        /// Maps A2L index modes to the target enum. Row direction and the alternate modes map one
        /// to one.
        /// </summary>
        private static IndexModes ToIndexMode(A2L.A2LIndexMode indexMode)
        {
            switch (indexMode)
            {
                case A2L.A2LIndexMode.ROW_DIR:
                    return IndexModes.RowDirection;

                case A2L.A2LIndexMode.ALTERNATE_CURVES:
                    return IndexModes.AlternateCurves;

                case A2L.A2LIndexMode.ALTERNATE_WITH_X:
                    return IndexModes.AlternateWithX;

                case A2L.A2LIndexMode.ALTERNATE_WITH_Y:
                    return IndexModes.AlternateWithY;

                // The diagonal and cyclic modes have no counterpart; they are written column by column.
                default:
                    return IndexModes.ColumnDirection;
            }
        }

        /// <summary>
        /// Adds a record layout, named as in the A2L, unless one of that name already exists.
        /// Alignments are copied from the module's common settings, which must already be set.
        /// Which axis entries are filled depends on the type of the characteristic passed in, not
        /// on the layout alone.
        /// </summary>
        private static void AddRecordLayoutToModule(A2LRecordLayout a2lRecordLayout, Characteristic characteristic, Module norrefenModule)
        {
            if (norrefenModule.RecordLayouts.ContainsKey(a2lRecordLayout.Name))
            {
                return;
            }

            // Every layout inherits the module-wide alignments rather than any of its own.
            var norrefenRecordLayout = new RecordLayout()
            {
                Name = a2lRecordLayout.Name,
                Module = norrefenModule,
                AlignmentByte = norrefenModule.Common.AlignmentByte,
                AlignmentFloat32 = norrefenModule.Common.AlignmentFloat32,
                AlignmentFloat64 = norrefenModule.Common.AlignmentFloat64,
                AlignmentLong = norrefenModule.Common.AlignmentLong,
                AlignmentWord = norrefenModule.Common.AlignmentWord
            };

            // A position of 0 or less means the layout has no function-values entry, and that part
            // is left unset.
            if (a2lRecordLayout.FncValues.Position > 0)
            {
                norrefenRecordLayout.FunctionValues = new FunctionValuesLayout(a2lRecordLayout.FncValues.Position, 
                                                                          (NORREFEN.A2L.DataTypes)a2lRecordLayout.GetDataType(A2LRequestType.FncValues), 
                                                                          ToIndexMode(a2lRecordLayout.FncValues.IndexMode), 
                                                                          ToAddrType(a2lRecordLayout.FncValues.AddrType)) { Module = norrefenModule };
            }

            // MAP falls through into the CURVE code. A map adds its Y entries (index 1) first,
            // then both types add the X entries (index 0). Other types get no axis entries.
            switch (characteristic.Type)
            {
                case A2L.A2LCharacteristicType.MAP:
                case A2L.A2LCharacteristicType.CURVE:
                    if (characteristic.Type == A2L.A2LCharacteristicType.MAP)
                    {
                        // Each axis entry needs both the array slot and a positive position, e.g.
                        // NoAxisPts of length 1 skips Y entirely.
                        if (a2lRecordLayout.NoAxisPts.Length > 1 && a2lRecordLayout.NoAxisPts[1].Position > 0)
                        {
                            norrefenRecordLayout.NumberOfAxisPointsY = new NumberOfAxisPointsLayout(a2lRecordLayout.NoAxisPts[1].Position, (NORREFEN.A2L.DataTypes)a2lRecordLayout.GetDataType(A2LRequestType.NoAxisPtsY)) { Module = norrefenModule };
                        }
                        if (a2lRecordLayout.AxisPts.Length > 1 && a2lRecordLayout.AxisPts[1].Position > 0)
                        {
                            norrefenRecordLayout.AxisPointsY = new AxisPointsLayout(a2lRecordLayout.AxisPts[1].Position,
                                                                               (NORREFEN.A2L.DataTypes)a2lRecordLayout.GetDataType(A2LRequestType.AxisPtsY),
                                                                               (IndexOrders)a2lRecordLayout.AxisPts[1].IndexOrder, ToAddrType(a2lRecordLayout.AxisPts[1].AddrType)) { Module = norrefenModule };
                        }
                    }

                    if (a2lRecordLayout.NoAxisPts.Length > 0 && a2lRecordLayout.NoAxisPts[0].Position > 0)
                    {
                        norrefenRecordLayout.NumberOfAxisPointsX = new NumberOfAxisPointsLayout(a2lRecordLayout.NoAxisPts[0].Position, (NORREFEN.A2L.DataTypes)a2lRecordLayout.GetDataType(A2LRequestType.NoAxisPtsX)) { Module = norrefenModule };
                    }

                    if (a2lRecordLayout.AxisPts.Length > 0 && a2lRecordLayout.AxisPts[0].Position > 0)
                    {
                        norrefenRecordLayout.AxisPointsX = new AxisPointsLayout(a2lRecordLayout.AxisPts[0].Position, (NORREFEN.A2L.DataTypes)a2lRecordLayout.GetDataType(A2LRequestType.AxisPtsX), (IndexOrders)a2lRecordLayout.AxisPts[0].IndexOrder, ToAddrType(a2lRecordLayout.AxisPts[0].AddrType)) { Module = norrefenModule };
                    }

                    break;
            }

            // Because the first caller decides the axis entries, a layout first reached through a
            // VALUE characteristic carries none, even if a later curve uses it.
            norrefenModule.RecordLayouts.Add(norrefenRecordLayout.Name, norrefenRecordLayout);
        }

        /// <summary>
        /// Adds the verbal conversion table named by the method's CompuTab, once per name. Each
        /// key/text pair becomes a value pair, with the key cast to int and the pair count cast to
        /// short.
        /// </summary>
        private static void AddCompuVTabToModule(A2LCompuMethodVerbal a2lCompuMethodVerbal, Module norrefenModule)
        {
            if (norrefenModule.VerbalConversionTables.ContainsKey(a2lCompuMethodVerbal.CompuTab))
            {
                return;
            }

            // The table carries its default value and is typed as a verbal table conversion.
            var compuTab = new CompuVTab(a2lCompuMethodVerbal.CompuTab, string.Empty, (short)a2lCompuMethodVerbal.VerbsDict.Count, ConversionTypes.TableVerbal) { DefaultValue = a2lCompuMethodVerbal.DefaultValue, Module = norrefenModule };
            foreach (var valuePair in a2lCompuMethodVerbal.VerbsDict)
            {
                compuTab.ValuePairs.Add(new CompuVTab.ValuePair((int)valuePair.Key, valuePair.Value));
            }

            norrefenModule.VerbalConversionTables.Add(compuTab.Name, compuTab);
        }

        /// <summary>
        /// Adds the shared axis-points object that a group axis refers to, once per name. Its
        /// values come from the characteristic's current page, so the first characteristic using
        /// that axis supplies them. Its own conversion and record layout are added too.
        /// </summary>
        private static void AddAxisPointsToModule(Characteristic characteristic, Module norrefenModule, int axisIndex, DevicePage devicePage)
        {
            var a2lAxisDescription = characteristic.getAxisDescription(axisIndex);
            var a2lAxisPoints = a2lAxisDescription.RefAxisPts;
            // A second characteristic sharing this axis adds nothing, and its own axis values are
            // not stored here.
            if (norrefenModule.AxisPoints.ContainsKey(a2lAxisPoints.Name))
            {
                return;
            }

            // Extended limits are used when they differ from each other (e.g. -10 and 10); when
            // both are equal, such as 0 and 0, the normal limits are used instead.
            var norrefenAxisPoints = new AxisPoints()
            {
                Module = norrefenModule,
                Name = a2lAxisPoints.Name,
                Description = a2lAxisPoints.Description ?? string.Empty,
                ByteOrder = a2lAxisPoints.ByteOrder == A2L.ByteOrders.LittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian,
                CalibrationAccess = CalibrationAccesses.Calibration,
                Conversion = a2lAxisPoints.RefCompuMethod.Name,
                Deposit = a2lAxisPoints.RefRecordLayout.Name,
                DepositType = a2lAxisDescription.DepositType == A2LDepositType.ABSOLUTE ? DepositTypes.Absolute : DepositTypes.Difference,
                EcuAddress = (int)a2lAxisPoints.Address,
                ExtendedLimits = Math.Abs(a2lAxisDescription.UpperLimitExt - a2lAxisDescription.LowerLimitExt) >= double.Epsilon ? new ExtendedLimits(a2lAxisDescription.LowerLimitExt, a2lAxisDescription.UpperLimitExt) { Module = norrefenModule } : new ExtendedLimits(a2lAxisDescription.LowerLimit, a2lAxisDescription.UpperLimit) { Module = norrefenModule },
                Format = a2lAxisPoints.Format,
                InputQuantity = a2lAxisPoints.MeasurementName,
                LowerLimit = a2lAxisPoints.Min,
                MaximumAxisPoints = a2lAxisPoints.MaxAxisPts,
                ReadOnly = a2lAxisPoints.Readonly,
                UpperLimit = a2lAxisPoints.Max
            };

            // axisIndex 0 reads the X axis points, and any other index reads the Y axis points.
            var characteristicValue = devicePage == DevicePage.WorkPage ? characteristic.ValueWP : characteristic.ValueRP;
            var axisPts = axisIndex == 0 ? characteristicValue.getAxisPtsX(ValueObjectFormat.Physical) : characteristicValue.getAxisPtsY(ValueObjectFormat.Physical);
            // With a verbal conversion the points are stored as texts, otherwise as boxed doubles.
            norrefenAxisPoints.Value = ToObjectArray(axisPts, a2lAxisDescription.RefCompuMethod);
            norrefenModule.AxisPoints.Add(norrefenAxisPoints.Name, norrefenAxisPoints);

            // The owning characteristic is passed, so a newly added layout gets the axis entries
            // of that characteristic's type.
            AddCompuMethodToModule(a2lAxisPoints.RefCompuMethod, characteristic, norrefenModule);
            AddRecordLayoutToModule(a2lAxisPoints.RefRecordLayout, characteristic, norrefenModule);
        }

        /// <summary>
        /// Records that the characteristic belongs to the named function. The function is created
        /// with an empty description on first use, and later calls only add another reference.
        /// </summary>
        private static void AddFunctionToModule(string functionName, Characteristic characteristic, Module norrefenModule)
        {
            Function norrefenFunction;
            // Existing function: just add this characteristic's name to its references.
            if (norrefenModule.Functions.TryGetValue(functionName, out norrefenFunction))
            {
                norrefenFunction.ReferenceCharacteristics.Add(characteristic.A2LName);
                return;
            }

            norrefenFunction = new Function(functionName, string.Empty) { Module = norrefenModule };
            norrefenFunction.ReferenceCharacteristics.Add(characteristic.A2LName);
            norrefenModule.Functions.Add(functionName, norrefenFunction);
        }

        /// <summary>
        /// Builds the axis description for axis 0 (X) or any other index (Y) of a curve or map.
        /// Limits are converted through Common.Conversion using the axis data type, conversion and
        /// byte order, and the axis values come from the selected page. A group axis also adds its
        /// shared axis-points object to the module.
        /// </summary>
        private static AxisDescription BuildAxisDescription(Characteristic characteristic, Module norrefenModule, int axisIndex, DevicePage devicePage)
        {
            A2L.DataTypes dataType;
            A2LCompuMethod compuMethod;
            // The request type only selects which axis properties GetAxisDescProperties returns.
            var requestType = axisIndex == 0 ? A2LRequestType.AxisPtsX : A2LRequestType.AxisPtsY;
            switch (requestType)
            {
                case A2LRequestType.AxisPtsX:
                    characteristic.GetAxisDescProperties(requestType, out compuMethod, out dataType);
                    break;

                case A2LRequestType.AxisPtsY:
                    characteristic.GetAxisDescProperties(requestType, out compuMethod, out dataType);
                    break;

                default:
                    throw new NotSupportedException();
            }

            var a2lAxisDescription = characteristic.getAxisDescription(axisIndex);
            var hasExtremes = dataType == A2L.DataTypes.FLOAT32 || dataType == A2L.DataTypes.FLOAT64;

            // Monotony is always set to increasing. Extended limits fall back to the normal limits
            // when the two extended limits are equal, as in AddAxisPointsToModule.
            var norrefenAxisDescription = new AxisDescription()
            {
                Module = norrefenModule,
                Conversion = a2lAxisDescription.RefCompuMethod.Name,
                ByteOrder = characteristic.ByteOrder == A2L.ByteOrders.LittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian,
                DepositType = a2lAxisDescription.DepositType == A2LDepositType.ABSOLUTE ? DepositTypes.Absolute : DepositTypes.Difference,
                ExtendedLimits = Math.Abs(a2lAxisDescription.UpperLimitExt - a2lAxisDescription.LowerLimitExt) >= double.Epsilon ? new ExtendedLimits(Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.LowerLimitExt, dataType, compuMethod, characteristic.ByteOrder), Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.UpperLimitExt, dataType, compuMethod, characteristic.ByteOrder)) { Module = norrefenModule } : new ExtendedLimits(Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.LowerLimit, dataType, compuMethod, characteristic.ByteOrder), Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.UpperLimit, dataType, compuMethod, characteristic.ByteOrder)) { Module = norrefenModule },
                Format = a2lAxisDescription.Format ?? string.Empty,
                MaximumAxisPoints = a2lAxisDescription.MaxAxisPoints,
                Monotony = Monotonies.MonotonyIncrease,
                LowerLimit = Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.LowerLimit, dataType, compuMethod, characteristic.ByteOrder),
                UpperLimit = Common.Conversion.GetDataTypeRepresentationalValue(a2lAxisDescription.UpperLimit, dataType, compuMethod, characteristic.ByteOrder)
            };

            // Axis values are read from the same page as the function values, so both stay
            // consistent.
            var characteristicValue = devicePage == DevicePage.WorkPage ? characteristic.ValueWP : characteristic.ValueRP;
            var axisPts = axisIndex == 0 ? characteristicValue.getAxisPtsX(ValueObjectFormat.Physical) : characteristicValue.getAxisPtsY(ValueObjectFormat.Physical);
            norrefenAxisDescription.Value = ToObjectArray(axisPts, a2lAxisDescription.RefCompuMethod);

            // Only the conversion is added here; the axis record layout is added only for group
            // axes, through AddAxisPointsToModule.
            AddCompuMethodToModule(a2lAxisDescription.RefCompuMethod, characteristic, norrefenModule);

            // Standard and fixed axes take read-only from the characteristic. A group axis takes
            // it from its shared axis points and names them as its reference. Any other axis type
            // throws.
            switch (a2lAxisDescription.AxisType)
            {
                case A2L.A2LAxisType.STD_AXIS:
                    norrefenAxisDescription.Attribute = AxisDescriptionTypes.StandardAxis;
                    norrefenAxisDescription.ReadOnly = characteristic.ReadOnly;
                    break;

                case A2L.A2LAxisType.COM_AXIS:
                    norrefenAxisDescription.Attribute = AxisDescriptionTypes.GroupAxis;
                    norrefenAxisDescription.AxisPointsReference = a2lAxisDescription.RefAxisPts.Name;
                    AddAxisPointsToModule(characteristic, norrefenModule, axisIndex, devicePage);
                    norrefenAxisDescription.ReadOnly = a2lAxisDescription.RefAxisPts.Readonly;
                    break;

                case A2L.A2LAxisType.FIX_AXIS:
                    norrefenAxisDescription.Attribute = AxisDescriptionTypes.FixedAxis;
                    norrefenAxisDescription.ReadOnly = characteristic.ReadOnly;
                    break;

                default:
                    throw new NotSupportedException(a2lAxisDescription.AxisType.ToString());
            }

            return norrefenAxisDescription;
        }

        /// <summary>
        /// Copies one A2L memory segment into the target model. Attribute, memory type and program
        /// type are cast by number, and address and size are cast to int.
        /// </summary>
        private static MemorySegment BuildMemorySegment(A2LMemorySegment memorySegment, Module norrefenModule)
        {
            var norrefenMemorySegment = new MemorySegment()
            {
                Module = norrefenModule,
                Name = memorySegment.Name,
                Description = memorySegment.Description ?? string.Empty,
                Address = (int)memorySegment.Address,
                Attribute = (MemorySegmentAttributes)memorySegment.Attribute,
                MemoryType = (MemoryTypes)memorySegment.MemoryType,
                ProgramType = (MemorySegmentProgramTypes)memorySegment.PrgType,
                Size = (int)memorySegment.Size,
            };

            // Offsets are copied one by one in source order.
            foreach (var offset in memorySegment.Offset)
            {
                norrefenMemorySegment.Offsets.Add(offset);
            }

            return norrefenMemorySegment;
        }

        /// <summary>
        /// Converts axis points to objects: each point becomes its verbal text when the conversion
        /// is a table, otherwise a boxed double.
        /// </summary>
        private static object[] ToObjectArray(double[] axisPts, A2LCompuMethod compuMethod)
        {
            var compuMethodVerbal = compuMethod as A2LCompuMethodVerbal;
            // The cast to long truncates toward zero, so 3.7 is looked up as key 3 and -1.5 as key
            // -1.
            return Array.ConvertAll<double, object>(axisPts, new Converter<double, object>(d => null != compuMethodVerbal ? compuMethodVerbal.ToPhysical((long)d) : d));
        }

        #endregion
    }
}
