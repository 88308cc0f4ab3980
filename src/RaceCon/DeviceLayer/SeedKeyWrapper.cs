namespace RaceCon.DeviceLayer
{
    #region usings

    using System;
    using System.Runtime.InteropServices;

    using GardeVik.Win32;

    #endregion

    /// <summary>
    /// Wrapper class for the Seed and Key DLL
    /// </summary>
    internal sealed class SeedKeyWrapper : DLLWrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeedKeyWrapper"/> class.
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        public SeedKeyWrapper(string filename)
            : base(filename)
        {
        }

        /// <summary>
        /// The getSeed method from the Dll
        /// </summary>
        /// <param name="seedKey">
        /// The seed key.
        /// </param>
        /// <returns>
        /// The <see cref="uint"/>.
        /// </returns>
        public uint getSeed(string seedKey)
        {
            // Ordinal 1 is the seed export; a missing export yields 0, which callers cannot tell
            // apart from a real zero seed.
            var function = Interop.GetProcAddress(mHandle, 1u);
            if (function == IntPtr.Zero)
            {
                return 0;
            }

            var dllFunction = Marshal.GetDelegateForFunctionPointer(function, typeof(SeedKeyHandler)) as SeedKeyHandler;

            var buffer = IntPtr.Zero;

            try
            {
                // Four bytes cover the largest seed size handled below.
                buffer = Marshal.AllocHGlobal(4);

                // The return value is the seed length in bytes, not a status code.
                var returnValue = dllFunction(seedKey, buffer);

                var seed = (uint)0;

                // Only 2-byte and 4-byte seeds are read; any other length returns 0. For a 2-byte
                // seed the ushort cast keeps it unsigned, so 0xFFFF becomes 65535 rather than
                // sign-extending.
                switch (returnValue)
                {
                    case 0x02:
                    {
                        seed = (ushort)Marshal.ReadInt16(buffer);
                        break;
                    }

                    case 0x04:
                    {
                        seed = (uint)Marshal.ReadInt32(buffer);
                        break;
                    }
                }

                return seed;
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }

        /// <summary>
        /// Seed and Key delegate to resolve the undernieth method pointer
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <param name="ptr">
        /// The ptr.
        /// </param>
        /// <returns>
        /// The <see cref="uint"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate uint SeedKeyHandler(string request, IntPtr ptr);
    }
}
