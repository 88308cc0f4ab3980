/*
 * Builds the NORREFEN.A2L.Data object model from an A2L file by driving the ValreRex ASAP2 parser
 * and walking the block tree it returns. Parse configures the parser from the option properties
 * and parses the file. ReadProject then calls ReadModule for each MODULE, and each Read method
 * fills one model object from one Asap2Block through Get helpers that report presence as a
 * Boolean. The Module field holds the module being read: ReadModule sets it, nested readers stamp
 * it on their objects and take defaults from Module.Common, and ReadProject clears it afterwards.
 * Optional cross-reference validation and address grouping follow.
 */
using NORREFEN.A2L.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace NORREFEN.A2L.Data.Parser
{
	/// <summary>
	/// ValreRex A2L parser
	/// </summary>
	public class ValreRex : ParserBase
	{
		/// <summary>
		/// License key
		/// </summary>
		private const string strLK = "LICENSE-KEY-PLACEHOLDER";

		/// <summary>
		/// Directories passed to the parser with AddSearchPath at the start of every Parse call.
		/// The collection is created once and exposed as-is through SearchPaths, so paths added
		/// before one Parse call are still there for every later call on the same instance.
		/// </summary>
		private StringCollection mSearchPaths = new StringCollection();
		/// <summary>
		/// These four flags are copied into the parser by the matching parser calls in Parse, just
		/// before ParseFile runs. Changing one while a parse is running has no effect until the
		/// next Parse call.
		/// </summary>
		private bool mSkipA2MLBlock;
		private bool mSkipIfDataBlocks;
		private bool mIgnoreBlockErrors;
		private bool mAllowCrLfInStrings;
		/// <summary>
		/// Read by Parse only after ReadProject has produced a project. When true, ValidateProject
		/// runs on the finished model before CalculateProject, and its reference errors go through
		/// the same OnError helper used while reading.
		/// </summary>
		private bool mValidateA2L;
		/// <summary>
		/// The module currently being read. ReadModule assigns it before reading any field, so
		/// nested readers can copy it into the objects they build and fall back to Module.Common.
		/// ReadProject sets it back to null after each module. Readers that dereference
		/// Module.Common, such as ReadCharacteristic, ReadMeasurement and ReadRecordLayout, are
		/// reached here only from inside ReadModule, while this field is set.
		/// </summary>
		private Module Module;

		/// <summary>
		/// Reads the specified IfData block.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="parent">The parent instance to add the objects.</param>
		/// <returns></returns>
		private Boolean ReadIfData(global::ValreRex.ASAP2.Parser.Asap2Block block, IfData parent)
		{
			// A NULL block or a null parent returns false without touching the tree; the IF_DATA
			// loops in the readers turn that false into a "Reading of no. ... failed" warning.
			if (block.IsNULL || parent == null)
			{
				return false;
			}

			// Each element of the block becomes either a value on parent or a named child of
			// parent, and embedded blocks recurse into that child, so the IfData tree mirrors the
			// nesting of the dynamic IF_DATA content.
			global::ValreRex.ASAP2.Parser.Asap2Element element;
			IfData child;
			// The loop walks the block's elements by index, from 0 to Count - 1.
			for (uint n = 0; n < block.Count; n++)
			{
				element = block.GetElement(n);
				// Elements that are NULL or absent from the file are skipped without any message,
				// so optional parts of the dynamic grammar simply leave no entry in the tree.
				if (element.IsNULL || !element.IsExisting)
				{
					continue;
				}
				// A block whose only element is a plain value stores it as the parent's own Value
				// instead of creating a child. For example, a block holding one integer gives
				// parent.Value an Int64 and adds no child entry.
				if (!element.Type.IsEmbeddedBlock && block.Count == 1)
				{
					parent.Value = GetValue(element, parent);
					continue;
				}

				// Every other element gets a child node named after its grammar type;
				// CreateDynamicObject substitutes a generated name when that name is empty or
				// already taken.
				child = CreateDynamicObject(parent, element);

				if (element.Type.IsEmbeddedBlock)
				{
					// Each of the element's Count occurrences is read recursively. For a list
					// type, every occurrence gets its own grandchild named after the child plus a
					// 1-based index, so a child "QP" gets "QP1" and "QP2". Otherwise, all
					// occurrences are merged into the same child.
					for (uint i = 0; i < element.Count; i++)
					{
						IfData data = child;
						if (element.Type.IsList)
						{
							// The index is converted with the invariant culture, so the generated
							// names do not depend on the machine's regional settings.
							data = CreateDynamicObject(child, child.Name + Convert.ToString(i + 1, CultureInfo.InvariantCulture));
						}
						// The Boolean result of the recursive call is ignored here; a NULL nested
						// block just leaves that node empty.
						ReadIfData(element.GetEmbeddedBlock(i), data);
					}
				}
				else
				{
					// A non-block element that is not alone in its block gets its value on its own
					// child rather than on the parent.
					child.Value = GetValue(element, child);
				}
			}

			// The method returns true even when elements were skipped; only the null checks at the
			// top produce false.
			return true;
		}

		/// <summary>
		/// Creates the dynamic object.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		private IfData CreateDynamicObject(IfData parent, global::ValreRex.ASAP2.Parser.Asap2Element element)
		{
			// The element's grammar type name is used as the child name, so all children of the
			// same type start with the same candidate name.
			return CreateDynamicObject(parent, element.Type.TypeName.String);
		}

		/// <summary>
		/// Creates the dynamic object.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		private IfData CreateDynamicObject(IfData parent, String name)
		{
			// An empty name is replaced by "Element" plus the parent's entry count plus one. A
			// parent that already holds two entries therefore yields "Element3".
			if (String.IsNullOrEmpty(name))
			{
				name = "Element" + Convert.ToString(parent.Count + 1, CultureInfo.InvariantCulture);
			}
			// A name already used in the parent is replaced the same way. This keeps a second
			// element of the same type from overwriting the first one's entry under the type name.
			if (parent.ContainsKey(name))
			{
				name = "Element" + Convert.ToString(parent.Count + 1, CultureInfo.InvariantCulture);
			}
			IfData data = new IfData(name);
			// The new node is stored through the indexer and then returned, so the caller can fill
			// it in place while it is already attached to the parent.
			parent[name] = data;
			return data;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		private Object GetValue(global::ValreRex.ASAP2.Parser.Asap2Element element, IfData ifData)
		{
			Object value = null;

			// The enum flag and the member list are reset first, so reading into the same node
			// twice does not pile up members from an earlier read.
			ifData.IsEnum = element.Type.IsEnum;
			ifData.EnumValues.Clear();

			if (element.Type.IsEnum)
			{
				global::ValreRex.ASAP2.Parser.Asap2EnumMember enumMember;
				// All declared members of the enum type are copied, not only the one the element
				// uses, together with each member's numeric value and description.
				for (uint n = 0; n < element.Type.EnumType.CountMembers; n++)
				{
					enumMember = element.Type.EnumType.GetEnumMember(n);
					String description = String.Empty;
					// An AccessViolationException raised while reading Description is caught; the
					// description then stays empty and the member is still listed.
					try
					{
						description = enumMember.Description;
					}
					catch (AccessViolationException) { }
					ifData.EnumValues.Add(new DynamicEnumValue(enumMember.MemberName.String, enumMember.MemberValue, description));
				}

				// An element counts as multi-valued when its type is an array or when it occurs
				// more than once. Then one Int64 per occurrence is returned as an array; otherwise
				// the single EnumValue is returned.
				if (element.Type.IsArray || element.Count > 1)
				{
					Int64[] values = new Int64[element.Count];
					for (uint n = 0; n < values.Length; n++)
					{
						values[n] = element.GetEnumValue(n);
					}
					value = values;
				}
				else
				{
					value = element.EnumValue;
				}
			}
			else if (element.Type.IsIdent)
			{
				// Identifiers follow the same rule as enums, yielding a String array for several
				// occurrences and a single String otherwise.
				if (element.Type.IsArray || element.Count > 1)
				{
					String[] values = new String[element.Count];
					for (uint n = 0; n < values.Length; n++)
					{
						values[n] = element.GetIdent(n).String;
					}
					value = values;
				}
				else
				{
					value = element.Ident.String;
				}
			}
			else if (element.Type.IsInteger)
			{
				// Integers come back as Int64 and reals (below) as Double. Either type comes back
				// as an array of Count items when the element is multi-valued, and the caller
				// stores whatever object results.
				if (element.Type.IsArray || element.Count > 1)
				{
					Int64[] values = new Int64[element.Count];
					for (uint n = 0; n < values.Length; n++)
					{
						values[n] = element.GetInteger(n);
					}
					value = values;
				}
				else
				{
					value = element.Integer;
				}
			}
			else if (element.Type.IsReal)
			{
				if (element.Type.IsArray || element.Count > 1)
				{
					Double[] values = new Double[element.Count];
					for (uint n = 0; n < values.Length; n++)
					{
						values[n] = element.GetReal(n);
					}
					value = values;
				}
				else
				{
					value = element.Real;
				}
			}
			else if (element.Type.IsString)
			{
				// Strings become an array only when the element occurs more than once; unlike the
				// branches above, the type's IsArray flag is not consulted.
				if (element.Count > 1)
				{
					String[] values = new String[element.Count];
					for (uint n = 0; n < values.Length; n++)
					{
						values[n] = element.GetString(n);
					}
					value = values;
				}
				else
				{
					value = element.String;
				}
			}

			// DataType records the runtime type of the result, for example System.Int64[] for an
			// integer array. When no branch matched, value stays null and DataType keeps whatever
			// it held before.
			if (value != null)
			{
				ifData.DataType = value.GetType();
			}
			return value;
		}

		/// <summary>
		/// Reads the specified <see cref="CalibrationHandle"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CalibrationHandle ReadCalibrationHandle(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// This handle is not stamped with Module, unlike the other objects this class builds.
			CalibrationHandle handle = new CalibrationHandle();

			// HANDLE + {INT}
			Int32[] handles;
			// The HANDLE integers are mandatory. GetIntegerArray succeeds for an existing element
			// even when it has zero values, which gives an empty handle rather than null.
			if (!GetIntegerArray(block, da.Handle, out handles))
			{
				OnMissingMandatoryField(block, da.Handle);
				return null;
			}
			// The values arrive already narrowed to Int32 by GetIntegerArray's unchecked cast.
			foreach (Int32 value in handles)
			{
				handle.Add(value);
			}

			return handle;
		}

		/// <summary>
		/// Reads the specified <see cref="NumberOfRescaleLayout"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private NumberOfRescaleLayout ReadNumberOfRescaleLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// This reader and the other small layout readers below have the same shape: mandatory
			// fields are read in order, and the first missing one ends the read with null.
			NumberOfRescaleLayout layout = new NumberOfRescaleLayout();
			layout.Module = Module;

			// <position> + {INT}
			Int32 value;
			// Position and data type are both mandatory. A missing one is reported and the method
			// returns null, and ReadRecordLayout then stores that null in the layout.
			if (!GetInteger(block, da.Position, out value))
			{
				OnMissingMandatoryField(block, da.Position);
				return null;
			}
			// The narrowing cast keeps the low 16 bits in an unchecked context, so a position of
			// 70000 would be stored as 4464.
			layout.Position = (Int16)value;

			// <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
			DataTypes dataType;
			// For an unknown or unsupported type, GetDataType has already reported "The datatype
			// is not supported." before this missing-field error is raised, so such input produces
			// two messages.
			if (!GetDataType(block, da.Datatype, out dataType))
			{
				OnMissingMandatoryField(block, da.Datatype);
				return null;
			}
			layout.DataType = dataType;

			return layout;
		}
		/// <summary>
		/// Reads the specified <see cref="VariantForbiddenCombination"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private VariantForbiddenCombination ReadVariantForbiddenCombination(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			VariantForbiddenCombination combination = new VariantForbiddenCombination();
			combination.Module = Module;

			// <CriterionName> + {IDENT}
			String ident;
			// Both the criterion name and the criterion value are mandatory idents; if either is
			// missing, the whole combination is discarded and the caller only warns.
			if (!GetIdent(block, da.CriterionName, out ident))
			{
				OnMissingMandatoryField(block, da.CriterionName);
				return null;
			}
			// The shared ident local is copied into Name before the second lookup overwrites it.
			combination.Name = ident;

			// <CriterionValue> + {IDENT}
			if (!GetIdent(block, da.CriterionValue, out ident))
			{
				OnMissingMandatoryField(block, da.CriterionValue);
				return null;
			}
			combination.Value = ident;

			return combination;
		}

		/// <summary>
		/// Reads the specified <see cref="VariantCoding"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private VariantCoding ReadVariantCoding(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// The coding is created and stamped with Module before any child is read, so it can be
			// handed to ReadVariantCharacteristic as the parent.
			VariantCoding variantCoding = new VariantCoding();
			variantCoding.Module = Module;

			// [VAR_SEPARATOR {STRING}]
			String value;
			// Separator and naming keep the VariantCoding defaults when their optional blocks are
			// absent or occur more than once, because GetBlock then fails.
			if (GetBlockedString(block, da.VAR_SEPARATOR, da.Separator, out value))
			{
				variantCoding.Separator = value;
			}

			// [VAR_NAMING {ENUM [TAG, NUMERIC]}]
			Object enumValue;
			if (GetBlockedEnum(block, da.VAR_NAMING, da.Tag, VariantExtensionFormatsTranslator.Default, out enumValue))
			{
				variantCoding.Naming = (VariantExtensionFormats)enumValue;
			}

			// [[VAR_CRITERION {VariantCriterion}]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.VAR_CRITERION);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					// A criterion that fails its mandatory fields returns null and is skipped with
					// a warning; the rest of the coding is still read.
					VariantCriterion subItem = ReadVariantCriterion(childBlock, da);
					if (subItem == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					else if (variantCoding.Criterion.ContainsKey(subItem.Name))
					{
						OnError("Object with same name found.", childBlock);
						continue;
					}

					variantCoding.Criterion.Add(subItem.Name, subItem);
				}
			}

			// [[VAR_FORBIDDEN_COMB {VariantForbiddenCombination}]]
			element = block.GetElementByKey(da.VAR_FORBIDDEN_COMB);
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					VariantForbiddenCombination subItem = ReadVariantForbiddenCombination(childBlock, da);
					if (subItem == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// There can be multiple entries, there's no restriction.

					variantCoding.ForbiddenCombinations.Add(subItem);
				}
			}

			// [[VAR_CHARACTERISTIC {VariantCharacteristic}]]
			element = block.GetElementByKey(da.VAR_CHARACTERISTIC);
			// Each variant characteristic receives this coding as its Parent, and ValidateProject
			// later resolves its criterion names against this coding's Criterion dictionary.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					VariantCharacteristic subItem = ReadVariantCharacteristic(childBlock, da, variantCoding);
					if (subItem == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// There can be multiple entries, there's no restriction.

					variantCoding.Characteristics.Add(subItem);
				}
			}

			// The coding is returned even when every nested entry failed; none of its own fields
			// are mandatory.
			return variantCoding;
		}

		/// <summary>
		/// Reads the specified <see cref="Frame"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Frame ReadFrame(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Mandatory fields come first and end the read with null; FRAME_MEASUREMENT and
			// IF_DATA are optional and only add data.
			Frame frame = new Frame();
			frame.Module = Module;

			global::ValreRex.ASAP2.Parser.Asap2Element element;
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			frame.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			frame.Description = value;

			// <SCALING_UNIT> + {ENUM [SECONDS, DWORDS, MILLISECONDS, BYTES, WORDS, DOUBLE_WORDS]}
			Int32 intValue;
			// SCALING_UNIT is read as a raw integer and accepted only if ScalingUnits declares
			// that number. An undeclared number is reported as a missing mandatory field, the same
			// as an absent one.
			if (!GetInteger(block, da.ScalingUnit, typeof(ScalingUnits), out intValue))
			{
				OnMissingMandatoryField(block, da.ScalingUnit);
				return null;
			}
			frame.ScalingUnit = (ScalingUnits)intValue;

			// <RATE> + {INT}
			if (!GetInteger(block, da.Rate, out intValue))
			{
				OnMissingMandatoryField(block, da.Rate);
				return null;
			}
			frame.Rate = intValue;

			// [FRAME_MEASUREMENT {IDENT}]
			String[] names;
			// Measurement names are copied as plain strings; whether they name real measurements
			// is checked only by ValidateProject, under CheckMeasurement.
			if (GetBlockedIdentArray(block, da.FRAME_MEASUREMENT, da.Identifier, out names))
			{
				foreach (String name in names)
				{
					frame.Measurements.Add(name);
				}
			}

			// [IF_DATA]
			element = block.GetElementByKey(da.IF_DATA);
			// IF_DATA may occur several times. Every occurrence is merged into the same
			// frame.IfData tree, and a failed occurrence only produces a warning without stopping
			// the frame.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 index = 0; index < element.Count; index++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)index);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					if (!ReadIfData(childBlock, frame.IfData))
					{
						OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
					}
				}
			}

			// The frame is returned even if some IF_DATA occurrences failed.
			return frame;
		}

		/// <summary>
		/// Reads the specified <see cref="VirtualCharacteristic"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private VirtualCharacteristic ReadVirtualCharacteristic(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			VirtualCharacteristic dc = new VirtualCharacteristic();
			dc.Module = Module;

			// <FORMULA> + {STRING}
			String value;
			// The formula text is mandatory and stored unparsed.
			if (!GetString(block, da.Formula_, out value))
			{
				OnMissingMandatoryField(block, da.Formula_);
				return null;
			}
			dc.Formula = value;

			// NO_OF_IDENTS + {IDENT}
			String[] values;
			// The identifier list is mandatory but may be empty, because GetIdentArray returns
			// true for an existing element with zero entries.
			if (!GetIdentArray(block, da.Characteristic_, out values))
			{
				OnMissingMandatoryField(block, da.Characteristic_);
				return null;
			}
			foreach (String name in values)
			{
				dc.Characteristics.Add(name);
			}

			return dc;
		}

		/// <summary>
		/// Reads the specified <see cref="Characteristic"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Characteristic ReadCharacteristic(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Reads the mandatory positional fields in order and returns null at the first missing
			// one, so a partly filled characteristic is discarded and ReadModule only warns. The
			// optional keywords after UPPER_LIMIT never end the read early.
			Characteristic ch = new Characteristic();
			ch.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			ch.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			ch.Description = value;

			// <TYPE> + {ENUM [ASCII, CURVE, MAP, CUBOID, CUBE_4, CUBE_5, VAL_BLK, VALUE]}
			Int32 intValue;
			Double doubleValue;
			String[] values;
			object enumValue;
			// The TYPE keyword text is mapped through CharacteristicTypesTranslator. Unknown text
			// gives an "Unknown value" error from GetEnum first and then this missing-field error.
			if (!GetEnum(block, da.Type, CharacteristicTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.Type);
				return null;
			}
			ch.CharacteristicType = (CharacteristicTypes)enumValue;

			// <ADDRESS> + {ULONG}
			if (!GetInteger(block, da.Address, out intValue))
			{
				OnMissingMandatoryField(block, da.Address);
				return null;
			}
			ch.Address = intValue;

			// <DEPOSIT> + {IDENT}
			if (!GetIdent(block, da.Deposit_, out value))
			{
				OnMissingMandatoryField(block, da.Deposit_);
				return null;
			}
			ch.Deposit = value;

			// <MAXDIFF> + {FLOAT}
			if (!GetDouble(block, da.MaxDiff, out doubleValue))
			{
				OnMissingMandatoryField(block, da.MaxDiff);
				return null;
			}
			ch.MaxDiff = doubleValue;

			// <CONVERSION> + {IDENT}
			if (!GetIdent(block, da.Conversion, out value))
			{
				OnMissingMandatoryField(block, da.Conversion);
				return null;
			}
			ch.Conversion = value;

			// <LOWER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.LowerLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.LowerLimit);
				return null;
			}
			ch.LowerLimit = doubleValue;

			// <UPPER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.UpperLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.UpperLimit);
				return null;
			}
			ch.UpperLimit = doubleValue;

			// ONLY FOR SYMB2PHYS:
			// [DISPLAY_IDENTIFIER {IDENT}]
			if (GetBlockedString(block, da.DISPLAY_IDENTIFIER, da.display_name, out value))
			{
				ch.DisplayIdentifier = value;
			}

			// [FORMAT {STRING}]
			if (GetBlockedString(block, da.FORMAT, da.FormatString, out value))
			{
				ch.Format = value;
			}

			// [BYTE_ORDER {ENUM [MSB_LAST, MSB_FIRST, MSB_FIRST_MOTOROLA, MSB_LAST_INTEL]}]
			if (GetBlockedEnum(block, da.BYTE_ORDER, da.ByteOrder, ByteOrdersTranslator.Default, out enumValue))
			{
				ch.ByteOrder = (ByteOrders)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				ch.ByteOrder = Module.Common.ByteOrder;
			}

			// [BIT_MASK {HEX}]
			if (GetBlockedInteger(block, da.BIT_MASK, da.Mask, out intValue))
			{
				ch.BitMask = intValue;
			}

			// [FUNCTION_LIST {IDENT}]
			if (GetBlockedIdentArray(block, da.FUNCTION_LIST, da.Name, out values))
			{
				foreach (String name in values)
				{
					ch.Functions.Add(name);
				}
			}
			// [NUMBER {INT}]
			if (GetBlockedInteger(block, da.NUMBER, da.Number_, out intValue))
			{
				ch.Number = intValue;
			}

			// [EXTENDED_LIMITS LowerLimit UpperLimit]
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			// When a nested reader such as ReadExtendedLimits fails, it reports the error and
			// returns null. That null is stored here while the characteristic itself is kept.
			if (GetBlock(block, da.EXTENDED_LIMITS, out childBlock))
			{
				ch.ExtendedLimits = ReadExtendedLimits(childBlock, da);
			}

			// [READ_ONLY {NO_COMPU_METHOD}]
			ch.ReadOnly = ExistsElement(block, da.READ_ONLY);

			// [GUARD_RAILS {NO_COMPU_METHOD}]
			ch.GuardRails = ExistsElement(block, da.GUARD_RAILS);

			// [MAP_LIST {IDENT}]
			if (GetBlockedIdentArray(block, da.MAP_LIST, da.Name, out values))
			{
				foreach (String name in values)
				{
					ch.Maps.Add(name);
				}
			}

			// [MAX_REFRESH {MaxRefresh}]
			if (GetBlock(block, da.MAX_REFRESH, out childBlock))
			{
				ch.MaxRefresh = ReadMaxRefresh(childBlock, da);
			}

			// [DEPENDENT_CHARACTERISTIC {DependentCharacteristic}]
			if (GetBlock(block, da.DEPENDENT_CHARACTERISTIC, out childBlock))
			{
				ch.DependentCharacteristic = ReadDependentCharacteristic(childBlock, da);
			}

			// [VIRTUAL_CHARACTERISTIC {VirtualCharacteristic}]
			if (GetBlock(block, da.VIRTUAL_CHARACTERISTIC, out childBlock))
			{
				ch.VirtualCharacteristic = ReadVirtualCharacteristic(childBlock, da);
			}

			// [REF_MEMORY_SEGMENT {IDENT}]
			if (GetBlockedIdent(block, da.REF_MEMORY_SEGMENT, da.Name, out value))
			{
				ch.MemorySegment = value;
			}

			// [IF_DATA]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.IF_DATA);
			// IF_DATA occurrences are merged into ch.IfData one after another; a failed occurrence
			// only warns.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 index = 0; index < element.Count; index++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)index);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					if (!ReadIfData(childBlock, ch.IfData))
					{
						OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
					}
				}
			}

			// [[AXIS_DESCR {AxisDescription}]]
			element = block.GetElementByKey(da.AXIS_DESCR);
			if (!element.IsNULL && element.IsExisting)
			{
				// Axis descriptions are assigned by their position in the file: index 0 becomes X
				// and index 1 becomes Y. A failed entry at index 0 therefore leaves X null rather
				// than moving the next entry up. Entries from index 2 on are read and then
				// discarded.
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					AxisDescription description = ReadAxisDescription(childBlock, da);
					if (description == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					if (n == 0)
					{
						ch.XAxisDescription = description;
					}
					if (n == 1)
					{
						ch.YAxisDescription = description;
					}
					// There are not more than two entries.

				}
			}

			// [[ANNOTATION {Annotation}]]
			element = block.GetElementByKey(da.ANNOTATION);
			if (!element.IsNULL && element.IsExisting)
			{
				// Annotations are kept in a list in file order; each one that fails is skipped
				// with a warning.
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					ch.Annotations.Add(annotation);
				}
			}

			// [COMPARISON_QUANTITY {IDENT}]
			if (GetBlockedIdent(block, da.COMPARISON_QUANTITY, da.Name, out value))
			{
				ch.ComparisionQuantity = value;
			}

			// [CALIBRATION_ACCESS {ENUM [NOT_IN_MCD_SYSTEM, OFFLINE_CALIBRATION, ONLINE_CALIBRATION, OFFLINE_ONLINE_CALIBRATION]}]
			if (GetEnum(block, da.CALIBRATION_ACCESS, CalibrationAccessesTranslator.Default, out enumValue))
			{
				ch.CalibrationAccess = (CalibrationAccesses)enumValue;
			}

			// [MATRIX_DIM {INT}]
			if (GetBlock(block, da.MATRIX_DIM, out childBlock))
			{
				ch.MatrixDimension = ReadMatrixDimension(childBlock, da);
			}

			// [ECU_ADDRESS_EXTENSION {INT}]
			if (GetBlockedInteger(block, da.ECU_ADDRESS_EXTENSION, da.Extension, out intValue))
			{
				ch.EcuAddressExtension = (Int16)intValue;
			}

			return ch;
		}

		/// <summary>
		/// Reads the specified <see cref="AxisPoints"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private AxisPoints ReadAxisPoints(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// AxisPoints follows the same pattern as ReadCharacteristic, with a different order of
			// mandatory fields ending at UPPER_LIMIT.
			AxisPoints ap = new AxisPoints();
			ap.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			ap.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			ap.Description = value;

			// <ADDRESS> + {ULONG}
			Int32 intValue;
			// The address is stored as EcuAddress after the unchecked Int32 narrowing.
			if (!GetInteger(block, da.Address, out intValue))
			{
				OnMissingMandatoryField(block, da.Address);
				return null;
			}
			ap.EcuAddress = intValue;

			// <INPUT_QUANTITY> + {IDENT}
			if (!GetIdent(block, da.InputQuantity, out value))
			{
				OnMissingMandatoryField(block, da.InputQuantity);
				return null;
			}
			ap.InputQuantity = value;

			// <DEPOSIT> + {IDENT}
			if (!GetIdent(block, da.Deposit_, out value))
			{
				OnMissingMandatoryField(block, da.Deposit_);
				return null;
			}
			ap.Deposit = value;

			// <MAXDIFF> + {FLOAT}
			Double doubleValue;
			if (!GetDouble(block, da.MaxDiff, out doubleValue))
			{
				OnMissingMandatoryField(block, da.MaxDiff);
				return null;
			}
			ap.MaxDiff = doubleValue;

			// <CONVERSION> + {IDENT}
			if (!GetIdent(block, da.Conversion, out value))
			{
				OnMissingMandatoryField(block, da.Conversion);
				return null;
			}
			ap.Conversion = value;

			// <MAX_AXIS_POINTS> + {INT}
			if (!GetInteger(block, da.MaxAxisPoints, out intValue))
			{
				OnMissingMandatoryField(block, da.MaxAxisPoints);
				return null;
			}
			// MAX_AXIS_POINTS is narrowed to Int16.
			ap.MaximumAxisPoints = (Int16)intValue;

			// <LOWER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.LowerLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.LowerLimit);
				return null;
			}
			ap.LowerLimit = doubleValue;

			// <UPPER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.UpperLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.UpperLimit);
				return null;
			}
			ap.UpperLimit = doubleValue;

			// ONLY FOR SYMB2PHYS:
			// [DISPLAY_IDENTIFIER {IDENT}]
			if (GetBlockedString(block, da.DISPLAY_IDENTIFIER, da.display_name, out value))
			{
				ap.DisplayIdentifier = value;
			}

			// [READ_ONLY {NO_COMPU_METHOD}]
			ap.ReadOnly = ExistsElement(block, da.READ_ONLY);

			// [FORMAT {STRING}]
			if (GetBlockedString(block, da.FORMAT, da.FormatString, out value))
			{
				ap.Format = value;
			}

			// [DEPOSIT {ENUM [ABSOLUTE, DIFFERENCE]}]
			object enumValue;
			// DEPOSIT and BYTE_ORDER each fall back to MOD_COMMON when absent, as in the other
			// readers. A module without MOD_COMMON leaves the AxisPoints defaults.
			if (GetBlockedEnum(block, da.DEPOSIT, da.Mode, DepositTypesTranslator.Default, out enumValue))
			{
				ap.DepositType = (DepositTypes)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				ap.DepositType = Module.Common.DepositType;
			}

			// [BYTE_ORDER {ENUM [MSB_LAST, MSB_FIRST]}]
			if (GetBlockedEnum(block, da.BYTE_ORDER, da.ByteOrder, ByteOrdersTranslator.Default, out enumValue))
			{
				ap.ByteOrder = (ByteOrders)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				ap.ByteOrder = Module.Common.ByteOrder;
			}

			// [FUNCTION_LIST {IDENT}]
			String[] values;
			// FUNCTION_LIST entries are read here with GetStringArray; an absent list leaves
			// Functions empty.
			if (GetBlockedStringArray(block, da.FUNCTION_LIST, da.Name, out values))
			{
				foreach (String name in values)
				{
					ap.Functions.Add(name);
				}
			}

			// [REF_MEMORY_SEGMENT {IDENT}]
			if (GetBlockedIdent(block, da.REF_MEMORY_SEGMENT, da.Name, out value))
			{
				ap.MemorySegment = value;
			}

			// [GUARD_RAILS {NO_COMPU_METHOD}]
			ap.GuardRails = ExistsElement(block, da.GUARD_RAILS);

			// [IF_DATA]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.IF_DATA);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			// IF_DATA occurrences are merged into ap.IfData, with a warning for each one that
			// fails.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 index = 0; index < element.Count; index++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)index);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					if (!ReadIfData(childBlock, ap.IfData))
					{
						OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
					}
				}
			}

			// [[ANNOTATION {Annotation}]]
			element = block.GetElementByKey(da.ANNOTATION);
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					ap.Annotations.Add(annotation);
				}
			}

			// [EXTENDED_LIMITS LowerLimit UpperLimit]
			if (GetBlock(block, da.EXTENDED_LIMITS, out childBlock))
			{
				ap.ExtendedLimits = ReadExtendedLimits(childBlock, da);
			}

			// [CALIBRATION_ACCESS {ENUM [NOT_IN_MCD_SYSTEM, OFFLINE_CALIBRATION, ONLINE_CALIBRATION, OFFLINE_ONLINE_CALIBRATION]}]
			if (GetEnum(block, da.CALIBRATION_ACCESS, CalibrationAccessesTranslator.Default, out enumValue))
			{
				ap.CalibrationAccess = (CalibrationAccesses)enumValue;
			}

			// [ECU_ADDRESS_EXTENSION {INT}]
			if (GetBlockedInteger(block, da.ECU_ADDRESS_EXTENSION, da.Extension, out intValue))
			{
				ap.EcuAddressExtension = (Int16)intValue;
			}

			return ap;
		}
		/// <summary>
		/// Reads the specified <see cref="AxisDescription"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private AxisDescription ReadAxisDescription(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// The axis description is stamped with Module so that its later CalculateFixedAxis
			// call, made from CalculateProject, is tied to the owning module.
			AxisDescription description = new AxisDescription();
			description.Module = Module;

			// <Attribute> + {ENUM [STD_AXIS, FIX_AXIS, COM_AXIS, RES_AXIS, CURVE_AXIS]}
			String value;
			Int32 intValue;
			Double doubleValue;
			Double[] values;
			object enumValue;
			// ATTRIBUTE, INPUT_QUANTITY, CONVERSION, MAX_AXIS_POINTS and both limits are
			// mandatory. A failure returns null, and ReadCharacteristic then leaves that axis
			// unassigned.
			if (!GetEnum(block, da.Attribute, AxisDescriptionTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.Attribute);
				return null;
			}
			description.Attribute = (AxisDescriptionTypes)enumValue;

			// <InputQuantity> + {IDENT}
			if (!GetIdent(block, da.InputQuantity, out value))
			{
				OnMissingMandatoryField(block, da.InputQuantity);
				return null;
			}
			description.InputQuantity = value;

			// <Conversion> + {IDENT}
			if (!GetIdent(block, da.Conversion, out value))
			{
				OnMissingMandatoryField(block, da.Conversion);
				return null;
			}
			description.Conversion = value;

			// <MaxAxisPoints> + {INT}
			if (!GetInteger(block, da.MaxAxisPoints, out intValue))
			{
				OnMissingMandatoryField(block, da.MaxAxisPoints);
				return null;
			}
			// MAX_AXIS_POINTS is narrowed to Int16.
			description.MaximumAxisPoints = (Int16)intValue;

			// <LowerLimit> + {FLOAT}
			if (!GetDouble(block, da.LowerLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.LowerLimit);
				return null;
			}
			description.LowerLimit = doubleValue;

			// <UpperLimit> + {FLOAT}
			if (!GetDouble(block, da.UpperLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.UpperLimit);
				return null;
			}
			description.UpperLimit = doubleValue;

			// [READ_ONLY {NO_COMPU_METHOD}]
			description.ReadOnly = ExistsElement(block, da.READ_ONLY);

			// [FORMAT {STRING}]
			if (GetBlockedString(block, da.FORMAT, da.FormatString, out value))
			{
				description.Format = value;
			}

			// [[ANNOTATION {Annotation}]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ANNOTATION);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			// Annotations are collected in file order; failed ones are skipped with a warning.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					description.Annotations.Add(annotation);
				}
			}

			// [AXIS_PTS_REF {IDENT}]
			if (GetBlockedIdent(block, da.AXIS_PTS_REF, da.AxisPoints, out value))
			{
				description.AxisPointsReference = value;
			}

			// [MAX_GRAD {FLOAT}]
			if (GetBlockedDouble(block, da.MAX_GRAD, da.MaxGradient, out doubleValue))
			{
				description.MaximumGradient = doubleValue;
			}

			// [MONOTONY {ENUM [MON_INCREASE, MON_DECREASE, STRICT_DECREASE, STRICT_INCREASE, MONOTONY_NOT_DEFINED]}]
			if (GetBlockedEnum(block, da.MONOTONY, da.Monotony_, MonotoniesTranslator.Default, out enumValue))
			{
				description.Monotony = (Monotonies)enumValue;
			}

			// [BYTE_ORDER {ENUM [MSB_LAST, MSB_FIRST, MSB_FIRST_MOTOROLA, MSB_LAST_INTEL]}]
			if (GetBlockedEnum(block, da.BYTE_ORDER, da.ByteOrder, ByteOrdersTranslator.Default, out enumValue))
			{
				description.ByteOrder = (ByteOrders)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				description.ByteOrder = Module.Common.ByteOrder;
			}

			// [EXTENDED_LIMITS LowerLimit UpperLimit]
			if (GetBlock(block, da.EXTENDED_LIMITS, out childBlock))
			{
				description.ExtendedLimits = ReadExtendedLimits(childBlock, da);
			}

			// [FIX_AXIS_PAR {FixedAxisParShift}]
			if (GetBlock(block, da.FIX_AXIS_PAR, out childBlock))
			{
				description.FixedAxisPar = ReadFixedAxisParShift(childBlock, da);
			}

			// [FIX_AXIS_PAR_DIST {FixedAxisParDistance}]
			if (GetBlock(block, da.FIX_AXIS_PAR_DIST, out childBlock))
			{
				description.FixedAxisParDistance = ReadFixedAxisParDistance(childBlock, da);
			}

			// [FIX_AXIS_PAR_LIST {FLOAT}]
			if (GetBlockedDoubleArray(block, da.FIX_AXIS_PAR_LIST, da.AxisPts_Value, out values))
			{
				description.SetFixAxisParList(values);
			}

			// [DEPOSIT {ENUM [ABSOLUTE, DIFFERENCE]}]
			if (GetBlockedEnum(block, da.DEPOSIT, da.Mode, DepositTypesTranslator.Default, out enumValue))
			{
				description.DepositType = (DepositTypes)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				description.DepositType = Module.Common.DepositType;
			}

			// [CURVE_AXIS_REF {IDENT}]
			if (GetBlockedIdent(block, da.CURVE_AXIS_REF, da.CurveAxis, out value))
			{
				description.CurveAxisReference = value;
			}

			return description;
		}

		/// <summary>
		/// Reads the specified <see cref="DependentCharacteristic"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private DependentCharacteristic ReadDependentCharacteristic(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Dependent characteristics use the same two mandatory fields as virtual
			// characteristics: a formula string and a list of characteristic names.
			DependentCharacteristic dc = new DependentCharacteristic();
			dc.Module = Module;

			// <FORMULA> + {STRING}
			String value;
			if (!GetString(block, da.Formula_, out value))
			{
				OnMissingMandatoryField(block, da.Formula_);
				return null;
			}
			dc.Formula = value;

			// NO_OF_IDENTS + {IDENT}
			String[] values;
			// An existing but empty name list is accepted, giving an empty Characteristics
			// collection.
			if (!GetIdentArray(block, da.Characteristic_, out values))
			{
				OnMissingMandatoryField(block, da.Characteristic_);
				return null;
			}
			foreach (String name in values)
			{
				dc.Characteristics.Add(name);
			}

			return dc;
		}

		/// <summary>
		/// Reads the specified <see cref="CompuVTabRange"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CompuVTabRange ReadCompuVTabRange(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			CompuVTabRange compuVTabRange = new CompuVTabRange();
			compuVTabRange.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			compuVTabRange.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			compuVTabRange.Description = value;

			// <NUMBER_VALUE_TRIPLES> + {INT}
			Int32 intValue;
			// NUMBER_VALUE_TRIPLES is narrowed to Int16 and only compared with the actual count;
			// the triples present are read either way.
			if (!GetInteger(block, da.NumberValueTriples, out intValue))
			{
				OnMissingMandatoryField(block, da.NumberValueTriples);
				return null;
			}
			compuVTabRange.Count = (Int16)intValue;

			// [VALUE_TRIPLES {InValMin InValMax OutVal}]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ValueTriples);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				// A mismatch, such as 3 declared and 2 present, only warns and the read continues.
				if (element.Count != compuVTabRange.Count)
				{
					OnWarning("The number of value pairs of CompuVTabRange doesn't fit the specified number.", element);
				}
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					// <InValMin> + {FLOAT}
					Double min;
					// Any triple with a missing field aborts the whole table with null, discarding
					// the triples already read.
					if (!GetDouble(childBlock, da.InValMin, out min))
					{
						OnMissingMandatoryField(block, da.InValMin);
						return null;
					}

					// <InValMax> + {FLOAT}
					Double max;
					if (!GetDouble(childBlock, da.InValMax, out max))
					{
						OnMissingMandatoryField(block, da.InValMax);
						return null;
					}

					// <OutVal> + {STRING}
					if (!GetString(childBlock, da.OutVal, out value))
					{
						OnMissingMandatoryField(block, da.OutVal);
						return null;
					}

					// Triples are appended in file order, and the range checks below rely on that
					// order.
					compuVTabRange.ValueTriples.Add(new CompuVTabRange.ValueTriple(min, max, value));
				}

				// Ranges are checked in file order: each must have min <= max and must not start
				// below the previous max. For [0,10] then [5,20], the check 10 > 5 reports an
				// overlap, while [0,10] then [10,20] passes because touching ends are allowed. The
				// first problem ends the check, and the table is still returned.
				for (Int32 n = 0; n < compuVTabRange.ValueTriples.Count; n++)
				{
					CompuVTabRange.ValueTriple vt = compuVTabRange.ValueTriples[n];
					if (vt.InValueMin > vt.InValueMax)
					{
						OnError("Invalid range (min > max).", element);
						break;
					}

					if (n > 0)
					{
						if (compuVTabRange.ValueTriples[n - 1].InValueMax > vt.InValueMin)
						{
							OnError("Overlapping ranges (previous max > current min).", element);
							break;
						}
					}
				}
			}

			// [DEFAULT_VALUE {STRING}]
			if (GetBlockedString(block, da.DEFAULT_VALUE, da.display_string, out value))
			{
				// DEFAULT_VALUE stays at the CompuVTabRange default when the block is absent.
				compuVTabRange.DefaultValue = value;
			}

			return compuVTabRange;
		}

		/// <summary>
		/// Reads the specified <see cref="CompuVTab"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CompuVTab ReadCompuVTab(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			CompuVTab compuVTab = new CompuVTab();
			compuVTab.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			compuVTab.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			compuVTab.Description = value;

			// <TYPE> + {ENUM [TAB_INTP, TAB_NOINTP, TAB_VERB, RAT_FUNC]}
			Int32 intValue;
			Int64 longValue;
			object enumValue;
			// The conversion type text must be known to ConversionTypesTranslator; unknown text
			// ends the read after two error messages.
			if (!GetEnum(block, da.ConversionType, ConversionTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.ConversionType);
				return null;
			}
			// An ArgumentOutOfRangeException raised while assigning ConversionType becomes a
			// warning, and the table is still read with ConversionType left as it was.
			try
			{
				compuVTab.ConversionType = (ConversionTypes)enumValue;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				OnWarning(ex.Message, block);
			}

			// <NUMBER_VALUE_PAIRS> + {INT}
			if (!GetInteger(block, da.NumberValuePairs, out intValue))
			{
				OnMissingMandatoryField(block, da.NumberValuePairs);
				return null;
			}
			// NUMBER_VALUE_PAIRS is narrowed to Int16 and compared with the actual number of pairs
			// only for a warning.
			compuVTab.Count = (Int16)intValue;

			// [VALUE_PAIRS {InVal OutVal}]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ValuePairs);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				if (element.Count != compuVTab.Count)
				{
					OnWarning("The number of value pairs of CompuVTab doesn't fit the specified number.", element);
				}
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					// <InVal> + {FLOAT}
					if (!GetDoubleAsInt(childBlock, da.InVal, out longValue))
					{
						OnMissingMandatoryField(block, da.InVal);
						return null;
					}

					// <OutVal> + {STRING}
					if (!GetString(childBlock, da.OutVal, out value))
					{
						OnMissingMandatoryField(block, da.OutVal);
						return null;
					}
					// An OutVal already used by an earlier pair is warned about once, citing the
					// first matching InVal, and the new pair is still added. The texts are
					// compared with ordinal string equality.
					foreach (CompuVTab.ValuePair pair in compuVTab.ValuePairs)
					{
						if (pair.OutValue == value)
						{
							OnWarning("The OutVal '" + value + "' already exists with InVal '" + pair.InValue.ToString() + "'.", childBlock);
							break;
						}    
					}
					
					// Pairs are appended in file order, so duplicate texts remain in the table.
					compuVTab.ValuePairs.Add(new CompuVTab.ValuePair(longValue, value));
				}
			}
			
			// [DEFAULT_VALUE {STRING}]
			if (GetBlockedString(block, da.DEFAULT_VALUE, da.display_string, out value))
			{
				compuVTab.DefaultValue = value;
			}

			return compuVTab;
		}

		/// <summary>
		/// Reads the specified <see cref="CompuTab"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CompuTab ReadCompuTab(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			CompuTab compuTab = new CompuTab();
			compuTab.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			compuTab.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			compuTab.Description = value;

			// <TYPE> + {ENUM [TAB_INTP, TAB_NOINTP, TAB_VERB, RAT_FUNC]}
			Int32 intValue;
			Double doubleValue;
			object enumValue;
			// The type is mapped the same way as in ReadCompuVTab, with the same warning path for
			// an out-of-range assignment.
			if (!GetEnum(block, da.ConversionType, ConversionTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.ConversionType);
				return null;
			}
			try
			{
				compuTab.ConversionType = (ConversionTypes)enumValue;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				OnWarning(ex.Message, block);
			}

			// <NUMBER_VALUE_PAIRS> + {INT}
			if (!GetInteger(block, da.NumberValuePairs, out intValue))
			{
				OnMissingMandatoryField(block, da.NumberValuePairs);
				return null;
			}
			// The declared pair count is narrowed to Int16 and compared with the actual count for
			// a warning only.
			compuTab.Count = (Int16)intValue;

			// [VALUE_PAIRS {InVal OutVal}]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ValuePairs);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				if (element.Count != compuTab.Count)
				{
					OnWarning("The number of value pairs of CompuTab doesn't fit the specified number.", element);
				}
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					// <InVal> + {FLOAT} -> Mathematically a FLOAT is correct, but an INT would make much more sense.
					if (!GetInteger(childBlock, da.InVal, out intValue))
					{
						OnMissingMandatoryField(block, da.InVal);
						return null;
					}

					// <OutVal> + {FLOAT}
					if (!GetDouble(childBlock, da.OutVal, out doubleValue))
					{
						OnMissingMandatoryField(block, da.OutVal);
						return null;
					}

					// A duplicate OutVal is detected with Object.Equals against every earlier
					// pair, warned about once and still added. The warning is tied to the
					// VALUE_PAIRS element rather than to the single pair's block.
					foreach (CompuTab.ValuePair vp in compuTab.ValuePairs)
					{
						if (Object.Equals(vp.OutValue, doubleValue))
						{
							OnWarning("The OutVal '" + doubleValue.ToString() + "' already exists with InVal '" + vp.InValue.ToString() + "'.", element);
							break;
						}
					}

					compuTab.ValuePairs.Add(new CompuTab.ValuePair(intValue, doubleValue));
				}
			}

			// [DEFAULT_VALUE {STRING}]
			if (GetBlockedString(block, da.DEFAULT_VALUE, da.display_string, out value))
			{
				compuTab.DefaultValue = value;
			}

			return compuTab;
		}

		/// <summary>
		/// Reads the specified <see cref="Measurement"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Measurement ReadMeasurement(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Measurements have eight mandatory fields, ending at UPPER_LIMIT, followed by
			// optional keywords that never end the read.
			Measurement measurement = new Measurement();
			measurement.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			measurement.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			measurement.Description = value;

			Int32 intValue;
			Double doubleValue;
			String[] values;
			object enumValue;
			// <DATATYPE> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, FLOAT32_IEEE, FLOAT64_IEEE]}
			DataTypes dataType;
			// The datatype is mapped by DataTypesTranslator. An unsupported type yields the "not
			// supported" error and then this missing-field error.
			if (!GetDataType(block, da.Datatype, out dataType))
			{
				OnMissingMandatoryField(block, da.Datatype);
				return null;
			}
			measurement.DataType = dataType;

			// <CONVERSION> + {IDENT}
			if (!GetIdent(block, da.Conversion, out value))
			{
				OnMissingMandatoryField(block, da.Conversion);
				return null;
			}
			measurement.Conversion = value;

			// <RESOLUTION> + {INT}
			if (!GetInteger(block, da.Resolution, out intValue))
			{
				OnMissingMandatoryField(block, da.Resolution);
				return null;
			}
			// RESOLUTION is narrowed to Int16.
			measurement.Resolution = (Int16)intValue;

			// <ACCURACY> + {FLOAT}
			if (!GetDouble(block, da.Accuracy, out doubleValue))
			{
				OnMissingMandatoryField(block, da.Accuracy);
				return null;
			}
			measurement.Accuracy = doubleValue;

			// <LOWER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.LowerLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.LowerLimit);
				return null;
			}
			measurement.LowerLimit = doubleValue;

			// <UPPER_LIMIT> + {FLOAT}
			if (!GetDouble(block, da.UpperLimit, out doubleValue))
			{
				OnMissingMandatoryField(block, da.UpperLimit);
				return null;
			}
			measurement.UpperLimit = doubleValue;

			// ONLY FOR SYMB2PHYS:
			// [DISPLAY_IDENTIFIER {IDENT}]
			if (GetBlockedIdent(block, da.DISPLAY_IDENTIFIER, da.display_name, out value))
			{
				measurement.DisplayIdentifier = value;
			}

			// [READ_WRITE]
			measurement.Writable = ExistsElement(block, da.READ_WRITE);

			// [FORMAT {STRING}]
			if (GetBlockedString(block, da.FORMAT, da.FormatString, out value))
			{
				measurement.Format = value;
			}

			// [ARRAY_SIZE {INT}]
			if (GetBlockedInteger(block, da.ARRAY_SIZE, da.Number_, out intValue))
			{
				measurement.ArraySize = (Int16)intValue;
			}

			// [BIT_MASK {HEX}]
			if (GetBlockedInteger(block, da.BIT_MASK, da.Mask, out intValue))
			{
				measurement.BitMask = intValue;
			}

			// [BIT_OPERATION BitOperation]
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			// The nested BitOperation block never makes ReadBitOperation return null, so whenever
			// the keyword is present, a BitOperation object is stored.
			if (GetBlock(block, da.BIT_OPERATION, out childBlock))
			{
				measurement.BitOperation = ReadBitOperation(childBlock, da);
			}

			// [BYTE_ORDER {ENUM [MSB_LAST, MSB_FIRST, MSB_FIRST_MOTOROLA, MSB_LAST_INTEL]}]
			if (GetBlockedEnum(block, da.BYTE_ORDER, da.ByteOrder, ByteOrdersTranslator.Default, out enumValue))
			{
				measurement.ByteOrder = (ByteOrders)enumValue;
			}
			else if (Module.Common != null)
			{
				// Adapt common settings.
				measurement.ByteOrder = Module.Common.ByteOrder;
			}

			// [MAX_REFRESH {MaxRefresh}]
			if (GetBlock(block, da.MAX_REFRESH, out childBlock))
			{
				measurement.MaxRefresh = ReadMaxRefresh(childBlock, da);
			}

			// [VIRTUAL {IDENT}]
			if (GetBlockedIdentArray(block, da.VIRTUAL, da.MeasuringChannel, out values))
			{
				foreach (String name in values)
				{
					measurement.Virtuals.Add(name);
				}
			}

			// [FUNCTION_LIST {IDENT}]
			if (GetBlockedIdentArray(block, da.FUNCTION_LIST, da.Name, out values))
			{
				foreach (String name in values)
				{
					measurement.Functions.Add(name);
				}
			}

			// [ECU_ADDRESS {ULONG}]
			if (GetBlockedInteger(block, da.ECU_ADDRESS, da.Address, out intValue))
			{
				measurement.EcuAddress = intValue;
			}

			// [ERROR_MASK {HEX}]
			if (GetBlockedInteger(block, da.ERROR_MASK, da.Mask, out intValue))
			{
				measurement.ErrorMask = intValue;
			}

			// [REF_MEMORY_SEGMENT {IDENT}]
			if (GetBlockedIdent(block, da.REF_MEMORY_SEGMENT, da.Name, out value))
			{
				measurement.MemorySegment = value;
			}

			// [[ANNOTATION {Annotation}]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ANNOTATION);
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					measurement.Annotations.Add(annotation);
				}
			}

			// [IF_DATA]
			element = block.GetElementByKey(da.IF_DATA);
			// IF_DATA occurrences are merged into measurement.IfData; a failed occurrence only
			// warns.
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 index = 0; index < element.Count; index++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)index);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					if (!ReadIfData(childBlock, measurement.IfData))
					{
						OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
					}
				}
			}

			// [MATRIX_DIM {INT}]
			if (GetBlock(block, da.MATRIX_DIM, out childBlock))
			{
				measurement.MatrixDimension = ReadMatrixDimension(childBlock, da);
			}

			// [ECU_ADDRESS_EXTENSION {INT}]
			if (GetBlockedInteger(block, da.ECU_ADDRESS_EXTENSION, da.Extension, out intValue))
			{
				measurement.EcuAddressExtension = (Int16)intValue;
			}

			return measurement;
		}

		/// <summary>
		/// Reads the specified <see cref="CompuMethod"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CompuMethod ReadCompuMethod(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Compu methods need five mandatory fields; the formula, coefficient and reference
			// parts are optional.
			CompuMethod compuMethod = new CompuMethod();
			compuMethod.Module = Module;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			compuMethod.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			compuMethod.Description = value;

			// <CONVERSION_TYPE> + {ENUM [IDENTICAL, FORM, LINEAR, RAT_FUNC, TAB_INTP, TAB_NOINTP, TAB_VERB]}
			object enumValue;
			// The conversion type is assigned without the try/catch used for the tables.
			if (!GetEnum(block, da.ConversionType, ConversionTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.ConversionType);
				return null;
			}
			compuMethod.ConversionType = (ConversionTypes)enumValue;

			// <FORMAT> + {STRING}
			if (!GetString(block, da.Format_, out value))
			{
				OnMissingMandatoryField(block, da.Format_);
				return null;
			}
			compuMethod.Format = value;

			// <UNIT> + {STRING}
			if (!GetString(block, da.Unit_, out value))
			{
				OnMissingMandatoryField(block, da.Unit_);
				return null;
			}
			compuMethod.Unit = value;

			// ONLY FOR RAT_FUNC:
			// [FORMULA Formula]
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			// FORMULA, COEFFS, COMPU_TAB_REF and REF_UNIT are each read whenever present, whatever
			// the conversion type. A nested reader that fails stores null while the method is
			// kept.
			if (GetBlock(block, da.FORMULA, out childBlock))
			{
				compuMethod.Formula = ReadFormula(childBlock, da);
			}

			// [COEFFS a b c d e f]
			if (GetBlock(block, da.COEFFS, out childBlock))
			{
				compuMethod.Coefficients = ReadCoefficients(childBlock, da);
			}

			// [COMPU_TAB_REF {IDENT}]
			if (GetBlockedIdent(block, da.COMPU_TAB_REF, da.ConversionTable, out value))
			{
				compuMethod.ConversionTable = value;
			}

			// [REF_UNIT {IDENT}]
			if (GetBlockedString(block, da.REF_UNIT, da.Unit_, out value))
			{
				compuMethod.ReferenceUnit = value;
			}

			return compuMethod;
		}

		/// <summary>
		/// Reads the specified <see cref="VariantCriterion"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private VariantCriterion ReadVariantCriterion(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			VariantCriterion variantCriterion = new VariantCriterion();
			variantCriterion.Module = Module;

			// <NAME> + {IDENT}
			String value;
			// A criterion needs its name, its long identifier and its value list; the name becomes
			// its key in VariantCoding.Criterion.
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			variantCriterion.Name = value;

			// <LONG_IDENTIFIER> + {IDENT}
			if (!GetIdent(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			variantCriterion.Description = value;

			// NO_OF_VALUES + {STRING}
			String[] values;
			// The value list is mandatory, but an existing element with no entries still passes
			// and leaves Values empty.
			if (!GetStringArray(block, da.Value, out values))
			{
				OnMissingMandatoryField(block, da.Value);
				return null;
			}
			foreach (String v in values)
			{
				variantCriterion.Values.Add(v);
			}

			// [VAR_MEASUREMENT {IDENT}]
			if (GetBlockedIdent(block, da.VAR_MEASUREMENT, da.Name, out value))
			{
				variantCriterion.Measurement = value;
			}

			// [VAR_SELECTION_CHARACTERISTIC {IDENT}]
			if (GetBlockedIdent(block, da.VAR_SELECTION_CHARACTERISTIC, da.Name, out value))
			{
				variantCriterion.Characteristic = value;
			}

			return variantCriterion;
		}

		/// <summary>
		/// Reads the specified <see cref="VariantCharacteristic"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private VariantCharacteristic ReadVariantCharacteristic(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da, VariantCoding parent)
		{
			VariantCharacteristic variantCharacteristic = new VariantCharacteristic();
			variantCharacteristic.Module = Module;
			// Parent is set before any field is read, so even an object that is later abandoned
			// with null refers to its coding.
			variantCharacteristic.Parent = parent;

			// <NAME> + {IDENT}
			String value;
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			variantCharacteristic.Name = value;

			// <NUMBER_OF_CRITERION> + {INT}
			String[] values;
			// The criterion names are mandatory. They are resolved against the parent coding's
			// Criterion dictionary only in ValidateProject.
			if (!GetIdentArray(block, da.CriterionName, out values))
			{
				OnMissingMandatoryField(block, da.CriterionName);
				return null;
			}
			foreach (String v in values)
			{
				variantCharacteristic.Criterion.Add(v);
			}

			// [VAR_ADDRESS {ULONG}]
			Int32[] addresses;
			// VAR_ADDRESS is looked up with GetIntegerArray directly on this block, so absent
			// addresses just leave the list empty; each value is narrowed to Int32.
			if (GetIntegerArray(block, da.VAR_ADDRESS, out addresses))
			{
				foreach (Int32 intValue in addresses)
				{
					variantCharacteristic.Addresses.Add(intValue);
				}
			}

			return variantCharacteristic;
		}

		/// <summary>
		/// Reads the specified <see cref="Group"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Group ReadGroup(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			Group grp = new Group();
			grp.Module = Module;

			// <GROUP_NAME> + {IDENT}
			String value;
			// Groups use GroupName and GroupLongIdentifier instead of the Name and LongIdentifier
			// fields used by most readers.
			if (!GetIdent(block, da.GroupName, out value))
			{
				OnMissingMandatoryField(block, da.GroupName);
				return null;
			}
			grp.Name = value;

			// <GROUP_LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.GroupLongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.GroupLongIdentifier);
				return null;
			}
			grp.Description = value;

			// [[ANNOTATION {Annotation}]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ANNOTATION);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					grp.Annotations.Add(annotation);
				}
			}

			// [ROOT]
			grp.Root = ExistsElement(block, da.ROOT);

			// [REF_CHARACTERISTIC {IDENT}]
			String[] values;
			// Each reference list is optional. An absent list leaves its collection empty, and the
			// names are only checked later by ValidateProject.
			if (GetBlockedIdentArray(block, da.REF_CHARACTERISTIC, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					grp.Characteristics.Add(name);
				}
			}

			// [REF_MEASUREMENT {IDENT}]
			if (GetBlockedIdentArray(block, da.REF_MEASUREMENT, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					grp.Measurements.Add(name);
				}
			}

			// [FUNCTION_LIST {IDENT}]
			if (GetBlockedIdentArray(block, da.FUNCTION_LIST, da.Name, out values))
			{
				foreach (String name in values)
				{
					grp.Functions.Add(name);
				}
			}

			// [SUB_GROUP {IDENT}]
			if (GetBlockedIdentArray(block, da.SUB_GROUP, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					grp.SubGroups.Add(name);
				}
			}

			return grp;
		}

		/// <summary>
		/// Reads the specified <see cref="Function"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Function ReadFunction(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			Function function = new Function();
			function.Module = Module;

			// <NAME> + {IDENT}
			String value;
			// Functions need only a name and a long identifier; all reference lists are optional.
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			function.Name = value;

			// <LONG_IDENTIFIER> + {STRING}
			if (!GetString(block, da.LongIdentifier, out value))
			{
				OnMissingMandatoryField(block, da.LongIdentifier);
				return null;
			}
			function.Description = value;

			// [[ANNOTATION {Annotation}]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.ANNOTATION);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					Annotation annotation = ReadAnnotation(childBlock, da);
					if (annotation == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// Multiple annotations are allowed.

					function.Annotations.Add(annotation);
				}
			}

			// [DEF_CHARACTERISTIC {IDENT}]
			String[] values;
			// Defined and referenced characteristics may name either a characteristic or an
			// axis-points object, which ValidateProject allows through
			// CheckCharacteristicAndAxisPoint.
			if (GetBlockedIdentArray(block, da.DEF_CHARACTERISTIC, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.DefineCharacteristics.Add(name);
				}
			}

			// [REF_CHARACTERISTIC {IDENT}]
			if (GetBlockedIdentArray(block, da.REF_CHARACTERISTIC, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.ReferenceCharacteristics.Add(name);
				}
			}

			// [IN_MEASUREMENT {IDENT}]
			if (GetBlockedIdentArray(block, da.IN_MEASUREMENT, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.InMeasurements.Add(name);
				}
			}

			// [OUT_MEASUREMENT {IDENT}]
			if (GetBlockedIdentArray(block, da.OUT_MEASUREMENT, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.OutMeasurements.Add(name);
				}
			}

			// [LOC_MEASUREMENT {IDENT}]
			if (GetBlockedIdentArray(block, da.LOC_MEASUREMENT, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.LocalMeasurements.Add(name);
				}
			}

			// [SUB_FUNCTION {IDENT}]
			if (GetBlockedIdentArray(block, da.SUB_FUNCTION, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					function.SubFunctions.Add(name);
				}
			}

			// [VERSION {STRING}]
			if (GetBlockedString(block, da.VERSION, da.VersionIdentifier, out value))
			{
				function.Version = value;
			}

			return function;
		}

		/// <summary>
		/// Reads the specified <see cref="UserRights"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private UserRights ReadUserRights(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			UserRights rights = new UserRights();
			rights.Module = Module;

			// <NAME> + {IDENT}
			String value;
			// The NAME ident is stored as UserLevelId rather than as a Name, and user rights are
			// kept in a list, so no uniqueness is required.
			if (!GetIdent(block, da.Name, out value))
			{
				OnMissingMandatoryField(block, da.Name);
				return null;
			}
			rights.UserLevelId = value;

			// [REF_GROUP {IDENT}]
			String[] values;
			// REF_GROUP names are read as strings from the Identifier sub-field.
			if (GetBlockedStringArray(block, da.REF_GROUP, da.Identifier, out values))
			{
				foreach (String name in values)
				{
					rights.Groups.Add(name);
				}
			}

			// [READ_ONLY]
			rights.ReadOnly = ExistsElement(block, da.READ_ONLY);

			return rights;
		}
		/// <summary>
		/// Reads the specified <see cref="AddressMapping"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private AddressMapping ReadAddressMapping(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			AddressMapping am = new AddressMapping();
			am.Module = Module;

			// <Orig_Address> + {INT}
			Int32 value;
			// All three integers are mandatory and each is narrowed to Int32 by the unchecked cast
			// in GetInteger.
			if (!GetInteger(block, da.Orig_Address, out value))
			{
				OnMissingMandatoryField(block, da.Orig_Address);
				return null;
			}
			am.OriginAddress = value;

			// <Mapping_Address> + {INT}
			if (!GetInteger(block, da.Mapping_Address, out value))
			{
				OnMissingMandatoryField(block, da.Mapping_Address);
				return null;
			}
			am.MappingAddress = value;

			// <Length> + {INT}
			if (!GetInteger(block, da.Length, out value))
			{
				OnMissingMandatoryField(block, da.Length);
				return null;
			}
			am.Length = value;

			return am;
		}

		/// <summary>
		/// Reads the specified <see cref="Annotation"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Annotation ReadAnnotation(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			// Every part of an annotation is optional, so this reader never returns null and an
			// ANNOTATION block always produces an object.
			Annotation annotation = new Annotation();
			annotation.Module = Module;

			// [ANNOTATION_LABEL {STRING}]
			String value;
			// A missing label or origin leaves that property at the Annotation default.
			if (GetBlockedString(block, da.ANNOTATION_LABEL, da.label, out value))
			{
				annotation.Label = value;
			}

			// [ANNOTATION_ORIGIN {STRING}]
			if (GetBlockedString(block, da.ANNOTATION_ORIGIN, da.origin, out value))
			{
				annotation.Origin = value;
			}

			// [ANNOTATION_TEXT {STRING}]
			String[] values;
			// ANNOTATION_TEXT lines are read as separate strings from the annotation_text_
			// sub-field.
			if (GetBlockedStringArray(block, da.ANNOTATION_TEXT, da.annotation_text_, out values))
			{
				// Text is first reset to empty and then the lines are appended with no separator,
				// so lines "ab" and "cd" give "abcd". Text is touched only when ANNOTATION_TEXT
				// exists.
				annotation.Text = String.Empty;
				foreach (String text in values)
				{
					annotation.Text += text;
				}
			}

			return annotation;
		}

		/// <summary>
		/// Reads the specified <see cref="AxisPointsLayout"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private AxisPointsLayout ReadAxisPointsLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			AxisPointsLayout layout = new AxisPointsLayout();
			layout.Module = Module;

			// <position> + {INT}
			Int32 intValue;
			// Position, datatype, index order and addressing are all mandatory; the first missing
			// one ends the read with null.
			if (!GetInteger(block, da.Position, out intValue))
			{
				OnMissingMandatoryField(block, da.Position);
				return null;
			}
			layout.Position = (Int16)intValue;

			// <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
			DataTypes dataType;
			if (!GetDataType(block, da.Datatype, out dataType))
			{
				OnMissingMandatoryField(block, da.Datatype);
				return null;
			}
			layout.DataType = dataType;

			// <indexIncr> + {ENUM [INDEX_INCR, INDEX_DECR]}
			object enumValue;
			// INDEX_INCR or INDEX_DECR text is mapped by IndexOrdersTranslator.
			if (!GetEnum(block, da.IndexIncr_, IndexOrdersTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.IndexIncr_);
				return null;
			}
			layout.IndexOrder = (IndexOrders)enumValue;

			// <addressing> + {ENUM [DIRECT, INDIRECT, STANDARD_ADDRESSING]}
			if (!GetEnum(block, da.Addressing, AddressTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.Addressing);
				return null;
			}
			layout.AddressType = (AddressTypes)enumValue;

			return layout;
		}

		/// <summary>
		/// Reads the specified <see cref="AxisRescaleLayout"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private AxisRescaleLayout ReadAxisRescaleLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			AxisRescaleLayout layout = new AxisRescaleLayout();
			layout.Module = Module;

			// <position> + {INT}
			Int32 intValue;
			if (!GetInteger(block, da.Position, out intValue))
			{
				OnMissingMandatoryField(block, da.Position);
				return null;
			}
			layout.Position = (Int16)intValue;
	
			// <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]} = UBYTE, UWORD, ULONG
			DataTypes dataType;
			if (!GetDataType(block, da.Datatype, out dataType))
			{
				OnMissingMandatoryField(block, da.Datatype);
				return null;
			}
			layout.DataType = dataType;
	
			// <maxNumberOfRescalePairs> + {INT}
			if (!GetInteger(block, da.MaxNumberOfRescalePairs, out intValue))
			{
				OnMissingMandatoryField(block, da.MaxNumberOfRescalePairs);
				return null;
			}
			layout.MaxNumberOfRescalePairs = (Int16)intValue;

			// <indexIncr> + {ENUM [INDEX_INCR, INDEX_DECR}]
			object enumValue;
			// The index order follows the same translator as in ReadAxisPointsLayout.
			if (!GetEnum(block, da.IndexIncr_, IndexOrdersTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.IndexIncr_);
				return null;
			}
			layout.IndexOrder = (IndexOrders)enumValue;

			// <addressing> + {ENUM [DIRECT, INDIRECT, STANDARD_ADDRESSING]}
			if (!GetEnum(block, da.Addressing, AddressTypesTranslator.Default, out enumValue))
			{
				OnMissingMandatoryField(block, da.Addressing);
				return null;
			}
			layout.AddressType = (AddressTypes)enumValue;

			return layout;
		}
		/// <summary>
		/// Reads the specified <see cref="BitOperation"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private BitOperation ReadBitOperation(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			BitOperation bitOperation = new BitOperation();
			bitOperation.Module = Module;

			// <LEFT_SHIFT> + {1-31}
			Int32 value;
			// LEFT_SHIFT and RIGHT_SHIFT are optional and independent. A missing shift keeps the
			// BitOperation default, and this reader never returns null.
			if (GetBlockedInteger(block, da.LEFT_SHIFT, da.bitcount, out value))
			{
				bitOperation.LeftShift = value;
			}

			// <RIGHT_SHIFT> + {1-31}
			if (GetBlockedInteger(block, da.RIGHT_SHIFT, da.bitcount, out value))
			{
				bitOperation.RightShift = value;
			}

			// [SIGN_EXTEND]
			bitOperation.SignExtend = ExistsElement(block, da.SIGN_EXTEND);

			return bitOperation;
		}
		/// <summary>
		/// Reads the specified <see cref="CalibrationMethod"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private CalibrationMethod ReadCalibrationMethod(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			CalibrationMethod cm = new CalibrationMethod();
			cm.Module = Module;

			// <Method_Name> + {STRING}
			String value;
			// The method name is read as a string and the version as an integer; both are
			// mandatory.
			if (!GetString(block, da.Method, out value))
			{
				OnMissingMandatoryField(block, da.Method);
				return null;
			}
			cm.Method = value;

			// <Method_Version> + {INT}
			Int32 intValue;
			if (!GetInteger(block, da.Version_, out intValue))
			{
				OnMissingMandatoryField(block, da.Version_);
				return null;
			}
			cm.Version = intValue;

			// [[CALIBRATION_HANDLE ...]]
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.CALIBRATION_HANDLE);
			global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
			if (!element.IsNULL && element.IsExisting)
			{
				for (Int32 n = 0; n < element.Count; n++)
				{
					childBlock = element.GetEmbeddedBlock((UInt32)n);
					if (childBlock.IsNULL)
					{
						OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
						continue;
					}

					// A handle whose HANDLE integers are missing returns null and is skipped with
					// a warning.
					CalibrationHandle subItem = ReadCalibrationHandle(childBlock, da);
					if (subItem == null)
					{
						OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
						continue;
					}
					// There can be multiple entries, there's no restriction.

					cm.Handles.Add(subItem);
				}
			}

			return cm;
		}

		/// <summary>
		/// Reads the specified <see cref="Coefficients"/>.
		/// </summary>
		/// <param name="block">The block to read.</param>
		/// <param name="da">The <see cref="ValreRex.ASAP2.Parser.DataAccess"/> instance.</param>
		/// <returns></returns>
		private Coefficients ReadCoefficients(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
		{
			Coefficients coefficients = new Coefficients();
			coefficients.Module = Module;

			// <a> + {FLOAT}
			Double value;
			// All six coefficients are required. A missing one makes this method return null, and
			// ReadCompuMethod then stores null Coefficients while keeping the compu method.
			if (!GetDouble(block, da.a, out value))
			{
				OnMissingMandatoryField(block, da.a);
				return null;
			}
			coefficients.A = value;

			// <b> + {FLOAT}
			if (!GetDouble(block, da.b, out value))
			{
				OnMissingMandatoryField(block, da.b);
				return null;
			}
			coefficients.B = value;

			// <c> + {FLOAT}
			if (!GetDouble(block, da.c, out value))
			{
				OnMissingMandatoryField(block, da.c);
				return null;
			}
			coefficients.C = value;

			// <d> + {FLOAT}
			if (!GetDouble(block, da.d, out value))
			{
				OnMissingMandatoryField(block, da.d);
				return null;
			}
			coefficients.D = value;

			// <e> + {FLOAT}
			if (!GetDouble(block, da.e, out value))
			{
				OnMissingMandatoryField(block, da.e);
				return null;
			}
			coefficients.E = value;

			// <f> + {FLOAT}
			if (!GetDouble(block, da.f, out value))
			{
				OnMissingMandatoryField(block, da.f);
				return null;
			}
			coefficients.F = value;

			return coefficients;
		}
		/// <summary>
		/// Gets a list of pathes to search for next included files.
		/// </summary>
		public StringCollection SearchPaths
		{
			// Returns the live collection, so callers add paths to it rather than assigning a new
			// one.
			get { return mSearchPaths; }
		}

		/// <summary>
		/// Skip A2ML blocks ('true') to increase performance.
		/// </summary>
		public Boolean SkipA2MLBlock
		{
			// Forwarded to the parser's SkipA2MLBlock call at the next Parse.
			get { return mSkipA2MLBlock; }
			set { mSkipA2MLBlock = value; }
		}

		/// <summary>
		/// Skip IfData blocks ('true') to increase performance.
		/// </summary>
		public Boolean SkipIfDataBlocks
		{
			// When true, the parser is told to skip IF_DATA blocks before parsing. The readers
			// still look up IF_DATA and simply store whatever the parser returns.
			get { return mSkipIfDataBlocks; }
			set { mSkipIfDataBlocks = value; }
		}

		/// <summary>
		/// Ignore block errors ('true') to increase compatibility.
		/// </summary>
		public Boolean IgnoreBlockErrors
		{
			// Forwarded to the parser's IgnoreBlockErrors call at the next Parse.
			get { return mIgnoreBlockErrors; }
			set { mIgnoreBlockErrors = value; }
		}

		/// <summary>
		/// Strings containing CrLf sequences ('true').
		/// </summary>
		public Boolean AllowCrLfInStrings
		{
			// Forwarded to the parser's AllowCrLfInStrings call at the next Parse.
			get { return mAllowCrLfInStrings; }
			set { mAllowCrLfInStrings = value; }
		}

		/// <summary>
		/// If set to <c>true</c> the A2L project structure will be validated after the parsing.
		/// </summary>
		/// <value>
		///   <c>true</c> if A2L project structure will be validated; otherwise, <c>false</c>.
		/// </value>
		public Boolean ValidateA2L
		{
			// Only consulted by Parse after a project has been read.
			get { return mValidateA2L; }
			set { mValidateA2L = value; }
		}

		/// <summary>
		/// Parses the specified A2L file.
		/// </summary>
		/// <param name="file">The A2L file.</param>
		/// <returns></returns>
		public Project Parse(String file)
		{
			// new FileInfo throws for a null or empty path, so that case fails here before the
			// other overload's null check is reached.
			return Parse(new FileInfo(file));
		}

		/// <summary>
		/// Parses the specified A2L file.
		/// </summary>
		/// <param name="fileInfo">The <see cref="FileInfo"/> of the A2L file.</param>
		/// <returns></returns>
		public Project Parse(FileInfo fileInfo)
		{
			// A null FileInfo is rejected before ErrorOccured is reset or a parser is created.
			if (fileInfo == null) { throw new ArgumentNullException("fileInfo"); }

			// ErrorOccured is reset for every call, so an error from an earlier parse on this
			// instance does not make this one return null.
			ErrorOccured = false;

			global::ValreRex.ASAP2.Parser.Asap2Parser parser = new global::ValreRex.ASAP2.Parser.Asap2Parser();
			// The key constant is set and checked before any configuration. Without a valid
			// license, a LicenseException is thrown instead of returning null.
			parser.SetKey(strLK);
			if (!parser.IsLicensed(false))
			{
				throw new LicenseException(parser.GetType(), parser, "No valid license for ValreRex parser.");
			}
			global::ValreRex.ASAP2.Parser.DataAccess da;

			// Search paths are added in collection order.
			foreach (String searchPath in mSearchPaths)
			{
				parser.AddSearchPath(searchPath);
			}

			// The four option properties are applied to the parser just before parsing, using the
			// values they hold at this moment.
			parser.SkipA2MLBlock(mSkipA2MLBlock);
			parser.SkipIfDataBlocks(mSkipIfDataBlocks);
			parser.IgnoreBlockErrors(mIgnoreBlockErrors);
			parser.AllowCrLfInStrings(mAllowCrLfInStrings);
			// Handlers are attached only around the ParseFile call and detached in finally, so
			// they are removed whether parsing returns or throws.
			parser.OnError += Parser_OnError;
			parser.OnProgress += Parser_OnProgress;

			try
			{
				// ParseFile returns the DataAccess whose RootBlock and symbol members every reader
				// below uses to look up elements.
				da = parser.ParseFile(fileInfo.FullName);
			}
			catch (Exception ex)
			{
				// Any exception from ParseFile is reported with its full text through OnError, and
				// Parse returns null without reading anything.
				OnError(ex.ToString());
				return null;
			}
			finally
			{
				parser.OnError -= Parser_OnError;
				parser.OnProgress -= Parser_OnProgress;
			}

			// A file without a PROJECT element returns null here without any message.
			global::ValreRex.ASAP2.Parser.Asap2Element e = da.RootBlock.GetElementByKey(da.PROJECT);
			if (e.IsNULL || !e.IsExisting)
			{
				return null;
			}

			Project project = null;
			global::ValreRex.ASAP2.Parser.Asap2Block block;
			// GetBlock additionally requires exactly one PROJECT occurrence. With more than one,
			// it warns and this branch reports that the file has no project.
			if (GetBlock(da.RootBlock, da.PROJECT, out block))
			{
				project = ReadProject(block, da); // This is the main method which creates all objects.
				if (project != null)
				{
					// FullyStructured is set only on a project that ReadProject built.
					project.FullyStructured = true;

					// Validation runs before CalculateProject, on the dictionaries exactly as
					// ReadModule filled them.
					if (mValidateA2L)
					{
						ValidateProject(project);
					}

					// CalculateProject needs the characteristics and axis descriptions read above.
					// It mutates the modules by filling SharedAddresses and computing fixed axes.
					CalculateProject(project);
				}
			}
			else
			{
				OnInformation("The file doesn't contain a project.");
			}

			// The parser is disposed only after ReadProject has finished with the DataAccess it
			// returned.
			parser.Dispose();

			// When ErrorOccured is set at this point, the built project is discarded and null is
			// returned.
			if (ErrorOccured)
			{
				return null;
			}

			return project;
		}

		/// <summary>
		/// Performes some calculation tasks on the project.
		/// </summary>
		/// <param name="project">The project to calculate.</param>
		private void CalculateProject(Project project)
		{
			// For each characteristic, the module's SharedAddresses map gets a list under that
			// characteristic's stored address, created on first use. Two characteristics at
			// address 0x1000 end up in one list of two, in the dictionary's enumeration order.
			foreach (Module module in project.Modules.Values)
			{
				foreach (Characteristic ch in module.Characteristics.Values)
				{
					List<Characteristic> list;
					if (!module.SharedAddresses.TryGetValue(ch.Address, out list))
					{
						list = new List<Characteristic>();
						module.SharedAddresses.Add(ch.Address, list);
					}
					list.Add(ch);

					// Perform calculation tasks for the axis descriptions.
					if (ch.XAxisDescription != null)
					{
						ch.XAxisDescription.CalculateFixedAxis();
					}
					if (ch.YAxisDescription != null)
					{
						ch.YAxisDescription.CalculateFixedAxis();
					}
				}
			}
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="project">The project.</param>
		private void ValidateProject(Project project)
		{
			// Each name reference is checked only against the dictionaries of the module that
			// holds it. Each check helper skips empty names and reports a missing target through
			// OnError, naming the object kind and the name.
			foreach (Module module in project.Modules.Values)
			{
				foreach (Characteristic ch in module.Characteristics.Values)
				{
					foreach (String mapName in ch.Maps)
					{
						CheckCharacteristic(module, mapName);
					}
					foreach (String functionName in ch.Functions)
					{
						CheckFunction(module, functionName);
					}
					if (ch.DependentCharacteristic != null)
					{
						foreach (String mapName in ch.DependentCharacteristic.Characteristics)
						{
							CheckCharacteristic(module, mapName);
						}
					}
					if (ch.VirtualCharacteristic != null)
					{
						foreach (String mapName in ch.VirtualCharacteristic.Characteristics)
						{
							CheckCharacteristic(module, mapName);
						}
					}
					if (ch.XAxisDescription != null)
					{
						// Both axes check the same four references. InputQuantity may be the
						// NO_INPUT_QUANTITY keyword and Conversion may be NO_COMPU_METHOD, because
						// the check calls pass true.
						CheckCharacteristic(module, ch.XAxisDescription.CurveAxisReference);
						CheckAxisPoint(module, ch.XAxisDescription.AxisPointsReference);
						CheckMeasurement(module, ch.XAxisDescription.InputQuantity, true);
						CheckCompuMethod(module, ch.XAxisDescription.Conversion, true);
					}
					if (ch.YAxisDescription != null)
					{
						CheckCharacteristic(module, ch.YAxisDescription.CurveAxisReference);
						CheckAxisPoint(module, ch.YAxisDescription.AxisPointsReference);
						CheckMeasurement(module, ch.YAxisDescription.InputQuantity, true);
						CheckCompuMethod(module, ch.YAxisDescription.Conversion, true);
					}
					// ComparisionQuantity is checked without the NO_INPUT_QUANTITY exception.
					CheckMeasurement(module, ch.ComparisionQuantity);
					CheckCompuMethod(module, ch.Conversion, true);
					CheckRecordLayout(module, ch.Deposit);
					CheckMemorySegment(module, ch.MemorySegment);
				}

				// Axis-points objects are checked for functions, input quantity, conversion,
				// record layout and memory segment, in the same way as characteristics.
				foreach (AxisPoints axisPoints in module.AxisPoints.Values)
				{
					foreach (String functionName in axisPoints.Functions)
					{
						CheckFunction(module, functionName);
					}
					CheckMeasurement(module, axisPoints.InputQuantity, true);
					CheckCompuMethod(module, axisPoints.Conversion, true);
					CheckRecordLayout(module, axisPoints.Deposit);
					CheckMemorySegment(module, axisPoints.MemorySegment);
				}

				foreach (Measurement measurement in module.Measurements.Values)
				{
					// Virtual channels and functions of measurements are checked by name, followed
					// by the conversion and memory segment.
					foreach (String virt in measurement.Virtuals)
					{
						CheckMeasurement(module, virt);
					}
					foreach (String functionName in measurement.Functions)
					{
						CheckFunction(module, functionName);
					}
					CheckCompuMethod(module, measurement.Conversion, true);
					CheckMemorySegment(module, measurement.MemorySegment);
				}

				// A compu method's COMPU_TAB_REF may name any of the three table kinds, which
				// CheckCompuTab searches in turn.
				foreach (CompuMethod compuMethod in module.ConversionMethods.Values)
				{
					CheckCompuTab(module, compuMethod.ConversionTable);
					CheckUnit(module, compuMethod.ReferenceUnit);
				}

				// Frame measurement lists are checked without the NO_INPUT_QUANTITY exception.
				foreach (Frame frame in module.Frames.Values)
				{
					foreach (String measurementName in frame.Measurements)
					{
						CheckMeasurement(module, measurementName);
					}
				}

				foreach (Function function in module.Functions.Values)
				{
					// Function characteristic lists may name characteristics or axis-points
					// objects, while measurement lists must name measurements.
					foreach (String characteristicName in function.DefineCharacteristics)
					{
						CheckCharacteristicAndAxisPoint(module, characteristicName);
					}
					foreach (String characteristicName in function.ReferenceCharacteristics)
					{
						CheckCharacteristicAndAxisPoint(module, characteristicName);
					}
					foreach (String measurementName in function.OutMeasurements)
					{
						CheckMeasurement(module, measurementName);
					}
					foreach (String measurementName in function.LocalMeasurements)
					{
						CheckMeasurement(module, measurementName);
					}
					foreach (String measurementName in function.InMeasurements)
					{
						CheckMeasurement(module, measurementName);
					}
					foreach (String functionName in function.SubFunctions)
					{
						CheckFunction(module, functionName);
					}
				}

				// Groups are checked the same way, and sub-groups must exist as groups in the same
				// module.
				foreach (Group grp in module.Groups.Values)
				{
					foreach (String characteristicName in grp.Characteristics)
					{
						CheckCharacteristicAndAxisPoint(module, characteristicName);
					}
					foreach (String measurementName in grp.Measurements)
					{
						CheckMeasurement(module, measurementName);
					}
					foreach (String functionName in grp.Functions)
					{
						CheckFunction(module, functionName);
					}
					foreach (String groupName in grp.SubGroups)
					{
						CheckGroup(module, groupName);
					}
				}

				// Criterion names of variant characteristics are resolved within their own coding,
				// because VariantCoding keeps criteria by name while the module does not.
				foreach (VariantCoding coding in module.VariantCodings)
				{
					foreach (VariantCriterion criterion in coding.Criterion.Values)
					{
						CheckCharacteristic(module, criterion.Characteristic);
						CheckMeasurement(module, criterion.Measurement);
					}
					foreach (VariantCharacteristic variantCharacteristic in coding.Characteristics)
					{
						foreach (String criterionName in variantCharacteristic.Criterion)
						{
							CheckVariantCriterion(coding, criterionName);
						}
						// The variant characteristic's own name must exist as a characteristic or
						// an axis-points object.
						CheckCharacteristicAndAxisPoint(module, variantCharacteristic.Name);
					}
				}

				// Every group named by user rights must exist in the same module.
				foreach (UserRights rights in module.UserRights)
				{
					foreach (String groupName in rights.Groups)
					{
						CheckGroup(module, groupName);
					}
				}

				foreach (Unit unit in module.Units.Values)
				{
					CheckUnit(module, unit.ReferenceUnit);
				}

				// The standard record layout is checked only when MOD_COMMON was read.
				if (module.Common != null)
				{
					CheckRecordLayout(module, module.Common.StandardRecordLayout);
				}
			}
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckCharacteristic(Module module, String name)
		{
			// A null module or an empty name passes silently. Otherwise, a name missing from
			// Characteristics is reported with OnError.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			Characteristic obj;
			if (module.Characteristics.TryGetValue(name, out obj)) { return; }
			OnError("Characteristic '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckCharacteristicAndAxisPoint(Module module, String name)
		{
			// The name may refer to either a characteristic or an axis-points object; an error is
			// reported only when both lookups fail.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			Characteristic ch;
			if (module.Characteristics.TryGetValue(name, out ch)) { return; }
			AxisPoints ap;
			if (module.AxisPoints.TryGetValue(name, out ap)) { return; }
			OnError("Characteristic or AxisPoint '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckAxisPoint(Module module, String name)
		{
			// Names missing from the module's AxisPoints dictionary are reported as errors.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			AxisPoints obj;
			if (module.AxisPoints.TryGetValue(name, out obj)) { return; }
			OnError("AxisPoint '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name.</param>
		private void CheckMeasurement(Module module, String name)
		{
			// Plain measurement references do not accept the NO_INPUT_QUANTITY keyword.
			CheckMeasurement(module, name, false);
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name.</param>
		/// <param name="noInputQuantityCheck">if set to <c>true</c> [NO_INPUT_QUANTITY] is checked.</param>
		private void CheckMeasurement(Module module, String name, Boolean noInputQuantityCheck)
		{
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }
			// With the flag set, the exact text NO_INPUT_QUANTITY, compared ordinally and so
			// case-sensitively, counts as a valid reference to no measurement.
			if (noInputQuantityCheck)
			{
				if (String.CompareOrdinal("NO_INPUT_QUANTITY", name) == 0) { return; }
			}

			Measurement obj;
			if (module.Measurements.TryGetValue(name, out obj)) { return; }
			OnError("Measurement '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckCompuMethod(Module module, String name)
		{
			// Plain conversion references do not accept the NO_COMPU_METHOD keyword.
			CheckCompuMethod(module, name, false);
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		/// <param name="noCompuMethodCheck">if set to <c>true</c> [NO_COMPU_METHOD] is checked.</param>
		private void CheckCompuMethod(Module module, String name, Boolean noCompuMethodCheck)
		{
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }
			// With the flag set, the exact text NO_COMPU_METHOD, compared ordinally, is accepted
			// without a dictionary lookup.
			if (noCompuMethodCheck)
			{
				if (String.CompareOrdinal("NO_COMPU_METHOD", name) == 0) { return; }
			}

			CompuMethod obj;
			if (module.ConversionMethods.TryGetValue(name, out obj)) { return; }
			OnError("CompuMethod '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckCompuTab(Module module, String name)
		{
			// Searches the CompuTab, then the CompuVTab, then the CompuVTabRange dictionaries; a
			// hit in any of them is enough.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			CompuTab ct;
			if (module.ConversionTables.TryGetValue(name, out ct)) { return; }
			CompuVTab cvt;
			if (module.VerbalConversionTables.TryGetValue(name, out cvt)) { return; }
			CompuVTabRange cvtr;
			if (module.VerbalRangeConversionTables.TryGetValue(name, out cvtr)) { return; }
			OnError("CompuTab '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckFunction(Module module, String name)
		{
			// Function names are checked against the module's Functions dictionary.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			Function obj;
			if (module.Functions.TryGetValue(name, out obj)) { return; }
			OnError("Function '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckGroup(Module module, String name)
		{
			// Group names are checked against the module's Groups dictionary.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			Group obj;
			if (module.Groups.TryGetValue(name, out obj)) { return; }
			OnError("Group '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckRecordLayout(Module module, String name)
		{
			// Record layout names are checked against the module's RecordLayouts dictionary.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			RecordLayout obj;
			if (module.RecordLayouts.TryGetValue(name, out obj)) { return; }
			OnError("RecordLayout '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckUnit(Module module, String name)
		{
			// Unit names are checked against the module's Units dictionary.
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			Unit obj;
			if (module.Units.TryGetValue(name, out obj)) { return; }
			OnError("Unit '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="name">The name to check.</param>
		private void CheckMemorySegment(Module module, String name)
		{
			if (module == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }
			// Without MOD_PAR the module has no memory segments to compare against, so the
			// reference is accepted without a check.
			if (module.Par == null) { return; }

			MemorySegment obj;
			if (module.Par.MemorySegments.TryGetValue(name, out obj)) { return; }
			OnError("MemorySegment '" + name + "' not found!");
		}

		/// <summary>
		/// Checks the project.
		/// </summary>
		/// <param name="variantCoding">The <see cref="VariantCoding"/> instance.</param>
		/// <param name="name">The name to check.</param>
		private void CheckVariantCriterion(VariantCoding variantCoding, String name)
		{
			// Criterion names are looked up in the coding's own Criterion dictionary.
			if (variantCoding == null) { return; }
			if (String.IsNullOrEmpty(name)) { return; }

			VariantCriterion obj;
			if (variantCoding.Criterion.TryGetValue(name, out obj)) { return; }
			OnError("VariantCriterion '" + name + "' in VariantCoding not found!");
		}

		private bool Parser_OnError(string sPathName, uint dwLineNumber, uint dwColumn, global::ValreRex.ASAP2.Parser.MessageSeverity eSeverity, uint dwErrorNumber, string sErrorText)
		{
			// Maps the parser's severity onto the three reporting helpers with a message such as
			// "Error No. 12 Severity MS_Error (34, 5) text", where the pair is line and column.
			// Severities outside these three are dropped, and the path argument is not used.
			switch (eSeverity)
			{
				case global::ValreRex.ASAP2.Parser.MessageSeverity.MS_Error:
					// Parser errors use the OnError overload with false as its second argument,
					// while the reader errors in this class use the one-argument overload.
					OnError("Error No. " + dwErrorNumber.ToString(CultureInfo.CurrentCulture) + " Severity " + eSeverity.ToString() + " (" + dwLineNumber.ToString(CultureInfo.CurrentCulture) + ", " + dwColumn.ToString(CultureInfo.CurrentCulture) + ") " + sErrorText, false);
					break;

				case global::ValreRex.ASAP2.Parser.MessageSeverity.MS_Warning:
					OnWarning("Error No. " + dwErrorNumber.ToString(CultureInfo.CurrentCulture) + " Severity " + eSeverity.ToString() + " (" + dwLineNumber.ToString(CultureInfo.CurrentCulture) + ", " + dwColumn.ToString(CultureInfo.CurrentCulture) + ") " + sErrorText);
					break;

				case global::ValreRex.ASAP2.Parser.MessageSeverity.MS_Information:
					OnInformation("Error No. " + dwErrorNumber.ToString(CultureInfo.CurrentCulture) + " Severity " + eSeverity.ToString() + " (" + dwLineNumber.ToString(CultureInfo.CurrentCulture) + ", " + dwColumn.ToString(CultureInfo.CurrentCulture) + ") " + sErrorText);
					break;
			}

			// Returns false for every message.
			return false;
		}

		private bool Parser_OnProgress(string sPathName, uint dwLineNumber)
		{
			// Progress notifications are not used; the handler returns false for each one.
			return false;
		}

		private Boolean GetBlock(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out global::ValreRex.ASAP2.Parser.Asap2Block value)
		{
			// Succeeds only for exactly one occurrence holding a non-NULL embedded block. Zero or
			// several occurrences of an existing element warn with the count and fail, so a
			// duplicated optional keyword is dropped entirely. A missing element fails silently.
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				if (element.Count == 1)
				{
					value = element.GetEmbeddedBlock(0);
					if (!value.IsNULL)
					{
						return true;
					}
					OnWarning("Empty (skipped)", element);
				}
				else
				{
					OnWarning("Only one element was expected, but " + element.Count.ToString(CultureInfo.CurrentCulture) + " were found.", element);
				}
			}
			// On every failure the out block is the default value, which callers never use because
			// they test the Boolean first.
			value = default(global::ValreRex.ASAP2.Parser.Asap2Block);
			return false;
		}

		private Boolean GetBlockedIdent(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out String value)
		{
			// The block parameter is reused as the out target. Reassigning it only changes this
			// method's copy, so the caller's block is untouched.
			if (GetBlock(block, symbol, out block))
			{
				return GetIdent(block, subsymbol, out value);
			}
			value = null;
			return false;
		}

		private Boolean GetBlockedIdentArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out String[] value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetIdentArray(block, subsymbol, out value);
			}
			// A missing outer block gives an empty array, so callers can still enumerate the
			// result safely.
			value = new String[0];
			return false;
		}

		private Boolean GetIdentArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out String[] value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// Count may be zero, which gives an empty array and still returns true, so
				// mandatory list fields accept an empty list.
				value = new String[element.Count];
				for (uint n = 0; n < value.Length; n++)
				{
					value[n] = element.GetIdent(n).String;
				}
				return true;
			}
			value = new String[0];
			return false;
		}

		private Boolean GetIdent(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out String value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// Only the first ident is read, even if the element holds more.
				value = element.GetIdent(0).String;
				return true;
			}
			value = null;
			return false;
		}

		private Boolean GetBlockedString(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out String value)
		{
			// On failure value is null. The outer block must occur exactly once, as GetBlock
			// requires.
			if (GetBlock(block, symbol, out block))
			{
				return GetString(block, subsymbol, out value);
			}
			value = null;
			return false;
		}

		private Boolean GetString(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out String value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// Only the first string of the element is read.
				value = element.GetString(0);
				return true;
			}
			value = null;
			return false;
		}

		private Boolean GetBlockedStringArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out String[] value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetStringArray(block, subsymbol, out value);
			}
			value = new String[0];
			return false;
		}

		private Boolean GetStringArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out String[] value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				value = new String[element.Count];
				// One string per occurrence is read, in element order.
				for (uint n = 0; n < value.Length; n++)
				{
					value[n] = element.GetString(n);
				}
				return true;
			}
			value = new String[0];
			return false;
		}

		private Boolean GetBlockedInteger(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out Int32 value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetInteger(block, subsymbol, out value);
			}
			// Int32.MinValue is the failure value for every integer helper.
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetBlockedInteger(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, Type enumType, out Int32 value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetInteger(block, subsymbol, enumType, out value);
			}
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetInteger(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out Int32 value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// The parser's integer is narrowed with an unchecked cast, so 4294967295 becomes
				// -1 and 0x80000000 becomes Int32.MinValue, the same number used as the failure
				// value. Callers must therefore rely on the Boolean, not on the value.
				value = unchecked((Int32)element.GetInteger(0));
				return true;
			}
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetInteger(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, Type enumType, out Int32 value)
		{
			// A non-enum type or an undeclared number both end with false and Int32.MinValue.
			if (enumType.IsEnum)
			{
				global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
				if (!element.IsNULL && element.IsExisting)
				{
					value = unchecked((Int32)element.GetInteger(0));
					// Enum.IsDefined compares the narrowed number with the enum's declared values,
					// so for ScalingUnits any number not declared there fails.
					if (Enum.IsDefined(enumType, value))
					{
						return true;
					}
				}
			}
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetBlockedIntegerArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out Int32[] value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetIntegerArray(block, subsymbol, out value);
			}
			value = new Int32[0];
			return false;
		}

		private Boolean GetIntegerArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out Int32[] value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				value = new Int32[element.Count];
				for (uint n = 0; n < value.Length; n++)
				{
					// Each occurrence is narrowed to Int32 in the same unchecked way as
					// GetInteger.
					value[n] = unchecked((Int32)element.GetInteger(n));
				}
				return true;
			}
			value = new Int32[0];
			return false;
		}

		private Boolean GetBlockedDouble(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out Double value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetDouble(block, subsymbol, out value);
			}
			// NaN is the failure value for the double helpers.
			value = Double.NaN;
			return false;
		}

		private Boolean GetDouble(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out Double value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// Only the first real of the element is read.
				value = element.GetReal(0);
				return true;
			}
			value = Double.NaN;
			return false;
		}

		private Boolean GetDoubleAsInt(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out Int64 value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// A real is rounded by Convert.ToInt64 to the nearest integer with ties to even,
				// so 1.7 gives 2; an integer is taken as it is. Convert.ToInt64 throws
				// OverflowException for NaN or for values outside the Int64 range.
				value = element.Type.IsReal ? Convert.ToInt64(element.GetReal(0)) : element.GetInteger(0);
				return true;
			}
			// Int64.MinValue marks failure here.
			value = Int64.MinValue;
			return false;
		}

		private Boolean GetBlockedDoubleArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, out Double[] value)
		{
			if (GetBlock(block, symbol, out block))
			{
				return GetDoubleArray(block, subsymbol, out value);
			}
			value = new Double[0];
			return false;
		}

		private Boolean GetDoubleArray(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out Double[] value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				value = new Double[element.Count];
				for (uint n = 0; n < value.Length; n++)
				{
					// One real per occurrence is read, in element order; an existing element with
					// zero occurrences gives an empty array and true.
					value[n] = element.GetReal(n);
				}
				return true;
			}
			value = new Double[0];
			return false;
		}

		private Boolean GetBlockedEnum(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, Type enumType, out Int32 value)
		{
			// This overload and the one below check the enum by its number rather than by keyword
			// text, using enumType for the check.
			if (GetBlock(block, symbol, out block))
			{
				return GetEnum(block, subsymbol, enumType, out value);
			}
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetEnum(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, Type enumType, out Int32 value)
		{
			if (enumType.IsEnum)
			{
				global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
				if (!element.IsNULL && element.IsExisting)
				{
					// GetEnumValue returns the numeric value, which is narrowed to Int32 before
					// Enum.IsDefined checks it.
					value = unchecked((Int32)element.GetEnumValue(0));
					if (Enum.IsDefined(enumType, value))
					{
						return true;
					}
				}
			}
			value = Int32.MinValue;
			return false;
		}

		private Boolean GetBlockedEnum(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, global::ValreRex.ASAP2.Parser.Asap2Symbol subsymbol, EnumTranslator translator, out object value)
		{
			// The translator-based pair below maps keyword text to a model enum value boxed as
			// object; callers cast it to their enum type.
			if (GetBlock(block, symbol, out block))
			{
				return GetEnum(block, subsymbol, translator, out value);
			}
			value = null;
			return false;
		}

		private Boolean GetEnum(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, EnumTranslator translator, out Object value)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			if (!element.IsNULL && element.IsExisting)
			{
				// The keyword text is taken from the first ident of the element.
				String text = element.GetIdent(0).String;
				// Unknown text is reported as an error tied to the element and returns false, and
				// callers of mandatory fields follow with their own missing-field error.
				if (!translator.TryGetValue(text, out value))
				{
					OnError("Unknown value '" + text + "'.", element);
					return false;
				}
				return true;
			}
			value = null;
			return false;
		}

		private Boolean ExistsElement(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol)
		{
			global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(symbol);
			// A flag keyword counts as present only when it exists with a non-zero count.
			return (!element.IsNULL && element.IsExisting && (element.Count != 0));
		}

		private Boolean GetDataType(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol, out DataTypes dataType)
		{
			object intValue;
			// DataTypesTranslator maps the datatype keyword. On failure, "The datatype is not
			// supported." is reported against the block and ULong is set as the out value, which
			// callers ignore because they test the result.
			if (!GetEnum(block, symbol, DataTypesTranslator.Default, out intValue))
			{
				OnError("The datatype is not supported.", block);
				dataType = DataTypes.ULong;
				return false;
			}

			dataType = (DataTypes)intValue;
			return true;
		}

		private void OnInformation(String message)
		{
			// Wraps the text in EventArgs<String> for the base-class information helper.
			OnInformation(new EventArgs<String>(message));
		}

		private void OnInformation(String message, global::ValreRex.ASAP2.Parser.Asap2Block block)
		{
			// Prefixes the block's type name and line number, giving "<type> (Line No. 120):
			// message".
			OnInformation(block.Type.TypeName.ToString() + " (Line No. " + block.LineNumber.ToString(CultureInfo.CurrentCulture) + "): " + message);
		}

		private void OnInformation(String message, global::ValreRex.ASAP2.Parser.Asap2Element element)
		{
			// Uses the parent block's type and line, then the element's own type name, so the
			// message points at the keyword inside its block.
			OnInformation(element.Parent.Type.TypeName.ToString() + " (Line No. " + element.Parent.LineNumber.ToString(CultureInfo.CurrentCulture) + ") - " + element.Type.TypeName.ToString() + ": " + message);
		}

		private void OnWarning(String message)
		{
			// Wraps the text for the base-class warning helper.
			OnWarning(new EventArgs<String>(message));
		}

		private void OnWarning(String message, global::ValreRex.ASAP2.Parser.Asap2Block block)
		{
			// Adds the block's type and line as a prefix, like the information variant.
			OnWarning(block.Type.TypeName.ToString() + " (Line No. " + block.LineNumber.ToString(CultureInfo.CurrentCulture) + "): " + message);
		}

		private void OnWarning(String message, global::ValreRex.ASAP2.Parser.Asap2Element element)
		{
			// Adds the parent block's type and line and the element's type as a prefix, like the
			// information variant.
			OnWarning(element.Parent.Type.TypeName.ToString() + " (Line No. " + element.Parent.LineNumber.ToString(CultureInfo.CurrentCulture) + ") - " + element.Type.TypeName.ToString() + ": " + message);
		}

		private void OnError(String message)
		{
			// The one-argument form is used by every reader and validation message in this class.
			OnError(new EventArgs<String>(message));
		}

		private void OnError(String message, Boolean setErrorOccured)
		{
			// Passes setErrorOccured through to the base helper; Parser_OnError is the only caller
			// here.
			OnError(new EventArgs<String>(message), setErrorOccured);
		}

		private void OnError(String message, global::ValreRex.ASAP2.Parser.Asap2Block block)
		{
			// Prefixes the block's type and line before reporting the error.
			OnError(block.Type.TypeName.ToString() + " (Line No. " + block.LineNumber.ToString(CultureInfo.CurrentCulture) + "): " + message);
		}

		private void OnError(String message, global::ValreRex.ASAP2.Parser.Asap2Element element)
		{
			// Prefixes the parent block's type and line and the element's type, as used by GetEnum
			// and the table readers.
			OnError(element.Parent.Type.TypeName.ToString() + " (Line No. " + element.Parent.LineNumber.ToString(CultureInfo.CurrentCulture) + ") - " + element.Type.TypeName.ToString() + ": " + message);
		}

		/// <summary>
		/// Reports a missing mandatory field.
		/// </summary>
		/// <param name="block">The block that lacks the field.</param>
		/// <param name="symbol">The symbol of the missing field.</param>
		private void OnMissingMandatoryField(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.Asap2Symbol symbol)
		{
			// Builds "Missing mandatory field '<symbol>'." and reports it through the block
			// overload, so the message carries the block's type and line.
			OnError("Missing mandatory field '" + symbol.String + "'.", block);
		}
        /// <summary>
        /// Reads a distance operand layout from a position and a datatype; a missing one ends the
        /// read with null and ReadRecordLayout stores that null.
        /// </summary>
        private DistanceOperandLayout ReadDistanceOperandLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            DistanceOperandLayout layout = new DistanceOperandLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            // The position is narrowed to Int16 like the other layout positions.
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            return layout;
        }
        /// <summary>
        /// Reads extended limits, where both limits are mandatory doubles; on failure
        /// ReadCharacteristic, ReadAxisPoints or ReadAxisDescription stores null ExtendedLimits and
        /// keeps the object.
        /// </summary>
        private ExtendedLimits ReadExtendedLimits(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ExtendedLimits limits = new ExtendedLimits();
            limits.Module = Module;

            // <LowerLimit> + {FLOAT}
            Double doubleValue;
            if (!GetDouble(block, da.LowerLimit, out doubleValue))
            {
                OnMissingMandatoryField(block, da.LowerLimit);
                return null;
            }
            limits.LowerLimit = doubleValue;

            // <UpperLimit> + {FLOAT}
            if (!GetDouble(block, da.UpperLimit, out doubleValue))
            {
                OnMissingMandatoryField(block, da.UpperLimit);
                return null;
            }
            limits.UpperLimit = doubleValue;

            return limits;
        }
        /// <summary>
        /// Reads the offset, distance and axis-point count of a fixed axis; all three are mandatory
        /// and narrowed to Int16.
        /// </summary>
        private FixedAxisParDistance ReadFixedAxisParDistance(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            FixedAxisParDistance parD = new FixedAxisParDistance();
            parD.Module = Module;

            // <Offset> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Offset, out intValue))
            {
                OnMissingMandatoryField(block, da.Offset);
                return null;
            }
            parD.Offset = (Int16)intValue;

            // <Distance> + {INT}
            if (!GetInteger(block, da.Distance, out intValue))
            {
                OnMissingMandatoryField(block, da.Distance);
                return null;
            }
            parD.Distance = (Int16)intValue;

            // <Numberapo> + {INT}
            if (!GetInteger(block, da.Numberapo, out intValue))
            {
                OnMissingMandatoryField(block, da.Numberapo);
                return null;
            }
            // The count is stored as NumberOfAxisPoints, which CalculateFixedAxis can use later
            // through the axis description.
            parD.NumberOfAxisPoints = (Int16)intValue;

            return parD;
        }
        /// <summary>
        /// Reads the offset, shift and axis-point count of a fixed axis; all three are mandatory
        /// and narrowed to Int16.
        /// </summary>
        private FixedAxisParShift ReadFixedAxisParShift(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            FixedAxisParShift parS = new FixedAxisParShift();
            parS.Module = Module;

            // <Offset> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Offset, out intValue))
            {
                OnMissingMandatoryField(block, da.Offset);
                return null;
            }
            parS.Offset = (Int16)intValue;

            // <Shift> + {INT}
            if (!GetInteger(block, da.Shift, out intValue))
            {
                OnMissingMandatoryField(block, da.Shift);
                return null;
            }
            parS.Shift = (Int16)intValue;

            // <Numberapo> + {INT}
            if (!GetInteger(block, da.Numberapo, out intValue))
            {
                OnMissingMandatoryField(block, da.Numberapo);
                return null;
            }
            parS.NumberOfAxisPoints = (Int16)intValue;

            return parS;
        }
        /// <summary>
        /// Reads a formula: f(x) is mandatory, and the inverse g(x) comes from the optional
        /// FORMULA_INV block.
        /// </summary>
        private Formula ReadFormula(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            Formula formula = new Formula();
            formula.Module = Module;

            // <f(x)> + {STRING}
            String value;
            if (!GetString(block, da.f_x, out value))
            {
                OnMissingMandatoryField(block, da.f_x);
                return null;
            }
            formula.Value = value;

            // [FORMULA_INV {g(x)}]
            if (GetBlockedString(block, da.FORMULA_INV, da.g_x, out value))
            {
                formula.FormulaInverted = value;
            }

            return formula;
        }
        /// <summary>
        /// Reads the function values layout: position, datatype, index mode and address type are
        /// all mandatory, in that order.
        /// </summary>
        private FunctionValuesLayout ReadFunctionValuesLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            FunctionValuesLayout layout = new FunctionValuesLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            // <indexMode> + {ENUM [ALTERNATE_CURVES, ALTERNATE_WITH_X, ALTERNATE_WITH_Y, COLUMN_DIR, ROW_DIR]}
            object enumValue;
            // The index mode keyword is mapped by IndexModesTranslator.
            if (!GetEnum(block, da.IndexMode, IndexModesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.IndexIncr_);
                return null;
            }
            layout.IndexMode = (IndexModes)enumValue;

            // <addresstype> + {ENUM [DIRECT, INDIRECT, STANDARD_ADDRESSING]}
            if (!GetEnum(block, da.Addresstype, AddressTypesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.Addressing);
                return null;
            }
            layout.AddressType = (AddressTypes)enumValue;

            return layout;
        }

        /// <summary>
        /// Reads an identification layout made of a mandatory position and datatype.
        /// </summary>
        private IdentificationLayout ReadIdentificationLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            IdentificationLayout layout = new IdentificationLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            return layout;
        }
        /// <summary>
        /// Reads a matrix dimension; the x, y and z dimensions are each mandatory and narrowed to
        /// Int16.
        /// </summary>
        private MatrixDimension ReadMatrixDimension(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            MatrixDimension md = new MatrixDimension();
            md.Module = Module;

            // <xDim> + {INT}
            Int32 value;
            if (!GetInteger(block, da.xDim, out value))
            {
                OnMissingMandatoryField(block, da.xDim);
                return null;
            }
            md.XDimension = (Int16)value;

            // <yDim> + {INT}
            if (!GetInteger(block, da.yDim, out value))
            {
                OnMissingMandatoryField(block, da.yDim);
                return null;
            }
            md.YDimension = (Int16)value;

            // <zDim> + {INT}
            if (!GetInteger(block, da.zDim, out value))
            {
                OnMissingMandatoryField(block, da.zDim);
                return null;
            }
            md.ZDimension = (Int16)value;

            return md;
        }
        /// <summary>
        /// Reads a maximum refresh entry with a scaling unit and a rate, both mandatory.
        /// </summary>
        private MaxRefresh ReadMaxRefresh(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            MaxRefresh mr = new MaxRefresh();
            mr.Module = Module;

            // <SCALING_UNIT> + {ENUM [SECONDS, DWORDS, MILLISECONDS, BYTES, WORDS, DOUBLE_WORDS]}
            Int32 value;
            // The scaling unit gets the same declared-number check as in ReadFrame.
            if (!GetInteger(block, da.ScalingUnit, typeof(ScalingUnits), out value))
            {
                OnMissingMandatoryField(block, da.ScalingUnit);
                return null;
            }
            mr.ScalingUnit = (ScalingUnits)value;

            // <RATE> + {INT}
            if (!GetInteger(block, da.Rate, out value))
            {
                OnMissingMandatoryField(block, da.Rate);
                return null;
            }
            mr.Rate = value;

            return mr;
        }
        /// <summary>
        /// Reads a memory layout: program type, address, size and offsets are mandatory, and
        /// IF_DATA is optional.
        /// </summary>
        private MemoryLayout ReadMemoryLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            MemoryLayout ml = new MemoryLayout();
            ml.Module = Module;

            // <PrgType> + {ENUM [PRG_RAM, PRG_ROM, PRG_ROM_RESERVED, PRG_DATA, DATA, RESERVED]}
            Int32 value;
            object enumValue;
            if (!GetEnum(block, da.PrgType, MemoryLayoutProgramTypesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.PrgType);
                return null;
            }
            ml.ProgramType = (MemoryLayoutProgramTypes)enumValue;

            // <Address> + {ULONG}
            if (!GetInteger(block, da.Address, out value))
            {
                OnMissingMandatoryField(block, da.Address);
                return null;
            }
            ml.Address = value;

            // <Size> + {INT}
            if (!GetInteger(block, da.Size, out value))
            {
                OnMissingMandatoryField(block, da.Size);
                return null;
            }
            ml.Size = value;

            // NO_OF_OFFSETS + {INT}
            Int32[] values;
            // The offsets list is mandatory, but an existing empty list is accepted.
            if (!GetIntegerArray(block, da.Offset, out values))
            {
                OnMissingMandatoryField(block, da.Offset);
                return null;
            }
            foreach (Int32 v in values)
            {
                ml.Offsets.Add(v);
            }

            // [IF_DATA]
            global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.IF_DATA);
            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // IF_DATA occurrences are merged into ml.IfData; a failed occurrence only warns.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 index = 0; index < element.Count; index++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)index);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    if (!ReadIfData(childBlock, ml.IfData))
                    {
                        OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                    }
                }
            }

            return ml;
        }
        /// <summary>
        /// Reads a memory segment. It is keyed by name in ModulePar.MemorySegments, where
        /// CheckMemorySegment later looks references up.
        /// </summary>
        private MemorySegment ReadMemorySegment(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            MemorySegment ms = new MemorySegment();
            ms.Module = Module;

            // <NAME> + {IDENT}
            String value;
            if (!GetIdent(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            ms.Name = value;

            // <LONG_IDENTIFIER> + {STRING}
            if (!GetString(block, da.LongIdentifier, out value))
            {
                OnMissingMandatoryField(block, da.LongIdentifier);
                return null;
            }
            ms.Description = value;

            // <PrgType> + {ENUM [PRG_CODE, PRG_DATA, DATA, EXCLUDE_FROM_FLASH]}
            Int32 intValue;
            object enumValue;
            // Program type, memory type and attribute each use their own translator, and each is
            // mandatory.
            if (!GetEnum(block, da.PrgType, MemorySegmentProgramTypesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.PrgType);
                return null;
            }
            ms.ProgramType = (MemorySegmentProgramTypes)enumValue;

            // <MemoryType> + {ENUM [RAM, ROM, REGISTER, EEPROM, FLASH]}
            if (!GetEnum(block, da.MemoryType, MemoryTypesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.MemoryType);
                return null;
            }
            ms.MemoryType = (MemoryTypes)enumValue;

            // <Attribute> + {ENUM [INTERN, EXTERN]}
            if (!GetEnum(block, da.Attribute, MemorySegmentAttributesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.Attribute);
                return null;
            }
            ms.Attribute = (MemorySegmentAttributes)enumValue;

            // <Address> + {ULONG}
            if (!GetInteger(block, da.Address, out intValue))
            {
                OnMissingMandatoryField(block, da.Address);
                return null;
            }
            ms.Address = intValue;

            // <Size> + {INT}
            if (!GetInteger(block, da.Size, out intValue))
            {
                OnMissingMandatoryField(block, da.Size);
                return null;
            }
            ms.Size = intValue;

            // NO_OF_OFFSETS + {INT}
            Int32[] values;
            // The offsets list is mandatory and narrowed to Int32 values.
            if (!GetIntegerArray(block, da.Offset, out values))
            {
                OnMissingMandatoryField(block, da.Offset);
                return null;
            }
            foreach (Int32 v in values)
            {
                ms.Offsets.Add(v);
            }

            // [IF_DATA]
            global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.IF_DATA);
            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // IF_DATA occurrences are merged into ms.IfData.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 index = 0; index < element.Count; index++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)index);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    if (!ReadIfData(childBlock, ms.IfData))
                    {
                        OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                    }
                }
            }

            return ms;
        }

        /// <summary>
        /// Reads one module and all of its child collections.
        /// </summary>
        private Module ReadModule(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            Module module = new Module();

            // The new module becomes this.Module before any field is read, so even the MOD_PAR and
            // MOD_COMMON readers stamp it on their objects.
            this.Module = module;

            // <Modname> + {IDENT}
            String value;
            // A missing name returns null with this.Module still pointing at the partial module;
            // ReadProject resets it right after the call.
            if (!GetIdent(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            module.Name = value;

            // <Description> + {STRING}
            if (!GetString(block, da.LongIdentifier, out value))
            {
                OnMissingMandatoryField(block, da.LongIdentifier);
                return null;
            }
            module.Description = value;

            // [MOD_PAR {ModulePar}]
            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // MOD_PAR and MOD_COMMON are read before any child collection. The characteristic,
            // axis-points, measurement, axis-description and record-layout readers fall back to
            // Module.Common, so reading these later would drop those defaults.
            if (GetBlock(block, da.MOD_PAR, out childBlock))
            {
                module.Par = ReadModulePar(childBlock, da);
            }

            // [MOD_COMMON {ModuleCommon}]
            if (GetBlock(block, da.MOD_COMMON, out childBlock))
            {
                module.Common = ReadModuleCommon(childBlock, da);
            }

            // [IF_DATA]
            global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.IF_DATA);
            // Module-level IF_DATA occurrences are merged into module.IfData.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 index = 0; index < element.Count; index++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)index);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + index.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    if (!ReadIfData(childBlock, module.IfData))
                    {
                        OnWarning("Reading of no. '" + index.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                    }
                }
            }

            // [[CHARACTERISTIC {Characteristic}]]
            element = block.GetElementByKey(da.CHARACTERISTIC);
            // Named objects go into dictionaries keyed by name. A repeated name is reported as an
            // error and the later object is dropped, keeping the first.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Characteristic subItem = ReadCharacteristic(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Characteristics.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Characteristics.Add(subItem.Name, subItem);
                }
            }
            // [[AXIS_PTS {AxisPts}]]
            element = block.GetElementByKey(da.AXIS_PTS);
            // Axis points have their own dictionary, so an axis-points object may share a name
            // with a characteristic without a duplicate error.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    AxisPoints axisPoints = ReadAxisPoints(childBlock, da);
                    if (axisPoints == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.AxisPoints.ContainsKey(axisPoints.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.AxisPoints.Add(axisPoints.Name, axisPoints);
                }
            }

            // [[MEASUREMENT {Measurement}]]
            element = block.GetElementByKey(da.MEASUREMENT);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Measurement subItem = ReadMeasurement(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Measurements.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Measurements.Add(subItem.Name, subItem);
                }
            }

            // [[COMPU_METHOD {CompuMethod}]]
            element = block.GetElementByKey(da.COMPU_METHOD);
            // Compu methods are keyed by name in ConversionMethods, which CheckCompuMethod uses.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    CompuMethod subItem = ReadCompuMethod(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.ConversionMethods.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.ConversionMethods.Add(subItem.Name, subItem);
                }
            }
            // [[COMPU_TAB {CompuTab}]]
            element = block.GetElementByKey(da.COMPU_TAB);
            // The three table kinds live in separate dictionaries, each checked for duplicates
            // only against itself.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    CompuTab subItem = ReadCompuTab(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.ConversionTables.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.ConversionTables.Add(subItem.Name, subItem);
                }
            }
            // [[COMPU_VTAB {CompuVTab}]]
            element = block.GetElementByKey(da.COMPU_VTAB);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    CompuVTab subItem = ReadCompuVTab(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.VerbalConversionTables.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.VerbalConversionTables.Add(subItem.Name, subItem);
                }
            }
            // [[COMPU_VTAB_RANGE {CompuVTabRange}]]
            element = block.GetElementByKey(da.COMPU_VTAB_RANGE);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    CompuVTabRange subItem = ReadCompuVTabRange(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.VerbalRangeConversionTables.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.VerbalRangeConversionTables.Add(subItem.Name, subItem);
                }
            }
            // [[FUNCTION {Function}]]
            element = block.GetElementByKey(da.FUNCTION);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Function subItem = ReadFunction(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Functions.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Functions.Add(subItem.Name, subItem);
                }
            }
            // [[GROUP {Group}]]
            element = block.GetElementByKey(da.GROUP);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Group subItem = ReadGroup(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Groups.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Groups.Add(subItem.Name, subItem);
                }
            }
            // [[RECORD_LAYOUT {RecordLayout}]]
            element = block.GetElementByKey(da.RECORD_LAYOUT);
            // Record layouts read here take alignment defaults from module.Common, which is
            // already set at this point.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    RecordLayout subItem = ReadRecordLayout(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.RecordLayouts.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.RecordLayouts.Add(subItem.Name, subItem);
                }
            }
            // [[VARIANT_CODING {VariantCoding}]]
            element = block.GetElementByKey(da.VARIANT_CODING);
            // Variant codings and user rights are kept in lists, so repeated entries are all kept
            // in file order.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    VariantCoding variantCoding = ReadVariantCoding(childBlock, da);
                    if (variantCoding == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    // There can be multiple entries, there's no restriction.

                    module.VariantCodings.Add(variantCoding);
                }
            }
            // [[FRAME {Frame}]]
            element = block.GetElementByKey(da.FRAME);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Frame subItem = ReadFrame(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Frames.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Frames.Add(subItem.Name, subItem);
                }
            }
            // [[USER_RIGHTS {UserRights}]]
            element = block.GetElementByKey(da.USER_RIGHTS);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    UserRights userRights = ReadUserRights(childBlock, da);
                    if (userRights == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    // There can be multiple entries, there's no restriction.

                    module.UserRights.Add(userRights);
                }
            }

            // [[UNIT {Unit}]]
            element = block.GetElementByKey(da.UNIT);
            // Units are read last and keyed by name; unit references are only checked in
            // ValidateProject.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    Unit subItem = ReadUnit(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (module.Units.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    module.Units.Add(subItem.Name, subItem);
                }
            }

            // The module is returned even when some children failed; only a missing name or long
            // identifier returns null.
            return module;
        }

        /// <summary>
        /// Reads the MOD_COMMON defaults of a module; everything but the comment is optional.
        /// </summary>
        private ModuleCommon ReadModuleCommon(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ModuleCommon common = new ModuleCommon();
            common.Module = Module;

            // <Comment> + {STRING}
            String value;
            if (!GetString(block, da.Comment, out value))
            {
                OnMissingMandatoryField(block, da.Comment);
                return null;
            }
            common.Comment = value;

            // [S_REC_LAYOUT {IDENT}]
            if (GetBlockedIdent(block, da.S_REC_LAYOUT, da.Name, out value))
            {
                common.StandardRecordLayout = value;
            }

            // [DEPOSIT {ENUM [ABSOLUTE, DIFFERENCE]}]
            Int32 intValue;
            object enumValue;
            // Absent DEPOSIT or BYTE_ORDER keep the ModuleCommon defaults, which the other readers
            // then copy as fallbacks.
            if (GetBlockedEnum(block, da.DEPOSIT, da.Mode, DepositTypesTranslator.Default, out enumValue))
            {
                common.DepositType = (DepositTypes)enumValue;
            }

            // [BYTE_ORDER {ENUM [MSB_LAST, MSB_FIRST, MSB_FIRST_MOTOROLA, MSB_LAST_INTEL]}]
            if (GetBlockedEnum(block, da.BYTE_ORDER, da.ByteOrder, ByteOrdersTranslator.Default, out enumValue))
            {
                common.ByteOrder = (ByteOrders)enumValue;
            }

            // [DATA_SIZE {INT}]
            if (GetBlockedInteger(block, da.DATA_SIZE, da.Size, out intValue))
            {
                common.DataSize = (Int16)intValue;
            }

            // [ALIGNMENT_BYTE {INT}]
            if (GetBlockedInteger(block, da.ALIGNMENT_BYTE, da.AlignmentBorder, out intValue))
            {
                common.AlignmentByte = (Int16)intValue;
            }

            // [ALIGNMENT_WORD {INT}]
            if (GetBlockedInteger(block, da.ALIGNMENT_WORD, da.AlignmentBorder, out intValue))
            {
                common.AlignmentWord = (Int16)intValue;
            }

            // [ALIGNMENT_LONG {INT}]
            if (GetBlockedInteger(block, da.ALIGNMENT_LONG, da.AlignmentBorder, out intValue))
            {
                common.AlignmentLong = (Int16)intValue;
            }

            // [ALIGNMENT_FLOAT32_IEEE {INT}]
            if (GetBlockedInteger(block, da.ALIGNMENT_FLOAT32_IEEE, da.AlignmentBorder, out intValue))
            {
                common.AlignmentFloat32 = (Int16)intValue;
            }

            // [ALIGNMENT_FLOAT64_IEEE {INT}]
            if (GetBlockedInteger(block, da.ALIGNMENT_FLOAT64_IEEE, da.AlignmentBorder, out intValue))
            {
                common.AlignmentFloat64 = (Int16)intValue;
            }

            return common;
        }
        /// <summary>
        /// Reads MOD_PAR: a mandatory comment, optional descriptive strings and numbers, and lists
        /// of calibration methods, memory layouts, memory segments and system constants.
        /// </summary>
        private ModulePar ReadModulePar(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ModulePar par = new ModulePar();
            par.Module = Module;

            // <Comment> + {STRING}
            String value;
            if (!GetString(block, da.Comment, out value))
            {
                OnMissingMandatoryField(block, da.Comment);
                return null;
            }
            par.Comment = value;

            // [VERSION {STRING}]
            if (GetBlockedString(block, da.VERSION, da.VersionIdentifier, out value))
            {
                par.Version = value;
            }

            // [ADDR_EPK {ULONG}]
            Int32 intValue;
            // ADDR_EPK is narrowed to Int32 like other addresses.
            if (GetBlockedInteger(block, da.ADDR_EPK, da.Address, out intValue))
            {
                par.AddressEPK = intValue;
            }

            // [EPK {STRING}]
            if (GetBlockedString(block, da.EPK, da.Identifier, out value))
            {
                par.EPK = value;
            }

            // [SUPPLIER {STRING}]
            if (GetBlockedString(block, da.SUPPLIER, da.Manufacturer, out value))
            {
                par.Supplier = value;
            }

            // [CUSTOMER {STRING}]
            if (GetBlockedString(block, da.CUSTOMER, da.Customer_, out value))
            {
                par.Customer = value;
            }

            // [CUSTOMER_NO {STRING}]
            if (GetBlockedString(block, da.CUSTOMER_NO, da.Number_, out value))
            {
                par.CustomerNumber = value;
            }

            // [USER {STRING}]
            if (GetBlockedString(block, da.USER, da.UserName, out value))
            {
                par.User = value;
            }

            // [PHONE_NO {STRING}]
            if (GetBlockedString(block, da.PHONE_NO, da.Telnum, out value))
            {
                par.PhoneNumber = value;
            }

            // [ECU {STRING}]
            if (GetBlockedString(block, da.ECU, da.ControlUnit, out value))
            {
                par.ECU = value;
            }

            // [CPU_TYPE {STRING}]
            if (GetBlockedString(block, da.CPU_TYPE, da.CPU, out value))
            {
                par.CPUType = value;
            }

            // [NO_OF_INTERFACES {INT}]
            if (GetBlockedInteger(block, da.NO_OF_INTERFACES, da.Num, out intValue))
            {
                par.NumberOfInterfaces = (Int16)intValue;
            }

            // [ECU_CALIBRATION_OFFSET {LONG}]
            if (GetBlockedInteger(block, da.ECU_CALIBRATION_OFFSET, da.Offset, out intValue))
            {
                par.ECUCalibrationOffset = intValue;
            }

            // [[CALIBRATION_METHOD {CalibrationMethod}]]
            global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.CALIBRATION_METHOD);
            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // Calibration methods and memory layouts are lists, so repeats are kept.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    CalibrationMethod subItem = ReadCalibrationMethod(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    // There can be multiple entries, there's no restriction.

                    par.CalibrationMethods.Add(subItem);
                }
            }

            // [[MEMORY_LAYOUT {MemoryLayout}]]
            element = block.GetElementByKey(da.MEMORY_LAYOUT);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    MemoryLayout subItem = ReadMemoryLayout(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    // There can be multiple entries, there's no restriction.

                    par.MemoryLayouts.Add(subItem);
                }
            }

            // [[MEMORY_SEGMENT {MemorySegment}]]
            element = block.GetElementByKey(da.MEMORY_SEGMENT);
            // Memory segments and system constants are keyed by name; a repeated name is reported
            // and the later entry is dropped.
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    MemorySegment subItem = ReadMemorySegment(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (par.MemorySegments.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    par.MemorySegments.Add(subItem.Name, subItem);
                }
            }
            // [[SYSTEM_CONSTANT {SystemConstant}]]
            element = block.GetElementByKey(da.SYSTEM_CONSTANT);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    SystemConstant subItem = ReadSystemConstant(childBlock, da);
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (par.SystemConstants.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    par.SystemConstants.Add(subItem.Name, subItem);
                }
            }

            return par;
        }
        /// <summary>
        /// Reads a multiplex entry; start bit, data size and tag are all mandatory.
        /// </summary>
        private Multiplex ReadMultiplex(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            Multiplex bo = new Multiplex();
            bo.Module = Module;

            // <startbit> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Startbit, out intValue))
            {
                OnMissingMandatoryField(block, da.Startbit);
                return null;
            }
            // Start bit and data size are narrowed to Int16 while the tag stays Int32.
            bo.Startbit = (Int16)intValue;

            // <datasize> + {INT}
            if (!GetInteger(block, da.DataSize, out intValue))
            {
                OnMissingMandatoryField(block, da.DataSize);
                return null;
            }
            bo.DataSize = (Int16)intValue;

            // <tag> + {INT}
            if (!GetInteger(block, da.Tag, out intValue))
            {
                OnMissingMandatoryField(block, da.Tag);
                return null;
            }
            bo.Tag = intValue;

            return bo;
        }
        /// <summary>
        /// Reads the layout of an axis-point count from a mandatory position and datatype.
        /// </summary>
        private NumberOfAxisPointsLayout ReadNumberOfAxisPointsLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            NumberOfAxisPointsLayout layout = new NumberOfAxisPointsLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            return layout;
        }

        /// <summary>
        /// Reads an offset layout from a mandatory position and datatype.
        /// </summary>
        private OffsetLayout ReadOffsetLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            OffsetLayout offset = new OffsetLayout();
            offset.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            offset.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            offset.DataType = dataType;

            return offset;
        }

        /// <summary>
        /// Reads the project with its optional header and its modules; the project itself is not
        /// stamped with a module.
        /// </summary>
        private Project ReadProject(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            Project project = new Project();

            // <ProjectName> + {IDENT}
            String value;
            if (!GetIdent(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            project.Name = value;

            // <Description> + {STRING}
            if (!GetString(block, da.LongIdentifier, out value))
            {
                OnMissingMandatoryField(block, da.LongIdentifier);
                return null;
            }
            project.Description = value;

            // [HEADER {ProjectHeader}]
            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // A missing comment in HEADER stores a null header while the project is kept.
            if (GetBlock(block, da.HEADER, out childBlock))
            {
                project.Header = ReadProjectHeader(childBlock, da);
            }
            // [[MODULE {Module}]]
            global::ValreRex.ASAP2.Parser.Asap2Element element = block.GetElementByKey(da.MODULE);
            if (!element.IsNULL && element.IsExisting)
            {
                for (Int32 n = 0; n < element.Count; n++)
                {
                    childBlock = element.GetEmbeddedBlock((UInt32)n);
                    if (childBlock.IsNULL)
                    {
                        OnWarning("No. " + n.ToString(CultureInfo.CurrentCulture) + " is empty (skipped)", childBlock);
                        continue;
                    }

                    // ReadModule sets this.Module while it runs.
                    Module subItem = ReadModule(childBlock, da);
                    // this.Module is cleared after every module, successful or not, so no later
                    // reader sees a stale module.
                    this.Module = null;
                    if (subItem == null)
                    {
                        OnWarning("Reading of no. '" + n.ToString(CultureInfo.CurrentCulture) + "' failed.", childBlock);
                        continue;
                    }
                    else if (project.Modules.ContainsKey(subItem.Name))
                    {
                        OnError("Object with same name found.", childBlock);
                        continue;
                    }

                    project.Modules.Add(subItem.Name, subItem);
                }
            }
            return project;
        }
        /// <summary>
        /// Reads the project header: the comment is mandatory, and the version and project number
        /// are optional.
        /// </summary>
        private ProjectHeader ReadProjectHeader(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ProjectHeader header = new ProjectHeader();

            // <Comment> + {STRING}
            String value;
            if (!GetString(block, da.Comment, out value))
            {
                OnMissingMandatoryField(block, da.Comment);
                return null;
            }
            header.Comment = value;

            // [VERSION {STRING}]
            if (GetBlockedString(block, da.VERSION, da.VersionIdentifier, out value))
            {
                header.Version = value;
            }

            // [PROJECT_NO {IDENT}]
            if (GetBlockedIdent(block, da.PROJECT_NO, da.ProjectNumber, out value))
            {
                header.ProjectNumber = value;
            }

            return header;
        }

        /// <summary>
        /// Reads a record layout. Only the name is mandatory; each optional part is read by its own
        /// reader and stored even when that reader returns null.
        /// </summary>
        private RecordLayout ReadRecordLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            RecordLayout layout = new RecordLayout();
            layout.Module = Module;

            // <Name Value> + {IDENT}
            String value;
            if (!GetIdent(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            layout.Name = value;

            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // [FNC_VALUES {FunctionValuesLayout}]
            if (GetBlock(block, da.FNC_VALUES, out childBlock))
            {
                layout.FunctionValues = ReadFunctionValuesLayout(childBlock, da);
            }

            // [IDENTIFICATION {IdentificationLayout}]
            if (GetBlock(block, da.IDENTIFICATION, out childBlock))
            {
                layout.Identification = ReadIdentificationLayout(childBlock, da);
            }

            // [AXIS_PTS_X {AxisPointsLayout}]
            if (GetBlock(block, da.AXIS_PTS_X, out childBlock))
            {
                // AXIS_PTS_X, _Y and _Z use the same reader and fill separate properties.
                layout.AxisPointsX = ReadAxisPointsLayout(childBlock, da);
            }

            // [AXIS_PTS_Y {AxisPointsLayout}]
            if (GetBlock(block, da.AXIS_PTS_Y, out childBlock))
            {
                layout.AxisPointsY = ReadAxisPointsLayout(childBlock, da);
            }

            // [AXIS_PTS_Z {AxisPointsLayout}]
            if (GetBlock(block, da.AXIS_PTS_Z, out childBlock))
            {
                layout.AxisPointsZ = ReadAxisPointsLayout(childBlock, da);
            }

            // [AXIS_RESCALE_X {AxisRescaleLayout}]
            if (GetBlock(block, da.AXIS_RESCALE_X, out childBlock))
            {
                layout.AxisRescaleX = ReadAxisRescaleLayout(childBlock, da);
            }

            // [AXIS_RESCALE_Y {AxisRescaleLayout}]
            if (GetBlock(block, da.AXIS_RESCALE_Y, out childBlock))
            {
                layout.AxisRescaleY = ReadAxisRescaleLayout(childBlock, da);
            }

            // [AXIS_RESCALE_Z {AxisRescaleLayout}]
            if (GetBlock(block, da.AXIS_RESCALE_Z, out childBlock))
            {
                layout.AxisRescaleZ = ReadAxisRescaleLayout(childBlock, da);
            }

            // [NO_AXIS_PTS_X {NumberOfAxisPointsLayout}]
            if (GetBlock(block, da.NO_AXIS_PTS_X, out childBlock))
            {
                layout.NumberOfAxisPointsX = ReadNumberOfAxisPointsLayout(childBlock, da);
            }

            // [NO_AXIS_PTS_Y {NumberOfAxisPointsLayout}]
            if (GetBlock(block, da.NO_AXIS_PTS_Y, out childBlock))
            {
                layout.NumberOfAxisPointsY = ReadNumberOfAxisPointsLayout(childBlock, da);
            }

            // [NO_AXIS_PTS_Z {NumberOfAxisPointsLayout}]
            if (GetBlock(block, da.NO_AXIS_PTS_Z, out childBlock))
            {
                layout.NumberOfAxisPointsZ = ReadNumberOfAxisPointsLayout(childBlock, da);
            }

            // [NO_RESCALE_X {NumberOfRescaleLayout}]
            if (GetBlock(block, da.NO_RESCALE_X, out childBlock))
            {
                layout.NumberOfRescaleX = ReadNumberOfRescaleLayout(childBlock, da);
            }

            // [NO_RESCALE_Y {NumberOfRescaleLayout}]
            if (GetBlock(block, da.NO_RESCALE_Y, out childBlock))
            {
                layout.NumberOfRescaleY = ReadNumberOfRescaleLayout(childBlock, da);
            }

            // [NO_RESCALE_Z {NumberOfRescaleLayout}]
            if (GetBlock(block, da.NO_RESCALE_Z, out childBlock))
            {
                layout.NumberOfRescaleZ = ReadNumberOfRescaleLayout(childBlock, da);
            }

            // [FIX_NO_AXIS_PTS_X]
            Int32 intValue;
            // FIX_NO_AXIS_PTS values are narrowed to Int16 and stay at the defaults when absent.
            if (GetBlockedInteger(block, da.FIX_NO_AXIS_PTS_X, da.NumberOfAxisPoints, out intValue))
            {
                layout.FixedNumberOfAxisPointsX = (Int16)intValue;
            }

            // [FIX_NO_AXIS_PTS_Y]
            if (GetBlockedInteger(block, da.FIX_NO_AXIS_PTS_Y, da.NumberOfAxisPoints, out intValue))
            {
                layout.FixedNumberOfAxisPointsY = (Int16)intValue;
            }

            // [FIX_NO_AXIS_PTS_Z]
            if (GetBlockedInteger(block, da.FIX_NO_AXIS_PTS_Z, da.NumberOfAxisPoints, out intValue))
            {
                layout.FixedNumberOfAxisPointsZ = (Int16)intValue;
            }

            // [SRC_ADDR_X {SourceAddressLayout}]
            if (GetBlock(block, da.SRC_ADDR_X, out childBlock))
            {
                layout.SourceAddressX = ReadSourceAddressLayout(childBlock, da);
            }

            // [SRC_ADDR_Y {SourceAddressLayout}]
            if (GetBlock(block, da.SRC_ADDR_Y, out childBlock))
            {
                layout.SourceAddressY = ReadSourceAddressLayout(childBlock, da);
            }

            // [SRC_ADDR_Z {SourceAddressLayout}]
            if (GetBlock(block, da.SRC_ADDR_Z, out childBlock))
            {
                layout.SourceAddressZ = ReadSourceAddressLayout(childBlock, da);
            }

            // [RIP_ADDR_X {ResultOfInterpolationLayout}]
            if (GetBlock(block, da.RIP_ADDR_X, out childBlock))
            {
                layout.ResultOfInterpolationX = ReadResultOfInterpolationLayout(childBlock, da);
            }

            // [RIP_ADDR_Y {ResultOfInterpolationLayout}]
            if (GetBlock(block, da.RIP_ADDR_Y, out childBlock))
            {
                layout.ResultOfInterpolationY = ReadResultOfInterpolationLayout(childBlock, da);
            }

            // [RIP_ADDR_Z {ResultOfInterpolationLayout}]
            if (GetBlock(block, da.RIP_ADDR_Z, out childBlock))
            {
                layout.ResultOfInterpolationZ = ReadResultOfInterpolationLayout(childBlock, da);
            }

            // [RIP_ADDR_W {ResultOfInterpolationLayout}]
            if (GetBlock(block, da.RIP_ADDR_W, out childBlock))
            {
                layout.ResultOfInterpolationW = ReadResultOfInterpolationLayout(childBlock, da);
            }

            // [SHIFT_OP_X {ShiftOperandLayout}]
            if (GetBlock(block, da.SHIFT_OP_X, out childBlock))
            {
                layout.ShiftOperandX = ReadShiftOperandLayout(childBlock, da);
            }

            // [SHIFT_OP_Y {ShiftOperandLayout}]
            if (GetBlock(block, da.SHIFT_OP_Y, out childBlock))
            {
                layout.ShiftOperandY = ReadShiftOperandLayout(childBlock, da);
            }

            // [SHIFT_OP_Z {ShiftOperandLayout}]
            if (GetBlock(block, da.SHIFT_OP_Z, out childBlock))
            {
                layout.ShiftOperandZ = ReadShiftOperandLayout(childBlock, da);
            }

            // [OFFSET_X {OffsetLayout}]
            if (GetBlock(block, da.OFFSET_X, out childBlock))
            {
                layout.OffsetX = ReadOffsetLayout(childBlock, da);
            }

            // [OFFSET_Y {OffsetLayout}]
            if (GetBlock(block, da.OFFSET_Y, out childBlock))
            {
                layout.OffsetY = ReadOffsetLayout(childBlock, da);
            }

            // [OFFSET_Z {OffsetLayout}]
            if (GetBlock(block, da.OFFSET_Z, out childBlock))
            {
                layout.OffsetZ = ReadOffsetLayout(childBlock, da);
            }

            // [DIST_OP_X {DistanceOperandLayout}]
            if (GetBlock(block, da.DIST_OP_X, out childBlock))
            {
                layout.DistanceOperandX = ReadDistanceOperandLayout(childBlock, da);
            }

            // [DIST_OP_Y {DistanceOperandLayout}]
            if (GetBlock(block, da.DIST_OP_Y, out childBlock))
            {
                layout.DistanceOperandY = ReadDistanceOperandLayout(childBlock, da);
            }

            // [DIST_OP_Z {DistanceOperandLayout}]
            if (GetBlock(block, da.DIST_OP_Z, out childBlock))
            {
                layout.DistanceOperandZ = ReadDistanceOperandLayout(childBlock, da);
            }

            // [ALIGNMENT_BYTE]
            if (GetBlockedInteger(block, da.ALIGNMENT_BYTE, da.AlignmentBorder, out intValue))
            {
                layout.AlignmentByte = (Int16)intValue;
            }
            else if (Module.Common != null)
            {
                // Adapt common settings.
                layout.AlignmentByte = Module.Common.AlignmentByte;
            }

            // [ALIGNMENT_WORD]
            if (GetBlockedInteger(block, da.ALIGNMENT_WORD, da.AlignmentBorder, out intValue))
            {
                layout.AlignmentWord = (Int16)intValue;
            }
            else if (Module.Common != null)
            {
                // Adapt common settings.
                layout.AlignmentWord = Module.Common.AlignmentWord;
            }

            // [ALIGNMENT_LONG]
            if (GetBlockedInteger(block, da.ALIGNMENT_LONG, da.AlignmentBorder, out intValue))
            {
                layout.AlignmentLong = (Int16)intValue;
            }
            else if (Module.Common != null)
            {
                // Adapt common settings.
                layout.AlignmentLong = Module.Common.AlignmentLong;
            }

            // [ALIGNMENT_FLOAT32_IEEE]
            if (GetBlockedInteger(block, da.ALIGNMENT_FLOAT32_IEEE, da.AlignmentBorder, out intValue))
            {
                layout.AlignmentFloat32 = (Int16)intValue;
            }
            else if (Module.Common != null)
            {
                // Adapt common settings.
                layout.AlignmentFloat32 = Module.Common.AlignmentFloat32;
            }

            // [ALIGNMENT_FLOAT64_IEEE]
            if (GetBlockedInteger(block, da.ALIGNMENT_FLOAT64_IEEE, da.AlignmentBorder, out intValue))
            {
                layout.AlignmentFloat64 = (Int16)intValue;
            }
            else if (Module.Common != null)
            {
                // Adapt common settings.
                layout.AlignmentFloat64 = Module.Common.AlignmentFloat64;
            }

            // [RESERVED {ReservedLayout}]
            if (GetBlock(block, da.RESERVED, out childBlock))
            {
                // RESERVED is read only once; GetBlock rejects several occurrences with a warning.
                layout.Reserved = ReadReservedLayout(childBlock, da);
            }

            return layout;
        }
        /// <summary>
        /// Reads a reserved layout: the position and a data size are both mandatory.
        /// </summary>
        private ReservedLayout ReadReservedLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ReservedLayout reserved = new ReservedLayout();
            reserved.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            reserved.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, UWORD, ULONG]}
            object enumValue;
            // The datatype is translated with DataSizesTranslator into a DataSizes value rather
            // than through GetDataType.
            if (!GetEnum(block, da.Datatype, DataSizesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.DataSize);
                return null;
            }
            reserved.DataSize = (DataSizes)enumValue;

            return reserved;
        }
        /// <summary>
        /// Reads a result-of-interpolation layout with a mandatory position and a datatype.
        /// </summary>
        private ResultOfInterpolationLayout ReadResultOfInterpolationLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ResultOfInterpolationLayout layout = new ResultOfInterpolationLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, ULONGLONG, SLONGLONG, "FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            // Unlike the other layouts, a missing or unsupported datatype does not abort: the
            // layout is returned with DataType unset, after GetDataType has reported the error.
            if (GetDataType(block, da.Datatype, out dataType))
            {
                layout.DataType = dataType;
            }

            return layout;
        }

        /// <summary>
        /// Reads a seed-key entry; all three library names are mandatory strings.
        /// </summary>
        private SeedKey ReadSeedKey(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            SeedKey seedKey = new SeedKey();
            seedKey.Module = Module;

            // <Cal. DLL> + {STRING}
            String value;
            if (!GetString(block, da.CalDll, out value))
            {
                OnMissingMandatoryField(block, da.CalDll);
                return null;
            }
            seedKey.CalibrationDll = value;

            // <DAQ DLL> + {STRING}
            if (!GetString(block, da.DaqDll, out value))
            {
                OnMissingMandatoryField(block, da.DaqDll);
                return null;
            }
            seedKey.DataAcquisitionDll = value;

            // <PGM DLL> + {STRING}
            if (!GetString(block, da.PgmDll, out value))
            {
                OnMissingMandatoryField(block, da.PgmDll);
                return null;
            }
            seedKey.ProgrammingDll = value;

            return seedKey;
        }
        /// <summary>
        /// Reads a shift operand layout from a mandatory position and datatype.
        /// </summary>
        private ShiftOperandLayout ReadShiftOperandLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            ShiftOperandLayout layout = new ShiftOperandLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UBYTE, SBYTE, UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64, FLOAT32_IEEE, FLOAT64_IEEE]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            return layout;
        }

        /// <summary>
        /// Reads SI exponents; all seven base-unit exponents are mandatory, each narrowed to Int16.
        /// </summary>
        private SIExponents ReadSIExponents(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            SIExponents exponents = new SIExponents();
            exponents.Module = Module;

            // <Length> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Length, out intValue))
            {
                OnMissingMandatoryField(block, da.Length);
                return null;
            }
            exponents.Length = (Int16)intValue;

            // <Mass> + {INT}
            if (!GetInteger(block, da.Mass, out intValue))
            {
                OnMissingMandatoryField(block, da.Mass);
                return null;
            }
            exponents.Mass = (Int16)intValue;

            // <Time> + {INT}
            if (!GetInteger(block, da.Time, out intValue))
            {
                OnMissingMandatoryField(block, da.Time);
                return null;
            }
            exponents.Time = (Int16)intValue;

            // <ElectricCurrent> + {INT}
            if (!GetInteger(block, da.ElectricCurrent, out intValue))
            {
                OnMissingMandatoryField(block, da.ElectricCurrent);
                return null;
            }
            exponents.ElectricCurrent = (Int16)intValue;

            // <Temperature> + {INT}
            if (!GetInteger(block, da.Temperature, out intValue))
            {
                OnMissingMandatoryField(block, da.Temperature);
                return null;
            }
            exponents.Temperature = (Int16)intValue;

            // <AmountOfSubstance> + {INT}
            if (!GetInteger(block, da.AmountOfSubstance, out intValue))
            {
                OnMissingMandatoryField(block, da.AmountOfSubstance);
                return null;
            }
            exponents.AmountOfSubstance = (Int16)intValue;

            // <LuminousIntensity> + {INT}
            if (!GetInteger(block, da.LuminousIntensity, out intValue))
            {
                OnMissingMandatoryField(block, da.LuminousIntensity);
                return null;
            }
            exponents.LuminousIntensity = (Int16)intValue;

            return exponents;
        }

        /// <summary>
        /// Reads a source address layout from a mandatory position and datatype.
        /// </summary>
        private SourceAddressLayout ReadSourceAddressLayout(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            SourceAddressLayout layout = new SourceAddressLayout();
            layout.Module = Module;

            // <position> + {INT}
            Int32 intValue;
            if (!GetInteger(block, da.Position, out intValue))
            {
                OnMissingMandatoryField(block, da.Position);
                return null;
            }
            layout.Position = (Int16)intValue;

            // <datatype> + {ENUM [UWORD, SWORD, ULONG, SLONG, A_UINT64, A_INT64]}
            DataTypes dataType;
            if (!GetDataType(block, da.Datatype, out dataType))
            {
                OnMissingMandatoryField(block, da.Datatype);
                return null;
            }
            layout.DataType = dataType;

            return layout;
        }
        /// <summary>
        /// Reads a system constant. The name and the value are both read as strings, and the name
        /// becomes the key in ModulePar.SystemConstants.
        /// </summary>
        private SystemConstant ReadSystemConstant(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            SystemConstant constant = new SystemConstant();
            constant.Module = Module;

            // <name> + {STRING}
            String value;
            if (!GetString(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            constant.Name = value;

            // <value> + {STRING}
            if (!GetString(block, da.Value, out value))
            {
                OnMissingMandatoryField(block, da.Value);
                return null;
            }
            constant.Value = value;

            return constant;
        }

        /// <summary>
        /// Reads a unit; the name, long identifier, display text and type are mandatory, and the
        /// other parts are optional.
        /// </summary>
        private Unit ReadUnit(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            Unit unit = new Unit();
            unit.Module = Module;

            // <NAME> + {IDENT}
            String value;
            if (!GetIdent(block, da.Name, out value))
            {
                OnMissingMandatoryField(block, da.Name);
                return null;
            }
            unit.Name = value;

            // <LONG_IDENTIFIER> + {STRING}
            if (!GetString(block, da.LongIdentifier, out value))
            {
                OnMissingMandatoryField(block, da.LongIdentifier);
                return null;
            }
            unit.Description = value;

            // <DISPLAY> + {STRING}
            if (!GetString(block, da.Display, out value))
            {
                OnMissingMandatoryField(block, da.Display);
                return null;
            }
            unit.Text = value;

            // <TYPE> + {ENUM [DERIVED, EXTENDED_SI]}
            object enumValue;
            // The unit type keyword is mapped by UnitTypesTranslator.
            if (!GetEnum(block, da.Type, UnitTypesTranslator.Default, out enumValue))
            {
                OnMissingMandatoryField(block, da.Type);
                return null;
            }
            unit.UnitType = (UnitTypes)enumValue;

            global::ValreRex.ASAP2.Parser.Asap2Block childBlock;
            // [SI_EXPONENTS {SIExponents}]
            if (GetBlock(block, da.SI_EXPONENTS, out childBlock))
            {
                unit.SIExponents = ReadSIExponents(childBlock, da);
            }

            // [REF_UNIT {IDENT}]
            if (GetBlockedIdent(block, da.REF_UNIT, da.Unit_, out value))
            {
                unit.ReferenceUnit = value;
            }

            // [UNIT_CONVERSION UnitConversion]
            if (GetBlock(block, da.UNIT_CONVERSION, out childBlock))
            {
                unit.UnitConversion = ReadUnitConversion(childBlock, da);
            }

            return unit;
        }

        /// <summary>
        /// Reads a unit conversion; the gradient and the offset are both mandatory doubles.
        /// </summary>
        private UnitConversion ReadUnitConversion(global::ValreRex.ASAP2.Parser.Asap2Block block, global::ValreRex.ASAP2.Parser.DataAccess da)
        {
            UnitConversion converstion = new UnitConversion();
            converstion.Module = Module;

            // <gradient> + {FLOAT}
            Double value;
            if (!GetDouble(block, da.Gradient, out value))
            {
                OnMissingMandatoryField(block, da.Gradient);
                return null;
            }
            converstion.Gradient = value;

            // <Offset> + {FLOAT}
            if (!GetDouble(block, da.Offset, out value))
            {
                OnMissingMandatoryField(block, da.Offset);
                return null;
            }
            converstion.Offset = value;

            return converstion;
        }
    }
}
