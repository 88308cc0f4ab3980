/*
 * Data holder for module parameters: identification strings, an integer EPK address, an interface
 * count and a calibration offset. It also holds calibration methods, memory layouts, memory
 * segments and system constants. These four containers are created with the object and exposed
 * without setters, so callers always get the same live instance and edit it in place. Every other
 * member is a plain get/set field with no checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class ModulePar : A2LObject
		{
		#region F I E L D S

		string mComment;
		string mVersion;
		/// <summary>
		/// Numeric fields default to 0 and strings to null until set; no value is validated or
		/// range-checked.
		/// </summary>
		int mAddressEPK;
		string mEPK;
		string mSupplier;
		string mCustomer;
		string mCustomerNumber;
		string mUser;
		string mPhoneNumber;
		string mECU;
		string mCPUType;
		/// <summary>
		/// Held as a short, so the count ranges from -32768 to 32767.
		/// </summary>
		short mNumberOfInterfaces;
		int mECUCalibrationOffset;
		Collection<CalibrationMethod> mCalibrationMethods = new Collection<CalibrationMethod> ();
		Collection<MemoryLayout> mMemoryLayouts = new Collection<MemoryLayout> ();
		/// <summary>
		/// String-keyed, so each name may appear once: Add with an existing key throws
		/// ArgumentException, while the list-style collections above accept duplicates.
		/// </summary>
		Dictionary<string, MemorySegment> mMemorySegments = new Dictionary<string, MemorySegment> ();
		Dictionary<string, SystemConstant> mSystemConstants = new Dictionary<string, SystemConstant> ();

		#endregion

		#region P R O P E R T I E S

		public string Comment
			{
			get { return this.mComment; }
			set { this.mComment = value; }
			}

		public string Version
			{
			get { return this.mVersion; }
			set { this.mVersion = value; }
			}

		public int AddressEPK
			{
			get { return this.mAddressEPK; }
			set { this.mAddressEPK = value; }
			}

		public string EPK
			{
			get { return this.mEPK; }
			set { this.mEPK = value; }
			}

		public string Supplier
			{
			get { return this.mSupplier; }
			set { this.mSupplier = value; }
			}

		public string Customer
			{
			get { return this.mCustomer; }
			set { this.mCustomer = value; }
			}

		public string CustomerNumber
			{
			get { return this.mCustomerNumber; }
			set { this.mCustomerNumber = value; }
			}

		public string User
			{
			get { return this.mUser; }
			set { this.mUser = value; }
			}

		public string PhoneNumber
			{
			get { return this.mPhoneNumber; }
			set { this.mPhoneNumber = value; }
			}

		public string ECU
			{
			get { return this.mECU; }
			set { this.mECU = value; }
			}

		public string CPUType
			{
			get { return this.mCPUType; }
			set { this.mCPUType = value; }
			}

		public short NumberOfInterfaces
			{
			get { return this.mNumberOfInterfaces; }
			set { this.mNumberOfInterfaces = value; }
			}

		public int ECUCalibrationOffset
			{
			get { return this.mECUCalibrationOffset; }
			set { this.mECUCalibrationOffset = value; }
			}

		public Collection<CalibrationMethod> CalibrationMethods
			{
			get { return this.mCalibrationMethods; }
			}

		public Collection<MemoryLayout> MemoryLayouts
			{
			get { return this.mMemoryLayouts; }
			}

		public Dictionary<string, MemorySegment> MemorySegments
			{
			get { return this.mMemorySegments; }
			}

		public Dictionary<string, SystemConstant> SystemConstants
			{
			get { return this.mSystemConstants; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public ModulePar ()
			:
			base ()
			{
			}

		/// <summary>
		/// Sets only the comment; the containers are already built by the field initializers.
		/// </summary>
		public ModulePar (string comment)
			:
			this ()
			{
			this.mComment = comment;
			}

		#endregion
		}
	}
