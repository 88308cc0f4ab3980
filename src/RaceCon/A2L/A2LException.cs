using System;
using System.Collections.Generic;

namespace RaceCon.A2L
{
	/// <summary>
	/// Internal exception of ValreRexFactory
	/// </summary>
	public sealed class A2LException : Exception
	{
		/// <summary>
		/// Messages of the parser
		/// </summary>
		public readonly IList<string> ParserMessages = new List<string>();
		/// <summary>
		/// Create an exception containing some ValreRex messages.
		/// </summary>
		/// <param name="message">A text from resources</param>
		/// <param name="messages">Optional ValreRex parser messages</param>
		internal A2LException(string message, IEnumerable<ValreRexFactory.ParserMessage> messages = null) : base(message)
		{
			// Messages are formatted into strings at construction, so the exception holds no
			// reference to the parser or its list.
			if (messages != null)
			{
				foreach(var msg in messages)
				{
					ParserMessages.Add(msg.ToString());
				}
			}
		}
		/// <summary>
		/// Chain an exception
		/// </summary>
		/// <param name="message">A text from resources</param>
		/// <param name="ex">An exception, e.g. from ValreRex parser</param>
		internal A2LException(string message, Exception ex) : base(message, ex) { }
	}
}
