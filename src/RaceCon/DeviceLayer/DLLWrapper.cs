namespace RaceCon.DeviceLayer
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using GardeVik.Win32;

    /// <summary>
    /// Wrapper for generic dll's
    /// </summary>
    public abstract class DLLWrapper : IDisposable
    {
        private protected readonly nint mHandle;

        #region ctor

        /// <summary>
        /// Opens the dll that will be wrapped
        /// </summary>
        /// <param name="path">Name or path of the dll</param>
        /// <exception cref="System.ArgumentException">
        /// Throws when the fully qualified dll-path does not exist
        /// or when the dll could not be opened
        /// </exception>
        public DLLWrapper(string path)
        {
            // Only rooted paths are checked up front. A bare name is left to the library search
            // order of the load call.
            if (Path.IsPathRooted(path) && !File.Exists(path))
            {
                throw new ArgumentException(path + " does not exist.");
            }

            this.mHandle = Interop.SafeLoadLibrary(path);
            if (this.mHandle != IntPtr.Zero)
            {
                return;
            }

            throw new ArgumentException("Failed to load " + path + ".");
        }
        #endregion

        /// <summary>
        /// Returns null when the export is missing or the library handle is zero, so callers that
        /// bind without checking get a null delegate.
        /// </summary>
        internal T CreateDelegate<T>(string functionName)
            where T : class
        {
            if (this.mHandle != IntPtr.Zero)
            {
                nint funcPtr = Interop.GetProcAddress(
                    this.mHandle, functionName);
                if (funcPtr != IntPtr.Zero)
                {
                    return Marshal.GetDelegateForFunctionPointer(
                        funcPtr, typeof(T)) as T;
                }
            }

            return null;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Nothing marks the wrapper as disposed. Delegates obtained earlier still point into the
        /// freed library.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.mHandle != IntPtr.Zero)
            {
                Interop.FreeLibrary(this.mHandle);
            }
        }
        #endregion
    }
}
