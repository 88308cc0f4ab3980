/*
 * Binds one property name and a data type string to the property dictionaries of the selected
 * display elements, keyed by control id. InjectProperties fills this map when the selection
 * changes. GetValueHelper returns the typed property for one control id, and SetValueHelper turns
 * an edited value into CmdChangeDduxProperty commands for each selected element whose value
 * differs, adding them to CmdStack as one CmdActionList. The dataType string selects both the cast
 * and the conversion, so it must match the generic type of the stored property. The derived
 * classes only add extra handler delegates or file-open settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Model;
using RaceCon.Common;
using System.Diagnostics.CodeAnalysis;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using System.IO;
using DraroTorRaceCon.DDUXEditor.DLL.Commands;
using DraroTorRaceCon.DDUXEditor.DLL.Model;

namespace DraroTorRaceCon.DDUXEditor.Views.Utilities
{
    using ChannelType = DraroTorRaceCon.DDUXEditor.Model.Types.ChannelType;
    internal class TagOfControl : IPropertiesDictionaryInjection
    {
        public EventHandler DelegateValueChanged;
        private readonly string dataType;
        /// <summary>
        /// Maps a control id, decoded from UTF-8 and including any trailing NUL, to that element's
        /// properties keyed by property name.
        /// </summary>
        private readonly Dictionary<string, PropertyDictionary> propertyDictionary = new Dictionary<string, PropertyDictionary>();

        public TagOfControl(EventHandler delegateValueChanged, string propetyName, string dataType)
        {
            DelegateValueChanged = delegateValueChanged;
            PropertyName = propetyName;
            this.dataType = dataType;
        }

        /// <summary>
        /// The first call fills the map; later calls keep it only while every incoming control id
        /// is already known. One unknown id clears every entry not stored in the same call, so
        /// switching selection starts a new set.
        /// </summary>
        public void InjectProperties(IList<PropertyDictionary> propertiesDictionary, IDeviceDynConfig device)
        {
            if (propertyDictionary.Count == 0)
            {
                foreach (var propertyDict in propertiesDictionary)
                {
                    var ctrIds = propertyDict.Values.Select(x => x.CtrId).ToList();
                    // ctrIds[0] requires at least one property in each dictionary, and Add throws
                    // an ArgumentException on a repeated id.
                    var ctrId = Encoding.UTF8.GetString(ctrIds[0]); //CtrIds are fully identical as we checked initially
                    propertyDictionary.Add(ctrId, propertyDict); //problem if same tag two times in template display element
                }
            }
            else
            {
                // Example: with stored keys {A, B} and incoming [A, C], A is known and recorded, C
                // is unknown so B is removed, leaving {A, C}; with incoming [C, A], nothing has
                // been recorded yet when C is seen, so both A and B are dropped before C and A are
                // stored.
                var storedIds = new HashSet<string>();
                foreach (var propertyDict in propertiesDictionary)
                {
                    var ctrIds = propertyDict.Values.Select(x => x.CtrId).ToList();
                    var ctrId = Encoding.UTF8.GetString(ctrIds[0]); //CtrIds are fully identical as we checked initially
                    if (!propertyDictionary.ContainsKey(ctrId))
                    {
                        foreach (var staleId in propertyDictionary.Keys.Where(k => !storedIds.Contains(k)).ToList())
                        {
                            propertyDictionary.Remove(staleId);
                        }
                    }

                    // The indexer replaces the entry for a known id and adds one for a new id.
                    propertyDictionary[ctrId] = propertyDict;
                    storedIds.Add(ctrId);
                }
            }
        }

        // disable FxCop because of not solvable catch.
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Critical:Can only catch general exceptions type")]
        public void SetValueHelper(object value, IDeviceGappSource device, object commandStackGroup = null)
        {
            try
            {
                // The snapshot also supplies the count that picks singular or plural rectangle
                // descriptions.
                var dictionaries = propertyDictionary.Values.ToList();
                var actions = new List<ICmd>();
                var descriptionAction = default(string);
                foreach (var dict in dictionaries)
                {
                    // Elements already holding the value are skipped, so only the differing ones
                    // get commands.
                    if (ValueEquals(value, dict[PropertyName].GetValue))
                    {
                        continue;
                    }

                    // Convert throws on bad input, for example 300 for "uint8" raises
                    // OverflowException; the catch below then logs it and no command is added.
                    switch (dataType)
                    {
                        case "bool":
                            actions.Add(new CmdChangeDduxProperty<bool>(dict[PropertyName], ((ElementProperty<bool>)dict[PropertyName]).Value, Convert.ToBoolean(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "int8":
                            actions.Add(new CmdChangeDduxProperty<sbyte>(dict[PropertyName], ((ElementProperty<sbyte>)dict[PropertyName]).Value, Convert.ToSByte(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "uint8":
                            actions.Add(new CmdChangeDduxProperty<byte>(dict[PropertyName], ((ElementProperty<byte>)dict[PropertyName]).Value, Convert.ToByte(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "int16":
                            actions.Add(new CmdChangeDduxProperty<short>(dict[PropertyName], ((ElementProperty<short>)dict[PropertyName]).Value, Convert.ToInt16(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "uint16":
                            actions.Add(new CmdChangeDduxProperty<ushort>(dict[PropertyName], ((ElementProperty<ushort>)dict[PropertyName]).Value, Convert.ToUInt16(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "int32":
                            actions.Add(new CmdChangeDduxProperty<int>(dict[PropertyName], ((ElementProperty<int>)dict[PropertyName]).Value, Convert.ToInt32(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "uint32":
                            actions.Add(new CmdChangeDduxProperty<uint>(dict[PropertyName], ((ElementProperty<uint>)dict[PropertyName]).Value, Convert.ToUInt32(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "float":
                            actions.Add(new CmdChangeDduxProperty<float>(dict[PropertyName], ((ElementProperty<float>)dict[PropertyName]).Value, Convert.ToSingle(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "string":
                            actions.Add(new CmdChangeDduxProperty<string>(dict[PropertyName], ((ElementProperty<string>)dict[PropertyName]).Value, Convert.ToString(value), string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value)));
                            break;
                        case "channel":
                            // value must be a ChannelType; a null channel reference produces
                            // ChannelType.Empty, and only a non-null "ChInput" channel also
                            // updates the range and decimals.
                            var channel = ((ChannelType)value).ChannelReference;
                            var initialType = ((ElementPropertyChannelType)dict[PropertyName]).Value;
                            var newType = channel == null ? ChannelType.Empty : new ChannelType(channel);
                            if (channel != null && PropertyName.Equals("ChInput"))
                            {
                                if (dict.ContainsKey("value_min"))
                                {
                                    // Example: a channel Min of -1e12 is clamped to int.MinValue,
                                    // so value_min becomes -2147483648 as a float.
                                    var newMin = Convert.ToSingle(Math.Max(newType.Min, int.MinValue)); //dont use newType.MIN, because the data type of value_min can be int32
                                    actions.Add(new CmdChangeDduxProperty<float>(dict["value_min"], ((ElementProperty<float>)dict["value_min"]).Value, newMin, string.Empty));
                                }

                                if (dict.ContainsKey("value_max"))
                                {
                                    var newMax = Convert.ToSingle(Math.Min(newType.Max, int.MaxValue)); //dont use newType.MAX, because the data type of value_max can be int32
                                    actions.Add(new CmdChangeDduxProperty<float>(dict["value_max"], ((ElementProperty<float>)dict["value_max"]).Value, newMax, string.Empty));
                                }

                                if (dict.ContainsKey("decimals"))
                                {
                                    actions.Add(new CmdChangeDduxProperty<byte>(dict["decimals"], ((ElementProperty<byte>)dict["decimals"]).Value, newType.DecimalPlaces, string.Empty));
                                }
                            }

                            // The channel commands carry empty descriptions, so descriptionAction
                            // is set here; otherwise the fallback below could take an empty text
                            // from a value_min command.
                            actions.Add(new CmdChangeDduxProperty<ChannelType>(dict[PropertyName], initialType, newType, string.Empty));
                            descriptionAction = string.Format(App.Properties.Resources.strChangedElementPropertyTo, dict[PropertyName].PropertyName, value);
                            break;
                        case "tick":
                            actions.Add(new CmdChangeDduxProperty<TickType>(dict[PropertyName], ((ElementProperty<TickType>)dict[PropertyName]).Value, (TickType)value, string.Format(App.Properties.Resources.strChangedElementProperty, dict[PropertyName].PropertyName)));
                            break;
                        case "image":
                            // An empty filename gets a generated unique name in the style's folder
                            // under Images in the gApp source; the StyleIndex is kept.
                            var newFilename = value as FileType;
                            var fullfilePath = Path.Combine(device.GappDirectorySource, "Images", newFilename.GetStyleDirectoryName());
                            
                            var filename = string.IsNullOrEmpty(newFilename.Filename) ? GetSecureUniqueFileName(newFilename, fullfilePath + Path.DirectorySeparatorChar) : newFilename.Filename;
                            var newFilenameValue = new FileType(filename, newFilename.StyleIndex);
                            
                            actions.Add(new CmdChangeDduxProperty<FileType>(dict[PropertyName], ((ElementProperty<FileType>)dict[PropertyName]).Value, newFilenameValue, string.Format(App.Properties.Resources.strChangedElementProperty, dict[PropertyName].PropertyName)));
                            break;
                        case "rectangle":
                            var newRectangleValues = value as RectangleType;
                            var oldRectangleValues = ((ElementProperty<RectangleType>)dict[PropertyName]).Value;
                            // Components that are not valid keep their old values, so a partial
                            // edit such as width only leaves X, Y and height unchanged.
                            var newX = newRectangleValues.X.IsValid ? newRectangleValues.X : oldRectangleValues.X;
                            var newY = newRectangleValues.Y.IsValid ? newRectangleValues.Y : oldRectangleValues.Y;
                            var newWidth = newRectangleValues.Width.IsValid ? newRectangleValues.Width : oldRectangleValues.Width;
                            var newHeight = newRectangleValues.Height.IsValid ? newRectangleValues.Height : oldRectangleValues.Height;
                            // If X and Y are unchanged the change counts as a resize, otherwise as
                            // a move, with the plural text when more than one element is selected.
                            var rectangleDescription = newX.Equals(oldRectangleValues.X) && newY.Equals(oldRectangleValues.Y) 
                                ? dictionaries.Count > 1 ? App.Properties.Resources.strResizedDisplayElements : App.Properties.Resources.strResizedDisplayElement
                                : dictionaries.Count > 1 ? App.Properties.Resources.strMovedDisplayElements : App.Properties.Resources.strMovedDisplayElement;

                            // Minimum and Maximum are always carried over from the old rectangle.
                            actions.Add(new CmdChangeDduxProperty<RectangleType>(dict[PropertyName], oldRectangleValues,
                                new RectangleType(newX, newY, newWidth, newHeight, oldRectangleValues.Minimum, oldRectangleValues.Maximum), rectangleDescription));
                            break;
                        // An unknown dataType adds no command for that element.
                        default:
                            break;
                    }
                }

                // Nothing is added when every element already matched, so there is no empty step.
                if (actions.Count > 0)
                {
                    descriptionAction = descriptionAction ?? actions[0].Description;
                    CmdStack.add(new CmdActionList(actions, descriptionAction) { Group = commandStackGroup }, true);
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Covert the value of element property " + this.PropertyName + " was failed", ex);
            }
        }

        public static string GetSecureUniqueFileName(object value, string fullfilePath)
        {
            // fullfilePath ends with a separator, so GetDirectoryName returns that folder itself;
            // the "*.png" mask also matches ".9.png" files.
            List<string> existingFilenames = new List<string>(Directory.GetFiles(Path.GetDirectoryName(fullfilePath), "*.png"));
            // Keeps the double extension, so "a.9.png" gives ".9.png" and "a.png" gives ".png".
            var extension = ((FileType)value).Filename.EndsWith(".9.png") ? ".9.png" : ".png";
            var strGenFilename = FileType.GetUniqueFileName(existingFilenames, extension);
            return strGenFilename;
        }

        public string PropertyName { get; }

        /// <summary>
        /// True when properties of more than one control id are held.
        /// </summary>
        public bool IsMultiselectActive => propertyDictionary.Count > 1;
        public string KeyStrId { get; set; }

        private static bool ValueEquals(object lhs, object rhs)
        {
            try
            {
                if (lhs == null && rhs == null)
                {
                    return true;
                }

                if (lhs == null)
                {
                    return false;
                }

                // The stored value is converted to the type of the incoming value, so an int 5 and
                // a byte 5 compare equal; values that cannot be converted throw and count as
                // different, which makes SetValueHelper create a command.
                var convertedRhs = Convert.ChangeType(rhs, lhs.GetType());

                return lhs.Equals(convertedRhs);
            }
            catch
            {
                return false;
            }
        }

        public ElementPropertyBase GetValueHelper(string ctrId)
        {
            // A null id is accepted only for tick properties under multiselection, and only when
            // every selected element has the same TemplateOfCtrl value.
            if (ctrId == null && dataType == "tick")
            {
                if (propertyDictionary.Count > 1)
                {
                    ElementPropertyBase previousTemplate = null;
                    foreach (var propertyDict in propertyDictionary.Values)
                    {
                        if (previousTemplate == null)
                        {
                            // Any selected element without a TemplateOfCtrl entry stops the lookup
                            // with NotSupportedException.
                            if (!propertyDict.TryGetValue("TemplateOfCtrl", out previousTemplate))
                            {
                                throw new NotSupportedException(App.Properties.Resources.strErrorDispUnableToReadTemplateType);
                            }
                        }
                        else
                        {
                            if (!propertyDict.TryGetValue("TemplateOfCtrl", out var templateOfCtrl))
                            {
                                throw new NotSupportedException(App.Properties.Resources.strErrorDispUnableToReadTemplateType);
                            }

                            if (!templateOfCtrl.GetValue.Equals(previousTemplate.GetValue))
                            {
                                throw new NotSupportedException(App.Properties.Resources.strErrorDispMultiSelectTickEdit);
                            }
                        }
                    }

                    // Because all templates match, the first element's tick property stands in for
                    // the whole selection.
                    ctrId = propertyDictionary.Keys.First();
                }
                else
                {
                    // A null id with zero or one stored element is logged and rejected.
                    RcLogger.Error(this, "Display element 'null' requested property access. " + PropertyName + " (type " + dataType + ").");
                    throw new ArgumentNullException(App.Properties.Resources.strErrorDispCtrIdNull);
                }
            }

            // An id that is not in the map is logged and rejected with an exception.
            if (!propertyDictionary.ContainsKey(ctrId))
            {
                RcLogger.Error(this, "Display element property " + ctrId + "." + PropertyName + " (type " + dataType + ") couldn't be found.");
                throw new ArgumentNullException(App.Properties.Resources.strErrorDispCtrIdNull);
            }

            // Channel and tick use their dedicated property classes; a property whose generic type
            // differs from dataType throws InvalidCastException here.
            switch (dataType)
            {
                case "bool":
                    return (ElementProperty<bool>)propertyDictionary[ctrId][PropertyName];
                case "int8":
                    return (ElementProperty<sbyte>)propertyDictionary[ctrId][PropertyName];
                case "uint8":
                    return (ElementProperty<byte>)propertyDictionary[ctrId][PropertyName];
                case "int16":
                    return (ElementProperty<short>)propertyDictionary[ctrId][PropertyName];
                case "uint16":
                    return (ElementProperty<ushort>)propertyDictionary[ctrId][PropertyName];
                case "int32":
                    return (ElementProperty<int>)propertyDictionary[ctrId][PropertyName];
                case "uint32":
                    return (ElementProperty<uint>)propertyDictionary[ctrId][PropertyName];
                case "float":
                    return (ElementProperty<float>)propertyDictionary[ctrId][PropertyName];
                case "string":
                    return (ElementProperty<string>)propertyDictionary[ctrId][PropertyName];
                case "channel":
                    return (ElementPropertyChannelType)propertyDictionary[ctrId][PropertyName];
                case "tick":
                    return (ElementPropertyTickType<TickType>)propertyDictionary[ctrId][PropertyName];
                case "image":
                    return (ElementProperty<FileType>)propertyDictionary[ctrId][PropertyName];
                case "rectangle":
                    return (ElementProperty<RectangleType>)propertyDictionary[ctrId][PropertyName];
            }

            // Reached only for a dataType outside the cases above.
            throw new NotSupportedException(nameof(dataType));
        }
    }

    internal sealed class TagOfControlColorBox : TagOfControl
    {
        /// <summary>
        /// Keeps an extra DevExpress button-pressed handler next to the base value-changed handler.
        /// </summary>
        public DevExpress.XtraEditors.Controls.ButtonPressedEventHandler DelegateButtonPressedChanged;

        public TagOfControlColorBox(DevExpress.XtraEditors.Controls.ButtonPressedEventHandler delegateButtonPressedChanged, EventHandler delegateValueChanged, string propetyName, string dataType)
            : base(delegateValueChanged, propetyName, dataType)
        {
            DelegateButtonPressedChanged = delegateButtonPressedChanged;
        }
    }

    internal sealed class TagOfControlComboBox : TagOfControl
    {
        /// <summary>
        /// Keeps an extra DevExpress changing handler for the combo box edit value.
        /// </summary>
        public DevExpress.XtraEditors.Controls.ChangingEventHandler DelegateEditValueChanged;

        public TagOfControlComboBox(DevExpress.XtraEditors.Controls.ChangingEventHandler delegateEditValueChanged, EventHandler delegateValueChanged, string propetyName, string dataType)
            : base(delegateValueChanged, propetyName, dataType)
        {
            DelegateEditValueChanged = delegateEditValueChanged;
        }
    }

    internal sealed class TagOfControlFileOpen : TagOfControl
    {
        /// <summary>
        /// The file mask and device are kept for opening image files.
        /// </summary>
        public string FileMask { get; }

        public IDeviceGappSource Device { get; private set; }

        public TagOfControlFileOpen(EventHandler delegateValueChanged, string fileMask, string propetyName, string dataType, IDeviceGappSource device)
            : base(delegateValueChanged, propetyName, dataType)
        {
            FileMask = fileMask;
            Device = device;
        }
    }
}
