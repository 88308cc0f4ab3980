/*
 * Converts math sources between the box model (a MathSource with child channel-reference elements)
 * and the editable MathSourceModel shown in the math source dialog. For the dialog, ref names in
 * the formula become readable patterns: #device#channel, or a bare name for a vehicle channel. On
 * the way back, a new source gets two default output pins and four MathChannelRef slots bound from
 * the parsed formula. An edited source is instead diffed into CmdValueChanged commands appended to
 * the caller's list, not changed directly. showMathSourceDialog ties these steps together: model
 * in, dialog, then create or diff.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RaceCon.Core.MathSourceModule
{
    public static class MathSourceModelConverter
    {
        /// <summary>
        /// Returns null for a null source, which is how showMathSourceDialog opens an empty dialog
        /// for a new source. The formula is rewritten for four reference kinds, math refs and the
        /// IF/THEN/OTHER condition refs, so the model holds patterns rather than the source's own
        /// ref names.
        /// </summary>
        public static MathSourceModel ConvertToMathSourceModel(this MathSource boxElement)
        {
            if (boxElement == null)
            {
                return null;
            }

            var mathSourceModel = new MathSourceModel
            {
                Name = boxElement.DisplayName,
                Description = boxElement.Description,
                Factor = boxElement.Factor,
                ForceQuantization = boxElement.ForceQuantization,
                Formula = ReplaceMathChannelRefsToHashtagPattern(boxElement, boxElement.Formula, new List<Type> { typeof(MathChannelRef), typeof(ConditionSourceFunctionIFChannelRef), typeof(ConditionSourceFunctionTHENChannelRef), typeof(ConditionSourceFunctionOTHERChannelRef) }),
                MathOutputType = boxElement.MathOutputType,
                MathRaster = boxElement.MathRaster,
                Min = boxElement.Min,
                Max = boxElement.Max,
                Offset = boxElement.Offset,
                Unit = boxElement.Unit,
                UnitGroup = boxElement.UnitGroup
            };

            return mathSourceModel;
        }

        public static MathSource ConvertToNewMathSource(this MathSourceModel mathSourceModel,MathSourceContainer mathSourceContainer)
        {
            var mathSource = new MathSource
            {
                Name = mathSourceModel.Name,
                Description = mathSourceModel.Description
            };
            // The evaluation module is taken from the platform that owns the container, and the
            // output channels below are allocated against it.
            var RaceCon_Platform = mathSourceContainer.getParent<Platform>();
            var sourceModule = mathSource.getEvaluationModule(RaceCon_Platform, null);

            //add default math outputs
            var physical = RaceCon_Platform.getOutputChannel(sourceModule, ChannelType.Physical, string.Empty, string.Empty);
            var measurementSourceChannelModel = new PinChannelMsi(ChannelType.Physical, physical);
            mathSource.AddBoxElement(new BoxElement[] { measurementSourceChannelModel });
            var other = RaceCon_Platform.getOutputChannel(sourceModule, ChannelType.Other, "_boolean", string.Empty);
            if (other == null)
            {
                return null;
            }

            measurementSourceChannelModel = new PinChannelMsi(ChannelType.Other, other);
            mathSource.AddBoxElement(new BoxElement[] { measurementSourceChannelModel });

            var platform = (mathSourceContainer.getDevice() as Platform);
            // The same channel list is used to parse the formula and, further down, to resolve
            // parsed ids back to Channel objects, so both steps must use this one list.
            var boxElements = platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true);
            
            List<MathSourceChannelModel> channelRefs;
            string scopeResolution;
            // Parses the pattern-form formula against the available channels, the vehicle channel
            // names and the box constants; channelRefs receives the referenced channels.
            MathSourceModule.getFormulaReferencedChannels(new string[] { mathSourceModel.Formula }, out channelRefs, getVehicleSourceChannelNames(mathSourceContainer), out scopeResolution, boxElements, ((Box)platform.getBox()).MathConstants, true);
            // Exactly four MathChannelRef slots are created, numbered 1 to 4; references beyond
            // the fourth are not bound. For example, a formula naming two channels binds slots 1
            // and 2 and leaves 3 and 4 with a null Channel. getMathSourceChanges later indexes
            // these four slots directly.
            for (int i = 0; i < 4; i++)
            {
                var mathChannelRef = new MathChannelRef(i + 1)
                {
                    Id = BoxElement.getNewId(),
                    Parent = mathSource
                };
                if (channelRefs.Count > i)
                {
                    // Find gives null when no available channel has that id, and the as-cast gives
                    // null for a non-Channel element; either way the slot stays unbound.
                    mathChannelRef.Channel = boxElements.Find(x => x.Id.Id == channelRefs[i].BoxModelId) as Channel;
                }

                mathSource.AddBoxElement(new BoxElement[] { mathChannelRef });
            }
            // Must run after all refs are attached, because the reverse rewrite reads the source's
            // child refs to build its pattern-to-name pairs.
            mathSource.Formula = ReplaceHashtagPatternToMathChannelRefs(mathSource, mathSourceModel.Formula, typeof(MathChannelRef));

            mathSource.Factor = mathSourceModel.Factor;
            mathSource.ForceQuantization = mathSourceModel.ForceQuantization;
            mathSource.MathOutputType = mathSourceModel.MathOutputType;
            mathSource.MathRaster = mathSourceModel.MathRaster;
            mathSource.Min = mathSourceModel.Min;
            mathSource.Max = mathSourceModel.Max;
            mathSource.Offset = mathSourceModel.Offset;
            mathSource.Unit = mathSourceModel.Unit;
            mathSource.UnitGroup = mathSourceModel.UnitGroup;

            return mathSource;
        }

        /// <summary>
        /// Returns null on cancel, a newly built MathSource when source is null, or the same source
        /// instance after an edit. An edit leaves source unchanged here and only appends commands
        /// to commandList.
        /// </summary>
        public static MathSource showMathSourceDialog(List<ICmd> commandList, MathSource source, MathSourceContainer mathSrcContainer)
        {
            var box = (Box)mathSrcContainer.getBox();
            // A new source has no image of its own, so the FunctionHH resource is used as the
            // dialog header.
            var dlg = new GuiLayer.MathSourceDlg(source?.ConvertToMathSourceModel(), new Box.ConstantsStorage(box), mathSrcContainer.getParent<Platform>().getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels)
                , getVehicleSourceChannelNames(mathSrcContainer), mathSrcContainer) { HeaderImage = source?.getImageSmall3D() ?? App.Properties.Resources.FunctionHH };
            try
            {
                var result = DialogUtils.RunDialog(() => dlg, (_, _) => { }, TaskDialog.TopmostFormHandle);

                if (result != DialogResult.OK)
                {
                    return null;
                }

                if (source == null)
                {
                    return dlg.SourceModel.ConvertToNewMathSource(mathSrcContainer);
                }
                else
                {
                    getMathSourceChanges(commandList, dlg.SourceModel, mathSrcContainer, source, box.MathConstants);
                    return source;
                }
            }
            finally
            {
                // Runs on every path, including cancel and exceptions thrown during conversion.
                dlg?.Dispose();
            }
        }

        /// <summary>
        /// Replace references like #deviceName#channelName or #sourceName#channelName to ref1 or ref2 and so on
        /// </summary>
        public static string ReplaceHashtagPatternToMathChannelRefs(PinLessMeasurementSource source, string currentFormula, Type channelRefType)
        {
            // Only direct children are scanned. Refs of all four kinds are numbered first, not
            // just those of channelRefType.
            var channelRefs = source.getDirectBoxElementList<BaseChannelRef>();
            var referencesAndChannels = new List<(string, string)>();
            FixRefIndexes(channelRefs.OfType<MathChannelRef>());
            FixRefIndexes(channelRefs.OfType<ConditionSourceFunctionIFChannelRef>());
            FixRefIndexes(channelRefs.OfType<ConditionSourceFunctionTHENChannelRef>());
            FixRefIndexes(channelRefs.OfType<ConditionSourceFunctionOTHERChannelRef>());

            foreach (var channelRef in channelRefs)
            {
                if (channelRef.GetType() != channelRefType)
                {
                    continue;
                }

                // Stops at the first matching ref that has neither a bound channel nor
                // missing-link data, so any later refs of this type stay unmapped.
                if (channelRef.Channel == null && channelRef.MissingLinks == null)
                {
                    break;
                }

                string hashTagPattern;
                // Vehicle channels are written by bare name and other bound channels as
                // #device#channel. An unbound ref falls back to its first recorded missing link,
                // so channels that no longer resolve still appear readably.
                if (channelRef.Channel != null && channelRef.Channel.getParent<VehicleMeasurementSource>() != null)
                {
                    hashTagPattern = channelRef.Channel.Name;
                }
                else if (channelRef.Channel != null)
                {
                    hashTagPattern = MakeHashTagPatternFromChannel(channelRef.Channel);
                }
                else
                {
                    if (channelRef.MissingLinks == null || channelRef.MissingLinks.Length == 0)
                    {
                        break;
                    }
                    hashTagPattern = $"#{channelRef.MissingLinks[0].DeviceName}#{channelRef.MissingLinks[0].Name}";
                }

                referencesAndChannels.Add((hashTagPattern, channelRef.Name));
            }

            // Sorts pairs by where each pattern first occurs. IndexOf returns -1 for an absent
            // pattern, which therefore sorts first and then matches nothing. For example, in "#A#x
            // + #B#y" the pair for #A#x (index 0) comes before the pair for #B#y (index 7).
            referencesAndChannels = referencesAndChannels.OrderBy(x => currentFormula.IndexOf(x.Item1)).ToList();

            return ReplaceHashtagPatternToMathChannelRefs(currentFormula, referencesAndChannels);
        }

        /// <summary>
        /// Renumbers only when at least one index is -1, and then numbers every ref 1..n in
        /// enumeration order, overwriting existing values. For example, indexes 3, -1, 2 become 1,
        /// 2, 3. If no index is -1, nothing changes.
        /// </summary>
        public static void FixRefIndexes(IEnumerable<MathChannelRef> channelRefs)
        {
            if (channelRefs.Any(x => x.MathRefIndex == -1))
            {
                foreach ((MathChannelRef x, int i) in channelRefs.Select((x, i) => (x, i)))
                {
                    x.MathRefIndex = i + 1;
                }
            }
        }

        /// <summary>
        /// Applies the same rule as the MathChannelRef overload to the ChannelRefIndex of condition
        /// refs.
        /// </summary>
        public static void FixRefIndexes(IEnumerable<ConditionSourceFunctionBaseChannelRef> channelRefs)
        {
            if (channelRefs.Any(x => x.ChannelRefIndex == -1))
            {
                foreach ((ConditionSourceFunctionBaseChannelRef x, int i) in channelRefs.Select((x, i) => (x, i)))
                {
                    x.ChannelRefIndex = i + 1;
                }
            }
        }

        private static string MakeHashTagPatternFromChannel(Channel channel)
        {
            return $"#{channel.getDevice().Name}#{channel.Name}";
        }

        public static string ReplaceHashtagPatternToMathChannelRefs(string currentFormula, IEnumerable<(string, string)> channelRefReferencesAndChannels)
        {
            // Pairs are applied one after another, so each replacement runs on the text produced
            // by the earlier ones.
            foreach ((string oldValue, string newValue) in channelRefReferencesAndChannels)
            {
                // The trailing word boundary stops a pattern from matching the start of a longer
                // name, so "#Dev#Speed" does not rewrite part of "#Dev#SpeedFront".
                // The leading check stops a bare name from matching the tail of a longer name,
                // such as "Speed" in "FrontSpeed" or in "#Dev#Speed".
                var regex = new Regex(@"(?<![\w#])" + Regex.Escape(oldValue) + @"\b");
                // Regex.Escape makes the '#' and any other metacharacters in the pattern literal.
                // Because \b follows the pattern, a pattern ending in a non-word character matches
                // only where a word character comes next.
                currentFormula = regex.Replace(currentFormula, newValue);
            }
            return currentFormula;
        }

        /// <summary>
        /// Rewrites ref names back to patterns for one ref type. Unlike the reverse direction, a
        /// ref with no channel and no missing links is skipped rather than ending the loop. The
        /// replacement is a plain substring replace with no boundary check and no ordering.
        /// </summary>
        public static string ReplaceMathChannelRefsToHashtagPattern(PinLessMeasurementSource source, string currentFormula, Type channelRefType)
        {
            var channelRefs = source.getDirectBoxElementList<BaseChannelRef>();
            for (var i = 0; i < channelRefs.Count; i++)
            {
                var channelRef = channelRefs[i];
                if (channelRef.GetType() != channelRefType)
                {
                    continue;
                }

                string hashTagPattern;
                if (channelRef.Channel == null)
                {
                    if (channelRef.MissingLinks == null || channelRef.MissingLinks.Length == 0)
                    {
                        continue;
                    }

                    var missingLink = channelRef.MissingLinks[0];
                    hashTagPattern = $"#{missingLink.DeviceName}#{missingLink.Name}";
                }
                else
                {
                    if (channelRef.Channel.getParent<VehicleMeasurementSource>() != null)
                    {
                        hashTagPattern = channelRef.Channel.Name;
                    }
                    else
                    {
                        hashTagPattern = $"#{channelRef.Channel.getDevice().Name}#{channelRef.Channel.Name}";
                    }
                }

                currentFormula = currentFormula.Replace(channelRef.Name, hashTagPattern);
            }

            return currentFormula;
        }

        /// <summary>
        /// Applies the single-type rewrite once per type, in list order, each pass working on the
        /// previous pass's output.
        /// </summary>
        public static string ReplaceMathChannelRefsToHashtagPattern(PinLessMeasurementSource source, string currentFormula, List<Type> channelRefTypes)
        {
            foreach (var channelRefType in channelRefTypes)
            {
                currentFormula = ReplaceMathChannelRefsToHashtagPattern(source, currentFormula, channelRefType);
            }

            return currentFormula;
        }

        /// <summary>
        /// Collects the channel names of every vehicle measurement source directly under the
        /// vehicle, keeping duplicates. The formula parser receives this list, which matches the
        /// bare names the rewrites emit for vehicle channels.
        /// </summary>
        public static List<string> getVehicleSourceChannelNames(MathSourceContainer mathSourceContainer)
        {
            var result = new List<string>();
            foreach (var vehicleSource in mathSourceContainer.getVehicle().getDirectBoxElementList<VehicleMeasurementSource>())
            {
                result.AddRange(vehicleSource.getBoxElementList<Channel>().Select(element => element.Name));
            }
            return result;
        }

        /// <summary>
        /// Compares the dialog model with the existing source and appends one CmdValueChanged per
        /// differing property. The order of commands in commandList follows the order of the checks
        /// below.
        /// </summary>
        public static void getMathSourceChanges(List<ICmd> commandList, MathSourceModel sourceModel, MathSourceContainer mathSourceContainer, MathSource mathSourceOld, IReadOnlyConstantItemCollection constants)
        {
            if (sourceModel.Name != mathSourceOld.Name)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Name), mathSourceOld.Name, sourceModel.Name));
            }

            if (sourceModel.Description != mathSourceOld.Description)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Description), mathSourceOld.Description, sourceModel.Description));
            }

            List<MathSourceChannelModel> channelModelRefs;
            string scopeResolution;
            int i;
            var channelRefs = mathSourceOld.getDirectBoxElementList<MathChannelRef>();
            FixRefIndexes(channelRefs);
            var platform = (mathSourceContainer.getDevice() as Platform);
            var boxElements = platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true);
            // Formula and channel slots are compared only when the new formula parses. If parsing
            // fails both are left alone, while the remaining properties are still compared.
            if (MathSourceModule.getFormulaReferencedChannels(new string[] { sourceModel.Formula }, out channelModelRefs, getVehicleSourceChannelNames(mathSourceContainer), out scopeResolution, boxElements, constants, true))
            {
                // The stored formula is in ref-name form, so it is converted to pattern form
                // before the comparison. The command then records the model's pattern-form text as
                // the new value.
                if (sourceModel.Formula != ReplaceMathChannelRefsToHashtagPattern(mathSourceOld, mathSourceOld.Formula, typeof(MathChannelRef)))
                {
                    commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Formula), mathSourceOld.Formula, sourceModel.Formula));
                }

                // Assumes the source has at least four MathChannelRef children, as
                // ConvertToNewMathSource creates. Slot i is paired with the i-th parsed reference.
                // A slot past the parsed count that is still bound gets a command clearing it to
                // null.
                for (i = 0; i < 4; i++)
                {
                    var mathChannelRef = channelRefs[i];
                    BoxElement channel = null;
                    if (i < channelModelRefs.Count)
                    {
                        channel = boxElements.Find(x => x.Id.Id == channelModelRefs[i].BoxModelId);
                        // The object cast forces a reference comparison between the currently
                        // bound channel and the element found.
                        if ((object)mathChannelRef.Channel != channel)
                        {
                            commandList.Add(new CmdValueChanged(mathChannelRef, nameof(MathChannelRef.Channel), mathChannelRef.Channel, channel));
                        }
                    }
                    else if (mathChannelRef.Channel != null)
                    {
                        commandList.Add(new CmdValueChanged(mathChannelRef, nameof(MathChannelRef.Channel), mathChannelRef.Channel, null));
                    }
                }
            }

            if (sourceModel.Min != mathSourceOld.Min)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Min), mathSourceOld.Min, sourceModel.Min));
            }

            if (sourceModel.Max != mathSourceOld.Max)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Max), mathSourceOld.Max, sourceModel.Max));
            }

            if (sourceModel.ForceQuantization != mathSourceOld.ForceQuantization)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.ForceQuantization), mathSourceOld.ForceQuantization, sourceModel.ForceQuantization));
            }

            if (sourceModel.Factor != mathSourceOld.Factor)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Factor), mathSourceOld.Factor, sourceModel.Factor));
            }

            if (sourceModel.Offset != mathSourceOld.Offset)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.Offset), mathSourceOld.Offset, sourceModel.Offset));
            }

            if (sourceModel.MathOutputType != mathSourceOld.MathOutputType)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.MathOutputType), mathSourceOld.MathOutputType, sourceModel.MathOutputType));
            }

            if (sourceModel.MathRaster != mathSourceOld.MathRaster)
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.MathRaster), mathSourceOld.MathRaster, sourceModel.MathRaster));
            }

            // The static Equals handles null on either side for both unit group and unit.
            if (!Equals(mathSourceOld.UnitGroup, sourceModel.UnitGroup))
            {
                commandList.Add(new CmdValueChanged(mathSourceOld, nameof(MathSource.UnitGroup), mathSourceOld.UnitGroup, sourceModel.UnitGroup));
            }

            if (!Equals(mathSourceOld.Unit, sourceModel.Unit))
            {
                // Unit changes go through HandleUnitChanged so that dependent elements can append
                // their own commands as well.
                HandleUnitChanged(mathSourceOld, sourceModel.Unit, commandList);
            }
        }

        /// <summary>
        /// Every element linked to the source's direct UserChannels that implements
        /// IDependingOnUnitChange is asked to append its adjustments. The unit change itself is
        /// appended last, so the dependents' commands come before it in cmdList.
        /// </summary>
        internal static void HandleUnitChanged(MeasurementSourceBase src, string newUnit, IList<ICmd> cmdList)
        {
            // Adjust units of own physical channels, if the need exists
            var localChannels = src.getDirectBoxElementList<UserChannel>();
            localChannels.ForEach(chn => chn.getLinkedElements<BoxElement>().ForEach(element =>
            {
                (element as IDependingOnUnitChange)?.AdjustDependentUnits(chn, newUnit, cmdList);
            }));

            // change unit
            cmdList.Add(new CmdValueChanged(src, nameof(MeasurementSource.Unit), src.Unit, newUnit));
        }

        /// <summary>
        /// Builds a throwaway MathSource only to run its ValidateName and returns nothing, so any
        /// outcome comes from ValidateName itself. A container that is not a MathSourceContainer is
        /// passed on as null.
        /// </summary>
        public static void ValidateMathSourceName(string name, string description, object mathSourceContainer)
        {
            var measSource = new MathSource(name, description);
            measSource.ValidateName(name, mathSourceContainer as MathSourceContainer);
        }
    }
}
