using System;
 
namespace ValreRex.ASAP2.Parser {
	/// <summary>
	/// Exception thrown by the parser.
	/// </summary>
	public class Asap2ParserException : System.ApplicationException {
		/// <summary>
		/// Set only by the constructor; the base message is never used.
		/// </summary>
		private ValreRex.ASAP2.Parser.ErrorCodes m_eErrorCode;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="eErrorCode">Error code that caused the exception.</param>
		public Asap2ParserException(ErrorCodes eErrorCode) {
			this.m_eErrorCode = eErrorCode;
		}
		
		/// <summary>
		/// Message. Name of the error code.
		/// </summary>
		public override string Message {
			get {
				// Enum ToString gives the member name, e.g. a value with no named member prints as
				// its number instead.
				return m_eErrorCode.ToString();
			}
		}
	}
}
