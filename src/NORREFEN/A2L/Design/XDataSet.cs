/*
 * Represents one loaded data set tied to a Project. It keeps source file paths, the active module
 * name, a display color, memory area lists and six name lists that sort characteristics by
 * comparison outcome, and it raises PropertyChanged for DisplayName and Description. Every public
 * constructor chains through the internal one, which creates a per-instance GUID, and then through
 * the Project constructor, which takes a palette color from A2LHandlerHelper and picks a default
 * module. The file, module and color overloads then override values in that order. CompareResults
 * holds the same kinds of name lists on its own.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using NORREFEN.A2L;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    public class XDataSet : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once per instance from a new GUID, so Key differs even for two data sets loaded from
        /// the same file, project and module.
        /// </summary>
        private readonly string KeyExtension;

        [field: NonSerialized]public event PropertyChangedEventHandler PropertyChanged;
        private bool mReadOnly;
        private bool mFromFileSystem;
        private bool mWithA2lStructure;
        /// <summary>
        /// These six lists and the two address lists are created empty and exposed without setters,
        /// so callers fill and clear the same instances in place.
        /// </summary>
        private Collection<string> mAddedCharacteristics = new Collection<string>();
        private Collection<string> mEqualCharacteristics = new Collection<string>();
        private Collection<string> mMissingCharacteristics = new Collection<string>();
        private Collection<string> mIrrRelDifferentCharacteristics = new Collection<string>();
        private Collection<string> mRelDifferentCharacteristics = new Collection<string>();
        private Collection<string> mUndefinedCharacteristics = new Collection<string>();

        private string mDisplayName = string.Empty;
        private string mDescription = string.Empty;
        private string mActiveModule = string.Empty;
        private Color mColor = Color.Empty;

        private string mFileName = string.Empty;
        private Collection<AdressAreas> mMemorySegmentAddresses = new Collection<AdressAreas>();
        private Collection<AdressAreas> mMemoryLayoutAddresses = new Collection<AdressAreas>();

        /// <summary>
        /// Both paths start null, not empty, until FullPath is set.
        /// </summary>
        private string mFullPath;
        private string mSavePath;
        private Project mProject;
        private bool mDirty;
        private bool mContainsDeletedRows;


        #region public property
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; }
        }
        internal bool FromFileSystem
        {
            get { return mFromFileSystem; }
            set { mFromFileSystem = value; }
        }
        public bool WithA2lStructure
        {
            get { return mWithA2lStructure; }
            set { mWithA2lStructure = value; }
        }
        public Collection<string> AddedCharacteristics
        {
            get { return mAddedCharacteristics; }
        }
        public Collection<string> EqualCharacteristics
        {
            get { return mEqualCharacteristics; }
        }
        public Collection<string> MissingCharacteristics
        {
            get { return mMissingCharacteristics; }
        }
        public Collection<string> IrrRelDifferentCharacteristics
        {
            get { return mIrrRelDifferentCharacteristics; }
        }
        public Collection<string> RelDifferentCharacteristics
        {
            get { return mRelDifferentCharacteristics; }
        }
        public Collection<string> UndefinedCharacteristics
        {
            get { return mUndefinedCharacteristics; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set
            {
                mDisplayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        public string Description
        {
            get
            {
                // Falls back to FullPath when no description is set, so a data set built without a
                // file reports null here.
                if (string.IsNullOrEmpty(mDescription))
                    return FullPath;
                return mDescription;
            }
            set
            {
                mDescription = value;
                OnPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Has no setter. Only the constructors assign it, either from the first module or from the
        /// module argument.
        /// </summary>
        public string ActiveModule
        {
            get { return mActiveModule; }
        }

        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }
        public string Key
        {
            // Example: path C:\d\a.hex, project P, module M and GUID g give C:\d\a.hexPMg. A null
            // path adds nothing to the string, but a null Project throws.
            get { return mFullPath + Project.Name + mActiveModule + KeyExtension; }
        }

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        public string FullPath
        {
            get { return mFullPath; }
            // Setting the full path also resets SavePath to the same value and derives FileName
            // from it. Set SavePath after FullPath if the two must differ.
            set
            {
                mFullPath = value;
                mSavePath = value;
                this.FileName = Path.GetFileName(value);
            }
        }

        public string SavePath
        {
            get { return mSavePath; }
            set { mSavePath = value; }
        }
        public NORREFEN.A2L.Module Module
        {
            get
            {
                // Any exception from the lookup, including one caused by a null Project, yields
                // null instead of propagating.
                try { return Project.Modules[ActiveModule]; }
                catch { return null; }
            }
            // Writes through the project's Modules indexer under ActiveModule. Unlike the getter,
            // it does not catch exceptions.
            set { Project.Modules[ActiveModule] = value; }
        }
        public Project Project
        {
            get { return mProject; }
            set { mProject = value; }
        }
        public bool Dirty
        {
            get { return mDirty; }
            set { mDirty = value; }
        }
        public bool ContainsDeletedRows
        {
            get { return mContainsDeletedRows; }
            set { mContainsDeletedRows = value; }
        }
        public Collection<AdressAreas> MemorySegmentAddresses
        {
            get { return mMemorySegmentAddresses; }
        }
        public Collection<AdressAreas> MemoryLayoutAddresses
        {
            get { return mMemoryLayoutAddresses; }
        }

        #endregion
        #region ctor
        /// <summary>
        /// Internal, so only this assembly can create a data set without a project. In that case
        /// Project stays null and the color and module stay empty.
        /// </summary>
        internal XDataSet()
        {
            KeyExtension = Guid.NewGuid().ToString();
        }
        public XDataSet(Project proj) : this()
        {
            if (proj == null)
                throw new ArgumentNullException("proj");

            Project = proj;
            // A new Random is created on each construction, and it is used only once the palette
            // is used up.
            Random r = new Random();
            // Always true at this point, because nothing has assigned Color yet. The color
            // overloads set their color only after this runs, so they still use up a palette slot.
            // For example, with the index at 2, XDataSet(proj, Color.Red) takes entry 2, moves the
            // index to 3, and then replaces its color with Red.
            if (this.Color.IsEmpty)
            {

                // The palette has nine entries, so indexes 0 through 8 use it. From 9 on, each
                // data set gets a random opaque color with channels from 0 to 255, not lightened,
                // and the index stops advancing.
                if (A2LHandlerHelper.DataSetColorIndex > A2LHandlerHelper.DataSetColors.Count - 1)
                {
                    Color = Color.FromArgb(r.Next(256), r.Next(256), r.Next(256));
                }
                else
                {
                    Color = A2LHandlerHelper.DataSetColors[A2LHandlerHelper.DataSetColorIndex];
                    // LightLight blends the base color strongly toward white. The lightened value
                    // is stored, not the palette entry itself.
                    Color = ControlPaint.LightLight(Color);
                    A2LHandlerHelper.DataSetColorIndex++;
                }
            }
            // Takes the first module that Modules.Values enumerates. A project with no modules
            // leaves ActiveModule empty.
            if (string.IsNullOrEmpty(ActiveModule))
            {
                foreach (Module m in proj.Modules.Values)
                {
                    mActiveModule = m.Name;
                    break;
                }
            }
        }
        public XDataSet(Project proj, string file)
            : this(proj)
        {
            // These checks run after the project constructor, so a bad file argument throws only
            // after a palette slot has been used.
            if (string.IsNullOrEmpty(file))
                throw new ArgumentNullException("file");
            // A relative path is checked against the current directory, and GetFullPath then
            // stores it in absolute form.
            if (!File.Exists(file))
                throw new FileNotFoundException("File not found " + file);

            // FullPath's setter derives FileName again and sets SavePath. After this block,
            // SavePath equals the full path and DisplayName is the bare file name.
            this.FileName = Path.GetFileName(file);
            this.FullPath = Path.GetFullPath(file);
            this.DisplayName = FileName;
        }
        public XDataSet(Project proj, string module, string file)
            : this(proj, file)
        {
            // Checked only after the file validation. It replaces the module picked by the project
            // constructor without checking that the project contains it.
            if (String.IsNullOrEmpty(module))
                throw new ArgumentNullException("module");

            this.mActiveModule = module;
        }
        public XDataSet(Project proj, string module, string file, Color color)
            : this(proj, module, file)
        {
            // Overrides the palette color chosen earlier, after the palette index has already
            // advanced.
            Color = color;
        }
        public XDataSet(Project proj, Color color)
            : this(proj)
        {
            Color = color;
        }
        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises the event synchronously with this instance as sender, and does nothing when there
        /// are no subscribers.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
    }

    /// <summary>
    /// Separate container for the same six outcome lists as XDataSet, with the two difference lists
    /// named Irrelevant and Relevant. It holds no reference to any data set, and its lists start
    /// empty.
    /// </summary>
    public class CompareResults
    {
        private Collection<string> mAddedCharacteristics = new Collection<string>();
        private Collection<string> mEqualCharacteristics = new Collection<string>();
        private Collection<string> mMissingCharacteristics = new Collection<string>();
        private Collection<string> mIrrelDifferentCharacteristics = new Collection<string>();
        private Collection<string> mRelDifferentCharacteristics = new Collection<string>();
        private Collection<string> mUndefinedCharacteristics = new Collection<string>();


        public Collection<string> AddedCharacteristics
        {
            get { return mAddedCharacteristics; }
        }
        public Collection<string> EqualCharacteristics
        {
            get { return mEqualCharacteristics; }
        }
        public Collection<string> MissingCharacteristics
        {
            get { return mMissingCharacteristics; }
        }
        public Collection<string> IrrelevantDifferentCharacteristics
        {
            get { return mIrrelDifferentCharacteristics; }
        }
        public Collection<string> RelevantDifferentCharacteristics
        {
            get { return mRelDifferentCharacteristics; }
        }
        public Collection<string> UndefinedCharacteristics
        {
            get { return mUndefinedCharacteristics; }
        }
    }
}
