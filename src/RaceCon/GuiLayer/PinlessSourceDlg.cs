/*
 * Provides a base dialog for creating or editing a measurement source that has no pin, inside a
 * PinLessSourceContainer. Derived dialogs override CreateSource to build a new source and
 * GetChanges to list edit commands. CreateOrChangeSource either adds the new source through the
 * command stack and selects it, or pushes the collected changes as one command list. The Platform
 * is looked up from the container's parents, and an ErrorProvider that never blinks is attached to
 * the form.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal class PinlessSourceDlg : DialogForm
    {
        private protected ErrorProvider errProvider;
        private protected readonly Platform mLogger;
        private protected readonly PinLessSourceContainer mContainer;
        /// <summary>
        /// CreateOrChangeSource stores the source it creates here.
        /// </summary>
        public PinLessMeasurementSource Source = null;

        private PinlessSourceDlg()
            : base()
        {
        }
        private protected PinlessSourceDlg(PinLessSourceContainer container)
        {
            HeaderImage = container.getImageSmall3D();

            mLogger = container.getParent<Platform>();
            mContainer = container;
            errProvider = new ErrorProvider();
            errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errProvider.ContainerControl = this;
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The provider is disposed after the base dispose and then cleared, so a repeated call
            // skips it.
            errProvider?.Dispose();
            errProvider = null;
        }

        private protected virtual IList<ICmd> GetChanges()
        {
            return null;
        }

        private protected virtual PinLessMeasurementSource CreateSource()
        {
            return null;
        }

        private protected void CreateOrChangeSource(PinLessMeasurementSource source)
        {
            // A null source means create; a non-null source means the dialog edited an existing
            // one.
            if (source == null)
            {    // create
                Source = CreateSource();
                CmdStack.add(new CmdAddNode(mContainer, Source, -1), true);

                mContainer.selectedBoxElement(this, Source);
            }
            else
            { // change?
                IList<ICmd> commands = GetChanges();
                // Nothing is pushed when GetChanges returns an empty list, so an unchanged dialog
                // adds no undo entry.
                if (commands.Count > 0)
                {
                    CmdStack.add(new CmdActionList(commands, string.Format(Resources.strSourceChanged, source.getTypeName(), source.DisplayName)), true);
                }

            }
        }
    }
}
