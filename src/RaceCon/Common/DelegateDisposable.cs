using System;

namespace RaceCon.Common
{
	/// <summary>
	/// Simple auxiliary class that provides dispose action for disposable class.
	/// </summary>
	public class DelegateDisposable : IDisposable
	{
		private readonly Action Delegate;
		public DelegateDisposable(Action @delegate)
		{
			Delegate = @delegate;
		}

		public void Dispose()
		{
			// Every Dispose call runs the action again; nothing guards repeat calls.
			Delegate();
		}
	}
}
