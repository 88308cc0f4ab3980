using System;
using System.Drawing;
using DraroTorRaceCon.DDUXEditor.Interfaces;

namespace DisplayCtrl.GuiLayer.SBEngine
{
    /// <summary>
    /// The display host's renderer: the engine commands, and the finished frames of the screen it
    /// shows.
    /// </summary>
    public interface IRenderer : IRendererCommunication, IDisposable
    {
        event EventHandler<SBEngineDrawingFinishedArgs> SbEngineDrawingFinishedEvent;

        Rectangle ScreenBounds { get; }

        ushort ScreenIdx { get; }
    }
}
