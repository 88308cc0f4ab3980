/*
 * Converts calibration values between an in-memory A2L module and DCM or PAR character files,
 * which are read and written through CharFile. A load does one of two things. It either builds a
 * fresh Module from the file's entries, or it looks each entry up by name in a given module and
 * overwrites that entry's values. In the second case numeric values pass through the module's
 * compu methods, hard limits and record layout data types. A save flattens characteristics and
 * axis points into a new CharFile and hands it to CharFile.save. Calls on one instance share
 * state: the load and save types set by the public methods, which the private helpers read, and
 * the accumulated parse results.
 */
using RaceCon.FileWriter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using static RaceCon.FileWriter.CharFile;
using ValueType = RaceCon.FileWriter.CharFile.ValueType;

namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// Parser for converting module values from and to DCM and PAR format.
    /// </summary>
    public class DcmPar
    {
        /// <summary>
        /// Dcm extension.
        /// </summary>
        private const string ExtensionDcm = ".DCM";

        /// <summary>
        /// Par extension.
        /// </summary>
        private const string ExtensionPar = ".PAR";

        /// <summary>
        /// Helper to create an information about the parse result of the dcm file.
        /// </summary>
        private Dictionary<string, CopyMessage> parseResults;

        /// <summary>
        /// Type of the current file loaded. Value is important for correct transformation of bool and cryptic values
        /// </summary>
        private FileType currentLoadFileType;

        /// <summary>
        /// Type of the current file saved.Value is important for correct transformation of bool and cryptic values.
        /// </summary>
        private FileType currentSaveFileType;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DcmPar()
        {
            // This dictionary is created once per instance. Every Globals.ContrainsValue call and
            // Globals.ShowParseResultsInTrace receive it. Nothing in this class empties it, so
            // entries gathered by one load are still present when the same instance loads a second
            // file.
            this.parseResults = new Dictionary<string, CopyMessage>();
        }

        /// <summary>
        /// Loads a DCM file and converts its values to module values.
        /// </summary>
        /// <param name="file">Filename of dcm file to import, including path and extension. Allowed extensions are "dcm" and "par".</param>
        /// <returns>New module including values from the DCM file.</returns>
        public Module LoadFile(string file)
        {
            // A null or empty path gives null instead of an exception, so callers must check the
            // returned module before using it.
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }

            // The extension test ignores case, so "a.dcm", "a.Dcm" and "a.DCM" all pass. A path
            // such as "a.txt", or one with no extension at all, returns null before the file is
            // touched.
            if (Path.GetExtension(file).ToUpperInvariant() != DcmPar.ExtensionDcm && Path.GetExtension(file).ToUpperInvariant() != DcmPar.ExtensionPar)
            {
                return null;
            }

            // The file is read before the load type is recorded. The null result is examined only
            // afterwards, so the error message can already name DCM or PAR.
            CharFile charFile = CharFile.deserialize(file);

            // The extension was checked above, so one of the two cases below is taken. The load
            // type must be recorded before parsing, because the update path reads it for its
            // PAR-only handling of mixed values and value-block axis points.
            string extension = Path.GetExtension(file).ToLower();
            switch (extension)
            {
                case ".dcm":
                    this.currentLoadFileType = FileType.DCM;
                    break;

                case ".par":
                    this.currentLoadFileType = FileType.PAR;
                    break;

                default:
                    break;
            }

            if (charFile == null)
            {
                Trace.TraceError($"The specified file is not a valid {this.currentLoadFileType}-file.");
                return null;
            }

            // Builds a brand-new module holding only what the file contains; conversion methods
            // and functions in it are placeholders created from names.
            Module module = this.ParseCharToA2L(charFile.Values);

            // The count passed for the summary is axis points plus characteristics of the new
            // module; for example, 3 axis point entries and 10 characteristics give 13.
            Globals.ShowParseResultsInTrace(this.parseResults, module.AxisPoints.Count + module.Characteristics.Count);

            return module;
        }

        /// <summary>
        /// Loads a DCM file and converts its values to module values.
        /// </summary>
        /// <param name="module">The module which values should be overwritten.</param>
        /// <param name="file">Filename of dcm file to import, including path and extension. Allowed extensions are "dcm" and "par".</param>
        /// <returns>The module including values from the DCM file.</returns>
        public Module LoadFile(Module module, string file)
        {
            // Both a path and a target module are required; a missing module returns null even
            // when the file itself would be valid.
            if (string.IsNullOrEmpty(file) || module == null)
            {
                return null;
            }

            if (Path.GetExtension(file).ToUpperInvariant() != DcmPar.ExtensionDcm && Path.GetExtension(file).ToUpperInvariant() != DcmPar.ExtensionPar)
            {
                return null;
            }

            CharFile charFile = CharFile.deserialize(file);

            // The same extension-to-type mapping as the other overload; the recorded type changes
            // how PAR files are treated while updating existing values.
            string extension = Path.GetExtension(file).ToLower();
            switch (extension)
            {
                case ".dcm":
                    this.currentLoadFileType = FileType.DCM;
                    break;

                case ".par":
                    this.currentLoadFileType = FileType.PAR;
                    break;

                default:
                    break;
            }

            if (charFile == null)
            {
                Trace.TraceError($"The specified file is not a valid {this.currentLoadFileType}-file.");
                return null;
            }

            // The given module is changed in place and also returned, so newModule is the same
            // object as module whenever the file had a value dictionary.
            Module newModule = this.ParseCharToA2L(charFile.Values, module);

            // The summary counts all axis points and characteristics of the module, not just the
            // ones the file touched.
            Globals.ShowParseResultsInTrace(this.parseResults, newModule.AxisPoints.Count + newModule.Characteristics.Count);

            return newModule;
        }

        /// <summary>
        /// Saves values of the module to the specified character file.
        /// </summary>
        /// <param name="module">Module which values should be saved.</param>
        /// <param name="fileType">FileType of the targeted file.</param>
        /// <param name="targetFile">Filename of targeted character file, including path and extension.</param>
        /// <param name="epk">EPK number.</param>
        /// <param name="dataset">Dataset.</param>
        /// <returns>True if saving was successful, otherwise false.</returns>
        public bool SaveFile(Module module, FileType fileType, string targetFile, string epk, string dataset)
        {
            // A null module or an empty target path returns false without creating anything.
            if (module == null || string.IsNullOrEmpty(targetFile))
            {
                return false;
            }

            // Only DCM and PAR are written; any other FileType value returns false before the
            // module is read.
            if (fileType != FileType.DCM && fileType != FileType.PAR)
            {
                return false;
            }

            // This must be set before ParseA2LToChar runs, because that method reads it to choose
            // string checks, value-block conversion and whether axis points are exported at all.
            this.currentSaveFileType = fileType;

            // Every characteristic and every axis point of the module is passed, including axis
            // points that no characteristic refers to.
            CharFile charFile = this.ParseA2LToChar(module.Characteristics.Values, module.AxisPoints.Values);

            // Success needs both a built CharFile and a true result from save. In PAR, a string
            // value block whose compu method is not a verbal table makes the build return null, so
            // the result is false and save is never called. The epk and dataset values are handed
            // through unchanged.
            if (charFile != null && charFile.save(fileType, targetFile, epk, dataset, null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves values of the characteristics to the specified character file.
        /// </summary>
        /// <param name="characteristics">Characteristics which values should be saved.</param>
        /// <param name="fileType">FileType of the targeted file.</param>
        /// <param name="targetFile">Filename of targeted character file, including path and extension.</param>
        /// <param name="epk">EPK number.</param>
        /// <param name="dataset">Dataset.</param>
        /// <returns>True if saving was successful, otherwise false.</returns>
        public bool SaveFile(IEnumerable<Characteristic> characteristics, FileType fileType, string targetFile, string epk, string dataset)
        {
            if (characteristics == null || string.IsNullOrEmpty(targetFile))
            {
                return false;
            }

            if (fileType != FileType.DCM && fileType != FileType.PAR)
            {
                return false;
            }

            this.currentSaveFileType = fileType;

            // Only axis points reached through group or rescale axes of the given characteristics
            // are collected, so unrelated stand-alone axis points are not exported by this
            // overload. When two characteristics share one axis points object, it is added twice;
            // ParseA2LToChar replaces entries by name, so the file still gets one entry.
            List<AxisPoints> axisPointsList = new List<AxisPoints>();
            foreach (Characteristic chara in characteristics)
            {
                if (chara.XAxisDescription != null)
                {
                    // Standard and fixed X axes add nothing to the list here; only group and
                    // rescale axes point to separate axis points.
                    if (chara.XAxisDescription.Attribute == AxisDescriptionTypes.GroupAxis || chara.XAxisDescription.Attribute == AxisDescriptionTypes.RescaleAxis)
                    {
                        // A null reference, for example when the referenced axis points are
                        // missing from the module, is skipped without a message.
                        AxisPoints axisPts = chara.XAxisDescription.GetAxisPointsReference();
                        if (axisPts != null)
                        {
                            axisPointsList.Add(axisPts);
                        }
                    }
                }

                if (chara.YAxisDescription != null)
                {
                    // The Y axis follows the same rule as the X axis; a curve simply has no Y
                    // description and is skipped by the null test above.
                    if (chara.YAxisDescription.Attribute == AxisDescriptionTypes.GroupAxis || chara.YAxisDescription.Attribute == AxisDescriptionTypes.RescaleAxis)
                    {
                        AxisPoints axisPts = chara.YAxisDescription.GetAxisPointsReference();
                        if (axisPts != null)
                        {
                            axisPointsList.Add(axisPts);
                        }
                    }
                }
            }

            // The collected list is used for output only when the save type is DCM; for PAR it is
            // ignored.
            CharFile charFile = this.ParseA2LToChar(characteristics, axisPointsList);

            if (charFile != null && charFile.save(fileType, targetFile, epk, dataset, null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses values got from external char value file to module.
        /// </summary>
        /// <param name="baseValues">Dictionary of character values.</param>
        /// <returns>New module containing all character values.</returns>
        private Module ParseCharToA2L(Dictionary<string, BaseValue> baseValues)
        {
            // A CharFile without a value dictionary yields null, and LoadFile then reads counts
            // from that null.
            if (baseValues == null)
            {
                return null;
            }

            // The new module starts empty. Compu methods and functions are added below as
            // name-only placeholders derived from the file, because no A2L description is
            // available on this path.
            Module module = new Module();

            foreach (KeyValuePair<string, BaseValue> baseValuePair in baseValues)
            {
                // Name, texts, unit and functions are copied first, and the switch then fills the
                // type-specific part. For AxisPts and unknown types, this characteristic is built
                // but later discarded.
                Characteristic characteristic = this.CreateCharacteristicBase(baseValuePair.Value);
                characteristic.Module = module;

                // Create and add the conversions to the global context
                this.CreateAddConversionSimple(module, baseValuePair.Value.Unit);
                // The space-separated function names are registered in the module here and also
                // split into the characteristic's own list by CreateCharacteristicBase, so both
                // hold the same names.
                this.CreateAddFunctionsSimple(module, baseValuePair.Value.Functions);

                switch (baseValuePair.Value.Type)
                {
                    // Number is set only when the value is a string, to its length; for example
                    // "ABC" gives 3. Numeric values leave Number unchanged.
                    case ValueType.Value:
                        CharValue charValue = baseValuePair.Value as CharValue;
                        characteristic.CharacteristicType = CharacteristicTypes.Value;
                        characteristic.Value = charValue.Value;
                        if (charValue.Value is string)
                        {
                            characteristic.Number = (charValue.Value as string).Length;
                        }

                        break;

                    // ASCII entries always carry a string, so Number is its length; for example
                    // "V1.2" gives 4.
                    case ValueType.String:
                        CharString charString = baseValuePair.Value as CharString;
                        characteristic.CharacteristicType = CharacteristicTypes.ASCII;
                        characteristic.Number = charString.Value.Length;
                        characteristic.Value = charString.Value;
                        break;

                    case ValueType.ValueBlock:
                        CharValueBlock charValueBlock = baseValuePair.Value as CharValueBlock;
                        characteristic.CharacteristicType = CharacteristicTypes.ValueBlock;
                        // The first element decides whether the block becomes double[] or
                        // string[]. If the conversion helper reports failure, Value stays unset
                        // but the characteristic is still added.
                        if (charValueBlock.Values.Length > 0)
                        {
                            if (charValueBlock.Values[0] is double)
                            {
                                double[] doubles;
                                if (Conversion.ObjectArrayToDoubleArray(charValueBlock.Values, out doubles))
                                {
                                    characteristic.Value = doubles;
                                }
                            }
                            else if (charValueBlock.Values[0] is string)
                            {
                                string[] strings;
                                if (Conversion.ObjectArrayToStringArray(charValueBlock.Values, out strings))
                                {
                                    characteristic.Value = strings;
                                }
                            }
                        }

                        // An empty block is added with no Value at all; the warning is the only
                        // sign of it.
                        if (charValueBlock.Values.Length == 0)
                        {
                            Trace.TraceWarning("Value block is empty. If value block contains ascii, its currently not supported by the parser and will result in an empty value block");
                        }

                        break;

                    case ValueType.Curve:
                        CharCurve charCurve = baseValuePair.Value as CharCurve;
                        characteristic.CharacteristicType = CharacteristicTypes.Curve;
                        // The element at [0,0,0] decides between a double and a string matrix, and
                        // an empty first dimension leaves Value unset.
                        if (charCurve.Values.GetLength(0) > 0)
                        {
                            if (charCurve.Values[0, 0, 0] is double)
                            {
                                double[,,] matrix;
                                if (Conversion.ThreeDimensionalObjectArrayToDoubleArray(charCurve.Values, out matrix))
                                {
                                    characteristic.Value = matrix;
                                }
                            }
                            else if (charCurve.Values[0, 0, 0] is string)
                            {
                                string[,,] matrix;
                                if (Conversion.ThreeDimensionalObjectArrayToStringArray(charCurve.Values, out matrix))
                                {
                                    characteristic.Value = matrix;
                                }
                            }
                        }

                        // The dimensions come from the array even when it is empty, giving 0. The
                        // casts to short only hold lengths up to 32767.
                        MatrixDimension matrixDim = new MatrixDimension()
                        {
                            XDimension = (short)charCurve.Values.GetLength(0),
                            YDimension = (short)charCurve.Values.GetLength(1),
                            ZDimension = (short)charCurve.Values.GetLength(2),
                        };

                        characteristic.MatrixDimension = matrixDim;

                        // The curve's axis becomes a standard axis carrying its own values. Its
                        // Conversion is the unit string from the file, which also names the
                        // placeholder compu method created just below.
                        AxisDescription axisDescription = new AxisDescription()
                        {
                            Module = module,
                            Attribute = AxisDescriptionTypes.StandardAxis,
                            MaximumAxisPoints = (short)charCurve.XAxis.Length,
                            Value = charCurve.XAxis,
                            Conversion = charCurve.XUnit,
                        };

                        characteristic.XAxisDescription = axisDescription;

                        // Create conversions
                        this.CreateAddConversionSimple(module, axisDescription.Conversion);
                        break;

                    case ValueType.Map:
                        CharMap charMap = baseValuePair.Value as CharMap;
                        characteristic.CharacteristicType = CharacteristicTypes.Map;
                        // Maps use the same first-element rule as curves to pick double or string
                        // storage.
                        if (charMap.Values.GetLength(0) > 0)
                        {
                            if (charMap.Values[0, 0, 0] is double)
                            {
                                double[,,] matrix;
                                if (Conversion.ThreeDimensionalObjectArrayToDoubleArray(charMap.Values, out matrix))
                                {
                                    characteristic.Value = matrix;
                                }
                            }
                            else if (charMap.Values[0, 0, 0] is string)
                            {
                                string[,,] matrix;
                                if (Conversion.ThreeDimensionalObjectArrayToStringArray(charMap.Values, out matrix))
                                {
                                    characteristic.Value = matrix;
                                }
                            }
                        }

                        // As for curves, all three array lengths are recorded and narrowed to
                        // short.
                        MatrixDimension matrixDimMap = new MatrixDimension()
                        {
                            XDimension = (short)charMap.Values.GetLength(0),
                            YDimension = (short)charMap.Values.GetLength(1),
                            ZDimension = (short)charMap.Values.GetLength(2),
                        };

                        characteristic.MatrixDimension = matrixDimMap;

                        // Despite its name, yAxisDescription is built from XAxis and XUnit and is
                        // assigned to XAxisDescription.
                        AxisDescription yAxisDescription = new AxisDescription()
                        {
                            Module = module,
                            Attribute = AxisDescriptionTypes.StandardAxis,
                            MaximumAxisPoints = (short)charMap.XAxis.Length,
                            Value = charMap.XAxis,
                            Conversion = charMap.XUnit,
                        };

                        characteristic.XAxisDescription = yAxisDescription;

                        // The second description carries the map's Y axis values and unit and
                        // becomes YAxisDescription.
                        AxisDescription yAxisDescriptionMap = new AxisDescription()
                        {
                            Module = module,
                            Attribute = AxisDescriptionTypes.StandardAxis,
                            MaximumAxisPoints = (short)charMap.YAxis.Length,
                            Value = charMap.YAxis,
                            Conversion = charMap.YUnit,
                        };

                        characteristic.YAxisDescription = yAxisDescriptionMap;

                        // Create conversions
                        this.CreateAddConversionSimple(module, yAxisDescription.Conversion);
                        // Both axis units get placeholder compu methods, but a unit already
                        // present in the module is not added twice.
                        this.CreateAddConversionSimple(module, yAxisDescriptionMap.Conversion);
                        break;

                    // AxisPts entries go into module.AxisPoints under their own name instead of
                    // becoming characteristics. Setting characteristic to null below keeps the
                    // Characteristic built at the top of the loop out of the module.
                    case ValueType.AxisPts:
                        CharAxisPts axisPts = baseValuePair.Value as CharAxisPts;
                        AxisPoints axisPointsContainer = new AxisPoints()
                        {
                            Module = module,
                            Conversion = axisPts.XUnit,
                            Description = axisPts.Description,
                            DisplayIdentifier = axisPts.DisplayName,
                            MaximumAxisPoints = (short)axisPts.XAxis.Length,
                            Name = axisPts.Name,
                            Value = axisPts.XAxis
                        };

                        // Add grid points
                        module.AxisPoints.Add(axisPointsContainer.Name, axisPointsContainer);

                        // Create conversions
                        this.CreateAddConversionSimple(module, axisPointsContainer.Conversion);
                        characteristic = null;
                        break;

                    // Unknown types are traced and skipped; the loop goes on with the next entry.
                    default:
                        characteristic = null;
                        Trace.TraceError("Charvalue has unknown type: '" + baseValuePair.Value.Type.ToString() + "'.");
                        break;
                }

                // Characteristics are keyed by the Name copied from the BaseValue, not by the
                // dictionary key of the entry.
                if (characteristic != null)
                {
                    // Add
                    module.Characteristics.Add(characteristic.Name, characteristic);
                }
            }

            return module;
        }

        /// <summary>
        /// Parses values got from external char value file to module.
        /// </summary>
        /// <param name="baseValues">Dictionary of character values.</param>
        /// <param name="module">Module which values should be overwritten.</param>
        /// <returns>Module with updated values.</returns>
        private Module ParseCharToA2L(Dictionary<string, BaseValue> baseValues, Module module)
        {
            // Both inputs are required; a null dictionary or module returns null and nothing is
            // updated.
            if (baseValues == null || module == null)
            {
                return null;
            }

            // Each entry is matched by its dictionary key, first among characteristics and then
            // among axis points. A key present in both collections updates only the
            // characteristic.
            foreach (KeyValuePair<string, BaseValue> baseValuePair in baseValues)
            {
                if (module.Characteristics.TryGetValue(baseValuePair.Key, out Characteristic characteristic))
                {
                    // Characteristic found

                    // Update display
                    if (!string.IsNullOrEmpty(baseValuePair.Value.DisplayName))
                    {
                        // Empty display names and descriptions in the file leave the module's
                        // existing texts untouched, so a file without comments keeps the A2L
                        // texts.
                        characteristic.DisplayIdentifier = baseValuePair.Value.DisplayName;
                    }

                    // Update description
                    if (!string.IsNullOrEmpty(baseValuePair.Value.Description))
                    {
                        characteristic.Description = baseValuePair.Value.Description;
                    }

                    // An exception thrown in this switch ends the whole load, and entries
                    // processed before it stay updated in the module.
                    switch (baseValuePair.Value.Type)
                    {
                        // Value and String entries share one helper, which tells them apart by the
                        // BaseValue's runtime type.
                        case ValueType.Value:
                        case ValueType.String:
                            // Update value
                            this.SetCharacteristicValuesFromValue(characteristic, baseValuePair.Value);
                            break;

                        case ValueType.ValueBlock:
                            // Update value
                            CharValueBlock charValueBlock = baseValuePair.Value as CharValueBlock;
                            this.SetCharacteristicValuesFromValueBlock(characteristic, charValueBlock);

                            break;

                        // For curves, the values are updated first and then the X axis, in the way
                        // its axis description attribute requires: a group axis writes into the
                        // referenced axis points, a standard axis into the description itself.
                        case ValueType.Curve:
                            // Update value
                            CharCurve charCurve = baseValuePair.Value as CharCurve;
                            this.SetCharacteristicValuesFromCurve(characteristic, charCurve);

                            // Check for STD-Axis
                            this.SetCharacteristicAxisValuesAndUnit(characteristic.XAxisDescription, characteristic, charCurve.XAxis, charCurve.XUnit);
                            break;

                        // For maps, the values are updated and then both axes, each handled by its
                        // own attribute.
                        case ValueType.Map:
                            CharMap charMap = baseValuePair.Value as CharMap;

                            // Update value
                            this.SetCharacteristicValuesFromMap(characteristic, charMap);

                            // Check for STD-Axis
                            this.SetCharacteristicAxisValuesAndUnit(characteristic.XAxisDescription, characteristic, charMap.XAxis, charMap.XUnit);
                            this.SetCharacteristicAxisValuesAndUnit(characteristic.YAxisDescription, characteristic, charMap.YAxis, charMap.YUnit);
                            break;

                        // A characteristic entry with any other type, AxisPts included, throws and
                        // ends the load instead of being skipped.
                        default:
                            throw new NotSupportedException("Value Type '" + baseValuePair.Value.Type.ToString() + "' not supported.");
                    }
                }
                else if (module.AxisPoints.TryGetValue(baseValuePair.Key, out AxisPoints axisPoints))
                {
                    // AxisPoint found
                    if (!string.IsNullOrEmpty(baseValuePair.Value.DisplayName))
                    {
                        // Axis points follow the same rule as characteristics: only non-empty
                        // texts from the file replace existing ones.
                        axisPoints.DisplayIdentifier = baseValuePair.Value.DisplayName;
                    }

                    if (!string.IsNullOrEmpty(baseValuePair.Value.Description))
                    {
                        axisPoints.Description = baseValuePair.Value.Description;
                    }

                    switch (baseValuePair.Value.Type)
                    {
                        case ValueType.ValueBlock:
                            // A value block is accepted for axis points only when the current load
                            // type is PAR; the same entry in a DCM file throws. The load type
                            // comes from the file extension recorded in LoadFile.
                            if (this.currentLoadFileType != FileType.PAR)
                            {
                                throw new NotSupportedException("Value Type '" + baseValuePair.Value.Type.ToString() + "' of char value '" + baseValuePair.Value.Name + "' not supported.");
                            }

                            CharValueBlock charValueBlock = baseValuePair.Value as CharValueBlock;
                            // The block's values and unit take the same path as a DCM axis points
                            // entry.
                            this.SetAxisPointsAxisValuesAndUnit(axisPoints, charValueBlock.Values, charValueBlock.Unit);
                            break;

                        case ValueType.AxisPts:
                            CharAxisPts charAxisPoints = baseValuePair.Value as CharAxisPts;
                            this.SetAxisPointsAxisValuesAndUnit(axisPoints, charAxisPoints.XAxis, charAxisPoints.XUnit);
                            break;

                        default:
                            // Any other entry type for axis points, such as a curve, throws and
                            // ends the load.
                            throw new NotSupportedException("Value Type '" + baseValuePair.Value.Type.ToString() + "' of char value '" + baseValuePair.Value.Name + "' not supported.");
                    }
                }
                else
                {
                    // Names unknown to the module are reported and skipped; the rest of the file
                    // is still applied.
                    Trace.TraceError("No according characteristic for value '" + baseValuePair.Value.Name + "' found!");
                }
            }

            return module;
        }

        /// <summary>
        /// Parses values in module to external char value file.
        /// </summary>
        /// <param name="characteristics">A collection of a2l characteristics.</param>
        /// <param name="axisPoints">A collection of a2l grid points.</param>
        /// <returns>New char file containing all module values.</returns>
        private CharFile ParseA2LToChar(IEnumerable<Characteristic> characteristics, IEnumerable<AxisPoints> axisPoints)
        {
            // Both collections are required, though either may be empty; an empty list of axis
            // points simply exports none.
            if (characteristics == null || axisPoints == null)
            {
                return null;
            }

            CharFile charFile = new CharFile();
            BaseValue baseValue;

            foreach (Characteristic characteristic in characteristics)
            {
                // baseValue is reset on every pass, so a characteristic that produces nothing
                // (null Value or unknown type) cannot be added under the previous pass's value.
                baseValue = null;
                CompuMethod compuMethod;

                switch (characteristic.CharacteristicType)
                {
                    case CharacteristicTypes.Value:
                    case CharacteristicTypes.ASCII:
                        // Current characteristic is a value type (val or ascii)
                        if (characteristic.Value != null)
                        {
                            // The forbidden-character check applies only to string values saved as
                            // DCM; PAR output skips it.
                            if (characteristic.Value is string && this.currentSaveFileType == FileType.DCM)
                            {
                                Globals.CheckForForbiddenCharacters((string)characteristic.Value, true, characteristic.Name);
                            }

                            // ASCII characteristics become CharString, and their Value must hold a
                            // string for the cast. Value characteristics become CharValue, which
                            // keeps whatever object Value holds, number or string.
                            if (characteristic.CharacteristicType == CharacteristicTypes.ASCII)
                            {
                                baseValue = new CharString(characteristic.Name);
                                (baseValue as CharString).Value = (string)characteristic.Value;
                            }
                            else
                            {
                                baseValue = new CharValue(characteristic.Name);
                                (baseValue as CharValue).Value = characteristic.Value;
                            }
                        }

                        break;

                    case CharacteristicTypes.ValueBlock:
                        if (characteristic.Value != null)
                        {
                            baseValue = new CharValueBlock(characteristic.Name);
                            // The compu method is fetched once per block and is used only when
                            // string elements are saved as PAR.
                            compuMethod = characteristic.GetConversion();

                            // The length stays 0 when Value is neither double[] nor string[]. An
                            // empty value block is then still added to the file.
                            int arrayLength = 0;

                            if (characteristic.Value is double[])
                            {
                                arrayLength = (characteristic.Value as double[]).Length;
                            }
                            else if (characteristic.Value is string[])
                            {
                                arrayLength = (characteristic.Value as string[]).Length;
                            }

                            for (int i = 0; i < arrayLength; i++)
                            {
                                if (characteristic.Value is double[])
                                {
                                    (baseValue as CharValueBlock).ValueList.Add((characteristic.Value as double[])[i]);
                                }
                                else if (characteristic.Value is string[])
                                {
                                    // Depends on dataformat
                                    // Par -> double
                                    if (this.currentSaveFileType == FileType.PAR)
                                    {
                                        // PAR holds numbers only, so string elements go back to
                                        // raw numbers through a verbal table. For example,
                                        // {"OFF","ON"} with a TableVerbal method becomes the two
                                        // doubles returned by ToRaw, while the same block saved as
                                        // DCM keeps the two strings.
                                        if (compuMethod != null)
                                        {
                                            // Get back raw value
                                            if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
                                            {
                                                double rawValue = compuMethod.ToRaw((characteristic.Value as string[])[i]);

                                                (baseValue as CharValueBlock).ValueList.Add(rawValue);
                                            }
                                            else
                                            {
                                                // Returning null abandons the whole export, not just
                                                // this characteristic, so SaveFile returns false and
                                                // charFile.save is never reached.
                                                Trace.TraceError("Creating value-block: Value block contains strings. The specified compumethod can not convert the physical value to raw. Probably there was no a2l file specified. Export to par format is not possible.");
                                                return null;
                                            }
                                        }
                                        else
                                        {
                                            // With no compu method at all, the error is traced
                                            // once per element and the block is exported without
                                            // values, instead of the export being aborted.
                                            Trace.TraceError("Creating value-block: no compumethod found to convert values. No values will be exported.");
                                        }
                                    }
                                    else
                                    {
                                        // Dcm -> string
                                        (baseValue as CharValueBlock).ValueList.Add((characteristic.Value as string[])[i]);
                                    }
                                }
                            }
                        }

                        break;

                    case CharacteristicTypes.Curve:
                        if (characteristic.Value != null)
                        {
                            CharCurve curve = null;
                            // The curve is sized by the first dimension and its values are turned
                            // back into an object array. A Value of any other type leaves curve
                            // null, so nothing is exported for this characteristic.
                            if (characteristic.Value is double[,,])
                            {
                                curve = new CharCurve(characteristic.Name, (characteristic.Value as double[,,]).GetLength(0));
                                curve.Values = Conversion.ThreeDimensionalDoubleArrayToObjectArray(characteristic.Value as double[,,]);
                            }
                            else if (characteristic.Value is string[,,])
                            {
                                curve = new CharCurve(characteristic.Name, (characteristic.Value as string[,,]).GetLength(0));
                                curve.Values = Conversion.ThreeDimensionalStringArrayToObjectArray(characteristic.Value as string[,,]);
                            }

                            if (curve != null)
                            {
                                // Axis values and unit come from the characteristic's own
                                // accessors, whatever kind of axis description it has.
                                curve.XAxis = characteristic.GetXAxisValue();
                                curve.XUnit = characteristic.GetXAxisUnit();
                            }

                            baseValue = curve;
                        }

                        break;

                    case CharacteristicTypes.Map:
                        if (characteristic.Value != null)
                        {
                            CharMap map = null;
                            if (characteristic.Value is double[,,])
                            {
                                // The map is sized by the first two dimensions; the third is
                                // carried only inside the converted values array.
                                map = new CharMap(characteristic.Name, (characteristic.Value as double[,,]).GetLength(0), (characteristic.Value as double[,,]).GetLength(1));
                                map.Values = Conversion.ThreeDimensionalDoubleArrayToObjectArray(characteristic.Value as double[,,]);
                            }
                            else if (characteristic.Value is string[,,])
                            {
                                map = new CharMap(characteristic.Name, (characteristic.Value as string[,,]).GetLength(0), (characteristic.Value as string[,,]).GetLength(1));
                                map.Values = Conversion.ThreeDimensionalStringArrayToObjectArray(characteristic.Value as string[,,]);
                            }

                            if (map != null)
                            {
                                // Both axes and both units are read from the characteristic's
                                // accessors, in the same way as for curves.
                                map.XAxis = characteristic.GetXAxisValue();
                                map.YAxis = characteristic.GetYAxisValue();
                                map.XUnit = characteristic.GetXAxisUnit();
                                map.YUnit = characteristic.GetYAxisUnit();
                            }

                            baseValue = map;
                        }

                        break;

                    default:
                        Trace.TraceError("Characteristic '" + characteristic.Name + "' has an unknown type: '" + characteristic.CharacteristicType.ToString() + "'.");
                        break;
                }

                // The result of SetBaseValueBaseProperties is ignored. An entry without a compu
                // method is still exported, only without a unit.
                if (baseValue != null)
                {
                    // Set common base value properties
                    this.SetBaseValueBaseProperties(characteristic, baseValue);

                    // Add to charfile
                    if (!charFile.Values.ContainsKey(baseValue.Name))
                    {
                        charFile.Values.Add(baseValue.Name, baseValue);
                    }
                    else
                    {
                        // An entry whose name is already in the file replaces the earlier one, so
                        // with duplicate names the last characteristic processed wins.
                        charFile.Values[baseValue.Name] = baseValue;
                    }
                }
            }

            // Grid points are not exported to PAR

            // Create all grid/axis points which were found and valid
            if (this.currentSaveFileType == FileType.DCM)
            {
                // Add all normal axespoints defined as stand alone
                foreach (AxisPoints axisPt in axisPoints)
                {
                    // Axis points with no values produce no entry at all.
                    CharAxisPts charAxisPoints = null;
                    if (axisPt.Value != null)
                    {
                        charAxisPoints = new CharAxisPts(axisPt.Name, axisPt.Value.Length);
                        charAxisPoints.Description = axisPt.Description;
                        charAxisPoints.DisplayName = axisPt.DisplayIdentifier;
                        charAxisPoints.XAxis = axisPt.Value;

                        // The unit comes from the axis points' compu method. Without one a warning
                        // is traced and the entry is written without setting XUnit.
                        CompuMethod compuMethodAxisPt = axisPt.GetConversion();
                        if (compuMethodAxisPt != null)
                        {
                            charAxisPoints.XUnit = compuMethodAxisPt.Unit;
                        }
                        else
                        {
                            Trace.TraceWarning("No compumethod for axis points '" + axisPt.Name + "' found!");
                        }
                    }

                    if (charAxisPoints != null)
                    {
                        // Axis points share one name space with the characteristics in the file,
                        // so an axis points entry replaces a characteristic of the same name that
                        // was added above.
                        if (!charFile.Values.ContainsKey(charAxisPoints.Name))
                        {
                            charFile.Values.Add(charAxisPoints.Name, charAxisPoints);
                        }
                        else
                        {
                            charFile.Values[charAxisPoints.Name] = charAxisPoints;
                        }
                    }
                }
            }
            else
            {
                // For PAR, the axis points collection is not read at all.
                Trace.TraceInformation("PAR was chosen as export format. AxisPoints are not exported as separate elements.");
            }

            return charFile;
        }

        /// <summary>
        /// Creates an A2L characteristic and setting it's base properties.
        /// </summary>
        /// <param name="baseValue">BaseValue to be rebuilt.</param>
        /// <returns>New characteristic with all base values.</returns>
        private Characteristic CreateCharacteristicBase(BaseValue baseValue)
        {
            // A null input returns null. ParseCharToA2L sets Module on the result right away.
            if (baseValue == null)
            {
                return null;
            }

            // Conversion is set to the unit string. CreateAddConversionSimple uses that same
            // string as the name of the placeholder compu method.
            Characteristic characteristic = new Characteristic
            {
                Name = baseValue.Name,
                DisplayIdentifier = baseValue.DisplayName,
                Description = baseValue.Description,
                Conversion = baseValue.Unit
            };

            // Split and add
            string[] functions = baseValue.Functions.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Splitting on spaces with empty entries removed turns "FN_A  FN_B" into two names,
            // and an all-blank string into none.
            foreach (string function in functions)
            {
                characteristic.Functions.Add(function);
            }

            return characteristic;
        }

        /// <summary>
        /// Adds a conversion create from the scaling unit.
        /// </summary>
        /// <param name="module">Module to which the conversion should be added.</param>
        /// <param name="unit">Scaling unit.</param>
        /// <returns>True if a conversion was created, otherwise false.</returns>
        private bool CreateAddConversionSimple(Module module, string unit)
        {
            // A null module or an empty unit creates nothing and returns false; callers ignore the
            // result.
            if (module == null || string.IsNullOrEmpty(unit))
            {
                return false;
            }

            // The unit string serves as both the method name and its unit. For example, units
            // "rpm", "rpm" and "bar" across three entries create two methods, and the second "rpm"
            // returns false.
            if (!module.ConversionMethods.ContainsKey(unit))
            {
                // Method not contained
                CompuMethod createdCoversion = new CompuMethod
                {
                    Module = module,
                    Name = unit,
                    Unit = unit
                };

                module.ConversionMethods.Add(createdCoversion.Name, createdCoversion);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a conversion create from a function string.
        /// </summary>
        /// <param name="module">Module to which the conversion should be added.</param>
        /// <param name="functionString">Function string containing one or multiple functions to add.</param>
        private void CreateAddFunctionsSimple(Module module, string functionString)
        {
            // A null module or an empty string adds nothing.
            if (module == null || string.IsNullOrEmpty(functionString))
            {
                return;
            }

            // Split and add
            string[] functions = functionString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string function in functions)
            {
                // A function name already present in the module is skipped, so repeated names
                // across entries register once.
                if (!module.Functions.ContainsKey(function))
                {
                    Function func = new Function
                    {
                        Name = function
                    };

                    module.Functions.Add(func.Name, func);
                }
            }
        }

        /// <summary>
        /// Set the base values of a BaseValue from a Characteristic.
        /// </summary>
        /// <param name="characteristic">Characteristic needed for required values.</param>
        /// <param name="baseValue">BaseValue where the base values should be set.</param>
        /// <returns>True, if the BaseValue could be updated.</returns>
        private bool SetBaseValueBaseProperties(Characteristic characteristic, BaseValue baseValue)
        {
            if (characteristic == null || baseValue == null)
            {
                return false;
            }

            // Description and display name are copied even when null or empty, unlike the import
            // path, which skips empty texts.
            baseValue.Description = characteristic.Description;
            baseValue.DisplayName = characteristic.DisplayIdentifier;

            // Get functions
            Dictionary<string, Function> functions = characteristic.GetFunctions(true);
            // Functions come from GetFunctions with true passed. A null result leaves
            // baseValue.Functions unchanged.
            if (functions != null)
            {
                string functionsString = string.Empty;
                foreach (Function function in functions.Values)
                {
                    // Names are joined with single spaces and the trailing space is trimmed below;
                    // functions A and B give "A B ". No functions gives an empty string, and
                    // baseValue.Functions keeps its previous text.
                    functionsString += function.Name + " ";
                }

                if (!string.IsNullOrEmpty(functionsString))
                {
                    baseValue.Functions = functionsString.TrimEnd(new char[] { ' ' });
                }
            }

            CompuMethod compuMethod = characteristic.GetConversion();
            // The unit is set only when a compu method exists. False then reports the missing
            // unit, although texts and functions are already filled in.
            if (compuMethod == null)
            {
                return false;
            }

            baseValue.Unit = compuMethod.Unit;

            return true;
        }

        /// <summary>
        /// Sets single/string values of a characteristic from a CharValue or CharString.
        /// </summary>
        /// <param name="characteristic">Characteristic where the values should be set.</param>
        /// <param name="baseValue">BaseValue containing the values.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetCharacteristicValuesFromValue(Characteristic characteristic, BaseValue baseValue)
        {
            if (characteristic == null || baseValue == null)
            {
                return false;
            }

            // The compu method is required on this path. The record layout is optional and only
            // enables the raw round trip below.
            CompuMethod compuMethod = characteristic.GetConversion();
            RecordLayout recordLayout = characteristic.GetDeposit();

            if (compuMethod == null)
            {
                // Without a compu method nothing is imported and the characteristic keeps its old
                // value.
                Trace.TraceError($"Error occured while importing values. No compumethod found for characteristic '{baseValue.Name}'. No value will be imported.");
                return false;
            }

            // The limits start as the widest doubles. GetHardLimits receives them by reference and
            // may replace them; if it does not, the range stays unbounded.
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;

            characteristic.GetHardLimits(true, ref maxValue, ref minValue);

            // Check CharString or compu methded table verbal
            if (baseValue is CharString || compuMethod.ConversionType == ConversionTypes.TableVerbal)
            {
                // Check for ascii value
                if (baseValue.Type == ValueType.String)
                {
                    // ASCII strings are stored as given, without limit checks or conversion, and
                    // Number becomes the string length.
                    CharString charString = (CharString)baseValue;
                    characteristic.Value = charString.Value;
                    characteristic.Number = charString.Value.Length;
                }
                else
                {
                    // With a verbal table, a CharValue's value, usually its text, is taken as is
                    // and Number is left untouched.
                    CharValue charValue = (CharValue)baseValue;
                    characteristic.Value = charValue.Value;
                }
            }
            else
            {
                // Normal value
                CharValue charValue = (CharValue)baseValue;

                // The numeric path needs a number, so a string here with a non-verbal method is
                // rejected and the old value stays.
                if (charValue.Value is string && compuMethod.ConversionType != ConversionTypes.TableVerbal)
                {
                    Trace.TraceError("Value of characteristic '" + characteristic.Name + " is type of String, but conversion method is not table verbal and characteristic is not type of ASCII. Probably you used the wrong a2l-file.");
                    return false;
                }

                // Limits are applied to the physical value from the file before the raw round
                // trip, and the result is written back into the CharValue, so the CharFile entry
                // changes as well. Value blocks, curves and maps use the opposite order.
                charValue.Value = Globals.ContrainsValue((double)charValue.Value, maxValue, minValue, characteristic.LowerLimit, characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), this.parseResults);

                // Convert physical to raw first
                if (recordLayout == null)
                {
                    // Without a record layout, the limited value is stored without the round trip
                    // through raw.
                    Trace.TraceWarning("No recordlayout found for characteristic '" + charValue.Name + "'. No decimal digit recovery can be performed.");
                    characteristic.Value = charValue.Value;
                }
                else
                {
                    // The data type of the function values decides in CrossConvertValue whether
                    // fractions are cut for integer raw types.
                    characteristic.Value = this.CrossConvertValue((double)charValue.Value, compuMethod, recordLayout.FunctionValues.DataType);
                }
            }

            return true;
        }

        /// <summary>
        /// Sets values of a characteristic from a CharValueBlock.
        /// </summary>
        /// <param name="characteristic">Characteristic where the values should be set.</param>
        /// <param name="charValueBlock">CharValueBlock containing the values.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetCharacteristicValuesFromValueBlock(Characteristic characteristic, CharValueBlock charValueBlock)
        {
            if (characteristic == null || charValueBlock == null)
            {
                return false;
            }

            // As for single values, a missing compu method stops the import, while a missing
            // layout only skips the round trip.
            CompuMethod compuMethod = characteristic.GetConversion();
            RecordLayout recordLayout = characteristic.GetDeposit();

            if (compuMethod == null)
            {
                Trace.TraceError($"Error occured while importing values. No compumethod found for characteristic '{charValueBlock.Name}'. No value will be imported.");
                return false;
            }

            double maxValue = double.MaxValue;
            double minValue = double.MinValue;

            characteristic.GetHardLimits(true, ref maxValue, ref minValue);

            // Table verbal
            if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
            {
                // Verbal tables give a string array with the same length as the block. Doubles
                // become their verbal text, strings are kept, and any other element stays null. No
                // limit check runs in this branch.
                string[] strings = new string[charValueBlock.Values.Length];
                for (int i = 0; i < charValueBlock.Values.Length; i++)
                {
                    if (charValueBlock.Values[i] is double)
                    {
                        // Convert physical to verbal (only possible for tabverb)
                        strings[i] = compuMethod.ToVerbal((double)charValueBlock.Values[i]);
                    }
                    else if (charValueBlock.Values[i] is string)
                    {
                        strings[i] = (string)charValueBlock.Values[i];
                    }
                }

                characteristic.Value = strings;
                // Number is the element count, so a block of four entries gives 4.
                characteristic.Number = charValueBlock.Values.Length;
            }
            else
            {
                if (recordLayout == null)
                {
                    Trace.TraceWarning("No recordlayout found for characteristic '" + charValueBlock.Name + "'. No decimal digit recovery can be performed.");
                }

                // Each element is first round-tripped through raw when a layout exists and then
                // passed through ContrainsValue. The casts need every element to be a double, and
                // the CharValueBlock's own array is updated in place.
                for (int i = 0; i < charValueBlock.Values.Length; i++)
                {
                    if (recordLayout != null)
                    {
                        // Convert physical to raw first
                        charValueBlock.Values[i] = this.CrossConvertValue((double)charValueBlock.Values[i], compuMethod, recordLayout.FunctionValues.DataType);
                    }

                    charValueBlock.Values[i] = Globals.ContrainsValue((double)charValueBlock.Values[i], maxValue, minValue, characteristic.LowerLimit, characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), this.parseResults);
                }

                // Set values
                if (characteristic.CharacteristicType == CharacteristicTypes.ASCII)
                {
                    // An ASCII characteristic fed from a block gets a string built from the
                    // numbers. An empty block or a failed conversion gives an empty string, so
                    // Number becomes 0.
                    if (charValueBlock.Values.Length > 0)
                    {
                        double[] doubles;
                        if (Conversion.ObjectArrayToDoubleArray(charValueBlock.Values, out doubles))
                        {
                            characteristic.Value = Conversion.GetStringFromDoubles(doubles);
                        }
                        else
                        {
                            characteristic.Value = string.Empty;
                        }
                    }
                    else
                    {
                        characteristic.Value = string.Empty;
                    }

                    characteristic.Number = (characteristic.Value as string).Length;
                }
                else
                {
                    double[] values;
                    // If the conversion to double[] fails, Value and Number keep their previous
                    // contents.
                    if (Conversion.ObjectArrayToDoubleArray(charValueBlock.Values, out values))
                    {
                        characteristic.Value = values;
                        characteristic.Number = values.Length;
                    }
                }
            }

            // The result is true whenever a compu method existed, even if the final conversion
            // left Value unchanged.
            return true;
        }

        /// <summary>
        /// Sets values of a characteristic from a CharCurve.
        /// </summary>
        /// <param name="characteristic">Characteristic where the values should be set.</param>
        /// <param name="charCurve">CharCurve containing the values.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetCharacteristicValuesFromCurve(Characteristic characteristic, CharCurve charCurve)
        {
            if (characteristic == null || charCurve == null)
            {
                return false;
            }

            // Unlike single values and blocks, a curve continues without a compu method and only
            // loses the verbal and raw conversions.
            CompuMethod compuMethod = characteristic.GetConversion();
            RecordLayout recordLayout = characteristic.GetDeposit();

            // Get hard limits
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;
            // Limits are gathered once and applied to every numeric point below.
            characteristic.GetHardLimits(true, ref maxValue, ref minValue);

            // Only in PAR: PAR can contain chars as well as digits for values, but not mixed
            // If this is the case, convert all chars to string and leave digits as digits
            // In func Globals.ContainsValue is checked if for compumethidical values strings are in the value
            if (this.currentLoadFileType == FileType.PAR)
            {
                // Check for digits
                int digits = 0;
                // Only the [i,0,0] positions are examined. For example, 4 points with 3 doubles
                // and 1 string give digits = 3, and since 0 < 3 < 4 the three doubles become
                // strings through ToString in the current culture. All-double or all-string curves
                // stay as they are.
                for (int i = 0; i < charCurve.Values.GetLength(0); i++)
                {
                    if (charCurve.Values[i, 0, 0] is double)
                    {
                        digits++;
                    }
                }

                if (digits > 0 && digits < charCurve.Values.GetLength(0))
                {
                    // Mixed
                    for (int i = 0; i < charCurve.Values.GetLength(0); i++)
                    {
                        if (charCurve.Values[i, 0, 0] is double)
                        {
                            // Convert to string
                            charCurve.Values[i, 0, 0] = charCurve.Values[i, 0, 0].ToString();
                        }
                    }
                }
            }

            if (recordLayout == null || compuMethod == null)
            {
                Trace.TraceWarning("No recordlayout or compumethod found for characteristic '" + charCurve.Name + "'. No decimal digit recovery can be performed.");
            }

            // Set values
            for (int j = 0; j < charCurve.Values.GetLength(0); j++)
            {
                // The conversion loop also touches only the [j,0,0] slice. Other positions along
                // the second and third dimensions keep whatever the file supplied.
                if (charCurve.Values[j, 0, 0] is double)
                {
                    if (recordLayout != null && compuMethod != null)
                    {
                        if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
                        {
                            // A verbal table turns the number into its text. The continue skips
                            // the limit step, whose double cast would fail on that string.
                            charCurve.Values[j, 0, 0] = compuMethod.ToVerbal((double)charCurve.Values[j, 0, 0]);
                            continue;
                        }
                        else
                        {
                            // Convert physical to raw first
                            charCurve.Values[j, 0, 0] = this.CrossConvertValue((double)charCurve.Values[j, 0, 0], compuMethod, recordLayout.FunctionValues.DataType);
                        }
                    }

                    // Limits are applied after the raw round trip. Without a layout or compu
                    // method they are the only processing a number gets.
                    charCurve.Values[j, 0, 0] = Globals.ContrainsValue((double)charCurve.Values[j, 0, 0], maxValue, minValue, characteristic.LowerLimit, characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), this.parseResults);
                }
            }

            // The empty test comes after the loops, which do nothing on empty arrays. An empty
            // curve returns false and keeps its old Value.
            if (charCurve.Values.GetLength(0) == 0 || charCurve.Values.GetLength(1) == 0)
            {
                return false;
            }

            // The first element decides the stored array type. After a mixed PAR column was turned
            // into strings, the string branch takes it; a failed conversion keeps the old Value
            // but still returns true.
            if (charCurve.Values[0, 0, 0] is double)
            {
                double[,,] values;
                if (Conversion.ThreeDimensionalObjectArrayToDoubleArray(charCurve.Values, out values))
                {
                    characteristic.Value = values;
                }
            }
            else
            {
                string[,,] values;
                if (charCurve.Values[0, 0, 0] is string && Conversion.ThreeDimensionalObjectArrayToStringArray(charCurve.Values, out values))
                {
                    characteristic.Value = values;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets values of a characteristic from a CharMap.
        /// </summary>
        /// <param name="characteristic">Characteristic where the values should be set.</param>
        /// <param name="charMap">CharMap containing the values.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetCharacteristicValuesFromMap(Characteristic characteristic, CharMap charMap)
        {
            if (characteristic == null || charMap == null)
            {
                return false;
            }

            // A map needs neither a compu method nor a layout to be imported; their absence only
            // disables conversions.
            CompuMethod compuMethod = characteristic.GetConversion();
            RecordLayout recordLayout = characteristic.GetDeposit();

            // Get hard limits
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;
            characteristic.GetHardLimits(true, ref maxValue, ref minValue);

            // Only in PAR: PAR can contain chars as well as digits for values, but not mixed
            // If this is the case, convert all chars to string and leave digits as digits
            // In func Globals.ContainsValue is checked if for compumethidical values strings are in the value
            if (this.currentLoadFileType == FileType.PAR)
            {
                // Check for digits
                int digits = 0;
                // Cells are counted over the first two dimensions at third index 0. For example, a
                // 2x3 map with 5 numeric cells has 0 < 5 < 6, so those five become strings.
                for (int i = 0; i < charMap.Values.GetLength(0); i++)
                {
                    for (int j = 0; j < charMap.Values.GetLength(1); j++)
                    {
                        if (charMap.Values[i, j, 0] is double)
                        {
                            digits++;
                        }
                    }
                }

                if (digits > 0 && digits < charMap.Values.GetLength(0) * charMap.Values.GetLength(1))
                {
                    // Mixed
                    for (int i = 0; i < charMap.Values.GetLength(0); i++)
                    {
                        for (int j = 0; j < charMap.Values.GetLength(1); j++)
                        {
                            if (charMap.Values[i, j, 0] is double)
                            {
                                // Convert to string
                                charMap.Values[i, j, 0] = charMap.Values[i, j, 0].ToString();
                            }
                        }
                    }
                }
            }

            if (recordLayout == null || compuMethod == null)
            {
                Trace.TraceWarning("No recordlayout or compumethod found for characteristic '" + charMap.Name + "'. No decimal digit recovery can be performed.");
            }

            // Set values
            for (int j = 0; j < charMap.Values.GetLength(0); j++)
            {
                for (int k = 0; k < charMap.Values.GetLength(1); k++)
                {
                    // As with curves, only third index 0 is converted, and cells that are already
                    // strings are left untouched.
                    if (charMap.Values[j, k, 0] is double)
                    {
                        if (recordLayout != null && compuMethod != null)
                        {
                            if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
                            {
                                // Verbal text replaces the number, and the limit step is skipped
                                // because it casts to double.
                                charMap.Values[j, k, 0] = compuMethod.ToVerbal((double)charMap.Values[j, k, 0]);
                                continue;
                            }
                            else
                            {
                                // Convert physical to raw first
                                charMap.Values[j, k, 0] = this.CrossConvertValue((double)charMap.Values[j, k, 0], compuMethod, recordLayout.FunctionValues.DataType);
                            }
                        }

                        // Numeric cells are limited after the optional raw round trip; the limit
                        // reports use the characteristic's name and format.
                        charMap.Values[j, k, 0] = Globals.ContrainsValue((double)charMap.Values[j, k, 0], maxValue, minValue, characteristic.LowerLimit, characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), this.parseResults);
                    }
                }
            }

            // A map with no rows or no columns returns false and keeps the previous Value.
            if (charMap.Values.GetLength(0) == 0 || charMap.Values.GetLength(1) == 0)
            {
                return false;
            }

            // The corner cell [0,0,0] decides between the double and string matrix; a failed
            // conversion keeps the old Value.
            if (charMap.Values[0, 0, 0] is double)
            {
                double[,,] values;
                if (Conversion.ThreeDimensionalObjectArrayToDoubleArray(charMap.Values, out values))
                {
                    characteristic.Value = values;
                }
            }
            else
            {
                string[,,] values;
                if (charMap.Values[0, 0, 0] is string && Conversion.ThreeDimensionalObjectArrayToStringArray(charMap.Values, out values))
                {
                    characteristic.Value = values;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets values of an axis points.
        /// </summary>
        /// <param name="axisPoints">AxisPoint where the values should be set.</param>
        /// <param name="axisValues">Values for the axis points.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetAxisPointsValues(AxisPoints axisPoints, object[] axisValues)
        {
            if (axisPoints == null || axisValues == null)
            {
                return false;
            }

            // Both the conversion and the layout come from the axis points themselves, not from
            // any characteristic using them.
            CompuMethod compuMethod = axisPoints.GetConversion();
            RecordLayout recordLayout = axisPoints.GetDeposit();

            // Get hard limits
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;
            axisPoints.GetHardLimits(true, ref maxValue, ref minValue);

            // Only in PAR: PAR can contain chars as well as digits for values, but not mixed
            // If this is the case, convert all chars to string and leave digits as digits
            // In func Globals.ContainsValue is checked if for compumethidical values strings are in the value
            if (this.currentLoadFileType == FileType.PAR)
            {
                // Check for digits
                int digits = 0;
                // The same mixed-content rule as for curves, over a flat array; for example {1.0,
                // "A", 2.0} gives 2 digits out of 3, so both numbers become strings.
                for (int i = 0; i < axisValues.Length; i++)
                {
                    if (axisValues[i] is double)
                    {
                        digits++;
                    }
                }

                if (digits > 0 && digits < axisValues.Length)
                {
                    // Mixed
                    for (int i = 0; i < axisValues.Length; i++)
                    {
                        if (axisValues[i] is double)
                        {
                            // Convert to string
                            axisValues[i] = axisValues[i].ToString();
                        }
                    }
                }
            }

            // Missing conversion data disables the verbal and raw steps but not the limit check.
            if (recordLayout == null || compuMethod == null)
            {
                Trace.TraceWarning("No recordlayout or compumethod found for group axis points '" + axisPoints.Name + "'. No decimal digit recovery can be performed.");
            }

            // Set values
            for (int j = 0; j < axisValues.Length; j++)
            {
                if (axisValues[j] is double)
                {
                    if (recordLayout != null && compuMethod != null)
                    {
                        if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
                        {
                            // Verbal text skips the limit step, which would need a double.
                            axisValues[j] = compuMethod.ToVerbal((double)axisValues[j]);
                            continue;
                        }
                        else
                        {
                            // Convert physical to raw first
                            axisValues[j] = this.CrossConvertValue((double)axisValues[j], compuMethod, recordLayout.AxisPointsX.DataType);
                        }
                    }

                    // The raw round trip above uses the X axis-points data type from the layout;
                    // limits here use the axis points' own limits, name and format.
                    axisValues[j] = Globals.ContrainsValue((double)axisValues[j], maxValue, minValue, axisPoints.LowerLimit, axisPoints.UpperLimit, axisPoints.Name, axisPoints.GetFormat(), this.parseResults);
                }
            }

            // Elements were replaced in place, so the caller's array, taken from the CharFile
            // entry, holds the same processed values that are assigned here.
            axisPoints.Value = axisValues;

            return true;
        }

        /// <summary>
        /// Sets values of an axis description.
        /// </summary>
        /// <param name="axisDescription">AxisDescription where the values should be set.</param>
        /// <param name="characteristic">Contining characteristic for required limits.</param>
        /// <param name="axisValues">Values for the axis points.</param>
        /// <returns>True, if the values could be set, otherwise false.</returns>
        private bool SetAxisPointsValues(AxisDescription axisDescription, Characteristic characteristic, object[] axisValues)
        {
            if (axisDescription == null || characteristic == null || axisValues == null)
            {
                return false;
            }

            // The conversion comes from the axis description, while the layout and the limit
            // context come from the characteristic that owns it.
            CompuMethod compuMethod = axisDescription.GetConversion();
            RecordLayout recordLayout = characteristic.GetDeposit();

            // Get hard limits
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;
            // Hard limits are looked up with the characteristic supplied, so the result can depend
            // on both objects.
            axisDescription.GetHardLimits(characteristic, true, ref maxValue, ref minValue);

            // Only in PAR: PAR can contain chars as well as digits for values, but not mixed
            // If this is the case, convert all chars to string and leave digits as digits
            // In func Globals.ContainsValue is checked if for compumethidical values strings are in the value
            if (this.currentLoadFileType == FileType.PAR)
            {
                // Check for digits
                int digits = 0;
                // The same mixed-content rule as for stand-alone axis points: a partly numeric
                // array becomes all strings, and pure arrays are kept.
                for (int i = 0; i < axisValues.Length; i++)
                {
                    if (axisValues[i] is double)
                    {
                        digits++;
                    }
                }

                if (digits > 0 && digits < axisValues.Length)
                {
                    // Mixed
                    for (int i = 0; i < axisValues.Length; i++)
                    {
                        if (axisValues[i] is double)
                        {
                            // Convert to string
                            axisValues[i] = axisValues[i].ToString();
                        }
                    }
                }
            }

            if (recordLayout == null || compuMethod == null)
            {
                Trace.TraceWarning("No recordlayout or compumethod found for axis points on characteristic '" + characteristic.Name + "'. No decimal digit recovery can be performed.");
            }

            // Set values
            for (int j = 0; j < axisValues.Length; j++)
            {
                if (axisValues[j] is double)
                {
                    if (recordLayout != null && compuMethod != null)
                    {
                        // A verbal table converts the number to text and skips the raw and limit
                        // steps.
                        if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
                        {
                            axisValues[j] = compuMethod.ToVerbal((double)axisValues[j]);
                            continue;
                        }
                        else
                        {
                            // Convert physical to raw first

                            // X. Needed since a characteristic may has different the same compumethod. AxisDescription is the only way to determine if it's the x or y axis
                            if (axisDescription == characteristic.XAxisDescription)
                            {
                                // Reference equality with XAxisDescription picks the X data type.
                                // Any other description, including a Y axis, uses AxisPointsY.
                                axisValues[j] = this.CrossConvertValue((double)axisValues[j], compuMethod, recordLayout.AxisPointsX.DataType);
                            }
                            else
                            {
                                axisValues[j] = this.CrossConvertValue((double)axisValues[j], compuMethod, recordLayout.AxisPointsY.DataType);
                            }
                        }
                    }

                    // Limits and format come from the axis description, but reports name the
                    // characteristic, because the axis description itself is not given a name
                    // here.
                    axisValues[j] = Globals.ContrainsValue((double)axisValues[j], maxValue, minValue, axisDescription.LowerLimit, axisDescription.UpperLimit, characteristic.Name, axisDescription.GetFormat(), this.parseResults);
                }
            }

            // The processed array, changed in place, becomes the description's values.
            axisDescription.Value = axisValues;

            return true;
        }

        /// <summary>
        /// Sets the values and checks the unit for an axis description which belongs to a characteristic.
        /// </summary>
        /// <param name="axisDescription">AxisDescription where the values should be set.</param>
        /// <param name="characteristic">Containing characteristic to determine required actions.</param>
        /// <param name="axisValues">Values to be set in the axis description.</param>
        /// <param name="axisUnit">Targeted unit.</param>
        /// <returns>True, if the values and units could be updated.</returns>
        private bool SetCharacteristicAxisValuesAndUnit(AxisDescription axisDescription, Characteristic characteristic, object[] axisValues, string axisUnit)
        {
            if (axisDescription == null || characteristic == null || axisValues == null)
            {
                return false;
            }

            CompuMethod compuMethod = null;

            // Check for axis reference
            if (axisDescription.Attribute == AxisDescriptionTypes.GroupAxis)
            {
                // For a group axis, the values are written into the referenced axis points, not
                // into the description, and that object's conversion is then used for the unit
                // check.
                AxisPoints axisPoints = axisDescription.GetAxisPointsReference();

                if (axisPoints == null)
                {
                    // A group axis whose reference cannot be resolved imports nothing and returns
                    // false.
                    Trace.TraceError("No axis reference named '" + axisDescription.AxisPointsReference + "' found!");
                    return false;
                }

                // The result of SetAxisPointsValues is ignored; the unit check below runs even if
                // it returned false.
                this.SetAxisPointsValues(axisPoints, axisValues);
                compuMethod = axisPoints.GetConversion();
            }
            else if (axisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
            {
                // Set
                this.SetAxisPointsValues(axisDescription, characteristic, axisValues);
                // A standard axis stores its values in the description itself, checked against the
                // characteristic's layout and limits.
                compuMethod = axisDescription.GetConversion();
            }
            else if (axisDescription.Attribute == AxisDescriptionTypes.FixedAxis)
            {
                // Fix axis has a fixed value not in the axis desc but in the defined axis points values at the position of the axis desc
                compuMethod = axisDescription.GetConversion();
            }
            else
            {
                // Other attributes, such as rescale axes, receive no values; the error is traced
                // and false is returned.
                Trace.TraceError($"Setting values of axis type '{axisDescription.Attribute}' currently not supported.");
                return false;
            }

            // For a fixed axis the incoming values are dropped; only its unit is compared.
            if (compuMethod != null)
            {
                // Check unit
                if (string.Compare(axisUnit, compuMethod.Unit) != 0)
                {
                    // string.Compare here is case-sensitive and culture-aware, so "RPM" and "rpm"
                    // differ and raise the warning. A mismatch only warns: the compu method keeps
                    // its unit and the result stays true.
                    Trace.TraceWarning("Imported unit '" + axisUnit + "' of one axis description of characteristic '" + characteristic.Name + "' differs from unit '" + compuMethod.Unit + "' of compumethod '" + compuMethod.Name + "'. Compumethod not updated.");
                }
            }
            else
            {
                // A missing compu method returns false even though the values above may already
                // have been written.
                Trace.TraceWarning("No compumethod for one axis description of characteristic '" + characteristic.Name + "' found!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the values and checks the unit for a grid point.
        /// </summary>
        /// <param name="axisPoints">AxisPoint where the values should be set.</param>
        /// <param name="axisValues">Values to be set in the axis description.</param>
        /// <param name="axisUnit">Targeted unit.</param>
        /// <returns>True, if the values and units could be updated.</returns>
        private bool SetAxisPointsAxisValuesAndUnit(AxisPoints axisPoints, object[] axisValues, string axisUnit)
        {
            // Unlike the other helpers, there is no null check. The only callers pass axis points
            // found by TryGetValue, and the inner result is ignored.
            this.SetAxisPointsValues(axisPoints, axisValues);
            // The unit is checked against the axis points' own compu method after the values are
            // set.
            CompuMethod compuMethod = axisPoints.GetConversion();

            if (compuMethod != null)
            {
                // As for axis descriptions, a differing unit is only reported, and the result
                // stays true.
                if (string.Compare(axisUnit, compuMethod.Unit) != 0)
                {
                    Trace.TraceWarning("Imported unit '" + axisUnit + "' of axis points '" + axisPoints.Name + "' differs from unit '" + compuMethod.Unit + "' of compumethod '" + compuMethod.Name + "'. Compumethod not updated.");
                }
            }
            else
            {
                // Without a compu method the values are still set, but false is returned.
                Trace.TraceWarning("No compumethod for '" + axisPoints.Name + "' found!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts a value from physical to raw or vice versa, depending on present compumethod type.
        /// </summary>
        /// <param name="physicalSource">Physical source value which should be converted to targeted other type.</param>
        /// <param name="compumethod">Compumethod of the valued.</param>
        /// <param name="datatype">Datatype of the raw value (unsigned or signed int or float).</param>
        /// <returns>Converted value.</returns>
        private double CrossConvertValue(double physicalSource, CompuMethod compumethod, DataTypes datatype)
        {
            // Every caller checks for a compu method first, so NaN is a fallback for direct use
            // only.
            if (compumethod == null)
            {
                return double.NaN;
            }

            double rawValue, physicalValue;
            // Only the ULong and SLong data types pass true to ToRaw; every other data type passes
            // false.
            bool hexUsed = false;

            // Check for hex types
            if (datatype == DataTypes.ULong || datatype == DataTypes.SLong)
            {
                // Cut doubles when converting to integer value
                hexUsed = true;
            }

            // Get raw value of source
            rawValue = compumethod.ToRaw(physicalSource, hexUsed);

            // Get physical of raw value
            physicalValue = compumethod.ToPhysical(rawValue);

            // The result is the physical value again after the trip through raw, so callers store
            // a physical value snapped to what the raw encoding can hold. For example, if ToRaw
            // turns 12.34 into a raw value whose ToPhysical gives 12.3, then 12.3 is stored.
            return physicalValue;
        }
    }
}
