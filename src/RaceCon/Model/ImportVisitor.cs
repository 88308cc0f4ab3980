/*
 * Builds and composes import visitors from functions: Select maps one visitor's result, Sequence
 * runs several visitors on one element, and Make wraps a function or a constant.
 */
namespace RaceCon.Model
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using RaceCon.Common;

	public static class ImportVisitor
	{
		public static IImportVisitor<T2> Select<T1, T2>(this IImportVisitor<T1> current, Func<T1, T2> selector)
		{
			return Make<T2>(element => selector(element.Accept(current)));
		}

		public static IImportVisitor<IEnumerable<T>> Sequence<T>(IEnumerable<IImportVisitor<T>> sequence)
		{
			// The inner Select is lazy, so each visitor runs only when the returned sequence is
			// enumerated, and again on every enumeration.
			return Make(element => sequence.Select(visitor => element.Accept(visitor)));
		}

		public static IImportVisitor<IEnumerable<T>> Sequence<T>(params IImportVisitor<T>[] sequence)
		{
			return Sequence<T>((IEnumerable<IImportVisitor<T>>)sequence);
		}

		public static DelegateImportVisitor<T> Make<T>(Func<IImportElement, T> @delegate)
		{
			return new DelegateImportVisitor<T>(@delegate);
		}

		public static ConstantImportVisitor<T> Make<T>(T value)
		{
			return new ConstantImportVisitor<T>(value);
		}
	}
}
