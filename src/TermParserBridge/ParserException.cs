using System;
using System.ComponentModel;

namespace TermParserBridge
{
  /// <summary>
  /// Kind of a value that a formula variable or the whole formula yields.
  /// </summary>
  public enum ExprType
  {
    MathOrTextConversion = 0,
    VerbalConversion = 1
  }

  /// <summary>
  /// The faults the term parser reports.
  /// </summary>
  public enum ParserError
  {
    [Description("Empty formula")]
    EmptyFormula,
    [Description("Unexpected character")]
    UnexpectedCharacter,
    [Description("Unexpected end of formula")]
    UnexpectedEnd,
    [Description("Syntax error")]
    SyntaxError,
    [Description("Missing closing bracket")]
    MissingBracket,
    [Description("Unknown function")]
    UnknownFunction,
    [Description("Wrong number of function arguments")]
    WrongArgumentCount,
    [Description("Enhanced function not allowed here")]
    EnhancedFunctionNotAllowed,
    [Description("Unknown variable")]
    UnknownVariable,
    [Description("Formula too long")]
    FormulaTooLong
  }

  public static class ParserErrorExtensions
  {
    public static string GetDescription(this ParserError error)
    {
      var field = typeof(ParserError).GetField(error.ToString());
      var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
      return attr != null ? attr.Description : error.ToString();
    }
  }

  /// <summary>
  /// A fault in a formula, with its 1-based row and column.
  /// </summary>
  public class ParserException : Exception
  {
    public ParserError Error { get; }
    public int Row { get; }
    public int Column { get; }

    public ParserException(ParserError error, int row, int column)
      : base(String.Concat(error.GetDescription(), " (", row, ", ", column, ")"))
    {
      Error = error;
      Row = row;
      Column = column;
    }
  }
}
