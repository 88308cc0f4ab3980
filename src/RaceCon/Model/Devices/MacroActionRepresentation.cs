/*
 * Wraps macro actions in editable snapshots. FromMacroAction picks a representation subclass by
 * the action's runtime type, and that subclass's constructor copies the action's editable values
 * into its own properties. Callers read the Cell properties for display and change the copied
 * properties, while OriginalMacroAction keeps pointing at the untouched action. CollectChanges
 * then compares each copied value with the original and appends one command per difference to a
 * change set the caller passes in. PreservePossibleLinks appends commands about the action's link:
 * its cell for most kinds, its macro for calls.
 */
using RaceCon.Common;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaceCon.Model.Devices
{
    public class MacroActionRepresentation
    {
        /// <summary>
        /// Returns a fresh instance with no action on every read, so its type is null, every cell
        /// is empty, and both change methods add nothing.
        /// </summary>
        public static MacroActionRepresentation Emtpy
        {
            get
            {
                return new MacroActionRepresentation(null);
            }
        }

        /// <summary>
        /// Tests run in order and the first match wins. Because `is` also matches derived types, a
        /// subclass of a listed action gets the representation of the first listed type it matches.
        /// A null action fails every test and ends in a plain representation that behaves like
        /// Emtpy. Any unlisted action type also gets the plain representation, which shows only its
        /// name.
        /// </summary>
        public static MacroActionRepresentation FromMacroAction(MacroAction macroAction)
        {
            if (macroAction is ActionCall)
                return new MacroActionRepresentationCall(macroAction);

            if (macroAction is ActionDelay)
                return new MacroActionRepresentationDelay(macroAction);

            if (macroAction is ActionExportParFile)
                return new MacroActionRepresentationExportParFile(macroAction);

            if (macroAction is ActionImportParFile)
                return new MacroActionRepresentationImportParFile(macroAction);

            if (macroAction is ActionMessage)
                return new MacroActionRepresentationMessage(macroAction);

            if (macroAction is ActionSaveWP)
                return new MacroActionRepresentationSaveWP(macroAction);

            if (macroAction is ActionSaveDataset)
                return new MacroActionRepresentationSaveDataSet(macroAction);

            if (macroAction is ActionSetBit)
                return new MacroActionRepresentationSetBit(macroAction);
            if (macroAction is ActionWaitUntil)
                return new MacroActionRepresentationWaitUntil(macroAction);
            if (macroAction is ActionWriteCell)
                return new MacroActionRepresentationWriteCell((ActionWriteCell)macroAction);
            if (macroAction is ActionSetDeviceTime)
                return new MacroActionRepresentationSetDeviceTime((ActionSetDeviceTime)macroAction);

            return new MacroActionRepresentation(macroAction);
        }

        public MacroActionRepresentation(MacroAction originalMacroAction)
        {
            this.OriginalMacroAction = originalMacroAction;
            // Stores the runtime type rather than the declared one, so subclasses are told apart;
            // it is null only when no action is wrapped.
            this.MacroActionType = originalMacroAction != null ? originalMacroAction.GetType() : null;
        }

        public Type MacroActionType { get; private set; }
        public MacroAction OriginalMacroAction { get; private set; }

        /// <summary>
        /// Name column, empty without an action. The other three Cell properties are empty here and
        /// are overridden per action kind.
        /// </summary>
        public virtual string CellName
        {
            get
            {
                if (this.OriginalMacroAction == null)
                {
                    return String.Empty;
                }

                return this.OriginalMacroAction.Name;
            }
        }

        public virtual string CellAction
        {
            get
            {
                return String.Empty;
            }
        }
        public virtual string CellValue
        {
            get
            {
                return String.Empty;
            }
        }
        public virtual string CellParameter
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Adds nothing in the base. Overrides compare their copied values with OriginalMacroAction
        /// and append one command per changed value, passing the action's current value before the
        /// edited one.
        /// </summary>
        public virtual void CollectChanges(List<ICmd> changeSet)
        {
        }

        /// <summary>
        /// Appends a command for the action's ActionCell property, going from its current value to
        /// whatever getLinkedActionCell returns, even when the two are equal. Nothing is added when
        /// no action is wrapped. Kinds that do not override this, such as set-bit, inherit it.
        /// </summary>
        public virtual void PreservePossibleLinks(List<ICmd> changeSet)
        {
            if (this.OriginalMacroAction != null)
            {
                changeSet.Add(new CmdValueChanged(this.OriginalMacroAction, "ActionCell",
                                                  this.OriginalMacroAction.ActionCell, this.OriginalMacroAction.getLinkedActionCell()));
            }
        }
    }

    public class MacroActionRepresentationCall : MacroActionRepresentation
    {
        public MacroActionRepresentationCall(MacroAction macroAction)
            : base(macroAction)
        {
            // Snapshot of the called macro; changing MacroReference leaves the action itself
            // untouched until the collected commands are applied.
            this.MacroReference = ((ActionCall)macroAction).Macro;
        }

        public override string CellParameter
        {
            get
            {
                if (this.MacroReference == null)
                {
                    return string.Empty;
                }

                return this.MacroReference.Name;
            }
        }

        public Macro MacroReference { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            ActionCall orig = this.OriginalMacroAction as ActionCall;

            if (orig == null)
            {
                return;
            }

            // A changed target becomes a link removal followed by a link addition, with the
            // removal appended first. Each step is skipped when its side is null. So clearing the
            // reference yields only a removal, and setting one where there was none yields only an
            // addition.
            if (!object.Equals(this.MacroReference, orig.Macro))
            {
                if (orig.Macro != null)
                {
                    changeSet.Add(new CmdRemoveLink(orig, orig.Macro));
                }

                if (this.MacroReference != null)
                {
                    changeSet.Add(new CmdAddLink(orig, this.MacroReference));
                }
            }
        }

        /// <summary>
        /// Replaces the base ActionCell command: a call re-adds its link to MacroReference, and
        /// adds nothing when either side is null.
        /// </summary>
        public override void PreservePossibleLinks(List<ICmd> changeSet)
        {
            ActionCall orig = this.OriginalMacroAction as ActionCall;

            if (orig != null && this.MacroReference != null)
            {
                changeSet.Add(new CmdAddLink(orig, this.MacroReference));
            }
        }
    }

    public class MacroActionRepresentationDelay : MacroActionRepresentation
    {
        public MacroActionRepresentationDelay(MacroAction macroAction)
            : base(macroAction)
        {
            this.DelayTime = ((ActionDelay)macroAction).DelayTime;
        }

        public override string CellParameter
        {
            get
            {
                // Formats the integer with the installed UI culture rather than the current thread
                // culture.
                return this.DelayTime.ToString(CultureInfo.InstalledUICulture);
            }
        }

        public int DelayTime { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            // The constructor's cast already required an ActionDelay, and OriginalMacroAction can
            // only be set by the base constructor, so these casts hold. Both ints are boxed and
            // compared by value: 100 against 100 adds nothing, while an edited 250 against an
            // original 100 adds one DelayTime command from 100 to 250.
            if (!object.Equals(this.DelayTime, ((ActionDelay)this.OriginalMacroAction).DelayTime))
            {
                changeSet.Add(new CmdValueChanged(this.OriginalMacroAction, "DelayTime", ((ActionDelay)this.OriginalMacroAction).DelayTime, this.DelayTime));
            }
        }
        /// <summary>
        /// Overridden to add nothing, so a delay contributes no ActionCell command where the base
        /// would add one.
        /// </summary>
        public override void PreservePossibleLinks(List<ICmd> changeSet)
        {

        }
    }

    public class MacroActionRepresentationExportParFile : MacroActionRepresentation
    {
        public MacroActionRepresentationExportParFile(MacroAction macroAction)
            : base(macroAction)
        {
            // All five values are copied once here; later edits to the action itself are not
            // reflected in this object.
            this.PathName = ((ActionExportParFile)macroAction).PathName;
            this.FileNamePattern = ((ActionExportParFile)macroAction).FileNamePattern;
            this.FileExtension = ((ActionExportParFile)macroAction).FileExtension;
            this.ForceToOverwriteFile = ((ActionExportParFile)macroAction).ForceToOverwriteFile;
            this.ParameterDefinition = ((ActionExportParFile)macroAction).ParameterDefinition;
        }

        public override string CellParameter
        {
            get
            {
                return FileNamePattern ?? string.Empty;
            }
        }

        public string PathName { get; set; }
        public string FileNamePattern { get; set; }
        public string FileExtension { get; set; }
        public bool ForceToOverwriteFile { get; set; }
        public string ParameterDefinition { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            ActionExportParFile orig = this.OriginalMacroAction as ActionExportParFile;

            if (orig == null)
            {
                return;
            }

            // Each property is compared on its own and adds its own command, so one call can
            // append zero to five commands, in property order. Strings compare by value, and null
            // against an empty string counts as a change.
            if (!object.Equals(this.PathName, orig.PathName))
            {
                changeSet.Add(new CmdValueChanged(orig, "PathName", orig.PathName, this.PathName));
            }

            if (!object.Equals(this.FileNamePattern, orig.FileNamePattern))
            {
                changeSet.Add(new CmdValueChanged(orig, "FileNamePattern", orig.FileNamePattern, this.FileNamePattern));
            }

            if (!object.Equals(this.FileExtension, orig.FileExtension))
            {
                changeSet.Add(new CmdValueChanged(orig, "FileExtension", orig.FileExtension, this.FileExtension));
            }

            if (!object.Equals(this.ForceToOverwriteFile, orig.ForceToOverwriteFile))
            {
                changeSet.Add(new CmdValueChanged(orig, "ForceToOverwriteFile", orig.ForceToOverwriteFile, this.ForceToOverwriteFile));
            }
            if (!object.Equals(this.ParameterDefinition, orig.ParameterDefinition))
            {
                changeSet.Add(new CmdValueChanged(orig, "ParameterDefinition", orig.ParameterDefinition, this.ParameterDefinition));
            }
        }
    }

    public class MacroActionRepresentationImportParFile : MacroActionRepresentation
    {
        public MacroActionRepresentationImportParFile(MacroAction macroAction)
            : base(macroAction)
        {
            // The action's FileName is kept as ImportFileName here, but the change command below
            // uses the action's property name, FileName.
            this.ImportFileName = ((ActionImportParFile)macroAction).FileName;
            this.ContinueIfNotfound = ((ActionImportParFile)macroAction).ContinueIfNotfound;
        }

        public override string CellParameter
        {
            get
            {
                return ImportFileName ?? string.Empty;
            }
        }

        public string ImportFileName { get; set; }

        public bool ContinueIfNotfound { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            if (!object.Equals(this.ImportFileName, ((ActionImportParFile)this.OriginalMacroAction).FileName))
            {
                changeSet.Add(new CmdValueChanged(this.OriginalMacroAction, "FileName", ((ActionImportParFile)this.OriginalMacroAction).FileName, this.ImportFileName));
            }

            if (!object.Equals(this.ContinueIfNotfound, ((ActionImportParFile)this.OriginalMacroAction).ContinueIfNotfound))
            {
                changeSet.Add(new CmdValueChanged(this.OriginalMacroAction, "ContinueIfNotfound", ((ActionImportParFile)this.OriginalMacroAction).ContinueIfNotfound, this.ContinueIfNotfound));
            }
        }
    }

    public class MacroActionRepresentationMessage : MacroActionRepresentation
    {
        public MacroActionRepresentationMessage(MacroAction macroAction)
            : base(macroAction)
        {
            this.Message = ((ActionMessage)macroAction).Message;
        }

        public override string CellParameter
        {
            get
            {
                // A null message shows as an empty cell.
                return Message ?? string.Empty;
            }
        }

        public string Message { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            if (!object.Equals(this.Message, ((ActionMessage)this.OriginalMacroAction).Message))
            {
                changeSet.Add(new CmdValueChanged(this.OriginalMacroAction, "Message", ((ActionMessage)this.OriginalMacroAction).Message, this.Message));
            }
        }
    }

    public class MacroActionRepresentationSaveDataSet : MacroActionRepresentation
    {
        public MacroActionRepresentationSaveDataSet(MacroAction macroAction)
            : base(macroAction)
        {
            this.DatasetName = ((ActionSaveDataset)macroAction).DatasetName;
            this.DatasetCreator = ((ActionSaveDataset)macroAction).DatasetCreator;
            this.DatasetDescription = ((ActionSaveDataset)macroAction).DatasetDescription;
        }

        public override string CellParameter
        {
            get
            {
                return DatasetName ?? string.Empty;
            }
        }

        public string DatasetName { get; set; }
        public string DatasetCreator { get; set; }
        public string DatasetDescription { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            ActionSaveDataset orig = this.OriginalMacroAction as ActionSaveDataset;

            if (orig == null)
            {
                return;
            }

            // Up to three commands, one per differing field, appended in name, creator,
            // description order.
            if (!object.Equals(this.DatasetName, orig.DatasetName))
            {
                changeSet.Add(new CmdValueChanged(orig, "DatasetName", orig.DatasetName, this.DatasetName));
            }

            if (!object.Equals(this.DatasetCreator, orig.DatasetCreator))
            {
                changeSet.Add(new CmdValueChanged(orig, "DatasetCreator", orig.DatasetCreator, this.DatasetCreator));
            }

            if (!object.Equals(this.DatasetDescription, orig.DatasetDescription))
            {
                changeSet.Add(new CmdValueChanged(orig, "DatasetDescription", orig.DatasetDescription, this.DatasetDescription));
            }
        }
    }

    public class MacroActionRepresentationSaveWP : MacroActionRepresentation
    {
        public MacroActionRepresentationSaveWP(MacroAction macroAction)
            : base(macroAction)
        {
            // Same four file settings as the export representation, without a parameter
            // definition.
            this.PathName = ((ActionSaveWP)macroAction).PathName;
            this.FileNamePattern = ((ActionSaveWP)macroAction).FileNamePattern;
            this.FileExtension = ((ActionSaveWP)macroAction).FileExtension;
            this.ForceToOverwriteFile = ((ActionSaveWP)macroAction).ForceToOverwriteFile;
        }

        public override string CellParameter
        {
            get
            {
                return FileNamePattern ?? string.Empty;
            }
        }

        public string PathName { get; set; }
        public string FileNamePattern { get; set; }
        public string FileExtension { get; set; }
        public bool ForceToOverwriteFile { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            ActionSaveWP orig = this.OriginalMacroAction as ActionSaveWP;

            if (orig == null)
            {
                return;
            }

            // Compared one by one as in the export case, giving up to four commands.
            if (!object.Equals(this.PathName, orig.PathName))
            {
                changeSet.Add(new CmdValueChanged(orig, "PathName", orig.PathName, this.PathName));
            }

            if (!object.Equals(this.FileNamePattern, orig.FileNamePattern))
            {
                changeSet.Add(new CmdValueChanged(orig, "FileNamePattern", orig.FileNamePattern, this.FileNamePattern));
            }

            if (!object.Equals(this.FileExtension, orig.FileExtension))
            {
                changeSet.Add(new CmdValueChanged(orig, "FileExtension", orig.FileExtension, this.FileExtension));
            }

            if (!object.Equals(this.ForceToOverwriteFile, orig.ForceToOverwriteFile))
            {
                changeSet.Add(new CmdValueChanged(orig, "ForceToOverwriteFile", orig.ForceToOverwriteFile, this.ForceToOverwriteFile));
            }
        }
    }

    public class MacroActionRepresentationSetBit : MacroActionRepresentation
    {
        public MacroActionRepresentationSetBit(MacroAction macroAction)
            : base(macroAction)
        {
            // The channel is taken from the action's ActionCell, so an edited LinkedChannel is
            // written back to ActionCell by CollectChanges.
            this.LinkedChannel = macroAction.ActionCell;
            this.Bitmask = ((ActionSetBit)macroAction).Bitmask;
        }

        /// <summary>
        /// Shows the linked channel's name in the action column; empty when no channel is set.
        /// </summary>
        public override string CellAction
        {
            get
            {
                if (LinkedChannel == null)
                {
                    return(string.Empty);
                }

                return LinkedChannel.Name;
            }
        }

        public override string CellParameter
        {
            get
            {
                if (LinkedChannel == null)
                {
                    return (string.Empty);
                }

                // Uppercase hex with at least two digits: a mask of 5 shows as 0x05, and 7936 as
                // 0x1F00. The mask is hidden while no channel is linked, whatever its value.
                return "0x" + Bitmask.ToString("X2");
            }
        }

        public Characteristic LinkedChannel { get; set; }
        public UInt64 Bitmask { get; set; }

        public override void CollectChanges(List<ICmd> changeSet)
        {
            ActionSetBit orig = this.OriginalMacroAction as ActionSetBit;

            if (orig == null)
            {
                return;
            }

            // Channel equality follows the Characteristic type's Equals, and a change is recorded
            // under the action's ActionCell property.
            if (!object.Equals(this.LinkedChannel, orig.ActionCell))
            {
                changeSet.Add(new CmdValueChanged(orig, "ActionCell", orig.ActionCell, this.LinkedChannel));
            }

            if (!object.Equals(this.Bitmask, orig.Bitmask))
            {
                changeSet.Add(new CmdValueChanged(orig, "Bitmask", orig.Bitmask, this.Bitmask));
            }
        }
    }

}
