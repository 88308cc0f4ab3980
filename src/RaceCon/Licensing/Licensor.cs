/*
 * Enumerates licensing states with fixed numeric values, plus two options for which file filters
 * to include.
 */
namespace RaceCon.Licensing
{
   public enum LicensingState
   {
      LicenseExpired = 0,
      LicenseCountStartsExceeded = 1,
      LicenseInvalid = 2,
      LicenseValid = 3,
      StandardLicenseInUse = 4
   }

   public enum FilterIncludes
   {
      DefaultFilters,
      AddAllSupportedFilesFilter
   }
}
