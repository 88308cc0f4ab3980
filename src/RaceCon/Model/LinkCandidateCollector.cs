/*
 * Finds the elements an imported link could resolve to, using the element tree as it stands after
 * import. The constructor indexes every element in that tree by its full link target and its
 * partial form, with separate indexes for elements that arrived under an import root.
 * GetCandidates stores the import root and link string on one shared visitor, then lets the link
 * target's type choose a rule. Plain targets go through a chain of lookups from narrowest to
 * broadest, while measurement-source references and telemetry logger references get
 * device-specific rules. Each candidate is then filtered through LinkReplacementVisitor.Evaluate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model.Vehicles;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    sealed class LinkCandidateCollector
    {
        private sealed class Visitor : DelegateImportVisitorBase<IEnumerable<BoxElement>>
        {
            /// <summary>
            /// Set by GetCandidates before every visit and kept between calls, so two collections
            /// on the same collector must not run at once.
            /// </summary>
            public BoxElement ImportRoot;
            public string LinkString;

            private readonly LinkCandidateCollector Collector;
            private readonly ImportVisitorData Data;

            public Visitor(LinkCandidateCollector collector, ImportVisitorData data)
            {
                Collector = collector;
                Data = data;
            }

            /// <summary>
            /// Tries four indexes in order: same import root with the exact link string, any
            /// imported element with that string, the whole tree, then the whole tree by partial
            /// link. The first index that holds the key wins, even if a later one has more entries;
            /// an empty list is returned when none match.
            /// </summary>
            public IEnumerable<BoxElement> RunStandardLinkCollection()
            {
                IEnumerable<BoxElement> collection;
                if (Collector.SubTreeElements.TryGetValue((ImportRoot, LinkString), out collection))
                {
                    return collection;
                }
                if (Collector.AllIncomingElements.TryGetValue(LinkString, out collection))
                {
                    return collection;
                }
                if (Collector.WholeTree.TryGetValue(LinkString, out collection))
                {
                    return collection;
                }
                string partialLink = LinkTargetGenerator.MakePartial(LinkString);
                if (Collector.WholeTreePartialMatches.TryGetValue(partialLink, out collection))
                {
                    return collection;
                }
                return new List<BoxElement>();
            }

            protected override IEnumerable<BoxElement> Delegate(IImportElement element)
            {
                return RunStandardLinkCollection();
            }

            public override IEnumerable<BoxElement> Visit(SimpleReference element)
            {
                // For a reference owned by a measurement source, the source's configured device is
                // returned alone if it is one of the imported ECUs, compared by reference;
                // otherwise every logger in the final tree that supports the source's type is
                // offered.
                VehicleMeasurementSource sourceParent = element.Parent as VehicleMeasurementSource;
                if (sourceParent != null)
                {
                    if (Collector.IncomingEcus.Contains<object>(sourceParent.ConfigDevice, ReferenceEqualityComparer<object>.Comparer))
                    {
                        return new Ecu[] { sourceParent.ConfigDevice };
                    }
                    return Vehicle.GetLoggersSupporting(sourceParent.GetType(), Collector.FinalTreeEcus)
                                  .Cast<BoxElement>();
                }
                return RunStandardLinkCollection();
            }

            /// <summary>
            /// Stores the resolution in the shared import data under (source, label of its first
            /// missing link); First throws if the source has no missing links.
            /// </summary>
            private void CreateLinkResolution(BoxElement source, BoxElement target)
            {
                string label = source.MissingLinks.First().Label;
                var keyTuple = Tuple.Create(source, label);
                Data.LinkResolutions[keyTuple] = target;
            }


            /// <summary>
            /// Candidates are the GroupLogger children of visible, real platform loggers. The
            /// current link is kept when the tree holds exactly one telemetry reference and that
            /// link is among the candidates; otherwise a single candidate is chosen automatically.
            /// Both cases record a resolution. With two loggers and two telemetry references, for
            /// example, both loggers are returned and nothing is recorded.
            /// </summary>
            public override IEnumerable<BoxElement> Visit(TelemetryFM40.TelemetryLoggerReference element)
            {
                // These queries are lazy, so Count, Contains and First each re-enumerate them.
                var availablePlatformLoggers = Collector.FinalTreeEcus.OfType<PlatformLogger>()
                    .Where(x => x.isObjectVisible(true) && x.IsRealLoggerDevice)
                    .Select(x => x.getDirectBoxElement<GroupLogger>());
                var currentReferences = Collector.FinalTreeTeles.Select(x => x.getDirectBoxElement<TelemetryFM40.TelemetryLoggerReference>());

                var link = element.getLinkedElement<GroupLogger>();
                if (currentReferences.Count() == 1 && availablePlatformLoggers.Contains<object>(link, ReferenceEqualityComparer<object>.Comparer))
                {
                    CreateLinkResolution(element, link);
                    return new GroupLogger[] { link };
                }
                if (availablePlatformLoggers.Count() == 1)
                {
                    link = availablePlatformLoggers.First();
                    CreateLinkResolution(element, link);
                    return new GroupLogger[] { link };
                }
                return availablePlatformLoggers.Cast<BoxElement>();
            }
        }

        private readonly Visitor Rules;
        private readonly Dictionary<(BoxElement, string), IEnumerable<BoxElement>> SubTreeElements;
        private readonly Dictionary<string, IEnumerable<BoxElement>> AllIncomingElements;
        private readonly Dictionary<string, IEnumerable<BoxElement>> WholeTree;
        private readonly Dictionary<string, IEnumerable<BoxElement>> WholeTreePartialMatches;
        private readonly IEnumerable<Ecu> FinalTreeEcus;
        private readonly IEnumerable<TelemetryFM40> FinalTreeTeles;
        private readonly IEnumerable<Ecu> IncomingEcus;

        public LinkCandidateCollector(ImportVisitorData importData, BoxElement projectBox)
        {
            Rules = new Visitor(this, importData);

            // Maps each element, by reference, to (full link, partial link, import root); a null
            // import root marks an element that was not imported.
            var finalTreeLinks = new Dictionary<BoxElement, (string, string, BoxElement)>(
                ReferenceEqualityComparer<object>.Comparer);

            foreach (var finalTreePair in importData.EnumerateFinalTreeWithImportRoot(projectBox))
            {
                string linkString = LinkTargetGenerator.MakeLinkTarget(finalTreePair.Item1);
                string partialLink = LinkTargetGenerator.MakePartial(linkString);
                finalTreeLinks[finalTreePair.Item1] = (linkString, partialLink, finalTreePair.Item2);
            }

            // These three sequences are lazy views over finalTreeLinks and are re-evaluated on
            // each use.
            FinalTreeTeles = finalTreeLinks.Keys.OfType<TelemetryFM40>();
            FinalTreeEcus = finalTreeLinks.Keys.OfType<Ecu>();
            IncomingEcus = finalTreeLinks.Where(kvp => kvp.Value.Item3 != null && kvp.Key is Ecu)
                                         .Select(kvp => kvp.Key).Cast<Ecu>();

            // Keys on element identity plus link string, so equal-looking import roots stay
            // distinct.
            var comparer = (IEqualityComparer<(BoxElement, string)>)BoxElementReferenceAndStringTupleComparer.Comparer;

            SubTreeElements = finalTreeLinks.Where(kvp => kvp.Value.Item3 != null)
                                            .GroupBy(kvp => (kvp.Value.Item3, kvp.Value.Item1), comparer)
                                            .ToDictionary(g => g.Key, g => g.Select(kvp => kvp.Key), comparer);
            AllIncomingElements = finalTreeLinks.Where(kvp => kvp.Value.Item3 != null)
                                                .GroupBy(kvp => kvp.Value.Item1)
                                                .ToDictionary(x => x.Key,
                                                              x => x.Select(kvp => kvp.Key));
            WholeTree = finalTreeLinks.GroupBy(kvp => kvp.Value.Item1)
                                      .ToDictionary(x => x.Key,
                                                    x => x.Select(kvp => kvp.Key));
            WholeTreePartialMatches = finalTreeLinks.GroupBy(kvp => kvp.Value.Item2)
                                                    .ToDictionary(x => x.Key,
                                                                  x => x.Select(kvp => kvp.Key));
        }

        public List<BoxElement> GetCandidates(BoxElement importRoot, BoxElement linkTarget, string linkString)
        {
            Rules.ImportRoot = importRoot;
            Rules.LinkString = linkString;
            IEnumerable<BoxElement> links;
            // Targets that are not import elements skip the type-specific rules and use the
            // standard lookup chain.
            IImportElement link = linkTarget as IImportElement;
            if (link != null)
            {
                links = link.Accept(Rules);
            }
            else
            {
                links = Rules.RunStandardLinkCollection();
            }

            // Filters candidates with LinkReplacementVisitor.Evaluate and returns a new list that
            // the caller owns.
            return links.Where(c => LinkReplacementVisitor.Evaluate(linkTarget, c)).ToList();
        }
    }
}
