/*
 * Types that name display data types, look up child names that depend on a name, and choose the
 * scope in which a name must be unique.
 */
namespace RaceCon.FunctionLayer.BoxModel
{
    using System;
    using System.Collections.Generic;

    public enum DisplayDataType
    {
        UINT8,
        SINT8,
        UINT16,
        SINT16,
        UINT32,
        SINT32,
        FLOAT,
        STRING
    }

    public interface IChildNamesDependency
    {
        #region Methods (1)

        ISet<String> GetChildNamesWithName(String name);

        #endregion Methods
    }

    public enum NameUniqueType
    {
        None,
        TypeGroup,
        TypeGroupDevice,
        TypeGroupDDUXElement,
        OwnChildLevel,
        OwnChildLevelThisType
    }
}
