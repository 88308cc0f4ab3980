using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace NORREFEN.A2L
{
  /// <summary>
  /// Class for a Characteristic.
  /// </summary>
  [Serializable]
  public class Characteristic : UniqueA2LObject, ICloneableA2LObject, ICloneable
  {

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether characteristic is protected.
    /// </summary>
    /// <value>
    /// A value indicating whether characteristic is protected.
    /// </value>
    public bool Protected { get; set; }

    /// <summary>
    /// Gets or sets the visibility state of characteristic.
    /// </summary>
    /// <value>
    /// The <see cref="VisibilityState"/> of characteristic.
    /// </value>
    public VisibilityState Visibility { get; set; }

    /// <summary>
    /// Gets or sets the type of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The type of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// Defines the type of the <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   MLFF_RP_KFPEDRHO "Rotation pattern overview" MAP
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   LDWS_IPUA_THRESH_VALUE "requirement value" VALUE
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   Ecu_DeviceCode "Same as Global Constant / Device Code" ASCII
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   GearshiftM_v_VehicleAvailableGear_012 "Available transmission gear" CURVE
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public CharacteristicTypes CharacteristicType
    {
      get
      {
        return mCharacteristicType;
      }
      set
      {
        mCharacteristicType = value;
      }
    }

    private CharacteristicTypes mCharacteristicType;

    /// <summary>
    /// Gets or sets the address of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The address of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute defines the address of the <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 0.000152590218714751 0, 0 2200
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public int Address
    {
      get
      {
        return mAddress;
      }
      set
      {
        mAddress = value;
      }
    }

    private int mAddress;

    /// <summary>
    /// Gets or sets the name of the <see cref="RecordLayout"/> object for <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The name of the <see cref="RecordLayout"/> object for <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute refers to a record layout which describes the composition of a characteristic's value.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 <b>Rec_u16</b> 0.000152590218714751 0, 0 2200
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public string Deposit
    {
      get
      {
        return mDeposit;
      }
      set
      {
        mDeposit = value;
      }
    }

    private string mDeposit;

    /// <summary>
    /// Gets or sets the maximum allowed distance of the value to the monoton curve.
    /// </summary>
    /// <value>
    /// The maximum allowed distance of the value to the monoton curve.
    /// </value>
    /// <remarks>
    /// The value defines the maximum allowed distance of the value to the monoton curve.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 <b>0.000152590218714751</b> 0, 0 2200
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public double MaxDiff
    {
      get
      {
        return mMaxDiff;
      }
      set
      {
        mMaxDiff = value;
      }
    }

    private double mMaxDiff;

    /// <summary>
    /// Gets or sets the name of the <see cref="CompuMethod"/> object for <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The name of the <see cref="CompuMethod"/> object for <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute refers to the needed <see cref="CompuMethod"/> object for the correct
    /// description of the measurement quantitiy.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DD_BaseApplParam_Lng "Applications description" ASCII 0x804104D6 DD_StringField <b>NO_COMPU_METHOD</b> 250 EXT_LIMITS 0 255
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public string Conversion
    {
      get
      {
        return mConversion;
      }
      set
      {
        mConversion = value;
      }
    }

    private string mConversion;

    /// <summary>
    /// Gets or sets the lower limit of the real and physical value of the characteristic useful for the application software.
    /// </summary>
    /// <value>
    /// The lower limit of the real and physical value of the characteristic useful for the application software.
    /// </value>
    /// <remarks>
    /// The properties <see cref="LowerLimit"/> and <see cref="UpperLimit"/> define the limits of the real and physical value
    /// of the characteristic. If the real and physical value violates this values, the value will be set to default. 
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 0.000152590218714751 <b>0, 0</b> 2200
    ///     MAX_REFRESH 60 300
    /// /end CHARACTERISTIC
    /// </example>
    public double LowerLimit
    {
      get
      {
        return mLowerLimit;
      }
      set
      {
        mLowerLimit = value;
      }
    }

    private double mLowerLimit = Double.MinValue;

    /// <summary>
    /// Gets or sets the upper limit of the real and physical value of the characteristic useful for the application software.
    /// </summary>
    /// <value>
    /// The upper limit of the real and physical value of the characteristic useful for the application software.
    /// </value>
    /// <remarks>
    /// The properties <see cref="LowerLimit"/> and <see cref="UpperLimit"/> define the limits of the real and physical value
    /// of the characteristic. If the real and physical value violates this values, the value will be set to default. 
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 0.000152590218714751 0, <b>0</b> 2200
    ///     MAX_REFRESH 60 300
    /// /end CHARACTERISTIC
    /// </example>
    public double UpperLimit
    {
      get
      {
        return mUpperLimit;
      }
      set
      {
        mUpperLimit = value;
      }
    }

    private double mUpperLimit = Double.MaxValue;

    /// <summary>
    /// Gets or sets the display identifier for the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The display identifier for the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute references the placeholder during the data exchange process.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DD_BaseApplParam_Lng "Applications description" ASCII 0x804104D6 DD_StringField NO_COMPU_METHOD 250 EXT_LIMITS 0 255
    ///     <b>DISPLAY_IDENTIFIER</b> UnusedByCode_113749_1_57_0
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public string DisplayIdentifier
    {
      get
      {
        return mDisplayIdentifier;
      }
      set
      {
        mDisplayIdentifier = value;
      }
    }

    private string mDisplayIdentifier;

    /// <summary>
    /// Gets or sets the current format for the values of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The current format for the values of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute overwrites the value of the attribute FORMAT of the conversion formula.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   ABM_v_LimLowControllable "Corrected vibration speed for swinging" VAL_BLK 0x804129E4 Rec_u16 ABM_v_Limit <b>"%.6"</b> 9.095476E-06 0, 0 0x7FFF
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public string Format
    {
      get
      {
        return mFormat;
      }
      set
      {
        mFormat = value;
      }
    }

    private string mFormat;

    /// <summary>
    /// Gets or sets the Intel or Motorola byte order of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The Intel or Motorola byte order of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// Specifies for word-data types the byte ordering (Intel or Motorola format).
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 0.000152590218714751 0, 0 2200
    ///     MAX_REFRESH 60 300
    ///     <b>BYTE_ORDER MSB_FIRST</b>
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   Dfec_m_Fuel "Fuel mass for EI-LLR" VALUE 0x80415864 RecAlt_Dfec_m_Fuel 0.01220703125 0 EXT_LIMITS 0 1000
    ///     ANNOTATION_LABEL "Label for visualisation"
    ///       ANNOTATION_TEXT "Fuel mass for Engine_Intake_LLR; Unit: mg"
    ///     MAX_REFRESH 50 50
    /// MODEL_LINK MAT.W:/MOTRONIC_ME/_ME21/CODE/ICEngineAir.mdl:/subsystem/Engine_Intake_LLR/Dfec_m_Fuel_771
    ///     BYTE_ORDER MSB_LAST
    /// /end CHARACTERISTIC
    /// </example>
    public ByteOrders ByteOrder
    {
      get
      {
        return mByteOrder;
      }
      set
      {
        mByteOrder = value;
      }
    }

    private ByteOrders mByteOrder;

    /// <summary>
    /// Gets or sets the bit mask which should be applied to the record before use.
    /// </summary>
    /// <value>
    /// The bit mask which should be applied to the record.
    /// </value>
    /// <remarks>
    /// The bit mask is useful for bit operations.
    /// <para>
    /// In earlier versions of ASAM MCD-2 MC SW some bit operation were available.
    /// These operations can be executed now by an FUNCTION or LOOP object.
    /// To associate and provide an existing function with the corresponding <see cref="Characteristic"/> objects, this object contains
    /// the bit value in an group list which defines the relationship.
    /// </para>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Ecu_OutputControl_Cmd "Actuator control command" ASCII 0x8015D31C DD_StringField NO_COMPU_METHOD 1 EXT_LIMITS 0 255
    ///     BIT_MASK 0x03
    ///     FUNCTION_LIST
    ///       Can_SetTransportState
    ///       Can_SetPhysicalTxId
    ///       Ecu_OutputControl
    /// /end CHARACTERISTIC
    /// /begin CHARACTERISTIC
    ///   CL_SelfFeeding_t_Minimum "Selffeeding filter output" VALUE 0x80422FC8 RecAlt_CL_SelfFeeding_t_Minimum 0.0078125 0 LIM -10000 10000
    ///     EXTENDED_LIMITS -32768 32767
    ///     COMPARISON_QUANTITY NTABXDES_64
    ///     <b>BIT_MASK 0xFFFFFFF0</b>
    ///     ANNOTATION_LABEL "Disable Calc. (1)/Test Bit (0)"
    /// /end CHARACTERISTIC
    /// </example>
    /// </remarks>
    public int BitMask
    {
      get
      {
        return mBitMask;
      }
      set
      {
        mBitMask = value;
      }
    }

    private int mBitMask;

    /// <summary>
    /// Gets the collection of identifiers for the functions in which characteristic is used.
    /// </summary>
    /// <value>
    /// The collection of identifiers for the functions in which characteristic is used.
    /// </value>
    /// <remarks>
    /// Specifies for a calibration object a list of identifiers for the functions in which this object is used.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Ecu_OutputControl_Cmd "Actuator control command" ASCII 0x8015D31C DD_StringField NO_COMPU_METHOD 1 EXT_LIMITS 0 255
    ///     BIT_MASK 0x03
    ///     <b>FUNCTION_LIST</b>
    ///     <b>  Can_SetTransportState</b>
    ///     <b>  Can_SetPhysicalTxId</b>
    ///     <b>  Ecu_OutputControl</b>
    /// /end CHARACTERISTIC
    /// </example>
    public Collection<string> Functions
    {
      get
      {
        return mFunctions;
      }
    }

    private Collection<string> mFunctions = new Collection<string>();

    /// <summary>
    /// Gets or sets the number of fixed values in the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The number of fixed values in the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute defines the number of fixed values in <see cref="Characteristic"/>.
    /// <para>
    /// The value <c>0</c> is not allowed.
    /// </para>
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   ACCDS__STATE_TOLERANCE "State tolerance" ASCII 0x80404BF4 DD_StringField NO_COMPU_METHOD <b>250</b> EXT_LIMITS 0 255
    ///   /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public int Number
    {
      get
      {
        return mNumber;
      }
      set
      {
        mNumber = value;
      }
    }

    private int mNumber;

    /// <summary>
    /// Gets or sets the extended limits of the real and physical value of the characteristic.
    /// </summary>
    /// <value>
    /// The extended limits of the real and physical value of the characteristic.
    /// </value>
    /// <remarks>
    /// The <see cref="ExtendedLimits"/> define the higher, extreme values which are possible when using the characteristic in conjunction
    /// with protocols and calibration systems.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   CDC_DisplayScreen_AbilityStatus1L "configured curve of the graph (EC input) with the measuring range 0-128" VALUE 0x80410CA2 Rec_u8C 0.390625 0 LIM 0 100
    ///   1 0 0 0 2 0 0 0 3 0 0 0 <b>EXTENDED_LIMITS 0 255</b>
    /// /end CHARACTERISTIC
    /// </example>
    public ExtendedLimits ExtendedLimits
    {
      get
      {
        return mExtendedLimits;
      }
      set
      {
        mExtendedLimits = value;
      }
    }

    private ExtendedLimits mExtendedLimits;

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="Characteristic"/> is read-only. 
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="Characteristic"/> is read-only; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// This attribute displays the characteristic as read-only.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   __ds_DvStA "DVSTA after substitute value process" VALUE 0x8015F0AC Rec_uchar 1 0 NO_COMPU_METHOD 0 1
    ///     <b>READ_ONLY</b>
    ///     ANNOTATION_LABEL "__ds_DvStA"
    ///       ANNOTATION_TEXT "DVSTA after substitute value process must be in memory"
    ///     ANNOTATION_LABEL "a2l_label"
    ///       ANNOTATION_TEXT "ignore"
    /// /end CHARACTERISTIC
    /// </example>
    public bool ReadOnly
    {
      get
      {
        return mReadOnly;
      }
      set
      {
        mReadOnly = value;
      }
    }

    private bool mReadOnly;

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="Characteristic"/> has guard rails. 
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="Characteristic"/> has guard rails; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// This attribute enables the monitoring of a memory overflow.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   MON_AbsCoilShortVdifFailDurFc1 "Counter while function short voltage failure phase V is present" VALUE 0x801512DA Rec_u16 0.000244140625 0 LIM -100 100 
    /// <b>  GUARD_RAILS</b>
    /// /end CHARACTERISTIC
    /// </example>
    public bool GuardRails
    {
      get
      {
        return mGuardRails;
      }
      set
      {
        mGuardRails = value;
      }
    }

    private bool mGuardRails;

    /// <summary>
    /// Gets the collection of identifiers for the maps to which the characteristic belongs.
    /// </summary>
    /// <value>
    /// The collection of identifiers for the maps to which the characteristic belongs.
    /// </value>
    /// <remarks>
    /// This attribute assigns a characteristic to a map object.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   RBD_OpSrc "Operational mode of RBD" VALUE 0x80019F86 Rec_u8 1 0 NO_COMPU_METHOD 0 255
    /// <b>    MAP_LIST "RSA_OpSrc"</b>
    /// /end CHARACTERISTIC
    /// </example>
    public Collection<string> Maps
    {
      get
      {
        return mMaps;
      }
    }

    private Collection<string> mMaps = new Collection<string>();

    /// <summary>
    /// Gets or sets a maximum refresh cycle of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// A maximum refresh cycle of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute defines the maximum refresh cycle of the <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DimmingLamp_n_ActThresLim "Display of actuation threshold for dimming lamp (V)" VAL_BLK 0x804104E2 Rec_u16 0.000152590218714751 0, 0 2200
    ///     <b>MAX_REFRESH</b> <b>60</b> <b>300</b>
    /// /end CHARACTERISTIC
    /// </example>
    public MaxRefresh MaxRefresh
    {
      get
      {
        return mMaxRefresh;
      }
      set
      {
        mMaxRefresh = value;
      }
    }

    private MaxRefresh mMaxRefresh;

    /// <summary>
    /// Gets or sets the object that describes a new characteristics that is generated from other characteristics.
    /// </summary>
    /// <value>
    /// The object that describes a new characteristics that is generated from other characteristics.
    /// </value>
    /// <remarks>
    /// The properties <see cref="DependentCharacteristic"/> is defining a new characteristics that is not existing
    /// in the ECU but is generated by formulas, determining its values from the ECU characteristics.
    /// <para>
    /// The properties <see cref="DependentCharacteristic"/> and <see cref="VirtualCharacteristic"/> are not compatible
    /// and should not be used in the same characteristic description.
    /// </para>
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   GearshiftM_v_VehicleAvailableGear_012 "Available transmission gear" CURVE 0x80410CD6 RecAlt_ALL
    ///     0.390625 0
    ///     NO_COMPU_METHOD
    ///     0
    ///     255
    ///     EXTENDED_LIMITS 0 255
    ///     AXIS_DESCR STD_AXIS Pvec2 Rec_u8C 0.390625 0 NO_COMPU_METHOD 0 255 EXTENDED_LIMITS 0 255
    ///     <b>DEPENDENT_CHARACTERISTIC</b> <b>Cu___1053___16a1d90daeaV19CAL_B9a8f  "w COLLECT(t, n_Magn, n_ext2, n_ext2_Dt2, nmot_Dt)" -1 0 1023</b>
    ///     COMPARISON_QUANTITY NTABXDES_64
    ///     ANNOTATION_LABEL "vecComponents"
    ///       ANNOTATION_TEXT "1 2 3 4 5"
    /// /end CHARACTERISTIC
    /// </example>
    public DependentCharacteristic DependentCharacteristic
    {
      get
      {
        return mDependentCharacteristic;
      }
      set
      {
        mDependentCharacteristic = value;
      }
    }

    private DependentCharacteristic mDependentCharacteristic;

    /// <summary>
    /// Gets or sets the object that describes a new characteristics that is generated from other characteristics.
    /// </summary>
    /// <value>
    /// The object that describes a new characteristics that is generated from other characteristics.
    /// </value>
    /// <remarks>
    /// The properties <see cref="VirtualCharacteristic"/> is defining a new characteristics that is not existing
    /// in the ECU but is generated by formulas, determining its values from the ECU characteristics.
    /// <para>
    /// The properties <see cref="DependentCharacteristic"/> and <see cref="VirtualCharacteristic"/> are not compatible
    /// and should not be used in the same characteristic description.
    /// </para>
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Vdev_tiPerBuff_IOM_V "Input period of variable device IOM [n]" VALUE 0x80410B9C Rec_u16 0.000122 0 NO_COMPU_METHOD 1000 1999 MAX_REFRESH 10 100
    ///     <b>VIRTUAL_CHARACTERISTIC</b> <b>"OutputPeriod"</b> <b>n</b>
    ///     READ_ONLY
    ///     READ_WRITE
    /// /end CHARACTERISTIC
    /// </example>
    public VirtualCharacteristic VirtualCharacteristic
    {
      get
      {
        return mVirtualCharacteristic;
      }
      set
      {
        mVirtualCharacteristic = value;
      }
    }

    private VirtualCharacteristic mVirtualCharacteristic;

    /// <summary>
    /// Gets or sets the name of the <see cref="MemorySegment"/> object for <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The name of the <see cref="MemorySegment"/> object for <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute refers to a memory segment.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   V3_LEG_BOLZ_OFF_min "Offset value LG_Fault_check Stepper temperature - LOW.min" VALUE 0x8030D010 RecAlt_V3_LEG_BOLZ_OFF_min 0.1 0 NO_COMPU_METHOD -4000 4000
    ///     DISPLAY_IDENTIFIER DP_V3_LEG_BOLZ_OFF_min
    ///     MEMORY_SEGMENT_LINK seg_<b>MemSeg_RAM_DataGlb_SBR_LEG_CSE_AllTestsType1</b>
    /// /end CHARACTERISTIC
    /// </example>
    public string MemorySegment
    {
      get
      {
        return mMemorySegment;
      }
      set
      {
        mMemorySegment = value;
      }
    }

    private string mMemorySegment;

    /// <summary>
    /// Gets the collection of <see cref="Annotation"/> objects.
    /// </summary>
    /// <value>
    /// The collection of <see cref="Annotation"/> objects.
    /// </value>
    /// <remarks>
    /// This attribute allows you to write notes.
    /// <para>
    /// The annotation objects are not read by the calibration system.
    /// </para>
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Dfec_m_Fuel "Fuel mass for EI-LLR" VALUE 0x80415864 RecAlt_Dfec_m_Fuel 0.01220703125 0 EXT_LIMITS 0 1000
    ///     <b>ANNOTATION_LABEL</b> "Label for visualisation"
    ///       <b>ANNOTATION_TEXT</b> "Fuel mass for Engine_Intake_LLR; Unit: mg"
    ///     MAX_REFRESH 50 50
    ///     MODEL_LINK MAT.W:/MOTRONIC_ME/_ME21/CODE/ICEngineAir.mdl:/subsystem/Engine_Intake_LLR/Dfec_m_Fuel_771
    ///     BYTE_ORDER MSB_LAST
    ///     /* ... */
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   IHK_reg_n_Interv "Interval to adjust controller speed" VALUE 0x803FAC3C RecAlt_IHK_reg_n_Interv 0.053951748 0 NO_COMPU_METHOD 0 0
    ///     EXTENDED_LIMITS 0 255
    ///     <b>ANNOTATION_LABEL</b> "All Internal"
    ///       <b>ANNOTATION_TEXT</b> "General parameters for tempomat"
    /// /end CHARACTERISTIC
    /// </example>
    public Collection<Annotation> Annotations
    {
      get
      {
        return mAnnotations;
      }
    }

    private Collection<Annotation> mAnnotations = new Collection<Annotation>();

    /// <summary>
    /// Gets or sets the reference to another <see cref="Characteristic"/>, <see cref="Measurement"/> or virtual input for comparison. 
    /// </summary>
    /// <value>
    /// The reference to another <see cref="Characteristic"/>, <see cref="Measurement"/> or virtual input for comparison. Represents the relative error within <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute specifies a reference to a virtual input.
    /// <para>
    /// That virtual input should be used instead of <see cref="Conversion"/> for visualization
    /// in GUIs when a comparison between calculated value and real value is useful (e.g. curve error graphics).
    /// </para>
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   InitEng_pAirFillTempCorrLow "minimum intake manifold pressure correction factor as a function of temperature" CURVE
    /// /* ... */
    /// 5122 4794w1 1261h1 1h1 3005w1 <b>NTABXDES_64</b>
    /// /* ... */
    /// /end CHARACTERISTIC
    /// </example>
    public string ComparisionQuantity
    {
      get
      {
        return mComparisionQuantity;
      }
      set
      {
        mComparisionQuantity = value;
      }
    }

    private string mComparisionQuantity;

    /// <summary>
    /// Gets the application-specific extensions.
    /// </summary>
    /// <value>
    /// The application-specific extensions.
    /// </value>
    /// <remarks>
    /// In the additional information, the ASAM MCD-2 MC file format and the calibration system can be
    /// configured. The additional information is subdivided for standard and user-defined data.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   ALL_facRTorqEst "Estimated raw Driver torque factor" CURVE 0x803FF95A RecAlt_All_facRTorqEst 0.0001 14 NO_COMPU_METHOD -10686.464 66408.960
    ///     MONOTONYINC
    ///     MAX_REFRESH 6 100
    ///     COMPARISON_QUANTITY NTABXDES_64
    ///     <b>IF_DATA</b> <b>FIBEX</b>
    ///     <b>0 0 0 0 1</b>
    /// /end CHARACTERISTIC
    /// </example>
    public IfData IfData
    {
      get
      {
        return mIfData;
      }
    }

    private IfData mIfData = new IfData();

    /// <summary>
    /// Gets or sets the xaxis (list) description of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The xaxis (list) description of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// The properties <see cref="XAxisDescription"/> is describing the x-axis of the <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Overrun_Limitation_Coefficient "Overrun Limitation Curve" CURVE 0x802916D6 RecAlt_Overrun_Limitation_Coefficient 0.000307822275161743 0
    ///     NO_COMPU_METHOD
    ///     -25384.1707344055
    ///     22920.2133297324
    ///     EXTENDED_LIMITS -32768 32767
    ///       <b>AXIS_DESCR</b> STD_AXIS Engine_MonVolume_recVolEff RecAlt_Engine_MonVolume_recVolEff 0.0152587890625 0 NO_COMPU_METHOD -1000 1000 EXTENDED_LIMITS -32768 32767
    /// /end CHARACTERISTIC
    /// </example>
    public AxisDescription XAxisDescription
    {
      get
      {
        return mXAxisDescription;
      }
      set
      {
        mXAxisDescription = value;
      }
    }

    private AxisDescription mXAxisDescription;

    /// <summary>
    /// Gets or sets the yaxis (list) description of the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The yaxis (list) description of the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// The properties <see cref="YAxisDescription"/> is describing the y-axis of the <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   DIAGRCONV "Switching threshold/constants calculation of output function" MAP 0x803F9296 RecAlt_DIAGRCONV_1Z 1 0
    ///     NO_COMPU_METHOD 0 255 EXTENDED_LIMITS 0 255
    ///       <b>AXIS_DESCR</b> STD_AXIS RPMGrid RecAlt_RPMGrid_2Z 1 0 NO_COMPU_METHOD -3000 25000 EXTENDED_LIMITS -32768 32767
    ///       <b>AXIS_DESCR</b> STD_AXIS AnflQuoGrid RecAlt_AnflQuoGrid 0.00444000237388603 0 NO_COMPU_METHOD 0 1.359522E+02 EXTENDED_LIMITS 0 32767
    /// /end CHARACTERISTIC
    /// </example>
    public AxisDescription YAxisDescription
    {
      get
      {
        return mYAxisDescription;
      }
      set
      {
        mYAxisDescription = value;
      }
    }

    private AxisDescription mYAxisDescription;

    /// <summary>
    /// Gets or sets the calibration access for the <see cref="Characteristic"/>.
    /// </summary>
    /// <value>
    /// The calibration access for the <see cref="Characteristic"/>.
    /// </value>
    /// <remarks>
    /// This attribute describes the calibration access for various <see cref="Characteristic"/>.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   Dfec_m_Fuel "Fuel mass for EI-LLR" VALUE 0x80415864 RecAlt_Dfec_m_Fuel 0.01220703125 0 EXT_LIMITS 0 1000
    ///     ANNOTATION_LABEL "Label for visualisation"
    ///       ANNOTATION_TEXT "Fuel mass for Engine_Intake_LLR; Unit: mg"
    ///     MAX_REFRESH 50 50
    ///     MODEL_LINK MAT.W:/MOTRONIC_ME/_ME21/CODE/ICEngineAir.mdl:/subsystem/Engine_Intake_LLR/Dfec_m_Fuel_771
    ///     BYTE_ORDER MSB_LAST
    ///     <b>READ_ONLY</b>
    /// /end CHARACTERISTIC
    /// 
    /// /begin CHARACTERISTIC
    ///   AD_LinePerCacheByAlx "Number of lines in cache used by (address;length) pair" VALUE 0x8002B56E Rec_u16C 1 0 NO_COMPU_METHOD 0 65535 
    ///     EXTENDED_LIMITS 0 65535
    ///     CALIBRATION_ACCESS COMMON_READ_ONLY
    ///     MODEL_LINK MAT.W:/MOTV18/code/CODE/j_init_cache.mdl:/mpc555_f318/Tmc_Init_Cache/AD_LinePerCacheByAlx_59
    /// /end CHARACTERISTIC
    /// </example>
    public CalibrationAccesses CalibrationAccess
    {
      get
      {
        return mCalibrationAccess;
      }
      set
      {
        mCalibrationAccess = value;
      }
    }

    private CalibrationAccesses mCalibrationAccess;

    /// <summary>
    /// Gets or sets the object to explain how a byte stream is converted into an N-dimensional array of values.  
    /// </summary>
    /// <value>
    /// The object to explain how a byte stream is converted into an N-dimensional array of values. 
    /// </value>
    /// <remarks>
    /// This attribute specifies the dimension of each column or row.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   nfs_mode_staClabus_t "Check power down mode" ASCII 0x80407CB6 DD_StringField NO_COMPU_METHOD 50 EXT_LIMITS 0 255
    ///     <b>MATRIX_DIM 50 1 1</b>
    ///     BIT_MASK 0xFFFFFFB0
    /// /end CHARACTERISTIC
    /// </example>
    public MatrixDimension MatrixDimension
    {
      get
      {
        return mMatrixDimension;
      }
      set
      {
        mMatrixDimension = value;
      }
    }

    private MatrixDimension mMatrixDimension;

    /// <summary>
    /// Gets or sets the three most significant bits of 24-bit ECU address.
    /// </summary>
    /// <value>
    /// The three most significant bits of 24-bit ECU address.
    /// </value>
    /// <remarks>
    /// This attributes provides the capability to define the three most significant bits of 24-bit ECU address.
    /// </remarks>
    /// <example>
    /// /begin CHARACTERISTIC
    ///   _COMM_REQUEST_STATE_OCCURRED_IND_CFG "Defined option string for command:_COMM_REQUEST_STATE_OCCURRED_IND" ASCII 0x880470F4 ASAP1B_CCP 
    ///   RESERVE.I.161802 FwEcu_MaxSigHandlingDefOptstringLength 48 ECU_ADDRESS_EXTENSION <b>1</b>
    ///     NO_COMPU_METHOD 250 EXT_LIMITS 0 255
    /// /end CHARACTERISTIC
    /// </example>
    public short EcuAddressExtension
    {
      get
      {
        return mEcuAddressExtension;
      }
      set
      {
        mEcuAddressExtension = value;
      }
    }

    private short mEcuAddressExtension;

    /// <summary>
    /// Gets or sets the physical <see cref="Characteristic"/> value.
    /// </summary>
    /// <value>
    /// The physical <see cref="Characteristic"/> value.
    /// </value>
    public object Value
    {
      get
      {
        return mValue;
      }
      set
      {
        mValue = value;
      }
    }

    private object mValue;

    /// <summary>
    /// Gets the increment of the in and decrement function of a GUI for internal use.
    /// </summary>
    /// <value>
    /// The increment of the in and decrement function of a GUI.
    /// </value>
    public double Increment
    {
      get
      {
        object stepSize = mIfData.GetValue(new string[] { "EXT_VISUALISATION", "STEPSIZE" });
        if (stepSize != null)
        {
          return (double) stepSize;
        }

        CompuMethod conversionMethod = GetConversion();
        if (conversionMethod != null)
        {
          double quantization = conversionMethod.Quantisation;
          if (!Double.IsNaN(quantization))
          {
            return quantization;
          }
        }

        return 1.0;
      }
    }

    #endregion

    #region Construction and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="Characteristic"/> class.
    /// </summary>
    public Characteristic()
      : base()
    {
      // nothing to do..
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Characteristic"/> class with a the specified name.
    /// </summary>
    /// <param name="name">The name of characteristic.</param>
    public Characteristic(string name)
      : base(name)
    {
      // nothing to do..
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Characteristic"/> class with a specified name and description.
    /// </summary>
    /// <param name="name">The name of characteristic.</param>
    /// <param name="description">The description of characteristic.</param>
    public Characteristic(string name, string description)
      : base(name, description)
    {
      // nothing to do..
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the deposit (<see cref="RecordLayout"/>) of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The deposit (<see cref="RecordLayout"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    public RecordLayout GetDeposit()
    {
      if (Module == null || String.IsNullOrEmpty(mDeposit))
      {
        return null;
      }
      RecordLayout recordLayout;
      Module.RecordLayouts.TryGetValue(mDeposit, out recordLayout);
      return recordLayout;
    }

    /// <summary>
    /// Gets the conversion (<see cref="CompuMethod"/>) of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The conversion (<see cref="CompuMethod"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    public CompuMethod GetConversion()
    {
      if (Module == null || String.IsNullOrEmpty(mConversion))
      {
        return null;
      }
      if (String.CompareOrdinal("NO_COMPU_METHOD", mConversion) == 0)
      {
        return CompuMethod.Empty;
      }

      CompuMethod compuMethod;
      Module.ConversionMethods.TryGetValue(mConversion, out compuMethod);
      return compuMethod;
    }

    /// <summary>
    /// Gets the comparision quantity (<see cref="Measurement"/>) of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The comparision quantity (<see cref="Measurement"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    public Measurement GetComparisionQuantity()
    {
      if (Module == null || String.IsNullOrEmpty(mComparisionQuantity))
      {
        return null;
      }
      Measurement measurement;
      Module.Measurements.TryGetValue(mComparisionQuantity, out measurement);
      return measurement;
    }

    /// <summary>
    /// Gets the <see cref="MemorySegment"/> of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The <see cref="MemorySegment"/> of the <see cref="Characteristic"/>.
    /// </returns>
    public MemorySegment GetMemorySegment()
    {
      if (Module == null || String.IsNullOrEmpty(mMemorySegment))
      {
        return null;
      }
      if (Module.Par == null)
      {
        return null;
      }
      MemorySegment memorySegment;
      Module.Par.MemorySegments.TryGetValue(mMemorySegment, out memorySegment);
      return memorySegment;
    }

    /// <summary>
    /// Gets the referenced functions (<see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> with <see cref="Function"/>) of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The referenced functions (<see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> with <see cref="Function"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    public System.Collections.Generic.Dictionary<string, Function> GetFunctions()
    {
      if (Module == null || mFunctions == null)
      {
        return null;
      }
      System.Collections.Generic.Dictionary<string, Function> functions = new System.Collections.Generic.Dictionary<string, Function>();
      foreach (string functionName in mFunctions)
      {
        Function function;
        Module.Functions.TryGetValue(functionName, out function);
        functions.Add(functionName, function);
      }
      return functions;
    }

    /// <summary>
    /// Gets the referenced functions of the characteristic, optionally including the module functions that define or reference it.
    /// </summary>
    /// <returns>
    /// The referenced functions (<see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> with <see cref="Function"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    /// <param name="moduleFunctions">Indication where the functions are defined (in the <see cref="Module.Function"/> object or in the <see cref="Characteristic"/> object).</param>
    public System.Collections.Generic.Dictionary<string, Function> GetFunctions(bool moduleFunctions)
    {
      if (Module == null)
      {
        return null;
      }

      System.Collections.Generic.Dictionary<string, Function> functions = GetFunctions();
      if (!moduleFunctions)
      {
        return functions;
      }

      if (functions == null)
      {
        functions = new System.Collections.Generic.Dictionary<string, Function>();
      }

      bool found;
      foreach (Function function in Module.Functions.Values)
      {
        found = false;

        if (!found)
        {
          foreach (string className in function.DefineCharacteristics)
          {
            if (String.CompareOrdinal(className, Name) == 0)
            {
              if (!functions.ContainsKey(function.Name))
              {
                functions.Add(function.Name, function);
              }
              found = true;
              break;
            }
          }
        }
        if (!found)
        {
          foreach (string className in function.ReferenceCharacteristics)
          {
            if (String.CompareOrdinal(className, Name) == 0)
            {
              if (!functions.ContainsKey(function.Name))
              {
                functions.Add(function.Name, function);
              }
              found = true;
              break;
            }
          }
        }
      }

      return functions;
    }

    /// <summary>
    /// Gets the in-memory groups (<see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> with <see cref="Group"/>) of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The in-memory groups (<see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> with <see cref="Group"/>) of the <see cref="Characteristic"/>.
    /// </returns>
    public System.Collections.Generic.Dictionary<string, Group> GetGroups()
    {
      if (Module == null)
      {
        return null;
      }

      System.Collections.Generic.Dictionary<string, Group> groups = new System.Collections.Generic.Dictionary<string, Group>();

      bool found;
      foreach (Group group in Module.Groups.Values)
      {
        found = false;

        if (!found)
        {
          foreach (string className in group.Characteristics)
          {
            if (String.CompareOrdinal(className, Name) == 0)
            {
              if (!groups.ContainsKey(group.Name))
              {
                groups.Add(group.Name, group);
              }
              found = true;
              break;
            }
          }
        }
      }

      return groups;
    }

    /// <summary>
    /// Gets the maps (<see cref="System.Collections.Generic.Dictionary{TKey,TValue}"/> with <see cref="Characteristic"/>) the <see cref="Characteristic"/> belongs to.
    /// </summary>
    /// <returns>
    /// The maps (<see cref="System.Collections.Generic.Dictionary{TKey,TValue}"/> with <see cref="Characteristic"/>) the <see cref="Characteristic"/> belongs to.
    /// </returns>
    public System.Collections.Generic.Dictionary<string, Characteristic> GetMaps()
    {
      if (Module == null || mMaps == null)
      {
        return null;
      }
      System.Collections.Generic.Dictionary<string, Characteristic> maps = new System.Collections.Generic.Dictionary<string, Characteristic>();
      foreach (string mapName in mMaps)
      {
        Characteristic map;
        Module.Characteristics.TryGetValue(mapName, out map);
        maps.Add(mapName, map);
      }
      return maps;
    }

    /// <summary>
    /// Gets the unit of the conversion.
    /// </summary>
    /// <returns>
    /// The unit of the conversion.
    /// </returns>
    public string GetUnit()
    {
      if (Module == null)
      {
        return null;
      }
      CompuMethod conversionMethod = GetConversion();
      if (conversionMethod == null)
      {
        return null;
      }
      return conversionMethod.GetUnit();
    }

    /// <summary>
    /// Gets the unit of the x-axis conversion.
    /// </summary>
    /// <returns>
    /// The unit of the x-axis conversion.
    /// </returns>
    public string GetXAxisUnit()
    {
      if (mXAxisDescription == null)
      {
        return null;
      }
      return mXAxisDescription.GetUnit();
    }

    /// <summary>
    /// Gets the unit of the y-axis conversion.
    /// </summary>
    /// <returns>
    /// The unit of the y-axis conversion.
    /// </returns>
    public string GetYAxisUnit()
    {
      if (mYAxisDescription == null)
      {
        return null;
      }
      return mYAxisDescription.GetUnit();
    }

    /// <summary>
    /// Gets the physical value of the x-axis.
    /// </summary>
    /// <returns>
    /// The physical value of the x-axis.
    /// </returns>
    public object[] GetXAxisValue()
    {
      if (mXAxisDescription == null)
      {
        return null;
      }
      return mXAxisDescription.GetValue();
    }

    /// <summary>
    /// Gets the physical value of the y-axis.
    /// </summary>
    /// <returns>
    /// The physical value of the y-axis.
    /// </returns>
    public object[] GetYAxisValue()
    {
      if (mYAxisDescription == null)
      {
        return null;
      }
      return mYAxisDescription.GetValue();
    }

    /// <summary>
    /// Gets the hard limits of the <see cref="Characteristic"/>.
    /// </summary>
    /// <param name="physical">Use raw or physical values. Value is <c>true</c> if physical values should be used; otherwise, <c>false</c>.</param>
    /// <param name="lower">The lower hard limit of the <see cref="Characteristic"/>.</param>
    /// <param name="upper">The upper hard limit of the <see cref="Characteristic"/>.</param>
    /// <returns><c>true</c> if the limits are found otherwise, <c>false</c>.</returns>
    public bool GetHardLimits(bool physical, ref double lower, ref double upper)
    {
      RecordLayout deposit = GetDeposit();
      if (deposit == null)
      {
        return false;
      }

      if (deposit.FunctionValues == null)
      {
        return false;
      }

      return GetHardLimits(GetConversion(), deposit.FunctionValues.DataType, mLowerLimit, mUpperLimit, mExtendedLimits, physical, ref lower, ref upper);
    }

    /// <summary>
    /// Gets the format description of the <see cref="Characteristic"/>.
    /// </summary>
    /// <returns>
    /// The format description of the <see cref="Characteristic"/>.
    /// </returns>
    public string GetFormat()
    {
      if (String.IsNullOrEmpty(mFormat))
      {
        CompuMethod compuMethod = GetConversion();
        if (compuMethod != null)
        {
          return compuMethod.Format;
        }
      }
      return mFormat;
    }

    /// <summary>
    /// Clones the <see cref="Characteristic"/> object into a new one.
    /// </summary>
    /// <param name="module">The <see cref="Module"/> object to add the cloned characteristic to (use <c>Nothing</c> if unknown).</param>
    /// <returns>
    /// The cloned <see cref="Characteristic"/> object.
    /// </returns>
    public Characteristic Clone(Module module)
    {
      Characteristic characteristic;

      if (module != null && module.Characteristics.TryGetValue(Name, out characteristic))
      {
        return characteristic;
      }

      characteristic = new Characteristic();

      if (module != null)
      {
        module.Characteristics.Add(Name, characteristic);
      }

      // clone base
      FillClone(characteristic, module);

      // properties
      characteristic.mCharacteristicType = mCharacteristicType;
      characteristic.mAddress = mAddress;
      characteristic.mDeposit = mDeposit;
      ICloneableA2LObjectHelper.Clone(module, GetDeposit());
      characteristic.mMaxDiff = mMaxDiff;
      characteristic.mConversion = mConversion;
      ICloneableA2LObjectHelper.Clone(module, GetConversion());
      characteristic.mLowerLimit = mLowerLimit;
      characteristic.mUpperLimit = mUpperLimit;
      characteristic.mDisplayIdentifier = mDisplayIdentifier;
      characteristic.mFormat = mFormat;
      characteristic.mByteOrder = mByteOrder;
      characteristic.mBitMask = mBitMask;
      foreach (string functionName in (Module != null ? (IEnumerable<string>) GetFunctions(true).Keys : mFunctions))
      {
        if (module != null)
        {
          if (!module.Functions.ContainsKey(functionName))
          {
            module.Functions.Add(functionName, new Function(functionName));
          }
        }
        characteristic.mFunctions.Add(functionName);
      }
      characteristic.mNumber = mNumber;
      if (mExtendedLimits != null)
      {
        characteristic.mExtendedLimits = mExtendedLimits.Clone(module);
      }
      characteristic.mReadOnly = mReadOnly;
      characteristic.mGuardRails = mGuardRails;
      foreach (string mapName in mMaps)
      {
        characteristic.mMaps.Add(mapName);
      }
      if (mMaxRefresh != null)
      {
        characteristic.mMaxRefresh = mMaxRefresh.Clone(module);
      }
      if (mDependentCharacteristic != null)
      {
        characteristic.mDependentCharacteristic = mDependentCharacteristic.Clone(module);
      }
      if (mVirtualCharacteristic != null)
      {
        characteristic.mVirtualCharacteristic = mVirtualCharacteristic.Clone(module);
      }
      characteristic.mMemorySegment = mMemorySegment;
      foreach (Annotation annotation in mAnnotations)
      {
        characteristic.mAnnotations.Add(annotation.Clone(module));
      }
      characteristic.mComparisionQuantity = mComparisionQuantity;
      characteristic.mIfData = mIfData.Clone();
      if (mXAxisDescription != null)
      {
        characteristic.mXAxisDescription = mXAxisDescription.Clone(module);
      }
      if (mYAxisDescription != null)
      {
        characteristic.mYAxisDescription = mYAxisDescription.Clone(module);
      }
      characteristic.mCalibrationAccess = mCalibrationAccess;
      if (mMatrixDimension != null)
      {
        characteristic.mMatrixDimension = mMatrixDimension.Clone(module);
      }
      characteristic.mEcuAddressExtension = mEcuAddressExtension;
      ICloneable cloneableValue = mValue as ICloneable;
      if (cloneableValue != null)
      {
        characteristic.mValue = cloneableValue.Clone();
      }
      else
      {
        characteristic.mValue = mValue;
      }

      return characteristic;
    }

    object ICloneableA2LObject.Clone(Module module)
    {
      return Clone(module);
    }

    /// <summary>
    /// Clones the <see cref="Characteristic"/> object into a new one.
    /// </summary>
    /// <returns>
    /// The cloned <see cref="Characteristic"/> object.
    /// </returns>
    object ICloneable.Clone()
    {
      return Clone(null);
    }

    /// <summary>
    /// Copies the properties and value of the <see cref="Characteristic"/> to a pre-existing object.
    /// </summary>
    /// <param name="characteristic">The <see cref="Characteristic"/> object whose values will be modified.</param>
    /// <param name="copyMode">The copy mode.</param>
    /// <param name="copyAxis">Indication whether the axis should be copied or not.</param>
    /// <param name="message">The result of the copy process.</param>
    /// <returns><c>true</c> if the <see cref="Characteristic"/> is successfully copied; otherwise, <c>false</c>.</returns>
    public bool CopyTo(Characteristic characteristic, CopyModes copyMode, bool copyAxis, out CopyMessage message)
    {
      // Check the parameters
      if (characteristic == null)
      {
        throw new ArgumentNullException("characteristic");
      }

      // Check the copy mode.
      switch (copyMode)
      {
        case CopyModes.Exact:
        case CopyModes.Tolerant:
        case CopyModes.Calculated:
          break;
        default:
          throw new NotSupportedException(String.Concat("The copy mode '", copyMode.ToString(), "' is not supported."));
      }

      message = new CopyMessage("The characteristic was successfully copied.");

      // Check the basic properties
      if (characteristic.mCharacteristicType != mCharacteristicType)
      {
        message.Merge("The characteristics have different types.", CopyMessageTypes.Error);
        return false;
      }
      if (characteristic.mReadOnly)
      {
        message.Merge("The destination characteristic is read only.", CopyMessageTypes.Error);
        return false;
      }

      // Check the unit
      if (String.CompareOrdinal(characteristic.GetUnit(), GetUnit()) != 0)
      {
        if (copyMode == CopyModes.Exact)
        {
          message.Merge("The characteristics have different units.", CopyMessageTypes.Error);
          return false;
        }
        else
        {
          message.Merge("The characteristics have different units.", CopyMessageTypes.Warning);
        }
      }

      // Check the value
      if (mValue == null)
      {
        message.Merge("The source characteristic has no value.", CopyMessageTypes.Error);
        return false;
      }

      // Check the destination conversion method and record layout
      CompuMethod destinationCompuMethod = characteristic.GetConversion();
      if (destinationCompuMethod == null)
      {
        message.Merge("The destination characteristic has no conversion method.", CopyMessageTypes.Error);
        return false;
      }
      RecordLayout destinationRecordLayout = characteristic.GetDeposit();
      if (destinationRecordLayout == null)
      {
        message.Merge("The destination characteristic has no record layout.", CopyMessageTypes.Error);
        return false;
      }
      if (destinationRecordLayout.FunctionValues == null)
      {
        message.Merge("The destination characteristic has no function values layout in the record layout.", CopyMessageTypes.Error);
        return false;
      }

      // Check the source conversion method and record layout
      CompuMethod sourceCompuMethod = GetConversion();
      if (sourceCompuMethod == null)
      {
        message.Merge("The source characteristic has no conversion method.", CopyMessageTypes.Error);
        return false;
      }
      RecordLayout sourceRecordLayout = GetDeposit();
      if (sourceRecordLayout == null)
      {
        message.Merge("The source characteristic has no record layout.", CopyMessageTypes.Error);
        return false;
      }
      if (sourceRecordLayout.FunctionValues == null)
      {
        message.Merge("The source characteristic has no function values layout in the record layout.", CopyMessageTypes.Error);
        return false;
      }
      if (!sourceCompuMethod.Equals(destinationCompuMethod))
      {
        message.Merge("The conversion method differs. Value reset to default.", CopyMessageTypes.Warning);
        return false;
      }

      object value = null;
      switch (mCharacteristicType)
      {
        case CharacteristicTypes.Value:
          value = CopySingleValue(characteristic, destinationRecordLayout.FunctionValues.DataType, destinationCompuMethod, sourceCompuMethod, mValue, IsDataTypeFloat(sourceRecordLayout.FunctionValues.DataType), copyMode, message, false);
          break;

        case CharacteristicTypes.ASCII:
          value = CopyASCII(characteristic, mValue, message);
          break;

        case CharacteristicTypes.ValueBlock:
          value = CopyValueBlock(characteristic, destinationRecordLayout.FunctionValues.DataType, destinationCompuMethod, sourceCompuMethod, mValue, IsDataTypeFloat(sourceRecordLayout.FunctionValues.DataType), copyMode, message);
          break;

        case CharacteristicTypes.Curve:
          value = CopyAxesAndValue(characteristic, destinationRecordLayout.FunctionValues.DataType, destinationCompuMethod, destinationRecordLayout, sourceCompuMethod, sourceRecordLayout, mValue, characteristic.mXAxisDescription, mXAxisDescription,
                                    null, null, copyMode, copyAxis, message);
          break;

        case CharacteristicTypes.Map:
          value = CopyAxesAndValue(characteristic, destinationRecordLayout.FunctionValues.DataType, destinationCompuMethod, destinationRecordLayout, sourceCompuMethod, sourceRecordLayout, mValue, characteristic.mXAxisDescription, mXAxisDescription,
                                    characteristic.mYAxisDescription, mYAxisDescription, copyMode, copyAxis, message);
          break;

        default:
          throw new NotSupportedException(String.Concat("The characteristic type '", mCharacteristicType.ToString(), "' is not supported."));
      }

      if (value == null)
      {
        if (message.Type != CopyMessageTypes.Error)
        {
          message.Merge("Unknown error! Contact your support (needed information: loaded files, name of the copied characteristic)!", CopyMessageTypes.Error);
        }
        return false;
      }

      characteristic.Value = value;
      return true;
    }

    internal static object CopySingleValueBase(double lowerSoftLimit, double upperSoftLimit, ExtendedLimits hardLimits, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message, bool useMessageTypeForLimitViolation)
    {
      bool hardLimitsViolated = false;
      object value = sourcePhysicalValue;

      // Copy of text values
      if (sourceCompuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        value = CopySingleVerbalValue(destinationCompuMethod, sourcePhysicalValue, message);
      }

      // Check the hard limits
      if (destinationCompuMethod.ConversionType != ConversionTypes.TableVerbal)
      {
        if (!(value is Double))
        {
          message.Merge("A non verbal conversion requires a double as value to validate the soft and hard limits.", CopyMessageTypes.Error);
          return null;
        }

        Double lower = Double.NaN, upper = Double.NaN;
        if (!GetHardLimits(destinationCompuMethod, destinationDataType, lowerSoftLimit, upperSoftLimit, hardLimits, true, ref lower, ref upper))
        {
          message.Merge("The hard limits couldn't be determined.", CopyMessageTypes.Error);
          return null;
        }
        Double doubleValue = (Double) value;
        if (doubleValue < lower || doubleValue > upper)
        {
          hardLimitsViolated = true;
          if (copyMode == CopyModes.Exact)
          {
            message.Merge(String.Concat("The physical value '", ((Double) value).ToString(CultureInfo.InvariantCulture), "' violates the hard limits '", lower.ToString(CultureInfo.InvariantCulture), "' and '", upper.ToString(CultureInfo.InvariantCulture), "'."), CopyMessageTypes.Error);
            return null;
          }
          else
          {
            if (useMessageTypeForLimitViolation)
            {
              message.Merge(String.Concat("The physical value '", ((Double) value).ToString(CultureInfo.InvariantCulture), "' violates the hard limits '", lower.ToString(CultureInfo.InvariantCulture), "' and '", upper.ToString(CultureInfo.InvariantCulture), "'."), CopyMessageTypes.Error);
            }
            value = RangeRule(lower, upper, (Double) value);
          } 
        }

        // Additional test: Double check the soft limits
        if (!hardLimitsViolated)
        {
          if (doubleValue < lowerSoftLimit || doubleValue > upperSoftLimit)
          {
            message.Merge(String.Concat("The physical value '", ((Double) value).ToString(CultureInfo.InvariantCulture), "' violates the soft limits '", lowerSoftLimit.ToString(CultureInfo.InvariantCulture), "' and '", upperSoftLimit.ToString(CultureInfo.InvariantCulture), "'"), CopyMessageTypes.Warning);
          }
        }
      }

      return value;
    }

    private static object CopySingleVerbalValue(CompuMethod destinationCompuMethod, object sourcePhysicalValue, CopyMessage message)
    {
      object value = sourcePhysicalValue;
      String stringValue = sourcePhysicalValue as String;
      if (stringValue != null)
      {
        CompuVTab compuVtab = destinationCompuMethod.GetConversionTable() as CompuVTab;
        if (compuVtab != null)
        {
          // Search for the string value
          int sourceIndex = compuVtab.ValuePairs.Where(candidate => candidate.OutValue == stringValue).Count();
          if (sourceIndex == 0)
          {
            // String not defined in the string list then test if the double value as string is defined.
            double doubleValue;
            if (!Double.TryParse(stringValue, out doubleValue))
            {
              message.Merge(String.Concat("Can't find '", sourcePhysicalValue, "' in '", destinationCompuMethod.ConversionTable, "'."), CopyMessageTypes.Error);
              value = null;
            }
          }
          else if (sourceIndex >= 2)
          {
            message.Merge(String.Concat("Several definitions of '", sourcePhysicalValue, "' found in '", destinationCompuMethod.ConversionTable, "'."), CopyMessageTypes.Error);
            value = null;
          }
        }
        else
        {
          message.Merge(String.Concat("Can't find conversion table '", destinationCompuMethod.ConversionTable, "' for '", destinationCompuMethod.Name, "'."), CopyMessageTypes.Error);
          value = null;
        }

      }
      else
      {
        message.Merge(String.Concat("A verbal conversion requires a string as value."), CopyMessageTypes.Error);
        value = null;
      }
      return value;
    }

    internal static object CopySingleValue(Characteristic destinationCharacteristic, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message, bool useMessageTypeForLimitViolation)
    {
      return CopySingleValueBase(destinationCharacteristic.LowerLimit, destinationCharacteristic.UpperLimit, destinationCharacteristic.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalValue, sourceIsFloat, copyMode, message, useMessageTypeForLimitViolation);
    }

    private Array CopyOverArrayValue(Characteristic destinationCharacteristic, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, Array sourcePhysicalArrayValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message)
    {
      // Save the destination data
      Array oldDestinationValue = destinationCharacteristic.mValue as Array;
      Array destinationValue;
      if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        destinationValue = new String[oldDestinationValue.GetLength(0), oldDestinationValue.GetLength(1), oldDestinationValue.GetLength(2)];
      }
      else
      {
        destinationValue = new Double[oldDestinationValue.GetLength(0), oldDestinationValue.GetLength(1), oldDestinationValue.GetLength(2)];
      }
      for (int x = 0; x < oldDestinationValue.GetLength(0); x++)
      {
        for (int y = 0; y < oldDestinationValue.GetLength(1); y++)
        {
          for (int z = 0; z < oldDestinationValue.GetLength(2); z++)
          {
            destinationValue.SetValue(oldDestinationValue.GetValue(x, y, z), x, y, z);
          }
        }
      }

      // Determine the start indexes
      int xMin = Math.Min(oldDestinationValue.GetLength(0), sourcePhysicalArrayValue.GetLength(0));
      int yMin = Math.Min(oldDestinationValue.GetLength(1), sourcePhysicalArrayValue.GetLength(1));
      int zMin = Math.Min(oldDestinationValue.GetLength(2), sourcePhysicalArrayValue.GetLength(2));
      for (int x = 0; x < xMin; x++)
      {
        for (int y = 0; y < yMin; y++)
        {
          for (int z = 0; z < zMin; z++)
          {
            object value = CopySingleValueBase(destinationCharacteristic.mLowerLimit, destinationCharacteristic.mUpperLimit, destinationCharacteristic.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalArrayValue.GetValue(x, y, z), sourceIsFloat, copyMode, message, false);
            if (value == null)
            {
              return null;
            }
            destinationValue.SetValue(value, x, y, z);
          }
        }
      }

      return destinationValue;
    }

    private Array CopyArrayValue(Characteristic destinationCharacteristic, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, Array sourcePhysicalArrayValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message)
    {
      Array destinationValue;
      if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        destinationValue = new String[sourcePhysicalArrayValue.GetLength(0), sourcePhysicalArrayValue.GetLength(1), sourcePhysicalArrayValue.GetLength(2)];
      }
      else
      {
        destinationValue = new Double[sourcePhysicalArrayValue.GetLength(0), sourcePhysicalArrayValue.GetLength(1), sourcePhysicalArrayValue.GetLength(2)];
      }
      for (int x = 0; x < sourcePhysicalArrayValue.GetLength(0); x++)
      {
        for (int y = 0; y < sourcePhysicalArrayValue.GetLength(1); y++)
        {
          for (int z = 0; z < sourcePhysicalArrayValue.GetLength(2); z++)
          {
            object value = CopySingleValueBase(destinationCharacteristic.mLowerLimit, destinationCharacteristic.mUpperLimit, destinationCharacteristic.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalArrayValue.GetValue(x, y, z), sourceIsFloat, copyMode, message, false);
            if (value == null)
            {
              return null;
            }
            destinationValue.SetValue(value, x, y, z);
          }
        }
      }

      return destinationValue;
    }

    private object[] CopyAxisDescriptionValue(AxisDescription destinationAxis, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object[] sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message)
    {
      object[] value = new object[sourcePhysicalValue.Length];
      for (int i = 0; i < sourcePhysicalValue.Length; i++)
      {
        object iValue = CopySingleValueBase(destinationAxis.LowerLimit, destinationAxis.UpperLimit, destinationAxis.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalValue[i], sourceIsFloat, copyMode, message, false);
        if (iValue == null)
        {
          return null;
        }
        value[i] = iValue;
      }
      return value;
    }

    internal static object CopyAxisDescriptionSingleValue(AxisDescription destinationAxis, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message, bool useMessageTypeForLimitViolation)
    {
      return CopySingleValueBase(destinationAxis.LowerLimit, destinationAxis.UpperLimit, destinationAxis.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalValue, sourceIsFloat, copyMode, message, useMessageTypeForLimitViolation);
    }

    private object[] CopyAxisPointsValue(AxisPoints destinationAxisPoints, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object[] sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message)
    {
      object[] value = new object[sourcePhysicalValue.Length];
      for (int i = 0; i < sourcePhysicalValue.Length; i++)
      {
        object iValue = CopySingleValueBase(destinationAxisPoints.LowerLimit, destinationAxisPoints.UpperLimit, destinationAxisPoints.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalValue[i], sourceIsFloat, copyMode, message, false);
        if (iValue == null)
        {
          return null;
        }
        value[i] = iValue;
      }
      return value;
    }

    internal static object CopyAxisPointsSingleValue(AxisPoints destinationAxisPoints, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message, bool useMessageTypeForLimitViolation)
    {
      return CopySingleValueBase(destinationAxisPoints.LowerLimit, destinationAxisPoints.UpperLimit, destinationAxisPoints.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourcePhysicalValue, sourceIsFloat, copyMode, message, useMessageTypeForLimitViolation);
    }

    private object CopyASCII(Characteristic destinationCharacteristic, object sourcePhysicalValue, CopyMessage message)
    {
      if (!CheckNumberAndMatrixDimension(destinationCharacteristic, message))
      {
        return null;
      }

      // Check the source data
      String sourceValue = sourcePhysicalValue as String;
      if (sourceValue == null)
      {
        message.Merge("ASCII requires a string as value in the source characteristic.", CopyMessageTypes.Error);
        return null;
      }

      if (sourceValue.Length > destinationCharacteristic.Number)
      {
        sourceValue = sourceValue.Substring(0, destinationCharacteristic.Number);
      }

      // Because writing strings in ECU mem requires fixed length, additional characters are added at save operation.
      return sourceValue;
    }

    private object CopyValueBlock(Characteristic destinationCharacteristic, DataTypes destinationDataType, CompuMethod destinationCompuMethod, CompuMethod sourceCompuMethod, object sourcePhysicalValue, bool sourceIsFloat, CopyModes copyMode, CopyMessage message)
    {
      if (!CheckNumberAndMatrixDimension(destinationCharacteristic, message))
      {
        return null;
      }

      Array destinationValue = destinationCharacteristic.Value as Array;
      if (destinationValue != null)
      {
        if (!(destinationValue is Double[]) && !(destinationValue is String[]))
        {
          message.Merge("A one dimensional double or string-array (Double[], String[]) is required as value in the destination characteristic.", CopyMessageTypes.Error);
          return null;
        }
      }

      Array sourceValue = sourcePhysicalValue as Array;
      if (sourceValue == null || sourceValue.Rank != 1 || (!(sourceValue is Double[]) && !(sourceValue is String[])))
      {
        message.Merge("A one dimensional double or string-array (Double[], String[]) is required as value in the source characteristic.", CopyMessageTypes.Error);
        return null;
      }

      if (destinationValue != null && destinationValue.Length != sourceValue.Length)
      {
        message.Merge("The value blocks have different sizes.", CopyMessageTypes.Error);
        return null;
      }

      if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        destinationValue = new String[sourceValue.Length];
      }
      else
      {
        destinationValue = new Double[sourceValue.Length];
      }
      for (int i = 0; i < sourceValue.Length; i++)
      {
        object value = CopySingleValueBase(destinationCharacteristic.mLowerLimit, destinationCharacteristic.mUpperLimit, destinationCharacteristic.ExtendedLimits, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceValue.GetValue(i), sourceIsFloat, copyMode, message, false);
        if (value == null)
        {
          return null;
        }
        destinationValue.SetValue(value, i);
      }

      return destinationValue;
    }

    private object CopyAxesAndValue(Characteristic destinationCharacteristic, DataTypes destinationDataType, CompuMethod destinationCompuMethod, RecordLayout destinationRecordLayout, CompuMethod sourceCompuMethod, RecordLayout sourceRecordLayout, object sourcePhysicalValue, AxisDescription destinationAxisDescription, AxisDescription sourceAxisDescription, AxisDescription destinationYAxisDescription, AxisDescription sourceYAxisDescription, CopyModes copyMode, bool copyAxis, CopyMessage message)
    {
      bool xAxis = (destinationCharacteristic.mXAxisDescription == destinationAxisDescription && destinationCharacteristic.mYAxisDescription != destinationAxisDescription) ? true : false;
      String axisName = (xAxis) ? "x-" : "y-";

      Array sourceArrayValue = sourcePhysicalValue as Array;
      if (sourceArrayValue == null || sourceArrayValue.Rank != 3 || (!(sourceArrayValue is Double[, ,]) && !(sourceArrayValue is String[, ,])))
      {
        message.Merge("A three dimensional double or string-array (Double[, ,], String[, ,]) is required as value in the source characteristic.", CopyMessageTypes.Error);
        return null;
      }

      if (destinationAxisDescription == null)
      {
        message.Merge(String.Concat("The destination characteristic has no ", axisName, "axis description."), CopyMessageTypes.Error);
        return null;
      }
      if (sourceAxisDescription == null)
      {
        message.Merge(String.Concat("The source characteristic has no ", axisName, "axis description."), CopyMessageTypes.Error);
        return null;
      }
      if (destinationAxisDescription.Attribute != sourceAxisDescription.Attribute)
      {
        message.Merge(String.Concat("The ", axisName, "axis descriptions have different types."), CopyMessageTypes.Error);
        return null;
      }
      if (String.CompareOrdinal(destinationAxisDescription.GetUnit(), sourceAxisDescription.GetUnit()) != 0)
      {
        if (copyMode == CopyModes.Exact)
        {
          message.Merge(String.Concat("The ", axisName, "axis descriptions have different units."), CopyMessageTypes.Error);
          return null;
        }
        else
        {
          message.Merge(String.Concat("The ", axisName, "axis descriptions have different units."), CopyMessageTypes.Warning);
        }
      }
      if (copyAxis && destinationAxisDescription.Attribute == AxisDescriptionTypes.GroupAxis || destinationAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
      {
        if (destinationAxisDescription.ReadOnly)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis description is read only."), CopyMessageTypes.Error);
          return null;
        }
      }
      bool sourceIsFloat = IsDataTypeFloat(sourceRecordLayout.FunctionValues.DataType); // raw values (arrays) are double or string (with compu methods)
      object value = null;

      // Here we go..
      if (destinationAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis || destinationAxisDescription.Attribute == AxisDescriptionTypes.FixedAxis)
      {
        if (sourceAxisDescription.Value == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis description has no value."), CopyMessageTypes.Error);
          return null;
        }
        if (sourceAxisDescription.Value.Length == 0)
        {
          message.Merge(String.Concat("The source ", axisName, "axis description has a value length of zero."), CopyMessageTypes.Error);
          return null;
        }

        // Check the destination conversion method and axis description values
        CompuMethod destinationAxisCompuMethod = destinationAxisDescription.GetConversion();
        if (destinationAxisCompuMethod == null)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis description has no conversion method."), CopyMessageTypes.Error);
          return null;
        }

        // Check the source conversion method and axis description values
        CompuMethod sourceAxisCompuMethod = sourceAxisDescription.GetConversion();
        if (sourceAxisCompuMethod == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis description has no conversion method."), CopyMessageTypes.Error);
          return null;
        }
        // For direct calculations (interpolations), we require doubles as axes values.
        // Therefore, an conversion to raw values is required.

        if (destinationAxisDescription.Value != null)
        {
          if (destinationAxisCompuMethod.ConversionType == ConversionTypes.TableVerbal)
          {
            for (int i = 0; i < destinationAxisDescription.Value.Length; i++)
            {
              if (destinationAxisDescription.Value[i] != null && !(destinationAxisDescription.Value[i] is String))
              {
                message.Merge(String.Format("The value '{0}' at index {1} of the destination {2}axis description is not a string.", destinationAxisDescription.Value[i], i, axisName), CopyMessageTypes.Error);
                return null;
              }
            }
          }
          else
          {
            for (int i = 0; i < destinationAxisDescription.Value.Length; i++)
            {
              if (!(destinationAxisDescription.Value[i] is Double))
              {
                message.Merge(String.Format("The value '{0}' at index {1} of the destination {2}axis description is not a double.", destinationAxisDescription.Value[i], i, axisName), CopyMessageTypes.Error);
                return null;
              }
            }
          }
        }
        if (sourceAxisCompuMethod.ConversionType == ConversionTypes.TableVerbal)
        {
          for (int i = 0; i < sourceAxisDescription.Value.Length; i++)
          {
            if (!(sourceAxisDescription.Value[i] is String))
            {
              message.Merge(String.Format("The value '{0}' at index {1} of the source {2}axis description is not a string.", sourceAxisDescription.Value[i], i, axisName), CopyMessageTypes.Error);
              return null;
            }
          }
        }
        else
        {
          for (int i = 0; i < sourceAxisDescription.Value.Length; i++)
          {
            if (!(sourceAxisDescription.Value[i] is Double))
            {
              message.Merge(String.Format("The value '{0}' at index {1} of the source {2}axis description is not a double.", sourceAxisDescription.Value[i], i, axisName), CopyMessageTypes.Error);
              return null;
            }
          }
        }

        if (destinationAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis)
        {
          // Check the record layout contains if an axis points layout
          AxisPointsLayout destinationAxisPointsLayout = destinationRecordLayout.AxisPointsX;
          if (!xAxis)
          {
            destinationAxisPointsLayout = destinationRecordLayout.AxisPointsY;
          }
          if (destinationAxisPointsLayout == null)
          {
            message.Merge(String.Concat("The destination characteristic has no ", axisName, "axis points layout in the record layout."), CopyMessageTypes.Error);
            return null;
          }

          // Check the record layout contains if an axis points layout
          AxisPointsLayout sourceAxisPointsLayout = sourceRecordLayout.AxisPointsX;
          if (!xAxis)
          {
            sourceAxisPointsLayout = sourceRecordLayout.AxisPointsY;
          }
          if (sourceAxisPointsLayout == null)
          {
            message.Merge(String.Concat("The source characteristic has no ", axisName, "axis points layout in the record layout."), CopyMessageTypes.Error);
            return null;
          }

          // Conversion of raw values is not required.
          DataTypes xDestinationDataType = destinationAxisPointsLayout.DataType;
          bool xSourceIsFloat = IsDataTypeFloat(sourceAxisPointsLayout.DataType);

          // Here we go..
          object[] axisValue = destinationAxisDescription.Value;
          if (destinationAxisDescription.Value == null || destinationAxisDescription.Value.Length == sourceAxisDescription.Value.Length)
          {
            // Copy the axis description values
            axisValue = CopyAxisDescriptionValue(destinationAxisDescription, xDestinationDataType, destinationAxisCompuMethod, sourceAxisCompuMethod, sourceAxisDescription.Value, xSourceIsFloat, copyMode, message);
            if (axisValue == null)
            {
              return null;
            }

            // Copy the values
            value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceArrayValue, sourceIsFloat, copyMode, message);
          }
          else
          {
            short destinationFixedNumberOffAxisPoints = destinationRecordLayout.FixedNumberOfAxisPointsX;
            if (!xAxis)
            {
              destinationFixedNumberOffAxisPoints = destinationRecordLayout.FixedNumberOfAxisPointsY;
            }
            bool useDestinationFixedNumberOfAxisPoints = (destinationFixedNumberOffAxisPoints > 0);

            if (destinationAxisDescription.Value.Length < sourceAxisDescription.Value.Length)
            {
              // Reduce the amount of values
              if (copyMode == CopyModes.Calculated)
              {
                message.Merge(String.Concat("The destination characteristic has a smaller quantity of ", axisName, "axis values than the source characteristic."), CopyMessageTypes.Warning);
                List<int> removedIndexes;
                axisValue = ShrinkAxis(destinationAxisDescription.MaximumAxisPoints, sourceAxisCompuMethod, sourceAxisDescription.Value, xSourceIsFloat, message, out removedIndexes);
                if (axisValue == null)
                {
                  return null;
                }

                // Copy the axis description values
                axisValue = CopyAxisDescriptionValue(destinationAxisDescription, xDestinationDataType, destinationAxisCompuMethod, sourceAxisCompuMethod, axisValue, xSourceIsFloat, copyMode, message);
                if (axisValue == null)
                {
                  return null;
                }

                Int32 sourceIndex = 0;
                Array sourceMinimizedArrayValue;
                if (xAxis)
                {
                  if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
                  {
                    sourceMinimizedArrayValue = new String[sourceArrayValue.GetLength(0) - removedIndexes.Count, sourceArrayValue.GetLength(1), sourceArrayValue.GetLength(2)];
                  }
                  else
                  {
                    sourceMinimizedArrayValue = new Double[sourceArrayValue.GetLength(0) - removedIndexes.Count, sourceArrayValue.GetLength(1), sourceArrayValue.GetLength(2)];
                  }
                  for (Int32 x = 0; x < sourceArrayValue.GetLength(0); x++)
                  {
                    if (removedIndexes.Contains(x))
                    {
                      sourceIndex += 1;
                      continue;
                    }
                    for (Int32 y = 0; y < sourceArrayValue.GetLength(1); y++)
                    {
                      for (Int32 z = 0; z < sourceArrayValue.GetLength(2); z++)
                      {
                        sourceMinimizedArrayValue.SetValue(sourceArrayValue.GetValue(x, y, z), x - sourceIndex, y, z);
                      }
                    }
                  }
                }
                else
                {
                  if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
                  {
                    sourceMinimizedArrayValue = new String[sourceArrayValue.GetLength(0), sourceArrayValue.GetLength(1) - removedIndexes.Count, sourceArrayValue.GetLength(2)];
                  }
                  else
                  {
                    sourceMinimizedArrayValue = new Double[sourceArrayValue.GetLength(0), sourceArrayValue.GetLength(1) - removedIndexes.Count, sourceArrayValue.GetLength(2)];
                  }
                  for (Int32 y = 0; y < sourceArrayValue.GetLength(1); y++)
                  {
                    if (removedIndexes.Contains(y))
                    {
                      sourceIndex += 1;
                      continue;
                    }
                    for (Int32 x = 0; x < sourceArrayValue.GetLength(0); x++)
                    {
                      for (Int32 z = 0; z < sourceArrayValue.GetLength(2); z++)
                      {
                        sourceMinimizedArrayValue.SetValue(sourceArrayValue.GetValue(x, y, z), x, y - sourceIndex, z);
                      }
                    }
                  }
                }
                value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceMinimizedArrayValue, sourceIsFloat, copyMode, message);
              }
              else
              {
                // Error because the destination can't be shrinked.
                message.Merge(String.Concat("The destination characteristic has a smaller quantity of ", axisName, "axis values than the source characteristic."), CopyMessageTypes.Error);
                return null;
              }
            }
            else if (destinationAxisDescription.Value.Length > sourceAxisDescription.Value.Length)
            {
              // Add additional base values
              if (copyMode == CopyModes.Exact)
              {
                // Error because the destination can't be expanded.
                message.Merge(String.Concat("The destination characteristic has a greater quantity of ", axisName, "axis values than the source characteristic."), CopyMessageTypes.Error);
                return null;
              }
              else if (copyMode == CopyModes.Tolerant)
              {
                message.Merge(String.Concat("The destination characteristic has a greater quantity of ", axisName, "axis values than the source characteristic."), CopyMessageTypes.Warning);
                if (useDestinationFixedNumberOfAxisPoints)
                {
                  // Direct copy of values without interpolation of values (WARNING: DATA CORRELATION IS LOST)
                  value = CopyOverArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceArrayValue, sourceIsFloat, copyMode, message);
                }
                else
                {
                  // Copy the axis description values
                  axisValue = CopyAxisDescriptionValue(destinationAxisDescription, xDestinationDataType, destinationAxisCompuMethod, sourceAxisCompuMethod, sourceAxisDescription.Value, xSourceIsFloat, copyMode, message);
                  if (axisValue == null)
                  {
                    return null;
                  }

                  // Copy the values
                  value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceArrayValue, sourceIsFloat, copyMode, message);
                }
              }
              else if (copyMode == CopyModes.Calculated)
              {
                message.Merge(String.Concat("The destination characteristic has a greater quantity of ", axisName, "axis values than the source characteristic."), CopyMessageTypes.Warning);
                List<int> addedIndexes;
                axisValue = ExpandAxis(destinationAxisDescription.MaximumAxisPoints, sourceAxisCompuMethod, sourceAxisDescription.Value, xSourceIsFloat, message, out addedIndexes);
                if (axisValue == null)
                {
                  return null;
                }

                // Copy the axis description values
                axisValue = CopyAxisDescriptionValue(destinationAxisDescription, xDestinationDataType, destinationAxisCompuMethod, sourceAxisCompuMethod, axisValue, xSourceIsFloat, copyMode, message);
                if (axisValue == null)
                {
                  return null;
                }

                Int32 sourceIndex = 0;
                Array sourceMaximizedArrayValue;
                if (xAxis)
                {
                  if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
                  {
                    sourceMaximizedArrayValue = new String[sourceArrayValue.GetLength(0) + addedIndexes.Count, sourceArrayValue.GetLength(1), sourceArrayValue.GetLength(2)];
                  }
                  else
                  {
                    sourceMaximizedArrayValue = new Double[sourceArrayValue.GetLength(0) + addedIndexes.Count, sourceArrayValue.GetLength(1), sourceArrayValue.GetLength(2)];
                  }
                  for (Int32 x = 0; x < sourceMaximizedArrayValue.GetLength(0); x++)
                  {
                    if (addedIndexes.Contains(x))
                    {
                      sourceIndex += 1;
                      continue;
                    }
                    for (Int32 y = 0; y < sourceMaximizedArrayValue.GetLength(1); y++)
                    {
                      for (Int32 z = 0; z < sourceMaximizedArrayValue.GetLength(2); z++)
                      {
                        sourceMaximizedArrayValue.SetValue(sourceArrayValue.GetValue(x - sourceIndex, y, z), x, y, z);
                      }
                    }
                  }
                  while (addedIndexes.Count > 0)
                  {
                    for (Int32 z = 0; z < sourceMaximizedArrayValue.GetLength(2); z++)
                    {
                      for (Int32 y = 0; y < sourceMaximizedArrayValue.GetLength(1); y++)
                      {
                        Double startValue = Double.NaN;
                        Double endValue = Double.NaN;
                        for (Int32 x = addedIndexes[0] - 1; x >= 0; x--)
                        {
                          if (!addedIndexes.Contains(x))
                          {
                            startValue = ToDouble(sourceCompuMethod, sourceMaximizedArrayValue.GetValue(x, y, z), xSourceIsFloat, message);
                            break;
                          }
                        }
                        for (Int32 x = addedIndexes[0] + 1; x < sourceMaximizedArrayValue.GetLength(0); x++)
                        {
                          if (!addedIndexes.Contains(x))
                          {
                            endValue = ToDouble(sourceCompuMethod, sourceMaximizedArrayValue.GetValue(x, y, z), xSourceIsFloat, message);
                            break;
                          }
                        }
                        if (!Double.IsNaN(startValue) && !Double.IsNaN(endValue))
                        {
                          startValue = startValue + (endValue - startValue) / 2;
                          object axisPointValue = FromDouble(sourceCompuMethod, startValue, message);
                          sourceMaximizedArrayValue.SetValue(axisPointValue, addedIndexes[0], y, z);
                        }
                      }
                    }
                    addedIndexes.RemoveAt(0);
                  }
                }
                else
                {
                  if (destinationCompuMethod.ConversionType == ConversionTypes.TableVerbal)
                  {
                    sourceMaximizedArrayValue = new String[sourceArrayValue.GetLength(0), sourceArrayValue.GetLength(1) + addedIndexes.Count, sourceArrayValue.GetLength(2)];
                  }
                  else
                  {
                    sourceMaximizedArrayValue = new Double[sourceArrayValue.GetLength(0), sourceArrayValue.GetLength(1) + addedIndexes.Count, sourceArrayValue.GetLength(2)];
                  }
                  for (Int32 y = 0; y < sourceMaximizedArrayValue.GetLength(1); y++)
                  {
                    if (addedIndexes.Contains(y))
                    {
                      sourceIndex += 1;
                      continue;
                    }
                    for (Int32 x = 0; x < sourceMaximizedArrayValue.GetLength(0); x++)
                    {
                      for (Int32 z = 0; z < sourceMaximizedArrayValue.GetLength(2); z++)
                      {
                        sourceMaximizedArrayValue.SetValue(sourceArrayValue.GetValue(x, y - sourceIndex, z), x, y, z);
                      }
                    }
                  }
                  while (addedIndexes.Count > 0)
                  {
                    for (Int32 z = 0; z < sourceMaximizedArrayValue.GetLength(2); z++)
                    {
                      for (Int32 x = 0; x < sourceMaximizedArrayValue.GetLength(0); x++)
                      {
                        Double startValue = Double.NaN;
                        Double endValue = Double.NaN;
                        for (Int32 y = addedIndexes[0] - 1; y >= 0; y--)
                        {
                          if (!addedIndexes.Contains(y))
                          {
                            startValue = ToDouble(sourceCompuMethod, sourceMaximizedArrayValue.GetValue(x, y, z), xSourceIsFloat, message);
                            break;
                          }
                        }
                        for (Int32 y = addedIndexes[0] + 1; y < sourceMaximizedArrayValue.GetLength(1); y++)
                        {
                          if (!addedIndexes.Contains(y))
                          {
                            endValue = ToDouble(sourceCompuMethod, sourceMaximizedArrayValue.GetValue(x, y, z), xSourceIsFloat, message);
                            break;
                          }
                        }
                        if (!Double.IsNaN(startValue) && !Double.IsNaN(endValue))
                        {
                          startValue = startValue + (endValue - startValue) / 2;
                          object axisPointValue = FromDouble(sourceCompuMethod, startValue, message);
                          sourceMaximizedArrayValue.SetValue(axisPointValue, x, addedIndexes[0], z);
                        }
                      }
                    }
                    addedIndexes.RemoveAt(0);
                  }
                }
                value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceMaximizedArrayValue, sourceIsFloat, copyMode, message);
              }
            }
          }

          // Check the y-axis description if specified (for maps), because value maybe null.
          if (value != null && destinationYAxisDescription != null && sourceYAxisDescription != null)
          {
            value = CopyAxesAndValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, destinationRecordLayout, sourceCompuMethod, sourceRecordLayout, value, destinationYAxisDescription, sourceYAxisDescription, null, null, copyMode, copyAxis, message);
          }

          // Set the values if no error occurs at this point
          if (value != null)
          {
            destinationAxisDescription.Value = axisValue;
          }
        }
        else if (destinationAxisDescription.Attribute == AxisDescriptionTypes.FixedAxis)
        {
          // Check the validity of the fixed fixed axis
          if (destinationAxisDescription.Value == null)
          {
            message.Merge(String.Concat("The destination fixed ", axisName, "axis description has no value."), CopyMessageTypes.Error);
            return null;
          }
          if (destinationAxisDescription.Value.Length != sourceAxisDescription.Value.Length)
          {
            message.Merge(String.Concat("The fixed ", axisName, "axes have different sizes."), CopyMessageTypes.Error);
            return null;
          }

          if (copyMode == CopyModes.Exact)
          {
            message.Merge(String.Concat("A fixed ", axisName, "axis can't be copied."), CopyMessageTypes.Error);
            return null;
          }
          else if (copyMode == CopyModes.Tolerant)
          {
            message.Merge(String.Concat("The ", axisName, "axis is fixed, but the values are copied."), CopyMessageTypes.Warning);
            value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceArrayValue, sourceIsFloat, copyMode, message);
          }
          else if (copyMode == CopyModes.Calculated)
          {
            message.Merge(String.Concat("The ", axisName, "axis is fixed, but the values are interpolated."), CopyMessageTypes.Warning);
            Array interpolatedArray = InterpolateArrayValue(destinationAxisCompuMethod, sourceAxisCompuMethod, sourceCompuMethod, destinationAxisDescription.Value, sourceAxisDescription.Value, sourceArrayValue, false, false, sourceIsFloat, xAxis, message);
            value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, interpolatedArray, sourceIsFloat, copyMode, message);
          }
        }
      }
      else if (destinationAxisDescription.Attribute == AxisDescriptionTypes.GroupAxis)
      {
        // Check the destination axis points
        AxisPoints destinationAxisPoints = destinationAxisDescription.GetAxisPointsReference();
        if (destinationAxisPoints == null)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis description has no ", axisName, "axis points reference."), CopyMessageTypes.Error);
          return null;
        }
        AxisPoints sourceAxisPoints = sourceAxisDescription.GetAxisPointsReference();
        if (sourceAxisPoints == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis description has no ", axisName, "axis points reference."), CopyMessageTypes.Error);
          return null;
        }
        if (sourceAxisPoints.Value == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis points has no value."), CopyMessageTypes.Error);
          return null;
        }
        if (sourceAxisPoints.Value.Length == 0)
        {
          message.Merge(String.Concat("The source ", axisName, "axis points has a value length of zero."), CopyMessageTypes.Error);
          return null;
        }

        // Check the destination conversion method
        CompuMethod destinationAxisCompuMethod = destinationAxisPoints.GetConversion();
        if (destinationAxisCompuMethod == null)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis points has no conversion method."), CopyMessageTypes.Error);
          return null;
        }
        RecordLayout destinationAxisRecordLayout = destinationAxisPoints.GetDeposit();
        if (destinationAxisRecordLayout == null)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis points has no record layout."), CopyMessageTypes.Error);
          return null;
        }
        if (destinationAxisRecordLayout.AxisPointsX == null)
        {
          message.Merge(String.Concat("The destination ", axisName, "axis points has no x-axis points layout in the record layout."), CopyMessageTypes.Error);
          return null;
        }

        // Check the source conversion method
        CompuMethod sourceAxisCompuMethod = sourceAxisPoints.GetConversion();
        if (sourceAxisCompuMethod == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis points has no conversion method."), CopyMessageTypes.Error);
          return null;
        }
        RecordLayout sourceAxisRecordLayout = sourceAxisPoints.GetDeposit();
        if (sourceAxisRecordLayout == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis points has no record layout."), CopyMessageTypes.Error);
          return null;
        }
        if (sourceAxisRecordLayout.AxisPointsX == null)
        {
          message.Merge(String.Concat("The source ", axisName, "axis points has no x-axis points layout in the record layout."), CopyMessageTypes.Error);
          return null;
        }

        // For direct calculations (interpolations), we require doubles as axes values.
        if (destinationAxisPoints.Value != null)
        {
          if (destinationAxisCompuMethod.ConversionType == ConversionTypes.TableVerbal)
          {
            for (int i = 0; i < destinationAxisPoints.Value.Length; i++)
            {
              if (destinationAxisPoints.Value[i] == null || !(destinationAxisPoints.Value[i] is String))
              {
                message.Merge(String.Format("The value '{0}' at index {1} of the destination {2}axis points is not a string.", destinationAxisPoints.Value[i], i, axisName), CopyMessageTypes.Error);
                return null;
              }
            }
          }
          else
          {
            for (int i = 0; i < destinationAxisPoints.Value.Length; i++)
            {
              if (!(destinationAxisPoints.Value[i] is Double))
              {
                message.Merge(String.Format("The value '{0}' at index {1} of the destination {2}axis points is not a double.", destinationAxisPoints.Value[i], i, axisName), CopyMessageTypes.Error);
                return null;
              }
            }
          }
        }
        if (sourceAxisCompuMethod.ConversionType == ConversionTypes.TableVerbal)
        {
          for (int i = 0; i < sourceAxisPoints.Value.Length; i++)
          {
            if (!(sourceAxisPoints.Value[i] is String))
            {
              message.Merge(String.Format("The value '{0}' at index {1} of the source {2}axis points is not a string.", sourceAxisPoints.Value[i], i, axisName), CopyMessageTypes.Error);
              return null;
            }
          }
        }
        else
        {
          for (int i = 0; i < sourceAxisPoints.Value.Length; i++)
          {
            if (!(sourceAxisPoints.Value[i] is Double))
            {
              message.Merge(String.Format("The value '{0}' at index {1} of the source {2}axis points is not a double.", sourceAxisPoints.Value[i], i, axisName), CopyMessageTypes.Error);
              return null;
            }
          }
        }

        // Check the validity of the group axes
        if (destinationAxisPoints.Value != null && destinationAxisPoints.Value.Length != sourceAxisPoints.Value.Length)
        {
          message.Merge(String.Concat("The group ", axisName, "axes have different sizes."), CopyMessageTypes.Error);
          return null;
        }

        // Create the array for axis value and hold the old
        object[] axisValue = destinationAxisPoints.Value; ;
        bool equalAxis = ArrayEquals(destinationAxisPoints.Value, sourceAxisPoints.Value);
        if (!copyAxis && !equalAxis)
        {
          if (copyMode == CopyModes.Exact)
          {
            message.Merge(String.Concat("The values can't be copied without the group ", axisName, "axis."), CopyMessageTypes.Error);
            return null;
          }
          else if (copyMode == CopyModes.Tolerant)
          {
            message.Merge(String.Concat("The values are copied but without the group ", axisName, "axis."), CopyMessageTypes.Warning);
          }
          else if (copyMode == CopyModes.Calculated)
          {
            message.Merge("The values are interpolated.", CopyMessageTypes.Warning);
          }
        }
        else if (copyAxis && !equalAxis)
        {
          axisValue = CopyAxisPointsValue(destinationAxisPoints, destinationAxisRecordLayout.AxisPointsX.DataType, destinationAxisCompuMethod, sourceAxisCompuMethod, sourceAxisPoints.Value, IsDataTypeFloat(sourceAxisRecordLayout.AxisPointsX.DataType), copyMode, message);
          if (axisValue == null)
          {
            return null;
          }
        }
        if (copyAxis || copyMode == CopyModes.Exact || copyMode == CopyModes.Tolerant)
        {
          value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, sourceArrayValue, sourceIsFloat, copyMode, message);
        }
        else if (!copyAxis && copyMode == CopyModes.Calculated)
        {
          Array interpolatedArray = InterpolateArrayValue(destinationAxisCompuMethod, sourceAxisCompuMethod, sourceCompuMethod, destinationAxisPoints.Value, sourceAxisPoints.Value, sourceArrayValue, IsDataTypeFloat(destinationAxisRecordLayout.AxisPointsX.DataType), IsDataTypeFloat(sourceAxisRecordLayout.AxisPointsX.DataType), sourceIsFloat, xAxis, message);
          value = CopyArrayValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, sourceCompuMethod, interpolatedArray, sourceIsFloat, copyMode, message);
        }
        else
        {
          message.Merge(String.Concat("Unknow error! DebugInfo (EqualAxis: ", equalAxis.ToString(), ", CopyAxis: ", copyAxis.ToString(), ", CopyMode: ", copyMode.ToString(), ")"), CopyMessageTypes.Error);
          return null;
        }

        // Check the y-axis description if specified (for maps), because value maybe null.
        if (value != null && destinationYAxisDescription != null && sourceYAxisDescription != null)
        {
          value = CopyAxesAndValue(destinationCharacteristic, destinationDataType, destinationCompuMethod, destinationRecordLayout, sourceCompuMethod, sourceRecordLayout, value, destinationYAxisDescription, sourceYAxisDescription, null, null, copyMode, copyAxis, message);
        }

        // Set the values if no error occurs at this point
        if (value != null)
        {
          destinationAxisPoints.Value = axisValue;
        }
      }
      else
      {
        message.Merge(String.Concat("The ", axisName, "axis type '", destinationAxisDescription.Attribute.ToString(), "' is not implemented."), CopyMessageTypes.Error);
        return null;
      }
      return value;
    }

    private static object[] ShrinkAxis(int destinationCount, CompuMethod sourceCompuMethod, object[] source, bool sourceIsFloat, CopyMessage message, out List<int> removedIndexes)
    {
      removedIndexes = new List<int>();
      if (destinationCount == 1)
      {
        message.Merge("The axis is shrinked to the last axis point.", CopyMessageTypes.Warning);
        for (Int32 i = 0; i < source.Length - 1; i++)
        {
          removedIndexes.Add(i);
        }
      }
      else if (destinationCount == 2)
      {
        for (Int32 i = 1; i < source.Length - 1; i++)
        {
          removedIndexes.Add(i);
        }
      }
      else
      {
        // Shrink the axis without changing the original start or end value
        IList<AxisOffset> offsetList = GetAxisOffsets(sourceCompuMethod, source, sourceIsFloat, message);
        while (offsetList.Count > destinationCount - 1)
        {
          Double smallestValue = Double.MaxValue;
          Int32 indexOfSmallestValue = -1;
          for (Int32 i = 0; i < offsetList.Count; i++)
          {
            if (smallestValue > offsetList[i].Offset)
            {
              smallestValue = offsetList[i].Offset;
              if (i == offsetList.Count - 1)
              {
                indexOfSmallestValue = i;
              }
              else
              {
                indexOfSmallestValue = i + 1;
              }
            }
          }
          offsetList[indexOfSmallestValue - 1] = new AxisOffset(offsetList[indexOfSmallestValue - 1].Index, offsetList[indexOfSmallestValue - 1].Offset + offsetList[indexOfSmallestValue].Offset);
          removedIndexes.Add(offsetList[indexOfSmallestValue].Index);
          offsetList.RemoveAt(indexOfSmallestValue);
        }
      }

      // Create the axis description for the destination
      object[] destination = new object[source.Length - removedIndexes.Count];

      Int32 destinationIndex = 0;
      for (Int32 i = 0; i < source.Length; i++)
      {
        if (removedIndexes.Contains(i))
        {
          destinationIndex += 1;
          continue;
        }
        destination[i - destinationIndex] = source[i];
      }

      return destination;
    }

    private static object[] ExpandAxis(int destinationCount, CompuMethod sourceCompuMethod, object[] source, bool sourceIsFloat, CopyMessage message, out List<int> addedIndexes)
    {
      // Expand the axis without changing the original start or end value
      addedIndexes = new List<int>();
      if (source.Length == 1)
      {
        message.Merge("The axis is too short to expand it with valid values.", CopyMessageTypes.Error);
        return null;
      }
      List<object> destination = new List<object>(source);
      IList<AxisOffset> offsetList = GetAxisOffsets(sourceCompuMethod, source, sourceIsFloat, message);
      while (offsetList.Count < destinationCount - 1)
      {
        Double largestValue = Double.MinValue;
        Int32 indexOfLargestValue = -1;
        for (Int32 i = 0; i < offsetList.Count; i++)
        {
          if (largestValue < offsetList[i].Offset)
          {
            largestValue = offsetList[i].Offset;
            indexOfLargestValue = i + 1;
          }
        }
        offsetList[indexOfLargestValue - 1] = new AxisOffset(offsetList[indexOfLargestValue - 1].Index, offsetList[indexOfLargestValue - 1].Offset / 2.0);
        offsetList.Insert(indexOfLargestValue, new AxisOffset(-1, offsetList[indexOfLargestValue - 1].Offset));
        Double startValue = ToDouble(sourceCompuMethod, destination[indexOfLargestValue - 1], sourceIsFloat, message);
        startValue = startValue + offsetList[indexOfLargestValue - 1].Offset;
        object axisPointValue = FromDouble(sourceCompuMethod, startValue, message);
        destination.Insert(indexOfLargestValue, axisPointValue);
        addedIndexes.Add(indexOfLargestValue);
        for (Int32 i = 0; i < addedIndexes.Count - 1; i++)
        {
          if (addedIndexes[i] >= indexOfLargestValue)
          {
            addedIndexes[i] += 1;
          }
        }
      }

      return destination.ToArray();
    }

    private static IList<AxisOffset> GetAxisOffsets(CompuMethod sourceCompuMethod, object[] source, bool sourceIsFloat, CopyMessage message)
    {
      List<AxisOffset> offsetList = new List<AxisOffset>();
      for (Int32 i = 0; i < source.Length - 1; i++)
      {
        Double end = ToDouble(sourceCompuMethod, source[i + 1], sourceIsFloat, message);
        Double start = ToDouble(sourceCompuMethod, source[i], sourceIsFloat, message);
        offsetList.Add(new AxisOffset(i, end - start));
      }
      return offsetList;
    }

    private Array InterpolateArrayValue(CompuMethod destinationAxisCompuMethod, CompuMethod sourceAxisCompuMethod, CompuMethod sourceCompuMethod, object[] destinationAxis, object[] sourceAxis, Array sourcePhysicalArrayValue, bool destinationAxisIsFloat, bool sourceAxisIsFloat, bool sourceIsFloat, bool xAxis, CopyMessage message)
    {
      // Create space for it
      Array destinationArrayValue;
      if (sourceCompuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        destinationArrayValue = new String[sourcePhysicalArrayValue.GetLength(0), sourcePhysicalArrayValue.GetLength(1), sourcePhysicalArrayValue.GetLength(2)];
      }
      else
      {
        destinationArrayValue = new Double[sourcePhysicalArrayValue.GetLength(0), sourcePhysicalArrayValue.GetLength(1), sourcePhysicalArrayValue.GetLength(2)];
      }

      if (xAxis)
      {
        for (Int32 xd = 0; xd < sourcePhysicalArrayValue.GetLength(0); xd++)
        {
          Int32 xs = -1;
          Int32 xe = -1;
          for (Int32 i = xd; i >= 0; i--)
          {
            if (ToDouble(sourceAxisCompuMethod, sourceAxis[i], sourceAxisIsFloat, message) <= ToDouble(destinationAxisCompuMethod, destinationAxis[xd], destinationAxisIsFloat, message))
            {
              xs = i;
              break;
            }
          }
          for (Int32 i = xd; i < destinationAxis.Length; i++)
          {
            if (ToDouble(sourceAxisCompuMethod, sourceAxis[i], sourceAxisIsFloat, message) >= ToDouble(destinationAxisCompuMethod, destinationAxis[xd], destinationAxisIsFloat, message))
            {
              xe = i;
              break;
            }
          }
          for (Int32 y = 0; y < sourcePhysicalArrayValue.GetLength(1); y++)
          {
            for (Int32 z = 0; z < sourcePhysicalArrayValue.GetLength(2); z++)
            {
              if (xs == xe)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(xd, y, z), xd, y, z);
              }
              else if (xs == -1)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(0, y, z), xd, y, z);
              }
              else if (xe == -1)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(sourcePhysicalArrayValue.GetLength(0) - 1, y, z), xd, y, z);
              }
              else
              {
                destinationArrayValue.SetValue(Interpolate(ToDouble(destinationAxisCompuMethod, destinationAxis[xd], destinationAxisIsFloat, message),
                  ToDouble(sourceAxisCompuMethod, sourceAxis[xs], sourceAxisIsFloat, message), ToDouble(sourceAxisCompuMethod, sourceAxis[xe], sourceAxisIsFloat, message),
                  ToDouble(sourceCompuMethod, sourcePhysicalArrayValue.GetValue(xs, y, z), sourceIsFloat, message), ToDouble(sourceCompuMethod, sourcePhysicalArrayValue.GetValue(xe, y, z), sourceIsFloat, message)), xd, y, z);
              }
            }
          }
        }
      }
      else
      {
        for (Int32 yd = 0; yd < sourcePhysicalArrayValue.GetLength(1); yd++)
        {
          Int32 ys = -1;
          Int32 ye = -1;
          for (Int32 i = yd; i >= 0; i--)
          {
            if (ToDouble(sourceAxisCompuMethod, sourceAxis[i], sourceAxisIsFloat, message) <= ToDouble(destinationAxisCompuMethod, destinationAxis[yd], destinationAxisIsFloat, message))
            {
              ys = i;
              break;
            }
          }
          for (Int32 i = yd; i < destinationAxis.Length; i++)
          {
            if (ToDouble(sourceAxisCompuMethod, sourceAxis[i], sourceAxisIsFloat, message) >= ToDouble(destinationAxisCompuMethod, destinationAxis[yd], destinationAxisIsFloat, message))
            {
              ye = i;
              break;
            }
          }
          for (Int32 x = 0; x < sourcePhysicalArrayValue.GetLength(0); x++)
          {
            for (Int32 z = 0; z < sourcePhysicalArrayValue.GetLength(2); z++)
            {
              if (ys == ye)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(x, yd, z), x, yd, z);
              }
              else if (ys == -1)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(x, 0, z), x, yd, z);
              }
              else if (ye == -1)
              {
                destinationArrayValue.SetValue(sourcePhysicalArrayValue.GetValue(x, sourcePhysicalArrayValue.GetLength(1) - 1, z), x, yd, z);
              }
              else
              {
                destinationArrayValue.SetValue(Interpolate(ToDouble(destinationAxisCompuMethod, destinationAxis[yd], destinationAxisIsFloat, message),
                  ToDouble(sourceAxisCompuMethod, sourceAxis[ys], sourceAxisIsFloat, message), ToDouble(sourceAxisCompuMethod, sourceAxis[ye], sourceAxisIsFloat, message),
                  ToDouble(sourceCompuMethod, sourcePhysicalArrayValue.GetValue(x, ys, z), sourceIsFloat, message), ToDouble(sourceCompuMethod, sourcePhysicalArrayValue.GetValue(x, ye, z), sourceIsFloat, message)), x, yd, z);
              }
            }
          }
        }
      }
      return destinationArrayValue;
    }

    private static bool CheckNumberAndMatrixDimension(Characteristic characteristic, CopyMessage message)
    {
      // Take care about the total number value
      if (characteristic.Number == 0)
      {
        message.Merge("The number of fixed values and characters must be greater than zero.", CopyMessageTypes.Error);
        return false;
      }

      // Check some matrix dimension
      if (characteristic.MatrixDimension != null && characteristic.MatrixDimension.NumberOfValues != characteristic.Number)
      {
        message.Merge("The number of fixed values and characters is not equal to the number of values in the matrix dimension.", CopyMessageTypes.Error);
        return false;
      }

      return true;
    }

    private static Double ToDouble(CompuMethod compuMethod, object physicalValue, bool isFloat, CopyMessage message)
    {
      if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        return ToRaw(compuMethod, physicalValue, isFloat, message);
      }
      return (Double) physicalValue;
    }

    private static object FromDouble(CompuMethod compuMethod, Double doubleValue, CopyMessage message)
    {
      if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        return ToPhysical(compuMethod, doubleValue, message);
      }
      return doubleValue;
    }

    internal static Double ToRaw(CompuMethod compuMethod, object physicalValue, bool isFloat, CopyMessage message)
    {
      Double rawValue = Double.NaN;
      if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        String stringValue = physicalValue as String;
        if (String.IsNullOrEmpty(stringValue))
        {
          message.Merge(String.Concat("A verbal conversion requires a string as value. The conversion of '", physicalValue, "' to a raw value is not possible."), CopyMessageTypes.Error);
        }
        else
        {
          rawValue = compuMethod.ToRaw(stringValue);
        }
      }
      else if (physicalValue is double)
      {
        rawValue = compuMethod.ToRaw((double) physicalValue, isFloat);
      }
      else
      {
        message.Merge(String.Concat("A non verbal conversion requires a double as value. The conversion of '", physicalValue, "' to a raw value is not possible."), CopyMessageTypes.Error);
      }
      return rawValue;
    }

    internal static object ToPhysical(CompuMethod compuMethod, Double rawValue, CopyMessage message)
    {
      object physicalValue = null;
      if (compuMethod.ConversionType == ConversionTypes.TableVerbal)
      {
        physicalValue = compuMethod.ToVerbal(rawValue);
      }
      else
      {
        physicalValue = compuMethod.ToPhysical(rawValue);
      }
      if (physicalValue == null)
      {
        message.Merge(String.Concat("The conversion of '", rawValue.ToString(CultureInfo.InvariantCulture), "' to a physical value is not possible."), CopyMessageTypes.Error);
      }
      return physicalValue;
    }

    private static Double RangeRule(Double min, Double max, Double value)
    {
      return Math.Max(min, Math.Min(max, value));
    }

    private static Double Interpolate(Double destinationAxis, Double sourceAxisStart, Double sourceAxisEnd, Double sourceValueStart, Double sourceValueEnd)
    {
      return sourceValueStart + (destinationAxis - sourceAxisStart) * (sourceValueEnd - sourceValueStart) / (sourceAxisEnd - sourceAxisStart);
    }

    private static bool ArrayEquals(object[] array1, object[] array2)
    {
      if (array1 == null && array2 == null)
      {
        return true;
      }
      if (array1 == null && array2 != null || array1 != null && array2 == null)
      {
        return false;
      }
      if (array1.Length != array2.Length)
      {
        return false;
      }
      for (Int32 i = 0; i < array1.Length; i++)
      {
        if (!array1[i].Equals(array2[i]))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Sets the physical value of the x-axis.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="x">An integer that represents the first index to access a specific element.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the x-axis value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetXAxisValue(object value, int x, CopyModes copyMode, out CopyMessage message)
    {
      message = new CopyMessage();
      if (mXAxisDescription == null)
      {
        return false; // no x-axis (should not occur?)
      }
      return mXAxisDescription.SetValue(value, x, this, copyMode, out message);
    }

    /// <summary>
    /// Sets the physical value of the x-axis.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="x">An integer that represents the first index to access a specific element.</param>
    /// <param name="destinationValue">The destination value of the characteristic which should be modified by the operation.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the x-axis value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetXAxisValue(object value, int x, object[] destinationValue, CopyModes copyMode, out CopyMessage message)
    {
      message = new CopyMessage();
      if (mXAxisDescription == null)
      {
        return false; // no x-axis (should not occur?)
      }
      return mXAxisDescription.SetValue(value, x, this, destinationValue, copyMode, out message);
    }

    /// <summary>
    /// Sets the physical value of the y-axis.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="y">An integer that represents the second index to access a specific element.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the y-axis value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetYAxisValue(object value, int y, CopyModes copyMode, out CopyMessage message)
    {
      message = new CopyMessage();
      if (mYAxisDescription == null)
      {
        return false; // no y-axis (should not occur?)
      }
      return mYAxisDescription.SetValue(value, y, this, copyMode, out message);
    }

    /// <summary>
    /// Sets the physical value of the y-axis.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="y">An integer that represents the second index to access a specific element.</param>
    /// <param name="destinationValue">The destination value of the characteristic which should be modified by the operation.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the y-axis value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetYAxisValue(object value, int y, object[] destinationValue, CopyModes copyMode, out CopyMessage message)
    {
      message = new CopyMessage();
      if (mYAxisDescription == null)
      {
        return false; // no y-axis (should not occur?)
      }
      return mYAxisDescription.SetValue(value, y, this, destinationValue, copyMode, out message);
    }

    /// <summary>
    /// Sets the value of the <see cref="Characteristic"/>.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetValue(object value, CopyModes copyMode, out CopyMessage message)
    {
      // Check the parameter
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Check the copy mode.
      switch (copyMode)
      {
        case CopyModes.Exact:
        case CopyModes.Tolerant:
        case CopyModes.Calculated:
          break;
        default:
          throw new NotSupportedException(String.Concat("The copy mode '", copyMode.ToString(), "' is not supported."));
      }

      message = new CopyMessage("The value was successfully set.");

      // Check the read only property
      if (mReadOnly)
      {
        message.Merge("The characteristic is read only.", CopyMessageTypes.Error);
        return false;
      }

      object destinationValue = null;

      switch (mCharacteristicType)
      {
        case CharacteristicTypes.Value:
          // Check the conversion method and record layout
          CompuMethod compuMethod = GetConversion();
          if (compuMethod == null)
          {
            message.Merge("The characteristic has no conversion method.", CopyMessageTypes.Error);
            return false;
          }
          RecordLayout recordLayout = GetDeposit();
          if (recordLayout == null)
          {
            message.Merge("The characteristic has no record layout.", CopyMessageTypes.Error);
            return false;
          }
          if (recordLayout.FunctionValues == null)
          {
            message.Merge("The characteristic has no function values layout in the record layout.", CopyMessageTypes.Error);
            return false;
          }
          destinationValue = CopySingleValue(this, recordLayout.FunctionValues.DataType, compuMethod, compuMethod, value, IsDataTypeFloat(recordLayout.FunctionValues.DataType), copyMode, message, true);
          break;

        case CharacteristicTypes.ASCII:
          destinationValue = CopyASCII(this, value, message);
          break;

        default:
          throw new NotSupportedException(String.Concat("The characteristic type '", mCharacteristicType.ToString(), "' is not supported."));
      }

      if (destinationValue == null)
      {
        if (message.Type != CopyMessageTypes.Error)
        {
          message.Merge("Unknown error! Contact your support (needed information: loaded files, performed action)!", CopyMessageTypes.Error);
        }
        return false;
      }

      mValue = destinationValue;
      if (Module != null)
      {
        Module.SetValueAtSharedAddress(this);
      }
      return true;
    }

    /// <summary>
    /// Sets the value of the <see cref="Characteristic"/>.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="x">An integer that represents the first index to access a specific element.</param>
    /// <param name="y">An integer that represents the second index to access a specific element.</param>
    /// <param name="z">An integer that represents the third index to access a specific element.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns></returns>
    public bool SetValue(object value, int x, int y, int z, CopyModes copyMode, out CopyMessage message)
    {
      bool result = SetValue(value, x, y, z, mValue, copyMode, out message);
      if (Module != null)
      {
        Module.SetValueAtSharedAddress(this);
      }
      return result;
    }

    /// <summary>
    /// Sets the value of the <see cref="Characteristic"/>.
    /// </summary>
    /// <param name="value">Specifies the value to set.</param>
    /// <param name="x">An integer that represents the first index to access a specific element.</param>
    /// <param name="y">An integer that represents the second index to access a specific element.</param>
    /// <param name="z">An integer that represents the third index to access a specific element.</param>
    /// <param name="destinationValue">The destination value of the characteristic which should be modified by the operation.</param>
    /// <param name="copyMode">Specifies the copy behavior.</param>
    /// <param name="message">The result of the set operation.</param>
    /// <returns><c>true</c> if the value is successfully set; otherwise, <c>false</c>.</returns>
    public bool SetValue(object value, int x, int y, int z, object destinationValue, CopyModes copyMode, out CopyMessage message)
    {
      // Check the parameter
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Check the copy mode.
      switch (copyMode)
      {
        case CopyModes.Exact:
        case CopyModes.Tolerant:
        case CopyModes.Calculated:
          break;
        default:
          throw new NotSupportedException(String.Concat("The copy mode '", copyMode.ToString(), "' is not supported."));
      }

      message = new CopyMessage(String.Concat("The value was successfully set at ", x.ToString(CultureInfo.CurrentCulture), ", ", y.ToString(CultureInfo.CurrentCulture), ", ", z.ToString(CultureInfo.CurrentCulture)));

      // Check the read only property
      if (mReadOnly)
      {
        message.Merge("The characteristic is read only.", CopyMessageTypes.Error);
        return false;
      }

      // Check the conversion method and record layout
      CompuMethod compuMethod = GetConversion();
      if (compuMethod == null)
      {
        message.Merge("The characteristic has no conversion method.", CopyMessageTypes.Error);
        return false;
      }
      RecordLayout recordLayout = GetDeposit();
      if (recordLayout == null)
      {
        message.Merge("The characteristic has no record layout.", CopyMessageTypes.Error);
        return false;
      }
      if (recordLayout.FunctionValues == null)
      {
        message.Merge("The characteristic has no function values layout in the record layout.", CopyMessageTypes.Error);
        return false;
      }

      // Here we go..
      object copiedValue = null;
      Array destinationArray = destinationValue as Array;
      switch (mCharacteristicType)
      {
        case CharacteristicTypes.Value:
        case CharacteristicTypes.Curve:
        case CharacteristicTypes.Map:
          if (destinationArray.Rank != 3)
          {
            message.Merge("A three dimensional array is required as value.", CopyMessageTypes.Error);
            return false;
          }
          if (x < 0 || x >= destinationArray.GetLength(0))
          {
            throw new ArgumentOutOfRangeException("x", "X-index was out of range. Must be non-negative and less than the size of the value.");
          }
          if (y < 0 || y >= destinationArray.GetLength(1))
          {
            throw new ArgumentOutOfRangeException("y", "Y-index was out of range. Must be non-negative and less than the size of the value.");
          }
          if (z < 0 || z >= destinationArray.GetLength(2))
          {
            throw new ArgumentOutOfRangeException("z", "Z-index was out of range. Must be non-negative and less than the size of the value.");
          }
          copiedValue = CopySingleValue(this, recordLayout.FunctionValues.DataType, compuMethod, compuMethod, value, IsDataTypeFloat(recordLayout.FunctionValues.DataType), copyMode, message, true);
          if (copiedValue == null)
          {
            return false;
          }
          destinationArray.SetValue(copiedValue, x, y, z);
          copiedValue = destinationArray;
          break;

        case CharacteristicTypes.ValueBlock:
          if (destinationArray.Rank != 1)
          {
            message.Merge("A one dimensional array is required as value.", CopyMessageTypes.Error);
            return false;
          }
          if (x < 0 || x >= destinationArray.Length)
          {
            throw new ArgumentOutOfRangeException("x", "X-index was out of range. Must be non-negative and less than the size of the value.");
          }
          copiedValue = CopySingleValue(this, recordLayout.FunctionValues.DataType, compuMethod, compuMethod, value, IsDataTypeFloat(recordLayout.FunctionValues.DataType), copyMode, message, true);
          if (copiedValue == null)
          {
            return false;
          }
          destinationArray.SetValue(copiedValue, x);
          copiedValue = destinationArray;
          break;

        default:
          throw new NotSupportedException(String.Concat("The characteristic type '", mCharacteristicType.ToString(), "' is not supported."));
      }

      if (copiedValue == null)
      {
        if (message.Type != CopyMessageTypes.Error)
        {
          message.Merge("Unknown error! Contact your support (needed information: loaded files, name of the copied characteristic)!", CopyMessageTypes.Error);
        }
        return false;
      }

      destinationValue = copiedValue;
      return true;
    }

    #endregion

  }
}
