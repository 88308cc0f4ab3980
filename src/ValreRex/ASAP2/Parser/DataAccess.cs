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
                Asap2Block r = new Asap2Block(this.m_pSchemeRoot, this.m_pbyInstanceRoot);
                return r;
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
                Asap2BlockType r = new Asap2BlockType(this.m_pSchemeRoot);
                return r;
            }
        }

        /// <summary>
        /// Builds a new wrapper on each read from the pointer given to SetFileInfo.
        /// </summary>
        public unsafe FileInfo RootFileInfo
        {
            get
            {
                FileInfo r = new FileInfo(this.m_pFileInfoRoot);
                return r;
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
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->A2ML);
                return r;
            }
        }

        public unsafe Asap2Symbol A2ML_VERSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->A2ML_VERSION);
                return r;
            }
        }

        public unsafe Asap2Symbol ADDR_EPK
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ADDR_EPK);
                return r;
            }
        }

        public unsafe Asap2Symbol ADDRESS_MAPPING
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ADDRESS_MAPPING);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_BYTE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_BYTE);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_FLOAT32_IEEE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_FLOAT32_IEEE);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_FLOAT64_IEEE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_FLOAT64_IEEE);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_LONG
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_LONG);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_WORD
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_WORD);
                return r;
            }
        }

        public unsafe Asap2Symbol ALIGNMENT_INT64
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ALIGNMENT_INT64);
                return r;
            }
        }

        public unsafe Asap2Symbol ANNOTATION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ANNOTATION);
                return r;
            }
        }

        public unsafe Asap2Symbol ANNOTATION_LABEL
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ANNOTATION_LABEL);
                return r;
            }
        }

        public unsafe Asap2Symbol ANNOTATION_ORIGIN
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ANNOTATION_ORIGIN);
                return r;
            }
        }

        public unsafe Asap2Symbol ANNOTATION_TEXT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ANNOTATION_TEXT);
                return r;
            }
        }

        public unsafe Asap2Symbol ARRAY_SIZE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ARRAY_SIZE);
                return r;
            }
        }

        public unsafe Asap2Symbol ASAP2_VERSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ASAP2_VERSION);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_DESCR
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_DESCR);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_REF
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_REF);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_X);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_4);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_PTS_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_PTS_5);
                return r;
            }
        }

        /// <summary>
        /// Always returns a new list of exactly five entries in axis order X, Y, Z, 4, 5, so index
        /// 0 is X and index 4 is axis 5. Changing the returned list does not affect the symbol
        /// table or later reads. The same layout applies to the other *_List accessors.
        /// </summary>
        public unsafe IList<Asap2Symbol> AXIS_PTS_List
        {
            get
            {
                // Capacity 5 matches the five axis entries added below, so the list never grows.
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_PTS_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_PTS_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_PTS_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_PTS_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_PTS_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_RESCALE_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_X);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_RESCALE_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_RESCALE_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_RESCALE_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_4);
                return r;
            }
        }

        public unsafe Asap2Symbol AXIS_RESCALE_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> AXIS_RESCALE_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->AXIS_RESCALE_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol BIT_MASK
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->BIT_MASK);
                return r;
            }
        }

        public unsafe Asap2Symbol BIT_OPERATION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->BIT_OPERATION);
                return r;
            }
        }

        public unsafe Asap2Symbol BYTE_ORDER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->BYTE_ORDER);
                return r;
            }
        }

        public unsafe Asap2Symbol CALIBRATION_ACCESS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CALIBRATION_ACCESS);
                return r;
            }
        }

        public unsafe Asap2Symbol CALIBRATION_HANDLE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CALIBRATION_HANDLE);
                return r;
            }
        }

        public unsafe Asap2Symbol CALIBRATION_HANDLE_TEXT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CALIBRATION_HANDLE_TEXT);
                return r;
            }
        }

        public unsafe Asap2Symbol CALIBRATION_METHOD
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CALIBRATION_METHOD);
                return r;
            }
        }

        public unsafe Asap2Symbol CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol CHECKSUM
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CHECKSUM);
                return r;
            }
        }

        public unsafe Asap2Symbol COEFFS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COEFFS);
                return r;
            }
        }

        public unsafe Asap2Symbol COEFFS_LINEAR
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COEFFS_LINEAR);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPARISON_QUANTITY
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPARISON_QUANTITY);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPU_METHOD
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPU_METHOD);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPU_TAB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPU_TAB);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPU_TAB_REF
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPU_TAB_REF);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPU_VTAB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPU_VTAB);
                return r;
            }
        }

        public unsafe Asap2Symbol COMPU_VTAB_RANGE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->COMPU_VTAB_RANGE);
                return r;
            }
        }

        public unsafe Asap2Symbol CPU_TYPE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CPU_TYPE);
                return r;
            }
        }

        public unsafe Asap2Symbol CUSTOMER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CUSTOMER);
                return r;
            }
        }

        public unsafe Asap2Symbol CUSTOMER_NO
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CUSTOMER_NO);
                return r;
            }
        }

        public unsafe Asap2Symbol DATA_SIZE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DATA_SIZE);
                return r;
            }
        }

        public unsafe Asap2Symbol DEF_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DEF_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol DEFAULT_VALUE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DEFAULT_VALUE);
                return r;
            }
        }

        public unsafe Asap2Symbol DEFAULT_VALUE_NUMERIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DEFAULT_VALUE_NUMERIC);
                return r;
            }
        }

        public unsafe Asap2Symbol DEPENDENT_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DEPENDENT_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol DEPOSIT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DEPOSIT);
                return r;
            }
        }

        public unsafe Asap2Symbol DISCRETE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DISCRETE);
                return r;
            }
        }

        public unsafe Asap2Symbol DISPLAY_IDENTIFIER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DISPLAY_IDENTIFIER);
                return r;
            }
        }

        public unsafe Asap2Symbol DIST_OP_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DIST_OP_X);
                return r;
            }
        }

        public unsafe Asap2Symbol DIST_OP_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DIST_OP_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol DIST_OP_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DIST_OP_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol DIST_OP_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DIST_OP_4);
                return r;
            }
        }

        public unsafe Asap2Symbol DIST_OP_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DIST_OP_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> DIST_OP_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->DIST_OP_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->DIST_OP_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->DIST_OP_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->DIST_OP_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->DIST_OP_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol ECU
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ECU);
                return r;
            }
        }

        public unsafe Asap2Symbol ECU_ADDRESS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ECU_ADDRESS);
                return r;
            }
        }

        public unsafe Asap2Symbol ECU_CALIBRATION_OFFSET
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ECU_CALIBRATION_OFFSET);
                return r;
            }
        }

        public unsafe Asap2Symbol EPK
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->EPK);
                return r;
            }
        }

        public unsafe Asap2Symbol ERROR_MASK
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ERROR_MASK);
                return r;
            }
        }

        public unsafe Asap2Symbol EVENT_GROUP
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->EVENT_GROUP);
                return r;
            }
        }

        public unsafe Asap2Symbol EXTENDED_LIMITS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->EXTENDED_LIMITS);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_AXIS_PAR
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_AXIS_PAR_DIST
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR_DIST);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_AXIS_PAR_LIST
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_AXIS_PAR_LIST);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_X);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_4);
                return r;
            }
        }

        public unsafe Asap2Symbol FIX_NO_AXIS_PTS_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> FIX_NO_AXIS_PTS_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->FIX_NO_AXIS_PTS_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol FNC_VALUES
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FNC_VALUES);
                return r;
            }
        }

        public unsafe Asap2Symbol FORMAT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FORMAT);
                return r;
            }
        }

        public unsafe Asap2Symbol FORMULA
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FORMULA);
                return r;
            }
        }

        public unsafe Asap2Symbol FORMULA_INV
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FORMULA_INV);
                return r;
            }
        }

        public unsafe Asap2Symbol FRAME
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FRAME);
                return r;
            }
        }

        public unsafe Asap2Symbol FRAME_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FRAME_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol FUNCTION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FUNCTION);
                return r;
            }
        }

        public unsafe Asap2Symbol FUNCTION_LIST
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FUNCTION_LIST);
                return r;
            }
        }

        public unsafe Asap2Symbol FUNCTION_VERSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FUNCTION_VERSION);
                return r;
            }
        }

        public unsafe Asap2Symbol GROUP
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->GROUP);
                return r;
            }
        }

        public unsafe Asap2Symbol GUARD_RAILS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->GUARD_RAILS);
                return r;
            }
        }

        public unsafe Asap2Symbol HEADER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->HEADER);
                return r;
            }
        }

        public unsafe Asap2Symbol IDENTIFICATION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->IDENTIFICATION);
                return r;
            }
        }

        public unsafe Asap2Symbol IF_DATA
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->IF_DATA);
                return r;
            }
        }

        public unsafe Asap2Symbol IN_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->IN_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol LAYOUT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LAYOUT);
                return r;
            }
        }

        public unsafe Asap2Symbol LEFT_SHIFT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LEFT_SHIFT);
                return r;
            }
        }

        public unsafe Asap2Symbol LOC_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LOC_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol MAP_LIST
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MAP_LIST);
                return r;
            }
        }

        public unsafe Asap2Symbol MATRIX_DIM
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MATRIX_DIM);
                return r;
            }
        }

        public unsafe Asap2Symbol MAX_GRAD
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MAX_GRAD);
                return r;
            }
        }

        public unsafe Asap2Symbol MAX_REFRESH
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MAX_REFRESH);
                return r;
            }
        }

        public unsafe Asap2Symbol MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol MEMORY_LAYOUT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MEMORY_LAYOUT);
                return r;
            }
        }

        public unsafe Asap2Symbol MEMORY_SEGMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MEMORY_SEGMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol MODULE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MODULE);
                return r;
            }
        }

        public unsafe Asap2Symbol MOD_COMMON
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MOD_COMMON);
                return r;
            }
        }

        public unsafe Asap2Symbol MOD_PAR
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MOD_PAR);
                return r;
            }
        }

        public unsafe Asap2Symbol MONOTONY
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MONOTONY);
                return r;
            }
        }

        public unsafe Asap2Symbol MULTIPLEX
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MULTIPLEX);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_AXIS_PTS_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_X);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_AXIS_PTS_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_AXIS_PTS_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_AXIS_PTS_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_4);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_AXIS_PTS_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> NO_AXIS_PTS_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_AXIS_PTS_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol NO_OF_INTERFACES
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_OF_INTERFACES);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_RESCALE_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_RESCALE_X);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_RESCALE_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_RESCALE_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_RESCALE_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_RESCALE_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_RESCALE_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_RESCALE_4);
                return r;
            }
        }

        public unsafe Asap2Symbol NO_RESCALE_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NO_RESCALE_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> NO_RESCALE_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_RESCALE_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_RESCALE_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_RESCALE_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_RESCALE_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->NO_RESCALE_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol NUMBER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NUMBER);
                return r;
            }
        }

        public unsafe Asap2Symbol OFFSET_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OFFSET_X);
                return r;
            }
        }

        public unsafe Asap2Symbol OFFSET_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OFFSET_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol OFFSET_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OFFSET_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol OFFSET_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OFFSET_4);
                return r;
            }
        }

        public unsafe Asap2Symbol OFFSET_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OFFSET_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> OFFSET_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->OFFSET_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->OFFSET_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->OFFSET_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->OFFSET_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->OFFSET_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol OUT_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OUT_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol PHONE_NO
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PHONE_NO);
                return r;
            }
        }

        public unsafe Asap2Symbol PHYS_UNIT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PHYS_UNIT);
                return r;
            }
        }

        public unsafe Asap2Symbol PROJECT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PROJECT);
                return r;
            }
        }

        public unsafe Asap2Symbol PROJECT_NO
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PROJECT_NO);
                return r;
            }
        }

        public unsafe Asap2Symbol RASTER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RASTER);
                return r;
            }
        }

        public unsafe Asap2Symbol READ_ONLY
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->READ_ONLY);
                return r;
            }
        }

        public unsafe Asap2Symbol READ_WRITE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->READ_WRITE);
                return r;
            }
        }

        public unsafe Asap2Symbol RECORD_LAYOUT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RECORD_LAYOUT);
                return r;
            }
        }

        public unsafe Asap2Symbol REF_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->REF_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol REF_GROUP
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->REF_GROUP);
                return r;
            }
        }

        public unsafe Asap2Symbol REF_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->REF_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol REF_MEMORY_SEGMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->REF_MEMORY_SEGMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol REF_UNIT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->REF_UNIT);
                return r;
            }
        }

        public unsafe Asap2Symbol RESERVED
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RESERVED);
                return r;
            }
        }

        public unsafe Asap2Symbol RIGHT_SHIFT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIGHT_SHIFT);
                return r;
            }
        }

        public unsafe Asap2Symbol RIP_ADDR_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_X);
                return r;
            }
        }

        public unsafe Asap2Symbol RIP_ADDR_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol RIP_ADDR_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol RIP_ADDR_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_4);
                return r;
            }
        }

        public unsafe Asap2Symbol RIP_ADDR_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4. RIP_ADDR_W is
        /// not part of this list.
        /// </summary>
        public unsafe IList<Asap2Symbol> RIP_ADDR_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->RIP_ADDR_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->RIP_ADDR_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->RIP_ADDR_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->RIP_ADDR_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->RIP_ADDR_5); r.Add(_); }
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
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RIP_ADDR_W);
                return r;
            }
        }

        public unsafe Asap2Symbol ROOT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ROOT);
                return r;
            }
        }

        public unsafe Asap2Symbol SEED_KEY
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SEED_KEY);
                return r;
            }
        }

        public unsafe Asap2Symbol SIGN_EXTEND
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SIGN_EXTEND);
                return r;
            }
        }

        public unsafe Asap2Symbol SOURCE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SOURCE);
                return r;
            }
        }

        public unsafe Asap2Symbol SHIFT_OP_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SHIFT_OP_X);
                return r;
            }
        }

        public unsafe Asap2Symbol SHIFT_OP_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SHIFT_OP_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol SHIFT_OP_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SHIFT_OP_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol SHIFT_OP_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SHIFT_OP_4);
                return r;
            }
        }

        public unsafe Asap2Symbol SHIFT_OP_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SHIFT_OP_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> SHIFT_OP_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SHIFT_OP_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SHIFT_OP_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SHIFT_OP_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SHIFT_OP_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SHIFT_OP_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol SI_EXPONENTS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SI_EXPONENTS);
                return r;
            }
        }

        public unsafe Asap2Symbol SRC_ADDR_X
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SRC_ADDR_X);
                return r;
            }
        }

        public unsafe Asap2Symbol SRC_ADDR_Y
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SRC_ADDR_Y);
                return r;
            }
        }

        public unsafe Asap2Symbol SRC_ADDR_Z
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SRC_ADDR_Z);
                return r;
            }
        }

        public unsafe Asap2Symbol SRC_ADDR_4
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SRC_ADDR_4);
                return r;
            }
        }

        public unsafe Asap2Symbol SRC_ADDR_5
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SRC_ADDR_5);
                return r;
            }
        }

        /// <summary>
        /// Same five-entry layout as AXIS_PTS_List: X, Y, Z, 4, 5 at indices 0 to 4.
        /// </summary>
        public unsafe IList<Asap2Symbol> SRC_ADDR_List
        {
            get
            {
                IList<Asap2Symbol> r = new List<Asap2Symbol>(5);
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SRC_ADDR_X); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SRC_ADDR_Y); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SRC_ADDR_Z); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SRC_ADDR_4); r.Add(_); }
                { Asap2Symbol _; _ = new Asap2Symbol(m_pSymbols->SRC_ADDR_5); r.Add(_); }
                return r;
            }
        }

        public unsafe Asap2Symbol STATIC_RECORD_LAYOUT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->STATIC_RECORD_LAYOUT);
                return r;
            }
        }

        public unsafe Asap2Symbol STATUS_STRING_REF
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->STATUS_STRING_REF);
                return r;
            }
        }

        public unsafe Asap2Symbol STEP_SIZE
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->STEP_SIZE);
                return r;
            }
        }

        public unsafe Asap2Symbol SUB_FUNCTION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SUB_FUNCTION);
                return r;
            }
        }

        public unsafe Asap2Symbol SUB_GROUP
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SUB_GROUP);
                return r;
            }
        }

        public unsafe Asap2Symbol SUPPLIER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SUPPLIER);
                return r;
            }
        }

        public unsafe Asap2Symbol SYMBOL_LINK
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SYMBOL_LINK);
                return r;
            }
        }

        public unsafe Asap2Symbol SYSTEM_CONSTANT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SYSTEM_CONSTANT);
                return r;
            }
        }

        public unsafe Asap2Symbol S_REC_LAYOUT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->S_REC_LAYOUT);
                return r;
            }
        }

        public unsafe Asap2Symbol UNIT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UNIT);
                return r;
            }
        }

        public unsafe Asap2Symbol UNIT_CONVERSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UNIT_CONVERSION);
                return r;
            }
        }

        public unsafe Asap2Symbol USER
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->USER);
                return r;
            }
        }

        public unsafe Asap2Symbol USER_RIGHTS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->USER_RIGHTS);
                return r;
            }
        }

        public unsafe Asap2Symbol VARIANT_CODING
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VARIANT_CODING);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_ADDRESS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_ADDRESS);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_CRITERION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_CRITERION);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_FORBIDDEN_COMB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_FORBIDDEN_COMB);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_SELECTION_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_SELECTION_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_MEASUREMENT
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_MEASUREMENT);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_NAMING
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_NAMING);
                return r;
            }
        }

        public unsafe Asap2Symbol VAR_SEPARATOR
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VAR_SEPARATOR);
                return r;
            }
        }

        public unsafe Asap2Symbol VERSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VERSION);
                return r;
            }
        }

        public unsafe Asap2Symbol VIRTUAL
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VIRTUAL);
                return r;
            }
        }

        public unsafe Asap2Symbol VIRTUAL_CHARACTERISTIC
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VIRTUAL_CHARACTERISTIC);
                return r;
            }
        }

        public unsafe Asap2Symbol ASAP1B_ADDRESS
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ASAP1B_ADDRESS);
                return r;
            }
        }

        public unsafe Asap2Symbol ASAP1B_CAN
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ASAP1B_CAN);
                return r;
            }
        }

        public unsafe Asap2Symbol KP_BLOB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->KP_BLOB);
                return r;
            }
        }

        public unsafe Asap2Symbol DP_BLOB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DP_BLOB);
                return r;
            }
        }

        public unsafe Asap2Symbol PA_BLOB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PA_BLOB);
                return r;
            }
        }

        public unsafe Asap2Symbol QP_BLOB
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->QP_BLOB);
                return r;
            }
        }

        public unsafe Asap2Symbol FormatSpecification
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FormatSpecification);
                return r;
            }
        }

        public unsafe Asap2Symbol VersionNo
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VersionNo);
                return r;
            }
        }

        public unsafe Asap2Symbol UpgradNo
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UpgradNo);
                return r;
            }
        }

        public unsafe Asap2Symbol Address
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Address);
                return r;
            }
        }

        public unsafe Asap2Symbol Orig_Address
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Orig_Address);
                return r;
            }
        }

        public unsafe Asap2Symbol Mapping_Address
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Mapping_Address);
                return r;
            }
        }

        public unsafe Asap2Symbol Length
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Length);
                return r;
            }
        }

        public unsafe Asap2Symbol AlignmentBorder
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AlignmentBorder);
                return r;
            }
        }

        public unsafe Asap2Symbol label
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->label);
                return r;
            }
        }

        public unsafe Asap2Symbol origin
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->origin);
                return r;
            }
        }

        public unsafe Asap2Symbol annotation_text_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->annotation_text_);
                return r;
            }
        }

        public unsafe Asap2Symbol Number_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Number_);
                return r;
            }
        }

        public unsafe Asap2Symbol Attribute
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Attribute);
                return r;
            }
        }

        public unsafe Asap2Symbol InputQuantity
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->InputQuantity);
                return r;
            }
        }

        public unsafe Asap2Symbol Conversion
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Conversion);
                return r;
            }
        }

        public unsafe Asap2Symbol MaxAxisPoints
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MaxAxisPoints);
                return r;
            }
        }

        public unsafe Asap2Symbol LowerLimit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LowerLimit);
                return r;
            }
        }

        public unsafe Asap2Symbol UpperLimit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UpperLimit);
                return r;
            }
        }

        public unsafe Asap2Symbol Name
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Name);
                return r;
            }
        }

        public unsafe Asap2Symbol LongIdentifier
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LongIdentifier);
                return r;
            }
        }

        public unsafe Asap2Symbol Deposit_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Deposit_);
                return r;
            }
        }

        public unsafe Asap2Symbol MaxDiff
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MaxDiff);
                return r;
            }
        }

        public unsafe Asap2Symbol AxisPoints
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AxisPoints);
                return r;
            }
        }

        public unsafe Asap2Symbol Position
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Position);
                return r;
            }
        }

        public unsafe Asap2Symbol Datatype
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Datatype);
                return r;
            }
        }

        public unsafe Asap2Symbol IndexIncr_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->IndexIncr_);
                return r;
            }
        }

        public unsafe Asap2Symbol Addressing
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Addressing);
                return r;
            }
        }

        public unsafe Asap2Symbol MaxNumberOfRescalePairs
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MaxNumberOfRescalePairs);
                return r;
            }
        }

        public unsafe Asap2Symbol Mask
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Mask);
                return r;
            }
        }

        public unsafe Asap2Symbol ByteOrder
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ByteOrder);
                return r;
            }
        }

        public unsafe Asap2Symbol Type
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Type);
                return r;
            }
        }

        public unsafe Asap2Symbol Handle
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Handle);
                return r;
            }
        }

        public unsafe Asap2Symbol Method
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Method);
                return r;
            }
        }

        public unsafe Asap2Symbol Version_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Version_);
                return r;
            }
        }

        public unsafe Asap2Symbol Maxdiff_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Maxdiff_);
                return r;
            }
        }

        public unsafe Asap2Symbol ChecksumDll
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ChecksumDll);
                return r;
            }
        }

        public unsafe Asap2Symbol a
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->a);
                return r;
            }
        }

        public unsafe Asap2Symbol b
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->b);
                return r;
            }
        }

        public unsafe Asap2Symbol c
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->c);
                return r;
            }
        }

        public unsafe Asap2Symbol d
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->d);
                return r;
            }
        }

        public unsafe Asap2Symbol e
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->e);
                return r;
            }
        }

        public unsafe Asap2Symbol f
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->f);
                return r;
            }
        }

        public unsafe Asap2Symbol ConversionType
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ConversionType);
                return r;
            }
        }

        public unsafe Asap2Symbol Format_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Format_);
                return r;
            }
        }

        public unsafe Asap2Symbol Unit_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Unit_);
                return r;
            }
        }

        public unsafe Asap2Symbol NumberValuePairs
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NumberValuePairs);
                return r;
            }
        }

        public unsafe Asap2Symbol InVal
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->InVal);
                return r;
            }
        }

        public unsafe Asap2Symbol OutVal
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->OutVal);
                return r;
            }
        }

        public unsafe Asap2Symbol ConversionTable
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ConversionTable);
                return r;
            }
        }

        public unsafe Asap2Symbol NumberValueTriples
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NumberValueTriples);
                return r;
            }
        }

        public unsafe Asap2Symbol InValMin
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->InValMin);
                return r;
            }
        }

        public unsafe Asap2Symbol InValMax
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->InValMax);
                return r;
            }
        }

        public unsafe Asap2Symbol CPU
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CPU);
                return r;
            }
        }

        public unsafe Asap2Symbol Customer_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Customer_);
                return r;
            }
        }

        public unsafe Asap2Symbol Size
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Size);
                return r;
            }
        }

        public unsafe Asap2Symbol display_string
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->display_string);
                return r;
            }
        }

        public unsafe Asap2Symbol Formula_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Formula_);
                return r;
            }
        }

        public unsafe Asap2Symbol Characteristic_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Characteristic_);
                return r;
            }
        }

        public unsafe Asap2Symbol Mode
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Mode);
                return r;
            }
        }

        public unsafe Asap2Symbol display_name
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->display_name);
                return r;
            }
        }

        public unsafe Asap2Symbol ControlUnit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ControlUnit);
                return r;
            }
        }

        public unsafe Asap2Symbol Offset
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Offset);
                return r;
            }
        }

        public unsafe Asap2Symbol RasterGrpName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RasterGrpName);
                return r;
            }
        }

        public unsafe Asap2Symbol ShortName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ShortName);
                return r;
            }
        }

        public unsafe Asap2Symbol RasterID
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RasterID);
                return r;
            }
        }

        public unsafe Asap2Symbol Shift
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Shift);
                return r;
            }
        }

        public unsafe Asap2Symbol Numberapo
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Numberapo);
                return r;
            }
        }

        public unsafe Asap2Symbol Distance
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Distance);
                return r;
            }
        }

        public unsafe Asap2Symbol AxisPts_Value
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AxisPts_Value);
                return r;
            }
        }

        public unsafe Asap2Symbol NumberOfAxisPoints
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->NumberOfAxisPoints);
                return r;
            }
        }

        public unsafe Asap2Symbol IndexMode
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->IndexMode);
                return r;
            }
        }

        public unsafe Asap2Symbol Addresstype
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Addresstype);
                return r;
            }
        }

        public unsafe Asap2Symbol FormatString
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->FormatString);
                return r;
            }
        }

        public unsafe Asap2Symbol f_x
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->f_x);
                return r;
            }
        }

        public unsafe Asap2Symbol g_x
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->g_x);
                return r;
            }
        }

        public unsafe Asap2Symbol ScalingUnit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ScalingUnit);
                return r;
            }
        }

        public unsafe Asap2Symbol Rate
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Rate);
                return r;
            }
        }

        public unsafe Asap2Symbol VersionIdentifier
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->VersionIdentifier);
                return r;
            }
        }

        public unsafe Asap2Symbol GroupName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->GroupName);
                return r;
            }
        }

        public unsafe Asap2Symbol GroupLongIdentifier
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->GroupLongIdentifier);
                return r;
            }
        }

        public unsafe Asap2Symbol Comment
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Comment);
                return r;
            }
        }

        public unsafe Asap2Symbol MessageName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MessageName);
                return r;
            }
        }

        public unsafe Asap2Symbol MessageSize
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MessageSize);
                return r;
            }
        }

        public unsafe Asap2Symbol MessageSource
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MessageSource);
                return r;
            }
        }

        public unsafe Asap2Symbol Startbit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Startbit);
                return r;
            }
        }

        public unsafe Asap2Symbol DataSize
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DataSize);
                return r;
            }
        }

        public unsafe Asap2Symbol bitcount
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->bitcount);
                return r;
            }
        }

        public unsafe Asap2Symbol xDim
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->xDim);
                return r;
            }
        }

        public unsafe Asap2Symbol yDim
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->yDim);
                return r;
            }
        }

        public unsafe Asap2Symbol zDim
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->zDim);
                return r;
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
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Dim);
                return r;
            }
        }

        public unsafe Asap2Symbol MaxGradient
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MaxGradient);
                return r;
            }
        }

        public unsafe Asap2Symbol Resolution
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Resolution);
                return r;
            }
        }

        public unsafe Asap2Symbol Accuracy
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Accuracy);
                return r;
            }
        }

        public unsafe Asap2Symbol PrgType
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PrgType);
                return r;
            }
        }

        public unsafe Asap2Symbol MemoryType
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MemoryType);
                return r;
            }
        }

        public unsafe Asap2Symbol Monotony_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Monotony_);
                return r;
            }
        }

        public unsafe Asap2Symbol Tag
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Tag);
                return r;
            }
        }

        public unsafe Asap2Symbol Num
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Num);
                return r;
            }
        }

        public unsafe Asap2Symbol Telnum
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Telnum);
                return r;
            }
        }

        public unsafe Asap2Symbol ProjectNumber
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ProjectNumber);
                return r;
            }
        }

        public unsafe Asap2Symbol RasterName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->RasterName);
                return r;
            }
        }

        public unsafe Asap2Symbol CalDll
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CalDll);
                return r;
            }
        }

        public unsafe Asap2Symbol DaqDll
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->DaqDll);
                return r;
            }
        }

        public unsafe Asap2Symbol PgmDll
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PgmDll);
                return r;
            }
        }

        public unsafe Asap2Symbol Mass
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Mass);
                return r;
            }
        }

        public unsafe Asap2Symbol Time
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Time);
                return r;
            }
        }

        public unsafe Asap2Symbol ElectricCurrent
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ElectricCurrent);
                return r;
            }
        }

        public unsafe Asap2Symbol Temperature
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Temperature);
                return r;
            }
        }

        public unsafe Asap2Symbol AmountOfSubstance
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->AmountOfSubstance);
                return r;
            }
        }

        public unsafe Asap2Symbol LuminousIntensity
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->LuminousIntensity);
                return r;
            }
        }

        public unsafe Asap2Symbol Manufacturer
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Manufacturer);
                return r;
            }
        }

        public unsafe Asap2Symbol Value
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Value);
                return r;
            }
        }

        public unsafe Asap2Symbol Display
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Display);
                return r;
            }
        }

        public unsafe Asap2Symbol Gradient
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Gradient);
                return r;
            }
        }

        public unsafe Asap2Symbol UserName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UserName);
                return r;
            }
        }

        public unsafe Asap2Symbol UserLevelId
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->UserLevelId);
                return r;
            }
        }

        public unsafe Asap2Symbol CriterionName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CriterionName);
                return r;
            }
        }

        public unsafe Asap2Symbol CriterionValue
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CriterionValue);
                return r;
            }
        }

        public unsafe Asap2Symbol Separator
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Separator);
                return r;
            }
        }

        public unsafe Asap2Symbol MeasuringChannel
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->MeasuringChannel);
                return r;
            }
        }

        public unsafe Asap2Symbol Identifier
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Identifier);
                return r;
            }
        }

        public unsafe Asap2Symbol Project_
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Project_);
                return r;
            }
        }

        public unsafe Asap2Symbol ASAP2Version
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ASAP2Version);
                return r;
            }
        }

        public unsafe Asap2Symbol TextString
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->TextString);
                return r;
            }
        }

        public unsafe Asap2Symbol display_value
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->display_value);
                return r;
            }
        }

        public unsafe Asap2Symbol PhysUnit
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->PhysUnit);
                return r;
            }
        }

        public unsafe Asap2Symbol StepSize
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->StepSize);
                return r;
            }
        }

        public unsafe Asap2Symbol SymbolName
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->SymbolName);
                return r;
            }
        }

        public unsafe Asap2Symbol ValuePairs
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ValuePairs);
                return r;
            }
        }

        public unsafe Asap2Symbol ValueTriples
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ValueTriples);
                return r;
            }
        }

        public unsafe Asap2Symbol CURVE_AXIS_REF
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CURVE_AXIS_REF);
                return r;
            }
        }

        public unsafe Asap2Symbol CurveAxis
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->CurveAxis);
                return r;
            }
        }

        public unsafe Asap2Symbol ECU_ADDRESS_EXTENSION
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->ECU_ADDRESS_EXTENSION);
                return r;
            }
        }

        public unsafe Asap2Symbol Extension
        {
            get
            {
                Asap2Symbol r = new Asap2Symbol(m_pSymbols->Extension);
                return r;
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
            return (x.m_pbyInstanceRoot == y.m_pbyInstanceRoot);
        }

        /// <summary>
        /// Always the exact negation of ==, based on the same single pointer.
        /// </summary>
        public static unsafe bool operator !=(DataAccess x, DataAccess y)
        {
            return (x.m_pbyInstanceRoot != y.m_pbyInstanceRoot) ? true : false;
        }

        /// <summary>
        /// Internal setup step that only stores the pointer. It does no validation and takes no
        /// ownership. Because DataAccess is a struct, this must be called on the value that will
        /// later be read, not on a copy of it.
        /// </summary>
        internal unsafe void SetScheme(TBlock* pSchemeRoot)
        {
            m_pSchemeRoot = pSchemeRoot;
        }

        /// <summary>
        /// Stores the instance root that is used for equality, hashing and RootBlock. Changing it
        /// changes the value's identity under == and GetHashCode.
        /// </summary>
        internal unsafe void SetInstanceData(byte* pbyInstanceRoot)
        {
            m_pbyInstanceRoot = pbyInstanceRoot;
        }

        /// <summary>
        /// Only stores the pointer. RootFileInfo reads it later without any check.
        /// </summary>
        internal unsafe void SetFileInfo(TFileInfo* pFileInfoRoot)
        {
            m_pFileInfoRoot = pFileInfoRoot;
        }

        /// <summary>
        /// Must be set before any symbol accessor or *_List accessor is read, because they all
        /// dereference this pointer.
        /// </summary>
        internal unsafe void SetSymbols(CSymbols* pSymbols)
        {
            m_pSymbols = pSymbols;
        }
    }
}
