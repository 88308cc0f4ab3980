/*
 * Gives tabbed documents two helpers: forwarding a visibility change to a hosted BaseTabControl,
 * and locating the XtraTabControl that holds a document's pages, which BaseView calls before every
 * sheet lookup.
 */
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraTab;
using GardeVik;
using RaceCon.GuiLayer.DocView;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Document of a tabbed view
    /// </summary>
    public abstract class BaseTabbedDocument : Document
    {
        /// <summary>
        /// Does nothing when the document's control is not a BaseTabControl.
        /// </summary>
        public void UpdateVisibility(bool visible)
        {
            (Control as BaseTabControl)?.UpdateVisibility(visible);
        }

        /// <summary>
        /// Accepts either the tab control itself or a container, which is searched with getChild.
        /// </summary>
        public XtraTabControl GetTabControl(Control control)
        {
            switch (control)
            {
                case XtraTabControl tabControl:
                    return tabControl;
                case null:
                    return null;
                default:
                    return control.getChild<XtraTabControl>(true);
            }
        }
    }
}
