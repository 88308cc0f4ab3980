/*
 * Gathers the requester's details for a license request, checks them, and on success builds a
 * LicenseProperties record that it passes to a callback. GenerateLicenseRequest runs the checks
 * from GetValidationErrors and calls exactly one of its two callbacks. onFailure receives the
 * error list. onSuccess receives the filled record, whose fingerprint comes from the generator
 * given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon
{
    public class LicenseRequestController
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public LicenseRequestController(Func<string> fingerprintGenerator)
        {
            if(fingerprintGenerator == null) throw new ArgumentNullException(nameof(fingerprintGenerator));

            FingerprintGenerator = fingerprintGenerator;
        }

        public string Name { get; set; }
        public string Department { get; set; }
        public string EmailAddress { get; set; }

        public Func<string> FingerprintGenerator { get; }

        /// <summary>
        /// MailAddress throws for null, empty or malformed text. Every exception is turned into
        /// null, which the callers treat as an invalid address.
        /// </summary>
        private MailAddress GetEmailAddress()
        {
            try
            {
                return new MailAddress(EmailAddress);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each error pairs a property name with a message. The properties are read by name through
        /// reflection, so renaming Name or EmailAddress means updating these strings. An empty
        /// email address yields two errors: the empty message and the invalid-address message.
        /// </summary>
        private IEnumerable<Tuple<string, string>> GetValidationErrors()
        {
            // Check for empty props first
            var emptyProps = new[] {"Name", "EmailAddress"}
                .Select(typeof (LicenseRequestController).GetProperty)
                .Where(p => string.IsNullOrWhiteSpace(p.GetValue(this, null)?.ToString()));
            foreach(var p in emptyProps)
                yield return
                    Tuple.Create(p.Name, this.GetDisplayNameFromProperty(p.Name) + " " + App.Properties.Resources.strCannotBeEmpty);
            if(GetEmailAddress() == null)
                yield return Tuple.Create("EmailAddress", App.Properties.Resources.strEMailAddressIsInvalid);
        }

        public void GenerateLicenseRequest(
            Action<LicenseProperties> onSuccess, Action<IEnumerable<Tuple<string, string>>> onFailure)
        {
            var errors = GetValidationErrors().ToList();
            if(errors.Any())
            {
                onFailure(errors);
                return;
            }

            var email = GetEmailAddress();
            // Validation has already ruled out a null address here. The host is lowercased so the
            // comparison below ignores case.
            var host = email.Host.ToLower();

            // The owner joins name and department with a comma; for example, name A and department
            // B give "A, B", and with no department it is the name alone. RequestTime is local
            // time.
            var licenseData = new LicenseProperties
                              {
                                  Fingerprint = FingerprintGenerator(),
                                  LicenseOwner = string.IsNullOrEmpty(Department)
                                                     ? Name
                                                     : (Name + ", " + Department),
                                  CustomerMailAddress = EmailAddress,
                                  RequestProduct = Application.ProductName,
                                  RequestProductVersion = Application.ProductVersion,
                                  RequestTime = DateTime.Now,
                              };
            // Matches the exact domains and any subdomain of ixdalin.com. The leading dot keeps a
            // host like "xixdalin.com" from matching.
            if(host == "torvirix.eu" || host == "ixdalin.com" || host.EndsWith(".ixdalin.com"))
                licenseData.LicenseName = "IXDALIN internal";

            onSuccess(licenseData);
        }
    }
}
