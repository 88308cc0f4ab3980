using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// One sensor is one folder under a family folder; the folder name is the order number and
	/// serves as the sensor's key and display text.
	/// </summary>
	internal sealed class IxdalinSensor
	{
		#region Internal members

		// MemberVariables
		private readonly String mParentDirectory;
		private readonly String mFamilyName;
		private readonly String mBNumber;
		private List<Model.Signals.DLSDeskSensor> mDlsDeskSensorList;
		private List<String> mSdfFullNameList;
		private Image mImage;
		private String mPdfFullName;

		// References.
		private readonly IxdalinSensorFamily mSensorFamilyObj;
		private readonly IxdalinSensorCategory mSensorCategoryObj;

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="sensorDirInfo">The folder for the sensor.</param>
		/// <param name="category">The sensor category.</param>
		/// <param name="family">The sensor family.</param>
		internal IxdalinSensor(DirectoryInfo sensorDirInfo, IxdalinSensorCategory category, IxdalinSensorFamily family)
		{
			mSensorCategoryObj = category;
			mSensorFamilyObj = family;
			// The parent and folder names are captured once, so later lookups rebuild the sensor
			// path from these strings and not from the DirectoryInfo.
			mParentDirectory = sensorDirInfo.Parent.FullName;
			mFamilyName = sensorDirInfo.Parent.Name;
			mBNumber = sensorDirInfo.Name;
		}

		#endregion

		#region Public

		/// <summary>
		/// Returns name.
		/// </summary>
		/// <returns>The sensor name.</returns>
		public override String ToString()
		{
			return mBNumber;
		}

		public IxdalinSensorCategory Category { get { return mSensorCategoryObj; } }

		public String ParentDirectory { get { return mParentDirectory; } }

		public IxdalinSensorFamily Family { get { return mSensorFamilyObj; } }

		public String FamilyName { get { return mFamilyName; } }

		public String BNumber { get { return mBNumber; } }

		public List<Model.Signals.DLSDeskSensor> SensorDefinitionList
		{
			get
			{
				// Definitions are parsed on first access and cached; files added to the folder
				// afterwards are not picked up for the life of this object.
				if (mDlsDeskSensorList == null) {
					mDlsDeskSensorList = new List<Model.Signals.DLSDeskSensor> {};
					foreach (String sdfFullName in SdfFullNameList) {
						mDlsDeskSensorList.Add(Model.Signals.DLSDeskSensor.createFromFile(sdfFullName));
					}
				}
				return mDlsDeskSensorList;
			}
		}

		public List<String> SdfFullNameList
		{
			get
			{
				if (mSdfFullNameList == null) {
					mSdfFullNameList = new List<String>();
					// Only the sensor's own folder is searched, not subfolders, so a sensor with
					// no .sdf files yields an empty list.
					var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mBNumber));
					var _fileInfoArray = dirInfo.GetFiles("*.sdf");

					foreach (var fileInfo in _fileInfoArray) {
						mSdfFullNameList.Add(fileInfo.FullName);
					}
				}
				return mSdfFullNameList;
			}
		}

		/// <summary>
		/// Returns the file count.
		/// </summary>
		/// <returns>Count of all files in the list.</returns>
		public Int32 SdfFileCount
		{
			get
			{
				return SdfFullNameList.Count;
			}
		}

		/// <summary>
		/// Return the sensor picture.
		/// </summary>
		public Image Picture
		{
			get
			{
				// The cache key is a null image, so when no picture loads the folder is scanned
				// again on every access.
				if (mImage == null) {
					var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mBNumber));
					var _fileInfoArrayPng = dirInfo.GetFiles("*.png");
					var _fileInfoArrayJpg = dirInfo.GetFiles("*.jpg");
					// PNG files are placed before JPG files, so when both match, a PNG always
					// wins.
					var _fileInfoArray = new FileInfo[_fileInfoArrayPng.Length + _fileInfoArrayJpg.Length];
					_fileInfoArrayPng.CopyTo(_fileInfoArray, 0);
					_fileInfoArrayJpg.CopyTo(_fileInfoArray, _fileInfoArrayPng.Length);

					// Search for sensor pictures starting with family name.
					foreach (var fileInfo in _fileInfoArray) {
						try {
							// The match is a case-insensitive prefix test against the family name,
							// e.g. family "Temp" matches "temp_01.jpg".
							if (Path.GetFileName(fileInfo.FullName).ToLower().StartsWith(Family.Name.ToLower())) {
								// Open the bitmap (otherwise the graphics will remain open).
								using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read)) {
									// Image.FromStream keeps reading from its stream, so a copy is
									// kept that does not depend on the stream.
									using (Image loaded = Image.FromStream(stream)) mImage = new Bitmap(loaded);
								}
								return mImage;
							}
						}
						catch (Exception){}
					}

					// Search for any picture.
					foreach (var fileInfo in _fileInfoArray) {
						try {
							// Open the bitmap (otherwise the graphics will remain open).
							using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read)) {
								using (Image loaded = Image.FromStream(stream)) mImage = new Bitmap(loaded);
							}
							return mImage;
						}
						catch (Exception) {
							continue;
						}
					}
				}
				return mImage;
			}
		}

		/// <summary>
		/// Returns the PDF file name or <c>String.Empty</c>.
		/// </summary>
		public String PdfFullName
		{
			get
			{
				// Unlike the picture, a missing PDF is cached as String.Empty, so the folder is
				// scanned only once.
				if (mPdfFullName == null) {
					var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mBNumber));
					var _fileInfoArray = dirInfo.GetFiles("*.pdf");

					if (_fileInfoArray.Length != 0) {
						// Search for sensor PDF starting with family name.
						foreach (var fileInfo in _fileInfoArray) {
							if (Path.GetFileName(fileInfo.FullName).ToLower().StartsWith(Family.Name.ToLower())) {
								mPdfFullName = fileInfo.FullName;
								return mPdfFullName;
							}
						}

						// Get the first entry in the list.
						mPdfFullName = _fileInfoArray[0].FullName;
						return mPdfFullName;
					}
					else {
						mPdfFullName = String.Empty;
					}
				}
				return mPdfFullName;
			}
		}

		#endregion Public
	}

	/// <summary>
	/// A family maps sensor folder names to sensors; a null folder creates the synthetic "[All]"
	/// family with no parent directory.
	/// </summary>
	internal sealed class IxdalinSensorFamily : Dictionary<String, IxdalinSensor>
	{
		#region Internal members

		// Just an "All Entries" name.
		public static String mAllEntryName = "[All]";

		// MemberVariables
		private readonly String mParentDirectory;
		private String mFamilyName;
		private Image mFamilyPicture;
		private String mFamilyPictureFile;
		private String mPdfFullName;
		private List<IxdalinSensor> mSensorList;

		// References.
		private readonly IxdalinSensorCategory mSensorCategoryObj;


		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="familyDirInfo">The folder for the family.</param>
		/// <param name="category">The sensor category.</param>
		internal IxdalinSensorFamily(DirectoryInfo familyDirInfo, IxdalinSensorCategory category)
		{
			mSensorCategoryObj = category;

			if (familyDirInfo != null) {
				mFamilyName = familyDirInfo.Name;
				mParentDirectory = familyDirInfo.Parent.FullName;

				DirectoryInfo[] dirArray = familyDirInfo.GetDirectories();

				// Iterate over all sensor folders.
				foreach (var dirInfo in dirArray) {
					// The indexer is used instead of Add, so a repeated name replaces the earlier
					// sensor without an exception.
					this[dirInfo.Name] = new IxdalinSensor(dirInfo, mSensorCategoryObj, this);
				}
			}
			else {
				mFamilyName = mAllEntryName;
			}
		}
		#endregion Internal members

		#region Public

		/// <summary>
		/// Returns name.
		/// </summary>
		/// <returns>The family name.</returns>
		public override String ToString()
		{
			return mFamilyName;
		}

		public IxdalinSensorCategory Category { get { return mSensorCategoryObj; } }

		/// <summary>
		/// Changing Name also changes the folder that the picture and PDF lookups combine with the
		/// parent directory.
		/// </summary>
		public String Name { get { return mFamilyName; } set { mFamilyName = value; } }

		public String PictureFileName
		{
			get
			{
				// A failed lookup leaves the field null, so a family with no pictures scans its
				// folder again on every call.
				if (mFamilyPictureFile == null) {
					try {
						var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mFamilyName));
						var _fileInfoArrayPng = dirInfo.GetFiles("*.png");
						var _fileInfoArrayJpg = dirInfo.GetFiles("*.jpg");
						var _fileInfoArray = new FileInfo[_fileInfoArrayPng.Length + _fileInfoArrayJpg.Length];
						_fileInfoArrayPng.CopyTo(_fileInfoArray, 0);
						_fileInfoArrayJpg.CopyTo(_fileInfoArray, _fileInfoArrayPng.Length);

						// Search for sensor pictures starting with family name.
						foreach (var picInfo in _fileInfoArray) {
							try {
								if (Path.GetFileName(picInfo.FullName).ToLower().StartsWith(Name.ToLower())) {
									mFamilyPictureFile = picInfo.FullName;
									return mFamilyPictureFile;
								}
							}
							catch (Exception){}
						}

						// Search for any picture.
						foreach (var picInfo in _fileInfoArray) {
							try {
								// This fallback takes the first PNG, or the first JPG when there
								// are none, without opening it, so the file is not checked as a
								// readable image.
								mFamilyPictureFile = picInfo.FullName;
								return mFamilyPictureFile;
							}
							catch (Exception) {}
						}

					}
					catch (Exception e) {
						Common.RcLogger.Error(this, "Exception while loading sensor image data.", e);
						return null;
					}
				}
				return mFamilyPictureFile;
			}
		}

		public Image Picture
		{
			get
			{
				if (mFamilyPicture == null) {
					try {
						var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mFamilyName));
						var _fileInfoArrayPng = dirInfo.GetFiles("*.png");
						var _fileInfoArrayJpg = dirInfo.GetFiles("*.jpg");
						var _fileInfoArray = new FileInfo[_fileInfoArrayPng.Length + _fileInfoArrayJpg.Length];
						_fileInfoArrayPng.CopyTo(_fileInfoArray, 0);
						_fileInfoArrayJpg.CopyTo(_fileInfoArray, _fileInfoArrayPng.Length);

						// Search for sensor pictures starting with family name.
						foreach (var fileInfo in _fileInfoArray) {
							try {
								if (Path.GetFileName(fileInfo.FullName).ToLower().StartsWith(Name.ToLower())) {
									// Open the bitmap (otherwise the graphics will remain open).
									using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read)) {
										using (Image loaded = Image.FromStream(stream)) mFamilyPicture = new Bitmap(loaded);
									}
									return mFamilyPicture;
								}
							}
							catch (Exception) {}
						}

						// Search for any picture.
						foreach (var fileInfo in _fileInfoArray) {
							try {
								// Open the bitmap (otherwise the graphics will remain open).
								using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read)) {
									using (Image loaded = Image.FromStream(stream)) mFamilyPicture = new Bitmap(loaded);
								}
								return mFamilyPicture;
							}
							catch (Exception) {}
						}
					}
					catch (Exception e) {
						Common.RcLogger.Error(this, "Exception while loading sensor image from filesystem.", e);
						return null;
					}
				}
				return mFamilyPicture;
			}
		}

		/// <summary>
		/// Returns the PDF file name or <c>String.Empty</c>.
		/// </summary>
		public String PdfFullName
		{
			get
			{
				if (mPdfFullName == null) {
					try {
						var dirInfo = new DirectoryInfo(Path.Combine(mParentDirectory, mFamilyName));
						var _fileInfoArray = dirInfo.GetFiles("*.pdf");

						if (_fileInfoArray.Length != 0) {
							// Search for sensor PDF starting with family name.
							foreach (var fileInfo in _fileInfoArray) {
								if (Path.GetFileName(fileInfo.FullName).ToLower().StartsWith(Name.ToLower())) {
									mPdfFullName = fileInfo.FullName;
									return mPdfFullName;
								}
							}

							// Get the first entry in the list.
							mPdfFullName = _fileInfoArray[0].FullName;
							return mPdfFullName;
						}
						else {
							mPdfFullName = String.Empty;
						}
					}
					catch (Exception e) {
						Common.RcLogger.Error(this, "Exception while loading sensor datahseet from filesystem.", e);
						return null;
					}
				}
				return mPdfFullName;
			}
		}

		/// <summary>
		/// Holds the sensors.
		/// </summary>
		public List<IxdalinSensor> SensorList
		{
			get
			{
				// The list is built once; sensors added to the dictionary afterwards do not appear
				// in it.
				if (mSensorList == null) {
					mSensorList = new List<IxdalinSensor> {};
					foreach (var entry in this) {
						mSensorList.Add(entry.Value);
					}
					mSensorList.Sort(new BoschSensorComparer());
				}
				return mSensorList;
			}
		}
		#endregion Public
	}

	/// <summary>
	/// A category maps family folder names to families and lazily adds an "[All]" family that holds
	/// every sensor in the category.
	/// </summary>
	internal sealed class IxdalinSensorCategory : Dictionary<String, IxdalinSensorFamily>
	{
		#region Internal members

		// Just an "All Entries" name.
		public static String mAllEntryName = "[All]";

		// MemberVariables
		private String mParentDirectory;
		private readonly String mCategoryName;
		private List<IxdalinSensor> mSensorList;
		private Dictionary<String, IxdalinSensor> mSensorDict;
		private List<IxdalinSensorFamily> mFamilyList;
		private IxdalinSensorFamily mAllFamilies;
		private bool mAddCategoryItem_All = true;

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="categoryDirInfo">The folder for the category.</param>
		internal IxdalinSensorCategory(DirectoryInfo categoryDirInfo)
		{
			if (categoryDirInfo != null) {
				mCategoryName = categoryDirInfo.Name;
				mParentDirectory = categoryDirInfo.Parent.FullName;

				DirectoryInfo[] dirArray = categoryDirInfo.GetDirectories();

				// Iterate over all family folders.
				foreach (var dirInfo in dirArray) {
					this[dirInfo.Name] = new IxdalinSensorFamily(dirInfo, this);
				}
			}
			else {
				mCategoryName = mAllEntryName;
			}
		}
		#endregion Internal


		#region Public

		/// <summary>
		/// Returns name.
		/// </summary>
		/// <returns>The family cateory name.</returns>
		public override String ToString()
		{
			return mCategoryName;
		}

		public String Name { get { return mCategoryName; } }

		public List<IxdalinSensorFamily> FamilyList
		{
			get
			{
				if (mFamilyList == null) {
					mFamilyList = new List<IxdalinSensorFamily> {};
					foreach (var entry in this) {
						mFamilyList.Add(entry.Value);
					}
					mFamilyList.Sort(new BoschSensorFamilyComparer());

					// Add "All" at the beginning of the list and to the dictionary.
					if (mAddCategoryItem_All && !ContainsKey(IxdalinSensorFamily.mAllEntryName)) {
						mFamilyList.Insert(0, getAllFamiliesListEntry());
						// Once "[All]" is inserted it stays in the dictionary; SensorList and
						// SensorDict skip the "[All]" family.
						this[mFamilyList[0].Name] = mFamilyList[0];
					}
				}
				return mFamilyList;
			}
		}

		public bool AddCategoryItem_All
		{
			get { return mAddCategoryItem_All; }
			set
			{
				// Clearing the cache makes the next FamilyList read rebuild the list with or
				// without the "[All]" entry.
				if (mAddCategoryItem_All != value) {
					mAddCategoryItem_All = value;
					if (!value && mAllFamilies != null) Remove(IxdalinSensorFamily.mAllEntryName);

					// Update the list.
					mFamilyList = null;
				}
			}
		}

		/// <summary>
		/// Holds the sensors.
		/// </summary>
		public List<IxdalinSensor> SensorList
		{
			get
			{
				if (mSensorList == null) {
					mSensorList = new List<IxdalinSensor> {};
					foreach (var entry in this) {
						if (entry.Value == mAllFamilies) continue;
						foreach (var sensorEntry in entry.Value) {
							mSensorList.Add(sensorEntry.Value);
						}
					}
					mSensorList.Sort(new BoschSensorComparer());
				}
				return mSensorList;
			}
		}

		/// <summary>
		/// Holds the sensors.
		/// </summary>
		public Dictionary<String, IxdalinSensor> SensorDict
		{
			get
			{
				if (mSensorDict == null) {
					mSensorDict = new Dictionary<String, IxdalinSensor>();
					foreach (var entry in this) {
						if (entry.Value == mAllFamilies) continue;
						foreach (var sensorEntry in entry.Value) {
							// The order number must be unique across families; on a duplicate the
							// first one found is kept and the rest are only logged.
							if (!mSensorDict.ContainsKey(sensorEntry.Key)) {
								mSensorDict.Add(sensorEntry.Key, sensorEntry.Value);
							}
							else {
								Common.RcLogger.Error(this, String.Format("ERROR: The sensor with the order number {0} exists more than once in the Ixdalin sensor database.", sensorEntry.Key));
							}
						}
					}
				}

				return mSensorDict;
			}
		}

		/// <summary>
		/// Gets a family object for a special case.
		/// It is called when sensors from the current directory (all) shall be shown.
		/// </summary>
		private IxdalinSensorFamily getAllFamiliesListEntry()
		{
			// It is built once, so sensors added to families after the first call are left out of
			// it.
			if (mAllFamilies == null) {
				// Hint: The Family of thid entry is ignored in version 1.x.x.x two dimensional processing.
				mAllFamilies = new IxdalinSensorFamily(null, this);

				// Add all Sensors as Family. 
				foreach (var entry in this) {
					foreach (var sensor in entry.Value.SensorList) {
						// Keys are BNumbers, so a sensor with the same order number in two
						// families keeps only the last one seen.
						mAllFamilies[sensor.BNumber] = sensor;
					}
				}

			}
			return mAllFamilies;
		}

		#endregion Public
	}

	/// <summary>
	/// Handles the list of sensor files.
	/// </summary>
	internal class IxdalinSensorDirectory : Dictionary<String, IxdalinSensorCategory>
	{
		#region Internal members

		// MemberVariables
		protected Dictionary<String, IxdalinSensor> mSensorDict;
		/// <summary>
		/// The list is built on first access and never reset, so a later change to
		/// AddCategoryItem_All has no effect once it is built.
		/// </summary>
		private List<IxdalinSensorCategory> mCategoryList;
		private bool mAddCategoryItem_All = true;

		/// <summary>
		/// The constructor.
		/// </summary>
		internal IxdalinSensorDirectory(bool ixdalinSensors)
		{
			// Check if a custom sensor directory has to be loaded.
			if (!ixdalinSensors) return;

			// The folder is relative to the per-user application-data path and comes from
			// settings, so changing the setting moves the whole catalogue.
			String sensorDir = Path.Combine(Common.ApplicationPaths.UnversionedAppDataPath,
				Common.RcSettings.Default.SensorDir);

			// Create directory on anycase.
			DirectoryInfo directoryInfo = Directory.CreateDirectory(sensorDir);

			DirectoryInfo[] dirArray = directoryInfo.GetDirectories();

			// Iterate over all sensor folders.
			foreach (var regionInfo in dirArray) {
				// Each top-level folder becomes a category; the indexer replaces any category of
				// the same name.
				this[regionInfo.Name] = new IxdalinSensorCategory(regionInfo);
			}
		}

		#endregion Internal

		#region Public

		/// <summary>
		/// Enables the "All" element in the categories list.
		/// </summary>
		public bool AddCategoryItem_All
		{
			get { return mAddCategoryItem_All; }
			set { mAddCategoryItem_All = value; }
		}

		/// <summary>
		/// Holds the categories.
		/// </summary>
		public List<IxdalinSensorCategory> CategoryList
		{
			get
			{
				if (mCategoryList == null) {
					mCategoryList = new List<IxdalinSensorCategory> {};
					foreach (var dirEntry in this) {
						mCategoryList.Add(dirEntry.Value);
					}
					mCategoryList.Sort(new BoschSensorCategoryComparer());

					// Add "All" at the beginning of the list and to the dictionary.
					if (mAddCategoryItem_All && !ContainsKey(IxdalinSensorCategory.mAllEntryName)) {
						mCategoryList.Insert(0, getAllCategoriesEntry());
						// The synthetic category is stored under "[All]"; a SensorDict built after
						// this point also walks it.
						this[mCategoryList[0].Name] = mCategoryList[0];
					}
				}
				return mCategoryList;
			}
		}

		/// <summary>
		/// Holds the sensors.
		/// </summary>
		public Dictionary<String, IxdalinSensor> SensorDict
		{
			get
			{
				// Built once across all categories; a duplicate order number keeps the first
				// sensor and logs the rest.
				if (mSensorDict == null) {
					mSensorDict = new Dictionary<String, IxdalinSensor>();
					foreach (var dirEntry in this) {
						foreach (var familyEntry in dirEntry.Value) {
							foreach (var sensorEntry in familyEntry.Value) {
								if (!mSensorDict.ContainsKey(sensorEntry.Key)) {
									mSensorDict.Add(sensorEntry.Key, sensorEntry.Value);
								}
								else {
									Common.RcLogger.Error(this, String.Format("ERROR: The sensor with the order number {0} exists more than once in the Ixdalin sensor database.", sensorEntry.Key));
								}
							}
						}
					}
				}

				return mSensorDict;
			}
		}

		/// <summary>
		/// Gets a category for a special case.
		/// It is called when sensors from the current directory (all) shall be shown.
		/// </summary>
		private IxdalinSensorCategory getAllCategoriesEntry()
		{
			// Hint: The Category of thid entry is ignored in version 1.x.x.x two dimensional processing.
			IxdalinSensorCategory allCategory = new IxdalinSensorCategory(null);
			// The category holds one "[All]" family that contains every sensor from SensorDict.
			IxdalinSensorFamily allFamily = new IxdalinSensorFamily(null, allCategory);
			allCategory[allFamily.Name] = allFamily;
			// Add all Sensors as Family. 
			foreach (var sensor in SensorDict) {
				allFamily[sensor.Key] = sensor.Value;
			}

			return allCategory;
		}
		#endregion Public
	}

	/// <summary>
	/// Loads custom sensor folders on top of the standard catalogue, or on their own when
	/// ixdalinSensors is false.
	/// </summary>
	internal sealed class CustomSensorDirectory : IxdalinSensorDirectory
	{
		#region Internal

		/// <summary>
		/// The constructor.
		/// </summary>
		internal CustomSensorDirectory(bool ixdalinSensors) : base(ixdalinSensors)
		{
			// Create directory on anycase.
			DirectoryInfo directoryInfo = Directory.CreateDirectory(CustomSensorDir);

			DirectoryInfo[] dirArray = directoryInfo.GetDirectories();

			// Iterate over all sensor folders.
			foreach (var regionInfo in dirArray) {
				// A custom category with the same name as a standard one replaces it.
				this[regionInfo.Name] = new IxdalinSensorCategory(regionInfo);
			}
		}

		/// <summary>
		/// Returns the folder of the custom sensors.
		/// </summary>
		public String CustomSensorDir
		{
			get
			{
				// The folder is built by joining strings with a backslash, not with Path.Combine,
				// which only works for Windows paths.
				return Common.ApplicationPaths.UnversionedAppDataPath + "\\" +
					Common.RcSettings.Default.CustomSensorDir;
			}
		}

		#endregion Internal members
	}
}
