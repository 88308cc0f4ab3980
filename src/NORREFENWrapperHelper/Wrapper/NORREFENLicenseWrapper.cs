using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using RaceCon.Common;

namespace NORREFENWrapperHelper.Wrapper
{
    /// <summary>
    /// Runs the licence check through the native helper and holds the seed and the expected answer
    /// for this process. Instances come only from GetLicenseWrapper, because the constructor is
    /// private.
    /// </summary>
    public class NORREFENLicenseWrapper
    {
        #region private Fields

        //uint64 Return Value from dll will be stored in result
        private ulong result;

        //qword Seed to generate the result
        private readonly ulong qwSeed;

        //single instance of the wrapper
        private static NORREFENLicenseWrapper _wrapper;
        #endregion

        #region dll Import

        /// <summary>
        /// License Check for Ixdalin Tools based on NORREFEN Runtime.
        /// </summary>
        /// <param name="toolPath">Path to the tool e.g. C:\IxdalinEDC17</param>
        /// <param name="appExeName">Name of the Tool e.g. EdcAdapt.exe</param>
        /// <param name="pngName">Name of the Ixdalin Png File if present in tool dir e.g. IxdalinCarOnlineE3.png</param>
        /// <param name="appGuid">GUID of the Tool.</param>
        /// <param name="displayDlg">Flag to enable/disable display of EPK Dialog from NORREFEN Client</param>
        /// <param name="seed">Qword Seed that generate the result e.g. 98557879125446143</param>
        /// <param name="date">Tool Build Date should be in format of yyyy-MM-dd. e.g 2015-01-10"</param>
        /// <param name="quickCheck">If set to TRUE only a UCC Request message to the License Server is done.</param>
        /// <param name="optionalParam">Set of Optional Parameters that can be passed to NorreFen e.g. "EcuIdDemand: ECU-ID"</param>
        /// <returns>uint64 value which should be same as result calculated by the TOOL.</returns>
        [DllImport("IxdalinNORREFENHelper.dll", CallingConvention = CallingConvention.Cdecl)]
        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        public static extern ulong CheckIxdalinLicenseWithProductDate(string toolPath, string appExeName, string pngName, string appGuid, bool displayDlg, ulong seed, string date, bool quickCheck, string optionalParam);

        /// <summary>
        /// Forces the License sesrver check and enables new features based on Availability
        /// </summary>
        /// <param name="toolPath">Path to the tool e.g. C:\IxdalinEDC17</param>
        /// <param name="appExeName">Name of the Tool e.g. EdcAdapt.exe</param>
        /// <param name="pngName">Name of the Ixdalin Png File if present in tool dir e.g. IxdalinCarOnlineE3.png</param>
        /// <param name="appGuid">GUID of the Tool.</param>
        /// <param name="param">Set of Optional Parameters that can be passed to NorreFen e.g. "EcuIdDemand: ECU-ID"</param>
        [DllImport("IxdalinNORREFENHelper.dll", CallingConvention = CallingConvention.Cdecl)]
        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        public static extern void ForceIxdalinLicenseUpdate(string toolPath, string appExeName, string pngName, string appGuid, string param);

        /// <summary>
        /// Returns the optional Parameter String if there is one
        /// </summary>
        /// <param name="seed">Qword Seed that generate the result e.g. 98557879125446143</param>
        /// <param name="param">Out: Parameter String</param>
        /// <returns>1 if succeeded</returns>
        [DllImport("IxdalinNORREFENHelper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        public static extern long GetLicenseParamsIxdalinTool(ulong seed, [MarshalAs(UnmanagedType.AnsiBStr)] out string param);
        #endregion

        /// <summary>
        /// Creates the wrapper on the first call and returns the same one afterwards, so the seed
        /// and the expected result stay fixed for the whole process.
        /// </summary>
        public static NORREFENLicenseWrapper GetLicenseWrapper()    
        {
            if (_wrapper == null)
            {
             using (var random1 = RandomNumberGenerator.Create())
             {
              // Builds the seed from four random non-negative ints. The first fills bits 0-30, the
              // next two are cut to 16 bits and placed at bits 16-31 and 32-47, and the last is
              // ORed into bits 0-15. Bits 48-63 are always zero.
              ulong value = (((ulong)NextSecureInt(random1)) | ((((ulong)NextSecureInt(random1)) & 0xFFFF) << (1 * 16)) | ((((ulong)NextSecureInt(random1)) & 0xFFFF) << (2 * 16)) | (((ulong)NextSecureInt(random1)) & 0xFFFF));
              _wrapper = new NORREFENLicenseWrapper(value);
             }
            }
            return _wrapper;
        }

        private static int NextSecureInt(RandomNumberGenerator generator)
        {
            byte[] buffer = new byte[4];
            generator.GetBytes(buffer);
            // Clearing the sign bit keeps the value in 0..int.MaxValue, so the later casts to
            // ulong never sign-extend.
            return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        }

        #region Constructor
        HashSet<string> exeversioncheck = new HashSet<string>
        {
            "DARAB.exe",
            "darab.exe",
            "racecon.exe",
            "RaceCon.exe"
        };

        private NORREFENLicenseWrapper(ulong qwSeed)
        {
            this.qwSeed = qwSeed;

            // The seed is rotated right by 18 (18 + 46 = 64), then KEY1 is added with wraparound,
            // then the sum is XORed with KEY2, because + binds tighter than ^. Example: a seed of
            // 1 rotates to 2^46 before the key steps.
            this.result = ((qwSeed >> IxdalinLicenseCodes.PTBOSCH_SHIFTR) | (qwSeed << IxdalinLicenseCodes.PTBOSCH_SHIFTL))
                + IxdalinLicenseCodes.PTBOSCH_KEY1 ^ IxdalinLicenseCodes.PTBOSCH_KEY2;
        }
        #endregion
        
        #region PublicProperty

        /// <summary>
        /// Null until CheckLicenseStatus has queried the parameters.
        /// </summary>
        public string GetLicenseParams { get { return licenseParams; } }

        private string licenseParams;
        #endregion
        /// <summary>
        /// License check for Ixdalin Tools based on NORREFEN Runtime.
        /// </summary>
        /// <param name="toolPath">Path to the tool e.g. C:\IxdalinEDC17</param>
        /// <param name="appExeName">Name of the Tool e.g. EdcAdapt.exe</param>
        /// <param name="pngName">Name of the Ixdalin Png File if present in tool dir e.g. IxdalinCarOnlineE3.png</param>
        /// <param name="appGuid">GUID of the Tool.</param>
        /// <param name="displayDlg">Flag to enable/disable display of EPK Dialog from NORREFEN Client</param>
        /// <param name="quickCheck">If set to TRUE only a UCC Request message to the License Server is done.</param>
        /// <param name="optionalParam">Set of Optional Parameters that can be passed to NorreFen e.g. "EcuIdDemand: ECU-ID"</param>
        public bool CheckLicenseStatus(string toolPath, string appExeName, string pngName, string appGuid, bool displayDlg, bool quickCheck, string optionalParam)
        {
            bool isValid = false;
            try
            {
                ulong returnValue = CheckLicenseSafely(toolPath, appExeName, pngName, appGuid, displayDlg, quickCheck, optionalParam);
                // Only an exact match with the expected value counts as valid. The parameters are
                // fetched in both branches, so GetLicenseParams is filled either way.
                if (returnValue != result)
                {
                    //Query the Availablity
                    GetLicenseParamsIxdalinTool(qwSeed, out this.licenseParams);
                    isValid = false;
                }
                else
                {
                    //Query the Availablity
                    GetLicenseParamsIxdalinTool(qwSeed, out this.licenseParams);
                    isValid = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown by CheckLicenseSafely, is logged and
                // reported as invalid instead of being thrown.
                RcLogger.Error(this, "An error occurred while checking license status (NORREFENLicenseWrapper)", ex);
                isValid = false;
            }
            return isValid;
        }

        private DateTime GetBuildDate(string filePath)
        {
            if (!File.Exists(filePath)) return DateTime.MinValue;

            // Only the first 2048 bytes are read. If e_lfanew + 12 exceeds 2048, ToInt32 throws.
            byte[] buffer = new byte[2048];
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                file.Read(buffer, 0, buffer.Length);
            // Offset 60 of the DOS header holds e_lfanew. The file header's TimeDateStamp sits 8
            // bytes after it: a 4-byte signature, a 2-byte machine field and a 2-byte section
            // count.
            int e_lfanew = BitConverter.ToInt32(buffer, 60); // RtlImageNtHeader
            int TimeDateStamp = BitConverter.ToInt32(buffer, e_lfanew + 8); // TimeDateStamp

            // Convert the timestamp to a DateTime object (UTC)
            DateTime buildDate1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(TimeDateStamp); // IMAGE_NT_HEADERS.FileHeader.TimeDateStamp
            // The stamp counts seconds since 1970 UTC, so converting to local time can shift the
            // calendar day that is passed on as yyyy-MM-dd.
            var localbuildDate1 = buildDate1.ToLocalTime();
            return localbuildDate1;
        }
        public ulong CheckLicenseSafely(string toolPath, string appExeName, string pngName, string appGuid, bool displayDlg, bool quickCheck, string optionalParam)
        {
            int maxRetries = 3;
            // With the dialog shown the wait is 240000 ms (4 minutes); otherwise it is 5000 ms.
            int displayDlgTimeoutInMilliseconds = (displayDlg == true) ? 240000 : 5000; // 5 seconds timeout

            // This local shadows the field result, which holds the expected answer. It stays 0
            // unless a call succeeds.
            ulong result = 0;
            // Retry logic, can also be done using a library like Polly
            for (int retry = 0; retry < maxRetries; retry++)
            {
                try
                {
                    string maintenanceDate = "2015-01-01";
                    string exefilePath = Path.Combine(toolPath, appExeName);
                    // Only a listed executable that exists on disk gets its PE build date; any
                    // other name sends the fixed default date.
                    if (exeversioncheck.Contains(appExeName.ToLower()) && File.Exists(exefilePath))
                    {
                        var samplefilebuilddate = GetBuildDate(exefilePath);
                        maintenanceDate = samplefilebuilddate.ToString("yyyy-MM-dd");
                    }
                    // Returns on the first answer; only a timeout leads to another try.
                    result = CheckLicensefromExternalDll(toolPath, appExeName, pngName, appGuid, displayDlg, quickCheck, optionalParam, displayDlgTimeoutInMilliseconds, maintenanceDate); return result;
                }
                catch (TimeoutException)
                {
                    // Handle timeout after retries fail
                    RcLogger.Error(this, "Timeout occurred. Retrying...");
                    // Waits one second between tries, with at most three tries in total.
                    Thread.Sleep(1000); // Wait before the next retry
                    continue;
                }
                catch (Exception ex)
                {
                    // Handle other exceptions if needed
                    RcLogger.Error(this, "An error occurred: " + ex.Message, ex);
                    // Any error other than a timeout is rethrown at once, without further tries.
                    throw;
                }
            }

            RcLogger.Error(this, "All retries failed. Handling the error...");
            // After three timeouts this returns 0, which passes the check only if the expected
            // answer is also 0.
            return result;
        }
        private ulong CheckLicensefromExternalDll(string toolPath, string appExeName, string pngName, string appGuid, bool displayDlg, bool quickCheck, string optionalParam, int timeoutInMilliseconds, string maintenanceDate)
        {
            // The native call runs on a pool thread so that it can be timed out. When Wait returns
            // false the call keeps running, and a retry starts another one.
            var task = Task.Run(() => CheckIxdalinLicenseWithProductDate(toolPath, appExeName, pngName, appGuid, displayDlg, this.qwSeed, maintenanceDate, quickCheck, optionalParam));
            if (task.Wait(timeoutInMilliseconds))
            {
                // Result rethrows a failure from the native call wrapped in an AggregateException,
                // which CheckLicenseSafely treats as a non-timeout error.
                return task.Result;
            }

            throw new TimeoutException("Timeout occurred while calling the C++ DLL method");
        }

        public void ForceIxdalinLicenseUpdateFromManager(string toolPath, string appExeName, string pngName, string appGuid, string optionalParam)
        {
            try
            {
                ForceIxdalinLicenseUpdate(toolPath, appExeName, pngName, appGuid, optionalParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
