using System;
using System.Runtime.InteropServices;

namespace TermParserBridge
{
  public sealed partial class TermParser : IDisposable
  {
    private unsafe Parse_Expr* m_Parse_Expr;

    public unsafe int Vars()
    {
      return Module1.ek(this.m_Parse_Expr);
    }

    public unsafe string GetVar()
    {
      return new string(Module1.ej(this.m_Parse_Expr));
    }

    public unsafe int GetPosC()
    {
      return Module1.ei(this.m_Parse_Expr);
    }

    public unsafe int GetPosL()
    {
      return Module1.eh(this.m_Parse_Expr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool containsEnh()
    {
      return Module1.ec(this.m_Parse_Expr);
    }

    public unsafe ExprType getType()
    {
      // The cast does not check the value, so an undefined ExprType can come back.
      return (ExprType) Module1.eb(this.m_Parse_Expr);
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
      GC.SuppressFinalize(this);
    }
  }
}
