using static RaceCon.FileWriter.CharFile;
using RaceCon.Model;
using static RaceCon.Model.ElementFilter;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using ValueType = RaceCon.FileWriter.CharFile.ValueType;

namespace RaceCon.GuiLayer
{
    public static class ParFileImportControllerExtensions
    {
        /// <summary>
        /// The enum order decides the split: states ordered below InvalidValue count as
        /// importable, InvalidValue and every state after it block import.
        /// </summary>
        public static IEnumerable<BaseValue> OnlyWithoutError(this IEnumerable<BaseValue> xs) 
            => xs.Where(x => x.FirstErrorState < Ecu.CharValueState.InvalidValue);

        /// <summary>
        /// Exact complement of OnlyWithoutError, so each value lands in exactly one of the two sets
        /// built by AddAll.
        /// </summary>
        public static IEnumerable<BaseValue> OnlyWithError(this IEnumerable<BaseValue> xs)
            => xs.Where(x => x.FirstErrorState >= Ecu.CharValueState.InvalidValue);
    }

    public class ParFileImportController
    {
        public event EventHandler ListsChanged;

        private CompilerConverter Converter { get; }

        private IEnumerable<BaseValue> MasterList { get; }
        public Builder ChannelFilterBuilder { get; } = new Builder();
        private HashSet<BaseValue> UnfilteredSource { get; set; }
        private HashSet<BaseValue> UnorderedTarget { get; set; }

        private IEnumerable<BaseValue> Source { get; set; }
        private IEnumerable<BaseValue> Target { get; set; }

        private Func<BaseValue, bool> CompiledFilter { get; set; } = _ => true;

        public ParFileImportController(IEnumerable<BaseValue> values, BoxElement device)
        {
            Converter = new CompilerConverter(device);
            MasterList = values.ToList();
            AddAll();
        }

        public IEnumerable<BaseValue> GetCharacteristicsForImport() => UnorderedTarget;

        public int GetSourceCount() => Source.Count();
        public int GetTargetCount() => Target.Count();

        public BaseValue GetSourceElementByIndex(int index) => Source.ElementAt(index);
        public BaseValue GetTargetElementByIndex(int index) => Target.ElementAt(index);

        public void Add(IEnumerable<BaseValue> selection)
        {
            // Values with blocking errors are skipped silently, so a mixed selection moves only
            // its importable part.
            foreach (var baseValue in selection.OnlyWithoutError())
            {
                _ = UnfilteredSource.Remove(baseValue);
                _ = UnorderedTarget.Add(baseValue);
            }

            UpdateLists();
        }

        public void AddAll()
        {
            // Starts with every error-free value selected; values with errors can only ever sit in
            // the available list.
            UnfilteredSource = new HashSet<BaseValue>(MasterList.OnlyWithError());
            UnorderedTarget = new HashSet<BaseValue>(MasterList.OnlyWithoutError());

            UpdateLists();
        }

        /// <summary>
        /// Adds only what the current filter shows; hidden available values stay where they are.
        /// </summary>
        public void AddAllFiltered() => Add(Source);

        public void Remove(IEnumerable<BaseValue> selection)
        {
            foreach (var baseValue in selection)
            {
                _ = UnorderedTarget.Remove(baseValue);
                // Removing does not check membership, so a value not in the import list is still
                // added to the available set.
                _ = UnfilteredSource.Add(baseValue);
            }

            UpdateLists();
        }

        public void RemoveAll()
        {
            // Puts every value back in the available list, including those with errors, which are
            // then never addable again.
            UnfilteredSource = new HashSet<BaseValue>(MasterList);
            UnorderedTarget = new HashSet<BaseValue>();

            UpdateLists();
        }
        public void FilterUpdate()
        {
            // Rebuilds the predicate from the builder's current state; a changed filter has no
            // effect until this is called.
            CompiledFilter = ChannelFilterBuilder.Build()
                .Accept(new SimpleFilterCompiler<BaseValue>(Converter));

            UpdateLists();
        }

        private void UpdateLists()
        {
            // Both lists are materialised once here so the index lookups and counts stay stable
            // and cheap between updates.
            Target = UnorderedTarget.OrderBy(x => x.Name).ToList();

            Source = UnfilteredSource
                .Where(CompiledFilter)
                .OrderBy(x => x.Name)
                .ToList();

            ListsChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanAdd(IEnumerable<BaseValue> selection) =>
            selection.OnlyWithoutError().Any();

        public bool CanAddAll() => UnfilteredSource.OnlyWithoutError().Any();

        public bool CanRemove(IEnumerable<BaseValue> selection) => selection.Any();

        public bool CanRemoveAll() => UnorderedTarget.Any();

        public bool CanAddAllFiltered() => Source.OnlyWithoutError().Any();

        private class CompilerConverter 
            : SimpleFilterCompiler<BaseValue>.IConverter
        {
            private readonly BoxElement device;

            public CompilerConverter(BoxElement device) => this.device = device;
            public string GetA2LName(BaseValue element) => element.Name;
            /// <summary>
            /// Every value is reported as belonging to the single device given to the controller.
            /// </summary>
            public BoxElement GetDevice(BaseValue element) => device;
            public string GetDisplayName(BaseValue element) => element.Name;
            public FilterElementType GetFilterType(BaseValue element)
                => element.Type switch
                {
                    ValueType.Value => FilterElementType.CharacteristicSINGLE,
                    ValueType.String => FilterElementType.CharacteristicASCII,      
                    ValueType.ValueBlock => FilterElementType.CharacteristicVALBLK,
                    ValueType.Curve => FilterElementType.CharacteristicCURVE,
                    ValueType.Map => FilterElementType.CharacteristicMAP,
                    _ => FilterElementType.Unfiltered,
                };
        }
    }
}
