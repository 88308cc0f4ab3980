namespace RaceCon.DeviceLayer
{
    #region usings

    using System;
    using System.Runtime.InteropServices;

    using GardeVik.Win32;

    using RaceCon.DeviceLayer.XCP;

    #endregion

    /// <summary>
    /// Wrapper class for the XCP Seed and Key DLL File
    /// </summary>
    public sealed class XcpSakWrapper : DLLWrapper
    {
        /// <summary>
        /// Holds the internal function ordinals of the XCP Seed and Key DLL File
        /// </summary>
        private enum Ordinals
        {
            /// <summary>
            /// These numbers are the export ordinals of the XCP seed and key library and must not
            /// be renumbered.
            /// </summary>
            FunctGetPrivileges = 1,
            FuncGetKey = 2
        }

        /// <summary>
        /// Holds the internal return codes of the XCP Seed and Key DLL File
        /// </summary>
        private enum Results
        {
            Successful = 0,
            ErrorPrivilegeNotAvailable = 1,
            ErrorInvalidSeedLength = 2,
            ErrorUnsufficientKeyLength = 3
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XcpSakWrapper"/> class.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        public XcpSakWrapper(string fullPath)
        : base(fullPath)
        {
        }

        /// <summary>
        /// The get privileges.
        /// </summary>
        /// <returns>
        /// The <see cref="PrivilegesResult"/>.
        /// </returns>
        public PrivilegesResult getPrivileges()
        {
            var result = new PrivilegesResult();

            // Ordinals in this library are 1 and 2, independent of the numbering in the password
            // library.
            var pointer = Interop.GetProcAddress(mHandle, (uint)Ordinals.FunctGetPrivileges);

            if (pointer == IntPtr.Zero)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgGetProcAddress;
                return result;
            }

            var function = Marshal.GetDelegateForFunctionPointer(pointer, typeof(GetPrivileges)) as GetPrivileges;

            var privilegesBuffer = IntPtr.Zero;

            try
            {
                // The library writes a single bitmask byte of available privileges here.
                privilegesBuffer = Marshal.AllocHGlobal(1);

                if (function(privilegesBuffer) != Results.Successful)
                {
                    result.ErrorMessage = "Dll function 'GetPrivileges' failed";
                    return result;
                }

                result.IsValid = true;
                // The result returned is the fresh object built by Parse, which sets its own
                // IsValid, so the assignment just above does not carry over.
                result = PrivilegesResult.Parse(Marshal.ReadByte(privilegesBuffer));
            }
            finally
            {
                if (privilegesBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(privilegesBuffer);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the result of the SeedAndKey-DLL GetKey-Method
        /// </summary>
        /// <param name="privilege">
        /// Unlock privilege
        /// </param>
        /// <param name="seed">
        /// The seed.
        /// </param>
        /// <returns>
        ///  The <see cref="KeyResult"/>.
        /// </returns>
        public KeyResult getKey(RaceCon.DeviceLayer.XCP.ResourceType privilege, byte[] seed)
        {
            var result = new KeyResult();

            // The native API takes the seed length as one byte, so seeds longer than 255 bytes are
            // rejected before any memory is allocated; a null seed throws here.
            if (seed.Length > Byte.MaxValue)
            {
                result.ErrorMessage = String.Format("Seed length exceeds max. length (Max = {0})", byte.MaxValue);
                return result;
            }

            var pointer = Interop.GetProcAddress(mHandle, (uint) Ordinals.FuncGetKey);

            if (pointer == IntPtr.Zero)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgGetProcAddress;
                return result;
            }

            var function = Marshal.GetDelegateForFunctionPointer(pointer, typeof (GetKey)) as GetKey;
            
            var seedBuffer = IntPtr.Zero;
            var seedLengthBuffer = IntPtr.Zero;
            var keyBuffer = IntPtr.Zero;

            try
            {
                var privileges = (byte) privilege;
                // Safe narrowing only because of the length check above; for example a 300-byte
                // seed would otherwise wrap to 44.
                var seedLength = (byte)seed.Length;

                //allocate memory for CTO data
                seedBuffer = Marshal.AllocHGlobal(seed.Length);
                // The seed bytes are copied into unmanaged memory because the native function
                // receives a raw pointer, not a managed array.
                Marshal.Copy(seed, 0, seedBuffer, seed.Length);

                //allocate one byte. Will be used for our "GetKeyLength" parameter
                seedLengthBuffer = Marshal.AllocHGlobal(1);
                // The key length is an in/out byte: 255 tells the library the capacity of the key
                // buffer, and on return it holds the actual key length.
                Marshal.WriteByte(seedLengthBuffer, byte.MaxValue); //just reset the buffer to its initial value;

                //allocate 255 bytes for our key buffer. This will be the maximum size of the key
                keyBuffer = Marshal.AllocHGlobal(byte.MaxValue);

                // Argument order must match the native prototype: privilege, seed length, seed
                // pointer, key length pointer, key buffer.
                if (function(privileges, seedLength, seedBuffer, seedLengthBuffer, keyBuffer) != Results.Successful)
                {
                    result.ErrorMessage = "Dll function 'GetKey' failed";
                    return result;
                }

                // The key array is sized from the length the library wrote back, so a 0 there
                // gives an empty key that is still marked valid.
                result.Key = new byte[Marshal.ReadByte(seedLengthBuffer)];
                // The copy length is read again from the same byte, so it always equals the array
                // size allocated just above.
                Marshal.Copy(keyBuffer, result.Key, 0, Marshal.ReadByte(seedLengthBuffer));

                result.IsValid = true;

                return result;
            }
            finally
            {
                //don't forget to free allocated memory
                if (seedBuffer != IntPtr.Zero)
                {
                    // All three buffers are freed in finally on every path, including the early
                    // return after a failed call.
                    Marshal.FreeHGlobal(seedBuffer);
                }

                if (seedLengthBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(seedLengthBuffer);
                }

                if (keyBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(keyBuffer);
                }
            }
        }

        /// <summary>
        /// Class for the PrivilegesResult
        /// </summary>
        public sealed class PrivilegesResult : ResultBase
        {
            /// <summary>
            /// A combination of the privilege flags as they are encoded in the GetPrivileges DLL answer frame
            /// </summary>
            internal ResourceType Privilege;

            /// <summary>
            /// Basic parse method
            /// </summary>
            /// <param name="data">
            /// Single byte as the Privileges DLL response
            /// </param>
            /// <returns>
            /// The <see cref="PrivilegesResult"/>.
            /// </returns>
            internal static PrivilegesResult Parse(byte data)
            {
                var result = new PrivilegesResult();
                // Parsing goes through the decimal string of the byte, so a combined value such as
                // 5 yields the matching flag combination of ResourceType.
                result.Privilege = (ResourceType)Enum.Parse(typeof(ResourceType), data.ToString());
                result.IsValid = true;
                return result;
            }

            /// <summary>
            /// Returns, if a privilege flag is activated or not
            /// </summary>
            /// <param name="flag">
            /// privilege Flag
            /// </param>
            /// <returns>
            /// Activation State (true if activated)
            /// </returns>
            public bool IsActive(ResourceType flag)
            {
                // True when any bit of the given flag is set; passing a combined flag therefore
                // tests for at least one of its bits, not all of them.
                return ((byte)Privilege & (byte)flag) > 0;
            }

            /// <summary>
            /// Converts the privilege state to a byte
            /// </summary>
            /// <returns>
            /// The <see cref="byte"/>.
            /// </returns>
            internal byte ToByte()
            {
                // Casts the flag combination directly to its numeric byte value, since ToString
                // would return member names rather than digits.
                return (byte)Privilege;
            }
        }

        /// <summary>
        /// Class of the KeyResult
        /// </summary>
        public sealed class KeyResult : ResultBase
        {
            /// <summary>
            /// The result key
            /// </summary>
            public byte[] Key;
        }

        /// <summary>
        /// Delegate of the GetPrivileges method
        /// </summary>
        /// <param name="privileges">
        /// The privileges.
        /// </param>
        /// <returns>
        /// The <see cref="Results"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate Results GetPrivileges(IntPtr privileges);

        /// <summary>
        /// Delegate of the GetKey method
        /// </summary>
        /// <param name="privilege">
        /// The privilege.
        /// </param>
        /// <param name="seedLength">
        /// The seedLength.
        /// </param>
        /// <param name="seed">
        /// Ponter to the seed
        /// </param>
        /// <param name="keyLenght">
        /// Pointer to the primary key length
        /// </param>
        /// <param name="key">
        /// Primary key
        /// </param>
        /// <returns>
        /// The <see cref="Results"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate Results GetKey(byte privilege, byte seedLength, IntPtr seed, IntPtr keyLenght, IntPtr key);
    }
}
