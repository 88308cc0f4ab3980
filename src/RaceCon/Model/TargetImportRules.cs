/*
 * Base class for rules tied to one target: SetTarget stores the target, and elements that reach
 * Delegate are answered with Error.
 */
namespace RaceCon.Model
{
    internal class TargetImportRules<TTarget> : DelegateImportVisitorWithDataBase<ImportReturnType>
    {
        protected TTarget Target { get; private set; }

        public virtual void SetTarget(TTarget target)
        {
            Target = target;
        }

        protected override ImportReturnType Delegate(IImportElement element)
        {
            return ImportReturnType.Error();
        }
    }
}
