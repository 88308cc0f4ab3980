/*
 * Hosts a native rendering engine instance that runs a gapp file on a background task and draws
 * into an offscreen memory device context. Every IRendererCommunication command is forwarded to
 * one command object bound to the same instance. The engine reports redraw batches through
 * "gre.redraw" and "gre.redraw.complete" events, which raise and lower redrawCounter. Paint
 * callbacks are ignored while a batch is open. Once a batch closes, the engine image is copied
 * into blendBitmap, the transparent rcBitmap overlay is alpha-blended over it, and the result goes
 * out through SbEngineDrawingFinishedEvent. The constructor sets up the device context and
 * callbacks before starting the run loop; Dispose quits, waits for the run task to end and then
 * frees the instance.
 */
using App;
using GardeVik;
using GardeVik.Win32;
using RaceCon.Common;
using DraroTorRaceCon.DDUXEditor.Communication;
using static DraroTorRaceCon.DDUXEditor.Communication.CrankLib;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace DisplayCtrl.GuiLayer.SBEngine
{
    public sealed class SBEngineDrawEventArgs : EventArgs
    {
        public SBEngineDrawEventArgs(Graphics graphics) => Graphics = graphics;
        public Graphics Graphics { get; }
    }

    /// <summary>
    /// Result is the renderer's own blendBitmap, the same object on every redraw, and the next
    /// composition overwrites it. ScreenIdx is the last index given to ShowScreen(ushort).
    /// </summary>
    public sealed class SBEngineDrawingFinishedArgs : EventArgs
    {
        public SBEngineDrawingFinishedArgs(Bitmap result, Rectangle invalidArea, ushort screenIdx) 
            => (Result, InvalidArea, ScreenIdx) = (result, invalidArea, screenIdx);
        public readonly ushort ScreenIdx;
        public readonly Rectangle InvalidArea;
        public readonly Bitmap Result;
    }

    sealed class SbEngineRenderer : IRenderer, IRendererCommunication, IDisposable
    {
        /// <summary>
        /// Raised synchronously from inside the engine callbacks, and only while redrawCounter is
        /// not above zero.
        /// </summary>
        public event EventHandler<SBEngineDrawingFinishedArgs> SbEngineDrawingFinishedEvent;

        // external Dependencies
        private readonly IRendererCommunication renderer;

        // internal Class objects
        private readonly GrPaintCb mPaintCb;
        private readonly GrEventListener mEventListener;

        // internal Buffers
        private readonly IntPtr sbEngineInstance;
        /// <summary>
        /// sbBitmap is the source of the GDI bitmap selected into sbHDC; rcBitmap is the overlay,
        /// cleared before each composition; blendBitmap holds the composed result. All three stay
        /// null when the engine instance could not be created.
        /// </summary>
        private readonly Bitmap sbBitmap;
        private readonly Bitmap rcBitmap;
        private readonly Bitmap blendBitmap;
        private readonly IntPtr sbHDC;
        private readonly Task SbEnginethread;

        // State
        private volatile int redrawCounter;

        // internal helper
        private const byte AC_SRC_OVER = 0x00;
        private const byte AC_SRC_ALPHA = 0x01;
        /// <summary>
        /// Per-pixel source alpha with constant alpha 255, so an overlay pixel's own alpha decides
        /// the mix: alpha 0 keeps the engine pixel, 255 replaces it, and 128 gives roughly half of
        /// each.
        /// </summary>
        private static readonly Interop.BLENDFUNCTION blendFnc = new Interop.BLENDFUNCTION
        {
            BlendOp = AC_SRC_OVER,
            BlendFlags = 0,
            AlphaFormat = AC_SRC_ALPHA,
            SourceConstantAlpha = 255
        };
        /// <summary>
        /// Starts an engine instance on the device's gapp file and runs it on its own task. The
        /// engine draws into a memory device context of screenBounds' size; every finished redraw
        /// is blended with the program's own overlay and handed out. When the engine cannot be
        /// created, the renderer stays without instance and every command answers as the
        /// communication object does without one.
        /// </summary>
        public SbEngineRenderer(IDeviceGappSource device, string gappsourceFile, Rectangle screenBounds)
        {
            ScreenBounds = screenBounds;
            renderer = new CrankApiV1_2(device);

            // On a zero handle no bitmap, device context, callback or task is created, so
            // SbEnginethread stays null and Dispose returns at once.
            sbEngineInstance = GrApplicationCreate(gappsourceFile);
            if (sbEngineInstance == IntPtr.Zero)
            {
                RcLogger.Error(this, $"SBEngine instance for {gappsourceFile} could not be created.");
                return;
            }

            sbBitmap = new Bitmap(screenBounds.Width, screenBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            rcBitmap = new Bitmap(screenBounds.Width, screenBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            blendBitmap = new Bitmap(screenBounds.Width, screenBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // The engine renders into this memory context, which holds sbBitmap for the renderer's
            // lifetime.
            sbHDC = Interop.CreateCompatibleDC(IntPtr.Zero);
            // GetHbitmap creates a new GDI bitmap from sbBitmap, so the engine's pixels live in
            // that selected bitmap. This is why the paint listener reads from sbHDC and not from
            // sbBitmap.
            Interop.SelectObject(sbHDC, sbBitmap.GetHbitmap());
            GrSetGraphicHandle(sbEngineInstance, SBEngineDebugCmd.MapSharedData, "hdc", sbHDC);

            // The delegates are kept in fields so the native side never calls a collected one.
            mPaintCb = SbEnginePaintListener;
            mEventListener = SbEngineEventListener;
            // Callbacks are registered before the run loop starts, so the first redraw batch is
            // already counted.
            GrRegisterRedrawCb(sbEngineInstance, mPaintCb, IntPtr.Zero);
            GrApplicationAddEventListener(sbEngineInstance, "gre.redraw", mEventListener, IntPtr.Zero);
            GrApplicationAddEventListener(sbEngineInstance, "gre.redraw.complete", mEventListener, IntPtr.Zero);

            // Binds the command object to the instance before the run task starts, so commands
            // sent after construction reach this engine.
            renderer.SetInstanceHandle(sbEngineInstance);
            // GrApplicationRun blocks until the engine quits, so it runs on a pool thread and the
            // constructor returns at once.
            SbEnginethread = Task.Run(RunApplication);
        }

        public Rectangle ScreenBounds { get; }
        public ushort ScreenIdx { get; private set; }

        public IDeviceGappSource Device => renderer.Device;

        public ApiReturnType SendEvent(string eventName, string eventFormat = "", byte[] eventData = null) => renderer.SendEvent(eventName, eventFormat, eventData);

        public void SetInstanceHandle(IntPtr instance) => renderer.SetInstanceHandle(instance);      

        public ApiReturnType PaintOn() => renderer.PaintOn();

        public ApiReturnType PaintOff() => renderer.PaintOff();

        public ApiReturnType Redraw(Rectangle bounds) => renderer.Redraw(bounds);
        
        /// <summary>
        /// The index is stored before the command is sent, even if the command fails.
        /// ShowScreen(string) leaves ScreenIdx unchanged.
        /// </summary>
        public ApiReturnType ShowScreen(ushort index)
        {
            ScreenIdx = index;
            return renderer.ShowScreen(index);
        }

        public ApiReturnType ShowScreen(string name) => renderer.ShowScreen(name);

        public ApiReturnType MovePage(ushort src, ushort dst) => renderer.MovePage(src, dst);

        public ApiReturnType ScreenDump(string filename) => renderer.ScreenDump(filename);

        public ApiReturnType Reset() => renderer.Reset();

        public ApiReturnType ShowAllPage() => renderer.ShowAllPage();

        public ApiReturnType HideAllPage() => renderer.HideAllPage();

        public ApiReturnType ShowAlarms() => renderer.ShowAlarms();

        public ApiReturnType HideAlarms() => renderer.HideAlarms();

        public ApiReturnType HideAlarm(string name) => renderer.HideAlarm(name);

        public ApiReturnType SetPageBackground(Color hexColor) => renderer.SetPageBackground(hexColor);

        public ApiReturnType CreateVerbalTab(string vTabName, string defaulValue = "") => renderer.CreateVerbalTab(vTabName, defaulValue);

        public ApiReturnType UpdateVerbalTab(int key, string value, string vTabName = "") => renderer.UpdateVerbalTab(key, value, vTabName);

        public ApiReturnType SetVerbalTab(string vTabName, string ctrl = "") => renderer.SetVerbalTab(vTabName, ctrl);

        public ApiReturnType SetChannelProperties(double min, double max, byte decimals, string channel, byte[] ctrlId = null) => renderer.SetChannelProperties(min, max, decimals, channel, ctrlId);

        public ApiReturnType ShowAlarm(string name) => renderer.ShowAlarm(name);

        public ApiReturnType EnableDebugMessages() => renderer.EnableDebugMessages();

        public ApiReturnType DisableDebugMessages() => renderer.DisableDebugMessages();

        public ApiReturnType ShowGrid() => renderer.ShowGrid();

        public ApiReturnType HideGrid() => renderer.HideGrid();

        public ApiReturnType CreateControl(short x, short y, string template, string name) => renderer.CreateControl(x, y, template, name);

        public ApiReturnType DeleteControl(string ctrl = "") => renderer.DeleteControl(ctrl);

        public ApiReturnType CreateAlarmControl(byte index, string template, string name) => renderer.CreateAlarmControl(index, template,name);

        public ApiReturnType Select(string name) => renderer.Select(name);

        public ApiReturnType SetZIndex(ushort index, string ctrl = "") => renderer.SetZIndex(index, ctrl);

        public ApiReturnType SetVisible(bool value, string ctrl = "") => renderer.SetVisible(value, ctrl);

        public ApiReturnType SetLocation(short x, short y, string ctrl = "") => renderer.SetLocation(x, y, ctrl);

        public ApiReturnType SetSize(ushort width, ushort heigth, string ctrl = "") => renderer.SetSize(width, heigth, ctrl);

        public ApiReturnType SetBounds(ushort x, ushort y, ushort width, ushort heigth, byte[] ctrl) => renderer.SetBounds(x, y, width, heigth, ctrl);

        public ApiReturnType SetValue(double value, string ctrl = "") => renderer.SetValue(value, ctrl);

        public ApiReturnType SetVariable(string variable, byte[] value, string valueFormat, string ctrl = "") => renderer.SetVariable(variable, value, valueFormat, ctrl);

        /// <summary>
        /// Counts nested redraw batches. With two "gre.redraw" events the counter goes 1, 2; the
        /// first "complete" brings it to 1 with no paint, and the second brings it to 0 and paints.
        /// Resetting to 0 also absorbs a surplus "complete": -1 still paints once and then returns
        /// to 0.
        /// </summary>
        private void SbEngineEventListener(IntPtr handle, IntPtr eventType, IntPtr data)
        {
            // eventType points to a native GrEvent; it is marshalled only to read its Name.
            GrEvent evt = (GrEvent)Marshal.PtrToStructure(eventType, typeof(GrEvent));
            switch (evt.Name)
            {
                case "gre.redraw":
                    redrawCounter++;
                    break;
                case "gre.redraw.complete":
				    if (--redrawCounter <= 0)
				    {
                        // The counter is at zero or below here, so the guard in the paint listener
                        // passes. The whole ScreenBounds is reported as the invalid area rather
                        // than the region of any single redraw.
                        SbEnginePaintListener(ScreenBounds.X, ScreenBounds.Y, ScreenBounds.Width, ScreenBounds.Height, IntPtr.Zero);
                        redrawCounter = 0;
                    }                    
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Serves both as the engine's direct redraw callback and as the end-of-batch call from the
        /// event listener. A direct callback returns without work while a batch is open.
        /// </summary>
        private void SbEnginePaintListener(int x, int y, int height, int width, IntPtr data)
        {
            if (redrawCounter > 0) return;
            using (Graphics rcGraphics = Graphics.FromImage(rcBitmap))
            {
                // The overlay is cleared to fully transparent on each pass, so with blendFnc the
                // blend leaves the copied engine image unchanged wherever nothing was drawn on
                // rcBitmap.
                rcGraphics.Clear(Color.FromArgb(alpha: 0, 0, 0, 0));
                using (Graphics asGraphics = Graphics.FromImage(blendBitmap))
                {
                    IntPtr hdc = asGraphics.GetHdc();
                    // A temporary DC holds a GDI copy of rcBitmap as the AlphaBlend source. The
                    // previous bitmap is selected back, and the copy and the DC are deleted after
                    // the event.
                    IntPtr hcompDC = Interop.CreateCompatibleDC(sbHDC);
                    IntPtr bmpHandle = rcBitmap.GetHbitmap();
                    IntPtr hOldBmp = Interop.SelectObject(hcompDC, bmpHandle);

                    // The engine image is copied first and the overlay is blended on top; doing
                    // these in the other order would put the engine image over the overlay.
                    Interop.BitBlt(hdc, 0, 0, ScreenBounds.Width, ScreenBounds.Height, sbHDC, 0, 0, Interop.RasterOperationCode.SRCCOPY);
                    Interop.AlphaBlend(hdc, 0, 0, ScreenBounds.Width, ScreenBounds.Height, hcompDC, 0, 0, ScreenBounds.Width, ScreenBounds.Height, blendFnc);
                    // Released before the event so handlers receive blendBitmap with no device
                    // context held on it.
                    asGraphics.ReleaseHdc();
                    // Finished Event
                    SbEngineDrawingFinishedEvent?.Invoke(this, new SBEngineDrawingFinishedArgs(blendBitmap, new Rectangle(x, y, height, width), ScreenIdx));
                    Interop.SelectObject(hcompDC, hOldBmp);
                    Interop.DeleteObject(bmpHandle);
                    Interop.DeleteDC(hcompDC);
                }
            }
        }

        /// <summary>
        /// Exceptions from the run loop are logged as fatal rather than left in the task, so the
        /// Wait in Dispose does not throw.
        /// </summary>
        private void RunApplication()
        {
            try
            {
                GrApplicationRun(sbEngineInstance);
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(typeof(SbEngineRenderer), ex);
            }
        }
        /// <summary>
        /// Reachable only through IDisposable. Quit ends the run loop and Wait lets
        /// GrApplicationRun return before GrApplicationFree releases the instance. A non-zero quit
        /// code is only logged, and teardown continues.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (sbEngineInstance == IntPtr.Zero) return;
            var rcAppQuit = GrApplicationQuit(sbEngineInstance);

            if (rcAppQuit != 0)
            {
                RcLogger.Error(this, $"Destroying of SBEngine instance Handle failed. Return code: {rcAppQuit}");
            }

            SbEnginethread?.Wait();
            GrApplicationFree(sbEngineInstance);            

            SetInstanceHandle(IntPtr.Zero);
            renderer.SetInstanceHandle(IntPtr.Zero);
            // The bitmaps are disposed only after the run task has ended and the instance has been
            // freed.
            sbBitmap?.Dispose();
            blendBitmap?.Dispose();
            rcBitmap?.Dispose();
        }
    }    
}
