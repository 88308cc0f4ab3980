namespace RaceCon.DeviceLayer
{
    #region usings

    using System;
    using System.Runtime.InteropServices;

    using GardeVik.Win32;

    using RaceCon.DeviceLayer.XCP;

    #endregion

    /// <summary>
    /// Wrapper class for the Protection Logic DLL
    /// </summary>
    internal sealed class PepWrapper : DLLWrapper
    {
        /// <summary>
        /// Holds the internal function ordinals of the Password and Seed and Key DLL File
        /// </summary>
        private enum Ordinals : uint
        {
            /// <summary>
            /// Ordinals are looked up by number rather than export name, so these values must match
            /// the export table of the loaded library exactly.
            /// </summary>
            FuncSetPassword = 101,
            FuncSetCrcPassword = 102,
            FuncConvertToCrcPassword = 103,
        }

        /// <summary>
        /// Holds the internal return codes of the Password and Seed and Key DLL File
        /// </summary>
        private enum Results : uint
        {
            /// <summary>
            /// Only Successful is compared against; any other code is treated as a generic failure
            /// without telling the caller which one it was.
            /// </summary>
            Successful = 0,
            ErrorPrivilegeNotAvailable = 1,
            ErrorInvalidSeedLength = 2,
            ErrorUnsufficientKeyLength = 3,
        }

        /// <summary>
        /// The base class loads the library at the given path and exposes its handle as mHandle,
        /// which every lookup below relies on.
        /// </summary>
        public PepWrapper(string fullPath)
        : base(fullPath)
        {
        }

        /// <summary>
        /// The set password.
        /// </summary>
        /// <param name="privilege">
        /// The privilege.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="SetPasswordResult"/>.
        /// </returns>
        public SetPasswordResult setPassword(RaceCon.DeviceLayer.XCP.ResourceType privilege, string password)
        {
            var result = new SetPasswordResult();

            // The export is resolved on every call rather than cached, so a missing export is
            // reported per call as a failed result instead of an exception.
            var funcPointer = Interop.GetProcAddress(mHandle, (uint)Ordinals.FuncSetPassword);
            if (funcPointer == IntPtr.Zero)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgGetProcAddress;
                return result;
            }

            // The delegate signature must match the native prototype and its Cdecl convention, or
            // the stack is corrupted on return.
            var func = Marshal.GetDelegateForFunctionPointer(funcPointer, typeof(SetPassword)) as SetPassword;

            var passwordBuffer = IntPtr.Zero;

            try
            {
                // The native side expects a null-terminated ANSI string, so characters outside the
                // system code page are converted lossily before hashing or comparison.
                passwordBuffer = Marshal.StringToHGlobalAnsi(password);

                // The privilege is passed as a single byte, so the resource type value must fit in
                // 0 to 255.
                var privileges = (byte)privilege;

                if (func.Invoke(passwordBuffer, privileges) != Results.Successful)
                {
                    // This message is a literal, unlike the resource string used for the same
                    // failure in setCrcPassword.
                    result.ErrorMessage = "Dll function 'SetPassword' failed";
                    return result;
                }

                result.IsValid = true;

                return result;
            }
            finally
            {
                // Unmanaged memory is released in finally so an exception from the native call
                // does not leak the buffer; the zero check covers a failed allocation.
                if (passwordBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(passwordBuffer);
                }
            }
        }

        /// <summary>
        /// The SetCrcPassword method from the Dll
        /// </summary>
        /// <param name="privilege">
        /// The privilege.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="SetPasswordResult"/>.
        /// </returns>
        public SetPasswordResult setCrcPassword(RaceCon.DeviceLayer.XCP.ResourceType privilege, uint password)
        {
            var result = new SetPasswordResult();

            // The checksum password is passed by value as a 32-bit number, so no unmanaged buffer
            // is needed here.
            var funcPointer = Interop.GetProcAddress(mHandle, (uint)Ordinals.FuncSetCrcPassword);
            if (funcPointer == IntPtr.Zero)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgGetProcAddress;
                return result;
            }

            var func = Marshal.GetDelegateForFunctionPointer(funcPointer, typeof(SetCrcPassword)) as SetCrcPassword;

            if (func(password, (byte)privilege) != Results.Successful)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgSetPasswordFailed;
                return result;
            }

            result.IsValid = true;

            return result;
        }

        /// <summary>
        /// The ConvertToCrcPassword method from the Dll
        /// </summary>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="ConvertPasswordResult"/>.
        /// </returns>
        internal ConvertPasswordResult convertToCrcPassword(string password)
        {
            var result = new ConvertPasswordResult();

            var funcPointer = Interop.GetProcAddress(mHandle, (uint)Ordinals.FuncConvertToCrcPassword);
            if (funcPointer == IntPtr.Zero)
            {
                result.ErrorMessage = App.Properties.Resources.strErrMsgGetProcAddress;
                return result;
            }

            var func = Marshal.GetDelegateForFunctionPointer(funcPointer, typeof(ConvertPassword)) as ConvertPassword;

            var passwordOld = IntPtr.Zero;
            var passwordNew = IntPtr.Zero;

            try
            {
                passwordOld = Marshal.StringToHGlobalAnsi(password);
                // Four bytes hold the 32-bit checksum the library writes back; the buffer must
                // stay at least that size.
                passwordNew = Marshal.AllocHGlobal(4);

                if (func(passwordOld, passwordNew) != Results.Successful)
                {
                    result.ErrorMessage = "Dll function 'ConPassword' failed";
                    return result;
                }

                // The value is read as a signed Int32 and reinterpreted as uint, so a result such
                // as 0xFFFFFFFF comes back intact rather than as -1.
                result.Password = (uint)Marshal.ReadInt32(passwordNew);

                result.IsValid = true;

                return result;
            }
            finally
            {
                // Both buffers are freed independently, so an allocation failure on the second
                // still releases the first.
                if (passwordOld != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(passwordOld);
                }

                if (passwordNew != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(passwordNew);
                }
            }
        }

        /// <summary>
        /// Result of the Set Password method
        /// </summary>
        public sealed class SetPasswordResult : ResultBase
        {
            public SetPasswordResult()
            {
            }
        }

        /// <summary>
        /// Defines the <see cref="ConvertPasswordResult" />
        /// </summary>
        public sealed class ConvertPasswordResult : ResultBase
        {
            /// <summary>
            /// Only meaningful when IsValid is true; it stays 0 on any failure.
            /// </summary>
            public uint Password;

            public ConvertPasswordResult()
            {
            }
        }

        /// <summary>
        /// SetPassword delegate to resolve the undernieth method pointer
        /// </summary>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="privileges">
        /// The privileges.
        /// </param>
        /// <returns>
        /// The <see cref="Results"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate Results SetPassword(IntPtr password, byte privileges);

        /// <summary>
        /// The SetCrcPassword delegate to resolve the undernieth method pointer
        /// </summary>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="privileges">
        /// The privileges.
        /// </param>
        /// <returns>
        /// The <see cref="Results"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate Results SetCrcPassword(uint password, byte privileges);

        /// <summary>
        /// The ConvertPassword delegate to resolve the undernieth method pointer
        /// </summary>
        /// <param name="passwordOld">
        /// The passwordOld.
        /// </param>
        /// <param name="passwordNew">
        /// The passwordNew.
        /// </param>
        /// <returns>
        /// The <see cref="Results"/>.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate Results ConvertPassword(IntPtr passwordOld, IntPtr passwordNew);
    }
}
