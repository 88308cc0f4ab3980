/*
 * Extends the DevExpress ribbon control and registers as a box element observer, but its observer
 * methods do nothing; its only behavior is skipping painting while the selected page has no
 * category.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using RaceCon.App;
using RaceCon.App.Behavior;
using RaceCon.Common;
using RaceCon.GuiLayer.Common.UIBehaviour;
using RaceCon.GuiLayer.Defaults;
using RaceCon.GuiLayer.Localization;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Ribbon
{
    public sealed class RCRibbonControl : RibbonControl, IBoxElementObserver
    {
        #region IBoxElementObserver Interface Members

        /// <summary>
        /// Element updates and selection changes arrive here with empty bodies, so they leave the
        /// ribbon unchanged.
        /// </summary>
        public void Update(BoxElement element, BoxElementAction action)
        {

        }

        public void Update(BoxElement[] elements, BoxElementAction action)
        {

        }

        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {

        }

        #endregion
        #region Construction

        public RCRibbonControl()
        {
        }

        #endregion

        #region Protected Overrides 

        protected override void OnPaint(PaintEventArgs e)
        {
            // The null-conditional makes a missing selected page count as no category too, so
            // either case skips the whole paint pass.
            if (SelectedPage?.Category == null) //Just catching the unhandled Exception "Value cannot be null.\r\nParameter name: Category" on Project closing
            {
                return;
            }
            base.OnPaint(e);
        }

        #endregion
    }
}
