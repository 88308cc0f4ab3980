/*
 * Holds the sender, recipient and SMTP settings that Mailer reads, starting from fixed defaults.
 * The sender is stored three ways: a MailAddress, plus its address and display-name strings. The
 * recipients are stored twice, as a MailAddressCollection and as a StringCollection of plain
 * addresses. Each address setter rebuilds the paired form so both views agree. Host, port,
 * credentials and the SSL flag are plain auto-properties.
 */
using System;
using System.Collections.Specialized;
using NORREFEN.Common.Security;
using JetBrains.Annotations;
using NORREFEN.Common.Collections.Concurrent;
using System.Linq;
namespace NORREFEN.Common.Net.Mail
{
    /// <summary>
    /// Mail configuration
    /// </summary>
    public sealed class MailerConfiguration
    {
        #region Defaults
        /// <summary>
        /// These defaults feed the field and property initialisers, so a new instance is usable
        /// before anything is set.
        /// </summary>
        private static readonly string DEFAULT_SMTP_HOST = "smtp.gmail.com";

        private static readonly int DEFAULT_SMTP_PORT = 587;

        private static readonly string DEFAULT_MAIL_ADDRESS = "NoAddress@xxx.xx";

        private static readonly string DEFAULT_SMTP_USER_NAME = "test";

        /// <summary>
        /// Converted once through the ToSecureString extension; being static, the same SecureString
        /// is the default for every instance.
        /// </summary>
        private static readonly System.Security.SecureString DEFAULT_SMTP_PASSWORD =
            "smtp password".ToSecureString();

        private static readonly bool DEFAULT_ENABLE_SSL = true;
        #endregion
        #region Members
        [NotNull]
        private System.Net.Mail.MailAddress addressFrom =new System.Net.Mail.MailAddress(DEFAULT_MAIL_ADDRESS);

        [NotNull]
        private string addressFromMail =DEFAULT_MAIL_ADDRESS;

        [CanBeNull]
        private string addressFromDisplayName;

        [NotNull]
        private System.Net.Mail.MailAddressCollection addressesTo =
            new System.Net.Mail.MailAddressCollection();

        [NotNull]
        private StringCollection addressesToMail =
           new StringCollection();
        #endregion

        #region Address Props

        ///<summary>mail address from, with display name</summary>
        public System.Net.Mail.MailAddress AddressFrom
        {
            get { return addressFrom; }
            set
            {
                // Null is rejected, and the address and display name are copied out of the new
                // value so the two string properties match it.
                addressFrom = value ?? throw new ArgumentNullException();
                addressFromMail = addressFrom.Address;
                addressFromDisplayName = addressFrom.DisplayName;
            }
        }
        ///<summary>mail address from display name. It's also part
        /// of AddressFrom</summary>
        public string AddressFromDisplayName
        {
            get { return addressFromDisplayName; }
            set
            {
                addressFromDisplayName = value;
                // Rebuilds the MailAddress from the stored address and the new name; the
                // MailAddress constructor throws FormatException if the stored address is invalid.
                addressFrom = new System.Net.Mail.MailAddress(addressFromMail, addressFromDisplayName);
            }
        }
        ///<summary>mail address from, only email. It's also part
        ///of AddressFrom</summary>
        public string AddressFromMail
        {
            get { return addressFromMail; }
            set
            {
                addressFromMail = value ?? throw new ArgumentNullException();
                // The MailAddress is rebuilt, keeping the current display name.
                addressFrom = new System.Net.Mail.MailAddress(addressFromMail, addressFromDisplayName);
            }
        }
        ///<summary>the list of mail addresses to send user notifications</summary>
        public System.Net.Mail.MailAddressCollection AddressesTo
        {
            get { return addressesTo; }
            set
            {
                // The given collection is kept by reference and the string list is refilled from
                // its addresses. Syncing happens only in these setters: editing either collection
                // in place afterwards does not update the other.
                addressesTo = value ?? throw new ArgumentNullException();
                addressesToMail.Clear();
                addressesToMail.AddRange(
                    addressesTo.Select(x => x.Address).ToArray());
            }
        }

        public StringCollection AddressesToMail
        {
            get { return addressesToMail; }
            set
            {
                // Each string is parsed by MailAddressCollection.Add, which throws FormatException
                // for an invalid address.
                addressesToMail = value ?? throw new ArgumentNullException();
                addressesTo.Clear();
                foreach (var emailStr in addressesToMail)
                {
                    addressesTo.Add(emailStr);
                }
            }
        }
        #endregion
        #region Smtp props
        [NotNull]
        public string SmtpHost
        { get; set; } = DEFAULT_SMTP_HOST;

        public int SmtpPort
        { get; set; } = DEFAULT_SMTP_PORT;

        /// <summary>
        /// Mailer attaches credentials only when the user name is non-empty and the password is not
        /// null, so clearing either disables authentication.
        /// </summary>
        [CanBeNull]
        public string SmtpUserName
        { get; set; } = DEFAULT_SMTP_USER_NAME;

        [CanBeNull]
        public System.Security.SecureString SmtpPassword
        { get; set; } = DEFAULT_SMTP_PASSWORD;

        /// <summary>
        /// SSL is on unless turned off, and Mailer copies this flag onto its SmtpClient.
        /// </summary>
        public bool EnableSsl
        { get; set; } = DEFAULT_ENABLE_SSL;
        #endregion
    }
}
