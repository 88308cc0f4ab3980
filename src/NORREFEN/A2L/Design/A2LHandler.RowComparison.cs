/*
 * Compares each grid row's characteristic for every loaded file against the master file's
 * characteristic. The result is recorded in cell colours, in per-file label lists, and in the
 * CompareResult and Status columns of SourceTable. CompareValuesOfRow drives this. CompareValues
 * screens out absent or null values, and FineComparison then applies the type-specific checks
 * switched on in mSettings. The numeric paths ask GetQuantisationDigits for a digit count that
 * CheckDoubleValues uses to tell relevant from irrelevant differences. Grid cells are addressed as
 * a data set key joined with a column name from ColumnCollection, which MakeDefaultColumns fills.
 * The remaining helpers find data sets by key, gather filtered-in characteristics, strip NUL
 * characters from string values and restore the dock layout from settings.
 */
using NORREFEN.A2L.ContextMenuHelpers;
using NORREFEN.A2L.Design.FileOptions;
using NORREFEN.A2L.Design.FindRowTable;
using NORREFEN.A2L.Design.Helpers;
using NORREFEN.A2L.Design.MenuOptions;
using NORREFEN.Ixdalin;
using NORREFEN.Vector.Picker;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
  public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
  {
    #region -> Private methods <-

    /// <summary>
    /// Compares one grid row. The master file's cells are reset and its result cleared. Then each
    /// other file's characteristic in the row is classified against the master's, and that file's
    /// cells, label list, CompareResult and Status are updated. The row is also locked for editing
    /// when the master characteristic is protected.
    /// </summary>
    private void CompareValuesOfRow(UltraGridRow row)
    {
      ///Used to verify caharacteristic value.
      ///Verify if characteristic value is eqal to another characteristic(file).
      if (row == null) { return; }

      // MasterDataSet is used as a one-based position, so a value of 1 selects the first entry of
      // DataSets. DataSets must hold at least that many entries.
      XDataSet masDat = this.DataSets[MasterDataSet - 1]; //Of master file

      // Rows without a master Characteristic column are left untouched, so no colouring or status
      // change happens for them.
      if (!row.Cells.Exists(masDat.Key + "|Characteristic")) { return; }
      // The cell may hold DBNull or another non-Characteristic value when the master has nothing
      // in this row. In that case the row's activation stays as it was.
      if (row.Cells[masDat.Key + "|Characteristic"].Value is Characteristic masterCharacteristic)
      {
        row.Activation = masterCharacteristic.Protected ? Activation.NoEdit : Activation.AllowEdit;
      }

      foreach (XDataSet secDat in this.DataSets)
      {
        // The master file is compared with nothing. Its own cells keep the default background, and
        // its CompareResult and Status are cleared to DBNull.
        if (secDat.Key == masDat.Key)
        {
          foreach (DataSetColumn col in this.ColumnCollection)
          {
            row.Cells[secDat.Key + "|" + col.Name].Appearance.ResetBackColor();
          }

          // row.ListIndex is used as the index into SourceTable.Rows, which relies on the grid's
          // list order matching the table's row order.
          if (row.Cells.Exists(secDat.Key + "|CompareResult")) { this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = DBNull.Value; }
          if (row.Cells.Exists(secDat.Key + "|Status")) { this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = DBNull.Value; }
        }
        else
        {
          // A file with no Characteristic column in this row is skipped and keeps its previous
          // colouring and status.
          if (row.Cells.Exists(secDat.Key + "|Characteristic"))
          {
            // Each file is compared with the master value, not with the other files. The two
            // WithA2lStructure flags decide in FineComparison whether the slave value is passed
            // through the master's conversion first.
            Compare equal = CompareValues(row.Cells[masDat.Key + "|Characteristic"].Value, row.Cells[secDat.Key + "|Characteristic"].Value, masDat.WithA2lStructure, secDat.WithA2lStructure);
            // Each outcome maps to a background colour, a per-file label list, a resource shown in
            // CompareResult and a Status number: Equal 1, RelevantDifferent 2, IrrelevantDifferent
            // 3, Added 4, Missing 5, Undefined 0.
            switch (equal)
            {
              // Equal resets the colour and clears the CompareResult entry, while Status still
              // records 1.
              case Compare.Equal:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.ResetBackColor();
                }

                if (row.Cells.Exists("Label"))
                {
                  secDat.EqualCharacteristics.Add(row.Cells["Label"].Text);
                }

                if (row.Cells.Exists(secDat.Key + "|CompareResult")) { this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = DBNull.Value; }
                if (row.Cells.Exists(secDat.Key + "|Status")) { this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 1; }
                break;
              // Relevant and irrelevant differences share ColorOfDifferences. Only the
              // CompareResult resource, the label list and the Status value tell them apart.
              case Compare.RelevantDifferent:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.BackColor = this.mSettings.ColorOfDifferences;
                }
                if (row.Cells.Exists("Label"))
                {
                  secDat.RelDifferentCharacteristics.Add(row.Cells["Label"].Text);
                }
                // Status is written inside the CompareResult check, so here it is set only when
                // the CompareResult column exists for this file.
                if (row.Cells.Exists(secDat.Key + "|CompareResult"))
                {
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = A2LHandler.ResourceRelevantDifferent;
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 2;
                }
                break;
              case Compare.IrrelevantDifferent:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.BackColor = this.mSettings.ColorOfDifferences;
                }
                if (row.Cells.Exists("Label"))
                {
                  secDat.IrrRelDifferentCharacteristics.Add(row.Cells["Label"].Text);
                }
                if (row.Cells.Exists(secDat.Key + "|CompareResult"))
                {
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = A2LHandler.ResourceIrrelevantDifferent;
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 3;
                }
                break;
              // Missing covers the cases CompareValues reports when either cell object is null, or
              // when the master holds a characteristic while this file's cell does not.
              case Compare.Missing:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.BackColor = this.mSettings.ColorOfMissing;
                }
                if (row.Cells.Exists("Label"))
                {
                  secDat.MissingCharacteristics.Add(row.Cells["Label"].Text);
                }
                if (row.Cells.Exists(secDat.Key + "|CompareResult"))
                {
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = A2LHandler.ResourceMissing;
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 5;
                }
                break;
              // Added means this file has a characteristic where the master cell holds something
              // that is not a characteristic, such as DBNull.
              case Compare.Added:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.BackColor = this.mSettings.ColorOfAdded;
                }
                if (row.Cells.Exists("Label"))
                {
                  secDat.AddedCharacteristics.Add(row.Cells["Label"].Text);
                }
                if (row.Cells.Exists(secDat.Key + "|CompareResult"))
                {
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = A2LHandler.ResourceAdded;
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 4;
                }
                break;
              // Undefined marks value shapes FineComparison cannot compare, such as cuboids. The
              // cells keep their default colour, but the label is still collected and Status
              // becomes 0.
              case Compare.Undefined:
                foreach (DataSetColumn col in this.ColumnCollection)
                {
                  row.Cells[secDat.Key + "|" + col.Name].Appearance.ResetBackColor();
                }

                if (row.Cells.Exists("Label"))
                {
                  secDat.UndefinedCharacteristics.Add(row.Cells["Label"].Text);
                }
                if (row.Cells.Exists(secDat.Key + "|CompareResult"))
                {
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|CompareResult"] = A2LHandler.ResourceUndefined;
                  this.SourceTable.Rows[row.ListIndex][secDat.Key + "|Status"] = 0;
                }
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Refreshes every characteristic of the updated one's module that lies at the same address, so
    /// that each of them shows its current value and comparison. Each one found by name in
    /// SourceTable gets its Value column for the given file rewritten, its formatted value rebuilt,
    /// its row compared again and its display redrawn.
    /// </summary>
    private void CompareValuesOfRowsWithSameAddress(String key, Characteristic updatedCharacteristic)
    {
      ///Used to verify shared address characteristic.
      ///Verify if there are 2 or more characteristics with the same address in the file
      if (string.IsNullOrEmpty(key)) { return; }

      if (updatedCharacteristic == null) { return; }

      if (updatedCharacteristic.Module == null) { return; }

      // SharedAddresses maps an address to the characteristics stored there. An address with no
      // entry makes the method do nothing.
      if (updatedCharacteristic.Module.SharedAddresses.TryGetValue(updatedCharacteristic.Address, out List<Characteristic> sharedCharacteristics))
      {
        DataRow row;
        UltraGridRow uRow;

        foreach (Characteristic c in sharedCharacteristics)
        {
          // Rows.Find searches by the table's primary key, so the characteristic name must be that
          // key. Characteristics with no row in the table return null and are skipped.
          row = this.SourceTable.Rows.Find(c.Name);
          if (row != null)
          {
            // The DataRow's position in the table is taken as the grid's list index to reach the
            // matching grid row.
            uRow = this.uGridA2LData.Rows.GetRowWithListIndex(this.SourceTable.Rows.IndexOf(row));
            // Only the column of the file given by key is written. The other files' columns in
            // that row keep their values.
            row[key + "|" + "Value"] = c.Value;
            this.UpdateFormattedValue(uRow, key);
            // The whole row is compared again for all files after the new value and formatted
            // value are in place, and is then repainted.
            this.CompareValuesOfRow(uRow);

            uRow.Refresh(RefreshRow.RefreshDisplay, false);
          }
        }
      }
    }
    
    /// <summary>
    /// Screens the two cell values before the detailed check. Anything that is not a Characteristic
    /// counts as absent. Master absent and slave present gives Added, while master present and
    /// slave absent, or both absent, gives Missing. With two characteristics, two null values count
    /// as Equal and one null value as RelevantDifferent, so only two non-null values reach
    /// FineComparison. Example: a DBNull master cell with a slave characteristic returns Added, but
    /// a null master object returns Missing at the first check.
    /// </summary>
    private Compare CompareValues(Object master, Object slave, Boolean masterWithA2L, Boolean slaveWithA2L)
    {
      ///Used to verify if characteristic value is equal to another characteristic(master file).
      ///Verify if characteristic value is eqal to another characteristic(file).
      if (master == null || slave == null) { return Compare.Missing; }

      Characteristic masterCharacteristic = master as Characteristic;
      Characteristic slaveCharacteristic = slave as Characteristic;

      if (masterCharacteristic == null && slaveCharacteristic == null) { return Compare.Missing; }
      if (masterCharacteristic == null && slaveCharacteristic != null) { return Compare.Added; }
      if (masterCharacteristic != null && slaveCharacteristic == null) { return Compare.Missing; }
      if (masterCharacteristic.Value == null && slaveCharacteristic.Value == null) { return Compare.Equal; }
      if (masterCharacteristic.Value == null && slaveCharacteristic.Value != null) { return Compare.RelevantDifferent; }
      if (masterCharacteristic.Value != null && slaveCharacteristic.Value == null) { return Compare.RelevantDifferent; }

      return this.FineComparison(masterCharacteristic, slaveCharacteristic, masterWithA2L, slaveWithA2L);
    }

    /// <summary>
    /// Applies the checks enabled in mSettings in a fixed order: type, format, matrix dimensions,
    /// then per-type checks chosen by the slave's CharacteristicType. The first relevant difference
    /// or undefined case returns at once. Irrelevant differences in blocks, curves and maps are
    /// collected and reported only after all parts were checked. Anything that passes every check
    /// is Equal.
    /// </summary>
    private Compare FineComparison(Characteristic master, Characteristic slave, Boolean masterWithA2L, Boolean slaveWithA2L)
    {
      ///Used to verify 2 objects of characteristics of same file.
      ///Does the fine comparison 
      if (master == null || slave == null) { return Compare.Missing; }

      // Check of the characteristics type
      if (this.mSettings.CompareType && master.CharacteristicType != slave.CharacteristicType) { return Compare.RelevantDifferent; }

      // Check the format
      if (this.mSettings.CompareFormat)
      {
        // A null format and an empty format are treated as the same, so only differing text
        // counts.
        if ((master.Format ?? string.Empty) != (slave.Format ?? string.Empty))
        {
          if (master.Format != slave.Format) { return Compare.RelevantDifferent; }
        }
      }

      // Check of the matrix dimensions
      if (this.mSettings.CompareMatrixDim)
      {
        // One side having matrix dimensions and the other not is a relevant difference. Because &&
        // binds tighter than ||, the two halves are tested separately.
        if (master.MatrixDimension == null && slave.MatrixDimension != null || master.MatrixDimension != null && slave.MatrixDimension == null) { return Compare.RelevantDifferent; }
        if (master.MatrixDimension != null && slave.MatrixDimension != null)
        {
          // The number of values and each of the three dimensions must match. For example, 2 by 3
          // against 3 by 2 has equal counts but fails on XDimension.
          if (master.MatrixDimension.NumberOfValues != slave.MatrixDimension.NumberOfValues) { return Compare.RelevantDifferent; }
          if (master.MatrixDimension.XDimension != slave.MatrixDimension.XDimension) { return Compare.RelevantDifferent; }
          if (master.MatrixDimension.YDimension != slave.MatrixDimension.YDimension) { return Compare.RelevantDifferent; }
          if (master.MatrixDimension.ZDimension != slave.MatrixDimension.ZDimension) { return Compare.RelevantDifferent; }
        }
      }

      Boolean foundIrrelevantDifferences = false;

      // The switch uses the slave's type. When CompareType is off and the types differ, the
      // slave's type decides which checks run. Types with no case here end up as Equal.
      switch (slave.CharacteristicType)
      {
        case CharacteristicTypes.ASCII:
          {
            foundIrrelevantDifferences = false;

            // Check of the channel number
            if (this.mSettings.CompareNumber && master.Number != slave.Number)
            {
              return Compare.RelevantDifferent;
            }

            // Check of the ASCII characteristics unit
            if (this.mSettings.CompareUnit)
            {
              // Units are compared only when both are non-empty, so a blank unit on either side
              // never counts as a difference.
              String unit1 = master.GetUnit();
              String unit2 = slave.GetUnit();
              if (!string.IsNullOrEmpty(unit1) && !string.IsNullOrEmpty(unit2))
              {
                if (unit1 != unit2) { return Compare.RelevantDifferent; }
              }
            }

            // Check of the ASCII characteristics value
            if ((master.Value is String) && (slave.Value is String))
            {
              // NUL characters are stripped first, so "ABC" and "ABC" padded with NUL characters
              // compare equal.
              String masterValue = A2LHandler.GetValue((String)master.Value);
              String slaveValue = A2LHandler.GetValue((String)slave.Value);
              if (masterValue != slaveValue) { return Compare.RelevantDifferent; }
            }
            else
            {
              // An ASCII characteristic whose value is not a string on both sides cannot be
              // compared and is reported as Undefined.
              return Compare.Undefined;
            }
          }
          break;

        case CharacteristicTypes.Value:
          {
            foundIrrelevantDifferences = false;

            // Check of the unit
            if (this.mSettings.CompareUnit)
            {
              String unit1 = master.GetUnit();
              String unit2 = slave.GetUnit();
              if (!string.IsNullOrEmpty(unit1) && !string.IsNullOrEmpty(unit2))
              {
                if (unit1 != unit2) { return Compare.RelevantDifferent; }
              }
            }

            // Check of the value
            if (master.Value != null && slave.Value != null)
            {
              // Only doubles get the quantisation-aware comparison. The digit count comes from the
              // master's conversion, and the record layout's data type is passed when known so
              // that float data types skip the digit check.
              if (master.Value is Double && slave.Value is Double)
              {
                //Quantisation digits
                Int32 masterDigits;
                Boolean checkMasterDigits;
                // GetDeposit supplies the record layout. Without it or its FunctionValues, the
                // data type is unknown and the overload without a data type is used.
                RecordLayout deposit = master.GetDeposit();
                if (deposit != null && deposit.FunctionValues != null)
                {
                  checkMasterDigits = this.GetQuantisationDigits(master, out masterDigits, deposit.FunctionValues.DataType);
                }
                else
                {
                  checkMasterDigits = this.GetQuantisationDigits(master, out masterDigits);
                }

                Double physPValue;
                Double physPSlaveValue = (Double)slave.Value;
                // When only the master file has an A2L description, the slave value is taken to
                // raw through the master's conversion and back to physical. The slave value is
                // thereby expressed through the master's conversion before the comparison. With
                // Booleans, the single & gives the same result as &&.
                if ((!slaveWithA2L) & (masterWithA2L))
                {
                  CompuMethod conversion = master.GetConversion();
                  // Without a conversion or a record layout, the slave value is compared as read.
                  if ((conversion != null) && (deposit != null && deposit.FunctionValues != null))
                  {
                    physPValue = conversion.ToRaw((Double)slave.Value, A2LObject.IsDataTypeFloat(deposit.FunctionValues.DataType));
                    physPSlaveValue = conversion.ToPhysical(physPValue);
                  }
                }

                // CheckDoubleValues chooses between equal, relevant and irrelevant differences
                // from the two values, the formats and, when checkMasterDigits is true, the
                // quantisation digits. Any result other than Equal is returned as it is.
                Compare equal = this.CheckDoubleValues((Double)master.Value, physPSlaveValue, master.Format, slave.Format, checkMasterDigits, masterDigits);
                if (equal != Compare.Equal)
                {
                  return equal;
                }
              }
              else if ((master.Value is String) && (slave.Value is String))
              {
                String masterValue = A2LHandler.GetValue((String)master.Value);
                String slaveValue = A2LHandler.GetValue((String)slave.Value);
                // Strings that are empty after NUL removal are not compared, so an empty value on
                // either side counts as matching.
                if (!string.IsNullOrEmpty(masterValue) && !string.IsNullOrEmpty(slaveValue))
                {
                  if (masterValue != slaveValue) { return Compare.RelevantDifferent; }
                }
              }
              else if (master.Value?.GetType() != slave.Value?.GetType())
              {
                return Compare.RelevantDifferent;
              }
            }
            else
            {
              return Compare.Missing;
            }
          }
          break;

        case CharacteristicTypes.ValueBlock:
          {
            foundIrrelevantDifferences = false;

            // Check of the channel number
            if (this.mSettings.CompareNumber && master.Number != slave.Number)
            {
              return Compare.RelevantDifferent;
            }

            // Check of the values
            if ((master.Value != null) && (slave.Value != null))
            {
              // Both values must be arrays, and any other shape is Undefined. Double arrays are
              // tried first, then string arrays. Arrays of any other element type, or one double
              // array against a string array, end as Undefined.
              if (master.Value.GetType().IsArray && slave.Value.GetType().IsArray)
              {
                Double[] masterValues = master.Value as Double[];
                Double[] slaveValues = slave.Value as Double[];
                if (masterValues != null && slaveValues != null)
                {
                  // Arrays of different length differ relevantly before any element is looked at.
                  if (masterValues.Length != slaveValues.Length) { return Compare.RelevantDifferent; }

                  //Quantisation digits
                  Int32 derivativeDigits;
                  Boolean checkDerivative;
                  RecordLayout deposit;
                  deposit = master.GetDeposit();
                  if (deposit != null && deposit.FunctionValues != null)
                  {
                    checkDerivative = this.GetQuantisationDigits(master, out derivativeDigits, deposit.FunctionValues.DataType);
                  }
                  else
                  {
                    checkDerivative = this.GetQuantisationDigits(master, out derivativeDigits);
                  }

                  Double physPValue;
                  Double physPSlaveValue = double.NaN;
                  // Elements are compared by position. The first relevant or undefined element
                  // ends the loop, while irrelevant ones only set the flag. Example: if
                  // CheckDoubleValues finds just the second of two elements irrelevantly
                  // different, the loop finishes and IrrelevantDifferent is returned.
                  for (Int32 index = 0; index < masterValues.Length; index++)
                  {
                    physPSlaveValue = slaveValues[index];
                    // The conversion round trip is applied per element, as for single values, and
                    // only when the slave file has no A2L description but the master does.
                    if ((!slaveWithA2L) & (masterWithA2L))
                    {
                      CompuMethod conversion = master.GetConversion();
                      if ((conversion != null) && (deposit != null && deposit.FunctionValues != null))
                      {
                        physPValue = conversion.ToRaw(slaveValues[index], A2LObject.IsDataTypeFloat(deposit.FunctionValues.DataType));
                        physPSlaveValue = conversion.ToPhysical(physPValue);
                      }
                    }
                    Compare equal = this.CheckDoubleValues(masterValues[index], physPSlaveValue, master.Format, slave.Format, checkDerivative, derivativeDigits);
                    if (equal == Compare.RelevantDifferent || equal == Compare.Undefined)
                    {
                      return equal;
                    }
                    else if (equal == Compare.IrrelevantDifferent)
                    {
                      foundIrrelevantDifferences = true;
                    }
                  }

                  if (foundIrrelevantDifferences)
                  {
                    return Compare.IrrelevantDifferent;
                  }
                }
                else
                {
                  String[] masterStrings = master.Value as String[];
                  String[] slaveStrings = slave.Value as String[];
                  if (masterStrings != null && slaveStrings != null)
                  {
                    if (masterStrings.Length != slaveStrings.Length) { return Compare.RelevantDifferent; }

                    // String elements are compared after NUL removal, skipping positions where
                    // either side is empty.
                    for (Int32 index = 0; index < masterStrings.Length; index++)
                    {
                      String masterValue = A2LHandler.GetValue(masterStrings[index]);
                      String slaveValue = A2LHandler.GetValue(slaveStrings[index]);
                      if (!string.IsNullOrEmpty(masterValue) && !string.IsNullOrEmpty(slaveValue))
                      {
                        if (masterValue != slaveValue) { return Compare.RelevantDifferent; }
                      }
                    }
                  }
                  else
                  {
                    return Compare.Undefined;
                  }
                }
              }
              else
              {
                return Compare.Undefined;
              }
            }
          }
          break;

        case CharacteristicTypes.Curve:
          {
            foundIrrelevantDifferences = false;

            // With CompareInputQuantity on, an axis description on only one side is a relevant
            // difference. When both sides have one, input quantities are compared by name, and a
            // missing input quantity on either side is not treated as a difference.
            if (this.mSettings.CompareInputQuantity)
            {
              if ((master.XAxisDescription == null) != (slave.XAxisDescription == null))
              {
                return Compare.RelevantDifferent;
              }
              else if ((master.XAxisDescription != null && slave.XAxisDescription != null) &&
                       (master.XAxisDescription.GetInputQuantity() != null && slave.XAxisDescription.GetInputQuantity() != null) &&
                       (master.XAxisDescription.GetInputQuantity().Name != slave.XAxisDescription.GetInputQuantity().Name))
              {
                return Compare.RelevantDifferent;
              }
            }

            // Check of the unit
            if (this.mSettings.CompareUnit)
            {
              String unit1 = master.GetXAxisUnit();
              String unit2 = slave.GetXAxisUnit();
              if (!string.IsNullOrEmpty(unit1) && !string.IsNullOrEmpty(unit2))
              {
                if (unit1 != unit2) { return Compare.RelevantDifferent; }
              }
            }

            // Axis values are compared before the curve's own values. A relevant or undefined
            // result from either ends the comparison, while irrelevant results are merged into one
            // IrrelevantDifferent.
            Compare checkAxesValues = this.CompareAxesValues(master, slave, false, masterWithA2L, slaveWithA2L);
            if (checkAxesValues == Compare.RelevantDifferent || checkAxesValues == Compare.Undefined)
            {
              return checkAxesValues;
            }
            else if (checkAxesValues == Compare.IrrelevantDifferent)
            {
              foundIrrelevantDifferences = true;
            }

            Compare checkCurveMapValues = this.CompareCharacteristicValues(master, slave, masterWithA2L, slaveWithA2L);
            if (checkCurveMapValues == Compare.RelevantDifferent || checkCurveMapValues == Compare.Undefined)
            {
              return checkCurveMapValues;
            }
            else if (checkCurveMapValues == Compare.IrrelevantDifferent)
            {
              foundIrrelevantDifferences = true;
            }

            if (foundIrrelevantDifferences)
            {
              return Compare.IrrelevantDifferent;
            }
          }
          break;

        case CharacteristicTypes.Map:
          {
            foundIrrelevantDifferences = false;

            // Maps apply the same input-quantity rule as curves to both the X and the Y axis
            // description.
            if (this.mSettings.CompareInputQuantity)
            {
              if ((master.XAxisDescription == null) != (slave.XAxisDescription == null))
              {
                return Compare.RelevantDifferent;
              }
              else if ((master.XAxisDescription != null && slave.XAxisDescription != null) &&
                       (master.XAxisDescription.GetInputQuantity() != null && slave.XAxisDescription.GetInputQuantity() != null) &&
                       (master.XAxisDescription.GetInputQuantity().Name != slave.XAxisDescription.GetInputQuantity().Name))
              {
                return Compare.RelevantDifferent;
              }

              if ((master.YAxisDescription == null) != (slave.YAxisDescription == null))
              {
                return Compare.RelevantDifferent;
              }
              else if ((master.YAxisDescription != null && slave.YAxisDescription != null) &&
                       (master.YAxisDescription.GetInputQuantity() != null && slave.YAxisDescription.GetInputQuantity() != null) &&
                       (master.YAxisDescription.GetInputQuantity().Name != slave.YAxisDescription.GetInputQuantity().Name))
              {
                return Compare.RelevantDifferent;
              }
            }

            // Check of the unit
            if (this.mSettings.CompareUnit)
            {
              String unit1 = master.GetXAxisUnit();
              String unit2 = slave.GetXAxisUnit();
              if (!string.IsNullOrEmpty(unit1) && !string.IsNullOrEmpty(unit2))
              {
                if (unit1 != unit2) { return Compare.RelevantDifferent; }
              }

              unit1 = master.GetYAxisUnit();
              unit2 = slave.GetYAxisUnit();
              if (!string.IsNullOrEmpty(unit1) && !string.IsNullOrEmpty(unit2))
              {
                if (unit1 != unit2) { return Compare.RelevantDifferent; }
              }
            }

            // Maps pass true where curves pass false as the third argument. The axis and value
            // results are combined in the same way as for curves.
            Compare checkAxesValues = this.CompareAxesValues(master, slave, true, masterWithA2L, slaveWithA2L);
            if (checkAxesValues == Compare.RelevantDifferent || checkAxesValues == Compare.Undefined)
            {
              return checkAxesValues;
            }
            else if (checkAxesValues == Compare.IrrelevantDifferent)
            {
              foundIrrelevantDifferences = true;
            }

            Compare compareMapValues = this.CompareCharacteristicValues(master, slave, masterWithA2L, slaveWithA2L);
            if (compareMapValues == Compare.RelevantDifferent || compareMapValues == Compare.Undefined)
            {
              return compareMapValues;
            }
            else if (compareMapValues == Compare.IrrelevantDifferent)
            {
              foundIrrelevantDifferences = true;
            }

            if (foundIrrelevantDifferences)
            {
              return Compare.IrrelevantDifferent;
            }
          }
          break;

        case CharacteristicTypes.Cuboid:
          // Cuboids are not compared and always report Undefined.
          return Compare.Undefined;
      }

      return Compare.Equal;
    }

    /// <summary>
    /// Each of the four wrapper overloads sets quantDigits to Int32.MinValue and returns false on a
    /// null characteristic or axis; otherwise it passes that object's conversion on. The axis flag
    /// only changes the wording of the warning. The overloads that take a data type skip the digit
    /// count for float data types.
    /// </summary>
    private Boolean GetQuantisationDigits(Characteristic characteristic, out Int32 quantDigits)
    {
      quantDigits = Int32.MinValue;
      if (characteristic == null) { return false; }
      return this.GetQuantisationDigits(characteristic.GetConversion(), characteristic.Name, false, out quantDigits);
    }
    private Boolean GetQuantisationDigits(Characteristic characteristic, out Int32 quantDigits, DataTypes dataType)
    {
      quantDigits = Int32.MinValue;
      if (characteristic == null) { return false; }
      return this.GetQuantisationDigits(characteristic.GetConversion(), characteristic.Name, false, out quantDigits, dataType);
    }

    private Boolean GetQuantisationDigits(AxisDescription axis, String charaName, out Int32 quantDigits)
    {
      quantDigits = Int32.MinValue;
      if (axis == null) { return false; }
      return this.GetQuantisationDigits(axis.GetConversion(), charaName, true, out quantDigits);
    }
    private Boolean GetQuantisationDigits(AxisDescription axis, String charaName, out Int32 quantDigits, DataTypes dataType)
    {
      quantDigits = Int32.MinValue;
      if (axis == null) { return false; }
      return this.GetQuantisationDigits(axis.GetConversion(), charaName, true, out quantDigits, dataType);
    }

    /// <summary>
    /// Derives the number of decimal digits from the conversion's quantisation by formatting it in
    /// the current culture and counting the characters after the decimal separator. Example: 0.01
    /// formats as "0.01" with the separator at index 1, giving 4 - 1 - 1 = 2 digits, while 5 has no
    /// separator and gives 0. A null conversion or a NaN quantisation logs a warning and returns
    /// false. A TableVerbal conversion returns false without a log entry.
    /// </summary>
    private Boolean GetQuantisationDigits(CompuMethod conversion, String charaName, Boolean axis, out Int32 quantDigits)
    {
      quantDigits = Int32.MinValue;
      if (conversion == null)
      {
        WriteLogLine(String.Format("No conversion for the {0}characteristic {1} found, so there's no distinction of differences.",
                                    axis ? "axis of " : null, charaName), PrioLevel.Warning);
        return false;
      }
      if (conversion.ConversionType == ConversionTypes.TableVerbal)
      {
        return false;
      }

      Double quantisation = conversion.Quantisation;
      if (!double.IsNaN(quantisation))
      {
        // Formatting and searching both use the current culture, so the separator searched for is
        // the one the number was written with.
        String quantString = quantisation.ToString(CultureInfo.CurrentCulture);
        Int32 decSepIndex = quantString.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        if (decSepIndex == -1)
        {
          quantDigits = 0;
        }
        else
        {
          quantDigits = quantString.Length - decSepIndex - 1;
        }
        return true;
      }
      else
      {
        WriteLogLine(String.Format("No quantisation for the {0}characteristic {1} found, so there's no distinction of differences.",
                                    axis ? "axis of " : null, charaName), PrioLevel.Warning);
      }

      return false;
    }
    private Boolean GetQuantisationDigits(CompuMethod conversion, String charaName, Boolean axis, out Int32 quantDigits, DataTypes dataType)
    {
      quantDigits = Int32.MinValue;
      // Float data types return false before the conversion is looked at, so their values are
      // compared without a digit count and no warning is logged.
      if (A2LObject.IsDataTypeFloat(dataType)) { return false; }
      return this.GetQuantisationDigits(conversion, charaName, axis, out quantDigits);
    }

    /// <summary>
    /// Linear search by key. It returns null for a null or empty key or when no data set matches,
    /// and the first match if keys repeat.
    /// </summary>
    private XDataSet GetDataSetByKey(String key)
    {
      if (string.IsNullOrEmpty(key)) { return null; }
      foreach (XDataSet dat in this.DataSets)
      {
        if (dat.Key == key) { return dat; }
      }
      return null;
    }

    /// <summary>
    /// Collects, in grid order, the characteristics that file xDat holds in the rows passing the
    /// grid filter, leaving out group-by rows. Returns null when the grid has no rows or none pass
    /// the filter, and otherwise a list that can still be empty.
    /// </summary>
    private List<Characteristic> GetFilteredCharacteristics(XDataSet xDat)
    {
      if (this.uGridA2LData.Rows.Count == 0 || this.uGridA2LData.Rows.FilteredInRowCount == 0)
      {
        return null;
      }

      List<Characteristic> refCharacteristics = new List<Characteristic>();

      UltraGridRow[] filteredRows = this.uGridA2LData.Rows.GetFilteredInNonGroupByRows();
      foreach (UltraGridRow row in filteredRows)
      {
        // Rows are skipped when they are hidden or have no Characteristic column for this file.
        // Rows whose cell holds no characteristic, such as a DBNull, are skipped as well.
        if (!row.Hidden && row.Cells.Exists(xDat.Key + "|" + "Characteristic") && row.Cells[xDat.Key + "|" + "Characteristic"].Value is Characteristic characteristic)
        {
          refCharacteristics.Add(characteristic);
        }
      }

      return refCharacteristics;
    }

    /// <summary>
    /// Removes every NUL character, so "AB" followed by two NULs becomes "AB". Null and empty input
    /// give an empty string.
    /// </summary>
    private static String GetValue(string charaValue)
    {
      if (string.IsNullOrEmpty(charaValue)) { return string.Empty; }

      return charaValue.Replace("\0", string.Empty);
    }

    public static String GetValue(Double charaValue, String charaFormat)
    {
      if (A2LObject.TryGetDecimalPlaces(charaFormat, out Int32 decPlaces))
      {
        return A2LHandlerHelper.ToDouble(charaValue, decPlaces);
      }
      return charaValue.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Returns true and shows a message through CustomMessageBox.ShowAsync when a data set with
    /// compareKey is already in DataSets. A null or empty key, or an empty DataSets list, returns
    /// false without a lookup.
    /// </summary>
    private Boolean IsModulAlreadyLoaded(String compareKey)
    {
      if (string.IsNullOrEmpty(compareKey)) { return false; }

      if (this.DataSets.Count == 0) { return false; }

      XDataSet xDat = this.GetDataSetByKey(compareKey);
      if (xDat != null)
      {
        CustomMessageBox.ShowAsync(WindowTypes.A2L, HeaderImages.None, "File already loaded!", string.Empty, false, false);

        return true;
      }

      return false;
    }
    
    /// <summary>
    /// Restores the dock manager layout stored as XML text in mSettings.ControlLayout. It does
    /// nothing when there is no dock manager, no settings or no stored layout.
    /// </summary>
    private void LoadUltraDockManagerLayoutFromString()
    {
      if (this.uDockMan == null) { return; }
      if (this.mSettings == null) { return; }
      if (string.IsNullOrEmpty(this.mSettings.ControlLayout)) { return; }

      // The stored text is turned into ASCII bytes so that LoadFromXML can read it from a memory
      // stream, which is disposed once loading ends.
      Byte[] controlLayoutByteArray = Encoding.ASCII.GetBytes(this.mSettings.ControlLayout);
      using (Stream mem = new MemoryStream(controlLayoutByteArray))
      {
        this.uDockMan.LoadFromXML(mem);
      }

      // After loading, the pane at index 1 is reopened and closing is disabled for dock area 1,
      // whatever the saved layout said. Both collections need at least two entries at this point.
      this.uDockMan.ControlPanes[1].Closed = false;
      this.uDockMan.DockAreas[1].DefaultPaneSettings.AllowClose = DefaultableBoolean.False;
    }

    /// <summary>
    /// Appends the default per-file columns. Each name is later joined with a data set key as
    /// Key|Name to address grid cells, which CompareValuesOfRow does when it colours every column
    /// of a file. The list is created when null and is otherwise appended to.
    /// </summary>
    private void MakeDefaultColumns()
    {
      if (this.ColumnCollection == null)
      {
        this.ColumnCollection = new List<DataSetColumn>();
      }

      // The last flag of most columns comes from the matching mSettings entry and falls back to a
      // fixed default when mSettings is null. Of the three value columns, the flag is set only for
      // the one chosen by CompareValueBase, with Value as the default.
      this.ColumnCollection.Add(new DataSetColumn("CompareResult", typeof(Bitmap), true, true) { DisplayName = "Compare Result" });
      this.ColumnCollection.Add(new DataSetColumn("Value", typeof(String), false, (this.mSettings != null ? this.mSettings.CompareValueBase == CompareValue.Value : true)));
      this.ColumnCollection.Add(new DataSetColumn("FormattedValue", typeof(String), true, (this.mSettings != null ? this.mSettings.CompareValueBase == CompareValue.FormattedValue : false)) { DisplayName = "Formatted Value" });
      this.ColumnCollection.Add(new DataSetColumn("CustomFormattedValue", typeof(String), true, (this.mSettings != null ? this.mSettings.CompareValueBase == CompareValue.CustomFormattedValue : false)) { DisplayName = "Formatted Value" });
      this.ColumnCollection.Add(new DataSetColumn("Format", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnFormat : false)));
      this.ColumnCollection.Add(new DataSetColumn("CharacteristicType", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnType : false)) { DisplayName = "Type" });
      this.ColumnCollection.Add(new DataSetColumn("Address", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnAddress : false)));
      this.ColumnCollection.Add(new DataSetColumn("Conversion", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnConversion : false)));
      this.ColumnCollection.Add(new DataSetColumn("ReadOnly", typeof(Boolean), false, "false", (this.mSettings != null ? this.mSettings.ShowColumnReadOnly : false)));
      this.ColumnCollection.Add(new DataSetColumn("Unit", typeof(String), true, (this.mSettings != null ? this.mSettings.ShowColumnUnit : true)));
      // The Characteristic column holds the characteristic object itself, which the comparison
      // methods read back from the grid cells.
      this.ColumnCollection.Add(new DataSetColumn("Characteristic", typeof(Characteristic), true));
      this.ColumnCollection.Add(new DataSetColumn("MaxDiff", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnMaxDiff : false)));
      this.ColumnCollection.Add(new DataSetColumn("UpperLimit", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnUpperLimit : false)));
      this.ColumnCollection.Add(new DataSetColumn("LowerLimit", typeof(String), false, (this.mSettings != null ? this.mSettings.ShowColumnLowerLimit : false)));
      this.ColumnCollection.Add(new DataSetColumn("IsFunction", typeof(Boolean), true, false));
      this.ColumnCollection.Add(new DataSetColumn("Functions", typeof(String), true, false));
      this.ColumnCollection.Add(new DataSetColumn("IsGroup", typeof(Boolean), true, false));
      this.ColumnCollection.Add(new DataSetColumn("Groups", typeof(String), true, false));
      // Status receives the numbers CompareValuesOfRow writes for each comparison outcome.
      this.ColumnCollection.Add(new DataSetColumn("Status", typeof(Compare), true, false));
    }
    #endregion
  }
}
