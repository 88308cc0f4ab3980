using System;

namespace TermParserBridge
{
  public sealed partial class TermParser
  {
    /// <summary>
    /// Parses the formula; a fault throws a ParserException with its row and column.
    /// Enhanced (time dependent) functions are refused unless allowEnh is set.
    /// </summary>
    public unsafe TermParser(string formula, bool allowEnh, string owner)
    {
      this.m_Parse_Expr = Module1.Create(formula, allowEnh, owner);
    }

    /// <summary> Binds a variable to the 1-based input slot that feeds it. </summary>
    public unsafe void SetVar(string name, int slot, ExprType type)
    {
      Module1.SetVariable(this.m_Parse_Expr, name, slot, type);
    }

    /// <summary> Binds a variable to a constant value. </summary>
    public unsafe void SetConst(string name, double value)
    {
      Module1.SetConstant(this.m_Parse_Expr, name, value);
    }

    /// <summary> Writes the UPN program of the formula into the buffer. </summary>
    public unsafe void output(byte[] upn)
    {
      Module1.Output(this.m_Parse_Expr, upn);
    }

    private unsafe void FreeExpression()
    {
      if (this.m_Parse_Expr != null)
      {
        Module1.Free(this.m_Parse_Expr);
        this.m_Parse_Expr = null;
      }
    }
  }
}
