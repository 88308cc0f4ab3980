/*
 * Binds one cell of an array-valued measurement element to a DescribedNumericBox control and keeps
 * the two in step. SetPropertiesCtrl pushes the whole model state onto the control.
 * setPropertyMEAS applies a single named property to the model and setPropertyCTRL applies one to
 * the control; each first offers the name to the base class and hands back the prior value through
 * valueOld. On each cyclic tick, cyclicUpdateData reads the physical values of the linked
 * characteristic, picks the element at the cell's ArrayIndex and writes the rounded text into the
 * control. Ribbon and context-menu code offers conversion into gauge, bargraph, temperature,
 * numeric, bit and chart elements, and ribbon handlers are registered and removed in matching
 * pairs.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.GuiLayer.Measurement;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{ 
  /// <summary>
  /// Klasse, die ein Measurement-Element abbildet und die GUI-Controls verwaltet
  /// </summary>
  internal sealed class NORREFENSingleArrayCell : NORREFENCommonContainer, ISupportsElementChanging
  {
    /// <summary>
    /// Konstruktor:
    /// </summary>
    public NORREFENSingleArrayCell (MeasurementBaseSheet sheet, MeasurementSingleArrayCell me, Control norrefenCtrl)
      : base (sheet, me, norrefenCtrl)
    {
      // Set Properties for the NORREFEN-Control ...
      TrySetPropertiesCtrl ();
    } // Constructor

    /// <summary>
    /// Builds one context-menu item per target element type and skips any type the current element
    /// already is, so the list has seven items when the element matches none of them and fewer
    /// otherwise. Each item stores its target Type in Tag, which is the only thing that tells apart
    /// items sharing the single handler eh.
    /// </summary>
    public ToolStripMenuItem[] getElementAlternatives ()
    {
      EventHandler eh = new System.EventHandler (onMeasurementElementChange);
      System.Collections.Generic.List <ToolStripMenuItem> list =
        new System.Collections.Generic.List <ToolStripMenuItem> ();

      if (!(mMeasurementElement is MeasurementGaugeElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVCircularGauge, App.Properties.Resources.gauge_16, eh)
        { Tag = typeof (MeasurementGaugeElement) };
        list.Add (itm);
      }
      if (!(mMeasurementElement is MeasurementHorizBargraphElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVHorzGauge, App.Properties.Resources.horiz_bargraph_16, eh)
        { Tag = typeof (MeasurementHorizBargraphElement) };
        list.Add (itm);
      }
      if (!(mMeasurementElement is MeasurementTempElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVTempGauge, App.Properties.Resources.temp_16, eh)
        { Tag = typeof (MeasurementTempElement) };
        list.Add (itm);
      }
      if (!(mMeasurementElement is MeasurementVertBargraphElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVVertGauge, App.Properties.Resources.vert_bargraph_16, eh)
        { Tag = typeof (MeasurementVertBargraphElement) };
        list.Add (itm);
      }

      if (!(mMeasurementElement is MeasurementNumericElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVNumGauge, App.Properties.Resources.numeric_indicator_16, eh)
        { Tag = typeof (MeasurementNumericElement) };
        list.Add (itm);
      }
      if (!(mMeasurementElement is MeasurementBitElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuVBitLED, App.Properties.Resources.fehlerbit_element_16x16, eh)
        { Tag = typeof (MeasurementBitElement) };
        list.Add (itm);
      }
      if (!(mMeasurementElement is MeasurementZGChartElement))
      {
        ToolStripMenuItem itm = new ToolStripMenuItem (
          App.Properties.Resources.strMuvOsci, App.Properties.Resources.chart_element_16x16, eh)
        { Tag = typeof (MeasurementZGChartElement) };
        list.Add (itm);
      }

      return list.ToArray ();
    } // getElementAlternatives

    /// <summary>
    /// Setzt das Editieren Menü auf dem Ribbon
    /// </summary>
    public override void RefreshRibbonContent (RibbonResource resources)
    {
      base.RefreshRibbonContent(resources);

      // Unlike getElementAlternatives, no type is skipped here. Whether a button really ends up
      // under the change-to menu is up to AddChangeToItem, and the enable check below counts the
      // links that are actually there.
      AddChangeToItem ( typeof (MeasurementGaugeElement), 
                       resources.btnCMChangeToCircular);
      AddChangeToItem (typeof (MeasurementHorizBargraphElement), 
                       resources.btnCMChangeToHorzBarGraph);
      AddChangeToItem (typeof (MeasurementTempElement), 
                       resources.btnCMChangeToTemperatur);
      AddChangeToItem (typeof (MeasurementVertBargraphElement), 
                       resources.btnCMChangeToVertBarGraph);
      AddChangeToItem (typeof (MeasurementNumericElement), 
                       resources.btnCMChangeToNumeric);
      AddChangeToItem (typeof (MeasurementZGChartElement), 
                       resources.btnCMChangeToChart);
      AddChangeToItem (typeof (MeasurementBitElement), 
                       resources.btnCMChangeToBit);

      //Aktiviert/deaktiviert den ContextMenu-Button, wenn keine ContextMenu-Einträge vorhadnen sind
      resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
    }

    public override void RegisterRibbonHandler (RibbonResource resources)
    {
      base.RegisterRibbonHandler (resources);

      // Each += adds one more subscription, so calling this twice without UnregisterRibbonHandler
      // in between would make a single click run onChangeTo twice.
      resources.btnCMChangeToCircular.ItemClick += new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToHorzBarGraph.ItemClick += new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToTemperatur.ItemClick += new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToVertBarGraph.ItemClick += new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToBit.ItemClick += new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToNumeric.ItemClick += new ItemClickEventHandler (onChangeTo);

      resources.btnCMChangeToChart.ItemClick += new ItemClickEventHandler (onChangeTo);
    }

    public override void UnregisterRibbonHandler (RibbonResource resources)
    {
      base.UnregisterRibbonHandler (resources);

      // Removing with a freshly created delegate works because delegates compare equal by target
      // and method. Each -= removes one subscription, matching one earlier RegisterRibbonHandler
      // call.
      resources.btnCMChangeToCircular.ItemClick -= new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToHorzBarGraph.ItemClick -= new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToTemperatur.ItemClick -= new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToVertBarGraph.ItemClick -= new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToBit.ItemClick -= new ItemClickEventHandler (onChangeTo);
      resources.btnCMChangeToNumeric.ItemClick -= new ItemClickEventHandler (onChangeTo);

      resources.btnCMChangeToChart.ItemClick -= new ItemClickEventHandler (onChangeTo);
    }

    /// <summary>
    /// Setzt das einzelne Property auf dem NORREFEN-Control.
    /// </summary>
    protected override void SetPropertiesCtrl ()
    {
      base.SetPropertiesCtrl ();

      NORREFEN.Ixdalin.Controls.DescribedNumericBox num = mNORREFENControl as NORREFEN.Ixdalin.Controls.DescribedNumericBox;
      MeasurementSingleArrayCell sac = mMeasurementElement as MeasurementSingleArrayCell;
      // If the control is not a DescribedNumericBox or the element is not a
      // MeasurementSingleArrayCell, only the base properties are applied.
      if ( (num == null) || (sac == null) )
        return;

      // Every pass through here resets the control to read-only, overriding any ReadOnly value set
      // earlier through setPropertyCTRL.
      num.ReadOnly = true;
      num.DecimalPlaces = (byte)sac.DecimalPlaces;
      num.DescriptionTextAlignment = sac.TextAlign;
      num.UnitTextAlignment = sac.UnitTextAlignment;
      num.TextAlignment = sac.TextAlignment;
      // The model's ValueObjectType is translated into the control's own format enum by
      // getNORREFENDisplayFormat.
      num.Format = getNORREFENDisplayFormat(sac.Format);
      num.Description = sac.Title;
      num.Unit = sac.Unit;
      num.Font = sac.Font;
      num.FontAutoSize = sac.FontAutoSize;
      // AutoCellWidth holds two widths: index 0 for the description part and index 1 for the unit
      // part. Each is passed both as an absolute width and as a share of the total cell width.
      num.UnitWidth = sac.AutoCellWidth[1];
			// The ratio is computed only for a positive total width, which avoids dividing by
			// zero. For example, a unit width of 40 in a cell 200 wide gives 0.2, while a width of
			// 0 leaves the control's previous ratio as it was.
			if (sac.Size.Width > 0) 
      {
				num.UnitWidthRatio = (float)sac.AutoCellWidth[1] / (float)sac.Size.Width;
			}
      num.DescriptionWidth = sac.AutoCellWidth[0];
			if (sac.Size.Width > 0) 
      {
				num.DescriptionWidthRatio = (float)sac.AutoCellWidth[0] / (float)sac.Size.Width;
			}
      num.AlarmBlinking = sac.AlarmBlinking;
      num.AlarmLowEnabled = sac.AlarmLowEnabled;
      num.AlarmHighEnabled = sac.AlarmHighEnabled;
      // These are the physical limits; below they are replaced by raw limits when the display
      // format isn't physical.
      num.AlarmLow = sac.AlarmLow;
      num.AlarmHigh = sac.AlarmHigh;
      num.AlarmHighColor = sac.AlarmHighColor;
      num.AlarmLowColor = sac.AlarmLowColor;

      // For non-physical formats the limits have to be in the same raw units as the shown value,
      // so a linked Channel converts them with toRaw. If the linked element isn't a Channel, the
      // physical limits stay in place.
      if (sac.Format != ValueObjectType.Physical)
      {
        var chan = mMeasurementElement.getLinkedDragDropElement () as RaceCon.Model.Signals.Channel;
        if (chan != null)
        {
          double rawLE = chan.toRaw (sac.AlarmLow);
          double rawLEH = chan.toRaw (sac.AlarmHigh);
          // object.Equals compares the boxed doubles by value, so the limits are written again
          // only when at least one of them differs, and then both are set together.
          if (!(object.Equals(num.AlarmLow, rawLE)) || !(object.Equals(num.AlarmHigh, rawLEH)))
          {
            num.AlarmLow = rawLE;
            num.AlarmHigh = rawLEH;
          }
        }
      }
    } // SetPropertiesCtrl

    /// <summary>
    /// Spezielle Methode zum Zuweisen eines Properties auf dem persistenten Measurement- Element.
    /// </summary>
    /// <remarks>
    /// Diese Methode wird von der Klasse NORREFENCommonContainer aufgerufen,
    /// um sich nur eigene Anpassungen am Container selber zu ermoeglichen.
    /// </remarks>
    protected override bool setPropertyMEAS (MeasurementElement element, string name, 
                                             object valueNew, ref object valueOld)
    {
      // The base class gets the first chance to handle the name; only names it declines reach the
      // switch below.
      if (base.setPropertyMEAS (element, name, valueNew, ref valueOld))
        return true;

      MeasurementSingleArrayCell sac = mMeasurementElement as MeasurementSingleArrayCell;
      // Without a MeasurementSingleArrayCell no name is handled here, and the caller gets false
      // with valueOld not touched by this method.
      if (sac == null)
        return false;

      // Each case stores the model's current value in valueOld before overwriting it. The alias
      // pairs DecimalPlaces/DecimalCount, DescriptionTextAlignment/TextAlign, Description/Title,
      // UnitWidth/AutoCellWidth[1] and DescriptionWidth/AutoCellWidth[0] each map to one model
      // property, and setPropertyCTRL accepts the same pairs.
      switch (name)
      {
        //  Kommastellenanzahl 
        case "DecimalPlaces":
        case "DecimalCount":
          valueOld = sac.DecimalPlaces;
          // Convert.ToUInt32 accepts the byte value that the control side uses as well as an int.
          sac.DecimalPlaces = Convert.ToUInt32(valueNew);
          break;
        //  TextAuswahl
        case "DescriptionTextAlignment":
        case "TextAlign":
          valueOld = sac.TextAlign;
          sac.TextAlign = (System.Drawing.ContentAlignment)valueNew;
          break;
        case "UnitTextAlignment":
          valueOld = sac.UnitTextAlignment;
          sac.UnitTextAlignment = (System.Drawing.ContentAlignment)valueNew;
          break;
        case "TextAlignment":
          valueOld = sac.TextAlignment;
          sac.TextAlignment = (System.Windows.Forms.HorizontalAlignment)valueNew;
          break;
        //  Value-Format (gleich in allen MeasurementNumericElement ...)
        case "Format":
          valueOld = sac.Format;
          sac.Format = (ValueObjectType)valueNew;
          break;
        //  Text in "Title"
        case "Description":
        case "Title":
          valueOld = sac.Title;
          sac.Title = (string)valueNew;
          break;
        //  Text in "Unit"
        case "Unit":
          valueOld = sac.Unit;
          sac.Unit = (string)valueNew;
          break;
        //  Schriftart
        case "Font":
          valueOld = sac.Font;
          sac.Font = (System.Drawing.Font)valueNew;
          break;
        //  Auto Fontsize
        case "FontAutoSize":
          valueOld = sac.FontAutoSize;
          sac.FontAutoSize = (bool)valueNew;
          break;
        //  Text: Unit
        case "UnitWidth":
        case "AutoCellWidth[1]":
          valueOld = sac.AutoCellWidth [1];
          // Assigning a new two-element array makes the AutoCellWidth setter run, which writing
          // into an element of the returned array would not. The other index is copied unchanged;
          // for example, widths {60, 40} with valueNew 50 become {60, 50}.
          sac.AutoCellWidth = new int [] { sac.AutoCellWidth [0], (int)valueNew };
          break;
        //  Text: Description
        case "DescriptionWidth":
        case "AutoCellWidth[0]":
          valueOld = sac.AutoCellWidth [0];
          sac.AutoCellWidth = new int [] { (int)valueNew, sac.AutoCellWidth [1] };
          break;
        //  Alarm-Blinking
        case "AlarmBlinking":
          valueOld = sac.AlarmBlinking;
          sac.AlarmBlinking = (bool)valueNew;
          break;
        //  Alarm-Low-Enabled
        case "AlarmLowEnabled":
          valueOld = sac.AlarmLowEnabled;
          sac.AlarmLowEnabled = (bool)valueNew;
          break;
        //  Alarm-High-Enabled
        case "AlarmHighEnabled":
          valueOld = sac.AlarmHighEnabled;
          sac.AlarmHighEnabled = (bool)valueNew;
          break;
        //  Alarm-Low
        case "AlarmLow":
          valueOld = sac.AlarmLow;
          // The (double) cast unboxes, so valueNew must be a boxed double; a boxed int such as 5
          // throws InvalidCastException instead of becoming 5.0.
          sac.AlarmLow = (double)valueNew;
          break;
        //  Alarm-High
        case "AlarmHigh":
          valueOld = sac.AlarmHigh;
          sac.AlarmHigh = (double)valueNew;
          break;
        //  Alarm-High-Color
        case "AlarmHighColor":
          valueOld = sac.AlarmHighColor;
          sac.AlarmHighColor = (System.Drawing.Color)valueNew;
          break;
        //  Alarm-Low-Color
        case "AlarmLowColor":
          valueOld = sac.AlarmLowColor;
          sac.AlarmLowColor = (System.Drawing.Color)valueNew;
          break;
        default:
          // False here means neither this class nor its base recognised the name.
          return false; // unbekannt
      }

      return true; // erledigt !
    } // setPropertyMEAS
  
    /// <summary>
    /// Spezielle Methode zum Zuweisen eines Properties auf dem NORREFEN-ELement
    /// </summary>
    protected override bool setPropertyCTRL (Control ctrl, string name, 
                                             object valueNew, ref object valueOld)
    {
      // As on the model side, the base class is asked first and the switch only sees names it
      // declined.
      if (base.setPropertyCTRL (ctrl, name, valueNew, ref valueOld))
        return true;
      
      NORREFEN.Ixdalin.Controls.DescribedNumericBox num = mNORREFENControl as NORREFEN.Ixdalin.Controls.DescribedNumericBox;
      if (num == null)
        return false;

      switch (name)
      {
        //  Readonly
        case "ReadOnly":
          // ReadOnly exists only on the control side; setPropertyMEAS has no matching case.
          valueOld = num.ReadOnly;
          num.ReadOnly = (bool)valueNew;
          break;
        //  Kommastellenanzahl :-)
        case "DecimalPlaces":
        case "DecimalCount":
          valueOld = num.DecimalPlaces;
          // Convert.ToByte throws OverflowException for values above 255 or below 0, so such
          // decimal counts never reach the control.
          num.DecimalPlaces = Convert.ToByte (valueNew);
          break;
        //  TextAuswahl
        case "DescriptionTextAlignment":
        case "TextAlign":
          valueOld = num.DescriptionTextAlignment;
          num.DescriptionTextAlignment = (System.Drawing.ContentAlignment)valueNew;
          break;
        case "UnitTextAlignment":
          valueOld = num.UnitTextAlignment;
          num.UnitTextAlignment = (System.Drawing.ContentAlignment)valueNew;
          break;
        case "TextAlignment":
          valueOld = num.TextAlignment;
          num.TextAlignment = (System.Windows.Forms.HorizontalAlignment)valueNew;
          break;
        //  Value-Format (gleich in allen MeasurementNumericElement ...)
        case "Format":
          valueOld = num.Format;
          // Here Format is cast to the control's ValueObjectTypes enum, whereas setPropertyMEAS
          // casts the same name to the model's ValueObjectType.
          num.Format = (NORREFEN.Ixdalin.Controls.ValueObjectTypes)valueNew;
          break;
        //  Text in "Title"
        case "Description":
        case "Title":
          valueOld = num.Description;
          num.Description = (string)valueNew;
          break;
        //  Text in "Unit"
        case "Unit":
          valueOld = num.Unit;
          num.Unit = (string)valueNew;
          break;
        //  Schriftart
        case "Font":
          valueOld = num.Font;
          num.Font = (System.Drawing.Font)valueNew;
          break;
        //  Auto Fontsize
        case "FontAutoSize":
          valueOld = num.FontAutoSize;
          num.FontAutoSize = (bool)valueNew;
          break;
        //  Text: Unit
        case "UnitWidth":
        case "AutoCellWidth[1]":
          valueOld = num.UnitWidth;
          // Only the absolute width changes here; in this class the width ratios are recomputed
          // only in SetPropertiesCtrl.
          num.UnitWidth = (int)valueNew;
          break;
        //  Text: Description
        case "DescriptionWidth":
        case "AutoCellWidth[0]":
          valueOld = num.DescriptionWidth;
          num.DescriptionWidth = (int)valueNew;
          break;
        //  Alarm-Blinking
        case "AlarmBlinking":
          valueOld = num.AlarmBlinking;
          num.AlarmBlinking = (bool)valueNew;
          break;
        //  Alarm-Low-Enabled
        case "AlarmLowEnabled":
          valueOld = num.AlarmLowEnabled;
          num.AlarmLowEnabled = (bool)valueNew;
          break;
        //  Alarm-High-Enabled
        case "AlarmHighEnabled":
          valueOld = num.AlarmHighEnabled;
          num.AlarmHighEnabled = (bool)valueNew;
          break;
        //  Alarm-Low
        case "AlarmLow":
          valueOld = num.AlarmLow;
          // Limits set through this path go onto the control as given, without the raw conversion
          // that SetPropertiesCtrl applies for non-physical formats.
          num.AlarmLow = (double)valueNew;
          break;
        //  Alarm-High
        case "AlarmHigh":
          valueOld = num.AlarmHigh;
          num.AlarmHigh = (double)valueNew;
          break;
        //  Alarm-High-Color
        case "AlarmHighColor":
          valueOld = num.AlarmHighColor;
          num.AlarmHighColor = (System.Drawing.Color)valueNew;
          break;
        //  Alarm-Low-Color
        case "AlarmLowColor":
          valueOld = num.AlarmLowColor;
          num.AlarmLowColor = (System.Drawing.Color)valueNew;
          break;
        default:
          return false; // unbekannt
      }

      return true; // erledigt !
    } // setPropertyCTRL

    /// <summary>
    /// Setzt die Daten im Control auf die des Channels
    /// </summary>
    internal override void updateFromCharacteristicValue (IDragDropCharacteristicType characteristic, bool forceUpdate)
    {
      // The static InEvents flag marks that the sheet is inside a data-driven update. The finally
      // block clears it on every exit, including the early returns and any exception.
      NORREFENMeasurementSheet.InEvents = true;
      try
      {
        var num = mNORREFENControl as NORREFEN.Ixdalin.Controls.DescribedNumericBox;

        // Invalid data shows the no-entry text instead of a number, and mLastStringSet stops that
        // text from being assigned again on each later invalid cycle. num.Value keeps its last
        // number, and forceUpdate has no effect in this branch.
        if (!characteristic.isDataValid ())
        {
          if (mLastStringSet != App.Properties.Resources.strNoEntry)
          {
            num.DisplayValue = App.Properties.Resources.strNoEntry;
            mLastStringSet = App.Properties.Resources.strNoEntry;
          }
          return;
        }

        // All function values are fetched in physical units and the cell picks one by ArrayIndex,
        // which is expected to lie within the array. For example, ArrayIndex 2 on values {1.5,
        // 2.0, 7.25} selects 7.25.
        double[] values = (double[])characteristic.CurrentValue.getValues (ValueObjectFormat.Physical, ValueRequestType.FncValues, true);

        MeasurementSingleArrayCell msac = mMeasurementElement as MeasurementSingleArrayCell;
        // The value is rounded and formatted using the characteristic's data type and A2L
        // conversion method, together with the control's format and decimal places. This yields
        // both the rounded number nd and its text s.
        RaceCon.Model.Signals.Characteristic.CharacteristicValue.toRoundedFormattedString (
          values [msac.ArrayIndex],
          characteristic.DataType, characteristic.getA2LCompuMethod (),
          getDisplayFormat (num.Format), num.DecimalPlaces,
          out double nd, out string s);

        // Unless forced, nothing is written when the text matches the last one shown, so an
        // unchanged value causes no control update. Because the text is the comparison key, a
        // change that rounding hides is skipped too.
        if (!forceUpdate && (mLastStringSet == s))
          return;
        num.DisplayValue = s;
        num.Value = nd;
        mLastStringSet = s;
      }
      finally
      {
        NORREFENMeasurementSheet.InEvents = false;
      }
    } // updateFromCharacteristicValue

    /// <summary>
    /// zyklischer Datenupdate vom Measurement
    /// </summary>
    internal override void cyclicUpdateData ()
    {
      // Any exception from the update is swallowed so that the base cyclic update below still runs
      // on every tick.
      try
      {
        // Only a linked source that supports characteristic measurement, is in a supported mode
        // and has a valid measured value triggers an update, and that update is never forced.
        if (mCurrentlyLinkedSource is RaceCon.Model.ICharacteristicMeasurement meas)
        {
          if ((meas.getMode () != RaceCon.Model.MeasurementStartMode.NotSupported)
              && mCurrentlyLinkedSource.isMeasuredValueValid ())
            updateFromCharacteristicValue (mCurrentlyLinkedSource as RaceCon.Model.Signals.IDragDropCharacteristicType, false);
        }
      }
      catch
      {
      }

      // Reached on every tick, whether the update above ran, was skipped or threw.
      base.cyclicUpdateData ();
    } // cyclicUpdateData
  } // class NORREFENSingleArrayCell
} // namespace RaceCon.GuiLayer.Measurement
