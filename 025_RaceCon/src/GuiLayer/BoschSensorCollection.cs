using System;
using System.Collections.Generic;

namespace RaceCon.GuiLayer
{
   internal sealed class BoschSensorComparer : IComparer<BoschSensor>
   {
      public int Compare(BoschSensor x, BoschSensor y)
      {
          // Ascending by BNumber; a null argument throws.
          return x.BNumber.CompareTo(y.BNumber);
      }
   }

   internal sealed class BoschSensorFamilyComparer : IComparer<BoschSensorFamily>
   {
      public int Compare(BoschSensorFamily x, BoschSensorFamily y)
      {
         // Uses the culture-sensitive string CompareTo; a null Name or argument throws.
         return x.Name.CompareTo(y.Name);
      }
   }

   internal sealed class BoschSensorCategoryComparer : IComparer<BoschSensorCategory>
   {
      public int Compare(BoschSensorCategory x, BoschSensorCategory y)
      {
         return x.Name.CompareTo(y.Name);
      }
   }
}
