using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Working copy of an LED source's patterns for its editors. Edits stay here; GetChangeSet
    /// hands them on as the commands that write them to the LED source.
    /// </summary>
    internal sealed class LedSourceViewModel
    {
        private readonly LEDSource mLedSource;

        public LedSourceViewModel(LEDSource ledSource)
        {
            mLedSource = ledSource;
            Patterns = new ObservableCollection<PatternViewModel>(ledSource.LedPattern.Select(p => new PatternViewModel(ledSource, p)));
        }

        /// <summary>The patterns in priority order.</summary>
        public ObservableCollection<PatternViewModel> Patterns { get; }

        public void DeletePatterns(int[] indexes)
        {
            // From the back, so the indexes still to delete stay valid.
            foreach (int index in indexes.Distinct().OrderByDescending(i => i))
            {
                Patterns.RemoveAt(index);
            }
        }

        /// <summary>The command that stores the edited patterns; empty when nothing changed.</summary>
        public List<ICmd> GetChangeSet()
        {
            var changes = new List<ICmd>();
            var newList = new LEDSource.PatternList();
            newList.AddRange(Patterns.Select(p => p.ToPattern()));
            LEDSource.PatternList oldList = mLedSource.LedPattern;
            bool same = oldList.Count == newList.Count
                        && oldList.Zip(newList, (a, b) => a.Style == b.Style && a.IsShiftLED == b.IsShiftLED
                                                          && a.ConditionChannelId == b.ConditionChannelId
                                                          && a.LEDColorIndizes.SequenceEqual(b.LEDColorIndizes)).All(x => x);
            if (!same)
            {
                changes.Add(new CmdValueChanged(mLedSource, nameof(LEDSource.LedPattern), oldList, newList));
            }
            return changes;
        }
    }

    /// <summary>One LED pattern as its editor changes it, detached from the LED source until stored.</summary>
    internal sealed class PatternViewModel
    {
        private readonly LEDSource.LEDPattern mPattern;

        public PatternViewModel(LEDSource ledSource, LEDSource.LEDPattern pattern)
        {
            LedSource = ledSource;
            mPattern = pattern.Clone();
        }

        public LEDSource LedSource { get; }

        public LEDPatternCtrl.LEDPatternStyle Style
        {
            get => mPattern.Style;
            set => mPattern.Style = value;
        }

        public int[] LEDColorIndizes
        {
            get => mPattern.LEDColorIndizes;
            set => mPattern.LEDColorIndizes = value;
        }

        public bool IsShiftLED
        {
            get => mPattern.IsShiftLED;
            set => mPattern.IsShiftLED = value;
        }

        public Channel ConditionChannel
        {
            get => mPattern.ConditionChannel;
            set => mPattern.ConditionChannel = value;
        }

        public LEDSource.LEDPattern ToPattern() => mPattern.Clone();
    }

    internal static class CollectionExtensions
    {
        /// <summary>Inserts the items in their order, the first at index.</summary>
        public static void InsertRange<T>(this Collection<T> collection, int index, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Insert(index++, item);
            }
        }
    }
}
