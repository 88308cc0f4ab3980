/*
 * Binds a MeasurementBitElement model to a BitField control on a measurement sheet, keeping the
 * two in step. On construction the model's settings are applied to the control and its
 * MessageBoxEvent is hooked; Dispose unhooks it. SetPropertiesCtrl copies every bit-field setting
 * from model to control. The two setProperty overrides apply one named change to either the model
 * or the control and hand back the previous value. cyclicUpdateData feeds the linked channel's
 * latest value into the control.
 */
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Measurement
{
	internal sealed class NORREFENBit : NORREFENCommonContainer
	{
		public NORREFENBit(NORREFENMeasurementSheet sheet, MeasurementBitElement me, Control norrefenCtrl)
			: base(sheet, me, norrefenCtrl)
		{
			var ctrl = (BitField)norrefenCtrl;
			TrySetPropertiesCtrl();
			// Subscribed after the initial property copy and removed again in Dispose, so the
			// control holds no handler once this container is gone.
			ctrl.MessageBoxEvent += MessageBoxEvent;
		}

		private protected override IEnumerable<System.Windows.Forms.ToolStripMenuItem> getElementAlternatives()
		{
			// Offers one "change to" menu entry per ChannelCanChangeTo tuple, skipping the tuple
			// whose type matches this element's current model type.
			return NORREFENChannel.ChannelCanChangeTo.Where(x => x.Item1 != mMeasurementElement.GetType()).Select(x => CreateChangeTo(x.Item1, x.Item2, x.Item3));
		}

		protected override void Dispose()
		{
			// Detaches before base.Dispose so the handler is removed while the control reference
			// is still in use here.
			var ctrl = (BitField)mNORREFENControl;
			ctrl.MessageBoxEvent -= MessageBoxEvent;
			base.Dispose();
		}

		protected override void SetPropertiesCtrl()
		{
			// Base properties go first; the bit-specific ones below then take precedence where
			// both set the same control property.
			base.SetPropertiesCtrl();
			var ctrl = (BitField)mNORREFENControl;
			var me = (MeasurementBitElement)mMeasurementElement;
			ctrl.Orientation = me.Orientation;
			ctrl.Size = me.Size;
			ctrl.Font = me.Font;
			ctrl.ShowAllBits = me.ShowAllBits;
			ctrl.Bit = me.Bit;
			ctrl.BitPerRow = me.BitPerRow;
			ctrl.DefaultOnValue = me.DefaultOnValue;
			ctrl.BitDescriptions = me.BitDescriptions;
			ctrl.ColorOn = me.ColorOn;
			ctrl.ColorOff = me.ColorOff;
			ctrl.ColorOffAgain = me.ColorOffAgain;
			ctrl.DescriptionColor = me.DescriptionColor;
			ctrl.NoDescriptionColor = me.NoDescriptionColor;
			// The model stores an int but the control takes a byte; in the default unchecked
			// context only the low 8 bits survive, so 300 would arrive as 44.
			ctrl.GlowAlpha = (byte)me.GlowAlpha;
			// title bar
			ctrl.TitleVisible = me.TitleBarVisible;
			ctrl.Title = me.Title;
			ctrl.TitleFont = me.TitleFont;
			ctrl.TitleForeColor = me.ForeColorTitleBar;
			ctrl.TitleBackColor = me.BackColorTitleBar;
			// bit
			ctrl.BitZeroBased = me.BitZeroBased;
			// Called after every property is copied, so it acts on the complete new configuration
			// rather than a partly updated one.
			ctrl.ResetState();
		}

		protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
		{
			// A true from the base means the name was a shared property already handled, so the
			// bit-specific switch is skipped; false at the end tells the caller the name is
			// unknown here.
			if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
				return true;

			var me = (MeasurementBitElement)mMeasurementElement;
			switch (name)
			{
				case "Orientation":
					valueOld = me.Orientation;
					me.Orientation = (Orientation)valueNew;
					return true;
				case "Font":
					valueOld = me.Font;
					me.Font = (System.Drawing.Font)valueNew;
					return true;
				case "ShowAllBits":
					valueOld = me.ShowAllBits;
					me.ShowAllBits = (bool)valueNew;
					return true;
				case "Bit":
					valueOld = me.Bit;
					me.Bit = (byte)valueNew;
					return true;
				case "BitPerRow":
					valueOld = me.BitPerRow;
					me.BitPerRow = (byte)valueNew;
					return true;
				case "DefaultOnValue":
					valueOld = me.DefaultOnValue;
					me.DefaultOnValue = (bool)valueNew;
					return true;
				case "BitDescriptions":
					valueOld = me.BitDescriptions;
					me.BitDescriptions = (BitDescriptionCollection)valueNew;
					return true;
				case "ColorOn":
					valueOld = me.ColorOn;
					me.ColorOn = (System.Drawing.Color)valueNew;
					return true;
				case "ColorOff":
					valueOld = me.ColorOff;
					me.ColorOff = (System.Drawing.Color)valueNew;
					return true;
				case "ColorOffAgain":
					valueOld = me.ColorOffAgain;
					me.ColorOffAgain = (System.Drawing.Color)valueNew;
					return true;
				case "DescriptionColor":
					valueOld = me.DescriptionColor;
					me.DescriptionColor = (System.Drawing.Color)valueNew;
					return true;
				case "NoDescriptionColor":
					valueOld = me.NoDescriptionColor;
					me.NoDescriptionColor = (System.Drawing.Color)valueNew;
					return true;
				case "GlowAlpha":
					valueOld = me.GlowAlpha;
					// The value arrives boxed as a byte, so it must be unboxed as byte before
					// widening; unboxing straight to int would throw InvalidCastException.
					me.GlowAlpha = (int)(byte)valueNew;
					return true;
			}
			return false;
		}

		protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
		{
			// Mirrors setPropertyMEAS name for name, but targets the live control so a change can
			// show without touching the model.
			if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
				return true;

			var ctrl2 = (BitField)mNORREFENControl;
			switch (name)
			{
				case "Orientation":
					valueOld = ctrl2.Orientation;
					ctrl2.Orientation = (System.Windows.Forms.Orientation)valueNew;
					return true;
				case "Font":
					valueOld = ctrl2.Font;
					ctrl2.Font = (System.Drawing.Font)valueNew;
					return true;
				case "ShowAllBits":
					valueOld = ctrl2.ShowAllBits;
					ctrl2.ShowAllBits = (bool)valueNew;
					return true;
				case "Bit":
					valueOld = ctrl2.Bit;
					ctrl2.Bit = (byte)valueNew;
					return true;
				case "BitPerRow":
					valueOld = ctrl2.BitPerRow;
					ctrl2.BitPerRow = (byte)valueNew;
					return true;
				case "DefaultOnValue":
					valueOld = ctrl2.DefaultOnValue;
					ctrl2.DefaultOnValue = (bool)valueNew;
					return true;
				case "BitDescriptions":
					valueOld = ctrl2.BitDescriptions;
					ctrl2.BitDescriptions = (BitDescriptionCollection)valueNew;
					return true;
				case "ColorOn":
					valueOld = ctrl2.ColorOn;
					ctrl2.ColorOn = (System.Drawing.Color)valueNew;
					return true;
				case "ColorOff":
					valueOld = ctrl2.ColorOff;
					ctrl2.ColorOff = (System.Drawing.Color)valueNew;
					return true;
				case "ColorOffAgain":
					valueOld = ctrl2.ColorOffAgain;
					ctrl2.ColorOffAgain = (System.Drawing.Color)valueNew;
					return true;
				case "DescriptionColor":
					valueOld = ctrl2.DescriptionColor;
					ctrl2.DescriptionColor = (System.Drawing.Color)valueNew;
					return true;
				case "NoDescriptionColor":
					valueOld = ctrl2.NoDescriptionColor;
					ctrl2.NoDescriptionColor = (System.Drawing.Color)valueNew;
					return true;
				case "GlowAlpha":
					valueOld = ctrl2.GlowAlpha;
					ctrl2.GlowAlpha = (byte)valueNew;
					return true;
			}
			return false;
		}

		internal override void cyclicUpdateData()
		{
			base.cyclicUpdateData();
			// Only a Channel source is shown; any other or null linked source leaves the control's
			// value unchanged.
			var channel = mCurrentlyLinkedSource as Channel;
			if (channel != null)
			{
				var ctrl = (BitField)mNORREFENControl;
				// An invalid measurement is shown as 0 instead of leaving the previous value on
				// screen.
				ulong value = channel.isMeasuredValueValid() ? (ulong)channel.getValue(false) : (ulong)0;
				ctrl.Value = value;
			}
		}
	}
}
