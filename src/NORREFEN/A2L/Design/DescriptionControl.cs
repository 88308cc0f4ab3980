/*
 * Base user control with one helper that shows or hides all of its child controls at once. It
 * creates a components container in InitializeComponent and disposes of it together with the
 * control.
 */
namespace NORREFEN.A2L.Design
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class DescriptionControl : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public DescriptionControl()
        {
            // This call is required by the Windows Form Designer.
            this.InitializeComponent();

        }

        /// <summary>
        /// Affects only the direct children in Controls; nested controls keep their own Visible
        /// value.
        /// </summary>
        protected void SetChildControlVisibility(bool show)
        {
            foreach (Control control in this.Controls)
            {
                control.Visible = show;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
