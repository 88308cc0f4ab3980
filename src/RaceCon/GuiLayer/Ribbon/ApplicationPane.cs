using System.ComponentModel;
using DevExpress.XtraEditors;

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// The panel on the right of the ribbon's application menu, which the main view fills with the
    /// recently used projects.
    /// </summary>
    public class ApplicationPane : PanelControl, ISupportInitialize
    {
        // The designer brackets its settings with these; the panel applies each setting at once.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
