/*
 * Holds pointers into a parsed description in unmanaged memory (a schema tree, instance bytes,
 * source file details and a symbol table) and exposes them through getters that build a new
 * wrapper on every read. Setup code in the same assembly first calls SetScheme, SetInstanceData,
 * SetFileInfo and SetSymbols on the very value it will hand out. The getters then pass the stored
 * pointers straight through with no checks. RootBlock and RootBlockType read the schema root, and
 * RootBlock also reads the instance root. Each named symbol property reads one field of the symbol
 * table, and the *_List properties gather five related fields into a new list in axis order.
 * Equality and hashing look only at the instance root.
 */
using System;
using System.Collections.Generic;

namespace ValreRex.ASAP2.Parser
{
    /// <summary>
    /// Read-only view over parsed description data held in unmanaged memory. The struct only stores
    /// four raw pointers and never allocates, copies or frees what they point to. Every copy of a
    /// value shares the same data, so that data must stay alive for as long as any copy, or any
    /// wrapper returned from it, is in use. A default-constructed value holds null pointers until
    /// the internal setters are called.
    /// </summary>
    public struct DataAccess
    {
        /// <summary>
        /// Root of the type schema. Used by RootBlock and RootBlockType, and set only through
        /// SetScheme.
        /// </summary>
        private unsafe TBlock* m_pSchemeRoot;
        /// <summary>
        /// Start of the parsed instance bytes. This is the only field that equality and hashing
        /// look at.
        /// </summary>
        private unsafe byte* m_pbyInstanceRoot;
        /// <summary>
        /// Source file details for the root. Set only through SetFileInfo.
        /// </summary>
        private unsafe TFileInfo* m_pFileInfoRoot;
        /// <summary>
        /// Table of symbols for keywords and parameter names. Every symbol accessor dereferences
        /// it, so SetSymbols must have run before any of them is read.
        /// </summary>
        private unsafe CSymbols* m_pSymbols;

        /// <summary>
        /// Pairs the schema root with the instance root. It needs both SetScheme and
        /// SetInstanceData to have been called, and a new wrapper is built on each read.
        /// </summary>
        public unsafe Asap2Block RootBlock
        {
            get
            {
                // The schema pointer goes first and the instance pointer second, both read from
                // this copy of the struct. A copy taken before SetInstanceData ran still holds the
                // old, possibly null, instance pointer and passes that along, because setters on
                // one struct value never reach another.
                return new Asap2Block(this.m_pSchemeRoot, this.m_pbyInstanceRoot);
            }
        }

        /// <summary>
        /// Schema-only view of the root block. Unlike RootBlock, it does not touch the instance
        /// data.
        /// </summary>
        public unsafe Asap2BlockType RootBlockType
        {
            get
            {
                // Only the schema pointer is passed. This getter therefore gives the same result
                // whether or not SetInstanceData or SetSymbols has been called; only SetScheme
                // matters here.
                return new Asap2BlockType(this.m_pSchemeRoot);
            }
        }

        /// <summary>
        /// Builds a new wrapper on each read from the pointer given to SetFileInfo.
        /// </summary>
        public unsafe FileInfo RootFileInfo
        {
            get
            {
                // If SetFileInfo was never called on this value, the wrapper receives a null
                // pointer. Nothing here checks for that, so any check has to happen in FileInfo or
                // in the caller.
                return new FileInfo(this.m_pFileInfoRoot);
            }
        }

        /// <summary>
        /// Each symbol accessor from here on builds a new Asap2Symbol on every read from the
        /// matching field of the symbol table. Nothing is cached, so two reads give two separate
        /// wrapper values over the same field.
        /// </summary>
        public unsafe Asap2Symbol A2ML
        {
            get
            {
                // Like every symbol getter, this dereferences m_pSymbols directly. On a
                // default-constructed value that pointer is null, so reading it before SetSymbols
                // dereferences null instead of returning an empty symbol.
                return new Asap2Symbol(m_pSymbols->A2ML);
            }
        }

        public unsafe Asap2Symbol A2ML_VERSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->A2ML_VERSION);
            }
        }

        public unsafe Asap2Symbol ADDR_EPK
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ADDR_EPK);
            }
        }

        public unsafe Asap2Symbol ADDRESS_MAPPING
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ADDRESS_MAPPING);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_BYTE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_BYTE);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_FLOAT32_IEEE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_FLOAT32_IEEE);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_FLOAT64_IEEE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_FLOAT64_IEEE);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_LONG
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_LONG);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_WORD
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_WORD);
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_INT64
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ALIGNMENT_INT64);
            }
        }

        public unsafe Asap2Symbol ANNOTATION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ANNOTATION);
            }
        }

        /// <summary>
        /// ANNOTATION_LABEL and the lowercase label property read two different fields of the
        /// symbol table. Switching one for the other changes which symbol a caller gets.
        /// </summary>
        public unsafe Asap2Symbol ANNOTATION_LABEL
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ANNOTATION_LABEL);
            }
        }

        /// <summary>
        /// Separate from the lowercase origin property, which reads its own field of the table.
        /// </summary>
        public unsafe Asap2Symbol ANNOTATION_ORIGIN
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ANNOTATION_ORIGIN);
            }
        }

        /// <summary>
        /// Reads the ANNOTATION_TEXT field. annotation_text_ further down is a separate field of
        /// the same table, so the two wrappers are not interchangeable even though the names differ
        /// only in case and a trailing underscore.
        /// </summary>
        public unsafe Asap2Symbol ANNOTATION_TEXT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ANNOTATION_TEXT);
            }
        }

        public unsafe Asap2Symbol ARRAY_SIZE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ARRAY_SIZE);
            }
        }

        /// <summary>
        /// ASAP2_VERSION and ASAP2Version read two distinct fields of the symbol table. Code that
        /// looks up one cannot use the other as a substitute.
        /// </summary>
        public unsafe Asap2Symbol ASAP2_VERSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ASAP2_VERSION);
            }
        }

        public unsafe Asap2Symbol AXIS_DESCR
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_DESCR);
            }
        }

        public unsafe Asap2Symbol AXIS_PTS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS);
            }
        }

        /// <summary>
        /// This single symbol is not part of AXIS_PTS_List. That list holds only the X, Y, Z, 4 and
        /// 5 fields.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_REF
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_REF);
            }
        }

        /// <summary>
        /// Reads the same field that AXIS_PTS_List puts at index 0. Use this when only one axis is
        /// needed, so no five-entry list is built.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_X);
            }
        }

        /// <summary>
        /// Matches index 1 of AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_Y);
            }
        }

        /// <summary>
        /// Matches index 2 of AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_Z);
            }
        }

        /// <summary>
        /// Axis 4 sits at index 3 of AXIS_PTS_List, not at index 4, because the list starts
        /// counting at X = 0.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_4);
            }
        }

        /// <summary>
        /// Axis 5 is the last list entry, at index 4 of AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_PTS_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_PTS_5);
            }
        }

        /// <summary>
        /// Always returns a new list of exactly five entries in axis order X, Y, Z, 4, 5, so index
        /// 0 is X and index 4 is axis 5. Changing the returned list does not affect the symbol
        /// table or later reads. The same layout applies to the other *_List accessors.
        /// </summary>
        public unsafe IList<Asap2Symbol> AXIS_PTS_List
        {
            // Each read builds the list and all five wrappers again. A loop over the five axes
            // therefore reads the symbol table five times however it indexes the result, and
            // calling this getter inside the loop rebuilds the list on every pass.
            get
            {
                // Capacity 5 matches the five axis entries added below, so the list never grows.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                // The order of these Add calls fixes what each index means. Swapping two of them
                // would silently change which axis every caller gets at that position.
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_PTS_X));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_PTS_Y));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_PTS_Z));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_PTS_4));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_PTS_5));
                // The caller receives a plain List behind IList, not a fixed-size or read-only
                // collection. Adding a sixth entry or removing one is possible, and it breaks the
                // X, Y, Z, 4, 5 indexing only in that returned copy.
                return r;
            }
        }

        /// <summary>
        /// The same field as index 0 of AXIS_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_RESCALE_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_RESCALE_X);
            }
        }

        /// <summary>
        /// The same field as index 1 of AXIS_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_RESCALE_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Y);
            }
        }

        /// <summary>
        /// The same field as index 2 of AXIS_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_RESCALE_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Z);
            }
        }

        /// <summary>
        /// Axis 4 maps to index 3 of AXIS_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol AXIS_RESCALE_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_RESCALE_4);
            }
        }

        /// <summary>
        /// Axis 5 maps to index 4 of AXIS_RESCALE_List, the final entry.
        /// </summary>
        public unsafe Asap2Symbol AXIS_RESCALE_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AXIS_RESCALE_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> AXIS_RESCALE_List
        {
            // Like every *_List getter, this dereferences m_pSymbols five times. Without
            // SetSymbols it fails on the first Add, before any list is returned.
            get
            {
                // The initial capacity of 5 equals the number of Add calls below, so no resizing
                // happens while the list is filled.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_RESCALE_X));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Y));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Z));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_RESCALE_4));
                r.Add(new Asap2Symbol(m_pSymbols->AXIS_RESCALE_5));
                return r;
            }
        }

        public unsafe Asap2Symbol BIT_MASK
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->BIT_MASK);
            }
        }

        public unsafe Asap2Symbol BIT_OPERATION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->BIT_OPERATION);
            }
        }

        /// <summary>
        /// BYTE_ORDER and ByteOrder are two separate fields of the symbol table. Each getter
        /// returns only its own field.
        /// </summary>
        public unsafe Asap2Symbol BYTE_ORDER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->BYTE_ORDER);
            }
        }

        public unsafe Asap2Symbol CALIBRATION_ACCESS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CALIBRATION_ACCESS);
            }
        }

        public unsafe Asap2Symbol CALIBRATION_HANDLE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CALIBRATION_HANDLE);
            }
        }

        public unsafe Asap2Symbol CALIBRATION_HANDLE_TEXT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CALIBRATION_HANDLE_TEXT);
            }
        }

        public unsafe Asap2Symbol CALIBRATION_METHOD
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CALIBRATION_METHOD);
            }
        }

        /// <summary>
        /// Characteristic_ is a different table field from this one, so the two properties are not
        /// aliases.
        /// </summary>
        public unsafe Asap2Symbol CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol CHECKSUM
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CHECKSUM);
            }
        }

        public unsafe Asap2Symbol COEFFS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COEFFS);
            }
        }

        public unsafe Asap2Symbol COEFFS_LINEAR
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COEFFS_LINEAR);
            }
        }

        public unsafe Asap2Symbol COMPARISON_QUANTITY
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPARISON_QUANTITY);
            }
        }

        public unsafe Asap2Symbol COMPU_METHOD
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPU_METHOD);
            }
        }

        public unsafe Asap2Symbol COMPU_TAB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPU_TAB);
            }
        }

        public unsafe Asap2Symbol COMPU_TAB_REF
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPU_TAB_REF);
            }
        }

        public unsafe Asap2Symbol COMPU_VTAB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPU_VTAB);
            }
        }

        public unsafe Asap2Symbol COMPU_VTAB_RANGE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->COMPU_VTAB_RANGE);
            }
        }

        public unsafe Asap2Symbol CPU_TYPE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CPU_TYPE);
            }
        }

        /// <summary>
        /// Customer_ reads a separate table field, so it does not return the same wrapper target as
        /// CUSTOMER.
        /// </summary>
        public unsafe Asap2Symbol CUSTOMER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CUSTOMER);
            }
        }

        public unsafe Asap2Symbol CUSTOMER_NO
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CUSTOMER_NO);
            }
        }

        /// <summary>
        /// DATA_SIZE and DataSize reach two distinct fields of the symbol table.
        /// </summary>
        public unsafe Asap2Symbol DATA_SIZE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DATA_SIZE);
            }
        }

        public unsafe Asap2Symbol DEF_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DEF_CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol DEFAULT_VALUE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DEFAULT_VALUE);
            }
        }

        public unsafe Asap2Symbol DEFAULT_VALUE_NUMERIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DEFAULT_VALUE_NUMERIC);
            }
        }

        public unsafe Asap2Symbol DEPENDENT_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DEPENDENT_CHARACTERISTIC);
            }
        }

        /// <summary>
        /// Deposit_ reads another field of the table. The two names are not interchangeable.
        /// </summary>
        public unsafe Asap2Symbol DEPOSIT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DEPOSIT);
            }
        }

        public unsafe Asap2Symbol DISCRETE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DISCRETE);
            }
        }

        public unsafe Asap2Symbol DISPLAY_IDENTIFIER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DISPLAY_IDENTIFIER);
            }
        }

        /// <summary>
        /// Gives the same field that DIST_OP_List places at index 0.
        /// </summary>
        public unsafe Asap2Symbol DIST_OP_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DIST_OP_X);
            }
        }

        /// <summary>
        /// Gives the field at index 1 of DIST_OP_List.
        /// </summary>
        public unsafe Asap2Symbol DIST_OP_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DIST_OP_Y);
            }
        }

        /// <summary>
        /// Gives the field at index 2 of DIST_OP_List.
        /// </summary>
        public unsafe Asap2Symbol DIST_OP_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DIST_OP_Z);
            }
        }

        /// <summary>
        /// Axis 4 appears at index 3 of DIST_OP_List.
        /// </summary>
        public unsafe Asap2Symbol DIST_OP_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DIST_OP_4);
            }
        }

        /// <summary>
        /// Axis 5 appears at index 4 of DIST_OP_List.
        /// </summary>
        public unsafe Asap2Symbol DIST_OP_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DIST_OP_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> DIST_OP_List
        {
            // Returns a new list each time, so two reads compared by reference are never the same
            // object, even though their entries wrap the same five fields.
            get
            {
                // The capacity matches the five Add calls, one for each axis from X to 5.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->DIST_OP_X));
                r.Add(new Asap2Symbol(m_pSymbols->DIST_OP_Y));
                r.Add(new Asap2Symbol(m_pSymbols->DIST_OP_Z));
                r.Add(new Asap2Symbol(m_pSymbols->DIST_OP_4));
                r.Add(new Asap2Symbol(m_pSymbols->DIST_OP_5));
                return r;
            }
        }

        public unsafe Asap2Symbol ECU
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ECU);
            }
        }

        /// <summary>
        /// ECU_ADDRESS, ECU_ADDRESS_EXTENSION and Extension are three separate table fields.
        /// Reading one never yields either of the others.
        /// </summary>
        public unsafe Asap2Symbol ECU_ADDRESS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ECU_ADDRESS);
            }
        }

        public unsafe Asap2Symbol ECU_CALIBRATION_OFFSET
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ECU_CALIBRATION_OFFSET);
            }
        }

        public unsafe Asap2Symbol EPK
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->EPK);
            }
        }

        public unsafe Asap2Symbol ERROR_MASK
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ERROR_MASK);
            }
        }

        public unsafe Asap2Symbol EVENT_GROUP
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->EVENT_GROUP);
            }
        }

        public unsafe Asap2Symbol EXTENDED_LIMITS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->EXTENDED_LIMITS);
            }
        }

        public unsafe Asap2Symbol FIX_AXIS_PAR
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR);
            }
        }

        public unsafe Asap2Symbol FIX_AXIS_PAR_DIST
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR_DIST);
            }
        }

        /// <summary>
        /// Despite the LIST in its name, this returns one Asap2Symbol for one table field, not an
        /// IList like the *_List getters such as FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_AXIS_PAR_LIST
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR_LIST);
            }
        }

        /// <summary>
        /// The same field as index 0 of FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_X);
            }
        }

        /// <summary>
        /// The same field as index 1 of FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Y);
            }
        }

        /// <summary>
        /// The same field as index 2 of FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Z);
            }
        }

        /// <summary>
        /// Axis 4 is at index 3 of FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_4);
            }
        }

        /// <summary>
        /// Axis 5 is at index 4 of FIX_NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> FIX_NO_AXIS_PTS_List
        {
            // Unlike FIX_AXIS_PAR_LIST, this does return a list: five new wrappers over the X, Y,
            // Z, 4 and 5 fields, in that order.
            get
            {
                // Sized to hold the five wrappers added below.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_X));
                r.Add(new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Y));
                r.Add(new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Z));
                r.Add(new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_4));
                r.Add(new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_5));
                return r;
            }
        }

        public unsafe Asap2Symbol FNC_VALUES
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FNC_VALUES);
            }
        }

        /// <summary>
        /// FORMAT, Format_ and FormatString are three different fields of the symbol table. Each
        /// getter returns a wrapper over its own field only.
        /// </summary>
        public unsafe Asap2Symbol FORMAT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FORMAT);
            }
        }

        /// <summary>
        /// Formula_ is a separate table field, so it is not an alias for FORMULA.
        /// </summary>
        public unsafe Asap2Symbol FORMULA
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FORMULA);
            }
        }

        public unsafe Asap2Symbol FORMULA_INV
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FORMULA_INV);
            }
        }

        public unsafe Asap2Symbol FRAME
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FRAME);
            }
        }

        public unsafe Asap2Symbol FRAME_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FRAME_MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol FUNCTION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FUNCTION);
            }
        }

        /// <summary>
        /// A single symbol wrapper, not a collection, even though LIST is part of the name.
        /// </summary>
        public unsafe Asap2Symbol FUNCTION_LIST
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FUNCTION_LIST);
            }
        }

        public unsafe Asap2Symbol FUNCTION_VERSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FUNCTION_VERSION);
            }
        }

        public unsafe Asap2Symbol GROUP
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->GROUP);
            }
        }

        public unsafe Asap2Symbol GUARD_RAILS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->GUARD_RAILS);
            }
        }

        public unsafe Asap2Symbol HEADER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->HEADER);
            }
        }

        public unsafe Asap2Symbol IDENTIFICATION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->IDENTIFICATION);
            }
        }

        public unsafe Asap2Symbol IF_DATA
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->IF_DATA);
            }
        }

        public unsafe Asap2Symbol IN_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->IN_MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol LAYOUT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LAYOUT);
            }
        }

        public unsafe Asap2Symbol LEFT_SHIFT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LEFT_SHIFT);
            }
        }

        public unsafe Asap2Symbol LOC_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LOC_MEASUREMENT);
            }
        }

        /// <summary>
        /// Returns one Asap2Symbol. Nothing here builds a list for this field.
        /// </summary>
        public unsafe Asap2Symbol MAP_LIST
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MAP_LIST);
            }
        }

        public unsafe Asap2Symbol MATRIX_DIM
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MATRIX_DIM);
            }
        }

        /// <summary>
        /// MAX_GRAD and MaxGradient read two distinct fields of the symbol table.
        /// </summary>
        public unsafe Asap2Symbol MAX_GRAD
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MAX_GRAD);
            }
        }

        public unsafe Asap2Symbol MAX_REFRESH
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MAX_REFRESH);
            }
        }

        public unsafe Asap2Symbol MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol MEMORY_LAYOUT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MEMORY_LAYOUT);
            }
        }

        public unsafe Asap2Symbol MEMORY_SEGMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MEMORY_SEGMENT);
            }
        }

        public unsafe Asap2Symbol MODULE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MODULE);
            }
        }

        public unsafe Asap2Symbol MOD_COMMON
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MOD_COMMON);
            }
        }

        public unsafe Asap2Symbol MOD_PAR
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MOD_PAR);
            }
        }

        /// <summary>
        /// Monotony_ reads another field, so the two getters are not interchangeable.
        /// </summary>
        public unsafe Asap2Symbol MONOTONY
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MONOTONY);
            }
        }

        public unsafe Asap2Symbol MULTIPLEX
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MULTIPLEX);
            }
        }

        /// <summary>
        /// Equals the entry at index 0 of NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol NO_AXIS_PTS_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_X);
            }
        }

        /// <summary>
        /// Equals the entry at index 1 of NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol NO_AXIS_PTS_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Y);
            }
        }

        /// <summary>
        /// Equals the entry at index 2 of NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol NO_AXIS_PTS_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Z);
            }
        }

        /// <summary>
        /// Axis 4 is the entry at index 3 of NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol NO_AXIS_PTS_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_4);
            }
        }

        /// <summary>
        /// Axis 5 is the entry at index 4 of NO_AXIS_PTS_List.
        /// </summary>
        public unsafe Asap2Symbol NO_AXIS_PTS_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> NO_AXIS_PTS_List
        {
            // The five individual getters above read the same fields. Use this list only when code
            // needs to index by axis position from 0 to 4.
            get
            {
                // One slot for each of the five Add calls that follow.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_X));
                r.Add(new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Y));
                r.Add(new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Z));
                r.Add(new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_4));
                r.Add(new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_5));
                return r;
            }
        }

        public unsafe Asap2Symbol NO_OF_INTERFACES
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_OF_INTERFACES);
            }
        }

        /// <summary>
        /// Same field as index 0 of NO_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol NO_RESCALE_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_RESCALE_X);
            }
        }

        /// <summary>
        /// Same field as index 1 of NO_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol NO_RESCALE_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_RESCALE_Y);
            }
        }

        /// <summary>
        /// Same field as index 2 of NO_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol NO_RESCALE_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_RESCALE_Z);
            }
        }

        /// <summary>
        /// Axis 4 corresponds to index 3 of NO_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol NO_RESCALE_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_RESCALE_4);
            }
        }

        /// <summary>
        /// Axis 5 corresponds to index 4 of NO_RESCALE_List.
        /// </summary>
        public unsafe Asap2Symbol NO_RESCALE_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NO_RESCALE_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> NO_RESCALE_List
        {
            // Builds a new List and five new wrappers on each read. Nothing from an earlier read
            // is reused.
            get
            {
                // The five Add calls below fill exactly this capacity.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->NO_RESCALE_X));
                r.Add(new Asap2Symbol(m_pSymbols->NO_RESCALE_Y));
                r.Add(new Asap2Symbol(m_pSymbols->NO_RESCALE_Z));
                r.Add(new Asap2Symbol(m_pSymbols->NO_RESCALE_4));
                r.Add(new Asap2Symbol(m_pSymbols->NO_RESCALE_5));
                return r;
            }
        }

        /// <summary>
        /// Number_ reads a different table field, so the two names return wrappers over different
        /// fields.
        /// </summary>
        public unsafe Asap2Symbol NUMBER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NUMBER);
            }
        }

        /// <summary>
        /// Same field as index 0 of OFFSET_List. The unsuffixed Offset property is a separate field
        /// and is not in that list.
        /// </summary>
        public unsafe Asap2Symbol OFFSET_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OFFSET_X);
            }
        }

        /// <summary>
        /// Same field as index 1 of OFFSET_List.
        /// </summary>
        public unsafe Asap2Symbol OFFSET_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OFFSET_Y);
            }
        }

        /// <summary>
        /// Same field as index 2 of OFFSET_List.
        /// </summary>
        public unsafe Asap2Symbol OFFSET_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OFFSET_Z);
            }
        }

        /// <summary>
        /// Axis 4 sits at index 3 of OFFSET_List.
        /// </summary>
        public unsafe Asap2Symbol OFFSET_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OFFSET_4);
            }
        }

        /// <summary>
        /// Axis 5 sits at index 4 of OFFSET_List.
        /// </summary>
        public unsafe Asap2Symbol OFFSET_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OFFSET_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> OFFSET_List
        {
            // Contains only the five suffixed OFFSET fields. The unsuffixed Offset property is not
            // among them.
            get
            {
                // Exactly five slots, one for each Add below.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->OFFSET_X));
                r.Add(new Asap2Symbol(m_pSymbols->OFFSET_Y));
                r.Add(new Asap2Symbol(m_pSymbols->OFFSET_Z));
                r.Add(new Asap2Symbol(m_pSymbols->OFFSET_4));
                r.Add(new Asap2Symbol(m_pSymbols->OFFSET_5));
                return r;
            }
        }

        public unsafe Asap2Symbol OUT_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OUT_MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol PHONE_NO
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PHONE_NO);
            }
        }

        /// <summary>
        /// PHYS_UNIT and PhysUnit are distinct fields of the symbol table.
        /// </summary>
        public unsafe Asap2Symbol PHYS_UNIT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PHYS_UNIT);
            }
        }

        /// <summary>
        /// Project_ is a separate field, so it is not an alias for PROJECT.
        /// </summary>
        public unsafe Asap2Symbol PROJECT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PROJECT);
            }
        }

        public unsafe Asap2Symbol PROJECT_NO
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PROJECT_NO);
            }
        }

        public unsafe Asap2Symbol RASTER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RASTER);
            }
        }

        public unsafe Asap2Symbol READ_ONLY
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->READ_ONLY);
            }
        }

        public unsafe Asap2Symbol READ_WRITE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->READ_WRITE);
            }
        }

        public unsafe Asap2Symbol RECORD_LAYOUT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RECORD_LAYOUT);
            }
        }

        public unsafe Asap2Symbol REF_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->REF_CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol REF_GROUP
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->REF_GROUP);
            }
        }

        public unsafe Asap2Symbol REF_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->REF_MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol REF_MEMORY_SEGMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->REF_MEMORY_SEGMENT);
            }
        }

        public unsafe Asap2Symbol REF_UNIT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->REF_UNIT);
            }
        }

        public unsafe Asap2Symbol RESERVED
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RESERVED);
            }
        }

        public unsafe Asap2Symbol RIGHT_SHIFT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIGHT_SHIFT);
            }
        }

        /// <summary>
        /// Same field as index 0 of RIP_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_X);
            }
        }

        /// <summary>
        /// Same field as index 1 of RIP_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_Y);
            }
        }

        /// <summary>
        /// Same field as index 2 of RIP_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_Z);
            }
        }

        /// <summary>
        /// Axis 4 is at index 3 of RIP_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_4);
            }
        }

        /// <summary>
        /// Axis 5 is at index 4 of RIP_ADDR_List, the last entry. No sixth index exists for
        /// RIP_ADDR_W.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4. RIP_ADDR_W is
        /// not part of this list.
        /// </summary>
        public unsafe IList<Asap2Symbol> RIP_ADDR_List
        {
            // Iterating this list covers five fields. Code that also needs RIP_ADDR_W has to read
            // that getter separately.
            get
            {
                // The capacity stays at 5 because RIP_ADDR_W is not added.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->RIP_ADDR_X));
                r.Add(new Asap2Symbol(m_pSymbols->RIP_ADDR_Y));
                r.Add(new Asap2Symbol(m_pSymbols->RIP_ADDR_Z));
                r.Add(new Asap2Symbol(m_pSymbols->RIP_ADDR_4));
                r.Add(new Asap2Symbol(m_pSymbols->RIP_ADDR_5));
                return r;
            }
        }

        /// <summary>
        /// Exposed only on its own and left out of RIP_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol RIP_ADDR_W
        {
            get
            {
                // Like the other single getters, this builds a new wrapper from its own table
                // field on every read.
                return new Asap2Symbol(m_pSymbols->RIP_ADDR_W);
            }
        }

        /// <summary>
        /// ROOT is a field of the symbol table and is unrelated to the schema root behind
        /// RootBlock. It needs SetSymbols, not SetScheme.
        /// </summary>
        public unsafe Asap2Symbol ROOT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ROOT);
            }
        }

        public unsafe Asap2Symbol SEED_KEY
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SEED_KEY);
            }
        }

        public unsafe Asap2Symbol SIGN_EXTEND
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SIGN_EXTEND);
            }
        }

        public unsafe Asap2Symbol SOURCE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SOURCE);
            }
        }

        /// <summary>
        /// The field at index 0 of SHIFT_OP_List.
        /// </summary>
        public unsafe Asap2Symbol SHIFT_OP_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SHIFT_OP_X);
            }
        }

        /// <summary>
        /// The field at index 1 of SHIFT_OP_List.
        /// </summary>
        public unsafe Asap2Symbol SHIFT_OP_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SHIFT_OP_Y);
            }
        }

        /// <summary>
        /// The field at index 2 of SHIFT_OP_List.
        /// </summary>
        public unsafe Asap2Symbol SHIFT_OP_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SHIFT_OP_Z);
            }
        }

        /// <summary>
        /// Axis 4 is held at index 3 of SHIFT_OP_List.
        /// </summary>
        public unsafe Asap2Symbol SHIFT_OP_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SHIFT_OP_4);
            }
        }

        /// <summary>
        /// Axis 5 is held at index 4 of SHIFT_OP_List.
        /// </summary>
        public unsafe Asap2Symbol SHIFT_OP_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SHIFT_OP_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> SHIFT_OP_List
        {
            // As with the other *_List getters, the returned list is separate from the table. Only
            // the wrappers inside it refer to the table fields.
            get
            {
                // Five slots for the five shift fields added in axis order.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->SHIFT_OP_X));
                r.Add(new Asap2Symbol(m_pSymbols->SHIFT_OP_Y));
                r.Add(new Asap2Symbol(m_pSymbols->SHIFT_OP_Z));
                r.Add(new Asap2Symbol(m_pSymbols->SHIFT_OP_4));
                r.Add(new Asap2Symbol(m_pSymbols->SHIFT_OP_5));
                return r;
            }
        }

        public unsafe Asap2Symbol SI_EXPONENTS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SI_EXPONENTS);
            }
        }

        /// <summary>
        /// The field at index 0 of SRC_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol SRC_ADDR_X
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SRC_ADDR_X);
            }
        }

        /// <summary>
        /// The field at index 1 of SRC_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol SRC_ADDR_Y
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SRC_ADDR_Y);
            }
        }

        /// <summary>
        /// The field at index 2 of SRC_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol SRC_ADDR_Z
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SRC_ADDR_Z);
            }
        }

        /// <summary>
        /// Axis 4 lands at index 3 of SRC_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol SRC_ADDR_4
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SRC_ADDR_4);
            }
        }

        /// <summary>
        /// Axis 5 lands at index 4 of SRC_ADDR_List.
        /// </summary>
        public unsafe Asap2Symbol SRC_ADDR_5
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SRC_ADDR_5);
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> SRC_ADDR_List
        {
            // This is the last *_List getter. All of them share the X, Y, Z, 4, 5 layout, so an
            // index chosen for one axis applies to every list.
            get
            {
                // Sized for the five Add calls that follow.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                r.Add(new Asap2Symbol(m_pSymbols->SRC_ADDR_X));
                r.Add(new Asap2Symbol(m_pSymbols->SRC_ADDR_Y));
                r.Add(new Asap2Symbol(m_pSymbols->SRC_ADDR_Z));
                r.Add(new Asap2Symbol(m_pSymbols->SRC_ADDR_4));
                r.Add(new Asap2Symbol(m_pSymbols->SRC_ADDR_5));
                return r;
            }
        }

        public unsafe Asap2Symbol STATIC_RECORD_LAYOUT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->STATIC_RECORD_LAYOUT);
            }
        }

        public unsafe Asap2Symbol STATUS_STRING_REF
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->STATUS_STRING_REF);
            }
        }

        /// <summary>
        /// STEP_SIZE and StepSize are distinct table fields.
        /// </summary>
        public unsafe Asap2Symbol STEP_SIZE
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->STEP_SIZE);
            }
        }

        public unsafe Asap2Symbol SUB_FUNCTION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SUB_FUNCTION);
            }
        }

        public unsafe Asap2Symbol SUB_GROUP
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SUB_GROUP);
            }
        }

        public unsafe Asap2Symbol SUPPLIER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SUPPLIER);
            }
        }

        public unsafe Asap2Symbol SYMBOL_LINK
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SYMBOL_LINK);
            }
        }

        public unsafe Asap2Symbol SYSTEM_CONSTANT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SYSTEM_CONSTANT);
            }
        }

        public unsafe Asap2Symbol S_REC_LAYOUT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->S_REC_LAYOUT);
            }
        }

        /// <summary>
        /// Unit_ reads another field of the table, so it does not return the same wrapper target as
        /// UNIT.
        /// </summary>
        public unsafe Asap2Symbol UNIT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UNIT);
            }
        }

        public unsafe Asap2Symbol UNIT_CONVERSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UNIT_CONVERSION);
            }
        }

        public unsafe Asap2Symbol USER
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->USER);
            }
        }

        public unsafe Asap2Symbol USER_RIGHTS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->USER_RIGHTS);
            }
        }

        public unsafe Asap2Symbol VARIANT_CODING
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VARIANT_CODING);
            }
        }

        public unsafe Asap2Symbol VAR_ADDRESS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_ADDRESS);
            }
        }

        public unsafe Asap2Symbol VAR_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol VAR_CRITERION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_CRITERION);
            }
        }

        public unsafe Asap2Symbol VAR_FORBIDDEN_COMB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_FORBIDDEN_COMB);
            }
        }

        public unsafe Asap2Symbol VAR_SELECTION_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_SELECTION_CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol VAR_MEASUREMENT
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_MEASUREMENT);
            }
        }

        public unsafe Asap2Symbol VAR_NAMING
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_NAMING);
            }
        }

        public unsafe Asap2Symbol VAR_SEPARATOR
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VAR_SEPARATOR);
            }
        }

        /// <summary>
        /// Version_ and VersionNo read fields of their own. None of the three is an alias for
        /// another.
        /// </summary>
        public unsafe Asap2Symbol VERSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VERSION);
            }
        }

        public unsafe Asap2Symbol VIRTUAL
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VIRTUAL);
            }
        }

        public unsafe Asap2Symbol VIRTUAL_CHARACTERISTIC
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VIRTUAL_CHARACTERISTIC);
            }
        }

        public unsafe Asap2Symbol ASAP1B_ADDRESS
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ASAP1B_ADDRESS);
            }
        }

        public unsafe Asap2Symbol ASAP1B_CAN
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ASAP1B_CAN);
            }
        }

        public unsafe Asap2Symbol KP_BLOB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->KP_BLOB);
            }
        }

        public unsafe Asap2Symbol DP_BLOB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DP_BLOB);
            }
        }

        public unsafe Asap2Symbol PA_BLOB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PA_BLOB);
            }
        }

        public unsafe Asap2Symbol QP_BLOB
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->QP_BLOB);
            }
        }

        public unsafe Asap2Symbol FormatSpecification
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FormatSpecification);
            }
        }

        public unsafe Asap2Symbol VersionNo
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VersionNo);
            }
        }

        public unsafe Asap2Symbol UpgradNo
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UpgradNo);
            }
        }

        public unsafe Asap2Symbol Address
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Address);
            }
        }

        public unsafe Asap2Symbol Orig_Address
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Orig_Address);
            }
        }

        public unsafe Asap2Symbol Mapping_Address
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Mapping_Address);
            }
        }

        /// <summary>
        /// Returns a symbol wrapper, not a count or size. Its value depends only on the table, not
        /// on any list here.
        /// </summary>
        public unsafe Asap2Symbol Length
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Length);
            }
        }

        public unsafe Asap2Symbol AlignmentBorder
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AlignmentBorder);
            }
        }

        public unsafe Asap2Symbol label
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->label);
            }
        }

        public unsafe Asap2Symbol origin
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->origin);
            }
        }

        public unsafe Asap2Symbol annotation_text_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->annotation_text_);
            }
        }

        public unsafe Asap2Symbol Number_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Number_);
            }
        }

        public unsafe Asap2Symbol Attribute
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Attribute);
            }
        }

        public unsafe Asap2Symbol InputQuantity
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->InputQuantity);
            }
        }

        public unsafe Asap2Symbol Conversion
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Conversion);
            }
        }

        public unsafe Asap2Symbol MaxAxisPoints
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MaxAxisPoints);
            }
        }

        public unsafe Asap2Symbol LowerLimit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LowerLimit);
            }
        }

        public unsafe Asap2Symbol UpperLimit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UpperLimit);
            }
        }

        /// <summary>
        /// Reads the Name field of the symbol table. It does not give a name for this DataAccess
        /// value.
        /// </summary>
        public unsafe Asap2Symbol Name
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Name);
            }
        }

        public unsafe Asap2Symbol LongIdentifier
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LongIdentifier);
            }
        }

        public unsafe Asap2Symbol Deposit_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Deposit_);
            }
        }

        /// <summary>
        /// MaxDiff and Maxdiff_ differ only in case and a trailing underscore, yet they read two
        /// separate table fields.
        /// </summary>
        public unsafe Asap2Symbol MaxDiff
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MaxDiff);
            }
        }

        public unsafe Asap2Symbol AxisPoints
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AxisPoints);
            }
        }

        public unsafe Asap2Symbol Position
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Position);
            }
        }

        public unsafe Asap2Symbol Datatype
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Datatype);
            }
        }

        public unsafe Asap2Symbol IndexIncr_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->IndexIncr_);
            }
        }

        public unsafe Asap2Symbol Addressing
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Addressing);
            }
        }

        public unsafe Asap2Symbol MaxNumberOfRescalePairs
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MaxNumberOfRescalePairs);
            }
        }

        public unsafe Asap2Symbol Mask
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Mask);
            }
        }

        public unsafe Asap2Symbol ByteOrder
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ByteOrder);
            }
        }

        /// <summary>
        /// Returns an Asap2Symbol over the table's Type field, not a System.Type.
        /// </summary>
        public unsafe Asap2Symbol Type
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Type);
            }
        }

        public unsafe Asap2Symbol Handle
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Handle);
            }
        }

        public unsafe Asap2Symbol Method
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Method);
            }
        }

        public unsafe Asap2Symbol Version_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Version_);
            }
        }

        public unsafe Asap2Symbol Maxdiff_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Maxdiff_);
            }
        }

        public unsafe Asap2Symbol ChecksumDll
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ChecksumDll);
            }
        }

        public unsafe Asap2Symbol a
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->a);
            }
        }

        public unsafe Asap2Symbol b
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->b);
            }
        }

        public unsafe Asap2Symbol c
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->c);
            }
        }

        public unsafe Asap2Symbol d
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->d);
            }
        }

        public unsafe Asap2Symbol e
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->e);
            }
        }

        public unsafe Asap2Symbol f
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->f);
            }
        }

        public unsafe Asap2Symbol ConversionType
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ConversionType);
            }
        }

        public unsafe Asap2Symbol Format_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Format_);
            }
        }

        public unsafe Asap2Symbol Unit_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Unit_);
            }
        }

        public unsafe Asap2Symbol NumberValuePairs
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NumberValuePairs);
            }
        }

        public unsafe Asap2Symbol InVal
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->InVal);
            }
        }

        public unsafe Asap2Symbol OutVal
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->OutVal);
            }
        }

        public unsafe Asap2Symbol ConversionTable
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ConversionTable);
            }
        }

        public unsafe Asap2Symbol NumberValueTriples
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NumberValueTriples);
            }
        }

        public unsafe Asap2Symbol InValMin
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->InValMin);
            }
        }

        public unsafe Asap2Symbol InValMax
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->InValMax);
            }
        }

        public unsafe Asap2Symbol CPU
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CPU);
            }
        }

        public unsafe Asap2Symbol Customer_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Customer_);
            }
        }

        public unsafe Asap2Symbol Size
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Size);
            }
        }

        public unsafe Asap2Symbol display_string
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->display_string);
            }
        }

        public unsafe Asap2Symbol Formula_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Formula_);
            }
        }

        public unsafe Asap2Symbol Characteristic_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Characteristic_);
            }
        }

        public unsafe Asap2Symbol Mode
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Mode);
            }
        }

        public unsafe Asap2Symbol display_name
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->display_name);
            }
        }

        public unsafe Asap2Symbol ControlUnit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ControlUnit);
            }
        }

        /// <summary>
        /// This unsuffixed field is not part of OFFSET_List, which holds only OFFSET_X to OFFSET_5.
        /// </summary>
        public unsafe Asap2Symbol Offset
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Offset);
            }
        }

        public unsafe Asap2Symbol RasterGrpName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RasterGrpName);
            }
        }

        public unsafe Asap2Symbol ShortName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ShortName);
            }
        }

        public unsafe Asap2Symbol RasterID
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RasterID);
            }
        }

        public unsafe Asap2Symbol Shift
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Shift);
            }
        }

        public unsafe Asap2Symbol Numberapo
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Numberapo);
            }
        }

        public unsafe Asap2Symbol Distance
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Distance);
            }
        }

        public unsafe Asap2Symbol AxisPts_Value
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AxisPts_Value);
            }
        }

        public unsafe Asap2Symbol NumberOfAxisPoints
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->NumberOfAxisPoints);
            }
        }

        public unsafe Asap2Symbol IndexMode
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->IndexMode);
            }
        }

        public unsafe Asap2Symbol Addresstype
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Addresstype);
            }
        }

        public unsafe Asap2Symbol FormatString
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->FormatString);
            }
        }

        public unsafe Asap2Symbol f_x
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->f_x);
            }
        }

        public unsafe Asap2Symbol g_x
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->g_x);
            }
        }

        public unsafe Asap2Symbol ScalingUnit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ScalingUnit);
            }
        }

        public unsafe Asap2Symbol Rate
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Rate);
            }
        }

        public unsafe Asap2Symbol VersionIdentifier
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->VersionIdentifier);
            }
        }

        public unsafe Asap2Symbol GroupName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->GroupName);
            }
        }

        public unsafe Asap2Symbol GroupLongIdentifier
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->GroupLongIdentifier);
            }
        }

        public unsafe Asap2Symbol Comment
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Comment);
            }
        }

        public unsafe Asap2Symbol MessageName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MessageName);
            }
        }

        public unsafe Asap2Symbol MessageSize
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MessageSize);
            }
        }

        public unsafe Asap2Symbol MessageSource
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MessageSource);
            }
        }

        public unsafe Asap2Symbol Startbit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Startbit);
            }
        }

        public unsafe Asap2Symbol DataSize
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DataSize);
            }
        }

        public unsafe Asap2Symbol bitcount
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->bitcount);
            }
        }

        /// <summary>
        /// xDim, yDim and zDim read three separate fields, and no getter here gathers them into a
        /// list the way the *_List getters do. Dim is a fourth field of its own.
        /// </summary>
        public unsafe Asap2Symbol xDim
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->xDim);
            }
        }

        public unsafe Asap2Symbol yDim
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->yDim);
            }
        }

        public unsafe Asap2Symbol zDim
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->zDim);
            }
        }

        /// <summary>
        /// The dimensions of MATRIX_DIM as one element with an instance a dimension, however many
        /// the description gives.
        /// </summary>
        public unsafe Asap2Symbol Dim
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Dim);
            }
        }

        public unsafe Asap2Symbol MaxGradient
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MaxGradient);
            }
        }

        public unsafe Asap2Symbol Resolution
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Resolution);
            }
        }

        public unsafe Asap2Symbol Accuracy
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Accuracy);
            }
        }

        public unsafe Asap2Symbol PrgType
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PrgType);
            }
        }

        public unsafe Asap2Symbol MemoryType
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MemoryType);
            }
        }

        public unsafe Asap2Symbol Monotony_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Monotony_);
            }
        }

        public unsafe Asap2Symbol Tag
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Tag);
            }
        }

        public unsafe Asap2Symbol Num
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Num);
            }
        }

        public unsafe Asap2Symbol Telnum
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Telnum);
            }
        }

        public unsafe Asap2Symbol ProjectNumber
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ProjectNumber);
            }
        }

        public unsafe Asap2Symbol RasterName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->RasterName);
            }
        }

        public unsafe Asap2Symbol CalDll
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CalDll);
            }
        }

        public unsafe Asap2Symbol DaqDll
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->DaqDll);
            }
        }

        public unsafe Asap2Symbol PgmDll
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PgmDll);
            }
        }

        public unsafe Asap2Symbol Mass
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Mass);
            }
        }

        public unsafe Asap2Symbol Time
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Time);
            }
        }

        public unsafe Asap2Symbol ElectricCurrent
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ElectricCurrent);
            }
        }

        public unsafe Asap2Symbol Temperature
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Temperature);
            }
        }

        public unsafe Asap2Symbol AmountOfSubstance
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->AmountOfSubstance);
            }
        }

        public unsafe Asap2Symbol LuminousIntensity
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->LuminousIntensity);
            }
        }

        public unsafe Asap2Symbol Manufacturer
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Manufacturer);
            }
        }

        public unsafe Asap2Symbol Value
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Value);
            }
        }

        public unsafe Asap2Symbol Display
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Display);
            }
        }

        public unsafe Asap2Symbol Gradient
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Gradient);
            }
        }

        public unsafe Asap2Symbol UserName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UserName);
            }
        }

        public unsafe Asap2Symbol UserLevelId
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->UserLevelId);
            }
        }

        public unsafe Asap2Symbol CriterionName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CriterionName);
            }
        }

        public unsafe Asap2Symbol CriterionValue
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CriterionValue);
            }
        }

        public unsafe Asap2Symbol Separator
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Separator);
            }
        }

        public unsafe Asap2Symbol MeasuringChannel
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->MeasuringChannel);
            }
        }

        public unsafe Asap2Symbol Identifier
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Identifier);
            }
        }

        public unsafe Asap2Symbol Project_
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Project_);
            }
        }

        public unsafe Asap2Symbol ASAP2Version
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ASAP2Version);
            }
        }

        public unsafe Asap2Symbol TextString
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->TextString);
            }
        }

        public unsafe Asap2Symbol display_value
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->display_value);
            }
        }

        public unsafe Asap2Symbol PhysUnit
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->PhysUnit);
            }
        }

        public unsafe Asap2Symbol StepSize
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->StepSize);
            }
        }

        public unsafe Asap2Symbol SymbolName
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->SymbolName);
            }
        }

        public unsafe Asap2Symbol ValuePairs
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ValuePairs);
            }
        }

        public unsafe Asap2Symbol ValueTriples
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ValueTriples);
            }
        }

        /// <summary>
        /// CURVE_AXIS_REF and CurveAxis are separate table fields.
        /// </summary>
        public unsafe Asap2Symbol CURVE_AXIS_REF
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CURVE_AXIS_REF);
            }
        }

        public unsafe Asap2Symbol CurveAxis
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->CurveAxis);
            }
        }

        public unsafe Asap2Symbol ECU_ADDRESS_EXTENSION
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->ECU_ADDRESS_EXTENSION);
            }
        }

        public unsafe Asap2Symbol Extension
        {
            get
            {
                return new Asap2Symbol(m_pSymbols->Extension);
            }
        }

        /// <summary>
        /// The hash comes only from the instance root pointer, which keeps it consistent with ==
        /// and !=. Two values with equal instance roots but different schema or symbol pointers
        /// still hash the same.
        /// </summary>
        public override unsafe int GetHashCode()
        {
            // The pointer is cast to int and the result goes through a string and back, ending
            // with that same int. For example, an instance root at address 0x1000 hashes to 4096.
            // A null instance root hashes to 0.
            return int.Parse(((int)this.m_pbyInstanceRoot).ToString());
        }

        /// <summary>
        /// Two accessors are equal when their instance root pointers match. The schema, file info
        /// and symbol pointers are not compared, so values set up with different symbol tables over
        /// the same instance data count as equal.
        /// </summary>
        public static unsafe bool operator ==(DataAccess x, DataAccess y)
        {
            // Compares addresses only, never the bytes they point to. Two buffers with identical
            // contents at different addresses compare unequal, while a default value equals any
            // other value whose instance root is still null.
            return (x.m_pbyInstanceRoot == y.m_pbyInstanceRoot);
        }

        /// <summary>
        /// Always the exact negation of ==, based on the same single pointer.
        /// </summary>
        public static unsafe bool operator !=(DataAccess x, DataAccess y)
        {
            // For example, two default-constructed values both hold a null instance root, so ==
            // gives true and this gives false even if their symbol pointers were later set
            // differently.
            return (x.m_pbyInstanceRoot != y.m_pbyInstanceRoot) ? true : false;
        }

        /// <summary>
        /// Internal setup step that only stores the pointer. It does no validation and takes no
        /// ownership. Because DataAccess is a struct, this must be called on the value that will
        /// later be read, not on a copy of it.
        /// </summary>
        internal unsafe void SetScheme(TBlock* pSchemeRoot)
        {
            // Replaces the stored pointer in place. Wrappers already returned by RootBlock or
            // RootBlockType were built from the old pointer value, which this assignment cannot
            // change.
            m_pSchemeRoot = pSchemeRoot;
        }

        /// <summary>
        /// Stores the instance root that is used for equality, hashing and RootBlock. Changing it
        /// changes the value's identity under == and GetHashCode.
        /// </summary>
        internal unsafe void SetInstanceData(byte* pbyInstanceRoot)
        {
            // Setting this to null makes the value equal under == to a default-constructed
            // DataAccess, whatever the other three pointers hold.
            m_pbyInstanceRoot = pbyInstanceRoot;
        }

        /// <summary>
        /// Only stores the pointer. RootFileInfo reads it later without any check.
        /// </summary>
        internal unsafe void SetFileInfo(TFileInfo* pFileInfoRoot)
        {
            // Calling it again only swaps the pointer. Earlier FileInfo wrappers were built from
            // the previous pointer value.
            m_pFileInfoRoot = pFileInfoRoot;
        }

        /// <summary>
        /// Must be set before any symbol accessor or *_List accessor is read, because they all
        /// dereference this pointer.
        /// </summary>
        internal unsafe void SetSymbols(CSymbols* pSymbols)
        {
            // Switching to another table changes what every symbol getter and *_List getter
            // returns, but leaves == and GetHashCode unchanged, since m_pSymbols takes no part in
            // them.
            m_pSymbols = pSymbols;
        }
    }
}
