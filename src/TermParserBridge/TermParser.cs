using System;
using System.Runtime.InteropServices;

namespace TermParserBridge
{
  public sealed partial class TermParser : IDisposable
  {
    private unsafe Parse_Expr* m_Parse_Expr;

    public unsafe int Vars()
    {
      return Module1.ek((void*) this.m_Parse_Expr);
    }

    public unsafe string GetVar()
    {
      return new string(Module1.ej((void*) this.m_Parse_Expr));
    }

    public unsafe int GetPosC()
    {
      return Module1.ei((void*) this.m_Parse_Expr);
    }

    public unsafe int GetPosL()
    {
      return Module1.eh((void*) this.m_Parse_Expr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool containsEnh()
    {
      return Module1.ec((void*) this.m_Parse_Expr);
    }

    public unsafe ExprType getType()
    {
      // The cast does not check the value, so an undefined ExprType can come back.
      return (ExprType) Module1.eb((void*) this.m_Parse_Expr);
    }

    /// <summary>
    /// Native cleanup through em runs only when A_0 is true; a false argument does nothing.
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.em();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
