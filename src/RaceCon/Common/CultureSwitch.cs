/*
 * Swaps the current thread's culture for the length of a using block: the constructor saves the
 * old culture and sets the new one, and disposal puts the saved one back.
 */
using System;
using System.Globalization;
using System.Threading;

namespace RaceCon.Common
{
    public sealed class CultureSwitch : IDisposable
    {
        #region Fields

        private readonly CultureInfo OriginalCulture;

        #endregion

        #region Ctor

        public CultureSwitch(CultureInfo culture)
        {
            OriginalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Writes to whichever thread is current, so disposal must run on the same thread that
        /// built the instance.
        /// </summary>
        void IDisposable.Dispose() => Thread.CurrentThread.CurrentCulture = OriginalCulture;

        #endregion
    }
}
