/*
 * Base user control that gives subclasses a LoggingContainer, plus a static helper that pushes
 * value-changed commands onto CmdStack.
 */
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
   internal class LCBaseCfg : UserControl
   {
      #region Data Members
      private protected readonly LoggingContainer lc;

      private protected bool mInitialized;
      #endregion

      #region Construction
      /// <summary>
      /// Private and empty, so subclasses cannot call it and must pass a container to the other
      /// constructor.
      /// </summary>
      LCBaseCfg()
      {
      }

      private protected LCBaseCfg(LoggingContainer _lc)
      {
         lc = _lc;
      }
      #endregion

      #region Methods
      internal static void ExcuteCmd(CmdValueChanged cmd, Control ctrl)
      {
         if (ctrl is NumericUpDown)
         {
            // Numeric up-down edits get a group key made of object id and control name, e.g. id 7
            // and "numGain" give "7numGain".
            cmd.Group = cmd.Object.Id.ToString() + ctrl.Name;
         }

         CmdStack.add(cmd, true);
      }

      private protected Color GetRecordingForeColor()
      {
         return lc.GetForegroundColor(true);
      }
      #endregion
   }
}
