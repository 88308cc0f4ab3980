/*
 * Records the pending edits of an import as a tree of operation nodes that mirrors the project's
 * element hierarchy, and answers questions about the tree that results. Normal nodes only mark the
 * path down to an edited element, insertion nodes add an incoming element under one, and
 * replacement nodes swap one for an incoming element. Register and unregister calls reshape that
 * tree, the enumeration methods merge it with the live child lists, and the link methods build
 * per-element link strings, user decisions and a cached list of candidates for the incoming roots.
 * The checks at the end inspect the merged tree for device-part, measurement-source and telemetry
 * conflicts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model {
    public class ImportVisitorData {
        /// <summary>
        /// Result of CompileLinkResolutionData, kept until ClearLinkCandidatesCache sets it back to
        /// null; registering operations or refilling the link dictionary does not reset it.
        /// </summary>
        private List<ImportManager.LinkResolutionData> linkCandidatesCache;
        /// <summary>
        /// When set, DevicePartConsistencyCheck returns true without inspecting the tree.
        /// </summary>
        public bool UsedWithGetConfiguration { get; set; }

        /// <summary>
        /// Scope passed to the link candidate collector, and used in IsBlockedByTeles to tell
        /// telemetry devices already in the project from incoming ones.
        /// </summary>
        public Box ProjectBox { get; set; }

        /// <summary>
        /// Call after the operation tree or LinksThatNeedToBeResolved changes, so the next
        /// CompileLinkResolutionData recomputes instead of returning the earlier list.
        /// </summary>
        public void ClearLinkCandidatesCache() {
            linkCandidatesCache = null;
        }

        public IEnumerable<OperationNode> GetAllOperationNodes() {
            return RootNodes.SelectMany(OperationNode.DepthFirstEnumerator);
        }

        /// <summary>
        /// Finds or builds the chain of normal nodes from RootNodes down to target, one level per
        /// ancestor, and returns the node for target. A level matches a node whose Target or
        /// ReplacedElement is the element, so asking for a replaced element finds its replacement
        /// node. A non-normal match is swapped for a fresh normal node, dropping that node and its
        /// children; UnregisterReplacement relies on this. Queries that call this method therefore
        /// add normal nodes as a side effect.
        /// </summary>
        private OperationNode MakeOrGetNormalOperationNodeForElement(BoxElement target) {
            var ancestors = target.GetAncestors().Reverse().ToList();
            var currentChildren = RootNodes;
            OperationNode current = null;
            // Appending target after the reversed ancestors makes the walk end at target, so
            // current is target's node after the loop; an element with no ancestors becomes a root
            // node with a null Parent.
            foreach (var element in ancestors.Append(target)) {
                var next = currentChildren.FirstOrDefault(x => x.Target == element || x.ReplacedElement == element);
                if (next == null) {
                    next = OperationNode.MakeNormalNode(current, element);
                    currentChildren.Add(next);
                }

                if (next.OperationNodeType != OperationNodeType.Normal) {
                    currentChildren.Remove(next); // Should not happen anymore, but still ...
                    next = OperationNode.MakeNormalNode(current, element);
                    currentChildren.Add(next);
                }

                currentChildren = next.Children;
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Swaps the normal node of elementToReplace for a replacement node under the same parent,
        /// discarding the old node's children. elementToReplace needs at least one ancestor, since
        /// Parent is dereferenced. A second replacement for the same element first turns the
        /// earlier one back into a normal node, so an element has at most one replacement.
        /// </summary>
        public OperationNode RegisterReplacement(ImportReturnType importReturnType, BoxElement newElement,
                                                 BoxElement elementToReplace) {
            var elementNode = MakeOrGetNormalOperationNodeForElement(elementToReplace);
            elementNode.Parent.Children.Remove(elementNode); // Needed so that creating the following node for newElement doesn't interfere with link resolution of elementNode
            var node = OperationNode.MakeReplacement(elementNode.Parent, importReturnType, newElement, elementToReplace);
            elementNode.Parent.Children.Add(node);
            return node;
        }

        /// <summary>
        /// Looking the element up again matches the replacement node by its ReplacedElement and
        /// swaps it for a fresh normal node, which undoes the replacement.
        /// </summary>
        public void UnregisterReplacement(OperationNode replacement) {
            MakeOrGetNormalOperationNodeForElement(replacement.ReplacedElement);
        }

        /// <summary>
        /// Several insertions may sit under the same parent; each call adds another insertion node
        /// beside the parent's normal children.
        /// </summary>
        public OperationNode RegisterInsertion(ImportReturnType importReturnType, BoxElement parent,
                                               BoxElement newElement) {
            var parentNode = MakeOrGetNormalOperationNodeForElement(parent);
            var node = OperationNode.MakeInsertion(parentNode, importReturnType, newElement);
            parentNode.Children.Add(node);
            return node;
        }

        /// <summary>
        /// Removing the node from its parent's Children detaches it from every enumeration of the
        /// tree.
        /// </summary>
        public void UnregisterInsertion(OperationNode insertion) {
            insertion.Parent.Children.Remove(insertion);
        }

        public enum OperationNodeType {
            Normal,
            Insertion,
            Replacement,
        }

        /// <summary>
        /// One node of the operation tree. Target is the element itself for a normal node and the
        /// incoming element for an insertion or replacement; ReplacedElement is set only for
        /// replacements, and ImportReturnType is null for normal nodes.
        /// </summary>
        public sealed class OperationNode {
            public readonly OperationNode Parent;
            public readonly OperationNodeType OperationNodeType;
            public readonly BoxElement Target;
            public readonly BoxElement ReplacedElement;
            public readonly ImportReturnType ImportReturnType;

            public static OperationNode MakeInsertion(OperationNode parent, ImportReturnType importReturnType,
                                                      BoxElement newElement) =>
                new OperationNode(OperationNodeType.Insertion, parent, importReturnType, newElement, null);

            public static OperationNode MakeReplacement(OperationNode parent, ImportReturnType importReturnType,
                                                        BoxElement newElement, BoxElement replacedElement) =>
                new OperationNode(OperationNodeType.Replacement, parent, importReturnType, newElement,
                                  replacedElement);

            public static OperationNode MakeNormalNode(OperationNode parent, BoxElement target) =>
                new OperationNode(OperationNodeType.Normal, parent, null, target, null);

            public readonly List<OperationNode> Children = new List<OperationNode>();

            private OperationNode(OperationNodeType operationNodeType, OperationNode parent,
                                  ImportReturnType importReturnType, BoxElement target,
                                  BoxElement replacedElement) {
                this.Parent = parent;
                OperationNodeType = operationNodeType;
                this.Target = target;
                this.ReplacedElement = replacedElement;
                this.ImportReturnType = importReturnType;
            }

            /// <summary>
            /// Shared traversal used by the tree walks in this class, following Children.
            /// </summary>
            public static readonly Func<OperationNode, IEnumerable<OperationNode>> DepthFirstEnumerator =
                TreeEnumerator.MakeDepthFirst<OperationNode>(x => x.Children);
        }

        /// <summary>
        /// Top level of the operation tree; filled only through
        /// MakeOrGetNormalOperationNodeForElement.
        /// </summary>
        private readonly List<OperationNode> RootNodes = new List<OperationNode>();
        public readonly Dictionary<Guid, Guid> ReplacementDevicePartGuids = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Dictionary that controls the outcome of link selections (key - incoming root element and link string,
        /// value - final element to use instead of the link).
        /// This can be pre-filled (or left empty).
        /// In the case of no pre-filling, link selections will happen when requested by <see cref="ImportManager.LinkStringResolver"/>;
        /// so for each link that is contained in the incoming documents the user is asked to provide a link resolution.
        /// In the case of a pre-filled dictionary, only those links identified by a key in the dictionary will be asked,
        /// using the dictionary value as a default.
        /// </summary>
        public readonly Dictionary<Tuple<BoxElement, string>, BoxElement>
            LinkResolutions = new Dictionary<Tuple<BoxElement, string>, BoxElement>(BoxElementReferenceAndStringTupleComparer.Comparer);

        /// <summary>
        /// Element Id to the distinct link strings and missing-link labels it carries;
        /// FillLinksThatNeedToBeResolved replaces the whole dictionary and keeps only elements with
        /// at least one entry.
        /// </summary>
        public Dictionary<sId, List<string>> LinksThatNeedToBeResolved = new Dictionary<sId, List<string>>();

        /// <summary>
        /// Returns the recorded decision only if it is still one of the offered candidates,
        /// compared by reference; otherwise null. For example, a stored choice E with candidates
        /// {F, G} gives null.
        /// </summary>
        public BoxElement TryGetDecision(BoxElement boxElement, string linkString, IEnumerable<BoxElement> candidates) {
            var key = Tuple.Create(boxElement, linkString);
            if (LinkResolutions.TryGetValue(key, out var result) &&
                candidates.Contains(result, ReferenceEqualityComparer<object>.Comparer)) {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Walks the merged tree below root, pairing each element with the incoming root it came
        /// from. Project elements carry the default import root, a replacing element and its
        /// descendants carry the replacing element, and an inserted element and its descendants
        /// carry the inserted element. Example: root children A and B, with B replaced by B2 and C
        /// inserted, give (A, null), (B2, B2), (C, C).
        /// </summary>
        public IEnumerable<(BoxElement baseElement, BoxElement importRootElement)> EnumerateFinalTreeWithImportRoot(
            BoxElement root) {
            IEqualityComparer<BoxElement> comparer = ReferenceEqualityComparer<object>.Comparer;
            var rootNode = MakeOrGetNormalOperationNodeForElement(root);
            // Collects insertions from the whole subtree below root, keyed by the element of their
            // parent normal node, so insertions deeper than root's direct children are placed too.
            var insertionsByTarget =
                OperationNode.DepthFirstEnumerator(rootNode).Where(n => n.OperationNodeType == OperationNodeType.Insertion)
                        .GroupBy(n => n.Parent)
                        .ToDictionary(g => g.Key.Target, g => g.Select(n => n.Target).ToList(), comparer);

            // Keys are the project elements being replaced, values the incoming elements that take
            // their place.
            var replacements = OperationNode.DepthFirstEnumerator(rootNode)
                                       .Where(n => n.OperationNodeType == OperationNodeType.Replacement)
                                       .ToDictionary(n => n.ReplacedElement,
                                                     n => n.Target, comparer);
            return TreeEnumerator.MakeDepthFirst<(BoxElement, BoxElement)>(input => {
                (var b, var importRootElement) = input;
#pragma warning disable 
                // A replaced child is swapped in place for its replacement, which becomes the
                // import root of that branch; other children inherit the current import root.
                var resultSeq = b.ChildElements.Select(x => replacements.TryGetValue(x, out var c)
                                                                ? (c, replacements: c)
                                                                : (x, importRootElement));
#pragma warning restore 
                if (!insertionsByTarget.TryGetValue(b, out var insertions))
                    return resultSeq;

#pragma warning disable
                // Inserted elements follow the existing children and start their own branch with
                // themselves as import root.
                return resultSeq.Concat(insertions.Select(e => (e, e)));
#pragma warning restore
            }).Invoke((root, default));
        }

        /// <summary>
        /// Same walk without the import-root tags.
        /// </summary>
        public IEnumerable<BoxElement> EnumerateFinalTree(BoxElement root)
            => EnumerateFinalTreeWithImportRoot(root).Select(x => x.baseElement);

        /// <summary>
        /// Unlike EnumerateFinalTree, this looks only one level down and lists replacing elements
        /// after the remaining children rather than in place. Except uses the default equality
        /// comparer and also drops duplicate children.
        /// </summary>
        public IEnumerable<BoxElement> GetDirectChildrenInFinalTree(BoxElement root) {
            var rootNode = MakeOrGetNormalOperationNodeForElement(root);
            var insertedItemRoots = rootNode.Children.Where(n => n.OperationNodeType != OperationNodeType.Normal)
                                            .Select(n => n.Target);
            var replacedItemRoots = rootNode.Children.Where(n => n.OperationNodeType == OperationNodeType.Replacement)
                                            .Select(n => n.ReplacedElement);
            return
                root.ChildElements.Except(replacedItemRoots)
                    .Concat(insertedItemRoots);
        }

        /// <summary>
        /// Every inserted or replacing element anywhere in the tree; replaced project elements are
        /// not included.
        /// </summary>
        public IEnumerable<BoxElement> GetIncomingRoots() {
            return GetAllOperationNodes().Where(n => n.OperationNodeType != OperationNodeType.Normal)
                                         .Select(n => n.Target);
        }

        /// <summary>
        /// Builds one LinkResolutionData per incoming root, element within it and link string, with
        /// candidates from LinkCandidateCollector, then returns that same list instance until
        /// ClearLinkCandidatesCache. Elements without an entry in LinksThatNeedToBeResolved
        /// contribute nothing; for example, two elements carrying one and two link strings produce
        /// three entries.
        /// </summary>
        public virtual List<ImportManager.LinkResolutionData> CompileLinkResolutionData() {
            if (linkCandidatesCache != null) {
                return linkCandidatesCache;
            }
            
            var linkCandidateCollector = new LinkCandidateCollector(this, ProjectBox);

            var incomingRoots = GetIncomingRoots();
            // The nested anonymous types only carry root, element and link string along; ToList
            // runs every candidate lookup now, so the cache holds finished results.
            linkCandidatesCache = incomingRoots.SelectMany(incomingRoot =>
                                                               BoxElement.enumerate(incomingRoot), (incomingRoot, incomingBoxElement) => new { incomingRoot, incomingBoxElement })
                                              .Select(a => new {
                                                  a,
                                                  links = LinksThatNeedToBeResolved.TryGetValue(
                                                      a.incomingBoxElement.Id, out var links)
                                                      ? links
                                                      : Enumerable.Empty<string>()
                                              })
                                              .SelectMany(a => a.links, (a, linkString) => new { a, linkString })
                                              .Select(a => new {
                                                  a,
                                                  candidates = linkCandidateCollector.GetCandidates(
                                                      a.a.a.incomingRoot, a.a.a.incomingBoxElement, a.linkString)
                                              })
                                              .Select(a => new ImportManager.LinkResolutionData(
                                                          a.a.a.a.incomingRoot, a.a.a.a.incomingBoxElement,
                                                          a.a.linkString,
                                                          a.candidates)).ToList();
            return linkCandidatesCache;
        }

        /// <summary>
        /// Each visited element, which must be a BoxElement for the cast, reports the distinct
        /// union of its link strings and missing-link labels; MissingLinks may be null.
        /// </summary>
        internal void FillLinksThatNeedToBeResolved(Box importBox) {
            var linkStringCollector = new Model.LinkCollector();
            var visitor = Model.ImportVisitor.Make(element => {
                var boxElement = (BoxElement)element;
                var labelsOfMissingLinks = (boxElement.MissingLinks?.Select(ml => ml.Label) ??
                                            Enumerable.Empty<string>());
                var res = element.Accept(linkStringCollector)
                                 .Concat(labelsOfMissingLinks)
                                 .Distinct()
                                 .ToList();
                return Tuple.Create(boxElement.Id, res);
            });
            // Elements reporting no links are filtered out before the dictionary is built.
            var enumeratingVisitor = Model.RecursiveImportVisitor.Make(visitor)
                                          .Select(links => links.Where(x => x.Item2.Any()));

            // The walk starts at the vehicle of importBox; ToDictionary throws if two visited
            // elements share an Id.
            LinksThatNeedToBeResolved = importBox
                                         .getDirectBoxElement<Vehicles.Vehicle>()
                                         .Accept(enumeratingVisitor)
                                         .ToDictionary(x => x.Item1, x => x.Item2);
        }

        /// <summary>
        /// Checks that device parts travel together: each part of an incoming ECU must also be
        /// incoming, and each part of a replaced ECU must also be replaced. For example, replacing
        /// ECU X while its part Y stays in the project makes the method return false.
        /// </summary>
        public bool DevicePartConsistencyCheck() {
            if(UsedWithGetConfiguration)
                return true;
            //Sets of ecus containing either all ecus of the incoming hierarchy or all replaced ecus in current project
            var importedDevices = GetIncomingRoots().OfType<Ecu>().ToHashSet();
            var replacedDevices =
                GetAllOperationNodes().Where(n => n.OperationNodeType == OperationNodeType.Replacement)
                                      .Select(n => n.ReplacedElement).OfType<Ecu>().ToHashSet();

            // The flag passed to GetDevicePartsForImport is true as soon as any ECU is being
            // replaced, matching the value always used for the replaced side.
            var uninstalledImportDeviceParts = importedDevices
                                              .Where(d => d.GetDevicePartsForImport(replacedDevices.Any())
                                                           .Any(p => !importedDevices.Contains(p)));
            var missingReplacedDeviceParts = replacedDevices
                                            .Where(d => d.GetDevicePartsForImport(true)
                                                         .Any(p => !replacedDevices.Contains(p)));

            return !(uninstalledImportDeviceParts.Any() || missingReplacedDeviceParts.Any());
        }

        /// <summary>
        /// Returns true when some incoming measurement source has no supporting logger among the
        /// ECUs the vehicle holds after import. With no incoming sources All is true, so the result
        /// is false.
        /// </summary>
        public bool IsBlockedByVMS() {
            var incomingVmsItems = GetIncomingRoots().OfType<VehicleMeasurementSource>();
            var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicles.Vehicle>();
            var ecuTargets = GetDirectChildrenInFinalTree(vehicle).OfType<Ecu>();
            // isBlocked is true when every source is supported; the return value is its negation.
            var isBlocked = incomingVmsItems.All(vms => Vehicles.Vehicle.GetLoggersSupporting(vms.GetType(), ecuTargets).Any());
            return !isBlocked;
        }

        /// <summary>
        /// Returns true when the telemetry devices in the final vehicle and their distinct loggers
        /// differ in number, for example when two devices end up on the same logger.
        /// </summary>
        public bool IsBlockedByTeles() {
            var incomingTelemetryLoggers = GetIncomingRoots().OfType<Devices.TelemetryFM40>();
            if (!incomingTelemetryLoggers.Any())
                return false;
            var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicles.Vehicle>();
            var teles = GetDirectChildrenInFinalTree(vehicle).OfType<Devices.TelemetryFM40>();
            // Loggers of telemetry devices already in ProjectBox are read from their links;
            // incoming devices contribute through the decisions stored in LinkResolutions instead.
            var telemetryLoggers = teles.Where(x => x.isChild(ProjectBox)).Select(x => x.getDirectBoxElement<Devices.TelemetryFM40.TelemetryLoggerReference>().getLinkedElement<GroupLogger>());
            var importedLoggers = LinkResolutions.Where(x => x.Key.Item1 is Devices.TelemetryFM40.TelemetryLoggerReference).Select(x => x.Value);
            var allItems = telemetryLoggers.Concat(importedLoggers).Distinct();
            // Example: two telemetry devices, the existing one linked to logger L and the incoming
            // one resolved to L too, give one distinct logger against two devices, so the method
            // returns true.
            var isBlocked = (teles.Count() == allItems.Count());
            return !isBlocked;
        }
    }
}
