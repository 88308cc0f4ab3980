/*
 * Keeps one shared pair of tool strip renderers, a default and a flat one, and applies either to a
 * control tree. The single instance is built on the first use of Instance through the nested
 * class's static constructor. That construction also makes the default renderer the global
 * ToolStripManager renderer.
 */
using System.Reflection;
using System.Windows.Forms;
using GardeVik.Controls.ToolStrips;


namespace RaceCon.Common
{
  public sealed class RenderManager
  {
    private readonly ToolStripRenderer mDefaultRenderer = null;
    private readonly ToolStripRenderer mFlatRenderer = null;

    private RenderManager()
    {
      mDefaultRenderer = new ToolStripProfessionalRenderer(new WhidbeyColorTable());
      mFlatRenderer = new ToolStripProfessionalRenderer(new FlatColorTable());
      ToolStripManager.Renderer = mDefaultRenderer;
    }

    public static RenderManager Instance
    {
      get
      {
        return NestedInstance.Instance;
      }
    }

    public void ApplyDefaultRenderer(Control control, bool recursive = true)
    {
      SetRenderer(control, mDefaultRenderer, recursive);
    }

    public void ApplyFlatRenderer(Control control, bool recursive = true)
    {
      SetRenderer(control, mFlatRenderer, recursive);
    }

    /// <summary>
    /// Sets the renderer by reflection on a public property named Renderer, else ToolStripRenderer.
    /// Controls with neither are left alone but still recursed into. Null arguments make it a
    /// no-op, and only controls whose handle exists are repainted.
    /// </summary>
    private static void SetRenderer(Control startControl, ToolStripRenderer renderer, bool recursive = true)
    {
      if ( startControl != null && renderer != null )
      {
        System.Type t = startControl.GetType();
        PropertyInfo pi = t.GetProperty("Renderer");
        if ( pi != null )
        {
          pi.SetValue(startControl, renderer, null);
        }
        else
        {
          pi = startControl.GetType().GetProperty("ToolStripRenderer");
          if ( pi != null )
          {
            pi.SetValue(startControl, renderer, null);
          }
        }
        if ( recursive )
        {
          foreach ( Control child in startControl.Controls )
          {
            SetRenderer(child, renderer, true);
          }
        }
        if ( startControl.IsHandleCreated )
        {
          startControl.Refresh();
        }
      }
    }

    private static class NestedInstance
    {
      internal static readonly RenderManager Instance;

      static NestedInstance()
      {
        Instance = new RenderManager();
      }
    }

  }
}
