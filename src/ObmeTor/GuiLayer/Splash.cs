using RaceCon.Common;
using System;
using System.Windows.Forms;

namespace ObmeTor.GuiLayer
{
    public sealed partial class Splash : Form
    {
        static private Splash Instance;

        private Splash()
        {
            InitializeComponent();
            this.AllowTransparency = true;
            this.lblVersion.Text = "Version " + Application.ProductVersion;
            this.lblCopyright.Text = Metadata.GetCopyrightString();
            tlpMain.BackgroundImage = App.Properties.Resources.Splash;
        }
        /// <summary>
        /// Set the text of the splashscreen
        /// </summary>
        /// <param name="text">text to be shown</param>
        static public void SetText(string text)
        {
            Instance = GetInstance();
            Instance.lblText.Text = text;
            // Repaints the label immediately rather than waiting for a queued paint message.
            Instance.lblText.Refresh();
        }

        static public void SetTopMost(bool topMost)
        {
            if (Instance == null)
            {
                return;
            }

            Instance.TopMost = topMost;
        }

        static public Splash GetInstance()
        {
            if (Instance == null)
            {
                Instance = new Splash();
            }
            return Instance;
        }

        /// <summary>Show splashscreen</summary>
        static public void ShowSplash(string text)
        {
            SetText(text);
            Instance.Show();
            Application.DoEvents();
        }

        /// <summary>Remove splashscreen.</summary>
        static public void Fadeout()
        {
            if (Instance == null)
            {
                return;
            }

            Instance?.Dispose();
            Instance = null;
        }
    }
}
