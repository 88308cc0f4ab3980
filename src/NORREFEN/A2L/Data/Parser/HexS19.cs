/*
 * Moves calibration data between an A2L module's characteristics and axis-points objects and the
 * memory image of a .HEX or .S19 data file. LoadFile opens the file and optionally checks that the
 * module's EPK string is stored at the EPK address. It then decodes each object's raw bytes into
 * physical or verbal values through its record layout and conversion method, storing them on the
 * module. SaveFile does the reverse: it starts from the last loaded file's segments, or an empty
 * list, encodes the values back to bytes at each address, writes the EPK and saves. The size, read
 * and write methods must lay out blocks the same way: positions in ascending order, each aligned
 * with Conversion.AlignUp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

using RaceCon.FileWriter;
using NORREFEN.Common.Runtime.InteropServices;


namespace NORREFEN.A2L.Data.Parser
{
	/// <summary>
	/// Keeps state between a LoadFile call and a later SaveFile call, so the saved image is built
	/// on the loaded file's segments rather than on an empty segment list.
	/// </summary>
	public class HexS19
	{
		/// <summary>
		/// Chooses the writer class in SaveFile; LoadFile ignores this and picks the reader from
		/// the file extension.
		/// </summary>
		public enum FileType
		{
			HEX,
			S19
		}
		/// <summary>
		/// Tells GetCharacteristicValues and SetCharacteristicValues which block of a record to
		/// return or write. XAxisCount and YAxisCount are read-only requests;
		/// SetCharacteristicValues throws for them.
		/// </summary>
		public enum ValueRequestType
		{
			FncValues,
			XAxis,
			YAxis,
			XAxisCount,
			YAxisCount
		}
		/// <summary>
		/// Set only by LoadFile, and only after the EPK check passes; SaveFile uses its
		/// MemorySegmentList as the starting image, or warns and starts empty while it is null.
		/// </summary>
		private DataFileBase mOriginalDataFile = null;
		private const string ExtensionHex = ".HEX";
		private const string ExtensionS19 = ".S19";
		/// <summary>
		/// Shared by all reads on this instance: Globals.ContrainsValue receives it for each
		/// decoded value, and LoadFile hands it to Globals.ShowParseResultsInTrace.
		/// </summary>
		private Dictionary<string, CopyMessage> parseResults;

		public HexS19()
		{
			parseResults = new Dictionary<string, CopyMessage>();
		}

		/// <summary>
		/// Returns null for a null module, an empty path, an extension other than .hex or .s19
		/// (compared case-insensitively) or a failed EPK check. Otherwise it fills values into the
		/// given module in place and returns that same module object.
		/// </summary>
		public Module LoadFile(Module module, string file, bool ignoreEPKCheck)
		{
			if (module == null | string.IsNullOrEmpty(file))
			{
				return null;
			}
			if (Path.GetExtension(file).ToUpperInvariant() != ExtensionHex && Path.GetExtension(file).ToUpperInvariant() != ExtensionS19)
			{
				return null;
			}
			DataFileBase dataFile = null;
			switch (Path.GetExtension(file).ToUpperInvariant())
			{
				case ExtensionHex:
					dataFile = DataFileBase.openDataFile(file) as DataFileHex; break;
				case ExtensionS19:
					dataFile = DataFileBase.openDataFile(file) as DataFileS19; break;
			}
			// With the check enabled, CheckEPK also fails when the module declares no EPK at all,
			// so such a module loads only with ignoreEPKCheck set to true.
			if (!ignoreEPKCheck && !CheckEPK(module, dataFile.MemorySegmentList))
			{
				Trace.TraceError("EPK of loaded file doesn´t match EPK specified in A2L-file. Exiting.");
				return null;
			}
			// Stored before parsing, so a later SaveFile reuses this file's segments even if
			// parsing throws part way through.
			mOriginalDataFile = dataFile;
			Module result = ParseMemorySegmentsToA2L(module, dataFile);
			// The total passed is the object count, e.g. 10 axis-points objects plus 40
			// characteristics gives 50.
			Globals.ShowParseResultsInTrace(parseResults, result.AxisPoints.Count + result.Characteristics.Count);
			return result;
		}

		/// <summary>
		/// Returns false for a null module or empty target path. Returns true only when the chosen
		/// writer's saveDataFile succeeds; the module's EPK string is passed to it as well.
		/// </summary>
		public bool SaveFile(Module module, FileType fileType, string targetFile)
		{
			if (module == null | string.IsNullOrEmpty(targetFile))
			{
				return false;
			}
			DataFileHex dataFileHex = null;
			DataFileS19 dataFileS19 = null;
			// Any FileType other than HEX, currently only S19, takes the else branch.
			if (fileType == FileType.HEX)
			{
				if (mOriginalDataFile != null)
				{
					dataFileHex = new DataFileHex(mOriginalDataFile.MemorySegmentList);
				}
				else
				{
					dataFileHex = new DataFileHex(new List<RaceCon.FileWriter.MemorySegment>());
					Trace.TraceWarning("No original memory segments found! Now creating new memorysegments.");
				}
				// ParseA2LToMemorySegments returns the same object it was given when the module is
				// non-null, so this cast keeps the concrete writer type.
				dataFileHex = (DataFileHex)ParseA2LToMemorySegments(module, dataFileHex);
			}
			else
			{
				if (mOriginalDataFile != null)
				{
					dataFileS19 = new DataFileS19(mOriginalDataFile.MemorySegmentList);
				}
				else
				{
					Trace.TraceWarning("No original memory segments found! Now creating new memorysegments.");
					dataFileS19 = new DataFileS19(new List<RaceCon.FileWriter.MemorySegment>());
				}
				dataFileS19 = (DataFileS19)ParseA2LToMemorySegments(module, dataFileS19);
			}
			// The file type is tested again because only one of the two writer variables was
			// filled above.
			if (fileType == FileType.HEX)
			{
				if (dataFileHex != null && dataFileHex.MemorySegmentList != null)
				{
					if (dataFileHex.saveDataFile(targetFile, module.Par.EPK))
					{
						return true;
					}
					return false;
				}
				return false;
			}
			if (dataFileS19 != null && dataFileS19.MemorySegmentList != null)
			{
				if (dataFileS19.saveDataFile(targetFile, module.Par.EPK))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Decodes every characteristic and then every axis-points object from dataFile into the
		/// module's Value properties, returning the same module. An object whose bytes cannot be
		/// fetched keeps whatever Value it already had.
		/// </summary>
		private Module ParseMemorySegmentsToA2L(Module module, DataFileBase dataFile)
		{
			if (module == null | dataFile == null)
			{
				return null;
			}
			foreach (KeyValuePair<string, Characteristic> characteristicKeyValue in module.Characteristics)
			{
				// The size covers the largest layout the record can take: axis blocks are counted
				// with their maximum point counts, so the fetched buffer also holds shorter stored
				// axes.
				uint memorySize = (uint)GetCharacteristicMemorySize(characteristicKeyValue.Value);
				if (dataFile.getDataBytes((uint)characteristicKeyValue.Value.Address, memorySize, out byte[] buffer))
				{
					// Function values come back as a single value or text for Value, an array for
					// ASCII and ValueBlock, and a [x, y, 1] array for Curve and Map.
					object fncValues = GetCharacteristicValues(buffer, characteristicKeyValue.Value, true, ValueRequestType.FncValues);
					characteristicKeyValue.Value.Value = fncValues;
					// Axis values are decoded here only for standard axes stored inside the
					// characteristic's own record; other axis kinds are left untouched by this
					// loop.
					switch (characteristicKeyValue.Value.CharacteristicType)
					{
						case CharacteristicTypes.Value:
						case CharacteristicTypes.ASCII:
						case CharacteristicTypes.ValueBlock:
							break;

						case CharacteristicTypes.Curve:
							// A Curve has only an X axis, so only X is read; a Map also reads Y
							// further down.
							if (characteristicKeyValue.Value.XAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								object[] xAxis = (object[])GetCharacteristicValues(buffer, characteristicKeyValue.Value, true, ValueRequestType.XAxis);
								characteristicKeyValue.Value.XAxisDescription.Value = xAxis;
							}
							break;

						case CharacteristicTypes.Map:
							if (characteristicKeyValue.Value.XAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								object[] xAxis = (object[])GetCharacteristicValues(buffer, characteristicKeyValue.Value, true, ValueRequestType.XAxis);
								characteristicKeyValue.Value.XAxisDescription.Value = xAxis;
							}
							if (characteristicKeyValue.Value.YAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								object[] yAxis = (object[])GetCharacteristicValues(buffer, characteristicKeyValue.Value, true, ValueRequestType.YAxis);
								characteristicKeyValue.Value.YAxisDescription.Value = yAxis;
							}
							break;

						default:
							throw new NotSupportedException("DataType '" + characteristicKeyValue.Value.CharacteristicType.ToString() + "' currently not supported.");
					}
				}
			}
			// Shared axis-points objects are decoded separately, after all characteristics, from
			// their own EcuAddress.
			foreach (KeyValuePair<string, AxisPoints> axisPointsKeyValue in module.AxisPoints)
			{
				bool getPhysicalValues = true;
				// getPhysicalValues is always true here, so the result is converted or verbal and
				// not raw.
				var values = GetAxisValues(axisPointsKeyValue.Value, dataFile, getPhysicalValues);
				object[] valuesObjs;
				if (values == null)
				{
					valuesObjs = null;
				}
				else if (values is double[])
				{
					valuesObjs = ((double[])values).DoubleArrayToObjectArray();
				}
				else if (values is string[])
				{
					var temp = ((string[])values);
					valuesObjs = temp;
				}
				else
				{
					throw new NotSupportedException("Axis values are type of '" + values.GetType().Name + ". This type is currently not supported.");
				}
				// A failed read is only traced; the previous Value stays in place and the loop
				// continues with the next object.
				if (valuesObjs == null)
				{
					Trace.TraceError("Error occured while getting axis values for axispoints '" + axisPointsKeyValue.Value.Name + "'.");
				}
				else
				{
					axisPointsKeyValue.Value.Value = valuesObjs;
				}
			}
			return module;
		}

		/// <summary>
		/// Encodes every characteristic and axis-points object from the module into dataFile, then
		/// writes the EPK, returning the same dataFile. Write failures are traced and skipped, so
		/// one bad object does not stop the rest.
		/// </summary>
		private DataFileBase ParseA2LToMemorySegments(Module module, DataFileBase dataFile)
		{
			if (module == null)
			{
				return null;
			}
			Dictionary<string, MemorySegment> memorySegments = module.Par.MemorySegments;
			foreach (KeyValuePair<string, Characteristic> characteristicKeyValue in module.Characteristics)
			{
				bool calculatePhysicalValue = true;
				// Function values are written first; each later axis write calls
				// SetCharacteristicValues again, which fetches the record bytes from dataFile
				// anew.
				if (!SetCharacteristicValues(characteristicKeyValue.Value, dataFile, module, calculatePhysicalValue, ValueRequestType.FncValues, characteristicKeyValue.Value.Value))
				{
					Trace.TraceError("Error occured while setting values for characteristic '" + characteristicKeyValue.Value.Name + "'.");
				}
				// Axis blocks are written only for standard axes kept inside the characteristic's
				// record; values of other axis kinds are not written by this switch.
				switch (characteristicKeyValue.Value.CharacteristicType)
				{
					case CharacteristicTypes.Curve:
						if (characteristicKeyValue.Value.XAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
						{
							if (!SetCharacteristicValues(characteristicKeyValue.Value, dataFile, module, calculatePhysicalValue,
								ValueRequestType.XAxis, characteristicKeyValue.Value.XAxisDescription.Value))
							{
								Trace.TraceError("Error occured while setting x axis values for characteristic '" + characteristicKeyValue.Value.Name + "'.");
							}
						}
						break;

					case CharacteristicTypes.Map:
						if (characteristicKeyValue.Value.XAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
						{
							if (!SetCharacteristicValues(characteristicKeyValue.Value, dataFile, module, calculatePhysicalValue,
								ValueRequestType.XAxis, characteristicKeyValue.Value.XAxisDescription.Value))
							{
								Trace.TraceError("Error occured while setting x axis values for characteristic '" + characteristicKeyValue.Value.Name + "'.");
							}
						}
						if (characteristicKeyValue.Value.YAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
						{
							if (!SetCharacteristicValues(characteristicKeyValue.Value, dataFile, module, calculatePhysicalValue,
								ValueRequestType.YAxis, characteristicKeyValue.Value.YAxisDescription.Value))
							{
								Trace.TraceError("Error occured while setting y axis values for characteristic '" + characteristicKeyValue.Value.Name + "'.");
							}
						}
						break;

					case CharacteristicTypes.Value:
					case CharacteristicTypes.ASCII:
					case CharacteristicTypes.ValueBlock:
						break;

					default:
						throw new NotSupportedException("DataType '" + characteristicKeyValue.Value.CharacteristicType.ToString() + "' currently not supported.");
				}
			}

			// calculatePhysicalValue true means each Value is treated as physical or verbal and
			// converted to raw through the object's conversion method.
			foreach (KeyValuePair<string, AxisPoints> axisPointsKeyValue in module.AxisPoints)
			{
				bool calculatePhysicalValue = true;
				if (!SetAxisValues(axisPointsKeyValue.Value, dataFile, calculatePhysicalValue))
				{
					Trace.TraceError("Error occured while setting axis values for axispoints '" + axisPointsKeyValue.Value.Name + "'.");
				}
			}
			// write back EPK if available
			WriteEPK(module, dataFile);
			return dataFile;
		}

		/// <summary>
		/// Returns true when the module's EPK text is found, ignoring case, at the EPK address in
		/// one segment. Returns false for null input, a module with no EPK, an address not inside
		/// any segment, or a mismatch. An empty segment list passes.
		/// </summary>
		private bool CheckEPK(Module module, List<RaceCon.FileWriter.MemorySegment> memorySegments)
		{
			if (module == null | memorySegments == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(module.Par.EPK))
			{
				return false;
			}
			if (memorySegments.Count == 0)
			{
				return true;
			}
			uint sizeEPKchar = (uint)module.Par.EPK.Length;
			uint addressEPK = (uint)module.Par.AddressEPK;
			byte[] bufferEPK = null;
			foreach (RaceCon.FileWriter.MemorySegment memorySegment in memorySegments)
			{
				// The EPK must end strictly before the segment end. Example: segment at 0x8000
				// with size 0x100 and a 16-character EPK at 0x80F0: 0x80F0 + 16 = 0x8100 is not
				// below 0x8100, so no segment matches and the check fails.
				if (addressEPK >= memorySegment.Address && addressEPK + sizeEPKchar < memorySegment.Address + memorySegment.Size)
				{
					// getDataBytes on a single segment takes an offset relative to that segment's
					// start, so the absolute address is turned into that offset first.
					addressEPK -= memorySegment.Address;
					bufferEPK = memorySegment.getDataBytes(addressEPK, sizeEPKchar);
					break;
				}
			}
			if (bufferEPK != null)
			{
				string epkString = bufferEPK.GetStringFromBytes();
				if (string.Compare(epkString, module.Par.EPK, StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores the module's EPK text as bytes at its EPK address. Returns false when there is no
		/// EPK, and otherwise returns the result of setDataBytes.
		/// </summary>
		private bool WriteEPK(Module module, DataFileBase dataFile)
		{
			if (module == null | dataFile == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(module.Par.EPK))
			{
				return false;
			}
			uint addressEPK = (uint)module.Par.AddressEPK;
			byte[] bufferEPK = module.Par.EPK.GetBytesFromString();
			if (dataFile.setDataBytes(addressEPK, bufferEPK))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns double[] of raw or physical values, string[] when the conversion is verbal and
		/// getPhysical is set, or null when layouts are missing or the bytes cannot be fetched.
		/// Exactly MaximumAxisPoints values are always decoded.
		/// </summary>
		private object GetAxisValues(AxisPoints axisPoints, DataFileBase dataFile, bool getPhysical)
		{
			if (axisPoints == null || dataFile == null)
			{
				return null;
			}

			double[] axisValues = new double[axisPoints.MaximumAxisPoints];
			string[] axisValuesVerbal = new string[axisPoints.MaximumAxisPoints];
			RecordLayout deposit = axisPoints.GetDeposit();
			CompuMethod conversion = axisPoints.GetConversion();
			AxisPointsLayout axisLayout = deposit.AxisPointsX;
			NumberOfAxisPointsLayout axisCountLayout = deposit.NumberOfAxisPointsX;
			// A count layout is not strictly needed: a nonzero fixed point count is accepted in
			// its place. That count only enables this check, and the loop below always uses
			// MaximumAxisPoints.
			if (axisLayout == null || (axisCountLayout == null && deposit.FixedNumberOfAxisPointsX == 0))
			{
				Trace.TraceError("No axis points layout or number of axis points (layout or fixed) found for axispoints named '" + axisPoints.Name + "'. Probably its an rescale axis. Resacale axes are currently not supported.");
				return null;
			}
			uint searchSize = (uint)GetAxisPointsMemorySize(axisPoints);
			uint searchAddress = (uint)axisPoints.EcuAddress;
			if (dataFile.getDataBytes(searchAddress, searchSize, out byte[] buffer))
			{
				int iOffset = 0;
				// Record positions 1 to 3 are visited in order, so whichever of the count field
				// and the value block has the lower position comes first in the buffer. The count
				// field is only skipped over, never decoded.
				for (int i = 1; i <= 3; i++)
				{
					if (axisCountLayout != null
						&& axisCountLayout.Position == i)
					{
						int sizeBytes = A2LObject.GetDataTypeSizeInBytes(axisCountLayout.DataType);
						iOffset = Conversion.AlignUp(iOffset, axisPoints.EcuAddress, sizeBytes);
						iOffset += sizeBytes;
					}
					if (axisLayout.Position == i)
					{
						int sizeBytes = A2LObject.GetDataTypeSizeInBytes(axisLayout.DataType);

						iOffset = Conversion.AlignUp(iOffset, axisPoints.EcuAddress, sizeBytes);
						for (int idx = 0; idx < axisPoints.MaximumAxisPoints; idx++)
						{
							// Raw values go into axisValues even for verbal conversion; the verbal
							// text is stored in a separate array, and only one of the two arrays
							// is returned.
							axisValues[idx] = GetSingleRawValue(buffer, iOffset, axisLayout.DataType, axisPoints.ByteOrder);
							if (getPhysical)
							{
								// check if conversion has axis converion and use verbal if so
								if (conversion.ConversionType == ConversionTypes.TableVerbal)
								{
									axisValuesVerbal[idx] = conversion.ToVerbal(axisValues[idx]);
								}
								else
								{
									axisValues[idx] = conversion.ToPhysical(axisValues[idx]);
									double max = double.MinValue;
									double min = double.MaxValue;
									// The min/max seeds cover the full double range, so whatever
									// GetHardLimits supplies narrows them before the value is
									// constrained and logged to parseResults.
									axisPoints.GetHardLimits(true, ref min, ref max);
									axisValues[idx] = Globals.ContrainsValue(axisValues[idx], min, max, axisPoints.LowerLimit,
										axisPoints.UpperLimit, axisPoints.Name, axisPoints.GetFormat(), parseResults);
								}
							}
							iOffset += sizeBytes;
						}
					}
				}
			}
			else
			{
				// The bytes cannot be fetched, so null is returned.
				return null;
			}
			if (conversion.ConversionType == ConversionTypes.TableVerbal)
			{
				return axisValuesVerbal;
			}
			return axisValues;
		}

		/// <summary>
		/// Encodes axisPoints.Value into its record at EcuAddress and writes the whole record at
		/// once. It throws if the value count differs from MaximumAxisPoints. It returns false when
		/// layouts, conversion, a covering segment or the value are missing.
		/// </summary>
		private bool SetAxisValues(AxisPoints axisPoints, DataFileBase dataFile, bool isPhysical)
		{
			if (axisPoints == null || dataFile == null)
			{
				return false;
			}
			if (axisPoints.Value != null
				&& axisPoints.MaximumAxisPoints != axisPoints.Value.Length)
			{
				throw new ArgumentException("Value length o axispoints does not fit.");
			}
			RecordLayout deposit = axisPoints.GetDeposit();
			CompuMethod conversion = axisPoints.GetConversion();
			if (deposit == null || conversion == null)
			{
				Trace.TraceError("No compumethod or record layout found for axispoints named '" + axisPoints.Name + "'. Skipping this axis.");
				return false;
			}
			AxisPointsLayout axisLayout = deposit.AxisPointsX;
			NumberOfAxisPointsLayout axisCountLayout = deposit.NumberOfAxisPointsX;
			// Unlike the read path, a count layout is mandatory here, because the count field is
			// always written.
			if (axisLayout == null || axisCountLayout == null)
			{
				Trace.TraceError("No axis points layout or number of axis points layout found for axispoints named '" + axisPoints.Name + "'. Probably its an rescale axis. Resacale axes currently not supported.");
				return false;
			}
			uint bufferSize = (uint)GetAxisPointsMemorySize(axisPoints);
			uint searchAddress = (uint)axisPoints.EcuAddress;
			// The covering-segment check runs before the null-Value check, so a missing segment
			// and a missing value both just return false.
			if (!SearchCreateFileMemorySegment(searchAddress, bufferSize, dataFile))
			{
				return false;
			}
			if (axisPoints.Value == null)
			{
				return false;
			}
			// The buffer starts zeroed, so any padding bytes left by alignment are written out as
			// zeros and not kept from the file.
			byte[] fileBuffer = new byte[bufferSize];
			double[] physValues = new double[axisPoints.Value.Length];
			int iOffset = 0;
			int sizeBytes;
			bool isFloat = false;
			// isFloat is set for floating-point storage and is passed on to ToRaw to choose how
			// it converts.
			if (axisLayout.DataType == DataTypes.Float32 || axisLayout.DataType == DataTypes.Float64)
			{
				isFloat = true;
			}
			for (int i = 0; i < axisPoints.Value.Length; i++)
			{
				if (isPhysical)
				{
					// check if conversion has axis converion and use verbal if so
					if (conversion.ConversionType == ConversionTypes.TableVerbal)
					{
						physValues[i] = conversion.ToRaw((string)axisPoints.Value[i]);
					}
					else
					{
						physValues[i] = conversion.ToRaw((double)axisPoints.Value[i], isFloat);
					}
				}
				else
				{
					physValues[i] = (double)axisPoints.Value[i];
				}
			}
			// Positions 1 to 3 are visited here, as in the read path.
			for (int i = 1; i <= 3; i++)
			{
				if (axisCountLayout.Position == i)
				{
					sizeBytes = A2LObject.GetDataTypeSizeInBytes(axisCountLayout.DataType);
					iOffset = Conversion.AlignUp(iOffset, axisPoints.EcuAddress, sizeBytes);
					// The stored count is always MaximumAxisPoints, which equals Value.Length
					// because of the length check above.
					byte[] temp = GetSingleRawValueBuffer(axisPoints.MaximumAxisPoints, axisCountLayout.DataType, axisPoints.ByteOrder);
					Array.Copy(temp, 0, fileBuffer, iOffset, temp.Length);
					iOffset += sizeBytes;
				}
				if (axisLayout.Position == i)
				{
					sizeBytes = A2LObject.GetDataTypeSizeInBytes(axisLayout.DataType);
					iOffset = Conversion.AlignUp(iOffset, axisPoints.EcuAddress, sizeBytes);
					for (int idx = 0; idx < axisPoints.MaximumAxisPoints; idx++)
					{
						byte[] temp = GetSingleRawValueBuffer(physValues[idx], axisLayout.DataType, axisPoints.ByteOrder);
						Array.Copy(temp, 0, fileBuffer, iOffset, temp.Length);
						iOffset += sizeBytes;
					}
				}
			}
			// Returns true once the assembled buffer has been handed to setDataBytes.
			dataFile.setDataBytes(searchAddress, fileBuffer);
			return true;
		}

		/// <summary>
		/// Decodes one part of a characteristic's record from rawValue, which must start at the
		/// characteristic's address. Value gives one double or a verbal string. ASCII gives a
		/// string and ValueBlock gives double[] or string[]. Curve and Map give the block named by
		/// req, or null when that block is not present.
		/// </summary>
		private object GetCharacteristicValues(byte[] rawValue, Characteristic characteristic, bool getPhysical, ValueRequestType req)
		{
			if (rawValue == null || characteristic == null)
			{
				return null;
			}
			RecordLayout deposit = characteristic.GetDeposit();
			CompuMethod conversion = characteristic.GetConversion();
			double min = double.MinValue;
			double max = double.MaxValue;
			// The seeds start at the full double range and are passed to GetHardLimits and
			// ContrainsValue in max, min order throughout this method.
			characteristic.GetHardLimits(true, ref max, ref min);
			switch (characteristic.CharacteristicType)
			{
				case CharacteristicTypes.Value:
					if (conversion.ConversionType == ConversionTypes.TableVerbal && getPhysical)
					{
						double temp;
						string tempVerbal;
						temp = GetSingleRawValue(rawValue, 0, deposit.FunctionValues.DataType, characteristic.ByteOrder);
						tempVerbal = conversion.ToVerbal(temp);
						return tempVerbal;
					}
					else
					{
						double temp;
						temp = GetSingleRawValue(rawValue, 0, deposit.FunctionValues.DataType, characteristic.ByteOrder);
						if (getPhysical)
						{
							temp = conversion.ToPhysical(temp);
							temp = Globals.ContrainsValue(temp, max, min, characteristic.LowerLimit, characteristic.UpperLimit,
								characteristic.Name, characteristic.GetFormat(), parseResults);
						}
						return temp;
					}
				case CharacteristicTypes.ASCII:
				case CharacteristicTypes.ValueBlock:
					// Elements lie back to back without alignment: element i starts at i times the
					// element size, e.g. element 3 of a UWord block starts at offset 6.
					int count = characteristic.Number;
					int onestepbytes = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
					double[] values = new double[count];
					for (int i = 0; i < count; i++)
					{
						values[i] = GetSingleRawValue(rawValue, i * onestepbytes, deposit.FunctionValues.DataType, characteristic.ByteOrder);

					}
					if (getPhysical)
					{
						// check if conversion has axis converion and use verbal if so
						if (conversion.ConversionType == ConversionTypes.TableVerbal)
						{
							string[] verbalValues = new string[count];
							for (int i = 0; i < count; i++)
							{
								verbalValues[i] = conversion.ToVerbal(values[i]);

							}
							return verbalValues;
						}
						else if (characteristic.CharacteristicType == CharacteristicTypes.ASCII)
						{
							for (int j = 0; j < values.Length; j++)
							{
								values[j] = conversion.ToPhysical(values[j]);
							}
							return Conversion.GetStringFromDoubles(values);
						}
						else
						{
							for (int i = 0; i < count; i++)
							{
								values[i] = conversion.ToPhysical(values[i]);
								values[i] = Globals.ContrainsValue(values[i], max, min, characteristic.LowerLimit, characteristic.UpperLimit,
									characteristic.Name, characteristic.GetFormat(), parseResults);
							}
						}
					}
					return values;
				case CharacteristicTypes.Curve:
				case CharacteristicTypes.Map:
					// Curve and Map records are walked position by position. At each position the
					// first matching block in the order X count, Y count, X axis, Y axis, function
					// values is taken. Offsets advance past every block even when req asks for
					// another, so later blocks are located correctly.
					onestepbytes = 0;
					int iOffset = 0;
					AxisDescription xDescription = characteristic.XAxisDescription;
					AxisDescription yDescription = characteristic.YAxisDescription;
					AxisPointsLayout xAxisLayout = deposit.AxisPointsX;
					AxisPointsLayout yAxisLayout = deposit.AxisPointsY;
					NumberOfAxisPointsLayout xAxisCountLayout = deposit.NumberOfAxisPointsX;
					NumberOfAxisPointsLayout yAxisCountLayout = deposit.NumberOfAxisPointsY;
					CompuMethod conversionX = null;
					CompuMethod conversionY = null;
					// The counts default to each axis's maximum point count and are replaced by
					// the stored count when a count field is read from the record.
					short characteristicXAxisCount = 0;
					short characteristicYAxisCount = 0;
					if (xDescription != null)
					{
						conversionX = xDescription.GetConversion();
						characteristicXAxisCount = xDescription.MaximumAxisPoints;
					}
					if (yDescription != null)
					{
						conversionY = yDescription.GetConversion();
						characteristicYAxisCount = yDescription.MaximumAxisPoints;
					}
					// Without a count field the maximum point count is returned at once, without
					// reading rawValue.
					if (xAxisCountLayout == null && req == ValueRequestType.XAxisCount)
					{
						return characteristicXAxisCount;
					}
					if (yAxisCountLayout == null && req == ValueRequestType.YAxisCount)
					{
						return characteristicYAxisCount;
					}
					for (int i = 1; i < 6; i++)
					{
						if (xDescription.Attribute == AxisDescriptionTypes.StandardAxis
							&& xAxisCountLayout != null
							&& xAxisCountLayout.Position == i)
						{
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(xAxisCountLayout.DataType);
							iOffset = Conversion.AlignUp(iOffset, characteristic.Address, onestepbytes);
							// The stored count is clamped to the maximum, and 0 also means the
							// maximum. Example: maximum 8 and stored 12 gives 8; stored 0 gives 8;
							// stored 5 gives 5. The axis and function blocks after it are then
							// sized by this count.
							characteristicXAxisCount = (short)GetSingleRawValue(rawValue, iOffset, xAxisCountLayout.DataType, characteristic.ByteOrder);
							if (characteristicXAxisCount > xDescription.MaximumAxisPoints)
							{
								characteristicXAxisCount = xDescription.MaximumAxisPoints;
							}
							if (characteristicXAxisCount == 0)
							{
								characteristicXAxisCount = xDescription.MaximumAxisPoints;
							}
							if (req == ValueRequestType.XAxisCount)
							{
								return characteristicXAxisCount;
							}
							iOffset += onestepbytes;
						}
						else if (yDescription != null
							&& yDescription.Attribute == AxisDescriptionTypes.StandardAxis
							 && yAxisCountLayout != null
							&& yAxisCountLayout.Position == i)
						{
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(yAxisCountLayout.DataType);
							iOffset = Conversion.AlignUp(iOffset, characteristic.Address, onestepbytes);
							characteristicYAxisCount = (short)GetSingleRawValue(rawValue, iOffset, yAxisCountLayout.DataType, characteristic.ByteOrder);
							if (characteristicYAxisCount > yDescription.MaximumAxisPoints)
							{
								characteristicYAxisCount = yDescription.MaximumAxisPoints;
							}
							if (characteristicYAxisCount == 0)
							{
								characteristicYAxisCount = yDescription.MaximumAxisPoints;
							}
							if (req == ValueRequestType.YAxisCount)
							{
								return characteristicYAxisCount;
							}
							iOffset += onestepbytes;
						}
						else if (xDescription.Attribute == AxisDescriptionTypes.StandardAxis
							&& xAxisLayout.Position == i)
						{
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(xAxisLayout.DataType);
							iOffset = Conversion.AlignUp(iOffset, characteristic.Address, onestepbytes);
							// The loop always advances by the stored count times the element size,
							// even when only the offset is needed, so a Y axis or function block
							// behind a short X axis is found at the right place.
							object[] xAxis = new object[characteristicXAxisCount];
							for (int idx = 0; idx < characteristicXAxisCount; idx++)
							{
								if (req == ValueRequestType.XAxis)
								{
									xAxis[idx] = GetSingleRawValue(rawValue, iOffset, xAxisLayout.DataType, characteristic.ByteOrder);
									if (getPhysical)
									{
										// check if conversion has axis converion and use verbal if so
										if (conversionX.ConversionType == ConversionTypes.TableVerbal)
										{
											xAxis[idx] = conversionX.ToVerbal((double)xAxis[idx]);
										}
										else
										{
											xAxis[idx] = conversionX.ToPhysical((double)xAxis[idx]);
											double minV = double.MinValue;
											double maxV = double.MaxValue;
											xDescription.GetHardLimits(characteristic, true, ref maxV, ref minV);
											xAxis[idx] = Globals.ContrainsValue((double)xAxis[idx], maxV, minV, xDescription.LowerLimit,
												xDescription.UpperLimit, characteristic.Name, xDescription.GetFormat(), parseResults);
										}
									}
								}
								iOffset += onestepbytes;
							}
							if (req == ValueRequestType.XAxis)
							{
								return xAxis;
							}
						}
						else if (yDescription != null
							&& yDescription.Attribute == AxisDescriptionTypes.StandardAxis
							 && yAxisLayout.Position == i)
						{
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(yAxisLayout.DataType);
							iOffset = Conversion.AlignUp(iOffset, characteristic.Address, onestepbytes);
							object[] yAxis = new object[characteristicYAxisCount];
							for (int idx = 0; idx < characteristicYAxisCount; idx++)
							{
								if (req == ValueRequestType.YAxis)
								{
									yAxis[idx] = GetSingleRawValue(rawValue, iOffset, yAxisLayout.DataType, characteristic.ByteOrder);
									if (getPhysical)
									{
										if (conversionY.ConversionType == ConversionTypes.TableVerbal)
										{
											yAxis[idx] = conversionY.ToVerbal((double)yAxis[idx]);
										}
										else
										{
											yAxis[idx] = conversionY.ToPhysical((double)yAxis[idx]);
											double minV = double.MinValue;
											double maxV = double.MaxValue;
											yDescription.GetHardLimits(characteristic, true, ref maxV, ref minV);
											yAxis[idx] = Globals.ContrainsValue((double)yAxis[idx], maxV, minV, yDescription.LowerLimit,
												yDescription.UpperLimit, characteristic.Name, yDescription.GetFormat(), parseResults);
										}

									}
								}
								iOffset += onestepbytes;
							}
							if (req == ValueRequestType.YAxis)
							{
								return yAxis;
							}
						}
						else if (deposit.FunctionValues.Position == i)
						{
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
							iOffset = Conversion.AlignUp(iOffset, characteristic.Address, onestepbytes);
							// A Curve has no Y axis, so countY is forced to 1 and the result has
							// the shape [countX, 1, 1].
							int countX = characteristicXAxisCount;
							int countY = characteristicYAxisCount;
							if (countY == 0)
							{
								countY = 1;
							}
							double[,,] funcValues = new double[countX, countY, 1];
							string[,,] funcValuesVerb = new string[countX, countY, 1];
							// The index mode sets the memory order. Example with countX 2 and
							// countY 3: ColumnDirection stores (0,0),(0,1),(0,2),(1,0),(1,1),(1,2)
							// as [x, y], while RowDirection stores
							// (0,0),(1,0),(0,1),(1,1),(0,2),(1,2).
							switch (deposit.FunctionValues.IndexMode)
							{
								case IndexModes.ColumnDirection:
									for (int idxY = 0; idxY < countX; idxY++)
									{
										for (int idxX = 0; idxX < countY; idxX++)
										{
											if (req == ValueRequestType.FncValues)
											{
												double temp = GetSingleRawValue(rawValue, iOffset, deposit.FunctionValues.DataType, characteristic.ByteOrder);
												if (getPhysical)
												{
													// check if conversion has axis converion and use verbal if so
													if (conversion.ConversionType == ConversionTypes.TableVerbal)
													{
														funcValuesVerb[idxY, idxX, 0] = conversion.ToVerbal((double)temp);
													}
													else
													{
														funcValues[idxY, idxX, 0] = conversion.ToPhysical((double)temp);
														funcValues[idxY, idxX, 0] = Globals.ContrainsValue(funcValues[idxY, idxX, 0], max, min, characteristic.LowerLimit,
															characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), parseResults);
													}
												}
												else
												{
													funcValues[idxY, idxX, 0] = temp;
												}
											}
											iOffset += onestepbytes;
										}
									}
									break;
								case IndexModes.RowDirection:
								default:
									for (int idxY = 0; idxY < countY; idxY++)
									{
										for (int idxX = 0; idxX < countX; idxX++)
										{
											if (req == ValueRequestType.FncValues)
											{
												double temp = GetSingleRawValue(rawValue, iOffset, deposit.FunctionValues.DataType, characteristic.ByteOrder);
												if (getPhysical)
												{
													// check if conversion has axis converion and use verbal if so
													if (conversion.ConversionType == ConversionTypes.TableVerbal)
													{
														funcValuesVerb[idxX, idxY, 0] = conversion.ToVerbal((double)temp);
													}
													else
													{
														funcValues[idxX, idxY, 0] = conversion.ToPhysical((double)temp);
														funcValues[idxX, idxY, 0] = Globals.ContrainsValue(funcValues[idxX, idxY, 0], max, min, characteristic.LowerLimit,
															characteristic.UpperLimit, characteristic.Name, characteristic.GetFormat(), parseResults);
													}
												}
												else
												{
													funcValues[idxX, idxY, 0] = temp;
												}
											}
											iOffset += onestepbytes;
										}
									}
									break;
							}
							if (req == ValueRequestType.FncValues)
							{
								// check if conversion has axis converion and use verbal if so
								if (conversion.ConversionType == ConversionTypes.TableVerbal && getPhysical)
								{
									return funcValuesVerb;
								}
								else
								{
									return funcValues;
								}
							}
						}
					}
					// When the walk did not return an axis, a fixed axis returns the value already
					// kept on its description, and a group axis throws because its points live in
					// a separate axis-points object.
					if (req == ValueRequestType.XAxis)
					{
						switch (xDescription.Attribute)
						{
							case AxisDescriptionTypes.FixedAxis:
								return characteristic.XAxisDescription.Value;
							case AxisDescriptionTypes.GroupAxis:
								throw new ArgumentException("Wrong call! X axis is group axis. Use GetAxisValues(...) instead.");
							default:
								break;
						}
					}
					if (req == ValueRequestType.YAxis)
					{
						switch (yDescription.Attribute)
						{
							case AxisDescriptionTypes.FixedAxis:
								return characteristic.YAxisDescription.Value;
							case AxisDescriptionTypes.GroupAxis:
								throw new ArgumentException("Wrong call! Y axis is group axis. Use GetAxisValues(...) instead.");
							default:
								break;
						}
					}
					break;
				default:
					throw new NotImplementedException(characteristic.CharacteristicType.ToString());
			}
			return null;
		}

		/// <summary>
		/// Encodes value into the requested block of a characteristic's record in dataFile. The
		/// record must lie inside the file's segments, otherwise a warning is traced and false is
		/// returned. Value and ASCII/ValueBlock ignore req, while Curve and Map write only the
		/// block named by req.
		/// </summary>
		private bool SetCharacteristicValues(Characteristic characteristic, DataFileBase dataFile, Module module, bool isPhysical, ValueRequestType req, object value)
		{
			if (characteristic == null || dataFile == null || module == null)
			{
				return false;
			}
			if (req == ValueRequestType.XAxisCount || req == ValueRequestType.YAxisCount)
			{
				throw new ArgumentException("ValueRequestType can´t be '" + req.ToString() + "' because axis counts can´t be set seperate.");
			}
			byte[] buffer;
			uint searchSize = (uint)GetCharacteristicMemorySize(characteristic);
			uint searchAddress = (uint)characteristic.Address;
			// The current record bytes are fetched so that a partial write, e.g. only the X axis,
			// keeps the bytes of every other block in the record.
			if (SearchCreateFileMemorySegment(searchAddress, searchSize, dataFile) && dataFile.getDataBytes(searchAddress, searchSize, out buffer))
			{
				if (value == null)
				{
					return false;
				}
				byte[] fileBuffer = buffer.Clone() as byte[];
				int offset;
				int onestepbytes;
				RecordLayout deposit = characteristic.GetDeposit();
				CompuMethod conversion = characteristic.GetConversion();
				switch (characteristic.CharacteristicType)
				{
					// A single value is written straight to the record address from a fresh
					// element buffer; fileBuffer is not used for this case.
					case CharacteristicTypes.Value:
						// check if conversion has axis converion and use verbal if so
						if (conversion.ConversionType == ConversionTypes.TableVerbal && isPhysical)
						{
							byte[] btemp;
							double dtemp;
							dtemp = conversion.ToRaw((string)value);
							btemp = GetSingleRawValueBuffer(dtemp, deposit.FunctionValues.DataType, characteristic.ByteOrder);
							dataFile.setDataBytes(searchAddress, btemp);
							return true;
						}
						else
						{
							byte[] btemp;
							if (isPhysical)
							{
								DataTypes DataType = deposit.FunctionValues.DataType;
								bool isFloat = false;
								if (DataType == DataTypes.Float32 || DataType == DataTypes.Float64)
								{
									isFloat = true;
								}
								btemp = GetSingleRawValueBuffer(conversion.ToRaw((double)value, isFloat), deposit.FunctionValues.DataType, characteristic.ByteOrder);
								dataFile.setDataBytes(searchAddress, btemp);
								return true;

							}
							else
							{
								btemp = GetSingleRawValueBuffer((double)value, deposit.FunctionValues.DataType, characteristic.ByteOrder);
								dataFile.setDataBytes(searchAddress, btemp);
								return true;
							}
						}
					case CharacteristicTypes.ASCII:
					case CharacteristicTypes.ValueBlock:
						{
							// A string value replaces the whole block: it is cleared to zeros and
							// the encoded text is copied from offset 0. Example: "AB" into a
							// 4-byte block gives the two text bytes followed by two zero bytes.
							if (value is string)
							{
								var strVal = value as string;
								// Text is written from offset 0. Bytes beyond the string are
								// padded with zeros, and text longer than the block is cut off.
								byte[] strBytes = System.Text.Encoding.Default.GetBytes(strVal);
								Array.Clear(fileBuffer, 0, fileBuffer.Length);
								Array.Copy(strBytes, fileBuffer, Math.Min(strBytes.Length, fileBuffer.Length));
								dataFile.setDataBytes(searchAddress, fileBuffer);
								return true;
							}
							onestepbytes = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
							offset = 0;
							bool isFloat = false;
							if (deposit.FunctionValues.DataType == DataTypes.Float32 || deposit.FunctionValues.DataType == DataTypes.Float64)
							{
								isFloat = true;
							}
							// Without physical conversion, or with a non-verbal conversion, value
							// must be a double[]; with verbal conversion and isPhysical it must be
							// a string[]. Elements are packed back to back from offset 0.
							if (isPhysical == false
									|| conversion.ConversionType != ConversionTypes.TableVerbal)
							{
								var values = value as double[];
								for (int i = 0; i < values.Length; i++)
								{
									double temp;
									if (isPhysical)
									{
										temp = conversion.ToRaw(values[i], isFloat);
									}
									else
									{
										temp = values[i];
									}
									byte[] btemp = GetSingleRawValueBuffer(temp, deposit.FunctionValues.DataType, characteristic.ByteOrder);
									Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
									offset += onestepbytes;
								}
							}
							else
							{
								var values = value as string[];
								for (int i = 0; i < values.Length; i++)
								{
									double temp = conversion.ToRaw(values[i]);
									byte[] btemp = GetSingleRawValueBuffer(temp, deposit.FunctionValues.DataType, characteristic.ByteOrder);
									Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
									offset += onestepbytes;
								}
							}
							dataFile.setDataBytes(searchAddress, fileBuffer);
							return true;
						}
					case CharacteristicTypes.Curve:
					case CharacteristicTypes.Map:
						offset = 0;
						onestepbytes = 0;
						AxisDescription xDescription = characteristic.XAxisDescription;
						AxisDescription yDescription = characteristic.YAxisDescription;
						AxisPointsLayout xAxisLayout = deposit.AxisPointsX;
						AxisPointsLayout yAxisLayout = deposit.AxisPointsY;
						NumberOfAxisPointsLayout xAxisCountLayout = deposit.NumberOfAxisPointsX;
						NumberOfAxisPointsLayout yAxisCountLayout = deposit.NumberOfAxisPointsY;
						CompuMethod conversionX = null;
						CompuMethod conversionY = null;
						if (xDescription != null)
						{
							conversionX = xDescription.GetConversion();
						}
						if (yDescription != null)
						{
							conversionY = yDescription.GetConversion();
						}
						// Positions 1 to 5 are walked with the same block priority as the read
						// path, so the offsets here must match GetCharacteristicValues for the
						// same record.
						for (int i = 1; i <= 5; i++)
						{
							if (xAxisCountLayout != null
								&& xAxisCountLayout.Position == i
								&& xDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								// The offset is aligned up before the count is written, as in
								// the read path.
								onestepbytes = A2LObject.GetDataTypeSizeInBytes(xAxisCountLayout.DataType);
								offset = Conversion.AlignUp(offset, characteristic.Address, onestepbytes);
								// The count field is filled only when that axis is being written,
								// with the length of the supplied axis array.
								if (req == ValueRequestType.XAxis)
								{
									byte[] temp = GetSingleRawValueBuffer((value as object[]).Length, xAxisCountLayout.DataType, characteristic.ByteOrder);
									Array.Copy(temp, 0, fileBuffer, offset, temp.Length);
								}
								offset += onestepbytes;
							}
							else if (yAxisCountLayout != null
								&& yAxisCountLayout.Position == i
								&& yDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								onestepbytes = A2LObject.GetDataTypeSizeInBytes(yAxisCountLayout.DataType);
								offset = Conversion.AlignUp(offset, characteristic.Address, onestepbytes);
								if (req == ValueRequestType.YAxis)
								{
									byte[] temp = GetSingleRawValueBuffer((value as object[]).Length, yAxisCountLayout.DataType, characteristic.ByteOrder);
									Array.Copy(temp, 0, fileBuffer, offset, temp.Length);
								}
								offset += onestepbytes;
							}
							else if (xAxisLayout != null
								&& xAxisLayout.Position == i
								&& xDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								onestepbytes = A2LObject.GetDataTypeSizeInBytes(xAxisLayout.DataType);
								offset = Conversion.AlignUp(offset, characteristic.Address, onestepbytes);
								bool isFloat = false;
								if (xAxisLayout.DataType == DataTypes.Float32 || xAxisLayout.DataType == DataTypes.Float64)
								{
									isFloat = true;
								}
								if (req == ValueRequestType.XAxis)
								{
									object[] values = value as object[];

									for (int i2 = 0; i2 < values.Length; i2++)
									{
										// With increasing index order, at most MaximumAxisPoints
										// values are written; any extra elements in the array are
										// dropped.
										if (xAxisLayout.IndexOrder == IndexOrders.IndexIncrease && xDescription.MaximumAxisPoints == i2)
										{
											break;
										}
										double temp;
										if (isPhysical)
										{
											// check if conversion has axis converion and use verbal if so
											if (conversionX.ConversionType == ConversionTypes.TableVerbal)
											{
												temp = conversionX.ToRaw((string)values[i2]);
											}
											else
											{
												temp = conversionX.ToRaw((double)values[i2], isFloat);
											}
										}
										else
										{
											temp = (double)values[i2];
										}
										byte[] btemp = GetSingleRawValueBuffer(temp, xAxisLayout.DataType, characteristic.ByteOrder);
										Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
										offset += onestepbytes;
									}
									// Returns as soon as the requested axis block is written, so
									// blocks at higher positions are neither walked nor changed.
									dataFile.setDataBytes(searchAddress, fileBuffer);
									return true;
								}
								else
								{
									// Skipping the X axis block uses the stored count when a count
									// field exists and the index order is increasing; otherwise it
									// uses the maximum. Example: stored count 5 with UWord points
									// moves the offset by 10 bytes.
									short countX = 0;
									if (xAxisCountLayout == null || xAxisCountLayout.Position == 0 || xAxisLayout.IndexOrder != IndexOrders.IndexIncrease)
									{
										countX = xDescription.MaximumAxisPoints;
									}
									else
									{
										// The count is read from the record bytes fetched at the
										// start of this call, via GetCharacteristicValues with a
										// raw XAxisCount request.
										countX = (short)GetCharacteristicValues(buffer, characteristic, false, ValueRequestType.XAxisCount);
									}
									offset += onestepbytes * countX;
								}
							}
							else if (yAxisLayout != null
									 && yAxisLayout.Position == i
									 && yDescription.Attribute == AxisDescriptionTypes.StandardAxis)
							{
								onestepbytes = A2LObject.GetDataTypeSizeInBytes(yAxisLayout.DataType);
								offset = Conversion.AlignUp(offset, characteristic.Address, onestepbytes);
								bool isFloat = false;
								if (yAxisLayout.DataType == DataTypes.Float32 || yAxisLayout.DataType == DataTypes.Float64)
								{
									isFloat = true;
								}
								if (req == ValueRequestType.YAxis)
								{
									object[] values = value as object[];
									for (int i2 = 0; i2 < values.Length; i2++)
									{
										if (yAxisLayout.IndexOrder == IndexOrders.IndexIncrease && yDescription.MaximumAxisPoints == i2)
										{
											break;
										}

										double temp;
										if (isPhysical)
										{
											if (conversionY.ConversionType == ConversionTypes.TableVerbal)
											{
												temp = conversionY.ToRaw((string)values[i2]);
											}
											else
											{
												temp = conversionY.ToRaw((double)values[i2], isFloat);
											}
										}
										else
										{
											temp = (double)values[i2];
										}
										byte[] btemp = GetSingleRawValueBuffer(temp, yAxisLayout.DataType, characteristic.ByteOrder);
										Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
										offset += onestepbytes;
									}
									dataFile.setDataBytes(searchAddress, fileBuffer);
									return true;
								}
								else
								{
									short countY = 0;
									if (yAxisCountLayout == null || yAxisCountLayout.Position == 0 || yAxisLayout.IndexOrder != IndexOrders.IndexIncrease)
									{
										countY = yDescription.MaximumAxisPoints;
									}
									else
									{
										countY = (short)GetCharacteristicValues(buffer, characteristic, false, ValueRequestType.YAxisCount);
									}
									offset += onestepbytes * countY;
								}
							}
							else if (deposit.FunctionValues.Position == i)
							{
								onestepbytes = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
								offset = Conversion.AlignUp(offset, characteristic.Address, onestepbytes);
								bool isFloat = false;
								if (deposit.FunctionValues.DataType == DataTypes.Float32 || deposit.FunctionValues.DataType == DataTypes.Float64)
								{
									isFloat = true;
								}
								if (req == ValueRequestType.FncValues)
								{
									double[,,] fncValues = null;
									string[,,] fncValuesString = null;
									{
										int countX = 0;
										int countY = 0;
										// Only double[,,] and string[,,] are accepted; the array
										// lengths, and not the axis maxima, decide how many
										// function values are written.
										if (value is double[,,])
										{
											fncValues = value as double[,,];
											countX = fncValues.GetLength(0);
											countY = fncValues.GetLength(1);
										}
										else if (value is string[,,])
										{
											fncValuesString = value as string[,,];
											countX = fncValuesString.GetLength(0);
											countY = fncValuesString.GetLength(1);
										}
										if (fncValues == null && fncValuesString == null)
										{
											Trace.TraceError("Type '" + value.GetType().Name + "' of value of characteristic '" + characteristic.Name + "' is not supported. "
												+ "No value for this characteristic will be exported.");
											return false;
										}
										// Each branch writes in the same memory order that
										// GetCharacteristicValues reads for that index mode, so
										// reading and then writing a record keeps each value in
										// its place.
										switch (deposit.FunctionValues.IndexMode)
										{
											case IndexModes.ColumnDirection:
												for (int x = 0; x < countX; x++)
												{
													for (int y = 0; y < countY; y++)
													{
														double temp;
														if (isPhysical)
														{
															// check if conversion has axis converion and use verbal if so
															if (conversion.ConversionType == ConversionTypes.TableVerbal)
															{
																temp = conversion.ToRaw(fncValuesString[x, y, 0]);
															}
															else
															{
																temp = conversion.ToRaw(fncValues[x, y, 0], isFloat);
															}
														}
														else
														{
															temp = fncValues[x, y, 0];
														}
														byte[] btemp = GetSingleRawValueBuffer(temp, deposit.FunctionValues.DataType, characteristic.ByteOrder);
														Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
														offset += onestepbytes;
													}
												}
												break;
											case IndexModes.RowDirection:
											default:
												for (int x = 0; x < countY; x++)
												{
													for (int y = 0; y < countX; y++)
													{
														double temp;
														if (isPhysical)
														{
															// check if conversion has axis converion and use verbal if so
															if (conversion.ConversionType == ConversionTypes.TableVerbal)
															{
																temp = conversion.ToRaw(fncValuesString[y, x, 0]);
															}
															else
															{
																temp = conversion.ToRaw(fncValues[y, x, 0], isFloat);
															}

														}
														else
														{
															temp = fncValues[y, x, 0];
														}
														byte[] btemp = GetSingleRawValueBuffer(temp, deposit.FunctionValues.DataType, characteristic.ByteOrder);
														Array.Copy(btemp, 0, fileBuffer, offset, btemp.Length);
														offset += onestepbytes;
													}
												}
												break;
										}
										dataFile.setDataBytes(searchAddress, fileBuffer);
										return true;
									}

								}
								else
								{
									// Skipping function values uses the maximum counts: X maximum
									// alone for a curve, or X times Y for a map, e.g. 8 × 4 UWord
									// values skip 64 bytes.
									if (yDescription == null || yDescription.MaximumAxisPoints == 0)
									{
										offset += onestepbytes * xDescription.MaximumAxisPoints;
									}
									else
									{
										offset += onestepbytes * xDescription.MaximumAxisPoints * yDescription.MaximumAxisPoints;
									}
								}
							}
						}

						break;
					default:
						throw new NotImplementedException("Setting values for characteristic type '" + characteristic.CharacteristicType.ToString() + "' currently not implemented.");
				}
				// Reached only for Curve or Map when the requested block is not at any position
				// from 1 to 5, so nothing is written.
				return false;
			}
			else
			{
				Trace.TraceWarning("No according memory segment found for characteristic '" + characteristic.Name + "'. Values will not be exported.");
				return false;
			}
		}

		/// <summary>
		/// Gives the byte size of an axis-points record: an optional count field, then
		/// MaximumAxisPoints values, each aligned first. Example: a UWord count then 8 Float32
		/// values gives 2 bytes; if alignment moves that to 4, the total is 4 + 32 = 36. This
		/// always puts the count before the values, whatever the layout positions say.
		/// </summary>
		private int GetAxisPointsMemorySize(AxisPoints axisPoints)
		{
			int size = 0;
			RecordLayout deposit = axisPoints.GetDeposit();
			if (deposit.NumberOfAxisPointsX != null
				&& deposit.NumberOfAxisPointsX.Position > 0)
			{
				int sizebytes = A2LObject.GetDataTypeSizeInBytes(deposit.NumberOfAxisPointsX.DataType);
				size = Conversion.AlignUp(size, axisPoints.EcuAddress, sizebytes);
				size += sizebytes;
			}
			if (deposit.AxisPointsX != null
				&& deposit.AxisPointsX.Position > 0)
			{
				int sizebytes = A2LObject.GetDataTypeSizeInBytes(deposit.AxisPointsX.DataType);
				size = Conversion.AlignUp(size, axisPoints.EcuAddress, sizebytes);
				size += sizebytes * axisPoints.MaximumAxisPoints;
			}
			return size;
		}

		/// <summary>
		/// Gives the byte size of a characteristic's record, using each axis's maximum point count.
		/// Returns -1 for null and 0 for types not listed.
		/// </summary>
		private int GetCharacteristicMemorySize(Characteristic characteristic)
		{
			if (characteristic == null)
			{
				return -1;
			}
			RecordLayout deposit = characteristic.GetDeposit();
			int size = 0;
			switch (characteristic.CharacteristicType)
			{
				case CharacteristicTypes.Value:
					size = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
					break;
				case CharacteristicTypes.ASCII:
				case CharacteristicTypes.ValueBlock:
					// ValueBlock and ASCII hold Number elements without padding, e.g. 10 SWord
					// elements need 20 bytes.
					size = characteristic.Number * A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
					break;
				case CharacteristicTypes.Curve:
				case CharacteristicTypes.Map:
					int sizeBytes = 0;
					AxisDescription xDescription = characteristic.XAxisDescription;
					AxisDescription yDescription = characteristic.YAxisDescription;
					AxisPointsLayout xAxisLayout = deposit.AxisPointsX;
					AxisPointsLayout yAxisLayout = deposit.AxisPointsY;
					NumberOfAxisPointsLayout xAxisCountLayout = deposit.NumberOfAxisPointsX;
					NumberOfAxisPointsLayout yAxisCountLayout = deposit.NumberOfAxisPointsY;
					// Mirrors the position walk of GetCharacteristicValues with maxima in place of
					// stored counts, so the size covers the largest possible record.
					for (int i = 1; i <= 5; i++)
					{
						if (xDescription.Attribute == AxisDescriptionTypes.StandardAxis
							&& xAxisCountLayout != null
							&& xAxisCountLayout.Position == i)
						{
							sizeBytes = A2LObject.GetDataTypeSizeInBytes(xAxisCountLayout.DataType);
							size = Conversion.AlignUp(size, characteristic.Address, sizeBytes);
							size += sizeBytes;
						}
						else if (yDescription != null
								 && yDescription.Attribute == AxisDescriptionTypes.StandardAxis
								 && yAxisCountLayout != null
								 && yAxisCountLayout.Position == i)
						{
							sizeBytes = A2LObject.GetDataTypeSizeInBytes(yAxisCountLayout.DataType);
							size = Conversion.AlignUp(size, characteristic.Address, sizeBytes);
							size += sizeBytes;
						}
						else if (xDescription.Attribute == AxisDescriptionTypes.StandardAxis
								 && xAxisLayout.Position == i)
						{
							sizeBytes = A2LObject.GetDataTypeSizeInBytes(xAxisLayout.DataType);
							size = Conversion.AlignUp(size, characteristic.Address, sizeBytes);
							size += sizeBytes * xDescription.MaximumAxisPoints;
						}
						else if (yDescription != null
								 && yDescription.Attribute == AxisDescriptionTypes.StandardAxis
								 && yAxisLayout.Position == i)
						{
							sizeBytes = A2LObject.GetDataTypeSizeInBytes(yAxisLayout.DataType);
							size = Conversion.AlignUp(size, characteristic.Address, sizeBytes);
							size += sizeBytes * yDescription.MaximumAxisPoints;
						}
						else if (deposit.FunctionValues.Position == i)
						{
							sizeBytes = A2LObject.GetDataTypeSizeInBytes(deposit.FunctionValues.DataType);
							size = Conversion.AlignUp(size, characteristic.Address, sizeBytes);
							// A Y maximum of 1 or less is treated as a curve, e.g. X 8 and Y 4
							// with UWord values gives 64 bytes, while X 8 and Y 1 gives 16.
							if (yDescription != null && yDescription.MaximumAxisPoints > 1)
							{
								size += sizeBytes * xDescription.MaximumAxisPoints * yDescription.MaximumAxisPoints;
							}
							else
							{
								size += sizeBytes * xDescription.MaximumAxisPoints;
							}
						}
					}
					break;
			}
			return size;
		}

		/// <summary>
		/// Reads one element at offset and widens it to double, keeping the sign for signed types.
		/// Returns -1 for a null buffer or a negative offset, and throws for an unlisted data type.
		/// </summary>
		private double GetSingleRawValue(byte[] buffer, int offset, DataTypes dataType, ByteOrders byteOrder)
		{
			if (buffer == null || offset < 0)
			{
				return -1;
			}
			switch (dataType)
			{
				case DataTypes.UByte:
					// Byte types need no byte-order handling because they are a single byte.
					return buffer[offset];
				case DataTypes.SByte:
					return ((sbyte)buffer[offset]);
				case DataTypes.UWord:
					// MSB_LAST is read with BitConverter directly, so this assumes a little-endian
					// host; any other byte order goes through InvertEndianness before the result is
					// widened to double.
					return byteOrder == ByteOrders.LittleEndian ? BitConverter.ToUInt16(buffer, offset) : (BitConverter.ToUInt16(buffer, offset).InvertEndianness());
				case DataTypes.SWord:
					return byteOrder == ByteOrders.LittleEndian ? (short)BitConverter.ToUInt16(buffer, offset) : ((short)BitConverter.ToUInt16(buffer, offset).InvertEndianness());
				case DataTypes.ULong:
					return byteOrder == ByteOrders.LittleEndian ? BitConverter.ToUInt32(buffer, offset) : (BitConverter.ToUInt32(buffer, offset).InvertEndianness());
				case DataTypes.SLong:
					return byteOrder == ByteOrders.LittleEndian ? (int)BitConverter.ToUInt32(buffer, offset) : ((int)BitConverter.ToUInt32(buffer, offset).InvertEndianness());
				case DataTypes.Float32:
					uint tempFloat;
					tempFloat = byteOrder == ByteOrders.LittleEndian ? BitConverter.ToUInt32(buffer, offset) : BitConverter.ToUInt32(buffer, offset).InvertEndianness();
					// Float types are read as integer bit patterns so the byte swap can be done on
					// integers, then the same bits are reinterpreted as float or double.
					return BitConverter.ToSingle((BitConverter.GetBytes(tempFloat)), 0);
				case DataTypes.Float64:
					ulong tempDouble;
					tempDouble = byteOrder == ByteOrders.LittleEndian ? BitConverter.ToUInt64(buffer, offset) : BitConverter.ToUInt64(buffer, offset).InvertEndianness();
					return BitConverter.ToDouble((BitConverter.GetBytes(tempDouble)), 0);
				default:
					throw new NotImplementedException("DataType '" + dataType.ToString() + "' not implemented");
			}
		}

		/// <summary>
		/// Encodes a value as the bytes of dataType in the given byte order. The value is first
		/// clamped to the type's range and then cast, which drops any fraction. Example for UByte:
		/// 300 gives 255, -5 gives 0, and 12.7 gives 12.
		/// </summary>
		public byte[] GetSingleRawValueBuffer(double rawValue, DataTypes dataType, ByteOrders byteOrder)
		{
			byte[] buffer = null;
			switch (dataType)
			{
				case DataTypes.UByte:
					if (rawValue > Byte.MaxValue)
					{
						rawValue = Byte.MaxValue;
					}
					else if (rawValue < Byte.MinValue)
					{
						rawValue = Byte.MinValue;
					}
					buffer = new byte[1];
					buffer[0] = (byte)rawValue;
					break;
				case DataTypes.SByte:
					if (rawValue > SByte.MaxValue)
					{
						rawValue = SByte.MaxValue;
					}
					else if (rawValue < SByte.MinValue)
					{
						rawValue = SByte.MinValue;
					}
					buffer = new byte[1];
					buffer[0] = (byte)((sbyte)rawValue);
					break;
				case DataTypes.UWord:
					if (rawValue > UInt16.MaxValue)
					{
						rawValue = UInt16.MaxValue;
					}
					else if (rawValue < UInt16.MinValue)
					{
						rawValue = UInt16.MinValue;
					}
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes((UInt16)rawValue);
					}
					else
					{
						buffer = BitConverter.GetBytes(((UInt16)rawValue).InvertEndianness());
					}
					break;
				case DataTypes.SWord:
					if (rawValue > Int16.MaxValue)
					{
						rawValue = Int16.MaxValue;
					}
					else if (rawValue < Int16.MinValue)
					{
						rawValue = Int16.MinValue;
					}
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes((Int16)rawValue);
					}
					else
					{
						// The signed value is cast to its unsigned bit pattern, so the same
						// unsigned swap can be used; e.g. -1 becomes 0xFFFF before swapping.
						buffer = BitConverter.GetBytes(((UInt16)((Int16)rawValue)).InvertEndianness());
					}
					break;
				case DataTypes.ULong:
					if (rawValue > UInt32.MaxValue)
					{
						rawValue = UInt32.MaxValue;
					}
					else if (rawValue < UInt32.MinValue)
					{
						rawValue = UInt32.MinValue;
					}
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes((UInt32)rawValue);
					}
					else
					{
						buffer = BitConverter.GetBytes(((UInt32)rawValue).InvertEndianness());
					}
					break;
				case DataTypes.SLong:
					if (rawValue > Int32.MaxValue)
					{
						rawValue = Int32.MaxValue;
					}
					else if (rawValue < Int32.MinValue)
					{
						rawValue = Int32.MinValue;
					}
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes((Int32)rawValue);
					}
					else
					{
						buffer = BitConverter.GetBytes(((UInt32)((Int32)rawValue)).InvertEndianness());
					}
					break;
				case DataTypes.Float32:
					if (rawValue > Single.MaxValue)
					{
						rawValue = Single.MaxValue;
					}
					else if (rawValue < Single.MinValue)
					{
						rawValue = Single.MinValue;
					}
					// After clamping to the float range the value is rounded to single precision,
					// and its bit pattern is taken as an integer so it can be swapped.
					var s = (float)rawValue;
					UInt32 t = BitConverter.ToUInt32((BitConverter.GetBytes(((Single)s))), 0);
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes(t);
					}
					else
					{
						buffer = BitConverter.GetBytes(t.InvertEndianness());
					}
					break;
				case DataTypes.Float64:
					// Float64 needs no clamping because every double fits; only the bit pattern is
					// swapped when the order is not little-endian.
					UInt64 t64 = BitConverter.ToUInt64(BitConverter.GetBytes(rawValue), 0);
					if (byteOrder == ByteOrders.LittleEndian)
					{
						buffer = BitConverter.GetBytes(t64);
					}
					else
					{
						buffer = BitConverter.GetBytes(t64.InvertEndianness());
					}
					break;
				default:
					throw new NotSupportedException("DataType '" + dataType.ToString() + "' currently not supported");
			}
			return buffer;
		}

		/// <summary>
		/// Returns true when both the first and the last byte of the range lie inside a segment of
		/// dataFile. It never adds or changes segments.
		/// </summary>
		private bool SearchCreateFileMemorySegment(UInt32 searchAddress, UInt32 searchSize, DataFileBase dataFile)
		{
			if (dataFile == null)
			{
				return false;
			}
			// The end address is inclusive: address 0x1000 with size 4 gives 0x1003. With size 0
			// the end falls one byte before the start.
			UInt32 searchEndAddress = searchAddress + searchSize - 1;
			UInt32 tempEndAddress = 0;
			bool isStartAddressValid = false;
			bool isEndAddressValid = false;
			// Both flags keep their value across iterations, so the start may be found in one
			// segment and the end in another; the loop stops as soon as both are set.
			foreach (RaceCon.FileWriter.MemorySegment memSegment in dataFile.MemorySegmentList)
			{
				tempEndAddress = memSegment.Address + memSegment.Size - 1;
				if (memSegment.Address <= searchAddress && tempEndAddress >= searchAddress)
				{
					isStartAddressValid = true;
				}
				if (memSegment.Address <= searchEndAddress && tempEndAddress >= searchEndAddress)
				{
					isEndAddressValid = true;
				}
				if (isStartAddressValid && isEndAddressValid)
				{
					return true;
				}
			}
			return false;
		}
	}
}
