using System;
using System.ComponentModel;
using System.Windows.Forms;
using GardeVik.Win32;
using RaceCon.GuiLayer;

namespace GardeVik
{
    /// <summary>
    /// Class DORROVIKVirtualDataGridFilterPopup 
    /// </summary>
    [ToolboxItem(false)]
    internal sealed class DORROVIKVirtualDataGridFilterPopup : ToolStripDropDown
    {
        /// <summary>
        /// The filter popup border size
        /// </summary>
        internal const int FilterPopupBorderSize = 2;

        /// <summary>
        /// The filter popup border size plus padding
        /// </summary>
        private const int FilterPopupBorderSizePlusPadding = FilterPopupBorderSize + 1;

        /// <summary>
        /// Extended window style that keeps the popup from being activated
        /// </summary>
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// The filter popup default padding
        /// </summary>
        private static readonly Padding FilterPopupDefaultPadding = new Padding(1, 0, 1, 1);

        /// <summary>
        /// Initializes a new instance of the <see cref="DORROVIKVirtualDataGridFilterPopup"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        internal DORROVIKVirtualDataGridFilterPopup(Control content)
        {
            Content = content;
            // AutoSize is off so the fixed sizes set below are kept.
            AutoSize = false;
            Padding = FilterPopupDefaultPadding;
            Margin = Padding.Empty;

            // Minimum and maximum both equal the current size, so the hosted content keeps that
            // exact size.
            content.MinimumSize = content.Size;
            content.MaximumSize = content.Size;

            // Example: content of 200×150 gives a popup of 202×153. Two is added to the width and
            // three to the height, which is the border plus the one pixel of bottom padding.
            MinimumSize = new System.Drawing.Size(
                content.MinimumSize.Width + FilterPopupBorderSize,
                content.MinimumSize.Height + FilterPopupBorderSizePlusPadding);
            MaximumSize = new System.Drawing.Size(
                content.MaximumSize.Width + FilterPopupBorderSize,
                content.MaximumSize.Height + FilterPopupBorderSizePlusPadding);
            Size = new System.Drawing.Size(
                content.Size.Width + FilterPopupBorderSize,
                content.Size.Height + FilterPopupBorderSizePlusPadding);

            // The content sits at the origin of its host item.
            content.Location = System.Drawing.Point.Empty;
            // Disposing the content from elsewhere closes the popup.
            content.Disposed += (_, __) => { content = null; Close(); };

            Items.Add(new ToolStripControlHost(content));
        }

        /// <summary>
        /// When overridden in a derived class, gets the required creation parameters when the control handle is created.
        /// </summary>
        /// <value>The create parameters.</value>
        /// <returns>
        /// A <see cref="T:System.Windows.Forms.CreateParams"/> that contains the required creation parameters when the handle to the control is created.
        /// </returns>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams creationParams = base.CreateParams;
                // the popup must not take the activation away from its owner
                creationParams.ExStyle |= WS_EX_NOACTIVATE;
                return creationParams;
            }
        }

        /// <summary>
        /// When overridden by a control, this member overrides <see cref="M:System.Windows.Forms.ToolStripDropDown.OnClosed"/> and performs any additional work associated with closing a <see cref="T:System.Windows.Forms.ToolStripDropDown"/>, such as disposing of the control that is being hosted.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ToolStripDropDownClosedEventArgs"/> that contains data about the drop-down closed event.</param>
        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            if (Content != null && (!Content.Disposing || Content.IsDisposed))
            {
                // Closing normally disposes the content, so each opening needs a fresh content
                // control.
                Content.Dispose();
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// When overridden by a control, this member overrides <see cref="M:System.Windows.Forms.ToolStripDropDown.OnOpened"/> and performs any additional work associated with showing a <see cref="T:System.Windows.Forms.ToolStripDropDown"/>.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            try
            {
                // Redraw of the main form is switched off while focus moves into the popup.
                GardeVik.Win32.Interop.SendMessage(TaskDialog.MainFormHandle.Handle, Interop.WM_SETREDRAW, 0, System.IntPtr.Zero);
                this.Content?.Focus();
            }
            finally
            {
                // The finally block always switches redraw back on. Without it, an exception from
                // Focus would leave the main form no longer painting.
                GardeVik.Win32.Interop.SendMessage(TaskDialog.MainFormHandle.Handle, Interop.WM_SETREDRAW, 1, System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        internal Control Content { get; }
    }
}
