/*
 * Builds import visitors that carry an ImportVisitorData value into delegate-based visiting. Make
 * wraps a function of data and element. Select and Sequence compose existing visitors, copying the
 * data they receive onto each inner visitor just before it accepts the element, so an inner
 * visitor's Data is overwritten on every visit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model
{
    public static class ImportVisitorWithData
    {
        #region Extensions

        public static IImportVisitorWithData<T2> Select<T1, T2>(
            this IImportVisitorWithData<T1> current,
            Func<T1, T2> selector)
            => Make(
                    (data, element) =>
                    {
                        // Data must be set before Accept, because the inner visitor reads it
                        // during the visit; the shared visitor keeps this value after the call
                        // returns.
                        current.Data = data;
                        return selector(element.Accept(current));
                    });

        #endregion
        public static IImportVisitorWithData<IEnumerable<T>> Sequence<T>(
            IEnumerable<IImportVisitorWithData<T>> sequence)
            => Make<IEnumerable<T>>(
                    (data, element)
                        => sequence.Select(
                                visitor => { visitor.Data = data; return element.Accept(visitor); }));

        public static IImportVisitorWithData<IEnumerable<T>> Sequence<T>(params IImportVisitorWithData<T>[] sequence)
            => Sequence((IEnumerable<IImportVisitorWithData<T>>)sequence);

        public static DelegateImportVisitorWithData<T> Make<T>(Func<ImportVisitorData, IImportElement, T> @delegate)
            => new DelegateImportVisitorWithData<T>(@delegate);

    }

    public abstract class DelegateImportVisitorWithDataBase<T> : DelegateImportVisitorBase<T>, IImportVisitorWithData<T>
    {
        public ImportVisitorData Data { protected get; set; }
    }

    public class DelegateImportVisitorWithData<T> : DelegateImportVisitorWithDataBase<T>
    {
        private readonly Func<ImportVisitorData, IImportElement, T> DelegateFunc;

        public DelegateImportVisitorWithData(Func<ImportVisitorData, IImportElement, T> @delegate)
        {
            this.DelegateFunc = @delegate;
        }

        protected override T Delegate(IImportElement element) => DelegateFunc(Data, element);

    }

}
