/*
 * Ribbon edit item whose Edit property is typed as T; reading it when another editor type is set
 * throws.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace RaceCon.GuiLayer.Ribbon
{
  public sealed class BarEditItem<T> : BarEditItem where T : RepositoryItem
  {
    public new T Edit
    {
      set { base.Edit = value; }
      get { return (T) base.Edit; }
    }
  }
}
