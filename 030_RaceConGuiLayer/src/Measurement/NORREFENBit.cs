/*
 * Binds a bit-field measurement element to a BitField control. The constructor copies the
 * element's display settings onto the control and subscribes a message-box handler, which Dispose
 * removes again. Each cyclic update writes the linked channel's current value into the control as
 * a bit mask. The element types offered for switching come from the channel wrapper's shared list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;

using MeasurementElement = RaceCon.Model.MeasurementElements.MeasurementBitElement;

namespace RaceCon.GuiLayer.Measurement
{
   internal sealed class NORREFENBit : NORREFENBase
   {
      ///////////////////////////////////////////////////////////////////////////////////////////
      // construction and destruction
      ///////////////////////////////////////////////////////////////////////////////////////////
      public NORREFENBit( NORREFENMeasurementSheet sheet, MeasurementElement me, Control norrefenCtrl )
         : base( sheet, me, norrefenCtrl )
      {
         // The cast throws InvalidCastException if the supplied control is not a BitField.
         NORREFEN.Ixdalin.Controls.BitField norrefenBitField = (NORREFEN.Ixdalin.Controls.BitField)norrefenCtrl;

         // The settings are applied before the event subscription, so the control is fully
         // configured before it can raise MessageBoxEvent.
         this.SetPropertiesCtrl();

         // The same handler is removed in Dispose, so the control keeps no reference to this
         // wrapper afterwards.
         norrefenBitField.MessageBoxEvent += MessageBoxEvent;
      }

      private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
      {
         // Reuses the channel's alternatives list and drops the entry whose type equals the
         // current element's runtime type. The result includes the chart entry that
         // NORREFENChannel's static constructor adds.
         return NORREFENChannel.ChannelCanChangeTo.Where( x => x.Item1 != MeasurementElement.GetType() )
            .Select( x => this.CreateChangeTo( x.Item1, x.Item2, x.Item3 ) );
      }

      private protected override void Dispose()
      {
         NORREFEN.Ixdalin.Controls.BitField norrefenBitField = (NORREFEN.Ixdalin.Controls.BitField)NORREFENControl;

         // Unsubscribing happens before base.Dispose, while the control is still reachable through
         // NORREFENControl.
         norrefenBitField.MessageBoxEvent -= MessageBoxEvent;

         base.Dispose();
      }

      ///////////////////////////////////////////////////////////////////////////////////////////
      // other functions
      ///////////////////////////////////////////////////////////////////////////////////////////
      private protected override void SetPropertiesCtrl()
      {
         NORREFEN.Ixdalin.Controls.BitField norrefenBitField = (NORREFEN.Ixdalin.Controls.BitField)NORREFENControl;
         MeasurementElement me = (MeasurementElement)MeasurementElement;

         norrefenBitField.Orientation = me.Orientation;
         norrefenBitField.Size = me.Size;
         norrefenBitField.Font = me.Font;
         norrefenBitField.ShowAllBits = me.ShowAllBits;
         norrefenBitField.Bit = me.Bit;
         norrefenBitField.BitPerRow = me.BitPerRow;
         norrefenBitField.DefaultOnValue = me.DefaultOnValue;
         norrefenBitField.BitDescriptions = me.BitDescriptions;
         norrefenBitField.ColorOn = me.ColorOn;
         norrefenBitField.ColorOff = me.ColorOff;
         norrefenBitField.ColorOffAgain = me.ColorOffAgain;
         norrefenBitField.DescriptionColor = me.DescriptionColor;
         norrefenBitField.NoDescriptionColor = me.NoDescriptionColor;
         // The byte cast keeps only the low eight bits in an unchecked context, so a GlowAlpha of
         // 300 becomes 44.
         norrefenBitField.GlowAlpha = (byte)me.GlowAlpha;
         norrefenBitField.TitleVisible = me.TitleVisible;
         norrefenBitField.Title = me.Title;
         norrefenBitField.TitleFont = me.TitleFont;
         norrefenBitField.TitleForeColor = me.TitleForeColor;
         norrefenBitField.TitleBackColor = me.TitleBackColor;
         norrefenBitField.BitZeroBased = me.BitZeroBased;

         // ResetState runs after every property above is assigned and before the base applies its
         // own settings.
         norrefenBitField.ResetState();

         base.SetPropertiesCtrl();
      }

      /// <summary>
      ///    Prototype for live monitor that updated the display values.
      /// </summary>
      internal override void cyclicUpdateData()
      {
         base.cyclicUpdateData();

         // Only a Channel source updates the bits; any other source leaves the last shown value in
         // place.
         if ( mCurrentlyLinkedSource is RaceCon.Model.Signals.Channel ch )
         {
            NORREFEN.Ixdalin.Controls.BitField _norrefenBitField = (NORREFEN.Ixdalin.Controls.BitField)NORREFENControl;
            // An invalid measurement clears every bit to 0; a valid value is cast to ulong and
            // used directly as the mask.
            ulong _bits = ch.isMeasuredValueValid() ? (ulong)ch.getValue() : 0;
            _norrefenBitField.Value = _bits;
         }
      }
   }
}
