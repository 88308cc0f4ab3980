/*
 * Turns entries of the toolbox XML description into typed properties of a device parameter map.
 * CreateProperty picks a builder from the runtime type of the entry's edit control. Each builder
 * reads that control's defaults and limits and creates a property. It stores the property through
 * the dictionary indexer, attaches the device's communication renderer and copies a CtrId from the
 * properties already in the map. UpdatePropertyAssignedToRectangleControl runs later on a
 * rectangle property that already exists: it rereads only the min and max limits and keeps the
 * current position and size.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;

using RaceCon.Common;
using RaceCon.GuiLayer;

using DraroTorRaceCon.DDUXEditor.DLL.Model;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Model.Types;

namespace DraroTorRaceCon.DDUXEditor.Model
{   /// <summary>
    /// Class used for creation of properties in device parameter map from xml description.
    /// </summary>
    internal static class PropertyDictionaryConstruction
    {   /// <summary>
        /// Creates and initializes property of proper type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        public static void CreateProperty(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   if (entry?.MxeEdit == null)
            {   return;
            }

            // Dispatch uses C# type patterns on the edit-type object, so the concrete class
            // decides which builder runs. An entry that is null or has no edit element has already
            // returned without creating anything.
            switch (entry.MxeEdit.MxaType)
            {   case MxaEditTypeTextBox _: { CreatePropertyAssignedToTextBoxControl(properties, entry, device); break; }
                // Combo boxes split again on their source text. "enum" builds a drop-down property
                // and "channel" builds a channel property. Any other source, including null,
                // creates no property and raises no error.
                case MxaEditTypeComboBox a:
                {   switch (a.MxaSource)
                    {   case "enum": { CreatePropertyAssignedToDropDownControl(properties, entry, device); break; }
                        case "channel": { CreatePropertyAssignedToChannelControl(properties, entry, device); break; }
                        default: break;
                    }
                    break; 
                }
                case MxaEditTypeNumericUpDown _: { CreatePropertyAssignedToNumericUpDownControl(properties, entry, device); break; }
                case MxaEditTypeTicDialogButton _: { CreatePropertyAssignedToTickEditControl(properties, entry, device); break; }
                case MxaEditTypeFileOpen _: { CreatePropertyAssignedToFileOpenControl(properties, entry, device); break; }
                case MxaEditTypeColorBox _: { CreatePropertyAssignedToFColorBoxControl(properties, entry, device); break; }
                case MxaEditTypeCheckBox _: { CreatePropertyAssignedToCheckBoxControl(properties, entry, device); break; }
                case MxaEditTypeRectangle _: { CreatePropertyAssignedToRectangleControl(properties, entry, device); break; }
                // Only control types with no case above reach here, and the exception aborts the
                // whole call. The message embeds the edit type's ToString() text.
                default: { throw new ArgumentException($"Unsupported control type \"{entry.MxeEdit.MxaType}\"."); }
            }
        }

        /// <summary>
        /// Creates and initializes property of bool data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToCheckBoxControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var pcb = (MxaEditTypeCheckBox)entry.MxeEdit.MxaType;
            // Convert.ToBoolean returns false for null and throws FormatException for text other
            // than true or false in any letter case. Nothing here catches that, so the exception
            // leaves CreateProperty.
            bool bvalue = Convert.ToBoolean(pcb.MxaValue);
            // The chained assignment stores the new property and keeps the same instance in a
            // local for the next two setters. The factory picks the concrete property type from
            // entry.MxaType and receives the parsed bool as its initial value.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, bvalue);
            property.CommunicationInstance = device.CommunicationRenderer;
            // This lookup runs after the new property is stored, so it searches every value in the
            // map, the new one included. It takes the first CtrId with at least one character and
            // gives null when none exists.
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Creates and initializes property of Color data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToFColorBoxControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var fbc = (MxaEditTypeColorBox)entry.MxeEdit.MxaType;
            // The raw color text is first reduced by the entry's validation pattern. MxeValidation
            // is dereferenced without a null check, so a color entry needs a validation element.
            string value = fbc.MxaValue.GetRegexMatchResult(entry.MxeValidation.Value, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // A bare hex string such as FF8000 becomes 0xFF8000, so ColorTranslator.FromHtml reads
            // it as a hexadecimal number rather than as a color name. The prefix checks are
            // case-sensitive.
            if (!value.StartsWith("0x") && !value.StartsWith("#")) { value = "0x" + value; }
            // The factory gets no initial value here; the color is written right after creation.
            // That write casts to ElementProperty<uint>, so the factory must return that type for
            // this data type or an InvalidCastException follows. ToArgb puts alpha in the top
            // byte, and the cast to uint reinterprets the bits: #FF8000 has alpha 255, giving
            // 0xFFFF8000, which is 4294934528.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, null);
            property.CommunicationInstance = device.CommunicationRenderer;
            // Same CtrId lookup as the other builders. It runs before the color value is assigned,
            // which does not affect the search.
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
            ((ElementProperty<uint>)property).Value = (uint)ColorTranslator.FromHtml(value).ToArgb();
        }   // End method

        /// <summary>
        /// Creates and initializes property of FileType data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToFileOpenControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   properties[entry.MxaParam] = new ElementProperty<FileType>(FileType.Empty,
                                                                       entry.MxaParam,
                                                                       entry.MxeFunc,
                                                                       ElementPropertyConverter.ToSBEngine,
                                                                       ElementPropertyConverter.ToDevice,
                                                                       ElementPropertyConverter.ToProjectXml,
                                                                       ElementPropertyConverter.FromProjectXml)
            {   CommunicationInstance = device.CommunicationRenderer,
                CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId
            };
        }   // End method

        /// <summary>
        /// Creates and initializes property of TickType data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToTickEditControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   using (FrmTickMarks ticks = new FrmTickMarks((MxaEditTypeTicDialogButton)entry.MxeEdit.MxaType)) 
            {   ticks.Init();

                // Init must run before TicksType and GetTickList are read, because both come from
                // the dialog. The dictionary key and function come from the dialog's tick list,
                // not from entry.MxaParam. The form is disposed when the using block ends, after
                // the property has been built.
                var property = properties[ticks.GetTickList.MxaParam] = new ElementPropertyTickType<TickType>(ticks.TicksType,
                                                                                                               ticks.GetTickList.MxaParam,
                                                                                                               ticks.GetTickList.MxeFunc,
                                                                                                               ElementPropertyConverter.ToSBEngine,
                                                                                                               ElementPropertyConverter.ToDevice,
                                                                                                               ElementPropertyConverter.ToProjectXml,
                                                                                                               ElementPropertyConverter.FromProjectXml);
                // The renderer and CtrId are set while the dialog is still alive, matching every
                // other builder.
                property.CommunicationInstance = device.CommunicationRenderer;
                property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
            }
        }   // End method

        /// <summary>
        /// Creates and initializes property of numeric data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToNumericUpDownControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var tb = (MxaEditTypeNumericUpDown)entry.MxeEdit.MxaType;

            // Every branch below assigns min and max before they are used.
            decimal min, max;
            // This stays "0" when the XML has no default value, so the factory always receives a
            // numeric string.
            string value = "0";
            // The representer collects decimal places, limits and value so the range can be
            // applied to the default.
            NumericUpDownRepresenter nr = new NumericUpDownRepresenter();

            // An unparseable decimal-places value is logged, and the representer keeps its own
            // default.
            if (!string.IsNullOrEmpty(tb.MxaDecimalPlaces))
            {   try
                {   nr.DecimalPlaces = Convert.ToInt32(tb.MxaDecimalPlaces);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {   RcLogger.Error(typeof(PropertyDictionaryConstruction), $"Convert the decimal place value {tb.MxaDecimalPlaces} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
                }
            }

            // With a validation element, the regex-reduced text is parsed by ToInt32, so only
            // integers are allowed and "2.5" falls into the catch. Without one, ToDecimal accepts
            // fractions in the current culture, for example -10.5.
            if (!string.IsNullOrEmpty(tb.MxaMin))
            {   try
                {   min = entry.MxeValidation != null ? Convert.ToInt32(tb.MxaMin.GetRegexMatchResult(entry.MxeValidation.Value, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) : Convert.ToDecimal(tb.MxaMin);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {   RcLogger.Error(typeof(PropertyDictionaryConstruction), $"Convert the min value {tb.MxaMin} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
                    // An unreadable min is logged and widened to int.MinValue (-2147483648), so
                    // the lower bound is effectively unlimited.
                    min = Convert.ToDecimal(int.MinValue);
                }
            }
            else
            {   min = Convert.ToDecimal(int.MinValue);
            }

            // Max mirrors min: integer parsing after regex reduction when validation exists,
            // decimal parsing otherwise.
            if (!string.IsNullOrEmpty(tb.MxaMax))
            {   try
                {   max = entry.MxeValidation != null ? Convert.ToInt32(tb.MxaMax.GetRegexMatchResult(entry.MxeValidation.Value, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) : Convert.ToDecimal(tb.MxaMax);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {   RcLogger.Error(typeof(PropertyDictionaryConstruction), $"Convert the max value {tb.MxaMax} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
                    // An unreadable or missing max becomes int.MaxValue (2147483647).
                    max = Convert.ToDecimal(int.MaxValue);
                }
            }
            else
            {   max = Convert.ToDecimal(int.MaxValue);
            }

            // The limits are set before the value so the clamp below compares against the XML
            // range.
            nr.Minimum = min;
            nr.Maximum = max;

            // Without a default, value stays "0" and the representer's value is never used.
            if (!string.IsNullOrEmpty(tb.MxaValue))
            {   try
                {   decimal valueConvert = Convert.ToDecimal(tb.MxaValue);
                    // The default is clamped into the range: with min 0, max 100 and "150" the
                    // value becomes 100, and with "-5" it becomes 0.
                    nr.Value = valueConvert < nr.Minimum ? nr.Minimum : valueConvert > nr.Maximum ? nr.Maximum : valueConvert;
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {   RcLogger.Error(typeof(PropertyDictionaryConstruction), $"Convert the default value {tb.MxaValue} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
                    // On a parse failure the fallback 0 is assigned directly, without the clamp
                    // above.
                    nr.Value = 0;
                }
                // The decimal is formatted in the current culture, so 2.5 becomes "2,5" under a
                // culture with a comma separator. This string is the only thing passed to the
                // factory.
                value = nr.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            // Only the default string reaches the factory; min, max and decimal places computed
            // above are not passed to it here.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, value);
            property.CommunicationInstance = device.CommunicationRenderer;
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Creates and initializes property of string data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToTextBoxControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var tb = (MxaEditTypeTextBox)entry.MxeEdit.MxaType;
            // The text box default string is passed to the factory unchanged, and it may be null.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, tb.MxaValue);
            property.CommunicationInstance = device.CommunicationRenderer;
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Creates and initializes property of string data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToDropDownControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var combo = (MxaEditTypeComboBox)entry.MxeEdit.MxaType;
            // Drop-downs use MxaDefaultValue, not MxaValue, as the initial value.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, combo.MxaDefaultValue);
            property.CommunicationInstance = device.CommunicationRenderer;
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Creates and initializes property of string data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToChannelControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, null);
            // Channel properties start with a null initial value; the entry carries no default for
            // them here.
            property.CommunicationInstance = device.CommunicationRenderer;
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Creates and initializes property of Rectangle data type.
        /// </summary>
        /// <param name="properties">Properties collection.</param>
        /// <param name="entry">Xml entry.</param>
        /// <param name="device">Device reference.</param>
        private static void CreatePropertyAssignedToRectangleControl(PropertyDictionary properties, MxeEntry entry, IDeviceGappSource device)
        {   int xMin = 0;
            // Any component not named by a limit keeps 0 for its min, max and default.
            int yMin = 0;
            int widthMin = 0;
            int heightMin = 0;
            int xMax = 0;
            int yMax = 0;
            int widthMax = 0;
            int heightMax = 0;
            int xDefault = 0;
            int yDefault = 0;
            int widthDefault = 0;
            int heightDefault = 0;

            MxaEditTypeRectangle pmr = (MxaEditTypeRectangle)entry.MxeEdit.MxaType;
            // Each limit element describes one rectangle component by name.
            foreach (MxeEntryEditLimit limit in pmr.MxeLimit)
            {   ushort min, max, value;
                // ToUInt16 limits every bound to 0..65535. Negative or larger numbers throw
                // OverflowException, which is not caught here.
                min = Convert.ToUInt16(limit.MxaMin);
                max = Convert.ToUInt16(limit.MxaMax);
                // An empty default falls back to the minimum. For example, x with min 10, max 500
                // and no value gives an x default of 10.
                value = string.IsNullOrEmpty(limit.MxaValue) ? min : Convert.ToUInt16(limit.MxaValue);

                // Names match case-sensitively, and unknown names are ignored. If a name repeats,
                // the last limit wins.
                switch (limit.MxaName)
                {   case "x":
                    {   xMin = min;
                        xMax = max;
                        xDefault = value;
                        break;
                    }
                    case "width":
                    {   widthMin = min;
                        widthMax = max;
                        widthDefault = value;
                        break;
                    }
                    case "y":
                    {   yMin = min;
                        yMax = max;
                        yDefault = value;
                        break;
                    }
                    case "height":
                    {   heightMin = min;
                        heightMax = max;
                        heightDefault = value;
                        break;
                    }
                }
            }   // End foreach

            // Default, minimum and maximum are each packed into a Rectangle as x, y, width,
            // height. The three are combined into one RectangleType that the factory uses as the
            // initial value.
            var property = properties[entry.MxaParam] = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc,
                                                                                    RectangleType.FromRectangle(new Rectangle(xDefault, yDefault, widthDefault, heightDefault),
                                                                                                                new Rectangle(xMin, yMin, widthMin, heightMin),
                                                                                                                new Rectangle(xMax, yMax, widthMax, heightMax)));
            property.CommunicationInstance = device.CommunicationRenderer;
            property.CtrId = properties.Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
        }   // End method

        /// <summary>
        /// Used to update limits of Rectangle data type. Used in CondFormGroup to link together
        /// limits of ProcessLineLimiter pair that defines upper and lower process line limit
        /// in condition formatting.
        /// </summary>
        /// <param name="properties">Properties collection</param>
        /// <param name="entry">Xml entry</param>
        public static void UpdatePropertyAssignedToRectangleControl(PropertyDictionary properties, MxeEntry entry)
        {   int xMin = 0;
            // Only limits are rebuilt here; components without a limit entry get 0 for both min
            // and max.
            int yMin = 0;
            int widthMin = 0;
            int heightMin = 0;
            int xMax = 0;
            int yMax = 0;
            int widthMax = 0;
            int heightMax = 0;

            MxaEditTypeRectangle pmr = (MxaEditTypeRectangle)entry.MxeEdit.MxaType;
            foreach (MxeEntryEditLimit limit in pmr.MxeLimit)
            {   ushort min, max;
                // MxaValue is ignored on update, and ToUInt16 enforces the same 0..65535 range as
                // at creation.
                min = Convert.ToUInt16(limit.MxaMin);
                max = Convert.ToUInt16(limit.MxaMax);

                switch (limit.MxaName)
                {   case "x":
                    {   xMin = min;
                        xMax = max;
                        break;
                    }
                    case "width":
                    {   widthMin = min;
                        widthMax = max;
                        break;
                    }
                    case "y":
                    {   yMin = min;
                        yMax = max;
                        break;
                    }
                    case "height":
                    {   heightMin = min;
                        heightMax = max;
                        break;
                    }
                }
            }   // End foreach

            // The parameter must already hold an ElementProperty<RectangleType>; another property
            // type makes this cast throw.
            ElementProperty<RectangleType> property = (ElementProperty<RectangleType>)properties[entry.MxaParam];
            RectangleType rect = property.Value;
            // A new RectangleType replaces the old one. It carries the current X, Y, Width and
            // Height with the new limits, and this code does not check the position against them.
            property.Value = new RectangleType(rect.X, rect.Y, rect.Width, rect.Height, new Rectangle(xMin, yMin, widthMin, heightMin), new Rectangle(xMax, yMax, widthMax, heightMax));
        }
    }
}
