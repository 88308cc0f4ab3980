/*
 * Adapts a single function into an import visitor, so every element kind yields that function's
 * result for the element.
 */
namespace RaceCon.Model
{
	using System;

	public class DelegateImportVisitor<T> : DelegateImportVisitorBase<T>
	{
		private readonly Func<IImportElement, T> DelegateFunc;

		public DelegateImportVisitor(Func<IImportElement, T> @delegate)
		{
			this.DelegateFunc = @delegate;
		}

		protected override T Delegate(IImportElement element)
		{
			return DelegateFunc(element);
		}
	}

	public class ConstantImportVisitor<T> : DelegateImportVisitor<T>
	{
		public ConstantImportVisitor(T defaultValue)
			: base(_ => defaultValue)
		{
		}
	}
}
