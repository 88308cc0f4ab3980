/*
 * Wraps a native ASAP2 (A2L) description library in one disposable class. P/Invoke declarations
 * bind the exports of two DLLs. Most public methods pass their arguments to the native side along
 * with the instance handle created in the constructor, and return the native return code
 * unchanged. A second handle, for the IF_DATA library, is created from the first by the first
 * IF_DATA query and reused after that. The usual order is: construct, readAsapFile, query, create,
 * change or remove objects, optionally writeAsapFile, then Dispose. Two static helpers load a file
 * into a temporary instance to derive a file name from the module's EPK.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace RaceCon.SasLibWrapper
{
    /// <summary>
    /// This class is a wrapper class for the dynamic-link library SAsLib.dll.
    /// 
    /// For more detailed respectively up-to-date documentation up refer to the original documentation of SAsLib.dll.
    /// </summary>
    public sealed class SAsLib : IDisposable
    {
        // name of the library file
        private const string mSAsLibDLL = @"SAsLib.dll";
        /// <summary>
        /// The IF_DATA functions are imported from this separate library. Their imports set no
        /// CharSet, so strings use the DllImport default, which is ANSI like the main library's
        /// explicit setting.
        /// </summary>
        private const string mSAsLibIfDataDLL = "SASLibIfData.dll";

        /// <summary>
        /// Writes the new native instance handle into the ref argument. The constructor stores it
        /// in mSAsInstance, and that value is the first argument of nearly every other SAsLib_ call
        /// below.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateInstance(ref IntPtr ptrSAsLib);

        /// <summary>
        /// Releases a handle from SAsLib_CreateInstance. Dispose calls it only while mSAsInstance
        /// is non-zero and zeroes the field afterwards, so this class destroys a handle at most
        /// once.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_DestroyInstance(IntPtr ptrSAsLib);

        /// <summary>
        /// Public and static. It takes a file name instead of an instance handle, so it can be
        /// called before any SAsLib object exists. Version and upgrade numbers come back through
        /// the ref ints. No buffer length is passed for firstCommentLine, so the caller must give
        /// that StringBuilder enough capacity for the whole line.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        public static extern TSAsLibReturnCode SAsLib_GetAsapFilePreInfo(string filename, ref int version, ref int upgrad, StringBuilder firstCommentLine);

        /// <summary>
        /// The last argument is a native callback pointer. readAsapFile always passes IntPtr.Zero,
        /// so reading through this wrapper never registers a callback.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ReadAsapFile(IntPtr SAsLibInstance, string filename, string moduleName, IntPtr callbackMethod);

        /// <summary>
        /// Reached through writeAsapFile. Here firstCommentLine is an input string written into the
        /// file, unlike the StringBuilder output of SAsLib_GetAsapFilePreInfo.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_WriteAsapFile(IntPtr SAsLibInstance, string outFileName, string moduleName, string defaultInFileName, string firstCommentLine, IntPtr filterFunction, IntPtr progressFunction);

        /// <summary>
        /// Reports one count through the ref int for a single TSAsLibElementType. The array
        /// overload of getNumObjects calls this once per element type and adds up the successful
        /// results.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNumObjects(IntPtr SAsLibInstance, string moduleName, TSAsLibElementType Control, ref int numObjects);
        
        /// <summary>
        /// Unlike the name iterators, this import takes an explicit buffer length.
        /// getReadAsapFileError passes the StringBuilder's capacity as strLen.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetReadAsapFileError(IntPtr SAsLibInstance, StringBuilder errorStr, int strLen);

        /// <summary>
        /// Converts one raw value through a named conversion method of a module. The result comes
        /// back twice: as a double through the ref argument, and as text in the StringBuilder, for
        /// which no length is passed.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RawToPhys(IntPtr SAsLibInstance, string moduleName, IntPtr rawData, TDataType DataType, TByteOrder ByteOrder, UInt64 BitMask, string compuMethodName, Byte decimalSeparatorChar, ref Double resultAsPhys, StringBuilder resultAsString);

        /// <summary>
        /// Like SAsLib_RawToPhys, except that data type, byte order, mask and conversion come from
        /// the named measurement instead of being passed in.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RawToPhysMeasurement(IntPtr SAsLibInstance, string moduleName, string measurementName, IntPtr rawData, Byte DecimalSeparatorChar, ref Double resultAsPhys, StringBuilder resultAsString);

        /// <summary>
        /// Needs no instance handle, because the conversion method is supplied directly as a
        /// tCompuMethod struct instead of being looked up by name in a loaded module.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RawToPhysDirect(IntPtr rawData, TDataType dataType, TByteOrder byteOrder, UInt64 bitMask, ref tCompuMethod compuMethod, Byte decimalSeparator, ref Double resultAsPhys, StringBuilder resultAsString);

        /// <summary>
        /// The tAsapListElement is marshalled in and back out by ref. Each call yields the next
        /// system constant of the module, so the position between calls is kept by the native
        /// instance, not by this wrapper.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextSystemConstant(IntPtr SAsLibInstance, string pModuleName, ref tAsapListElement asapListElement);

        /// <summary>
        /// IF_DATA iterators follow one pattern for each owner object (module, measurement, memory
        /// segment, characteristic). Each call fills the ref tAsapListElement with the next entry.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAModulesNextIfData(IntPtr SAsLibInstance, string moduleName, ref tAsapListElement asapListElement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAMeasNextIfData(IntPtr SAsLibInstance, string moduleName, string measurementName, ref tAsapListElement AsapListElement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAMemSegsNextIfData(IntPtr SAsLibInstance, string moduleName, string memSegName, ref tAsapListElement AsapListElement);

        /// <summary>
        /// Two annotation layouts exist: tAnnotation for this call, and tAnnotation2 for the ...2
        /// variants. Each has its own wrapper method.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAChasNextAnnotation(IntPtr SAsLibInstance, string moduleName, string characteristicName, ref tAnnotation annotation);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAChasNextAnnotation2(IntPtr SAsLibInstance, string moduleName, string characteristicName, ref tAnnotation2 annotation);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAChasNextIfData(IntPtr SAsLibInstance, string moduleName, string characteristicName, ref tAsapListElement AsapListElement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAMeasNextAnnotation(IntPtr SAsLibInstance, string moduleName, string measurementName, ref tAnnotation annotation);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAMeasNextAnnotation2(IntPtr SAsLibInstance, string moduleName, string measurementName, ref tAnnotation2 annotation);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAAxisPtsNextAnnotation2(IntPtr SAsLibInstance, string moduleName, string axisPtsName, ref tAnnotation2 annotation);

        /// <summary>
        /// Returns, through the ref int, a size for annotation text in the given module.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetMaxAnnotationTextSize(IntPtr SAsLibInstance, string moduleName, ref int size);

        /// <summary>
        /// Project and module lookups take no module name. getProject and getModule let the caller
        /// choose checkForExistenceOnly; all other get wrappers send 0.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetProject(IntPtr SAsLibInstance, ref tProject project, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetModule(IntPtr SAsLibInstance, ref tModule module, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetMemorySegment(IntPtr pSAsLibInstance, string moduleName, ref tMemorySegment memorySegment, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCharacteristic2(IntPtr pSAsLibInstance, string moduleName, ref tCharacteristic characteristic, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetMeasurement(IntPtr pSAsLibInstance, string moduleName, ref tMeasurement measure, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetFunction(IntPtr pSAsLibInstance, string moduleName, ref tFunction function, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCompuMethod(IntPtr pSAsLibInstance, string moduleName, ref tCompuMethod compuMethod, int checkForExistenceOnly);

        /// <summary>
        /// Takes the compu tab as a raw pointer instead of a ref struct. getCompuTab therefore
        /// copies the struct into unmanaged memory before the call and back afterwards.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCompuTab(IntPtr pSAsLibInstance, string moduleName, IntPtr compuTab, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAxisPts(IntPtr pSAsLibInstance, string moduleName, ref tAxisPts axisPts, int checkForExistenceOnly);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCompuVTab(IntPtr pSAsLibInstance, string moduleName, ref tCompuVTab compuVTab, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetACompuVTabValueByIndex(IntPtr AsLibInstance, string moduleName, string compuVTabName, ref tVTabValue tabValue);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetACompuVTabsLargeVTab(IntPtr SAsLibInstance, string moduleName, string compuVTabName, ref tLargeVTabValue largeVTabValue);

        /// <summary>
        /// Record layouts are read through the ...2 layout struct. The sorted element array of a
        /// layout comes from the next import, through an out RL2 that the native call fills.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetRecordLayout2(IntPtr pSAsLibInstance, string moduleName, ref tRecordLayout2 recordLayout, int checkForExistenceOnly);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetRecordLayoutElementArraySorted(IntPtr pSAsLibInstance, string moduleName, string layoutName, out RL2 sortedRLRecords);

        /// <summary>
        /// Looks up a single system constant, as opposed to stepping through them with
        /// SAsLib_GetNextSystemConstant. getSystemConstant passes 0 for checkForExistenceOnly.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetSystemConstant(IntPtr pSAsLibInstance, string moduleName, ref tAsapListElement asapListElement, int checkForExistenceOnly);

        /// <summary>
        /// Writes measurement names into the StringBuilder, limited by listStringSize.
        /// beginWithSuccOf and wildCardString filter the list; getMeasurementList fixes them to
        /// null and "*".
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetMeasurementList(IntPtr pSAsLibInstance, string moduleName, StringBuilder listString, int listStringSize, string beginWithSuccOf, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCalibrationMethod(IntPtr pSAsLibInstance, string moduleName, ref tCalibrationMethod calibrationMethod, int checkForExistenceOnly);

        /// <summary>
        /// First half of a two-step read. It reports how many values a calibration handle holds, so
        /// the caller can allocate the array for SAsLib_GetCalibrationHandleValues.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCalibrationHandleNumValues(IntPtr pSAsLibInstance, string moduleName, string calibrationMethodName, UInt32 calibrationHandleIndex, ref UInt32 numValues);

        /// <summary>
        /// The UInt32[] is passed as a buffer of numValueArrayElements entries for the native side
        /// to fill. getCalibrationHandleValues sizes it from the count returned by the import
        /// above.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetCalibrationHandleValues(IntPtr pSAsLibInstance, string moduleName, string calibrationMethodName, UInt32 calibrationHandleIndex, UInt32 numValueArrayElements,
            UInt32[]  numValues);
	
	    /// <summary>
	    /// Name iterators. Each call writes the next name matching wildCardString into the
	    /// StringBuilder. No buffer length is passed, so the StringBuilder's capacity must already
	    /// cover the longest name.
	    /// </summary>
	    [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextModuleName(IntPtr SAsLibInstance, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextMemorySegmentName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextCharacteristicName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextMeasurementName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextFunctionName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextCompuMethodName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextCompuTabName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextCompuVTabName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextAxisPtsName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextRecordLayoutName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetNextCalibrationMethodName(IntPtr SAsLibInstance, string moduleName, StringBuilder nextName, string wildCardString);

        /// <summary>
        /// These iterate the DefCha, RefCha, OutMea, InMea, LocMea and SubFunc lists of one
        /// function, writing the next name into the StringBuilder. They take no wildcard and no
        /// buffer length.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextDefChaName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextRefChaName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextOutMeaName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextInMeaName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextLocMeaName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_GetAFuncsNextSubFuncName(IntPtr SAsLibInstance, string moduleName, string functionName, StringBuilder nextName);

        /// <summary>
        /// Create imports take the new object's description by ref. Apart from project and module,
        /// they also take the name of the module that receives the object.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateProject(IntPtr AsLibInstance, ref tProject project);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateModule(IntPtr SAsLibInstance, ref tModule module);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateMemorySegment(IntPtr SAsLibInstance, string moduleName, ref tMemorySegment memory);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateCharacteristic2(IntPtr SAsLibInstance, string moduleName, ref tCharacteristic characteristic);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateMeasurement(IntPtr SAsLibInstance, string moduleName, ref tMeasurement tMeasurement);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateFunction(IntPtr SAsLibInstance, string moduleName, ref tFunction function);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateCompuMethod(IntPtr SAsLibInstance, string moduleName, ref tCompuMethod compuMethod);
        
        /// <summary>
        /// Like SAsLib_GetCompuTab, this takes a raw pointer. createCompuTab copies its struct into
        /// unmanaged memory for the call and copies nothing back.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateCompuTab(IntPtr SAsLibInstance, string moduleName, IntPtr compuTab);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateCompuVTab(IntPtr SAsLibInstance, string moduleName, ref tCompuVTab compuVTab);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_CreateAxisPts(IntPtr SAsLibInstance, string moduleName, ref tAxisPts axisPts);

        /// <summary>
        /// Adds one name to one of a function's DefCha, RefCha, OutMea, InMea, LocMea or SubFunc
        /// lists. The matching SAsLib_RemFromAFuncs... imports remove a name again.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsDefChaList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsRefChaList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsOutMeaList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsInMeaList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsLocMeaList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAFuncsSubFuncList(IntPtr SAsLibInstance, string moduleName, string functionName, string nameToAdd);
        
        /// <summary>
        /// The system constant is given as a name and a string value. SAsLib_RemFromSysConstantList
        /// removes it by name alone.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToSystemConstantList(IntPtr SAsLibInstance, string moduleName, string systemConstantName, string systemConstantValue);
        
        /// <summary>
        /// IF_DATA entries are attached to an object as a whole tAsapListElement, but the
        /// SAsLib_RemFrom...IfDataList imports remove them by IF_DATA name only.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAMemSegsIfDataList(IntPtr AsLibInstance, string moduleName, string memorySegmentName, ref tAsapListElement asapListElement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAChasIfDataList(IntPtr AsLibInstance, string moduleName, string characteristicName, ref tAsapListElement asapListElement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAMeasIfDataList(IntPtr AsLibInstance, string moduleName, string measurementName, ref tAsapListElement asapListElement);
        
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAAxisPtsIfDataList(IntPtr AsLibInstance, string moduleName, string axisPtsName, ref tAsapListElement asapListElement);
        
        /// <summary>
        /// Annotations are added for characteristics and measurements in the tAnnotation layout.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAChasAnnotatList(IntPtr AsLibInstance, string moduleName, string characteristicName, ref tAnnotation annotation);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_AddToAMeasAnnotatList(IntPtr AsLibInstance, string moduleName, string measurementName, ref tAnnotation annotation);
        
        #region modifiers functions

        /// <summary>
        /// Change imports take the edited description by ref. As with the create imports, project
        /// and module changes need no module name.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeProject(IntPtr SAsLibInstance, ref tProject project);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeModule(IntPtr SAsLibInstance, ref tModule module);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeMemorySegment(IntPtr SAsLibInstance, string moduleName, ref tMemorySegment segment);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeCharacteristic2(IntPtr SAsLibInstance, string moduleName, ref tCharacteristic characteristic);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeMeasurement(IntPtr SAsLibInstance, string moduleName, ref tMeasurement measurement);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeFunction(IntPtr SAsLibInstance, string moduleName, ref tFunction function);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeCompuMethod(IntPtr SAsLibInstance, string moduleName, ref tCompuMethod compuMethod);

        /// <summary>
        /// Unlike the get and create compu tab imports, this one takes the struct by ref and leaves
        /// the copying to the marshaller.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeCompuTab(IntPtr SAsLibInstance, string moduleName, ref tCompuTab compuTab);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeCompuVTab(IntPtr SAsLibInstance, string moduleName, ref tCompuVTab compuVTab);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeACompuVTabsLargeVTab(IntPtr SAsLibInstance, string moduleName, string compuVTabName, ref tLargeVTabValue largeVTablValue);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_ChangeAxisPts(IntPtr SAsLibInstance, string moduleName, ref tAxisPts axisPts);

        /// <summary>
        /// Remove imports identify the object only by module name and object name.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveModule(IntPtr SAsLibInstance, string moduleName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveMemorySegment(IntPtr SAsLibInstance, string moduleName, string memorySegmentName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveCharacteristic(IntPtr SAsLibInstance, string moduleName, string characteristicName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveMeasurement(IntPtr SAsLibInstance, string moduleName, string measurementName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveFunction(IntPtr SAsLibInstance, string moduleName, string functionName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveCompuMethod(IntPtr SAsLibInstance, string moduleName, string compuMethodName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveCompuTab(IntPtr SAsLibInstance, string moduleName, string compuTabName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveCompuVTab(IntPtr SAsLibInstance, string moduleName, string compuVTabName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveAxisPts(IntPtr SAsLibInstance, string moduleName, string axisPtsName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemoveRecordLayout(IntPtr SAsLibInstance, string moduleName, string recordLayoutName);

        /// <summary>
        /// Each removes one name from a function's list and mirrors an SAsLib_AddToAFuncs...
        /// import.
        /// </summary>
        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsDefChaList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsRefChaList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsInMeaList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsOutMeaList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsLocMeaList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAFuncsSubFuncList(IntPtr pSAsLibInstance, string moduleName, string functionName, string refToRemove);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromSysConstantList(IntPtr SAsLibInstance, string moduleName, string systemConstantName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAMemSegsIfDataList(IntPtr AsLibInstance, string moduleName, string memorySegmentName, string ifDataName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAChasIfDataList(IntPtr SAsLibInstance, string moduleName, string characteristicName, string cfDataName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAMeasIfDataList(IntPtr SAsLibInstance, string moduleName, string measurementName, string ifDataName);

        [DllImport(mSAsLibDLL, CharSet = CharSet.Ansi)]
        private static extern TSAsLibReturnCode SAsLib_RemFromAAxisPtsIfDataList(IntPtr SAsLibInstance, string moduleName, string axisPtsName, string ifDataName);

        #endregion //modifiers functions


#region IfData

        /// <summary>
        /// Creates an IF_DATA instance on top of an existing SAsLib instance handle. The wrappers
        /// pass null as module name and store the new handle in mSAsIfDataInstance.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_CreateInstance(ref IntPtr pSAsLibIfDataInstance, IntPtr pSAsLibInstance, string moduleName);

        /// <summary>
        /// Dispose calls this before SAsLib_DestroyInstance, so the IF_DATA instance is released
        /// before the main handle it was created from.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_DestroyInstance(IntPtr pSAsLibIfDataInstance);

        /// <summary>
        /// Module-level IF_DATA readers hand back a pointer to native data through the out IntPtr.
        /// The wrappers copy that data into a managed object with Marshal.PtrToStructure.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetModuleIfDataETK(IntPtr pSAsLibIfDataInstance, out IntPtr pIfDataETK);

        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetModuleIfDataCCP(IntPtr pSAsLibIfDataInstance, out IntPtr pIfDataCCP);

        /// <summary>
        /// The managed name differs from the export: EntryPoint binds this method to
        /// SAsLibIfData_GetModuleIfDataKWP2000 in the DLL.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL, EntryPoint = "SAsLibIfData_GetModuleIfDataKWP2000")]
        private static extern TSAsLibReturnCode SAsLibIfData_GetModuleIfDataKWP(IntPtr pSAsLibIfDataInstance, out IntPtr pIfDataKWP);

        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetModuleIfDataXCP(IntPtr pSAsLibIfDataInstance, out IntPtr pIfDataXCP);

        /// <summary>
        /// tObjIfData is passed without ref but marked [In, Out], which asks the marshaller to
        /// carry its contents into the call and back out again.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetAMeasIfData(IntPtr pSAsLibIfDataInstance, String measurementName, [In, Out] tObjIfData pMeasIfData);

        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetACharaIfData(IntPtr pSAsLibIfDataInstance, String characteristicName, [In, Out] tObjIfData pCharaIfData);

        /// <summary>
        /// Visualisation data is filled through a ref struct, unlike the tObjIfData queries.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetAMeasIfDataExtVisualisation(IntPtr pSAsLibIfDataInstance, String measurementName, ref tExtVisualisation pExtVisu);

        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetACharaIfDataExtVisualisation(IntPtr pSAsLibIfDataInstance, String charecteristicName, ref tExtVisualisation pExtVisu);

        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_GetAMemSegsIfData(IntPtr pSasLibIfDataInstance, String memorySegmentName, [In, Out] tObjIfData pMemSegIfData);

        /// <summary>
        /// Releases the protocol resources held by a tObjIfData. freeObjIfData exposes it as a
        /// static method because no instance handle is involved.
        /// </summary>
        [DllImport(mSAsLibIfDataDLL)]
        private static extern TSAsLibReturnCode SAsLibIfData_FreeObjIfDataProtoResources([In, Out] tObjIfData pMemSegIfData);
        

#endregion


        // handle to the instance
        private IntPtr mSAsInstance;
        /// <summary>
        /// Created on demand by the first IF_DATA method and reused by all later ones. IntPtr.Zero
        /// means no IF_DATA instance exists yet, which is also the state Dispose leaves behind.
        /// </summary>
        private IntPtr mSAsIfDataInstance = IntPtr.Zero;


        /// <summary>
        /// Constructor.
        /// Throws an ApplicationException if the SAsLib couldn't be instantiated.
        /// </summary>
        public SAsLib()
        {
            // Starts at zero. A finalizer still runs for an object whose constructor threw, and
            // Dispose skips the destroy call while this field is zero.
            mSAsInstance = System.IntPtr.Zero;
            TSAsLibReturnCode ret = TSAsLibReturnCode.ERROR;
            // create instance
            ret = SAsLib_CreateInstance(ref mSAsInstance);

            if (TSAsLibReturnCode.OK != ret)
            {
                // ToString gives the enum member name of the returned code. A numeric value with
                // no matching member would print as the plain number.
                throw new ApplicationException(ret.ToString());
            }
        }


        #region methods - benefit

        /// <summary>
        /// Tries to determine the EPK as a file name from a given .a2l file
        /// </summary>
        /// <returns>Either null, if the EPK couldn't be determined (e.g. the A2L file is invalid)
        /// or the EPK followed by the A2L file's extension, in lower case
        /// or the A2L file name in lower case, if the EPK is empty
        /// </returns>
        public static string getEPKasFilename(string a2lFilename)
        {
            // The using block disposes the temporary instance on every return path, including both
            // early null returns, so nothing loaded here outlives the call.
            using (SAsLib sasLib = new SAsLib())
            {
                // Any code other than OK yields null. The reason cannot be fetched afterwards with
                // getReadAsapFileError, because the instance is disposed when the block exits.
                if (TSAsLibReturnCode.OK != sasLib.readAsapFile(a2lFilename))
                {
                    return null;
                }

                tModule module = new tModule();
                // The null module name is never forwarded, so the module comes from
                // SAsLib_GetModule with a freshly constructed tModule as input; 0 asks for more
                // than an existence check.
                if (TSAsLibReturnCode.OK != sasLib.getModule(null, ref module, 0))
                {
                    return null;
                }

                // Trim removes double quotes only at both ends of the EPK string; quotes inside
                // remain. For example, a stored value of "AB/CD" in quotes becomes AB/CD.
                string epk = module.ModPar.Epk.Str.Trim(new char[] { '"' });
                string epkFilename = null;
                if (string.IsNullOrEmpty(epk))
                {
                    // An EPK that is empty after trimming falls back to the A2L file name itself,
                    // lower-cased. For example, dir\Engine.A2L gives engine.a2l.
                    epkFilename = Path.GetFileName(a2lFilename).ToLower();
                }
                else
                {
                    // Characters invalid in file names are replaced, then the A2L extension is
                    // appended. Only the extension is lower-cased, so EPK AB/CD from Engine.A2L
                    // gives AB_CD.a2l.
                    epkFilename = convert2ValidFilename(epk) + Path.GetExtension(a2lFilename).ToLower();
                }
                return epkFilename;
            }
        }

        /// <summary>
        /// Tries to determine the EPK (as a file name) from a given .a2l file
        /// and returns an initialized SasLib instance with the given A2L file loaded.
        /// 
        /// c# Rule: If this method returns null as EPK file name, then SasLib will also be null!
        /// Otherwise, if an EPK file name is returned, the user is responsible for calling Dispose() on the 
        /// SasLib instance!
        /// </summary>
        /// <returns>Either null, if the EPK couldn't be determined (e.g. the A2L file is invalid)
        /// or the EPK followed by the A2L file's extension, in lower case
        /// or the A2L file name in lower case, if the EPK is empty
        /// </returns>
        public static string getEPKAndSasLibInst(string a2lFilename, out SAsLib sasLib)
        {
            // Also serves as the success flag: the finally block disposes the instance exactly
            // when this is still null on the way out.
            string epkFilename = null;                  // placeholder for the return value
            SAsLib localSasLibInst = null;              // placeholder because we cannot directly reference the sasLib out parameter
            sasLib = null;                              // initialize sasLib without doing anything useful!

            // wrap in try/finally block, so that dispose will be called in all cases
            // except when a valid EPK was found (and assigned to the return value)
            try
            {
                // create a new SasLib instance
                localSasLibInst = new SAsLib();

                // read the A2L file
                if (TSAsLibReturnCode.OK != localSasLibInst.readAsapFile(a2lFilename))
                {
                    // Leaves with epkFilename still null, so the finally block disposes the
                    // instance and the caller gets null in both the return value and sasLib.
                    return null;
                }

                // get the module
                tModule module = new tModule();
                if (TSAsLibReturnCode.OK != localSasLibInst.getModule(null, ref module, 0))
                {
                    return null;
                }

                // determine the EPK
                string epk = module.ModPar.Epk.Str.Trim(new char[] { '"' });
                if (string.IsNullOrEmpty(epk))
                {
                    epkFilename = Path.GetFileName(a2lFilename).ToLower();
                }
                else
                {
                    // Once epkFilename is non-null, the instance is no longer disposed below and
                    // belongs to the caller through sasLib.
                    epkFilename = convert2ValidFilename(epk) + Path.GetExtension(a2lFilename).ToLower();
                }

                // assign the c# out parameter of this function to our local sasLib instance
                sasLib = localSasLibInst;
            }
            finally
            {
                // This also covers exceptions thrown after construction: epkFilename is still null
                // then, so the instance is disposed before the exception propagates. If the
                // constructor itself throws, localSasLibInst stays null and nothing is disposed
                // here.
                if (null == epkFilename && null != localSasLibInst)
                {
                    // dispose the newly created SasLib instance as we were not able to determine the EPK from the A2L file
                    localSasLibInst.Dispose();
                }
            }
            // return the EPK
            return epkFilename;
        }
        #endregion //methods - benefit


        #region methods

        /// <summary>
        /// Reads a ASAP2 file.
        /// Returns on success TSAsLibReturnCode.OK otherwise TSAsLibReturnCode.ERROR.
        /// If messages (errors and warnings) occurred while reading the ASAP2 file the function getReadAsapFileError() can be
        /// used to get further informations.
        /// </summary>
        /// <param name="fileName">The filename of the ASAP2 file.</param>
        /// <param name="moduleName">The name of the module.</param>
        internal TSAsLibReturnCode readAsapFile(string fileName, string moduleName)
        {
            // The native callback pointer is always zero here. A null moduleName comes from the
            // public one-argument overload.
            return SAsLib_ReadAsapFile(mSAsInstance, fileName, moduleName, System.IntPtr.Zero);
        }
        /// <summary>
        /// This public overload always reads with a null module name. The overload that takes a
        /// module name is internal, so only code in this assembly can pass one.
        /// </summary>
        public TSAsLibReturnCode readAsapFile(string fileName)
        {
            return readAsapFile(fileName, null);
        }

        /// <summary>
        /// Writes a ASAP2 file.
        /// Returns on success TSAsLibReturnCode.OK otherwise TSAsLibReturnCode.ERROR.
        /// </summary>
        /// <param name="fileName">The name of the file to be written.</param>
        public TSAsLibReturnCode writeAsapFile(string fileName, string moduleName, string templateFileName, string firstCommentLine)
        {
            // Both native function-pointer arguments are zero, so no filter or progress function
            // is installed. templateFileName is forwarded as the native defaultInFileName.
            return SAsLib_WriteAsapFile(mSAsInstance, fileName, moduleName, templateFileName, firstCommentLine, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Gets the number of elements of the element type.
        /// Returns on success TSAsLibReturnCode.OK otherwise TSAsLibReturnCode.ERROR.
        /// Elements which can be used for measurements are in the TSAsLibElementType enumeration flagged with "meas".
        /// Elements which can be used for calibration are in the TSAsLibElementType enumeration flagged with "cal".
        /// </summary>
        /// <param name="moduleName">Filter (is not used at the moment!)</param>
        /// <param name="elementType">Filter the element type.</param>
        /// <param name="numObjects">Holds finally the number of elements</param>
        public TSAsLibReturnCode getNumObjects(string moduleName, TSAsLibElementType elementType, ref int numObjects)
        {
            // numObjects only carries a count when OK is returned. The array overload relies on
            // this by skipping types whose call failed.
            return SAsLib_GetNumObjects(mSAsInstance, moduleName, elementType, ref numObjects);
        }

        /// <summary>
        /// Returns the sum of objects of all provided filter elements
        /// </summary>
        /// <param name="moduleName">Filter for the module name</param>
        /// <param name="elementTypes">Element types array derived from the TSasLibElementType</param>
        /// <returns>Sum of all found filtered object element types</returns>
        public uint getNumObjects(string moduleName, TSAsLibElementType[] elementTypes)
        {
            // size is reused across iterations. A failed call skips the addition, so a stale count
            // left over from an earlier type is never added.
            int size = 0;
            int sum = 0;
            // Example: types returning 3 and 5, with one failing type between them, give 8. An
            // empty array gives 0.
            foreach (TSAsLibElementType eType in elementTypes)
            {
                if (TSAsLibReturnCode.OK != this.getNumObjects(moduleName, eType, ref size))
                {
                    continue;
                }
                else
                {
                    sum += size;
                }
            }
            return (uint)sum;
        }

        /// <summary>
        /// Can be used to get information on the last error or warning that occurred while reading an ASAP2 file.
        /// Returns on success TSAsLibReturnCode.OK otherwise TSAsLibReturnCode.ERROR.
        /// </summary>
        /// <param name="sb">A StringBuilder to hold the error message.</param>
        public TSAsLibReturnCode getReadAsapFileError(StringBuilder sb)
        {
            // Setting Capacity makes the buffer 2048 characters, and the same number tells the
            // native side how much it may write. A builder that already holds more than 2048
            // characters makes this setter throw ArgumentOutOfRangeException.
            sb.Capacity = 2048;
            return SAsLib_GetReadAsapFileError(mSAsInstance, sb, sb.Capacity);
        }

        /// <summary>
        /// The getNext... wrappers forward directly. The caller must size the StringBuilder's
        /// capacity, and repeated calls on the same instance step through the matching names.
        /// </summary>
        public TSAsLibReturnCode getNextModuleName(StringBuilder nextModule, string wildCardString)
        {
            return SAsLib_GetNextModuleName(mSAsInstance, nextModule, wildCardString);
        }
        public TSAsLibReturnCode getNextMemorySegmentName(string moduleName, StringBuilder nextName, string wildCardString)
        {
            return SAsLib_GetNextMemorySegmentName(mSAsInstance, moduleName, nextName, wildCardString);
        }
        public TSAsLibReturnCode getNextCharacteristicName(string moduleName, StringBuilder nextCharacteristicName, string wildCardString)
        {
            return SAsLib_GetNextCharacteristicName(mSAsInstance, moduleName, nextCharacteristicName, wildCardString);
        }
        public TSAsLibReturnCode getNextMeasurementName(string moduleName, StringBuilder measurement, string wildCardString)
        {
            return SAsLib_GetNextMeasurementName(mSAsInstance, moduleName, measurement, wildCardString);
        }
        public TSAsLibReturnCode getNextFunctionName(string moduleName, StringBuilder nextFunctionName, string wildCardString)
        {
            return SAsLib_GetNextFunctionName(mSAsInstance, moduleName, nextFunctionName, wildCardString);
        }
        public TSAsLibReturnCode getNextCompuMethodName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextCompuMethodName(mSAsInstance, moduleName, name, wildCardString);
        }
        public TSAsLibReturnCode getNextCompuTabName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextCompuTabName(mSAsInstance, moduleName, name, wildCardString);
        }
        public TSAsLibReturnCode getNextCompuVTabName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextCompuVTabName(mSAsInstance, moduleName, name, wildCardString);
        }
        public TSAsLibReturnCode getNextAxisPtsName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextAxisPtsName(mSAsInstance, moduleName, name, wildCardString);
        }
        public TSAsLibReturnCode getNextRecordLayoutName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextRecordLayoutName(mSAsInstance, moduleName, name, wildCardString);
        }
        public TSAsLibReturnCode getNextCalibrationMethodName(string moduleName, StringBuilder name, string wildCardString)
        {
            return SAsLib_GetNextCalibrationMethodName(mSAsInstance, moduleName, name, wildCardString);
        }
        /// <summary>
        /// Function-list iterators use the same calling pattern as the name iterators above, but
        /// without a wildcard filter.
        /// </summary>
        public TSAsLibReturnCode getAFuncsNextDefChaName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextDefChaName(mSAsInstance, moduleName, functionName, nextName);
        }
        public TSAsLibReturnCode getAFuncsNextRefChaName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextRefChaName(mSAsInstance, moduleName, functionName, nextName);
        }
        public TSAsLibReturnCode getAFuncsNextOutMeaName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextOutMeaName(mSAsInstance, moduleName, functionName, nextName);
        }
        public TSAsLibReturnCode getAFuncsNextInMeaName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextInMeaName(mSAsInstance, moduleName, functionName, nextName);
        }
        public TSAsLibReturnCode getAFuncsNextLocMeaName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextLocMeaName(mSAsInstance, moduleName, functionName, nextName);
        }
        public TSAsLibReturnCode getAFuncsNextSubFuncName(string moduleName, string functionName, StringBuilder nextName)
        {
            return SAsLib_GetAFuncsNextSubFuncName(mSAsInstance, moduleName, functionName, nextName);
        }

        /// <summary>
        /// The tAsapListElement goes in and comes back filled, so the caller sees the next system
        /// constant in the same variable it passed.
        /// </summary>
        public TSAsLibReturnCode getNextSystemConstant(string moduleName, ref tAsapListElement asapListElement)
        {
            return SAsLib_GetNextSystemConstant(mSAsInstance, moduleName, ref asapListElement);
        }

        public TSAsLibReturnCode GetAModulesNextIfData(string moduleName, ref tAsapListElement asapListElement)
        {
            // Module-level IF_DATA iterator. The measurement, memory segment and characteristic
            // variants below also take the owner object's name.
            return SAsLib_GetAModulesNextIfData(mSAsInstance, moduleName, ref asapListElement);
        }

        public TSAsLibReturnCode getAMeasNextIfData(string moduleName, string measureName, ref tAsapListElement asapListElement)
        {
            return SAsLib_GetAMeasNextIfData(mSAsInstance, moduleName, measureName, ref asapListElement);
        }
        public TSAsLibReturnCode GetAMemSegsNextIfData(string moduleName, string memSegName, ref tAsapListElement asapListElement)
        {
            return SAsLib_GetAMemSegsNextIfData(mSAsInstance, moduleName, memSegName, ref asapListElement);
        }

        public TSAsLibReturnCode getAChasNextAnnotation(string moduleName, string characteristicName, ref tAnnotation annotation)
        {
            return SAsLib_GetAChasNextAnnotation(mSAsInstance, moduleName, characteristicName, ref annotation);
        }

        public TSAsLibReturnCode getAChasNextAnnotation2(string moduleName, string characteristicName, ref tAnnotation2 annotation)
        {
            return SAsLib_GetAChasNextAnnotation2(mSAsInstance, moduleName, characteristicName, ref annotation);
        }

        public TSAsLibReturnCode GetAChasNextIfData(string moduleName, string characteristicName, ref tAsapListElement asapListElement)
        {
            return SAsLib_GetAChasNextIfData(mSAsInstance, moduleName, characteristicName, ref asapListElement);
        }

        public TSAsLibReturnCode getAMeasNextAnnotation(string moduleName, string measurementName, ref tAnnotation annotation)
        {
            return SAsLib_GetAMeasNextAnnotation(mSAsInstance, moduleName, measurementName, ref annotation);
        }

        public TSAsLibReturnCode getAMeasNextAnnotation2(string moduleName, string measurementName, ref tAnnotation2 annotation)
        {
            return SAsLib_GetAMeasNextAnnotation2(mSAsInstance, moduleName, measurementName, ref annotation);
        }

        /// <summary>
        /// Annotations of axis points are read in the tAnnotation2 layout.
        /// </summary>
        public TSAsLibReturnCode getAAxisPtsNextAnnotation2(string moduleName, string axisPtsName, ref tAnnotation2 annotation)
        {
            return SAsLib_GetAAxisPtsNextAnnotation2(mSAsInstance, moduleName, axisPtsName, ref annotation);
        }

        public TSAsLibReturnCode getMaxAnnotationTextSize(string moduleName, ref int size)
        {
            return SAsLib_GetMaxAnnotationTextSize(mSAsInstance, moduleName, ref size);
        }

        /// <summary>
        /// moduleName is not forwarded, because the native call has no such parameter.
        /// checkForExistenceOnly is passed through as given.
        /// </summary>
        public TSAsLibReturnCode getProject(string moduleName, ref tProject project, int checkForExistenceOnly)
        {
            return SAsLib_GetProject(mSAsInstance, ref project, checkForExistenceOnly);
        }

        /// <summary>
        /// Same as getProject: moduleName is dropped and the caller's checkForExistenceOnly flag is
        /// forwarded.
        /// </summary>
        public TSAsLibReturnCode getModule(string moduleName, ref tModule module, int checkForExistenceOnly)
        {
            return SAsLib_GetModule(mSAsInstance, ref module, checkForExistenceOnly);
        }

        /// <summary>
        /// From here on the getters pass 0 for checkForExistenceOnly, so callers cannot ask for an
        /// existence-only check through them.
        /// </summary>
        public TSAsLibReturnCode getMemorySegment(string moduleName, ref tMemorySegment memorySegment)
        {
            return SAsLib_GetMemorySegment(mSAsInstance, moduleName, ref memorySegment, 0);
        }

        public TSAsLibReturnCode getCharacteristic(string moduleName, ref tCharacteristic characteristic)
        {
            return SAsLib_GetCharacteristic2(mSAsInstance, moduleName, ref characteristic, 0);
        }

        public TSAsLibReturnCode getMeasurement(string moduleName, ref tMeasurement measurement)
        {
            return SAsLib_GetMeasurement(mSAsInstance, moduleName, ref measurement, 0);
        }

        public TSAsLibReturnCode getFunction(string moduleName, ref tFunction function)
        {
            return SAsLib_GetFunction(mSAsInstance, moduleName, ref function, 0);
        }

        public TSAsLibReturnCode getCompuMethod(string moduleName, ref tCompuMethod compuMethod)
        {
            return SAsLib_GetCompuMethod(mSAsInstance, moduleName, ref compuMethod, 0);
        }

        /// <summary>
        /// tCompuTab travels as a raw pointer. It is copied into a block from AllocHGlobal, the
        /// native call works on that block, and the block's contents are copied back into compuTab
        /// before it is freed.
        /// </summary>
        public TSAsLibReturnCode getCompuTab(string moduleName, ref tCompuTab compuTab)
        {
            // wrap struct to pointer
            IntPtr ptrCompuTab = Marshal.AllocHGlobal(Marshal.SizeOf(compuTab));
            // fDeleteOld is false because the block comes fresh from AllocHGlobal and holds no
            // earlier structure whose references would need releasing.
            Marshal.StructureToPtr(compuTab, ptrCompuTab, false);

            // call native function
            TSAsLibReturnCode ret = SAsLib_GetCompuTab(mSAsInstance, moduleName, ptrCompuTab, 0);

            // marshal back again
            Marshal.PtrToStructure(ptrCompuTab, compuTab);

            // free COM pointer
            Marshal.FreeHGlobal(ptrCompuTab);
            // The copy-back happens whatever code the native call returned, so compuTab mirrors
            // the buffer even after a failed call. The code itself is returned unchanged.
            return ret;
        }

        public TSAsLibReturnCode getCompuVTab(string moduleName, ref tCompuVTab compuVTab)
        {
            return SAsLib_GetCompuVTab(mSAsInstance, moduleName, ref compuVTab, 0);
        }

        public TSAsLibReturnCode getACompuVTabValueByIndex(string moduleName, string compuVTabName, ref tVTabValue tabValue)
        {
            return SAsLib_GetACompuVTabValueByIndex(mSAsInstance, moduleName, compuVTabName, ref tabValue);
        }

        public TSAsLibReturnCode getACompuVTabsLargeVTab(string moduleName, string compuVTabName, ref tLargeVTabValue largeVTabValue)
        {
            return SAsLib_GetACompuVTabsLargeVTab(mSAsInstance, moduleName, compuVTabName, ref largeVTabValue);
        }

        public TSAsLibReturnCode getAxisPts(string moduleName, ref tAxisPts axisPts)
        {
            return SAsLib_GetAxisPts(mSAsInstance, moduleName, ref axisPts, 0);
        }

        public TSAsLibReturnCode getRecordLayout2(string moduleName, ref tRecordLayout2 recordLayout)
        {
            return SAsLib_GetRecordLayout2(mSAsInstance, moduleName, ref recordLayout, 0);
        }

        /// <summary>
        /// Exposes the native sorted element array under another name. recordLayout is an out RL2
        /// filled entirely by the native call.
        /// </summary>
        public TSAsLibReturnCode getRecordLayoutRecords(string moduleName, string layoutName, out RL2 recordLayout)
        {
            return SAsLib_GetRecordLayoutElementArraySorted(mSAsInstance, moduleName, layoutName, out recordLayout);
        }

        public TSAsLibReturnCode getSystemConstant(string moduleName, ref tAsapListElement asapListElement)
        {
            return SAsLib_GetSystemConstant(mSAsInstance, moduleName, ref asapListElement, 0);
        }

        public TSAsLibReturnCode getCalibrationMethod(string moduleName, ref tCalibrationMethod calibrationMethod)
        {
            return SAsLib_GetCalibrationMethod(mSAsInstance, moduleName, ref calibrationMethod, 0);
        }

        /// <summary>
        /// Makes two native calls: first the count, then the values into an array of exactly that
        /// size. For example, a handle with 4 values yields a UInt32[4]; a count of 0 yields an
        /// empty array, not null.
        /// </summary>
        public TSAsLibReturnCode getCalibrationHandleValues(string moduleName, string calibrationMethodName, UInt32 calibrationHandleIndex, out UInt32[] valueArray)
        {
            UInt32 numValues = 0;
            // Stays null when the count call fails, so a null array tells the caller that nothing
            // was allocated.
            valueArray = null;
            TSAsLibReturnCode ret = TSAsLibReturnCode.ERROR;

            ret = SAsLib_GetCalibrationHandleNumValues(mSAsInstance, moduleName, calibrationMethodName, calibrationHandleIndex, ref numValues);
            if (TSAsLibReturnCode.OK != ret)
            {
                // The error code of the count call is returned unchanged, and the value call is
                // not made.
                return ret;
            }

            valueArray = new UInt32[numValues];

            // If this second call fails, valueArray is still returned allocated, together with the
            // error code.
            ret = SAsLib_GetCalibrationHandleValues(mSAsInstance, moduleName, calibrationMethodName, calibrationHandleIndex, numValues, valueArray);
            return ret;
        }

        /// <summary>
        /// Create wrappers forward the caller's struct by ref, so any fields the native call writes
        /// back appear in the caller's variable.
        /// </summary>
        public TSAsLibReturnCode createProject(ref tProject project)
        {
            return SAsLib_CreateProject(mSAsInstance, ref project);
        }

        public TSAsLibReturnCode createModule(ref tModule module)
        {
            return SAsLib_CreateModule(mSAsInstance, ref module);
        }

        public TSAsLibReturnCode createMemorySegment(string moduleName, ref tMemorySegment memory)
        {
            return SAsLib_CreateMemorySegment(mSAsInstance, moduleName, ref memory);
        }

        public TSAsLibReturnCode createCharacteristic(string moduleName, ref tCharacteristic characteristic)
        {
            return SAsLib_CreateCharacteristic2(mSAsInstance, moduleName, ref characteristic);
        }

        public TSAsLibReturnCode createMeasurement(string moduleName, ref tMeasurement tMeasurement)
        {
            return SAsLib_CreateMeasurement(mSAsInstance, moduleName, ref tMeasurement);
        }

        public TSAsLibReturnCode createFunction(string moduleName, ref tFunction function)
        {
            return SAsLib_CreateFunction(mSAsInstance, moduleName, ref function);
        }

        public TSAsLibReturnCode createCompuMethod(string moduleName, ref tCompuMethod compuMethod)
        {
            return SAsLib_CreateCompuMethod(mSAsInstance, moduleName, ref compuMethod);
        }

        /// <summary>
        /// Copies compuTab into unmanaged memory for the call and frees that memory afterwards.
        /// Unlike getCompuTab, nothing is copied back, so the caller's struct keeps its values.
        /// </summary>
        public TSAsLibReturnCode createCompuTab(string moduleName, ref tCompuTab compuTab)
        {
            IntPtr ptrCompuTab = Marshal.AllocHGlobal(Marshal.SizeOf(compuTab));
            Marshal.StructureToPtr(compuTab, ptrCompuTab, false);
            TSAsLibReturnCode ret = SAsLib_CreateCompuTab(mSAsInstance, moduleName, ptrCompuTab);
            Marshal.FreeHGlobal(ptrCompuTab);
            return ret;
        }

        public TSAsLibReturnCode createCompuVTab(string moduleName, ref tCompuVTab compuVTab)
        {
            return SAsLib_CreateCompuVTab(mSAsInstance, moduleName, ref compuVTab);
        }

        public TSAsLibReturnCode createAxisPts(string moduleName, ref tAxisPts axisPts)
        {
            return SAsLib_CreateAxisPts(mSAsInstance, moduleName, ref axisPts);
        }


        /// <summary>
        /// Function-list adders each put one name into one list of the named function. They mirror
        /// the getAFuncsNext... iterators and the remFromAFuncs... removers.
        /// </summary>
        public TSAsLibReturnCode addToAFuncsDefChaList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsDefChaList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        public TSAsLibReturnCode addToAFuncsRefChaList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsRefChaList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        public TSAsLibReturnCode addToAFuncsOutMeaList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsOutMeaList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        public TSAsLibReturnCode addToAFuncsInMeaList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsInMeaList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        public TSAsLibReturnCode addToAFuncsLocMeaList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsLocMeaList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        public TSAsLibReturnCode addToAFuncsSubFuncList(string moduleName, string functionName, string nameToAdd)
        {
            return SAsLib_AddToAFuncsSubFuncList(mSAsInstance, moduleName, functionName, nameToAdd);
        }

        /// <summary>
        /// The system constant is added as a name and a string value; remFromSysConstantList
        /// removes it by name alone.
        /// </summary>
        public TSAsLibReturnCode addToSystemConstantList(string moduleName, string systemConstantName, string systemConstantValue)
        {
            return SAsLib_AddToSystemConstantList(mSAsInstance, moduleName, systemConstantName, systemConstantValue);
        }

        /// <summary>
        /// IF_DATA adders take the whole list element by ref, while the matching
        /// remFrom...IfDataList methods take only the IF_DATA name.
        /// </summary>
        public TSAsLibReturnCode addToAMemSegsIfDataList(string moduleName, string memorySegmentName, ref tAsapListElement asapListElement)
        {
            return SAsLib_AddToAMemSegsIfDataList(mSAsInstance, moduleName, memorySegmentName, ref asapListElement);
        }

        public TSAsLibReturnCode addToAChasIfDataList(string moduleName, string characteristicName, ref tAsapListElement asapListElement)
        {
            return SAsLib_AddToAChasIfDataList(mSAsInstance, moduleName, characteristicName, ref asapListElement);
        }

        public TSAsLibReturnCode addToAMeasIfDataList(string moduleName, string measurementName, ref tAsapListElement asapListElement)
        {
            return SAsLib_AddToAMeasIfDataList(mSAsInstance, moduleName, measurementName, ref asapListElement);
        }

        public TSAsLibReturnCode addToAAxisPtsIfDataList(string moduleName, string axisPtsName, ref tAsapListElement asapListElement)
        {
            return SAsLib_AddToAAxisPtsIfDataList(mSAsInstance, moduleName, axisPtsName, ref asapListElement);
        }

        public TSAsLibReturnCode addToAChasAnnotationList(string moduleName, string characteristicName, ref tAnnotation annotation)
        {
            return SAsLib_AddToAChasAnnotatList(mSAsInstance, moduleName, characteristicName, ref annotation);
        }

        public TSAsLibReturnCode addToAMeasAnnotationList(string moduleName, string measurementName, ref tAnnotation annotation)
        {
            return SAsLib_AddToAMeasAnnotatList(mSAsInstance, moduleName, measurementName, ref annotation);
        }

        /// <summary>
        /// Change wrappers forward the edited struct by ref. Project and module changes take no
        /// module name.
        /// </summary>
        public TSAsLibReturnCode changeProject(ref tProject project)
        {
            return SAsLib_ChangeProject(mSAsInstance, ref project);
        }

        public TSAsLibReturnCode changeModule(ref tModule module)
        {
            return SAsLib_ChangeModule(mSAsInstance, ref module);
        }

        public TSAsLibReturnCode changeMemorySegment(string moduleName, ref tMemorySegment segment)
        {
            return SAsLib_ChangeMemorySegment(mSAsInstance, moduleName, ref segment);
        }

        public TSAsLibReturnCode changeCharacteristic(string moduleName, ref tCharacteristic characteristic)
        {
            return SAsLib_ChangeCharacteristic2(mSAsInstance, moduleName, ref characteristic);
        }

        public TSAsLibReturnCode changeMeasurement(string moduleName, ref tMeasurement measurement)
        {
            return SAsLib_ChangeMeasurement(mSAsInstance, moduleName, ref measurement);
        }

        public TSAsLibReturnCode changeFunction(string moduleName, ref tFunction function)
        {
            return SAsLib_ChangeFunction(mSAsInstance, moduleName, ref function);
        }

        public TSAsLibReturnCode changeCompuMethod(string moduleName, ref tCompuMethod compuMethod)
        {
            return SAsLib_ChangeCompuMethod(mSAsInstance, moduleName, ref compuMethod);
        }

        /// <summary>
        /// Here the compu tab goes by ref through the marshaller, not through the manual
        /// AllocHGlobal copy that getCompuTab and createCompuTab use.
        /// </summary>
        public TSAsLibReturnCode changeCompuTab(string moduleName, ref tCompuTab compuTab)
        {
            return SAsLib_ChangeCompuTab(mSAsInstance, moduleName, ref compuTab);
        }

        public TSAsLibReturnCode changeCompuVTab(string moduleName, ref tCompuVTab compuVTab)
        {
            return SAsLib_ChangeCompuVTab(mSAsInstance, moduleName, ref compuVTab);
        }

        public TSAsLibReturnCode changeACompuVTabsLargeVTab(string moduleName, string compuVTabName, ref tLargeVTabValue largeVTablValue)
        {
            return SAsLib_ChangeACompuVTabsLargeVTab(mSAsInstance, moduleName, compuVTabName, ref largeVTablValue);
        }

        public TSAsLibReturnCode changeAxisPts(string moduleName, ref tAxisPts axisPts)
        {
            return SAsLib_ChangeAxisPts(mSAsInstance, moduleName, ref axisPts);
        }

        /// <summary>
        /// Remove wrappers identify objects only by module and object name, and return the native
        /// code unchanged.
        /// </summary>
        public TSAsLibReturnCode removeModule(string moduleName)
        {
            return SAsLib_RemoveModule(mSAsInstance, moduleName);
        }

        public TSAsLibReturnCode removeMemorySegment(string moduleName, string memorySegmentName)
        {
            return SAsLib_RemoveMemorySegment(mSAsInstance, moduleName, memorySegmentName);
        }

        public TSAsLibReturnCode removeCharacteristic(string moduleName, string characteristicName)
        {
            return SAsLib_RemoveCharacteristic(mSAsInstance, moduleName, characteristicName);
        }

        public TSAsLibReturnCode removeMeasurement(string moduleName, string measurementName)
        {
            return SAsLib_RemoveMeasurement(mSAsInstance, moduleName, measurementName);
        }

        public TSAsLibReturnCode removeFunction(string moduleName, string functionName)
        {
            return SAsLib_RemoveFunction(mSAsInstance, moduleName, functionName);
        }

        public TSAsLibReturnCode removeCompuMethod(string moduleName, string compuMethodName)
        {
            return SAsLib_RemoveCompuMethod(mSAsInstance, moduleName, compuMethodName);
        }

        public TSAsLibReturnCode removeCompuTab(string moduleName, string compuTabName)
        {
            return SAsLib_RemoveCompuTab(mSAsInstance, moduleName, compuTabName);
        }

        public TSAsLibReturnCode removeCompuVTab(string moduleName, string compuVTabName)
        {
            return SAsLib_RemoveCompuVTab(mSAsInstance, moduleName, compuVTabName);
        }

        public TSAsLibReturnCode removeAxisPts(string moduleName, string axisPtsName)
        {
            return SAsLib_RemoveAxisPts(mSAsInstance, moduleName, axisPtsName);
        }

        public TSAsLibReturnCode removeRecordLayout(string moduleName, string recordLayoutName)
        {
            return SAsLib_RemoveRecordLayout(mSAsInstance, moduleName, recordLayoutName);
        }

        /// <summary>
        /// Function-list removers, one for each of the DefCha, RefCha, InMea, OutMea, LocMea and
        /// SubFunc lists.
        /// </summary>
        public TSAsLibReturnCode remFromAFuncsDefChaList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsDefChaList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromAFuncsRefChaList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsRefChaList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromAFuncsInMeaList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsInMeaList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromAFuncsOutMeaList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsOutMeaList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromAFuncsLocMeaList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsLocMeaList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromAFuncsSubFuncList(string moduleName, string functionName, string removeElementName)
        {
            return SAsLib_RemFromAFuncsSubFuncList(mSAsInstance, moduleName, functionName, removeElementName);
        }

        public TSAsLibReturnCode remFromSysConstantList(string moduleName, string sysConstantName)
        {
            return SAsLib_RemFromSysConstantList(mSAsInstance, moduleName, sysConstantName);
        }

        public TSAsLibReturnCode remFromAMemSegsIfDataList(string moduleName, string memorySegmentName, string ifDataName)
        {
            return SAsLib_RemFromAMemSegsIfDataList(mSAsInstance, moduleName, memorySegmentName, ifDataName);
        }

        public TSAsLibReturnCode remFromAChasIfDataList(string moduleName, string characteristicName, string ifDataName)
        {
            return SAsLib_RemFromAChasIfDataList(mSAsInstance, moduleName, characteristicName, ifDataName);
        }

        public TSAsLibReturnCode remFromAMeasIfDataList(string moduleName, string measurementName, string ifDataName)
        {
            return SAsLib_RemFromAMeasIfDataList(mSAsInstance, moduleName, measurementName, ifDataName);
        }

        public TSAsLibReturnCode remFromAAxisPtsIfDataList(string moduleName, string axisPtsName, string ifDataName)
        {
            return SAsLib_RemFromAAxisPtsIfDataList(mSAsInstance, moduleName, axisPtsName, ifDataName);
        }

        /// <summary>
        /// Fixes the native filters to no start name (null) and the wildcard "*". listStringSize
        /// should match the capacity given to listString, because it is the only size the native
        /// side receives.
        /// </summary>
        public TSAsLibReturnCode getMeasurementList(string moduleName, StringBuilder listString, int listStringSize)
        {
            return SAsLib_GetMeasurementList(mSAsInstance, moduleName, listString, listStringSize, null, "*");
        }

        #endregion //methods - module functions

        #region methods - IF_DATA

        /// <summary>
        /// This method reads the active module's interface description data and gives back the pointer 
        /// to the structure which contains all relevant informations about the interface itself.
        /// </summary>
        /// <remarks>This is a neccessary step during reconfiguration, i.e. changing an A2L-file and need
        /// to process its content.</remarks>
        public ModuleIfDataCCP getModuleIfDataCCP()
        {
            // Every IF_DATA method starts the same way: on first use it creates the IF_DATA
            // instance from mSAsInstance, with a null module name, and afterwards reuses it.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                // The new handle is written straight into the field, so later IF_DATA calls skip
                // this branch.
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            // A failed creation makes this method return null; the return code itself is not
            // passed on.
            if (result != TSAsLibReturnCode.OK)
                return null;

            IntPtr pIfDataCCP = IntPtr.Zero;
            // On success, pIfDataCCP points to data held by the native side, and only a managed
            // copy of that data is returned.
            if ((TSAsLibReturnCode.OK != SAsLibIfData_GetModuleIfDataCCP(this.mSAsIfDataInstance, out pIfDataCCP)))
                return null;
            
            ModuleIfDataCCP ifDataCcp = new ModuleIfDataCCP();
            // This PtrToStructure overload fills the existing ModuleIfDataCCP object from native
            // memory. The returned object is a snapshot that does not follow later changes to the
            // native data.
            Marshal.PtrToStructure(pIfDataCCP, ifDataCcp);
            return ifDataCcp;
        }

        /// <summary>
        /// This method reads the active module's interface description data and gives back the pointer 
        /// to the structure which contains all relevant informations about the interface itself.
        /// </summary>
        /// <remarks>This is a neccessary step during reconfiguration, i.e. changing an A2L-file and need
        /// to process its content.</remarks>
        public ModuleIfDataKWP getModuleIfDataKWP()
        {
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return null;

            IntPtr pIfDataKWP = IntPtr.Zero;            
            // The result is assigned and tested in one expression. The KWP import is bound to the
            // native KWP2000 export.
            if (TSAsLibReturnCode.OK == (result = SAsLibIfData_GetModuleIfDataKWP(this.mSAsIfDataInstance, out pIfDataKWP)))
            {
                ModuleIfDataKWP ifDataKwp = new ModuleIfDataKWP();
                Marshal.PtrToStructure(pIfDataKWP, ifDataKwp);
                return ifDataKwp;
            }            
            // A non-OK code from the native getter yields null, the same as a failed instance
            // creation.
            return null;
        }


        /// <summary>
        /// This method reads the active module's interface description data and gives back the pointer 
        /// to the structure which contains all relevant informations about the interface itself.
        /// </summary>
        /// <remarks>This is a neccessary step during reconfiguration, i.e. changing an A2L-file and need
        /// to process its content.</remarks>
        public ModuleIfDataXCP getModuleIfDataXCP()
        {
            // Same on-demand instance creation and copy-out as getModuleIfDataCCP, applied to the
            // XCP module data.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return null;

            IntPtr pIfDataXCP = IntPtr.Zero;
            if (TSAsLibReturnCode.OK == (result = SAsLibIfData_GetModuleIfDataXCP(this.mSAsIfDataInstance, out pIfDataXCP)))
            {
                ModuleIfDataXCP ifDataXcp = new ModuleIfDataXCP();
                Marshal.PtrToStructure(pIfDataXCP, ifDataXcp);
                return ifDataXcp;
            }            
            return null;
        }


        /// <summary>
        /// This method provides the SAsLib module with further informations about the measurements 
        /// of an active module.
        /// </summary>
        /// <remarks>The user is responsible for allocating memory for the return of this structures!</remarks>
        /// <param name="measurementName">The name of the measurement object for which further details are required</param>
        /// <param name="objIfData">The structure to be filled with the interface data</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public TSAsLibReturnCode getMeasIfData(String measurementName, ref tObjIfData objIfData)
        {
            // Creates the IF_DATA instance on demand like the module-level readers. A failure is
            // reported as IFDATA_NULL_PTR instead of null, whatever code the create call returned.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return TSAsLibReturnCode.IFDATA_NULL_PTR;

            // The method never reassigns its ref parameter. The object is handed on directly, and
            // the [In, Out] import marshals its contents in both directions.
            return (SAsLibIfData_GetAMeasIfData(this.mSAsIfDataInstance, measurementName, objIfData));
        }


        /// <summary>
        /// This method provides the SAsLib module with further informations about the memory segments 
        /// of an active module.
        /// </summary>
        /// <remarks>The user is responsible for allocating memory for the return of this structures!</remarks>
        /// <param name="memSegName">The name of the memory segment for which further details are required</param>
        /// <param name="objIfData">The structure to be filled with the interface data</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public TSAsLibReturnCode getMemSegIfData(String memSegName, ref tObjIfData objIfData)
        {
            // Same on-demand creation and IFDATA_NULL_PTR mapping as getMeasIfData, applied to a
            // memory segment.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
 	        if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return TSAsLibReturnCode.IFDATA_NULL_PTR;

            return (SAsLibIfData_GetAMemSegsIfData(this.mSAsIfDataInstance, memSegName, objIfData));
        }


        /// <summary>
        /// Frees the protocol resources held by an interface data structure.
        /// </summary>
        /// <param name="objIfData">The interface data structure whose resources are to be freed</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public static TSAsLibReturnCode freeObjIfData(ref tObjIfData objIfData)
        {
            // Needs no instance handle, so it is static. The ref parameter is handed to the import
            // as the object itself.
            return SAsLibIfData_FreeObjIfDataProtoResources(objIfData);
        }


        /// <summary>
        /// This method provides the SAsLib module with further informations about the chacteristics 
        /// of an active module.
        /// </summary>
        /// <remarks>The user is responsible for allocating memory for the return of this structures!</remarks>
        /// <param name="characteristicName">The name of the characteristic object for which further details are required</param>
        /// <param name="objIfData">The structure to be filled with the interface data</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public TSAsLibReturnCode getCharaIfData(String characteristicName, ref tObjIfData objIfData)
        {
            // Characteristic counterpart of getMeasIfData, with the same on-demand creation and
            // error mapping.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return TSAsLibReturnCode.IFDATA_NULL_PTR;

            return (SAsLibIfData_GetACharaIfData(this.mSAsIfDataInstance, characteristicName, objIfData));
        }



        /// <summary>
        /// This method provides the SAsLib module with further informations about the measurements 
        /// of an active module.
        /// </summary>
        /// <remarks>Thsi informations are not those usually belong to an ASAP2 file like A2L-file (they are not covered 
        /// by the A2L-syntax!) - they concern the way a measurement object can be visualized in an external program
        /// for instance. The user is responsible for allocating memory for the return of this structures!</remarks>
        /// <param name="measurementName">The name of the measurement object for which further details are required</param>
        /// <param name="extVisualisation">Pointer to the allocated memory for the visualisation details</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public TSAsLibReturnCode getMeasurementVisualisationData(String measurementName, ref tExtVisualisation extVisualisation)
        {
            // Visualisation queries share the same IF_DATA instance, but fill a tExtVisualisation
            // by ref instead of a tObjIfData.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return TSAsLibReturnCode.IFDATA_NULL_PTR;

            return (SAsLibIfData_GetAMeasIfDataExtVisualisation(this.mSAsIfDataInstance, measurementName, ref extVisualisation));
        }



        /// <summary>
        /// This method provides the SAsLib module with further informations about the chacteristics 
        /// of an active module.
        /// </summary>
        /// <remarks>Thsi informations are not those usually belong to an ASAP2 file like A2L-file (they are not covered 
        /// by the A2L-syntax!) - they concern the way a characteristic object can be visualized in an external program
        /// for instance. The user is responsible for allocating memory for the return of this structures!</remarks>
        /// <param name="characteristicName">The name of the characteristic object for which further details are required</param>
        /// <param name="extVisualisation">Pointer to the allocated memory for the visualisation details</param>
        /// <returns>TSAsLibReturnCode.OK, if was successful, else the method may return different error codes.</returns>
        public TSAsLibReturnCode getCharacteristicVisualisationData(String characteristicName, ref tExtVisualisation extVisualisation)
        {
            // Characteristic counterpart of getMeasurementVisualisationData, with identical
            // creation and error handling.
            TSAsLibReturnCode result = TSAsLibReturnCode.OK;
            if (IntPtr.Zero == mSAsIfDataInstance)
            {
                result = SAsLibIfData_CreateInstance(ref this.mSAsIfDataInstance, this.mSAsInstance, null);
            }
            if (result != TSAsLibReturnCode.OK)
                return TSAsLibReturnCode.IFDATA_NULL_PTR;

            return (SAsLibIfData_GetACharaIfDataExtVisualisation(this.mSAsIfDataInstance, characteristicName, ref extVisualisation));
        }
        #endregion //methods - IF_DATA


        /// <summary>
        /// Replaces each character listed by Path.GetInvalidFileNameChars with an underscore. The
        /// set depends on the platform, but '/' is in it everywhere, so AB/CD always becomes AB_CD.
        /// </summary>
        private static string convert2ValidFilename(string src)
        {
            StringBuilder sb = new StringBuilder(src);
            char[] InvalidChars = Path.GetInvalidFileNameChars();
            // The loop runs backwards, but each Replace is independent and '_' is not itself
            // replaced, so the order does not change the result.
            for (int l = InvalidChars.Length - 1; l >= 0; l--)
            {
                sb.Replace(InvalidChars[l], '_');
            }
            return sb.ToString();
        }


        /// <summary>
        /// Reads count consecutive structs of type T from native memory starting at ptr and returns
        /// them as a managed array of copies. A count of 0 returns null, not an empty array, and
        /// ptr is not read at all in that case.
        /// </summary>
        internal static T[] buildArray<T>(uint count, IntPtr ptr)
        {
            if (0 == count)
                return null;

            T[] retVal = new T[count];
            // Marshal.SizeOf gives the unmanaged size of T, which is the step between elements.
            // For example, count 3 with a 12-byte T reads at ptr, ptr+12 and ptr+24.
            int structSize = Marshal.SizeOf(typeof(T));
            // The cursor starts as a copy of ptr's address and is advanced in the loop; ptr itself
            // is left untouched.
            IntPtr itrPtrIfObject = new IntPtr(ptr.ToInt32());

            for (int structCnt = 0; structCnt < count; structCnt++)
            {
                retVal[structCnt] = (T)Marshal.PtrToStructure(itrPtrIfObject, typeof(T));
                itrPtrIfObject = new IntPtr(itrPtrIfObject.ToInt32() + structSize);
            }
            return retVal;
        }
        #region memberfunctions_aux

        // method for the callback function
        private int progressCallbackFunction(IntPtr progress)
        {
            // Convert.ToInt32(true) is 1, so this callback answers 1 to every progress report.
            return Convert.ToInt32(true);
        }

        #endregion //memberfunctions_aux

        #region IDisposable-Implementierung

        /// <summary>
        /// Destruktor
        /// </summary>
        ~SAsLib()
        {
            // Runs only if finalization was not suppressed by a completed Dispose, and then
            // releases the native handles through the same path.
            this.Dispose();
        }

        /// <summary>
        /// Gibt Recourcen frei.
        /// </summary>
        public void Dispose()
        {
            // The IF_DATA instance, created from mSAsInstance, is destroyed before it. Each handle
            // is zeroed after release, so calling Dispose again destroys nothing twice.
            try
            {
                if (IntPtr.Zero != mSAsIfDataInstance)
                {
                    // The return codes of both destroy calls are ignored.
                    SAsLibIfData_DestroyInstance(mSAsIfDataInstance);
                    mSAsIfDataInstance = IntPtr.Zero;
                }

                if (IntPtr.Zero != mSAsInstance)
                {
                    SAsLib_DestroyInstance(mSAsInstance);
                    mSAsInstance = IntPtr.Zero;
                }

                // Suppressing finalization once the handles are gone stops the finalizer from
                // calling Dispose again. If an exception occurs before this line, it is swallowed
                // below and finalization stays scheduled.
                GC.SuppressFinalize(this);
            }
            catch
            {
                // eat possible exceptions, too.
            }
        }

        #endregion //IDisposable-Implementierung

    }

}
