using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TermParserBridge
{
  /// <summary>
  /// Opaque handle of a parsed expression, as TermParser holds it.
  /// </summary>
  internal struct Parse_Expr
  {
  }

  /// <summary>
  /// The parser's engine behind TermParser: a Parse_Expr* is the GCHandle of an ExprParser.
  /// </summary>
  internal static unsafe class Module1
  {
    /// <summary>
    /// p must come from Create and must not have been passed to Free yet.
    /// </summary>
    private static ExprParser Get(void* p)
    {
      return (ExprParser)GCHandle.FromIntPtr((IntPtr)p).Target;
    }

    internal static Parse_Expr* Create(string formula, bool allowEnh, string owner)
    {
      var parser = new ExprParser(formula, allowEnh, owner);
      // A normal GCHandle keeps the parser alive while only native code holds the pointer. The
      // pointer is the handle, not the object's address, and every Create needs one Free.
      return (Parse_Expr*)GCHandle.ToIntPtr(GCHandle.Alloc(parser)).ToPointer();
    }

    internal static int VariableCount(void* p) { return Get(p).Variables.Count; }

    /// <summary>
    /// The returned string belongs to the parser and stays valid only until the next NextVariable
    /// call or Free.
    /// </summary>
    internal static char* NextVariable(void* p) { return Get(p).NextVariable(); }

    internal static int Column(void* p) { return Get(p).Column; }

    internal static int Line(void* p) { return Get(p).Line; }

    internal static bool ContainsEnh(void* p) { return Get(p).ContainsEnh; }

    internal static int ResultType(void* p) { return (int)Get(p).ResultType(); }

    internal static void SetVariable(void* p, string name, int slot, ExprType type) { Get(p).Slots[name] = new KeyValuePair<int, ExprType>(slot, type); }

    internal static void SetConstant(void* p, string name, double value) { Get(p).Constants[name] = value; }

    internal static void Output(void* p, byte[] upn) { Get(p).Output(upn); }

    internal static void Free(void* p)
    {
      var handle = GCHandle.FromIntPtr((IntPtr)p);
      ((ExprParser)handle.Target).FreeName();
      handle.Free();
    }
  }

  /// <summary>
  /// Operation codes of the UPN (postfix) program a formula compiles to. The program is a byte
  /// string: PushVar is followed by the 1-based input slot, PushConst by the 8 bytes of an IEEE
  /// double (little endian), Call by the function's index in ExprParser.Functions; End closes it
  /// and the rest of the buffer stays 0.
  /// </summary>
  internal enum UpnOp : byte
  {
    /// <summary>
    /// These byte values are the program format, so changing one changes every program that is
    /// output.
    /// </summary>
    End = 0, PushVar = 1, PushConst = 2, Call = 3,
    Add = 0x10, Sub, Mul, Div, Mod, Neg,
    Eq = 0x20, Ne, Lt, Le, Gt, Ge,
    And = 0x30, Or, Xor, Not
  }

  internal sealed class ExprParser
  {
    /// <summary> The functions a formula may call, with their argument counts and whether they keep state over time (enhanced). </summary>
    internal static readonly (string Name, int Args, bool Enh)[] Functions =
    {
      ("abs", 1, false), ("acos", 1, false), ("asin", 1, false), ("atan", 1, false), ("cos", 1, false),
      ("der", 1, true), ("grad", 1, false), ("ln", 1, false), ("log10", 1, false), ("max", 2, false),
      ("min", 2, false), ("sin", 1, false), ("pow", 2, false), ("sqrt", 1, false), ("tan", 1, false),
      ("old", 0, true), ("dt", 0, true), ("intg", 2, true), ("timer", 1, true), ("counter", 2, true),
      ("toggle", 1, true), ("latch", 2, true), ("bitmask", 2, false), ("edge", 2, true),
      ("lowpass", 2, true), ("brakebal", 4, false)
    };

    private struct Instr
    {
      public UpnOp Op;
      public double Value;
      public string Name;
      public int Line, Column;
    }

    private readonly string mText;
    private readonly bool mAllowEnh;
    private readonly List<Instr> mCode = new List<Instr>();
    private int mPos;
    private int mNextVar;
    private IntPtr mName;

    internal readonly List<string> Variables = new List<string>();
    internal readonly Dictionary<string, KeyValuePair<int, ExprType>> Slots = new Dictionary<string, KeyValuePair<int, ExprType>>();
    internal readonly Dictionary<string, double> Constants = new Dictionary<string, double>();
    internal bool ContainsEnh;
    internal int Line = 1, Column = 1;

    internal ExprParser(string formula, bool allowEnh, string owner)
    {
      // A null formula is treated as empty and fails with EmptyFormula.
      mText = formula ?? String.Empty;
      mAllowEnh = allowEnh;
      SkipBlanks();
      if (mPos >= mText.Length)
        throw Fault(ParserError.EmptyFormula);
      ParseBinary(0);
      // A stray ')' means the brackets do not balance; any other leftover text is an unexpected
      // character.
      if (mPos < mText.Length)
        throw Fault(Peek() == ')' ? ParserError.SyntaxError : ParserError.UnexpectedCharacter);
    }

    internal unsafe char* NextVariable()
    {
      // Only one unmanaged copy of a name is kept at a time.
      FreeName();
      if (Variables.Count == 0)
        return null;
      // Names repeat in a cycle: with variables a, b and c the calls return a, b, c, a, and so on.
      mName = Marshal.StringToHGlobalUni(Variables[mNextVar++ % Variables.Count]);
      return (char*)mName.ToPointer();
    }

    internal void FreeName()
    {
      if (mName != IntPtr.Zero)
        Marshal.FreeHGlobal(mName);
      mName = IntPtr.Zero;
    }

    internal ExprType ResultType()
    {
      // Only a formula that is a single slot variable takes that variable's type. Anything else
      // counts as computed.
      if (mCode.Count == 1 && mCode[0].Op == UpnOp.PushVar && Slots.TryGetValue(mCode[0].Name, out var slot))
        return slot.Value;
      return ExprType.MathOrTextConversion;
    }

    internal void Output(byte[] upn)
    {
      var bytes = new List<byte>();
      foreach (var instr in mCode)
      {
        switch (instr.Op)
        {
          case UpnOp.PushVar:
            // Slots are checked before constants, so a name set as both is read from its slot.
            // Unknown names fail only here, at the position where they were written.
            if (Slots.TryGetValue(instr.Name, out var slot))
            {
              bytes.Add((byte)UpnOp.PushVar);
              bytes.Add((byte)slot.Key);
            }
            else if (Constants.TryGetValue(instr.Name, out var value))
            {
              bytes.Add((byte)UpnOp.PushConst);
              // A named constant is inlined as a PushConst of its value.
              bytes.AddRange(LittleEndian(value));
            }
            else
            {
              throw new ParserException(ParserError.UnknownVariable, instr.Line, instr.Column);
            }
            break;
          case UpnOp.PushConst:
            bytes.Add((byte)UpnOp.PushConst);
            bytes.AddRange(LittleEndian(instr.Value));
            break;
          case UpnOp.Call:
            bytes.Add((byte)UpnOp.Call);
            bytes.Add((byte)instr.Value);
            break;
          default:
            bytes.Add((byte)instr.Op);
            break;
        }
      }
      bytes.Add((byte)UpnOp.End);
      // The buffer must hold the program and its End byte. "a+1" needs 2 (PushVar, slot) + 9
      // (PushConst, double) + 1 (Add) + 1 (End) = 13 bytes.
      if (bytes.Count > upn.Length)
        throw new ParserException(ParserError.FormulaTooLong, Line, Column);
      // This runs after the size check, so a formula that is too long leaves the buffer untouched.
      // Otherwise everything after End reads as 0.
      Array.Clear(upn, 0, upn.Length);
      bytes.CopyTo(upn);
    }

    private static byte[] LittleEndian(double value)
    {
      var b = BitConverter.GetBytes(value);
      // The double is always written little endian, whatever the host's byte order.
      if (!BitConverter.IsLittleEndian)
        Array.Reverse(b);
      return b;
    }

    #region parsing

    // Binary operators by level, lowest first: or, xor, and, comparison, additive, multiplicative.
    private static readonly (string Token, UpnOp Op)[][] Levels =
    {
      new[] { ("||", UpnOp.Or), ("|", UpnOp.Or), ("or", UpnOp.Or) },
      new[] { ("^", UpnOp.Xor), ("xor", UpnOp.Xor) },
      new[] { ("&&", UpnOp.And), ("&", UpnOp.And), ("and", UpnOp.And) },
      new[] { ("==", UpnOp.Eq), ("<>", UpnOp.Ne), ("!=", UpnOp.Ne), ("<=", UpnOp.Le), (">=", UpnOp.Ge), ("=", UpnOp.Eq), ("<", UpnOp.Lt), (">", UpnOp.Gt) },
      new[] { ("+", UpnOp.Add), ("-", UpnOp.Sub) },
      new[] { ("*", UpnOp.Mul), ("/", UpnOp.Div), ("%", UpnOp.Mod) }
    };

    private void ParseBinary(int level)
    {
      if (level == Levels.Length)
      {
        ParseUnary();
        return;
      }
      // Operands come before their operator, and the loop makes operators left-associative: a-b-c
      // becomes a b - c -.
      ParseBinary(level + 1);
      while (true)
      {
        // The position is taken before the operator so its instruction and any later error point
        // at the operator.
        int line = Line, column = Column;
        var op = MatchOperator(Levels[level]);
        if (op == null)
          return;
        ParseBinary(level + 1);
        Emit(op.Value, line, column);
      }
    }

    /// <summary>
    /// The first match wins, so each level lists a longer token ahead of its prefix ("||" before
    /// "|", "&lt;=" before "&lt;").
    /// </summary>
    private UpnOp? MatchOperator((string Token, UpnOp Op)[] candidates)
    {
      foreach (var c in candidates)
      {
        // Word operators need a word boundary, so "order" is not read as "or" followed by "der".
        if (Char.IsLetter(c.Token[0]) ? PeekWord(c.Token) : String.CompareOrdinal(mText, mPos, c.Token, 0, c.Token.Length) == 0)
        {
          Advance(c.Token.Length);
          return c.Op;
        }
      }
      return null;
    }

    private void ParseUnary()
    {
      int line = Line, column = Column;
      UpnOp? op = null;
      // A '!' that starts "!=" is left for the comparison level. Unary operators bind tighter than
      // any binary one, so -a*b is (-a)*b.
      if (Peek() == '-') op = UpnOp.Neg;
      else if (Peek() == '!' && PeekAt(1) != '=') op = UpnOp.Not;
      else if (PeekWord("not")) { Advance(3); ParseUnary(); Emit(UpnOp.Not, line, column); return; }
      else if (Peek() == '+') { Advance(1); ParseUnary(); return; }
      if (op != null)
      {
        Advance(1);
        ParseUnary();
        Emit(op.Value, line, column);
        return;
      }
      ParsePrimary();
    }

    private void ParsePrimary()
    {
      int line = Line, column = Column;
      char c = Peek();
      if (c == '\0')
        throw Fault(ParserError.UnexpectedEnd);
      if (c == '(')
      {
        Advance(1);
        ParseBinary(0);
        Expect(')');
        return;
      }
      if (Char.IsDigit(c) || c == '.')
      {
        int start = mPos;
        while (Char.IsDigit(Peek()) || Peek() == '.') mPos++;
        if ((Peek() == 'e' || Peek() == 'E') && (Char.IsDigit(PeekAt(1)) || ((PeekAt(1) == '+' || PeekAt(1) == '-') && Char.IsDigit(PeekAt(2)))))
        {
          mPos += 2;
          while (Char.IsDigit(Peek())) mPos++;
        }
        string number = mText.Substring(start, mPos - start);
        // The scan moved mPos directly, so mPos goes back to the start and Advance recounts line
        // and column over the number.
        mPos = start;
        // The invariant culture makes '.' the only decimal point. Text like "1.2.3" is scanned as
        // one number and fails here.
        if (!Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
          throw Fault(ParserError.SyntaxError);
        Advance(number.Length);
        mCode.Add(new Instr { Op = UpnOp.PushConst, Value = value, Line = line, Column = column });
        return;
      }
      if (Char.IsLetter(c) || c == '_')
      {
        int start = mPos;
        while (Char.IsLetterOrDigit(Peek()) || Peek() == '_' || Peek() == '[' || Peek() == ']') mPos++;
        string name = mText.Substring(start, mPos - start);
        mPos = start;
        Advance(name.Length);
        if (String.Equals(name, "true", StringComparison.OrdinalIgnoreCase) || String.Equals(name, "false", StringComparison.OrdinalIgnoreCase))
        {
          // true and false match in any case. Only "true" has 4 letters, so it gives 1 and false
          // gives 0.
          mCode.Add(new Instr { Op = UpnOp.PushConst, Value = name.Length == 4 ? 1 : 0, Line = line, Column = column });
          return;
        }
        if (Peek() == '(')
        {
          ParseCall(name, line, column);
          return;
        }
        // Variables keeps the order of first appearance, with no duplicates.
        if (!Variables.Contains(name))
          Variables.Add(name);
        mCode.Add(new Instr { Op = UpnOp.PushVar, Name = name, Line = line, Column = column });
        return;
      }
      throw Fault(ParserError.UnexpectedCharacter);
    }

    private void ParseCall(string name, int line, int column)
    {
      int index = Array.FindIndex(Functions, f => String.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
      if (index < 0)
        throw new ParserException(ParserError.UnknownFunction, line, column);
      if (Functions[index].Enh)
      {
        if (!mAllowEnh)
          throw new ParserException(ParserError.EnhancedFunctionNotAllowed, line, column);
        ContainsEnh = true;
      }
      Advance(1);
      int args = 0;
      if (Peek() != ')')
      {
        do
        {
          ParseBinary(0);
          args++;
        } while (Peek() == ',' && Advance(1));
      }
      Expect(')');
      // Checked after the closing bracket but reported at the function's name. "old()" counts as 0
      // arguments.
      if (args != Functions[index].Args)
        throw new ParserException(ParserError.WrongArgumentCount, line, column);
      mCode.Add(new Instr { Op = UpnOp.Call, Value = index, Line = line, Column = column });
    }

    private void Expect(char c)
    {
      if (Peek() != c)
        throw Fault(Peek() == '\0' ? ParserError.MissingBracket : ParserError.SyntaxError);
      Advance(1);
    }

    private void Emit(UpnOp op, int line, int column)
    {
      mCode.Add(new Instr { Op = op, Line = line, Column = column });
    }

    private char Peek() { return PeekAt(0); }

    private char PeekAt(int offset) { return mPos + offset < mText.Length ? mText[mPos + offset] : '\0'; }

    private bool PeekWord(string word)
    {
      return String.Compare(mText, mPos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
        && mPos + word.Length <= mText.Length
        && !Char.IsLetterOrDigit(PeekAt(word.Length)) && PeekAt(word.Length) != '_';
    }

    /// <summary> Moves past count characters and the blanks after them, keeping line and column. </summary>
    private bool Advance(int count)
    {
      for (int i = 0; i < count && mPos < mText.Length; i++)
        Step();
      SkipBlanks();
      return true;
    }

    private void SkipBlanks()
    {
      while (mPos < mText.Length && Char.IsWhiteSpace(mText[mPos]))
        Step();
    }

    private void Step()
    {
      // Lines are counted by '\n'. The column counts characters since the last '\n', starting at
      // 1.
      if (mText[mPos++] == '\n')
      {
        Line++;
        Column = 1;
      }
      else
      {
        Column++;
      }
    }

    private ParserException Fault(ParserError error)
    {
      return new ParserException(error, Line, Column);
    }

    #endregion
  }
}
