/*
 * Drag-and-drop channel with address, range, unit, format and data type, plus value access by
 * value type.
 */
using RaceCon.A2L;

namespace RaceCon.Model.Signals
{
    public interface IDragDropChannelType : IDragDropType, IExtendedA2lName
    {
        uint Address { get; }
        double Min { get; }
        double Max { get; }
        string Unit { get; }
        string Format { get; }
        DataTypes DataType { get; }
        object getValueObject(ValueObjectType valueType);
        /// <summary>
        /// This overload returns a bool and hands the value back both as a double and as a string,
        /// for a given number of decimal places.
        /// </summary>
        bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue);

        uint getFormatValueDecimalCount();
        uint getFormatValueLength();
        bool isVerbalConversion();
    }
}
