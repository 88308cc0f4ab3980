using System.Linq;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    /// <summary>
    /// Visitor that picks, for the element pasted into, the rules that decide which clipboard
    /// elements it accepts. Targets with paste rules of their own use them (a CAN bus forwards to
    /// its containers, a vehicle checks sensor support, logging groups check channel
    /// uniqueness); every other target takes what it would take on insertion.
    /// </summary>
    internal sealed class CanPasteRules : DelegateImportVisitorWithDataBase<IImportVisitor<ImportReturnType>>
    {
        public static IImportVisitorWithData<IImportVisitor<ImportReturnType>> Make(ImportVisitorData data) => new CanPasteRules { Data = data };

        private CanPasteRules()
        {
        }

        private IImportVisitor<ImportReturnType> Wrap(IImportVisitorWithData<ImportReturnType> rules, IImportElement target)
        {
            // Nothing is pasted into a protected element, whatever its rules would say.
            if (target is BoxElement box && box.IsProtected())
            {
                return ImportVisitor.Make(ImportReturnType.Error());
            }
            rules.Data = Data;
            // The rule result is joined with the paste processing steps of the pasted tree (e.g.
            // copying the image files of display elements).
            IImportVisitor<ImportReturnType> processing = RecursiveImportVisitor.Make(new PasteProcessingVisitor())
                .Select(results => results.Aggregate(ImportReturnType.Default, ImportReturnType.Join));
            return ImportVisitor.Sequence(rules, processing).Select(x => x.Aggregate(ImportReturnType.Join));
        }

        private IImportVisitor<ImportReturnType> Custom<TTarget, TRulesTarget>(TargetImportRules<TRulesTarget> rules, TTarget target)
            where TTarget : TRulesTarget, IImportElement
        {
            rules.SetTarget(target);
            return Wrap(rules, target);
        }

        /// <summary>Rules of groups that are checked against their enclosing container.</summary>
        private IImportVisitor<ImportReturnType> InContainer<TContainer>(TargetImportRules<TContainer> rules, BoxElement group)
            where TContainer : BoxElement, IImportElement
        {
            TContainer container = group.IsProtected() ? null : group.getParent<TContainer>();
            if (container == null)
            {
                return ImportVisitor.Make(ImportReturnType.Error());
            }
            rules.SetTarget(container);
            return Wrap(rules, container);
        }

        /// <summary>Targets without paste rules of their own take what they take on insertion.</summary>
        protected override IImportVisitor<ImportReturnType> Delegate(IImportElement target) => target.Accept(CanInsertRules.Make(Data));

        public override IImportVisitor<ImportReturnType> Visit(LoggingContainer target) => Custom(new LoggingContainerPasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(LoggingGroupC60 target) => InContainer(new LoggingGroupC60PasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(LoggingGroupC60ECU target) => InContainer(new LoggingGroupC60ECUPasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(LoggingGroupTelemetry target) => InContainer(new LoggingGroupTelemetryPasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(TelemetryFM40 target) => Custom(new TelemetryFM40PasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(CanBus target) => Custom(new CanBusPasteRules(this), target);

        public override IImportVisitor<ImportReturnType> Visit(CanOutChannelContainer target) => Custom(new CanOutChannelContainerPasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(MenuPage target) => Custom(new MenuPagePasteRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(Vehicle target)
        {
            var insertRules = new VehicleInsertRules { Data = Data };
            insertRules.SetTarget(target);
            return Custom(new VehiclePasteRules(insertRules), target);
        }
    }
}
