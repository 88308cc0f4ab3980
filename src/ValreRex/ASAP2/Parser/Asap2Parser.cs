/*
 * Wraps a native ASAP2 parser for managed callers. ParserManagedCallback and Asap2Parser each keep
 * error and progress handler delegates behind synchronized add and remove accessors, and invoke
 * them with false as the result when no handler is attached. The Asap2Parser constructor allocates
 * and builds its native helper objects in a fixed order and keeps raw pointers to them. The option
 * setters then write straight into the context parser's memory at fixed byte offsets, so they rely
 * on that constructor having run. Native memory is released through Dispose or the finalizer, both
 * of which end in ReleaseNativeResources.
 */
using System.Runtime.InteropServices;
using System;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.VisualC;

namespace ValreRex.ASAP2.Parser
{
    /// <summary>
    /// Holds one error and one progress handler chain; Error, Progress and the protected raise_
    /// methods all dispatch to these same stored delegates.
    /// </summary>
    public class ParserManagedCallback
    {
        /// <summary>
        /// Winapi lets these delegates be marshalled to native function pointers using the
        /// platform's default calling convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate bool ErrorDelegate(string pathname, uint lineNumber, uint column, MessageSeverity severity, uint errorNumber, string errorText);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate bool ProgressDelegate(string pathname, uint lineNumber);

        private ErrorDelegate _onError;
        private ProgressDelegate _onProgress;

        public event ErrorDelegate OnErrorInternal
        {
            // Synchronized locks on this instance, so concurrent subscribes and unsubscribes
            // cannot lose an update to the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._onError = (ErrorDelegate)Delegate.Combine(this._onError, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._onError = (ErrorDelegate)Delegate.Remove(this._onError, value);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool raise_OnErrorInternal(string pathname, uint lineNumber, uint column, MessageSeverity severity, uint errorNumber, string errorText)
        {
            // Copying the field to a local keeps a concurrent remove from nulling it between the
            // check and the call; with several handlers the last one's return value is the result.
            ErrorDelegate errorDelegate = this._onError;
            bool result;
            if (errorDelegate != null)
            {
                result = errorDelegate(pathname, lineNumber, column, severity, errorNumber, errorText);
            }
            else
            {
                result = false;
            }
            return result;
        }
        public event ProgressDelegate OnProgressInternal
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._onProgress = (ProgressDelegate)Delegate.Combine(this._onProgress, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._onProgress = (ProgressDelegate)Delegate.Remove(this._onProgress, value);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool raise_OnProgressInternal(string pathname, uint lineNumber)
        {
            ProgressDelegate progressDelegate = this._onProgress;
            bool result;
            if (progressDelegate != null)
            {
                result = progressDelegate(pathname, lineNumber);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Same dispatch as raise_OnErrorInternal, exposed publicly: false when nothing is
        /// subscribed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Error(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity, uint dwErrorNumber, string sErrorText)
        {
            ErrorDelegate errorDelegate = this._onError;
            bool result;
            if (errorDelegate != null)
            {
                result = errorDelegate(sPathName, dwLineNumber, dwColumn, eSeverity, dwErrorNumber, sErrorText);
            }
            else
            {
                result = false;
            }
            return result;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Progress(string sPathName, uint dwLineNumber)
        {
            ProgressDelegate progressDelegate = this._onProgress;
            bool result;
            if (progressDelegate != null)
            {
                result = progressDelegate(sPathName, dwLineNumber);
            }
            else
            {
                result = false;
            }
            return result;
        }
    }

    public partial class Asap2Parser : IDisposable
    {
        /// <summary>
        /// UseScheme writes these numeric values unchanged into the context parser, so they must
        /// match what the native side expects.
        /// </summary>
        public enum SchemeVersion
        {
            V1_6 = 3,
            V1_5 = 2,
            V1_4 = 1,
            Default = 0
        }

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate bool ErrorDelegate(string pathname, uint lineNumber, uint column, MessageSeverity severity, uint errorNumber, string errorText);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate bool ProgressDelegate(string pathname, uint lineNumber);

        /// <summary>
        /// Raw pointers to the native objects built in the constructor; they are not freed by the
        /// garbage collector and are released through ReleaseNativeResources from Dispose or the
        /// finalizer.
        /// </summary>
        private unsafe CMemMan* m_pMemMan;
        private unsafe CStringList* m_pslSearchPaths;
        private unsafe CCtxParser* m_pCtxParser;
        private unsafe CSymbols* m_pSymbols;
        private unsafe CSeedAndKey* m_pSeedAndKey;
        private ErrorDelegate _onError;
        private ProgressDelegate _onProgress;

        static Asap2Parser()
        {
        }

        public unsafe Asap2Parser()
        {
            NativeMethods.InitializeVTables();
            bool constructed;

            // Each native object follows the same pattern: allocate a raw block of fixed size,
            // construct it in place only if the allocation is non-null, then set constructed. If
            // construction throws, constructed stays false and the finally block frees the raw
            // block so it does not leak; a null allocation leaves the field null.
            CMemMan* memManBlock = (CMemMan*)NativeMethods.New(56u);
            CMemMan* memMan;
            constructed = false;
            try
            {
                memMan = memManBlock != null ? NativeMethods.ConstructMemMan(memManBlock) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.Delete(memManBlock);
                }
            }
            this.m_pMemMan = memMan;

            CSymbols* symbolsBlock = (CSymbols*)NativeMethods.New(1344u);
            CSymbols* symbols;
            constructed = false;
            try
            {
                symbols = symbolsBlock != null ? NativeMethods.ConstructSymbols(symbolsBlock) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.Delete(symbolsBlock);
                }
            }
            this.m_pSymbols = symbols;

            // The list is built with the argument 10, and on failure its block is released through
            // the unwind helper with the list's deleting routine rather than plain Delete.
            CStringList* searchPathsBlock = (CStringList*)NativeMethods.New(28u);
            CStringList* searchPaths;
            constructed = false;
            try
            {
                searchPaths = searchPathsBlock != null ? NativeMethods.ConstructStringList(searchPathsBlock, 10) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.CxxCallUnwindDelDtor(&NativeMethods.DeleteStringList, searchPathsBlock);
                }
            }
            this.m_pslSearchPaths = searchPaths;

            CCtxParser* ctxParserBlock = (CCtxParser*)NativeMethods.New(120u);
            CCtxParser* ctxParser;
            constructed = false;
            try
            {
                ctxParser = ctxParserBlock != null ? NativeMethods.ConstructCtxParser(ctxParserBlock) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.Delete(ctxParserBlock);
                }
            }
            this.m_pCtxParser = ctxParser;

            // The file context has no field of its own: it is stored into the context parser at
            // byte offset 112, so it has to be built after the context parser exists.
            CFileContext* fileContextBlock = (CFileContext*)NativeMethods.New(28u);
            CFileContext* fileContext;
            constructed = false;
            try
            {
                fileContext = fileContextBlock != null ? NativeMethods.ConstructFileContext(fileContextBlock) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.Delete(fileContextBlock);
                }
            }
            *(CFileContext**)((byte*)this.m_pCtxParser + 112) = fileContext;

            // The seed-and-key object gets no constructor call; its raw block is initialized in
            // place by InitRandomNumber and then used as is.
            CSeedAndKey* seedAndKeyBlock = (CSeedAndKey*)NativeMethods.New(12u);
            CSeedAndKey* seedAndKey;
            constructed = false;
            try
            {
                if (seedAndKeyBlock != null)
                {
                    NativeMethods.InitRandomNumber((CSeedAndKey.SInitRandomNumber*)seedAndKeyBlock);
                }
                seedAndKey = seedAndKeyBlock;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.Delete(seedAndKeyBlock);
                }
            }
            this.m_pSeedAndKey = seedAndKey;
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~Asap2Parser()
        {
            Dispose(false);
        }

        public event ErrorDelegate OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._onError = (ErrorDelegate)Delegate.Combine(this._onError, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._onError = (ErrorDelegate)Delegate.Remove(this._onError, value);
            }
        }
        /// <summary>
        /// Returns false when no handler is attached; otherwise the combined delegate's result,
        /// which for several handlers is the last one's return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool raise_OnError(string pathname, uint lineNumber, uint column, MessageSeverity severity, uint errorNumber, string errorText)
        {
            ErrorDelegate errorDelegate = this._onError;
            bool result;
            if (errorDelegate != null)
            {
                result = errorDelegate(pathname, lineNumber, column, severity, errorNumber, errorText);
            }
            else
            {
                result = false;
            }
            return result;
        }
        public event ProgressDelegate OnProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._onProgress = (ProgressDelegate)Delegate.Combine(this._onProgress, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._onProgress = (ProgressDelegate)Delegate.Remove(this._onProgress, value);
            }
        }
        /// <summary>
        /// Same rules as raise_OnError: false with no handler, else the last handler's result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool raise_OnProgress(string pathname, uint lineNumber)
        {
            ProgressDelegate progressDelegate = this._onProgress;
            bool result;
            if (progressDelegate != null)
            {
                result = progressDelegate(pathname, lineNumber);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Example: V1_5 with bForce true writes 2 into the first uint of the context parser and 1
        /// into the second. Any value outside the four named members, such as (SchemeVersion)7,
        /// throws before anything is written.
        /// </summary>
        public unsafe void UseScheme(SchemeVersion eSchemeVersion, [MarshalAs(UnmanagedType.U1)] bool bForce)
        {
            switch (eSchemeVersion)
            {
                case SchemeVersion.Default:
                case SchemeVersion.V1_4:
                case SchemeVersion.V1_5:
                case SchemeVersion.V1_6:
                    uint* ptr = (uint*)this.m_pCtxParser;
                    *ptr = (uint)eSchemeVersion;
                    ptr[1] = (bForce ? 1u : 0u);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("eSchemeVersion");
            }
        }
        /// <summary>
        /// These four setters each store 1 or 0 as a 32-bit int at their own byte offset of the
        /// context parser (12, 16, 20, 24), so the offsets must match the native layout.
        /// </summary>
        public unsafe void SkipA2MLBlock([MarshalAs(UnmanagedType.U1)] bool bSkipBlock)
        {
            *(int*)((byte*)this.m_pCtxParser + 12) = (bSkipBlock ? 1 : 0);
        }
        public unsafe void SkipIfDataBlocks([MarshalAs(UnmanagedType.U1)] bool bSkipBlocks)
        {
            *(int*)((byte*)this.m_pCtxParser + 16) = (bSkipBlocks ? 1 : 0);
        }
        public unsafe void AllowCrLfInStrings([MarshalAs(UnmanagedType.U1)] bool bAllowCrLf)
        {
            *(int*)((byte*)this.m_pCtxParser + 20) = (bAllowCrLf ? 1 : 0);
        }
        public unsafe void IgnoreBlockErrors([MarshalAs(UnmanagedType.U1)] bool bIgnoreBlockErrors)
        {
            *(int*)((byte*)this.m_pCtxParser + 24) = (bIgnoreBlockErrors ? 1 : 0);
        }
        /// <summary>
        /// The code page is stored as given at offset 28, with no check of its value.
        /// </summary>
        public unsafe void UseEncoding(uint CodePage)
        {
            *(uint*)((byte*)this.m_pCtxParser + 28) = CodePage;
        }
        /// <summary>
        /// Seed, key check and status all go to the seed-and-key object built last in the
        /// constructor.
        /// </summary>
        public unsafe uint GetSeed()
        {
            return NativeMethods.GetSeed(this.m_pSeedAndKey);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetKey(uint key, ulong vendorID)
        {
            return NativeMethods.FCheckKey(this.m_pSeedAndKey, key, vendorID);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLicensed()
        {
            return NativeMethods.bIsLicensed(this.m_pSeedAndKey);
        }
        /// <summary>
        /// Same dispatch as raise_OnError, but private; false when no handler is attached.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool _HandleOnError(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity, uint dwErrorNumber, string sErrorText)
        {
            ErrorDelegate errorDelegate = this._onError;
            bool result;
            if (errorDelegate != null)
            {
                result = errorDelegate(sPathName, dwLineNumber, dwColumn, eSeverity, dwErrorNumber, sErrorText);
            }
            else
            {
                result = false;
            }
            return result;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        private bool _HandleOnProgress(string sPathName, uint dwLineNumber)
        {
            ProgressDelegate progressDelegate = this._onProgress;
            bool result;
            if (progressDelegate != null)
            {
                result = progressDelegate(sPathName, dwLineNumber);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Serves both the Dispose and the finalizer path; the disposing flag does not change what
        /// is released.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            this.ReleaseNativeResources();
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after the release keeps the finalizer from running
            // Dispose(false) a second time.
            GC.SuppressFinalize(this);
        }
    }
}
