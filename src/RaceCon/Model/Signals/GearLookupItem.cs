/*
 * Maps an integer input value to a single output character, with a list type whose Clone builds
 * new items with the same values.
 */
using System.Collections.Generic;

namespace RaceCon.Model.Signals 
{
   public sealed class GearLookupItem
   {
      public GearLookupItem() { }
      
      public GearLookupItem(string inValue, char outValue)
      {
         int inVal;
         // If the string does not parse, TryParse leaves 0, so "x" gives an input value of 0.
         int.TryParse(inValue, out inVal);
         InValue = inVal;
         OutValue = outValue;
      }
      public GearLookupItem(int inValue, char outValue)
      {
         InValue = inValue;
         OutValue = outValue;
      }

      public int InValue { get; set; }
      public char OutValue { get; set; }
   }

   public sealed class GearLookupItemList : List<GearLookupItem>, System.ICloneable
   {
      /// <summary>
      /// Each item is recreated with the same values, so editing the clone leaves the original
      /// list's items unchanged.
      /// </summary>
      public object Clone()
      {
         var target = new GearLookupItemList();
         for (int i = 0; i < this.Count; ++i)
         {
            target.Add(new GearLookupItem(base[i].InValue, base[i].OutValue));
         }
         return target;
      }
   }
}
