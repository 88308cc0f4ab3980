using App.Properties;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Object for the button element.
    /// </summary>
    public sealed class MeasurementButtonElement : MeasurementElement, IMacroReference
    {
        /// <summary>The ShortCutkey-Type.</summary>
        [Obsolete("Only to support older databases!")]
        [CoverageExclude]
        public sealed class ShortCutType
        {
            private string mKey = String.Empty;
            private bool mIsCtrl;
            private bool mIsShift;
            
            /// <summary>Whether Ctrl was pressed.</summary>
            public bool IsCtrl
            {
                get { return mIsCtrl; }
                set { mIsCtrl = value; }
            }
            /// <summary>Whether Shift was pressed.</summary>
            public bool IsShift
            {
                get { return mIsShift; }
                set { mIsShift = value; }
            }
            /// <summary>The key that was pressed.</summary>
            public string Key
            {
                get { return mKey; }
                set { mKey = value; }
            }
        }

        /// <summary>
        /// A one-element array with the default DragType value; the button's macro link is set
        /// through LinkedMacro.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[1];
        private Shortcut mShortCut;
        private ShortCutType mShortcutKey;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public MeasurementButtonElement()
        {
            mTextAlign = ContentAlignment.MiddleCenter;
            BackColor = Color.Transparent;
            // Bounds are set here so a new button starts at the origin with its initial size.
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        public MeasurementButtonElement(string name)
            : this()
        {
            mName = name;
            mTitle = name;
        }

        #region Properties
        /// <summary>The align of the text in the control.</summary>
        [Filter(FilterKind.AllowedFilterWhileRunning)]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public override ContentAlignment TextAlign
        {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        [Browsable(false)]
        public override Signals.IDragDropType LinkedDragDropElement
        {
            get { return base.LinkedDragDropElement; }
            set { base.LinkedDragDropElement = value; }
        }

        /// <inheritdoc />
        [Filter]
        [Browsable(true)]
        [Description("The text of the button.")]
        [DisplayName("Text")]
        public override string Title
        {
            get { return base.Title; }
            set { base.Title = value; }
        }
        #endregion

        /// <summary>
        /// Gets the supported drag drop types for this element.
        /// </summary>
        /// <returns>Supported drag drop types.</returns>
        public override DragType[] getSupportedDragDropTypes()
        {
            return mSupportedTypes;
        }

        /// <summary>
        /// Gets the 2D image for elements in treeview.
        /// </summary>
        /// <returns>Image element.</returns>
        public override System.Drawing.Image getImageSmall2D() => Resources.macro_button_16x16;

        /// <summary>
        /// Returns a string representing the type.
        /// </summary>
        /// <returns>The display type as a string.</returns>
        public static new string getDisplayTypeName()
        {
            return Resources.strDisplayTypeMeasButton;
        }

        /// <summary>
        /// Gets the name of this element to be used in the delete dialog.
        /// </summary>
        /// <returns>Name of element.</returns>
        public override string GetDeleteMessageName()
        {
            return Resources.strMuVButton + " (" + Name + ")";
        }

        /// <summary>
        /// Gets the initial size of this element.
        /// </summary>
        /// <returns>Initial size.</returns>
        public override Size getInitialSize()
        {
            // Half the default width, full default height; with a width of 200 that gives 100.
            return new Size(DefaultCtrlSize.Width >> 1, DefaultCtrlSize.Height);
        }

        /// <inheritdoc />
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var boxElementBase = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Old files store the shortcut as a key letter plus modifier flags; this maps it to a
            // Shortcut enum member by name.
            if (versionLastWritten <= mRCVersion1_7_0_18 && mShortcutKey != null && !String.IsNullOrEmpty(mShortcutKey.Key))
            {
                try
                {
                    // Only the first character of Key is used, and Ctrl is always added regardless
                    // of IsCtrl; Shift with "A" becomes CtrlShiftA.
                    if (mShortcutKey.IsShift)
                    {
                        mShortCut = (Shortcut)Enum.Parse(typeof(Shortcut), "CtrlShift" + mShortcutKey.Key[0]);
                    }
                    else
                    {
                        mShortCut = (Shortcut)Enum.Parse(typeof(Shortcut), "Ctrl" + mShortcutKey.Key[0]);
                    }

                    // Cleared only on success, so the old value is written again if parsing
                    // failed.
                    mShortcutKey = null;
                }
                catch (ArgumentException)
                {
                }
            }

            // Returns only the base result, so this shortcut conversion alone does not mark the
            // project dirty.
            return boxElementBase;
        }

        #region Properties
        /// <summary>ShortCut-key.</summary>
        [Filter]
        [DefaultValue(Shortcut.None)]
        [DisplayName("Shortcut key")]
        [Description("Shortcut key used to Execute the linked macro.")]
        [Category("Data ")]
        [Editor(typeof(ShortcutKeysEditor), typeof(UITypeEditor))]
        public Shortcut ShortCut
        {
            get { return mShortCut; }
            set
            {
                this.SetValue(ref mShortCut, value);
            }
        }

        /// <summary>ShortCut-key. Serialized, in older versions only Key was used so it is deserialized to this value and then converted in checkProjectLoadState()</summary>
        [DefaultValue(null)]
        public ShortCutType ShortcutKey
        {
            get { return mShortcutKey; }
            set { mShortcutKey = value; }
        }

        /// <summary>The macro thatis liked to this element.</summary>
        [Filter]
        [XmlIgnore]
        [ReadOnly(false)]
        [DisplayName("Linked to")]
        [Category("Data ")]
        public Macro LinkedMacro
        {
            get { return getLinkedElement<Macro>(); }
            set
            {
                var actual = getLinkedElement<Macro>();
                // Does nothing when the same macro is assigned again, so no duplicate link is
                // added.
                if (value != actual)
                {
                    if (actual != null)
                    {
                        // The old link is removed before the new one is added, so the button links
                        // to at most one macro through this setter.
                        removeLink(this, actual);
                    }

                    if (value != null)
                    {
                        addLink(this, value);
                    }
                }
            }
        }

        /// <summary>The font used for the data text of the control.</summary>
        [XmlIgnore]
        [Filter]
        [Description("The font used for the data text of the control.")]
        [Category("Appearance ")]
        [DisplayName("Data Font")]
        [TypeConverter(typeof(FontTypeConverter))]
        public new Font Font
        {
            get
            {
                // Font is stored as the title font; the button has no separate data font.
                return TitleFont;
            }
            set
            {
                TitleFont = value;
            }
        }
        #endregion

        #region IMacroReference Members - Interface for all elements that can control the execution of a macro.
        /// <inheritdoc />
        public Macro GetMacro()
        {
            return LinkedMacro;
        }
        #endregion
    }
}
