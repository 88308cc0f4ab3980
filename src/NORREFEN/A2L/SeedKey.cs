using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Seed and Key Algorithm.
	/// </summary>
	[Serializable]
	public class SeedKey : A2LObject
	{
		#region Private Member

		/// <summary>
		/// The three library names are plain strings, and nothing here checks that the files exist
		/// or can be loaded.
		/// </summary>
		private string mCalibrationDll;
		private string mDataAcquisitionDll;
		/// <summary>
		/// Any of the three may stay null when a shorter constructor is used, so callers must
		/// handle a missing programming entry.
		/// </summary>
		private string mProgrammingDll;

		#endregion

		#region Public Property

		/// <summary>
		/// The dll within the Key generation algorithm for calibration purposes is located.
		/// </summary>
		public string CalibrationDll
		{
			get { return mCalibrationDll; }
			set { mCalibrationDll = value; }
		}

		/// <summary>
		/// The dll within the Key generation algorithm for data acquisition purposes is located.
		/// </summary>
		public string DataAcquisitionDll
		{
			get { return mDataAcquisitionDll; }
			set { mDataAcquisitionDll = value; }
		}

		/// <summary>
		/// The dll within the Key generation algorithm for programming is located.
		/// </summary>
		public string ProgrammingDll
		{
			get { return mProgrammingDll; }
			set { mProgrammingDll = value; }
		}

		#endregion

		#region Creator

		/// <summary>
		/// Creator.
		/// </summary>
		public SeedKey()
			: base()
		{
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SeedKey(string calibrationDll)
			: this()
		{
			mCalibrationDll = calibrationDll;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SeedKey(string calibrationDll, string dataAcquisitionDll)
			: this(calibrationDll)
		{
			mDataAcquisitionDll = dataAcquisitionDll;
		}

		/// <summary>
		/// Creator.
		/// </summary>
		public SeedKey(string calibrationDll, string dataAcquisitionDll, string programmingDll)
			: this(calibrationDll, dataAcquisitionDll)
		{
			// The constructors chain, so each one adds a single name on top of the previous one.
			mProgrammingDll = programmingDll;
		}

		#endregion
	}
}
