using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The clipboard, used so that a clipboard held by another program doesn't fail a command:
    /// each access is tried a few times, then reading gives nothing and writing is dropped.
    /// Called off the UI thread, the access runs on the owner's thread.
    /// </summary>
    public static class SafeClipboard
    {
        private const int Attempts = 5;
        private const int RetryDelayMs = 50;

        // Mono's X11 clipboard carries text and images only: the objects put there by this
        // process are kept here too, so they can be read back as the Windows clipboard gives them.
        private static IDataObject sOwnData;

        public static void SetText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                sOwnData = null;
                Run(null, () => Clipboard.SetText(text));
            }
        }

        public static string GetText(TextDataFormat format)
        {
            return Run(null, () => Clipboard.GetText(format)) ?? string.Empty;
        }

        public static bool ContainsText()
        {
            return Run(null, () => Clipboard.ContainsText());
        }

        public static void SetDataObject(object data, Control owner = null)
        {
            if (data != null)
            {
                sOwnData = data as IDataObject ?? new DataObject(data);
                Run(owner, () => Clipboard.SetDataObject(data, true));
            }
        }

        /// <summary>
        /// Puts several objects on the clipboard at once: strings as text, the others under their
        /// type, so GetData&lt;T&gt; finds each of them.
        /// </summary>
        public static void SetMultiData(object[] data, Control owner)
        {
            var dataObject = new DataObject();
            foreach (var item in data)
            {
                if (item is string text)
                    dataObject.SetData(DataFormats.UnicodeText, text);
                else if (item != null)
                    dataObject.SetData(item.GetType(), item);
            }
            SetDataObject(dataObject, owner);
        }

        public static T GetData<T>() where T : class
        {
            return Run(null, () => Clipboard.GetDataObject()?.GetData(typeof(T)) as T) ?? sOwnData?.GetData(typeof(T)) as T;
        }

        public static bool GetDataPresent(Type type)
        {
            return Run(null, () => Clipboard.GetDataObject()?.GetDataPresent(type) ?? false) || (sOwnData?.GetDataPresent(type) ?? false);
        }

        public static bool GetDataPresent<T>()
        {
            return GetDataPresent(typeof(T));
        }

        private static void Run(Control owner, Action action)
        {
            Run(owner, () =>
            {
                action();
                return true;
            });
        }

        private static TResult Run<TResult>(Control owner, Func<TResult> access)
        {
            if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
                return (TResult)owner.Invoke(new Func<TResult>(() => Run(owner, access)));

            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return access();
                }
                catch (ExternalException) when (attempt < Attempts)
                {
                    Thread.Sleep(RetryDelayMs);
                }
                catch (Exception)
                {
                    return default(TResult);
                }
            }
        }
    }
}
