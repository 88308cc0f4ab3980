/*
 * Holds the handler's user options as a serializable bag that announces changes through
 * INotifyPropertyChanged. The options cover tooltip binding, highlight colors, compare criteria,
 * copy behavior, a saved layout string, and which panels and grid columns are visible. Each
 * property is backed by a private field whose default is set inline. Most setters store the value
 * and raise PropertyChanged with the property's own name only when the value really changes. The
 * event is excluded from serialization, so a deserialized copy starts with no subscribers and
 * listeners must attach again.
 */
using System;
using NORREFEN.A2L;
using System.Drawing;
using System.ComponentModel;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Binary serialization writes the private fields by name, so renaming or retyping them affects
    /// settings already saved in that form.
    /// </summary>
    [Serializable()]
    public class A2LHandlerSettings : INotifyPropertyChanged
    {
        #region DataHandlerSettings private Members
        private bool mBindTooltipToShortCut = true;
        /// <summary>
        /// These three colors are named known colors. That matters for the change checks in their
        /// setters, described below.
        /// </summary>
        private Color mColorOfAdded = Color.PaleGreen;
        private Color mColorOfDifferences = Color.LemonChiffon;
        private Color mColorOfMissing = Color.LightCoral;
        private CompareValue mCompareValueBase = CompareValue.Value;
        /// <summary>
        /// Neither field has an initializer, so decimal places start at 0 and CopyOption starts as
        /// default(CopyModes).
        /// </summary>
        private int mCustomFormattedValueDecimalPlaces;
        private CopyModes mCopyOption;
        private bool mCopyWithAxes = true;
        /// <summary>
        /// Starts as an empty string rather than null. The guarded setter compares by string value.
        /// </summary>
        private string mControlLayout = string.Empty;
        private bool mPromptSaveDialog = true;
        /// <summary>
        /// Panel defaults on a new instance: toolbar, navigation, details, footer, monitor and the
        /// path column start shown, while the external-application button starts hidden.
        /// </summary>
        private bool mShowButtonOpenFromExternalApplication = false;
        private bool mShowDetails = true;
        private bool mShowFooter= true;
        private bool mShowMonitor= true;
        private bool mShowNavigation= true;
        private bool mShowPathAsColumn= true;
        private bool mShowToolBar = true;
        /// <summary>
        /// Among the optional grid columns only Unit starts shown. Value, Format, Type, Address,
        /// Conversion, ReadOnly, MaxDiff and both limit columns start hidden.
        /// </summary>
        private bool mShowColumnValue = false;
        private bool mShowColumnFormat = false;
        private bool mShowColumnType = false;
        private bool mShowColumnAddress = false;
        private bool mShowColumnConversion = false;
        private bool mShowColumnReadOnly = false;
        private bool mShowColumnUnit = true;
        private bool mShowColumnMaxDiff = false;
        private bool mShowColumnUpperLimit = false;
        private bool mShowColumnLowerLimit = false;
        /// <summary>
        /// Compare criteria default to unit and type only. Matrix dimension, number, format and
        /// input quantity start off.
        /// </summary>
        private bool mCompareUnit = true;
        private bool mCompareType = true;
        private bool mCompareMatrixDim = false;
        private bool mCompareNumber = false;
        private bool mCompareFormat = false;
        private bool mCompareInputQuantity = false;

        #endregion


        #region public Members
        /// <summary>
        /// Most properties follow this setter pattern: assign and notify only when the new value
        /// differs. For example, setting ShowDetails to true on a new instance raises nothing,
        /// because the default is already true.
        /// </summary>
        public bool BindTooltipToShortCut
        {
            get { return mBindTooltipToShortCut; }
            set { if (mBindTooltipToShortCut != value) { mBindTooltipToShortCut = value; OnPropertyChanged("BindTooltipToShortCut"); } }
        }
        public Color ColorOfAdded
        {
            get { return mColorOfAdded; }
            // Color equality checks name and known-color state as well as ARGB. So assigning
            // Color.FromArgb with the same channels as PaleGreen still counts as a change and
            // raises the event.
            set { if (mColorOfAdded != value) { mColorOfAdded = value; OnPropertyChanged("ColorOfAdded"); } }
        }
        public Color ColorOfDifferences
        {
            get { return mColorOfDifferences; }
            set { if (mColorOfDifferences != value) { mColorOfDifferences = value; OnPropertyChanged("ColorOfDifferences"); } }
        }
        public Color ColorOfMissing
        {
            get { return mColorOfMissing; }
            set { if (mColorOfMissing != value) { mColorOfMissing = value; OnPropertyChanged("ColorOfMissing"); } }
        }

        /// <summary>
        /// Unlike the guarded setters, this one notifies on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public CompareValue CompareValueBase
        {
            get { return mCompareValueBase; }
            set { mCompareValueBase = value; OnPropertyChanged("CompareValueBase"); }
        }

        /// <summary>
        /// No range check: any int, negative ones included, is stored and announced on every
        /// assignment.
        /// </summary>
        public int CustomFormattedValueDecimalPlaces
        {
            get { return mCustomFormattedValueDecimalPlaces; }
            set { mCustomFormattedValueDecimalPlaces = value; OnPropertyChanged("CustomFormattedValueDecimalPlaces"); }
        }
        /// <summary>
        /// Guarded like the boolean options, so reassigning the current mode raises nothing.
        /// </summary>
        public CopyModes CopyOption
        {
            get { return mCopyOption; }
            set { if (mCopyOption != value) { mCopyOption = value; OnPropertyChanged("CopyOption"); } }
        }
        public bool CopyWithAxes
        {
            get { return mCopyWithAxes; }
            set { if (mCopyWithAxes != value) { mCopyWithAxes = value; OnPropertyChanged("CopyWithAxes"); } }
        }
      /// <summary>
      /// Compared by string value, so reassigning an equal layout string raises no event, while any
      /// textual difference does.
      /// </summary>
      public string ControlLayout
      {
        get { return mControlLayout; }
        set { if (mControlLayout != value) { mControlLayout = value; OnPropertyChanged("ControlLayout"); } }
      }

      /// <summary>
      /// This property raises no PropertyChanged at all, so bound listeners are not told when it
      /// flips.
      /// </summary>
      public bool PromptSaveDialog
        {
            get { return mPromptSaveDialog; }
            set { mPromptSaveDialog = value; }
        }

        /// <summary>
        /// Notifies on every assignment, including repeats of the current value.
        /// </summary>
        public bool ShowButtonOpenFromExternalApplication
        {
            get { return mShowButtonOpenFromExternalApplication; }
            set { mShowButtonOpenFromExternalApplication = value; OnPropertyChanged("ShowButtonOpenFromExternalApplication"); }
        }
        public bool ShowDetails
        {
            get { return mShowDetails; }
            set { if (mShowDetails != value) { mShowDetails = value; OnPropertyChanged("ShowDetails"); } }
        }
        public bool ShowFooter
        {
            get { return mShowFooter; }
            set { if (mShowFooter != value) { mShowFooter = value; OnPropertyChanged("ShowFooter"); } }
        }
        public bool ShowMonitor
        {
            get { return mShowMonitor; }
            set { if (mShowMonitor != value) { mShowMonitor = value; OnPropertyChanged("ShowMonitor"); } }
        }
        public bool ShowNavigation
        {
            get { return mShowNavigation; }
            set { if (mShowNavigation != value) { mShowNavigation = value; OnPropertyChanged("ShowNavigation"); } }
        }
        public bool ShowPathAsColumn
        {
            get { return mShowPathAsColumn; }
            set { if (mShowPathAsColumn != value) { mShowPathAsColumn = value; OnPropertyChanged("ShowPathAsColumn"); } }
        }
        public bool ShowToolBar
        {
            get { return mShowToolBar; }
            set { if (mShowToolBar != value) { mShowToolBar = value; OnPropertyChanged("ShowToolBar"); } }
        }
        public bool ShowColumnValue
        {
            get { return mShowColumnValue; }
            set { if (mShowColumnValue != value) { mShowColumnValue = value; OnPropertyChanged("ShowColumnValue"); } }
        }
        public bool ShowColumnFormat
        {
            get { return mShowColumnFormat; }
            set { if (mShowColumnFormat != value) { mShowColumnFormat = value; OnPropertyChanged("ShowColumnFormat"); } }
        }
        public bool ShowColumnType
        {
            get { return mShowColumnType; }
            set { if (mShowColumnType != value) { mShowColumnType = value; OnPropertyChanged("ShowColumnType"); } }
        }
        public bool ShowColumnAddress
        {
            get { return mShowColumnAddress; }
            set { if (mShowColumnAddress != value) { mShowColumnAddress = value; OnPropertyChanged("ShowColumnAddress"); } }
        }
        public bool ShowColumnConversion
        {
            get { return mShowColumnConversion; }
            set { if (mShowColumnConversion != value) { mShowColumnConversion = value; OnPropertyChanged("ShowColumnConversion"); } }
        }
        public bool ShowColumnReadOnly
        {
            get { return mShowColumnReadOnly; }
            set { if (mShowColumnReadOnly != value) { mShowColumnReadOnly = value; OnPropertyChanged("ShowColumnReadOnly"); } }
        }
        public bool ShowColumnUnit
        {
          get { return mShowColumnUnit; }
          set { if (mShowColumnUnit != value) { mShowColumnUnit = value; OnPropertyChanged("ShowColumnUnit"); } }
        }
        public bool ShowColumnMaxDiff
        {
            get { return mShowColumnMaxDiff; }
            set { if (mShowColumnMaxDiff != value) { mShowColumnMaxDiff = value; OnPropertyChanged("ShowColumnMaxDiff"); } }
        }
        public bool ShowColumnUpperLimit
        {
            get { return mShowColumnUpperLimit; }
            set { if (mShowColumnUpperLimit != value) { mShowColumnUpperLimit = value; OnPropertyChanged("ShowColumnUpperLimit"); } }
        }
        public bool ShowColumnLowerLimit
        {
            get { return mShowColumnLowerLimit; }
            set { if (mShowColumnLowerLimit != value) { mShowColumnLowerLimit = value; OnPropertyChanged("ShowColumnLowerLimit"); } }
        }
        public bool CompareUnit
        {
          get { return mCompareUnit; }
          set { if (mCompareUnit != value) { mCompareUnit = value; OnPropertyChanged("CompareUnit"); } }
        }
        public bool CompareType
        {
          get { return mCompareType; }
          set { if (mCompareType != value) { mCompareType = value; OnPropertyChanged("CompareType"); } }
        }
        public bool CompareMatrixDim
        {
            get { return mCompareMatrixDim; }
            set { if (mCompareMatrixDim != value) { mCompareMatrixDim = value; OnPropertyChanged("CompareMatrixDim"); } }
        }
        public bool CompareNumber
        {
            get { return mCompareNumber; }
            set { if (mCompareNumber != value) { mCompareNumber = value; OnPropertyChanged("CompareNumber"); } }
        }
        public bool CompareFormat
        {
            get { return mCompareFormat; }
            set { if (mCompareFormat != value) { mCompareFormat = value; OnPropertyChanged("CompareFormat"); } }
        }
        public bool CompareInputQuantity
        {
            get { return mCompareInputQuantity; }
            set { if (mCompareInputQuantity != value) { mCompareInputQuantity = value; OnPropertyChanged("CompareInputQuantity"); } }
        }


        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing delegate field.
        /// Subscribed handlers and the objects that own them are therefore not serialized with the
        /// settings.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed in must match the property name exactly for data bindings to pick up the
        /// change.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the event synchronously on the caller's thread with this instance as sender. With
        /// no subscribers it does nothing.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        #endregion





    }
}
