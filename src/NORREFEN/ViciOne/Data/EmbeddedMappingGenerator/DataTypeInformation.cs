/*
 * Describes a connector data type for the embedded mapping as three values: a main type, a sub
 * type and a maximum length. The one-argument constructor refuses String, sets the sub type to
 * Invalid and sets the length to LinkTableEntryIODetails.gm. The three-argument constructor
 * accepts any type and caps the length at that same value. The public setters apply neither rule.
 */
using System;
using System.Linq;

using EmbeddedEnums = NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums;

using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries.Base;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
    public class DataTypeInformation
    {

        private NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes _embeddedDataType = default(NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes);

        public DataTypeInformation(NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes embeddedDataType)
        {
            // String is rejected here with InvalidOperationException, so a String type can only be
            // built through the three-argument constructor, which carries a sub type and a length.
            if (embeddedDataType == NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes.String)
                throw new InvalidOperationException(global::Module1.aa<string>(126585020u) + embeddedDataType.ToString() + global::Module1.v<string>(2105802079u));
            this.EmbeddedDataType = embeddedDataType;
            this.EmbeddedSubDataType = NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes.Invalid;
            this.MaxLength = LinkTableEntryIODetails.gm;
        }

        public DataTypeInformation(NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes embeddedDataType, NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes subDataType, ushort maxLength)
        {
            this.EmbeddedDataType = embeddedDataType;
            this.EmbeddedSubDataType = subDataType;
            // Caps the length: a maxLength above LinkTableEntryIODetails.gm is stored as gm, and
            // smaller values, zero included, are kept as given.
            this.MaxLength = Math.Min(LinkTableEntryIODetails.gm, maxLength);
        }

        /// <summary>
        /// Plain read-write wrapper over _embeddedDataType; assigning String through this setter is
        /// allowed even though the one-argument constructor refuses it.
        /// </summary>
        public NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes EmbeddedDataType
        {
            get
            {
                NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes result = default(NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorDataTypes);
                result = this._embeddedDataType;
                return result;
            }
            set
            {
                this._embeddedDataType = value;
            }
        }

        /// <summary>
        /// Starts as Invalid, and both constructors assign it again, the first one explicitly with
        /// Invalid.
        /// </summary>
        private NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes _embeddedSubDataType = NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes.Invalid;

        public NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes EmbeddedSubDataType
        {
            get
            {
                NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums.ConnectorSubDataTypes result = this._embeddedSubDataType;
                return result;
            }
            set
            {
                this._embeddedSubDataType = value;
            }
        }

        public ushort MaxLength
        {
            get
            {
                ushort result = default(ushort);
                result = this._maxLength;
                return result;
            }
            set
            {
                this._maxLength = value;
            }
        }

        /// <summary>
        /// The zero default is never seen after construction, because each constructor assigns
        /// MaxLength.
        /// </summary>
        private ushort _maxLength = default(ushort);
    }
}
