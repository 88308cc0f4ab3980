/*
 * Holds a pointer to a native parsed expression and answers queries about it (variables, column
 * and line, ContainsEnh, result type) by passing that pointer to static Module1 functions.
 * Dispose(true) releases the native expression through FreeExpression.
 */
using System;
using System.Runtime.InteropServices;

namespace TermParserBridge
{
  public sealed partial class TermParser : IDisposable
  {
    private unsafe Parse_Expr* m_Parse_Expr;

    public unsafe int Vars()
    {
      return Module1.VariableCount(this.m_Parse_Expr);
    }

    public unsafe string GetVar()
    {
      // Copies the null-terminated native characters returned by NextVariable into a new managed
      // string.
      return new string(Module1.NextVariable(this.m_Parse_Expr));
    }

    public unsafe int GetPosC()
    {
      return Module1.Column(this.m_Parse_Expr);
    }

    public unsafe int GetPosL()
    {
      return Module1.Line(this.m_Parse_Expr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool containsEnh()
    {
      return Module1.ContainsEnh(this.m_Parse_Expr);
    }

    public unsafe ExprType getType()
    {
      // The native integer is cast to ExprType without a range check, so an unlisted value becomes
      // an unnamed enum value.
      return (ExprType) Module1.ResultType(this.m_Parse_Expr);
    }

    /// <summary>
    /// Native cleanup through FreeExpression runs only when disposing is true; a false argument does nothing.
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        this.FreeExpression();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      // Native cleanup has already run, so the runtime is told not to finalize this object.
      GC.SuppressFinalize(this);
    }
  }
}
