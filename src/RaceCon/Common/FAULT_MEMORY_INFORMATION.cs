/*
 * Reads a fault-memory description from XML and maps an error value plus a location number to the
 * matching error text. XmlSerializer passes the ErrorType list to the ErrorTypes setter, which
 * indexes the entries by Value in ErrorTypesDict. getErrorText then searches the location ranges
 * of that value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace RaceCon.Common
{
    [XmlRoot]
    public sealed class FAULT_MEMORY_INFORMATION
    {
        public static FAULT_MEMORY_INFORMATION deserialize(Stream stream)
        {
            // A new serializer is built on each call, unlike the shared one in ECC.
            var xs = SafeXmlSerializerFactory.create(typeof(FAULT_MEMORY_INFORMATION));
            return (FAULT_MEMORY_INFORMATION)xs.Deserialize(stream);
        }

        public static FAULT_MEMORY_INFORMATION deserialize(string fileName)
        {
            // FileShare.Read lets other readers open the file while it is being parsed.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
                return deserialize(fs);
            }
 	}

       public struct ErrorLocation
        {
            [XmlAttribute]
            public Int32 Start;
            [XmlAttribute]
            public Int32 End;
        }

        [XmlRoot(Namespace = "", IsNullable = false)]
        [XmlType(AnonymousType = true)]
        public struct ErrorLocationsList
        {
            [XmlElement("ErrorLocation")]
            public ErrorLocation[] ErrorLocationList;
            [XmlAttribute]
            public String ErrorText;
        }

        public struct ErrorType
        {
            [XmlAttribute]
            public Int32 Value;
            [XmlElement("ErrorLocations")]
            public ErrorLocationsList[] ErrorLocationsList;
        }

        [XmlIgnore]
        public ErrorTypeDict ErrorTypesDict;

        public sealed class ErrorTypeDict : Dictionary<Int32, ErrorType>
        {

        }

        [XmlRoot(Namespace = "", IsNullable = false)]
        [XmlType(AnonymousType = true)]
        public struct ErrorTypeList
        {
            [XmlElement("ErrorType")]
            public ErrorType[] ErrorTypes;
        }

        public ErrorTypeList ErrorTypes
        {
            // The getter copies the dictionary values into a new array. It reads ErrorTypesDict
            // directly, so the setter must have run first.
            get
            {
                ErrorTypeList result = new ErrorTypeList();
                result.ErrorTypes = new ErrorType[ErrorTypesDict.Count];
                var enumer = ErrorTypesDict.GetEnumerator();
                int i = 0;
                while (enumer.MoveNext())
                {
                    result.ErrorTypes[i++] = enumer.Current.Value;
                }

                return result;
            }
            set
            {
                ErrorTypesDict = new ErrorTypeDict();
                if (value.ErrorTypes != null)
                {
                    // Walking backwards makes the earliest entry win for a repeated Value. With
                    // entries A then B, both Value 5, B is stored first and A then overwrites it.
                    for (int i = value.ErrorTypes.Length - 1; i >= 0; i--)
                    {
                        var error = value.ErrorTypes[i];
                        ErrorTypesDict[error.Value] = error;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the first ErrorLocations group, in file order, that holds a range
        /// containing location. Both ends are inclusive, so range 10 to 20 matches 10 and 20 but
        /// not 21. An unknown value or no matching range gives an empty string.
        /// </summary>
        public String getErrorText(Int32 value, Int32 location)
        {
            
           if(ErrorTypesDict.ContainsKey(value))
            {
                for (int i = 0; i < ErrorTypesDict[value].ErrorLocationsList.Length; i++)
                {
                    for (int j = 0; j < ErrorTypesDict[value].ErrorLocationsList[i].ErrorLocationList.Length; j++)
                    {
                        if (location >= ErrorTypesDict[value].ErrorLocationsList[i].ErrorLocationList[j].Start &&
                            location <= ErrorTypesDict[value].ErrorLocationsList[i].ErrorLocationList[j].End)
                        {
                            return ErrorTypesDict[value].ErrorLocationsList[i].ErrorText;
                        }
                    }
                }
            }
            return String.Empty;
        }
    }
}
