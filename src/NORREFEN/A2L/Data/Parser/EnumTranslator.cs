/*
 * A string-keyed dictionary of object values, adding no behavior beyond Dictionary.
 */
using System.Collections.Generic;

namespace NORREFEN.A2L.Data.Parser
{
  internal class EnumTranslator : Dictionary<string, object>
  {
    /// <summary>
    /// Starts empty, using the default key comparer.
    /// </summary>
    public EnumTranslator()
      : base()
    {

    }
  }
}
