using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// The LED strip of a display: its position, LED count and the patterns it shows, each switched
    /// on by a condition channel. Shift lights are a pattern driven by the engine speed.
    /// </summary>
    public sealed class LEDSource : PinLessMeasurementSource
    {
        /// <summary>One pattern: a colour per LED, a style and the channel that switches it on.</summary>
        [Serializable]
        public sealed class LEDPattern
        {
            public LEDPatternCtrl.LEDPatternStyle Style { get; set; }

            /// <summary>Colour index per LED, from the first LED of the strip.</summary>
            public int[] LEDColorIndizes { get; set; } = new int[0];

            public bool IsShiftLED { get; set; }

            /// <summary>Id of the channel that switches the pattern on.</summary>
            public sId ConditionChannelId { get; set; } = sId.Empty;

            [XmlIgnore]
            public Channel ConditionChannel
            {
                get => ConditionChannelId == sId.Empty ? null : mBox?.getBoxElement(ConditionChannelId) as Channel;
                set => ConditionChannelId = value?.Id ?? sId.Empty;
            }

            /// <summary>A solid pattern with every LED off.</summary>
            public static LEDPattern GetEmptyLedPattern(int numLeds) =>
                new LEDPattern { Style = LEDPatternCtrl.LEDPatternStyle.Solid, LEDColorIndizes = new int[numLeds] };

            public LEDPattern Clone() => new LEDPattern
            {
                Style = Style,
                LEDColorIndizes = (int[])LEDColorIndizes.Clone(),
                IsShiftLED = IsShiftLED,
                ConditionChannelId = ConditionChannelId,
            };
        }

        /// <summary>The patterns in priority order.</summary>
        public sealed class PatternList : List<LEDPattern>
        {
            public PatternList()
            {
            }

            /// <summary>A copy of the list with copies of its patterns.</summary>
            public PatternList(IEnumerable<LEDPattern> patterns) : base(patterns.Select(p => p.Clone()))
            {
            }
        }

        private PatternList mLedPattern = new PatternList();

        public LEDSource()
        {
            mName = "LEDs";
        }

        [Browsable(false)]
        public LedPosition LedPos { get; set; } = LedPosition.Top;

        [Browsable(false)]
        public int NumLeds { get; set; }

        [Browsable(false)]
        public bool HasShiftLeds { get; set; }

        /// <summary>True when the strip counts its LEDs from the other end.</summary>
        [Browsable(false)]
        public bool LEDsAreReversed { get; set; }

        [Browsable(false)]
        public PatternList LedPattern
        {
            get => mLedPattern;
            set => mLedPattern = value ?? new PatternList();
        }

        public Channel getConditionChannel(LEDPattern pattern) => pattern?.ConditionChannel;

        /// <summary>The shift light pattern; null when there is none.</summary>
        public LEDPattern getShiftLEDPattern() => mLedPattern.FirstOrDefault(p => p.IsShiftLED);

        /// <summary>The colour indices in the opposite LED order.</summary>
        public static int[] GetReversedLEDs(int[] ledColorIndizes) => ledColorIndizes == null ? null : Enumerable.Reverse(ledColorIndizes).ToArray();

        /// <summary>
        /// Appends pasted patterns as one undoable change. A second shift light pattern and LEDs
        /// beyond the strip are dropped.
        /// </summary>
        public void PasteLEDPattern(IEnumerable<LEDPattern> patterns)
        {
            var newList = new PatternList(mLedPattern);
            foreach (LEDPattern pattern in patterns)
            {
                LEDPattern copy = pattern.Clone();
                if (copy.IsShiftLED && (!HasShiftLeds || newList.Any(p => p.IsShiftLED)))
                {
                    continue;
                }
                copy.LEDColorIndizes = copy.LEDColorIndizes.Take(NumLeds)
                                           .Concat(Enumerable.Repeat(0, Math.Max(0, NumLeds - copy.LEDColorIndizes.Length)))
                                           .ToArray();
                newList.Add(copy);
            }
            CmdStack.add(new CmdValueChanged(this, nameof(LedPattern), mLedPattern, newList), true);
        }

        public override DocumentType getDocumentType() => DocumentType.Sheet;

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
