/*
 * Returns a module-aware copy of origin through ICloneableA2LObject. A null module, or an origin
 * without that interface, gives null.
 */
#region Using Directives


#endregion
namespace NORREFEN.A2L
{
  static class ICloneableA2LObjectHelper
  {
    public static object Clone(Module module, object origin)
    {
      if (module != null)
      {
        ICloneableA2LObject iCloneableA2LObject = origin as ICloneableA2LObject;
        if (iCloneableA2LObject != null)
        {
          return iCloneableA2LObject.Clone(module);
        }
      }
      return null;
    }
  }
}
