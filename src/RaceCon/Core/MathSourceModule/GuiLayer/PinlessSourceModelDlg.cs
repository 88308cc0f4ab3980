/*
 * Base dialog that owns an ErrorProvider bound to the form, with blinking turned off, for derived
 * dialogs to flag input errors. It disposes the provider after the base form, and its GetChanges
 * hook returns null unless overridden.
 */
using GardeVik;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    internal class PinlessSourceModelDlg: DialogForm
    {
        private protected ErrorProvider errProvider;

        private protected PinlessSourceModelDlg()
        {
            this.errProvider = new ErrorProvider();
            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            this.errProvider?.Dispose();
            this.errProvider = null;
        }

        private protected virtual IList<RaceCon.Common.ICmd> GetChanges() => null;
    }
}
