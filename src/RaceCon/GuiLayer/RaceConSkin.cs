using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Gives the program's controls their named skin ("RaceCon Black Standard", or "RaceCon Black
    /// Error" while an error needs the user's attention).
    /// </summary>
    public static class RaceConSkin
    {
        /// <summary>Skins the control and, unless told otherwise, the controls in it.</summary>
        public static void SetSkin(Control control, string skinName, bool withChildren = true)
        {
            if (control is ISupportLookAndFeel skinned)
            {
                SetLookAndFeelSkin(skinned.LookAndFeel, skinName);
            }
            if (withChildren)
            {
                foreach (Control child in control.Controls)
                {
                    SetSkin(child, skinName);
                }
            }
        }

        public static void SetLookAndFeelSkin(UserLookAndFeel lookAndFeel, string skinName)
        {
            lookAndFeel?.SetSkinStyle(skinName);
        }
    }
}
