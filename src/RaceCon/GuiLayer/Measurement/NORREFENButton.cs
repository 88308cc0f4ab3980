/*
 * Wraps a Button control for button and logger-macro measurement elements and runs the element's
 * action on click. For a logger-macro element, the click calls execute synchronously under a wait
 * cursor. For a button element, the linked macro goes to the MacroExecutionEngine singleton and
 * the button shows a running image and action text. A finished handler later restores the button,
 * marshalling to the UI thread when needed. ExecutingMacro holds the started macro until it
 * finishes, and the control's MacroCanceled and Disposed events both ask the engine to cancel it.
 */
using System;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;

using RaceCon.Model.MeasurementElements;
using RaceCon.Common;
using System.Drawing;
using RaceCon.Model.Devices;
using RaceCon.Model;

namespace RaceCon.GuiLayer.Measurement
{
   internal sealed class NORREFENButton : NORREFENBase
   {
      ///////////////////////////////////////////////////////////////////////////////////////////
      // construction and destruction
      ///////////////////////////////////////////////////////////////////////////////////////////
      public NORREFENButton( NORREFENMeasurementSheet sheet, MeasurementElement me, Control norrefenCtrl )
         : base( sheet, me, norrefenCtrl )
      {
         // The settings are applied before the handlers are attached, so configuring the control
         // cannot trigger them.
         this.SetPropertiesCtrl();

         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;

         norrefenBtn.Click += btn_Click;
         norrefenBtn.MacroCanceled += this.btn_MacroCanceled;

         // Disposing the control also cancels a macro this button started, so the macro does not
         // keep running without its button.
         norrefenBtn.Disposed += this.btn_MacroCanceled;
      }

      ///////////////////////////////////////////////////////////////////////////////////////////
      // public properties
      ///////////////////////////////////////////////////////////////////////////////////////////
      #region Public Properties

      /// <summary>
      ///    Gets the <see cref="Macro"/> the macro that is currently executing.
      /// </summary>
      /// <value>
      ///    The <see cref="Macro"/> the macro that is currently executing.
      /// </value>
      public Macro ExecutingMacro { get; private set; }
      #endregion Public Properties

      ///////////////////////////////////////////////////////////////////////////////////////////
      // other functions
      ///////////////////////////////////////////////////////////////////////////////////////////
      protected override void SetPropertiesCtrl()
      {
         // The base settings come first here, so the assignments below override any that the base
         // makes to the same properties.
         base.SetPropertiesCtrl();

         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;

         norrefenBtn.FontAutoSize = MeasurementElement.FontAutoSize;
         norrefenBtn.Text = MeasurementElement.Title;
         norrefenBtn.TextAlign = MeasurementElement.TextAlign;

         norrefenBtn.BackColor = MeasurementElement.BackColor;

         // The two type tests are independent. An element matching neither keeps the control's
         // current shortcut and font.
         if ( MeasurementElement is MeasurementLoggerMacro elMeasLoggerMacro )
         {
            norrefenBtn.ShortCut = elMeasLoggerMacro.ShortCut;
            norrefenBtn.Font = elMeasLoggerMacro.Font;
         }

         if ( MeasurementElement is MeasurementButtonElement elMeasButton )
         {
            norrefenBtn.ShortCut = elMeasButton.ShortCut;
            norrefenBtn.Font = elMeasButton.Font;
         }
      }

      /// <summary>
      ///    Prototype for live monitor that updated the display values.
      /// </summary>
      internal override void cyclicUpdateData()
      {
         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;
         // The initial value is overwritten in every branch below; it only gives the variable a
         // start value.
         MeasurementStateTypes mst = norrefenBtn.MeasurementStateType;

         switch ( MeasurementElement )
         {
            case MeasurementButtonElement _:
               // A button element shows Valid only while its linked source is a macro type, and
               // None otherwise. Every other element type is always Valid.
               mst = this.mCurrentlyLinkedSource is Model.Signals.IDragDropMacroType ? MeasurementStateTypes.Valid : MeasurementStateTypes.None;
               break;
            default:
               mst = MeasurementStateTypes.Valid;
               break;
         }

         // The property is assigned only when the state actually changes, instead of on every
         // cycle.
         if ( norrefenBtn.MeasurementStateType != mst )
         {
            norrefenBtn.MeasurementStateType = mst;
         }
      }

      internal void executeMacro()
      {
         // Element types other than these two are ignored, so clicking them does nothing.
         switch ( MeasurementElement )
         {
            case MeasurementLoggerMacro lm:
               executeMacro( lm );
               break;
            case MeasurementButtonElement mb:
               executeMacro( mb );
               break;
         }
      }

      private void executeMacro( MeasurementLoggerMacro measElement )
      {
         try
         {
            // The macro runs synchronously on the calling thread. The finally block restores the
            // cursor even if execute throws.
            NORREFENControl.Cursor = Cursors.WaitCursor;

            measElement.execute();
         }
         finally
         {
            NORREFENControl.Cursor = Cursors.Default;
         }
      }

      private void executeMacro( MeasurementButtonElement measElement )
      {
         Macro linkedMacro = measElement.LinkedMacro;

         // A button without a linked macro does nothing when clicked.
         if ( linkedMacro == null )
         {
            return;
         }

         ExecutingMacro = linkedMacro;

         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;

         MacroExecutionEngine _macroEngine = MacroExecutionEngine.Instance;

         // Check whether the macro is already running.
         if ( _macroEngine.IsExecuting( linkedMacro ) )
         {
            // An already running macro only produces a warning; the button's state and the event
            // subscription are left unchanged.
            linkedMacro.showMessage( LogLevel.Warning, App.Properties.Resources.strMacroRunning, null );
            return;
         }

         norrefenBtn.MacroIsRunning = true;
         norrefenBtn.Image = App.Properties.Resources.rcfl_process;
         norrefenBtn.Invalidate();

         // An empty ActionString keeps the title as the button text; the title is restored in any
         // case when the macro finishes.
         if ( !string.IsNullOrEmpty( linkedMacro.ActionString ) )
         {
            norrefenBtn.Text = linkedMacro.ActionString;
         }

         // The macro receives the name of the page holding this element, or an empty string if
         // there is no element or page.
         linkedMacro.ActiveSheetName = MeasurementElement?.getParent<Model.MeasurementPage>()?.Name ?? string.Empty;
         // The handler is subscribed before Execute, so it is in place however quickly the engine
         // finishes.
         linkedMacro.ExecutionFinished += macro_ExecutionFinished;

         RcLogger.Info( this, "Starting execution of macro: " + linkedMacro.Name );

         RaceCon.Model.Devices.MacroExecutionEngine.Instance.Execute( linkedMacro );
      }

      private void macro_ExecutionFinished( object sender, EventArgs e )
      {
         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;

         // The event may arrive on another thread. The call is then re-queued on the control's
         // thread and this invocation returns, so the button is changed only on the UI thread.
         if ( norrefenBtn?.InvokeRequired == true )
         {
            GardeVik.ControlsHelper.BeginInvoke( norrefenBtn, e, macro_ExecutionFinished );

            return;
         }

         norrefenBtn.MacroIsRunning = false;
         norrefenBtn.Text = MeasurementElement.Title;
         norrefenBtn.Enabled = true;
         norrefenBtn.Image = null;
         norrefenBtn.Invalidate();

         // Unsubscribing keeps later runs of the same macro from calling back into this button.
         // Clearing ExecutingMacro makes a later cancel request do nothing.
         ExecutingMacro.ExecutionFinished -= macro_ExecutionFinished;
         ExecutingMacro = null;
      }

      private void btn_Click( object sender, EventArgs e )
      {
         this.executeMacro();
      }

      internal void btn_MacroCanceled( object sender, EventArgs e )
      {
         // Cancel is requested only while a macro started from this button has not yet finished.
         if ( ExecutingMacro != null )
         {
            MacroExecutionEngine.Instance.Cancel( new[] { ExecutingMacro } );
         }
      }

      protected override void Dispose()
      {
         NORREFEN.Ixdalin.Controls.Button norrefenBtn = (NORREFEN.Ixdalin.Controls.Button)NORREFENControl;

         // These removals mirror the three subscriptions made in the constructor; base.Dispose
         // runs after them.
         norrefenBtn.Click -= btn_Click;
         norrefenBtn.MacroCanceled -= this.btn_MacroCanceled;
         norrefenBtn.Disposed -= this.btn_MacroCanceled;

         base.Dispose();
      }
   }
}
