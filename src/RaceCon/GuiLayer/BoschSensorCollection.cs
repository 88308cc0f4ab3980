/*
 * Three comparers order sensors by BNumber and sensor families and categories by Name, each
 * returning that member's own CompareTo result.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.GuiLayer
{
   internal sealed class BoschSensorComparer : IComparer<IxdalinSensor>
   {
      public int Compare(IxdalinSensor x, IxdalinSensor y)
      {
          // Both arguments must be non-null, because each one is dereferenced.
          return x.BNumber.CompareTo(y.BNumber);
      }
   }

   internal sealed class BoschSensorFamilyComparer : IComparer<IxdalinSensorFamily>
   {
      public int Compare(IxdalinSensorFamily x, IxdalinSensorFamily y)
      {
         return x.Name.CompareTo(y.Name);
      }
   }

   internal sealed class BoschSensorCategoryComparer : IComparer<IxdalinSensorCategory>
   {
      public int Compare(IxdalinSensorCategory x, IxdalinSensorCategory y)
      {
         return x.Name.CompareTo(y.Name);
      }
   }
}
