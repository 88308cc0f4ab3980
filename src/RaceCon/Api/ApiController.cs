/*
 * Starts and stops a local API server from a polled idle handler. The server runs only while the
 * EnableAPI setting is on, the license grants the "API" parameter, and this process holds a
 * machine-wide named mutex, so only one process hosts the server at a time. While a server exists,
 * OnIdle only watches for the setting being switched off and then tears everything down through
 * Dispose. While none exists, each failed attempt pushes the next try five seconds out, and errors
 * are logged once per distinct message.
 */
using System;
using NORREFENWrapperHelper.Wrapper;
using RaceCon.Api.CharacteristicService;
using RaceCon.Api.MeasurementService;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using App.Properties;
using System.Threading;

namespace RaceCon.Api
{
    public class ApiController : IDisposable
    {
        public ApiController(IMainView MainView)
        {
            mainView = MainView;
            // MinValue means the very first OnIdle call is never held back by the retry delay.
            RetryTime = DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Each step swallows its own exception so the later steps still run. All state is reset,
        /// including RetryTime and LastError, so OnIdle can start again at once and a repeated
        /// error is logged again; Licensed is deliberately kept.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Server?.Dispose();
            }
            catch
            {
            }

            // ReleaseMutex is only attempted when this instance acquired the mutex; calling it on
            // an unowned mutex throws.
            if (ServerMutexOwned)
            {
                try
                {
                    ServerMutex?.ReleaseMutex();
                }
                catch
                {
                }
            }

            try
            {
                ServerMutex?.Dispose();
            }
            catch
            {
            }

            Server = null;
            ServerMutex = null;
            ServerMutexOwned = false;
            RetryTime = DateTimeOffset.MinValue;
            LastError = null;
        }

        public void OnIdle()
        {
            if (Server != null)
            {
                // The setting was switched off while the server was running.
                if (RcSettings.Default.EnableAPI == false)
                {
                    Dispose();
                    MessageModel.AddLogMessage(LogLevel.Message, "API server stopped");
                }

                return;
            }

            if (RcSettings.Default.EnableAPI == false)
                return;

            // Throttles attempts after a failure; AdvanceRetryTime sets this five seconds ahead.
            if (DateTimeOffset.Now < RetryTime)
                return;

            if (CheckApiLicense() == false)
            {
                // Switching the setting off stops further attempts until it is enabled again, so
                // the license is not rechecked on every idle tick.
                RcSettings.Default.EnableAPI = false;
                ReportError("API has been disabled because your license does not permit API usage. Please contact your Contoso representative.");
                return;
            }

            if (ServerMutex == null)
            {
                try
                {
                    // The "Global\\" prefix makes the named mutex visible across all sessions on
                    // the machine; it is created unowned and ownership is taken by WaitOne below.
                    ServerMutex = new Mutex(false, "Global\\RaceCon::API::Mutex", out _);
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, "An error occured while creating the global API mutex", ex);
                    AdvanceRetryTime();
                    return;
                }
            }

            try
            {
                // A zero timeout returns at once; false means another process already holds the
                // mutex.
                ServerMutexOwned = ServerMutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex still passes ownership to this thread, so the server may
                // start.
                ServerMutexOwned = true;
            }

            if (ServerMutexOwned == false)
            {
                // Another process hosts the server; check again in five seconds.
                AdvanceRetryTime();
                return;
            }

            try
            {
                Server = new ApiServer(new ApiBackend(new CharacteristicsServiceBackend(),
                                                      new MeasurementServiceBackend(mainView)));
                MessageModel.AddLogMessage(LogLevel.Message, "API server started");
            }
            catch (Exception ex)
            {
                ReportError("An error occured while starting the API server: " + ex.Message);
                AdvanceRetryTime();
                // Releasing here lets another process take over hosting, since no server is
                // running in this one.
                if (ServerMutexOwned)
                {
                    ServerMutex.ReleaseMutex();
                    ServerMutexOwned = false;
                }
            }

        }


        /// <summary>
        /// A positive result is cached in Licensed, but a negative one is not, so the check repeats
        /// on each attempt. If the first status check fails, a second one runs with the two boolean
        /// arguments swapped; only if both fail is the license refused.
        /// </summary>
        private bool CheckApiLicense()
        {
            if (Licensed)
                return true;

            NORREFENLicenseWrapper licenseWrapper = NORREFENLicenseWrapper.GetLicenseWrapper();

            bool LicenseResult = false;

            if (licenseWrapper.CheckLicenseStatus(System.Environment.CurrentDirectory, "RaceCon.exe", "RaceconLicenseLogo.png", "00000000-0000-0000-0000-000000000000", false, true, "") == false)
            {
                LicenseResult = licenseWrapper.CheckLicenseStatus(System.Environment.CurrentDirectory, "RaceCon.exe", "RaceconLicenseLogo.png", "00000000-0000-0000-0000-000000000000", true, false, "");
            }
            else
            {
                LicenseResult = true;
            }

            if (LicenseResult == false)
            {
                Licensed = false;
                return Licensed;
            }

            LicenseParamHelper LicenseParams = new LicenseParamHelper(NORREFENLicenseWrapper.GetLicenseWrapper().GetLicenseParams);
            // The value is compared case-insensitively, so "True" or "TRUE" pass, while a missing
            // key or any other value such as "yes" fails.
            Licensed = LicenseParams.ParamDictionary.ContainsKey("API") && LicenseParams.ParamDictionary["API"].ToLower().Equals("true");

            return Licensed;
        }

        #region Private Stuff

        IMainView mainView;
        ApiServer Server;
        Mutex ServerMutex;
        bool ServerMutexOwned;
        DateTimeOffset RetryTime;
        string LastError;
        bool Licensed;

        private void AdvanceRetryTime() => RetryTime = DateTimeOffset.Now + TimeSpan.FromSeconds(5);

        /// <summary>
        /// Only suppresses a message identical to the previous one: messages A, A, B, A log as A,
        /// B, A.
        /// </summary>
        private void ReportError(string errorMessage)
        {
            if (LastError == errorMessage)
                return;

            LastError = errorMessage;
            MessageModel.AddLogMessage(LogLevel.Error, errorMessage);
        }
        #endregion
    }
}
