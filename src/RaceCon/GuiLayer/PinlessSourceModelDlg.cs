/*
 * A base dialog for pinless sources that owns an error provider for validation icons. It also
 * offers an overridable hook for collecting change commands.
 */
namespace RaceCon.GuiLayer
{
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Common;
  using GardeVik;

  /// <summary>
  /// Baseclass for pinless source dialogs.
  /// </summary>
  internal class PinlessSourceModelDlg : DialogForm
  {
    private protected ErrorProvider errProvider;

    private protected PinlessSourceModelDlg()
    {
      this.errProvider = new ErrorProvider(this);
      // NeverBlink keeps error icons steady instead of flashing.
      this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
    }

    #region IDisposable Members

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // The null-conditional call and the reset to null keep a repeated Dispose from failing.
      this.errProvider?.Dispose();
      this.errProvider = null;
    }

    #endregion

    private protected virtual IList<ICmd> GetChanges()
    {
      // By default it returns null. Subclasses override it to report their commands.
      return null;
    }
  }
}
