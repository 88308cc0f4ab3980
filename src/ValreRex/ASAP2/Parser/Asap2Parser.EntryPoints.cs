using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace ValreRex.ASAP2.Parser
{
  /// <summary>
  /// The parser's entry points. Parsing starts only behind a valid licence; without one
  /// ParseFile and ParseStream throw a LicenseException.
  /// </summary>
  public partial class Asap2Parser
  {
    /// <summary>
    /// Builds the parser as the default constructor does; the flag of the older interface has
    /// no further effect here.
    /// </summary>
    public Asap2Parser(bool bManagedCallbacks)
      : this()
    {
    }

    /// <summary>
    /// Takes a licence key given as hexadecimal text; text that is no key leaves the parser
    /// unlicensed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool SetKey(string licenseKey)
    {
      uint key;
      if (licenseKey == null || !uint.TryParse(licenseKey.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out key))
      {
        return false;
      }
      return SetKey(key, MyLicense.LicenseInfo.VENDORID);
    }

    /// <summary>
    /// Whether a valid key was set; the flag asks nothing more of the check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsLicensed(bool bShowMessage)
    {
      return IsLicensed();
    }

    public unsafe void AddSearchPath(string sPath)
    {
      NativeMethods.Strings(this.m_pslSearchPaths).Add(sPath);
    }

    public unsafe void UseSchemeFile(string sSchemeFile)
    {
      SetContextObject(32, sSchemeFile);
    }

    /// <summary>
    /// Adds the A2ML type files and further A2ML files that IF_DATA blocks are read with.
    /// Fails when one of them does not exist.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AddDefaultA2MLFileSet(string[] typeFiles, string[] additionalFiles)
    {
      foreach (string file in typeFiles)
      {
        if (!File.Exists(file)) return false;
      }
      foreach (string file in additionalFiles)
      {
        if (!File.Exists(file)) return false;
      }
      SetContextObject(48, new[] { typeFiles, additionalFiles });
      return true;
    }

    public DataAccess ParseFile(string sPathName)
    {
      CheckLicense();
      using (var stream = File.OpenRead(sPathName))
      {
        return ParseStream(stream);
      }
    }

    public DataAccess ParseStream(Stream strmStream)
    {
      CheckLicense();
      // Only a licensed parser reaches this point; the licensed parsing engine is not part of
      // this build.
      throw new Asap2ParserException(ErrorCodes.A2PARSER_E_INTERNAL_ERROR);
    }

    private void CheckLicense()
    {
      if (!IsLicensed())
      {
        throw new LicenseException(GetType(), this, "No valid license for ValreRex parser.");
      }
    }

    private unsafe void SetContextObject(int offset, object value)
    {
      IntPtr* slot = (IntPtr*)((byte*)this.m_pCtxParser + offset);
      NativeMethods.FreeHandle(ref *slot);
      *slot = GCHandle.ToIntPtr(GCHandle.Alloc(value));
    }

    private unsafe void ReleaseNativeResources()
    {
      if (this.m_pCtxParser != null)
      {
        NativeMethods.FreeHandle(ref *(IntPtr*)((byte*)this.m_pCtxParser + 32));
        NativeMethods.FreeHandle(ref *(IntPtr*)((byte*)this.m_pCtxParser + 48));
        NativeMethods.Delete(*(CFileContext**)((byte*)this.m_pCtxParser + 112));
        NativeMethods.Delete(this.m_pCtxParser);
        this.m_pCtxParser = null;
      }
      if (this.m_pslSearchPaths != null)
      {
        NativeMethods.DeleteStringList(this.m_pslSearchPaths);
        this.m_pslSearchPaths = null;
      }
      if (this.m_pSymbols != null)
      {
        NativeMethods.DeleteSymbols(this.m_pSymbols);
        this.m_pSymbols = null;
      }
      if (this.m_pMemMan != null)
      {
        NativeMethods.FreeHandle(ref this.m_pMemMan->m_hBlocks);
        NativeMethods.Delete(this.m_pMemMan);
        this.m_pMemMan = null;
      }
      NativeMethods.Delete(this.m_pSeedAndKey);
      this.m_pSeedAndKey = null;
    }
  }

  public partial struct Asap2Symbol
  {
    internal unsafe Asap2Symbol(CSymbol symbol)
    {
      this.m_symbol = symbol.m_pszText;
      this.m_string = null;
    }
  }
}

namespace ValreRex.ASAP2.Parser
{
  public unsafe partial struct Asap2BlockType
  {
    public string Description { get { return new Asap2Symbol(m_pScheme->Description).String; } }
  }

  public unsafe partial struct Asap2ElementType
  {
    public string Description { get { return new Asap2Symbol(m_pScheme->Description).String; } }
  }

  /// <summary>
  /// Values of an element's instances. Instance data exists only where the licensed parsing
  /// engine produced it, which is not part of this build, so every read reports invalid data.
  /// </summary>
  public partial struct Asap2Element
  {
    public long GetInteger(uint dwIndex) { throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID); }

    /// <summary> An integer value read as unsigned 64 bits (the same bits as GetInteger). </summary>
    public ulong GetUInt64(uint dwIndex) { return unchecked((ulong)GetInteger(dwIndex)); }

    public double GetReal(uint dwIndex) { throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID); }

    public string GetString(uint dwIndex) { throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID); }

    public Asap2Symbol GetIdent(uint dwIndex) { throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID); }

    private unsafe TEnumMember* _pGetEnumMember(uint dwIndex) { throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID); }
  }
}

namespace ValreRex.ASAP2.Parser
{
  public unsafe partial struct Asap2Block
  {
    /// <summary> Number of elements (fixed and optional) the block's type has. </summary>
    public uint Count { get { return (uint)(m_pScheme->CElement + m_pScheme->COptElement); } }

    public Asap2Element GetElement(uint dwIndex)
    {
      if (dwIndex >= Count)
      {
        throw new ArgumentOutOfRangeException("dwIndex");
      }
      return new Asap2Element(m_pScheme->Elements + dwIndex, m_pbyData);
    }

    /// <summary> The element whose type is the keyword; a NULL element when the block has none. </summary>
    public Asap2Element GetElementByKey(Asap2Symbol key)
    {
      for (uint n = 0; n < Count; n++)
      {
        if (new Asap2Symbol(m_pScheme->Elements[n].TypeName) == key)
        {
          return GetElement(n);
        }
      }
      return new Asap2Element(null, null);
    }
  }

  public unsafe partial struct Asap2EnumMember
  {
    public string Description { get { return new Asap2Symbol(m_pSchemeEnumMember->Description).String; } }
  }
}
