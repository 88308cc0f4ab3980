using System;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// A control on a tab of the <see cref="DetailView"/> that shows one characteristic of one dataset.
    /// </summary>
    public interface ICharacteristicViewer : IDisposable
    {
        event EventHandler<CompareRequiredEventArgs> CompareRequired;

        int DataSetIndex { get; set; }

        Characteristic Characteristic { get; set; }

        bool ReadOnly { get; set; }

        CopyModes CopyMode { get; set; }

        bool FormattedValue { get; set; }

        int FormattedValueDecimalPlaces { get; set; }

        void Refresh();
    }
}
