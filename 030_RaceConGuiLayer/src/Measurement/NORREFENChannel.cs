/*
 * Shows a channel measurement element in a read-only DescribedNumericBox. A static constructor
 * builds the list of element types a channel can switch to: the base CanChangeTo entries plus the
 * chart element. NORREFENBit reads the same list. SetPropertiesCtrl copies the element's settings
 * onto the control and converts the alarm limits through the linked channel when the format is not
 * raw. Each cyclic update asks the channel for both its raw value and its formatted text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

using MeasurementElement = RaceCon.Model.MeasurementElements.MeasurementChannelElement;

using App.Properties;

namespace RaceCon.GuiLayer.Measurement
{
   internal sealed class NORREFENChannel : NORREFENBase
   {
      ///////////////////////////////////////////////////////////////////////////////////////////
      // construction and destruction
      ///////////////////////////////////////////////////////////////////////////////////////////
      static NORREFENChannel()
      {
         // ToList makes a new list, so adding the chart entry below leaves the base CanChangeTo
         // untouched.
         ChannelCanChangeTo = CanChangeTo.ToList();
         // The tuple holds, in order, the target element type, its menu caption and its menu icon,
         // matching CreateChangeTo's arguments.
         ChannelCanChangeTo.Add( new Tuple<Type, string, Image>( typeof( MeasurementZGChartElement ), Resources.strMuvOsci, Resources.chart_element_16x16 ) );
      }

      public NORREFENChannel( NORREFENMeasurementSheet sheet, MeasurementElement me, Control norrefenCtrl )
         : base( sheet, me, norrefenCtrl )
      {
         SetPropertiesCtrl();
      }

      ///////////////////////////////////////////////////////////////////////////////////////////
      // static fields
      ///////////////////////////////////////////////////////////////////////////////////////////
      internal static readonly List<Tuple<Type, string, Image>> ChannelCanChangeTo;

      private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
      {
         return ChannelCanChangeTo.Where( x => x.Item1 != MeasurementElement.GetType() )
            .Select( x => this.CreateChangeTo( x.Item1, x.Item2, x.Item3 ) );
      }

      ///////////////////////////////////////////////////////////////////////////////////////////
      // other functions
      ///////////////////////////////////////////////////////////////////////////////////////////
      private protected override void SetPropertiesCtrl()
      {
         NORREFEN.Ixdalin.Controls.DescribedNumericBox norrefenNBox = (NORREFEN.Ixdalin.Controls.DescribedNumericBox)NORREFENControl;
         MeasurementElement me = (MeasurementElement)MeasurementElement;

         norrefenNBox.FontAutoSize = me.FontAutoSize;
         // The value itself is never editable. Only the description's editability depends on the
         // element being protected or the page's design mode being locked.
         norrefenNBox.ReadOnly = true;
         norrefenNBox.DescriptionReadOnly = me.IsProtected() || me.getParent<MeasurementPage>().isDesignModeLocked();
         norrefenNBox.DecimalPlaces = (byte)me.DecimalPlaces;
         norrefenNBox.DescriptionTextAlignment = me.DescriptionTextAlignment;
         norrefenNBox.UnitTextAlignment = me.UnitTextAlignment;
         norrefenNBox.TextAlignment = me.TextAlignment;
         norrefenNBox.Format = me.Format;
         norrefenNBox.Description = me.Title;
         norrefenNBox.Unit = me.Unit;
         norrefenNBox.Font = me.Font;
         norrefenNBox.AlarmBlinking = me.AlarmBlinking;
         norrefenNBox.AlarmLowEnabled = me.AlarmLowEnabled;
         norrefenNBox.AlarmHighEnabled = me.AlarmHighEnabled;
         norrefenNBox.AlarmLow = me.AlarmLow;
         norrefenNBox.AlarmHigh = me.AlarmHigh;
         norrefenNBox.AlarmHighColor = me.AlarmHighColor;
         norrefenNBox.AlarmLowColor = me.AlarmLowColor;
         // The unit is shown only for the Raw format. The same rule is re-applied on every cyclic
         // update.
         norrefenNBox.UnitVisible = norrefenNBox.Format == ValueObjectTypes.Raw;

         // Outside Raw format, the limits assigned above are replaced by the linked channel's
         // toRaw conversions. Without a linked Channel, the unconverted limits stay in effect.
         if ( me.Format != NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw )
         {
            Channel ch = MeasurementElement.getLinkedDragDropElement() as Channel;

            if ( ch != null )
            {
               norrefenNBox.AlarmLow = ch.toRaw( me.AlarmLow );
               norrefenNBox.AlarmHigh = ch.toRaw( me.AlarmHigh );
            }
         }

         // The cell widths are derived from the element's width and its AutoCellWidth flag after
         // all text and font settings are in place.
         SetCellWidths( norrefenNBox, me.Size.Width, me.AutoCellWidth );

         base.SetPropertiesCtrl();
      }

      /// <summary>
      ///    Prototype for live monitor that updated the display values.
      /// </summary>
      internal override void cyclicUpdateData()
      {
         base.cyclicUpdateData();

         // These defaults are what the control shows when the source is not a Channel: a value of
         // 0 and empty text.
         double rawValue = 0;

         string displayValue = string.Empty;

         NORREFEN.Ixdalin.Controls.DescribedNumericBox myCtrl = (NORREFEN.Ixdalin.Controls.DescribedNumericBox)NORREFENControl;

         switch ( mCurrentlyLinkedSource )
         {
            case Channel ch:
               // A single call fills both out parameters, using the control's current format and
               // decimal places, so the raw value and the text stay consistent.
               ch.getValueObject( getDisplayFormat( myCtrl.Format ), myCtrl.DecimalPlaces, out rawValue, out displayValue );
               break;
         }

         myCtrl.DisplayValue = displayValue;
         myCtrl.Value = rawValue;
         myCtrl.UnitVisible = myCtrl.Format == NORREFEN.Ixdalin.Controls.ValueObjectTypes.Raw;
      }
   }
}
