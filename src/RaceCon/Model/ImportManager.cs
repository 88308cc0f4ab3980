/*
 * Loads an exported project file into a separate Box, uses rule visitors to decide which imported
 * nodes may replace or be inserted into the current project, and applies the chosen operations as
 * one undoable command list. Run is the entry point: it calls loadImport, which runs
 * LoadImportInternal behind a wait dialog to decrypt and unpack the file into the project's
 * "import" folder, deserialize it into ImportBox and initialize devices from the extracted files.
 * Replacements and insertions are recorded in the shared ImportVisitorData, either through the
 * configuration wizard or by ImportAsPatch for patch files. executeImport then turns those records
 * into commands and pushes them onto CmdStack. ImportBox must be loaded before ImportAsPatch,
 * TryAddReplacementAndReturnIt or executeImport read it.
 */
using Ionic.Zip;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RaceCon.Model
{
    /// <summary>
    /// Each instance covers one import: it owns the loaded ImportBox, the registered operations in
    /// importData and the device file paths used while initializing devices.
    /// </summary>
    public class ImportManager
    {
        /// <summary>
        /// Name of the project file inside an exported archive; after extraction LoadImportInternal
        /// moves it to projectfile.xml, which is the name every later step reads.
        /// </summary>
        private const string mOldExportFilename = "device.exp";

        /// <summary>
        /// Built once, by reflection, when the type is first initialized: the simple names of all
        /// types in the assembly that contains BoxElement which are assignable to Device, including
        /// Device itself.
        /// </summary>
        public static readonly HashSet<string> DeviceTypeNames = typeof(BoxElement)
            .Assembly
            .GetTypes()
            .Where(t => typeof(Device).IsAssignableFrom(t))
            .Select(t => t.Name)
            .ToHashSet();

        /// <summary>
        /// Shared state for the whole import. The constructor hands this one instance to both rule
        /// sets, so rule checks and the registrations made by this class work on the same data.
        /// </summary>
        private readonly ImportVisitorData importData;

        /// <summary>
        /// Rule sets used by double dispatch: the target element accepts a rule set and returns a
        /// second visitor, and the incoming element accepts that visitor to produce the final
        /// ImportReturnType.
        /// </summary>
        private readonly IImportVisitor<IImportVisitor<ImportReturnType>> insertRules;
        private readonly IImportVisitor<IImportVisitor<ImportReturnType>> replaceRules;
        /// <summary>
        /// Set only by the dataset overload of loadImport. When mBinFiles is not null,
        /// initializeDevices gives these bin files plus mECCFile and mErrorTextFile to every
        /// A2L-based device instead of looking for them in the extracted archive.
        /// </summary>
        private string[] mBinFiles = null;
        private string mECCFile = null;
        private string mErrorTextFile = null;

        /// <summary>
        /// Describes one unresolved link found while loading: the element that holds the link, its
        /// link target string and the project elements that could satisfy it. executeImport reads
        /// TargetElement, LinkTarget and Candidates to pick a new link partner.
        /// </summary>
        public sealed class LinkResolutionData
        {
            public readonly BoxElement ImportElement;
            public readonly BoxElement TargetElement;
            public readonly string LinkTarget;
            public readonly List<BoxElement> Candidates;

            public LinkResolutionData(
                BoxElement importElement,
                BoxElement targetElement,
                string linkTarget,
                List<BoxElement> candidates)
            {
                ImportElement = importElement;
                TargetElement = targetElement;
                LinkTarget = linkTarget;
                Candidates = candidates;
            }
        }

        /// <summary>
        /// Returns true only when a patch file was applied or the configuration wizard closed with
        /// OK; every other path returns false.
        /// </summary>
        public static bool Run(IWin32Window dialogOwner, string filename)
        {
            // BoxElement.mBox is cast with "as", so a current box that is not a Box gives the
            // manager a null ProjectBox.
            var self = new ImportManager(BoxElement.mBox as Box);
            var result = self.loadImport(filename, doLicenseCheck: true, checkFileAccess: true);

            // A failed load still opens the wizard with the failing result so it can be shown, but
            // Run returns false whatever the user does in it.
            if (result != ImportResult.Ok)
            {
                using (var config = new RaceCon.GuiLayer.ImportConfigWizard(result, self, filename))
                    config.ShowDialog(dialogOwner);

                return false;
            }

            // A missing ExportInfo counts as "not a patch", so such files take the normal wizard
            // path.
            if (self.ImportBox.ExportInfo?.IsPatchFile ?? false)
            {
                var patchDialogResult = RaceCon.GuiLayer.TaskDialog.MessageBox(
                    dialogOwner,
                    Application.ProductName,
                    "Are you sure you want to apply the patch?",
                    "The selected import file is a patch file. All nodes contained within will be replaced (or inserted) without further interaction.The import wizard will not be shown.\n\nAre you sure you want to continue?",
                    TaskDialogButtons.YesNo,
                    SysIcons.Question);

                if (patchDialogResult != DialogResult.Yes)
                {
                    return false;
                }

                // The global license is swapped for a deep clone whose BypassProtection is true
                // when the exporter's license had either BypassProtection or ChangeProtection. The
                // finally block puts the original back even on exceptions, so the relaxed license
                // lasts only while ImportAsPatch runs.
                var originalLicense = LicenseVerifier.LicenseProperties;

                try
                {
                    var patchLicense = DeepClone.Make(originalLicense);
                    var importerLicense = self.ImportBox.ExportInfo.ExporterLicense;

                    patchLicense.BypassProtection = importerLicense.BypassProtection || importerLicense.ChangeProtection;
                    LicenseVerifier.LicenseProperties = patchLicense;

                    // ImportAsPatch loads the file a second time, so the import folder is unpacked
                    // again while the relaxed license is in effect.
                    return self.ImportAsPatch(filename);
                }
                finally
                {
                    LicenseVerifier.LicenseProperties = originalLicense;
                }
            }
            
            var healthyImport = false;

            // The wizard gets the Ok result and this manager; the import counts as done only if
            // the dialog returns DialogResult.OK.
            using (var configW = new RaceCon.GuiLayer.ImportConfigWizard(result, self, filename))
                healthyImport = (configW.ShowDialog(dialogOwner) == DialogResult.OK);

            return healthyImport;
        }

        public Box ProjectBox
        {
            get { return importData.ProjectBox; }           
        }

        /// <summary>
        /// The rule sets are built after importData exists, so each of them captures this same
        /// ImportVisitorData instance.
        /// </summary>
        public ImportManager(Box projectBox)
        {
            importData = new ImportVisitorData
            {
                ProjectBox = projectBox
            };

            insertRules = CanInsertRules.Make(importData);
            replaceRules = CanReplaceRules.Make(importData);
        }

        /// <summary>
        /// Kept on the shared importData rather than on this class, so anything holding that data
        /// sees the same flag.
        /// </summary>
        public bool UsedWithGetConfiguration
        {
            get { return importData.UsedWithGetConfiguration; }
            set { importData.UsedWithGetConfiguration = value; }
        }

        /// <summary>
        /// When either element does not implement IImportElement, the only test is exact runtime
        /// type equality: two plain elements of the same class succeed, different classes fail.
        /// Otherwise the target accepts replaceRules and the replacement accepts the resulting
        /// visitor.
        /// </summary>
        public ImportReturnType CanReplace(BoxElement target, BoxElement replacement)
        {
            if (!(replacement is IImportElement replaceableImportable) ||
                !(target is IImportElement replaceableExportable))
            {
                return ImportReturnType.FromBoolean(target.GetType() == replacement.GetType());
            }

            return replaceableImportable.Accept(replaceableExportable.Accept(replaceRules));
        }

        /// <summary>
        /// Unlike CanReplace there is no type-equality fallback: if either element lacks
        /// IImportElement the answer is an error.
        /// </summary>
        public ImportReturnType CanInsert(BoxElement targetElement, BoxElement elementToInsert)
        {
            if (!(targetElement is IImportElement insertableExportable) ||
                !(elementToInsert is IImportElement insertableImportable))
            {
                return ImportReturnType.Error();
            }

            return insertableImportable.Accept(insertableExportable.Accept(insertRules));
        }

        /// <summary>
        /// If element has the same type and id, return it if it can be replaced
        /// </summary>
        /// <param name="element">Element to be replaced for import</param>
        /// <returns>the replaced BoxElement, or null if not replaced</returns>
        public virtual BoxElement TryAddReplacementAndReturnIt(BoxElement element)
        {
            // Searches the direct children of the ImportBox vehicle, not the project, for the
            // first element with the same runtime type as the given element; for an Ecu the
            // MsiType must also match. Casting element to Ecu cannot fail there, because the type
            // comparison runs first.
            BoxElement replaced = ImportBox.getDirectBoxElement<Vehicle>().getDirectBoxElementList<BoxElement>()
                .FirstOrDefault(x => x.GetType() == element.GetType() && (!(x is Ecu) || (((Ecu) x).MsiType == ((Ecu) element).MsiType)));

            if (replaced == null)
            {
                return null;
            }

            // The result is registered with the import-side element first and the project element
            // second, the same order ImportAsPatch uses.
            ImportReturnType ret = CanReplace(element, replaced);
            if (!CanReplace(element, replaced).IsSuccess)
            {
                return null;
            }

            importData.RegisterReplacement(ret, replaced, element);
            // The link-candidate cache is cleared after every registered replacement, so later
            // candidate lookups are computed again against the new set of operations.
            importData.ClearLinkCandidatesCache();
            return replaced;
        }

        /// <summary>
        /// Boolean form of TryAddReplacementAndReturnIt: true when a matching import element was
        /// found and registered.
        /// </summary>
        public virtual bool addReplacement(BoxElement element)
        {
            return TryAddReplacementAndReturnIt(element) != null;
        }

        /// <summary>
        /// Import existing set dataset
        /// </summary>
        internal ImportResult loadImport(string[] binFiles, Dataset dataSet)
        {
            // Loads an existing dataset rather than an export archive. The bin files are kept for
            // initializeDevices. The ECC and ERRORTEXT files are looked up in the project's
            // A2LPool folder by the A2L reference's name without extension (A2LRef "engine.a2l"
            // gives "engine.ECC"), and each field is null when its file is missing.
            mBinFiles = binFiles;

            var filename = dataSet.GetPath();
            var filePath = System.IO.Path.Combine(filename,"projectfile.xml");

            var dir = Path.Combine(((Box)BoxElement.mBox).ExpandedFilesPath, "A2LPool");
            var ecc = System.IO.Path.Combine(dir, Path.GetFileNameWithoutExtension(dataSet.A2LRef) + ".ECC");
            mECCFile = File.Exists(ecc) ? ecc : null;

            var errorText = System.IO.Path.Combine(dir, Path.GetFileNameWithoutExtension(dataSet.A2LRef) + ".ERRORTEXT");
            mErrorTextFile = File.Exists(errorText) ? errorText : null;

            // The path is a plain projectfile.xml, not an archive. LoadImportInternal then fails
            // to unzip it and copies it as the project file through its ZipException branch;
            // license and file-access checks are off and copyFromImport is false.
            return loadImport(filePath, doLicenseCheck: false, checkFileAccess: false, copyFromImport: false);
        }

        internal ImportResult loadImport(string filename, bool doLicenseCheck, bool checkFileAccess, bool copyFromImport = true)
        {
            // Runs the load with FrmWait as the wait dialog and returns the ImportResult from
            // LoadImportInternal unchanged.
            return RaceCon.GuiLayer.DialogUtils.RunWithDialogIfNeeded(RaceCon.GuiLayer.FrmWait.Instance, () =>
            {
                return LoadImportInternal(filename, doLicenseCheck, checkFileAccess, copyFromImport);
            });
        }

        /// <summary>
        /// Imports the selected file as a patch file, where the nodes in the patch file may replace or insert nodes to the project.
        /// Returns false if the any node cannot be replaced or inserted in project.
        /// </summary>
        /// <param name="filename">filename of import file (patch file)</param>
        private bool ImportAsPatch(string filename)
        {
            // Reloads the file so ImportBox and the extracted files reflect the patch under the
            // license that Run set up. Any non-Ok result is shown to the user and ends the patch.
            var result = loadImport(filename, true, true, copyFromImport: true);

            if (result != ImportResult.Ok)
            {
                RaceCon.GuiLayer.TaskDialog.MessageBox(
                    "Import patch could not be applied",
                    result.GetDescription(),
                    miniIcon: SysIcons.Error);

                return false;
            }

            // Exported root IDs are resolved inside ImportBox, and IDs with no element there are
            // dropped. The query is lazy until ToList on the next line.
            var originalRootIDs = ImportBox.ExportedRootIDs.Select(GetImportElement).Where(x => x != null);

            var roots = originalRootIDs.ToList();

            // When the only root is a whole vehicle or box, the children of the vehicle become the
            // roots, so each top-level node is patched on its own instead of replacing the
            // vehicle.
            if (roots.Count == 1 && (roots[0] is Vehicle || roots[0] is Box))
            {
                roots = roots[0].getBox().getDirectBoxElement<Vehicle>().ChildElements.ToList();
            }

            // Maps ImportBox nodes to their matching project nodes, compared by reference. It
            // starts with ImportBox mapped to ProjectBox, and matches found during the walk are
            // added so later roots with the same parents skip the lookup.
            var sourceToImportMap = new Dictionary<BoxElement, BoxElement>(ReferenceEqualityComparer<object>.Comparer)
            {
                { ImportBox, ProjectBox }
            };

            foreach (var objImport in roots)
            {
                BoxElement objSource;
                // Fast path: the parent is already mapped. Otherwise the ancestors are matched one
                // level at a time from the top down.
                if (!sourceToImportMap.TryGetValue(objImport.Parent, out objSource))
                {
                    // All parents are mapped from top-down.
                    // Lets find the path down to the imported nodes parent.

                    var parents = objImport.GetAncestors().ToList();
                    // After reversing, the walk starts from the second entry with q set to
                    // ProjectBox, so the first entry is taken as the import root that corresponds
                    // to ProjectBox.
                    parents.Reverse();

                    // Should always be atleast 1
                    BoxElement q = ProjectBox;
                    foreach (var p in parents.Skip(1))
                    {
                        if (sourceToImportMap.TryGetValue(p, out var mapped))
                        {
                            q = mapped;
                            continue;
                        }

                        // A project child counts as the same node when it has the same runtime
                        // type and the same Name as the import ancestor under the current project
                        // node q.
                        var mappedToTarget = ImportManager.FindChildByTypeAndName(p, q);

                        if (mappedToTarget != null)
                        {
                            sourceToImportMap.Add(p, mappedToTarget);
                            q = mappedToTarget;
                            continue;
                        }

                        // If any ancestor has no match in the project, the whole patch stops here,
                        // before executeImport runs.
                        RaceCon.GuiLayer.TaskDialog.MessageBox(
                            "Import patch could not be applied",
                            $"Node '{p.Name}' does not exist in the project.",
                            miniIcon: SysIcons.Error);

                        return false;
                    }

                    objSource = q;
                }

                // A project child with the same type and name under the mapped parent means
                // replacement; no such child means insertion under objSource.
                var objReplaced = ImportManager.FindChildByTypeAndName(objImport, objSource);

                if (objReplaced != null)
                {
                    // The project node is the target and the patch node is the replacement. A
                    // refused replacement stops the whole patch instead of falling back to
                    // insertion.
                    var op = CanReplace(objReplaced, objImport);

                    if (op.IsSuccess)
                    {
                        // Registered with the patch node first and the project node second, the
                        // same order TryAddReplacementAndReturnIt uses.
                        importData.RegisterReplacement(op, objImport, objReplaced);
                        continue;
                    }

                    RaceCon.GuiLayer.TaskDialog.MessageBox("Import patch could not be applied", $"Node '{objImport.Name}' could not be replaced.", miniIcon: SysIcons.Error);
                    return false;
                }

                // node does not exist, insert
                var returnType = CanInsert(objSource, objImport);

                // An insertion that the rules refuse stops the whole patch with an error naming
                // the node.
                if (returnType.IsSuccess)
                {
                    importData.RegisterInsertion(returnType, objSource, objImport);
                    continue;
                }

                RaceCon.GuiLayer.TaskDialog.MessageBox("Import patch could not be applied", $"The node '{objImport.Name}' could not be inserted.", miniIcon: SysIcons.Error);
                return false;
            }

            // executeImport receives copyFromImport true and can still return false if the user
            // cancels its warning dialog; the success message appears only for true.
            var success = executeImport(true);

            if (success)
            {
                RaceCon.GuiLayer.TaskDialog.MessageBox("Import patch applied successfully");
            }

            return success;
        }

        /// <summary>
        /// Merges math constants from the import with the project's constants and adds one undoable
        /// command that installs the result. It returns false without reading the stream when
        /// importElement has no related math sources; the caller then keeps the stream for the next
        /// element.
        /// </summary>
        private static bool TryImportMathConstants(
            Stream constantsStream,
            BoxElement importElement,
            IList<Action> importActions,
            IList<ICmd> commandList)
        {
            // The math sources to check are the siblings of a MathSource or
            // ConditionalSourceFunction, or else the children of a MathSourceContainer found from
            // importElement.
            BoxElement.BoxElementList mathSources = (importElement as MathSource)?.Parent.ChildElements ??
                                (importElement as ConditionalSourceFunction)?.Parent.ChildElements ??
                                importElement.getBoxElement<MathSourceContainer>()?.ChildElements;

            if (mathSources == null || mathSources.Count == 0)
            {
                return false;
            }

            // This is the only read of the stream; when the method returns true, the caller
            // disposes the stream so no later element tries again.
            var importConstants = ConstantItemCollection.LoadFromStream(constantsStream);

            RcLogger.Info(typeof(ImportManager), "Importing math constants...");

            // Finds the first MathSource whose Formula matches the pattern. If none matches, it
            // finds the first ConditionalSourceFunction where the IF, THEN or OTHER formula
            // matches after its channel references are converted to the hashtag pattern.
            Func<string, BoxElement> findByConstantInMath = name => mathSources
                                  .FirstOrDefault(c =>
                                      c is MathSource ms && Regex.IsMatch(ms.Formula, name))
                                  ??
                                  mathSources
                                  .FirstOrDefault(c =>
                                      c is ConditionalSourceFunction cs &&
                                      (Regex.IsMatch(Core.MathSourceModule.MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(cs, cs.FormulaIF, typeof(ConditionSourceFunctionIFChannelRef)), name) ||
                                       Regex.IsMatch(Core.MathSourceModule.MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(cs, cs.FormulaTHEN, typeof(ConditionSourceFunctionIFChannelRef)), name) ||
                                       Regex.IsMatch(Core.MathSourceModule.MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(cs, cs.FormulaOTHER, typeof(ConditionSourceFunctionIFChannelRef)), name))
                                  );

            // True when the imported element is itself math-related. In that case import constants
            // no source uses are dropped, and project values win any conflict.
            bool importMathSources = importElement is MathSourceContainer
                                     || importElement is MathSource
                                     || importElement is ConditionalSourceFunction;

            if (importMathSources)
            {
                var constantsToRemove = new List<string>();
                foreach (var constant in importConstants)
                {
                    // Word-boundary pattern built from the constant name: a constant "k" matches
                    // "2*k+1" but not "kmax".
                    var pattern = @"\b" + constant.Name + @"\b";
                    if (findByConstantInMath(pattern) == null)
                    {
                        constantsToRemove.Add(constant.Name);
                    }
                }
                // Names are collected first and removed afterwards, so importConstants is not
                // changed while it is being enumerated.
                constantsToRemove.ForEach(x => importConstants.Remove(x));
             }

            // Every project constant ends up in the merged set. If the constant is also imported:
            // for math imports the project value stays and a strConstSkip warning is queued; for
            // other imports the imported value wins with a strConstImport warning. Warnings are
            // queued only when a source references the name and the values differ. Example:
            // project k=2, import k=3 while importing a MathSource that uses k gives k=2 plus a
            // warning; importing a device instead gives k=3.
            foreach (ConstantItem defItem in ((Box)BoxElement.mBox).MathConstants)
            {
                var pattern = @"\b" + defItem.Name + @"\b";
                var importedConstant = importConstants.TryGet(defItem.Name);

                if (importedConstant != null)
                {
                    BoxElement referencedSource = findByConstantInMath(pattern);
                    
                    if(importMathSources)
                    {
                        if (referencedSource != null && defItem.Value != importedConstant.Value)
                        {
                            // Warnings are queued as actions rather than logged here;
                            // executeImport runs them last, after MessageModel.IgnoreMessages has
                            // been reset.
                            importActions.Add(() => MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strConstSkip, defItem.Name, defItem.Value, importedConstant.Value), referencedSource));
                        }
                        importConstants.AddOrEdit(defItem.Name, defItem.Value);
                    }
                    else
                    {
                        importConstants.AddOrEdit(defItem.Name, importedConstant.Value);

                        if (referencedSource != null && defItem.Value != importedConstant.Value)
                        {
                            importActions.Add(() => MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strConstImport, defItem.Name, defItem.Value, importedConstant.Value), referencedSource));
                        }
                    }
                }
                else
                {
                    importConstants.AddOrEdit(defItem.Name, defItem.Value);
                }
            }

            // The previous collection is captured now, so undo restores the whole earlier set. The
            // command only runs when executeImport pushes the command list.
            var old = ((Box)BoxElement.mBox).MathConstants;

            commandList.Add(new DelegateCommand(
                 "Import Math Constants",
                 delegate { ((Box)BoxElement.mBox).MathConstants = importConstants; },
                 delegate { ((Box)BoxElement.mBox).MathConstants = old; }));

            return true;
        }

        /// <summary>
        /// Builds one command list in a fixed order: enter a suppressed state, remove links to
        /// replaced channels, the rules' additional commands, node removals and pastes, link
        /// additions, cleanup, and leave the suppressed state. It is pushed as a single
        /// CmdActionList so one undo reverts the import. The method returns false only when the
        /// user cancels the warning dialog, before anything is executed.
        /// </summary>
        public virtual bool executeImport(bool copyFromImport, object undoStackGroup = null)
        {
            var linkResolutionData = importData.CompileLinkResolutionData();

            var linksToRelink = new List<(BoxElement fromLinker, BoxElement toLinker)>();

            foreach (var row in linkResolutionData)
            {
                // A stored decision wins. Without one, a single candidate is taken, and among
                // several candidates exactly one visible candidate is taken. Otherwise the link is
                // left unresolved.
                var decision = importData.TryGetDecision(
                    row.TargetElement,
                    row.LinkTarget,
                    row.Candidates);

                if (decision == null)
                {
                    if (row.Candidates.Count == 1)
                    {
                        decision = row.Candidates.First();
                    }
                    else
                    {
                        var beCandidates = row.Candidates.Where(c => c.isObjectVisible(true)).ToList();

                        if (beCandidates.Count == 1)
                        {
                            decision = beCandidates.First();
                        }
                    }
                }

                if (decision != null)
                {
                    linksToRelink.Add((row.TargetElement, decision));
                }
            }

            // Reset to false at the start of every execution.
            CancelRequested = false;

            RcLogger.Info(this, string.Format("Executing import, CopyFromImport={0}", copyFromImport));

            var commandList = new List<ICmd>();

            var vehicle = ProjectBox.getDirectBoxElement<Vehicle>();

            var datasetManager = vehicle.getDirectBoxElement<DatasetManager>();

            var ReplacedECUs = new List<Tuple<Ecu, Ecu>>();

            // Only replacements and insertions are imported. The query is lazy, so it is evaluated
            // again wherever it is enumerated, including inside the command delegates when they
            // run or are undone.
            var elementsToImport = importData
                .GetAllOperationNodes()
                .Where(n => n.OperationNodeType != ImportVisitorData.OperationNodeType.Normal);

            // These tokens are shared by closure between the first and last commands. Whichever
            // half of those commands enters the suppressed state creates the tokens, and the
            // matching half disposes them.
            IDisposable suppressRestorePreviousLinksToken = null;
            IDisposable suppressNotifyModelObserversToken = null;

            // First command. Do enters the import state: hands the ECU list to the dataset
            // manager, blocks connection attempts, stops resource recreation and suppresses link
            // restoring and observer notification. Its undo body is the do body of the last
            // command, and its do body is that command's undo body, so the import is bracketed by
            // this state in both directions.
            commandList.Add(new DelegateCommand(
                string.Empty,
                delegate
                {
                    // ReplacedECUs is filled later in this method, before the list runs, so the
                    // dataset manager receives the complete list through this same reference.
                    datasetManager?.SetImportReplaceECUList(ReplacedECUs);
                    Ecu.DisableTryConnect.Set();
                    Ecu.setRecreatingResources(false);
                    suppressRestorePreviousLinksToken = BoxElement.SuppressRestorePreviousLinks();
                    suppressNotifyModelObserversToken = ((Box) BoxElement.mBox).SuppressNotifyModelObservers();
                },
                delegate
                {
                    datasetManager?.SetImportReplaceECUList(null);
                    var platforms = vehicle.getDirectBoxElementList<Platform>();
                    foreach (var platform in platforms)
                    {
                        platform.UpdateSensorsCache();
                        platform.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }

                    Ecu.setRecreatingResources(true);
                    vehicle.recreateResources();
                    ((Box)BoxElement.mBox).checkForIPAddressConflicts();

                    var localizedSignals =
                        elementsToImport
                            .SelectMany(o => o.Target.getBoxElementList<SingleChannelReference>());
                    foreach (var singleChannelReference in localizedSignals)
                    {
                        singleChannelReference.ResetChannelCache();
                    }
                    Ecu.DisableTryConnect.Reset();
                    suppressRestorePreviousLinksToken?.Dispose();
                    suppressNotifyModelObserversToken?.Dispose();
                }
            ));

            // We want to keep the links to the replaced elements for undo.
            // Link cmds that we create are a bit problematic
            var replacements = elementsToImport.Where(node => node.OperationNodeType == ImportVisitorData.OperationNodeType.Replacement);
            // For each replacement, the link-source elements of the new subtree are indexed by
            // link target. Each old source with the same link target has its linkers unlinked here
            // and queued to link to the new source. Example: display X links old channel "Speed";
            // the import has "Speed" with the same target, giving CmdRemoveLink(X, old) now and
            // CmdAddLink(X, new) after the paste.
            foreach (var node in replacements)
            {
                var importedMeasurementChannels =
                    BoxElement.enumerate(node.Target)
                    .Where(e => e.getLinkType() == LinkType.Source);

                var targetMeasurementChannelByLinkTarget =
                    new Dictionary<string, BoxElement>();

                foreach (var target in importedMeasurementChannels)
                {
                    var linkTarget = LinkTargetGenerator.MakeLinkTarget(target);
                    // If two new sources produce the same link target, the indexer keeps the last
                    // one.
                    targetMeasurementChannelByLinkTarget[linkTarget] = target;
                }

                var sourcesOfImportedReplacedMeasurementChannels =
                    BoxElement.enumerate(node.ReplacedElement)
                    .Where(e => e.getLinkType() == LinkType.Source);

                foreach (var mChan in sourcesOfImportedReplacedMeasurementChannels)
                {
                    var mChanLinkTarget = LinkTargetGenerator.MakeLinkTarget(mChan);

                    if (targetMeasurementChannelByLinkTarget.TryGetValue(mChanLinkTarget, out var newMChan))
                    {
                        var linkers = mChan.getLinkedElements();
                        foreach (var linker in linkers)
                        {
                            // These removals come before the CmdRemoveNode of the replaced
                            // element, so undo re-adds the links after the old element is back.
                            commandList.Add(new CmdRemoveLink(linker, mChan));
                            linksToRelink.Add((linker, newMChan));
                        }
                    }
                }
            }

            // Display dialog with all warnings and errors
            var sb = new StringBuilder();
            // Only successful operations that carry a message are listed, each as a bullet
            // followed by a blank line.
            foreach (var node in elementsToImport)
            {
                var importReturnType = node.ImportReturnType;

                if (importReturnType.IsSuccess
                    && !string.IsNullOrEmpty(importReturnType.Message))
                {
                    sb.AppendLine("• " + importReturnType.Message + Environment.NewLine);
                }
            }

            // The dialog appears only when there is at least one message. Cancel logs
            // strImportCanceled and returns before any pre-processing, id change or command
            // execution.
            if (sb.Length > 0)
            {
                var dialogResult =
                    RaceCon.GuiLayer.TaskDialog.MessageBox(
                        RaceCon.GuiLayer.TaskDialog.TopmostFormHandle,
                        Application.ProductName,
                        App.Properties.Resources.strChangeOnImport,
                        string.Format(
                            App.Properties.Resources.strChangeOnImportDetail,
                            Environment.NewLine),
                        sb.ToString(),
                        string.Empty,
                        string.Empty,
                        TaskDialogButtons.OKCancel,
                        SysIcons.Warning,
                        SysIcons.Information);

                if (dialogResult == DialogResult.Cancel)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strImportCanceled);
                    return false;
                }
            }

            // Pre-processing runs now, before new ids are assigned and commands are built.
            // Post-processing runs only after the command list has executed and previous links
            // have been restored.
            var preProcessActions = elementsToImport.Select(o => o.ImportReturnType.PreProcessing);
            var postProcessActions = elementsToImport.Select(o => o.ImportReturnType.PostProcessing);

            foreach (var action in preProcessActions)
            {
                action();
            }

            // Every element in every imported subtree gets a fresh id from the project's sequence,
            // so imported ids cannot clash with project ids. The paste commands set AssignNewIds
            // to false to keep these ids.
            foreach (var node in elementsToImport.SelectMany(node => BoxElement.enumerate(node.Target)))
            { // assign new ids
                node.Id = BoxElement.getNewId();
            }

            var importCommands = elementsToImport.SelectMany(x => x.ImportReturnType.AdditionalCommands);
            commandList.AddRange(importCommands);

            var mathSourceActions = new List<Action>();

            // The constants stream exists only when the import folder holds MathConstants.xml. A
            // failure to open it is swallowed, so constants are then just not imported.
            System.IO.FileStream importConstantsStream = null;
            try
            {
                var path = Path.Combine(Path.Combine(ImportBox.ExpandedFilesPath, "import"), "MathConstants.xml");
                importConstantsStream = File.Exists(path) ? new FileStream(path, FileMode.Open, FileAccess.Read) : null;
            }
            catch
            {
            }
            // For each operation: copy DDU style files, try the math constants, remove the
            // replaced element, then paste the imported element.
            foreach (var eNode in elementsToImport)
            {
                var importedElement = eNode.Target;
                var replacedElement = eNode.ReplacedElement;
                var parent = eNode.Parent.Target;

                // 1) import DDU10-Style configuration files
                var dduXStyleParent = replacedElement as DDU10 ?? parent.getParent<DDU10>();
                if (dduXStyleParent != null)
                {
                    foreach (var element in BoxElement.enumerate(importedElement))
                    {
                        if (!(element is DDUXElement))
                        {
                            continue;
                        }
                        Extensions.CopyNecessaryStyleRelatedFilesOnImport(
                            (DDUXElement)element,
                            ImportBox,
                            dduXStyleParent);
                    }
                }

                // Constants are imported at most once: the first element for which
                // TryImportMathConstants succeeds consumes the stream, and later elements skip
                // this step.
                if (importConstantsStream != null &&
                    TryImportMathConstants(
                        importConstantsStream,
                        importedElement,
                        mathSourceActions,
                        commandList))
                {
                    importConstantsStream.Dispose();
                    importConstantsStream = null;
                }

                // 2.1) special case for import measure/telemetry page
                // measurement channels will not be allowed to change in their imported state
                // when they are part of an import operation
                var parentIndex = -1;
                // parentIndex keeps the replaced element's position so the paste lands in the same
                // slot; insertions keep -1 and leave the position to CmdPasteNode.
                if (replacedElement != null)
                {
                    parentIndex = replacedElement.getParentIndex<BoxElement>();
                    var removeCmd = new CmdRemoveNode(replacedElement, replacedElement.Parent, true);

                    if (replacedElement is MeasurementPage)
                    {
                        var measurementChannels = ((MeasurementPage)replacedElement).getDirectBoxElementList<MeasurementElement>();
                        commandList.AddRange(measurementChannels.Select(x => CreateCommandForSetIsImportFlag(x, true)));
                        commandList.Add(removeCmd);
                        // 2.2)
                        commandList.AddRange(measurementChannels.Select(x => CreateCommandForSetIsImportFlag(x, false)));
                    }
                    else
                    {
                        if (replacedElement is Ecu)
                        {
                            // Pairs of old and new ECU are collected into the list that the first
                            // command gave to the dataset manager.
                            ReplacedECUs.Add(new Tuple<Ecu, Ecu>(
                                (Ecu) replacedElement,
                                ((Ecu)importedElement)));
                        }
                        commandList.Add(removeCmd);
                    }
                }
                // The imported subtree is pasted under the operation's parent with the ids
                // assigned above.
                commandList.Add(new CmdPasteNode(parent, importedElement, parentIndex) { AssignNewIds = false});                               
            }
            // Disposes the stream when no element consumed it.
            importConstantsStream?.Dispose();

            // 3.1) special case for imported measurements are allowed to be linked with measure/telemetry pages
            foreach (var tuple in linksToRelink)
            {
                // Each new link is wrapped, for measurement elements, in commands that set
                // IsImport before CmdAddLink and clear it afterwards, in the same way as the
                // measurement page removal.
                var measurementElement = tuple.fromLinker as MeasurementElement;
                if (measurementElement != null)
                    commandList.Add(CreateCommandForSetIsImportFlag(measurementElement, true));

                commandList.Add(new CmdAddLink(tuple.fromLinker, tuple.toLinker));
                
                // 3.2)
                if (measurementElement != null)
                    commandList.Add(CreateCommandForSetIsImportFlag(measurementElement, false));
            }

            // Next-to-last command: drops invalid links from ImportBox and tells the dataset
            // manager the ECU replacement finished (true); undo reports false.
            commandList.Add(new DelegateCommand(
                string.Empty,
                delegate
                {
                    ImportBox.RemoveInvalidLinks();
                    datasetManager?.OnImportReplaceECUFinished(true);
                },
                delegate
                {
                    datasetManager?.OnImportReplaceECUFinished(false);
                }));

            // Last command, the mirror of the first one. Do refreshes platform sensor caches,
            // recreates resources, checks IP conflicts, resets channel caches of imported
            // references and releases the suppression tokens; undo enters the suppressed state
            // again.
            commandList.Add(new DelegateCommand(
                string.Empty,
                delegate
                {
                    datasetManager?.SetImportReplaceECUList(null);
                    var platforms = vehicle.getDirectBoxElementList<Platform>();
                    foreach (var platform in platforms)
                    {
                        platform.UpdateSensorsCache();
                        platform.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }

                    Ecu.setRecreatingResources(true);
                    vehicle.recreateResources();
                    ((Box)BoxElement.mBox).checkForIPAddressConflicts();

                    var localizedSignals =
                        elementsToImport
                        .SelectMany(o => o.Target.getBoxElementList<SingleChannelReference>());
                    foreach (var singleChannelReference in localizedSignals)
                    {
                        singleChannelReference.ResetChannelCache();
                    }
                    Ecu.DisableTryConnect.Reset();
                    suppressRestorePreviousLinksToken?.Dispose();
                    suppressNotifyModelObserversToken?.Dispose();
                },
                delegate
                {
                    datasetManager?.SetImportReplaceECUList(ReplacedECUs);
                    Ecu.DisableTryConnect.Set();
                    Ecu.setRecreatingResources(false);
                    suppressRestorePreviousLinksToken = BoxElement.SuppressRestorePreviousLinks();
                    suppressNotifyModelObserversToken = ((Box)BoxElement.mBox).SuppressNotifyModelObservers();
                }
            ));

            try
            {
                // Messages are ignored while the whole list is added to the stack; the finally
                // block turns them back on even if a command throws.
                MessageModel.IgnoreMessages = true;

                var cmd = new CmdActionList(commandList, "Imported...")
                {
                    Group = undoStackGroup
                };

                CmdStack.add(cmd, true);
            }
            finally
            {
                MessageModel.IgnoreMessages = false;
            }

            // Runs after the commands, inside a shared cache scope: each incoming root restores
            // the links it had before.
            using (BoxElement.UseRestorePreviousLinksCache())
            {
                foreach (BoxElement incomingImportRoot in importData.GetIncomingRoots())
                {
                    incomingImportRoot.restorePreviousLinks();
                }
            }

            // Logging channels are gathered only when at least one TelemetryFM40 exists. They come
            // from every element pasted by a CmdPasteNode, are computed once and are shared by all
            // telemetry devices.
            IEnumerable<RaceCon.Model.Devices.LoggingChannel> allImportLoggingChannels = null;

            var telemetryDevices = vehicle.getDirectBoxElementList<TelemetryFM40>();
            foreach (var telemetryDevice in telemetryDevices)
            {
                if (allImportLoggingChannels == null)
                {
                    var channels = new List<RaceCon.Model.Devices.LoggingChannel>();
                    foreach (var pasteCommand in commandList.OfType<CmdPasteNode>())
                    {
                        foreach (var boxElement in pasteCommand.ElementsToPaste)
                        {
                            channels.AddRange(boxElement.getBoxElementList<RaceCon.Model.Devices.LoggingChannel>());
                        }
                    }

                    allImportLoggingChannels = channels;
                }

                telemetryDevice.synchronizeFromImportedLoggerChannels(allImportLoggingChannels);
            }

            foreach (var action in postProcessActions)
            {
                action();
            }

            // Turns channel references in every vehicle math formula back into the hashtag
            // pattern, reversing the conversion made on the import during loading.
            foreach (var vehicleMathSource in vehicle.getBoxElementList<MathSource>())
            {
                vehicleMathSource.Formula =
                    Core.MathSourceModule.MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(vehicleMathSource,
                        vehicleMathSource.Formula, typeof(MathChannelRef));
            }

            // The queued constant warnings are logged last, when message logging is active again.
            mathSourceActions.ForEach(m => m.Invoke());

            return true;
        }

        /// <summary>
        /// Do sets IsImport to isImport and undo sets the opposite value; the value the flag had
        /// before is not stored.
        /// </summary>
        private static DelegateCommand CreateCommandForSetIsImportFlag(MeasurementElement mElm, bool isImport)
        {
            return new DelegateCommand($"Set IsImport flag true for {mElm}",
                                       () => mElm.IsImport = isImport,
                                       () => mElm.IsImport = !isImport);
        }

        public virtual System.Windows.Forms.Form createImportConfigWizard()
        {
            return new ImportConfigWizard(this);
        }

        /// <summary>
        /// Assigned in LoadImportInternal right after deserialization, so it stays set even when a
        /// later check, such as the version check, fails.
        /// </summary>
        public Box ImportBox { get; internal set; }

        /// <summary>
        /// Empty when there is no ImportBox or no written version; LoadImportInternal parses this
        /// into an ApplicationVersion.
        /// </summary>
        internal string ImportVersion
        {
            get
            {
                return ImportBox?.VersionLastWritten ?? string.Empty;
            }
        }

        public bool CancelRequested { get; private set; }

        public virtual ImportVisitorData ImportData
        {
            get { return importData; }
        }

        /// <summary>
        /// Looks the id up inside ImportBox; ImportAsPatch drops null results.
        /// </summary>
        private BoxElement GetImportElement(sId id)
        {
            return ImportBox.getBoxElement(id);
        }

        /// <summary>
        /// Pipeline: decrypt or copy to a temp file, unpack into a fresh project "import" folder,
        /// deserialize projectfile.xml into ImportBox, check version, database version and license,
        /// initialize platforms and devices, then collect links to resolve. The first failing
        /// step's ImportResult is returned.
        /// </summary>
        public virtual ImportResult LoadImportInternal(string filename, bool doLicenseCheck, bool checkFileAccess, bool copyFromImport = true)
        {
            RcLogger.Info(typeof(ImportManager).FullName + ".loadImport", string.Format(
                "Start Loading import from {0} LicenseCheck={1}", filename, doLicenseCheck));

            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                return ImportResult.FileNotFound;
            }

            // The temp file gets the decrypted content, or a plain copy when decryption fails; the
            // finally block below deletes it on every path.
            var tempFile = Path.GetTempFileName();
            
            if (!EncryptDecryptFile.DecryptFile(filename, tempFile))
            {
                IOOperation.SaveFileCopy(filename, tempFile);
            }

            // Any earlier extraction is removed, so only one import can be loaded at a time per
            // project.
            var filesPath = Path.Combine(ProjectBox.ExpandedFilesPath, "import");
            IOOperation.SaveDirectoryDelete(filesPath);

            try
            {
                Directory.CreateDirectory(filesPath);
            }
            catch (Exception)
            {
                return ImportResult.ImportFolderNotCreated;
            }

            try
            {
                using (var zipFile = new SafeZipFile(tempFile))
                {
                    // With checkFileAccess, an archive whose comment is "DeviceDownload" is
                    // refused before extraction.
                    if (checkFileAccess && zipFile.Comment == "DeviceDownload")
                    {
                        return ImportResult.FileAccessDenied;
                    }

                    zipFile.ExtractAll(filesPath, ExtractExistingFileAction.OverwriteSilently);
                }

                // An archive that contains dataversions.xml is refused as an unsupported project
                // file.
                if (File.Exists(Path.Combine(filesPath, "dataversions.xml")))
                {
                    return ImportResult.ProjectFileNotSupported;
                }

                var allFiles = Directory.GetFiles(filesPath, "*.*", SearchOption.AllDirectories);
                // All is used only for its side effect; the lambda always returns true, so every
                // extracted file is visited.
                allFiles.All(x =>
                {
                    //==== Set attributes to 'Normal' to avoid System.UnauthorizedAccessException
                    File.SetAttributes(x, FileAttributes.Normal);
                    return true;
                });              

                // Shared images go into the project's Images folder only when no file with that
                // name exists; existing project images are kept.
                copyPotentialSharedImageFiles(Path.Combine(filesPath, "Images"));

                // Rename the import projectfile to .xml
                IOOperation.SaveFileMove(Path.Combine(filesPath, mOldExportFilename), Path.Combine(filesPath, "projectfile.xml"));
            }
            catch (ZipException)
            {
                // A file that is not a zip archive is taken as a bare project XML and copied as
                // projectfile.xml, which is the path the dataset overload relies on.
                IOOperation.SaveFileCopy(tempFile, Path.Combine(filesPath, "projectfile.xml"));
            }
            catch (IOException)
            {
                return ImportResult.ErrorOpeningFile;
            }
            finally
            {
                IOOperation.SaveFileDelete(tempFile);
            }

            var projectFilePath = Path.Combine(filesPath, "projectfile.xml");
            // NextId is restored in the finally block, so ids used while deserializing the import
            // do not advance the project's counter; executeImport assigns the real ids later.
            var lastId = ProjectBox.NextId;
            try
            {
                BoxElement.setDeserializingState(true); // updated ids should not be dirty
              
                ImportBox = RCProjectFile.DeserializeProjectXml(projectFilePath);
                
                ImportBox.PerformDeviceLicenseChecks();
                ImportBox.EnableNotifications = false;

                // An export written by a newer application version than the running one is
                // refused.
                if (new ApplicationVersion(ImportVersion) > ApplicationVersion.CurrentApplicationVersion)
                {
                    return ImportResult.VersionNotSupported;
                }

                // Any database version above 19 is refused.
                if (ImportBox.DatabaseVersion > 19)
                {
                    return ImportResult.DatabaseVersionNotSupported;
                }

                ImportBox.checkProjectLoadState(true);

                // Clears every non-empty missing-link string in the import, so old markers do not
                // carry over.
                foreach (var element in BoxElement.enumerate(ImportBox))
                {
                    if (element is IMissingLinkString missingLinkString
                        && !string.IsNullOrEmpty(missingLinkString.MissingLinkString))
                    {
                        missingLinkString.MissingLinkString = null;
                    }
                }

                // Unless a master license is active, the license name reference of the import must
                // equal the project's; Equals also handles null on either side.
                if (doLicenseCheck && !LicenseVerifier.LicenseProperties.IsMasterLicense &&
                    !Equals(ProjectBox.LicenseNameReference, ImportBox.LicenseNameReference))
                {
                    return ImportResult.DifferentLicense;
                }

                RcLogger.Info(typeof(ImportManager).FullName + ".loadImport", "Initialising import from referenced files");

                var importedVehicles = ImportBox.getDirectBoxElementList<Vehicle>();

                String a2lPoolPath = System.IO.Path.Combine(filesPath, "A2LPool");

                foreach (var importedVehicle in importedVehicles)
                {
                    var platforms = importedVehicle.getDirectBoxElementList<Platform>();

                    foreach (var platform in platforms)
                    {
                        // Each platform of each imported vehicle is initialized from the import's
                        // A2LPool; the first result other than Ok is returned.
                        var result = platform.InitializeBaseConfigurationFromImport(a2lPoolPath, ProjectBox);

                        //Info: ECC and a2l are the same in A2lPool through all the projects as a2l cannot be modified by users.

                        if (result != ImportResult.Ok)
                        {
                            return result;
                        }
                    }
                }

                // The deserializing flag, the project's dirty flag and title updates are saved
                // here and restored in the finally block below, so device initialization neither
                // marks the project dirty nor leaves these states changed.
                bool isDeserializing = BoxElement.IsDeserializing;

                BoxElement.setDeserializingState(false);

                bool isDirtyStatus = ((Box) BoxElement.mBox).IsDirty;

                RaceCon.GuiLayer.IMainView mainview = Application.OpenForms["MainView"] as RaceCon.GuiLayer.IMainView;
                if (mainview != null)
                {
                    mainview.SuppressTitleUpdates = true;
                }

                // math sources will be imported later using MathSourceActions
                // events would cause UI lags
                MessageModel.IgnoreMessages = true;

                try
                {
                    // A device that fails to initialize is reported as ErrorOpeningFile.
                    if (!initializeDevices(ImportBox, copyFromImport))
                    {
                        return ImportResult.ErrorOpeningFile;
                    }

                    // Hashtag patterns in import formulas become channel references; executeImport
                    // converts them back after the import.
                    foreach (var vehicleMathSource in ImportBox.getBoxElementList<MathSource>())
                    {
                        vehicleMathSource.Formula =
                            Core.MathSourceModule.MathSourceModelConverter
                                .ReplaceHashtagPatternToMathChannelRefs(vehicleMathSource,
                                    vehicleMathSource.Formula, typeof(MathChannelRef));
                    }
                }
                finally
                {
                    MessageModel.IgnoreMessages = false;
                    if (mainview != null)
                    {
                        mainview.SuppressTitleUpdates = false;
                    }
                    ((Box) BoxElement.mBox).IsDirty = isDirtyStatus;
                    BoxElement.setDeserializingState(isDeserializing);
                }

                // The links found here are later read by CompileLinkResolutionData in
                // executeImport.
                ImportData.FillLinksThatNeedToBeResolved(ImportBox);
                return ImportResult.Ok;
            }
            catch (RcLicenseException)
            {
                // A license exception means DifferentLicense. Any other exception is logged, the
                // import folder is deleted and FileInvalid is returned.
                return ImportResult.DifferentLicense;
            }
            catch (Exception exp)
            {
                RcLogger.Fatal(this, "caught exception", exp);
                IOOperation.SaveDirectoryDelete(filesPath);
                return ImportResult.FileInvalid;
            }
            finally
            {
                ProjectBox.NextId = lastId;
                BoxElement.setDeserializingState(false);
            }
        }

        /// <summary>
        /// Try removes imported element recursively from its parent.
        /// </summary>
        /// <param name="elementToRemove"></param>
        /// <returns>The OperationNode contains elementToRemove; null if it not possible.</returns>
        internal ImportVisitorData.OperationNode RemoveImportedElementFrom(BoxElement elementToRemove)
        {
            // Maps the target of every replacement or insertion to its operation node, compared by
            // reference.
            var allNodes = importData
                .GetAllOperationNodes()
                .Where(node => node.OperationNodeType != ImportVisitorData.OperationNodeType.Normal)
                .ToDictionary(node => node.Target, ReferenceEqualityComparer<object>.Comparer);

            // The element itself is checked first, then its ancestors in the order GetAncestors
            // returns them. The first registered operation found is removed, so removing a child
            // of an inserted subtree removes the operation for the whole subtree.
            var opNode = new[] {elementToRemove}.Concat(elementToRemove.GetAncestors())
                .Select(be =>
                {
                    allNodes.TryGetValue(be, out var n);
                    return n;
                })
                .OfType<ImportVisitorData.OperationNode>()
                .FirstOrDefault();

            if (opNode != null)
            {
                if (opNode.OperationNodeType == ImportVisitorData.OperationNodeType.Insertion)
                {
                    importData.UnregisterInsertion(opNode);
                }
                else
                {
                    importData.UnregisterReplacement(opNode);
                }
            }
            return opNode;
        }

        internal ImportReturnType IsImportPossible(BoxElement projectElement, IList<BoxElement> importElements)
        {
            // A project element outside ProjectBox is refused. A null projectElement passes this
            // check, because null == false is false.
            if (projectElement?.isChild(ProjectBox) == false)
            {
                return ImportReturnType.Error().WithMessage("These element(s) are already imported.");
            }

            StringBuilder errorDetails = new StringBuilder();
            ImportReturnType sr = ImportReturnType.Success();
            // Insertion is tried for each import element, and the first success is returned with
            // IsReplace false. Failure messages are collected for the final error.
            foreach (BoxElement importElement in importElements)
            {
                if ((sr = CanInsert(projectElement, importElement)).IsSuccess)
                {
                    sr.IsReplace = false;
                    return sr;
                }
                if (!string.IsNullOrEmpty(sr.Message))
                {
                    errorDetails.AppendLine(sr.Message);
                }
            }
            // Replacement is tried only when exactly one element is offered. An empty list returns
            // the initial Success result unchanged.
            if (importElements.Count == 1)
            {
                if ((sr = CanReplace(projectElement, importElements.First())).IsSuccess)
                {
                    sr.IsReplace = true;
                    return sr;
                }
                if (!string.IsNullOrEmpty(sr.Message))
                {
                    errorDetails.AppendLine(sr.Message);
                }
            }
            if (!sr.IsSuccess)
            {
                // Without any rule message the error falls back to strErrPrj.
                sr.Message = errorDetails.Length > 0 ? errorDetails.ToString() : App.Properties.Resources.strErrPrj;
            }

            return sr;
        }

        /// <summary>
        /// Copies only the top-level files, and never overwrites a file that already exists in the
        /// project's Images folder.
        /// </summary>
        private void copyPotentialSharedImageFiles(string srcImagePath)
        {
            if (Directory.Exists(srcImagePath))
            {
                String dstImagePath = Path.Combine(ProjectBox.ExpandedFilesPath, "Images");
                string[] files = Directory.GetFiles(srcImagePath, "*.*", SearchOption.TopDirectoryOnly);
                foreach (String file in files)
                {
                    String newFileName = Path.Combine(dstImagePath, Path.GetFileName(file));
                    if (!File.Exists(newFileName))
                    {
                        File.Copy(file, newFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes every A2L-based or master device in the import from the extracted files. It
        /// returns false on the first device that fails or on any exception, and true when there
        /// are no such devices.
        /// </summary>
        private bool initializeDevices(Box importBox, bool copyFromImport)
        {
            try
            {
                using (BoxElement.SuppressRestorePreviousLinks())
                {
                    var devices =
                        BoxElement.enumerate(importBox)
                            .Where(x => x is IDeviceA2LBased || x is MasterDeviceBase)
                            .Cast<Device>();

                    if (!devices.Any())
                    {
                        return true;
                    }

                    var importPath = Path.Combine(ProjectBox.ExpandedFilesPath, "import");
                    foreach (var device in devices)
                    {
                        // Built by concatenation, not Path.Combine, so the device description path
                        // is appended to the import path as it is.
                        var sourceFiles = importPath + device.GetDeviceDescriptionPath();
                        // importDiagPath uses DevicePath before the reset below, so it points at
                        // the folder named by the exported path.
                        var importDiagPath = Path.Combine(ProjectBox.ExpandedFilesPath, "import", "DLP", device.DevicePath.ToString());
                        string sourcePath;
                        // When the exported description folder exists, DevicePath is reset to
                        // Guid.Empty and the folder is copied to the path that gives. SeedFile is
                        // re-pointed only if that copy succeeds, and later steps read from the new
                        // folder.
                        if (Directory.Exists(sourceFiles))
                        {
                            device.DevicePath = Guid.Empty;
                            var newDevicePath = importPath + device.GetDeviceDescriptionPath();
                            if (IOOperation.SaveDirectoryCopy(sourceFiles, newDevicePath).IsSuccess
                                && !String.IsNullOrEmpty(device.SeedFile))
                            {
                                device.SeedFile = Path.Combine(newDevicePath, Path.GetFileName(device.SeedFile));
                            }
                            sourcePath = newDevicePath;
                        }
                        else
                        {
                            sourcePath = sourceFiles;
                        }

                        // Master devices are initialized without ECC, bin or error-text files and
                        // skip the A2L steps.
                        if (device is MasterDeviceBase)
                        {
                            if (((MasterDeviceBase)device).initializeFromImport(null, null, null, copyFromImport) == false)
                            {
                                return false;
                            }
                            continue;
                        }

                        if (device is IDeviceA2LBased ecu)
                        {
                            if (ecu is Platform platform)
                            {
                                // Uses DevicePath after the possible reset, so the diagnostics go
                                // to the device's new DLP folder.
                                String newDiagFilesPath = Path.Combine(ProjectBox.ExpandedFilesPath, "DLP",
                                    device.DevicePath.ToString());

                                if (Directory.Exists(importDiagPath))
                                {
                                    IOOperation.SaveDirectoryCopy(importDiagPath, newDiagFilesPath);
                                    String oldFolder = Path.GetDirectoryName(importDiagPath);
                                    String newFolder = Path.GetDirectoryName(newDiagFilesPath);
                                    foreach (string diagFile in Directory.GetFiles(oldFolder, "*.*", SearchOption.TopDirectoryOnly))
                                    {
                                        // The top-level files of the import's DLP folder are also
                                        // copied into the project's DLP folder, with the third
                                        // argument set to true.
                                        IOOperation.SaveFileCopy(diagFile, diagFile.Replace(oldFolder, newFolder), true);
                                    }
                                }

                                String programFilesPath = Path.Combine(sourcePath, @"CopyToDevice");
                                platform.UpdateStaticFilesFromProgramArchive(programFilesPath);
                            }

                            // In dataset mode every A2L-based device gets the stored ECC, bin and
                            // error-text files.
                            if (mBinFiles != null)
                            {
                                if (ecu.initializeFromImport(mECCFile, mBinFiles, mErrorTextFile, copyFromImport) == false)
                                {
                                    return false;
                                }
                                continue;
                            }

                            // Only a non-empty, relative A2L path leads to initialization here.
                            // Bin files come from sourcePath when it exists, and the ECC and
                            // ERRORTEXT files come from the import A2LPool by the A2L name without
                            // extension.
                            if (!String.IsNullOrEmpty(ecu.A2LFile) && !Path.IsPathRooted(ecu.A2LFile))
                            {
                                var dataPaths = Directory.Exists(sourcePath) ?
                                    Directory.GetFiles(sourcePath, "*.bin"):  // recalculate A2LHex
                                    null;

                                var a2l = Path.Combine(importPath, "A2LPool", Path.GetFileNameWithoutExtension(ecu.A2LFile));

                                if (ecu.initializeFromImport(a2l + ".ECC", dataPaths, a2l + ".ERRORTEXT", copyFromImport) == false)
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first direct child of source whose runtime type equals the type of
        /// importElement and whose Name is equal to its name by string equality, or null.
        /// </summary>
        internal static BoxElement FindChildByTypeAndName(BoxElement importElement, BoxElement source)
        {
            var type = importElement.GetType();
            var name = importElement.Name;
            return source
                .ChildElements
                .FirstOrDefault(x => x.GetType() == type && x.Name == name);
        }
    }
}
