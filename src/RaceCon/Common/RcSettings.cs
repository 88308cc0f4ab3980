/*
 * Wraps the application's generated user settings object with save, upgrade and startup-load
 * helpers. Save and Upgrade catch any exception, log it and return a failed SettingsResultType
 * carrying the message instead of throwing. LoadUserSettings runs at startup: it may offer to
 * migrate a previous version's settings, replaces null collections with empty ones and clears a
 * temporary ignore flag. If the settings file cannot be read, it reports the error, deletes that
 * file and restarts the application. GuiUpdateRate copies one setting into a static field when the
 * class is first initialized.
 */
using Common.Properties;

namespace RaceCon.Common
{
    public static class RcSettings
    {
        /// <summary>
        /// ユーザー毎の設定
        /// </summary>
        public static Settings Default => Settings.Default;

        public static SettingsResultType Save()
        {
            try
            {
                Default.Save();
                return SettingsResultType.Success;
            }
            catch (System.Exception ex)
            {
                // A save failure is logged and reported, never thrown.
                RcLogger.Error(typeof(RcSettings), "An error occurred while saving the user settings.", ex);
                return new SettingsResultType(false, ex.Message);
            }
        }

        /// <summary>
        /// Takes over the settings of the previous version.
        /// </summary>
        public static SettingsResultType Upgrade()
        {
            try
            {
                // ApplicationSettingsBase.Upgrade copies the values stored by the previous
                // application version into the current settings.
                Default.Upgrade();
                return SettingsResultType.Success;
            }
            catch (System.Exception ex)
            {
                RcLogger.Error(typeof(RcSettings), "An error occurred while upgrading the user settings.", ex);
                return new SettingsResultType(false, ex.Message);
            }
        }

        /// <summary>
        /// Loads the user settings along with applying the previous user settings.
        /// </summary>
        /// <returns>A flag indicating whether or not the user settings could be loaded.</returns>
        public static bool LoadUserSettings()
        {
            try
            {
                // Update any settings if they do not match the current version
                if (!Default.UpgradedFromPreviousVersion)
                {
                    // A non-null previous value of AppStartSize is the test for whether an older
                    // version's settings exist; because of the short-circuit &&, the user is asked
                    // only in that case, and Upgrade runs only on Yes.
                    if (Default.GetPreviousVersion(nameof(Default.AppStartSize)) != null &&
                        System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                            App.Properties.Resources.strSettingConvertDesc,
                            System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Question))
                        try
                        {
                            Default.Upgrade();
                        }
                        catch (System.Exception ex)
                        {
                            // A failed upgrade is shown to the user but does not stop loading;
                            // control continues to the flag below.
                            System.Windows.Forms.MessageBox.Show(
                                string.Format(App.Properties.Resources.strErrUserSettingsUpgrade, ex.Message),
                                System.Windows.Forms.Application.ProductName,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }

                    // This is set whether the user accepted, declined or the upgrade failed, so
                    // the question is not repeated. It is set after Upgrade so that copied older
                    // values cannot leave it false.
                    Default.UpgradedFromPreviousVersion = true;
                }

                // Null settings are replaced with empty instances so callers can enumerate them
                // without null checks.
                Default.MRUFiles = Default.MRUFiles ?? new System.Collections.Specialized.StringCollection();
                Default.LicenseNameMap = Default.LicenseNameMap ?? new LicenseNameMapper[] { };
                // Errors ignored only until restart are shown again from this start on.
                if (Default.NCIgnoreTemp)
                {
                    Default.NCIgnore = false;
                }
                return true;
            }
            catch (System.Configuration.ConfigurationException ex)
            {
                // An inner ConfigurationException that names a file means the stored user settings
                // file could not be read.
                if (ex.InnerException is System.Configuration.ConfigurationException cex)
                {
                    var filename = cex.Filename;
                    if (filename != null)
                        try
                        {
                            System.Windows.Forms.MessageBox.Show(
                                string.Format(App.Properties.Resources.strErrUserSettings, ex.InnerException.Message),
                                System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                            // Deleting the unreadable file lets the restarted instance start from
                            // default settings. Any failure while showing, deleting or restarting
                            // is swallowed, and false is still returned.
                            System.IO.File.Delete(filename);
                            System.Windows.Forms.Application.Restart();
                        }
                        catch
                        {
                        }
                }

                // False is also returned when there is no inner ConfigurationException or it has
                // no file name. Exceptions other than ConfigurationException propagate to the
                // caller.
                return false;
            }
        }

        /// <summary>
        /// This is read once during static initialization. Later changes to Default.GuiUpdateRate
        /// do not reach this field unless it is assigned again.
        /// </summary>
        public static int GuiUpdateRate = Default.GuiUpdateRate;
    }
}
