/*
 * Keeps a program-wide drag status and builds custom drag cursors. The static Instance, made by
 * the private constructor, only records what is dragged through BeginDrag and EndDrag. The public
 * constructor renders an IVisualDrag preview twice into 256 by 256 bitmaps, once under the copy
 * cursor and once under the no-drop cursor, and turns each bitmap into a Windows cursor.
 * UpdateCursor, used as a GiveFeedback handler, picks one of the two by the drop effect, and
 * Dispose frees the native cursor handles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using GardeVik.Win32;
using App.Properties;
using RaceCon.GuiLayer;

namespace GardeVik
{
    public sealed class DragHelper : IDisposable
    {
        /// <summary>
        /// Loaded once from resource bytes and shared by all instances; Dispose does not touch
        /// them.
        /// </summary>
        private static readonly Cursor DefaultCopyCursor = new Cursor(new MemoryStream(Resources.CopyCursor));
        private static readonly Cursor DefaultNoCursor = new Cursor(new MemoryStream(Resources.NoCursor));

        private Cursor DragImageCopy;
        private Cursor DragImageNone;

        /// <summary>
        /// What is being dragged in the program at the moment.
        /// </summary>
        public enum DragStatus
        {
            None,
            Tool
        }

        /// <summary>
        /// The program's drag state, set while a toolbox tool is dragged; it draws no cursor.
        /// </summary>
        public static DragHelper Instance { get; } = new DragHelper();

        public DragStatus Status { get; private set; }

        private DragHelper()
        {
        }

        public void BeginDrag(DragStatus status)
        {
            Status = status;
        }

        public void EndDrag()
        {
            Status = DragStatus.None;
        }

        public DragHelper(IVisualDrag dragElement)
        {
            // cursorOffset is handed to the element's own drawing, while the cursor glyph is drawn
            // at the bitmap's origin.
            Point cursorOffset = new Point(32, 16);

            // The fields are still null in a new instance, so this call does nothing there.
            DestroyCursor(ref DragImageCopy);

            using(Bitmap bmp = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using(Graphics grfx = Graphics.FromImage(bmp))
                {
                    grfx.SmoothingMode = SmoothingMode.HighQuality;
                    dragElement.CreateDragImage(grfx, cursorOffset, SystemFonts.DefaultFont);
                    // The copy cursor is drawn at its own size over the preview, like the no-drop
                    // cursor below.
                    DefaultCopyCursor.Draw(grfx, new Rectangle(0, 0, DefaultCopyCursor.Size.Width, DefaultCopyCursor.Size.Height));
                }

                // Hotspot (0, 0) puts the bitmap's top-left corner, where the glyph is drawn, at
                // the mouse position.
                DragImageCopy = CreateCursor(bmp, 0, 0);
            }

            DestroyCursor(ref DragImageNone);

            // Create transparent cursor
            using(Bitmap bmp = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb)) // MUST be 256x256 for curor transparency to work in alpha
            {
                using(Graphics grfx = Graphics.FromImage(bmp))
                {
                    grfx.SmoothingMode = SmoothingMode.HighQuality;
                    dragElement.CreateDragImage(grfx, cursorOffset, SystemFonts.DefaultFont);
                    DefaultNoCursor.Draw(grfx, new Rectangle(0, 0, DefaultCopyCursor.Size.Width, DefaultCopyCursor.Size.Height));
                }

                DragImageNone = CreateCursor(bmp, 0, 0);
            }
        }

        public void UpdateCursor(Object sender, GiveFeedbackEventArgs e)
        {
            // Without this, Windows Forms would replace Cursor.Current with its standard drag
            // cursors.
            e.UseDefaultCursors = false;

            // Only Copy gets the copy image; Move, Link and None all show the no-drop image.
            switch(e.Effect)
            {
                case DragDropEffects.Copy:
                    Cursor.Current = DragImageCopy;
                    break;

                default:
                    Cursor.Current = DragImageNone;
                    break;
            }
        }

        private static Cursor CreateCursor(Bitmap bm, int xHotspot, int yHotspot)
        {
            // GetIconInfo hands back copies of the icon's color and mask bitmaps. Clearing fIcon
            // makes CreateIconIndirect build a cursor that uses the given hotspot, after which the
            // bitmaps and the temporary icon are freed.
            IntPtr iconHandle = bm.GetHicon();
            Interop.IconInfo tmpIcon;
            Interop.GetIconInfo(iconHandle, out tmpIcon);
            tmpIcon.xHotspot = xHotspot;
            tmpIcon.yHotspot = yHotspot;
            tmpIcon.fIcon = false;
            IntPtr cursorHandle = Interop.CreateIconIndirect(ref tmpIcon);
            Interop.DeleteObject(tmpIcon.hbmColor);
            Interop.DeleteObject(tmpIcon.hbmMask);
            Interop.DestroyIcon(iconHandle);
            return new Cursor(cursorHandle);
        }

        /// <summary>
        /// Frees the bitmaps behind the handle, destroys the handle, disposes the wrapper and nulls
        /// the caller's field, so a second call does nothing.
        /// </summary>
        private static void DestroyCursor(ref Cursor cursor)
        {
            if(cursor != null)
            {
                Interop.IconInfo iconInfo;
                Interop.GetIconInfo(cursor.Handle, out iconInfo);
                Interop.DeleteObject(iconInfo.hbmColor);
                Interop.DeleteObject(iconInfo.hbmMask);
                Interop.DestroyIcon(cursor.Handle);
                cursor.Dispose();
                cursor = null;
            }
        }

        public void Dispose()
        {
            DestroyCursor(ref DragImageCopy);
            DestroyCursor(ref DragImageNone);
        }
    }
}
