/*
 * Defines a button element that runs a logger calibration macro when execute is called. execute
 * finds the linked measurement sources and starts calibration on the active ones. It collects
 * their distinct platforms, calls OnCopyWP2RP on each, and blocks the calling thread for a wait
 * per platform. Afterwards, if a point index is set, each linked characteristic whose sensor is a
 * MultipointAdjSource gets calibration started on that point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Signals;
using RaceCon.Common;
using RaceCon.Model.Devices;
using App.Properties;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// The by the user configurable logger macro button.
    /// </summary>
    public sealed class MeasurementLoggerMacro : MeasurementElement
    {
        #region Constructors
        //Init stuff.
        public MeasurementLoggerMacro()
        {
            // Both constructors give the button centred text and a transparent background.
            mTextAlign = ContentAlignment.MiddleCenter;
            BackColor = Color.Transparent;
        }

        public MeasurementLoggerMacro(String name, String description, Rectangle bounds)
            : base(name, description, bounds)
        {
            mTextAlign = ContentAlignment.MiddleCenter;
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// point index to trigger logger macro to save this checkpoint
        /// </summary>
        /// <param name="pointIndex"></param>
        public MeasurementLoggerMacro(String name, String description, Rectangle bounds, int pointIndex)
            : this(name, description, bounds)
        {
            // Any value above -1 makes execute start point calibration on linked multipoint
            // sensors; the default of -1 skips that step.
            mPointIndex = pointIndex;
        }

        #endregion

        #region Hiding inherited properties

        [DefaultValue(ContentAlignment.MiddleCenter)]
        public override ContentAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }

        [XmlIgnore]
        public override bool IsExport
        {
            get
            {
                // Always false, and the setter discards values, so the button never reports itself
                // as exported.
                return false;
            }
            set
            {
            }
        }

        /// <summary>The text of the button.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Description("The text of the button."), Category("Data "),
        DisplayName("Text")]
        public override string Title
        {
            get
            {
                return base.Title;
            }

            set
            {
                base.Title = value;
            }
        }

        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }

            set
            {
                base.BorderStyle = value;
            }
        }
        #endregion

        #region BoxElement

        protected override NameUniqueType NameUniqueType
        {
            get
            {
                return NameUniqueType.None;
            }
        }

        #endregion

        #region Description and images

        public override System.Drawing.Image getImageSmall2D()
        {
            return Resources.macro_button_16x16;
        }
        #endregion

        #region Attributes
        /// <summary>The shortcut key for the Measurement button.</summary>
        Shortcut mShortCut = Shortcut.None;

        [GuiLayer.Filter]
        [DefaultValue(Shortcut.None)]
        [DisplayName("Shortcut key"),  Description("Shortcut key used to Execute the linked macro."),
        Category("Data "),
        Editor(typeof(ShortcutKeysEditor), typeof(UITypeEditor))]
        public Shortcut ShortCut
        {
            get
            {
                return mShortCut;
            }
            set
            {
                // Stores the shortcut key shown in the property grid; None is the default.
                this.SetValue<Shortcut>(ref mShortCut, value, false);
            }
        }

        /// <summary>point index to trigger logger macro on set</summary>
        int mPointIndex = -1;
        [Browsable(false)]
        public int PointIndex
        {
            get
            {
                // Holds the point index used by execute; -1 turns off point calibration.
                return mPointIndex;
            }
            set
            {
                mPointIndex = value;
            }
        }

        /// <summary>The font used for the text</summary>
        [XmlIgnore]
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Description("The font used for the data text of the control."),
        Category("Appearance "),
        DisplayName("Data Font"),
        TypeConverter(typeof(FontTypeConverter)),
        ]
        public Font Font
        {
            get
            {
                // An alias for TitleFont, so changing it changes the title font.
                return TitleFont;
            }
            set
            {
                TitleFont = value;
            }
        }
        #endregion

        #region Methods
        public void execute()
        {
            var sources = this.getLinkedElements<MeasurementSourceBase>().ToArray();
            Platform platform;
            // If no source is linked directly, the search takes the first linked element that has
            // a MeasurementSourceBase parent. Only that one source is used.
            if (sources.Length == 0)
            {
                //accept linked element being the drag drop source itself rather than the sensor
                var elements = this.getLinkedElements<BoxElement>();
                foreach (var element in elements)
                {
                    var source = element.getParent<MeasurementSourceBase>();
                    if (source != null)
                    {
                        sources = new[] { source };
                        break;
                    }
                }
            }

            var platforms = new List<Platform>();
            bool hasActivePlatforms = false;
            // Sources that are not marked active are skipped. startCalibration reports whether
            // platforms are active and which platform the source belongs to.
            for (int i = sources.Length - 1; i >= 0; i--)
            {
                var source = sources[i];
                if (source.IsMarkedAsActive)
                {
                    source.startCalibration(out hasActivePlatforms, out platform);//get the platforms that correspond to linked milo sensors
                    // The list avoids duplicates, so a platform shared by several sources is
                    // copied and waited on only once.
                    if (hasActivePlatforms && platform != null && !platforms.Contains(platform))
                    {
                        platforms.Add(platform);
                    }
                }
            }

            foreach (Platform plat in platforms)
            {
                plat.OnCopyWP2RP(this, EventArgs.Empty);
                // The wait is in milliseconds, and -1 means the platform sets no extended time, so
                // the configured CalibrationTimeout is used instead. The waits run one after
                // another. For example, one platform at 500 ms and one at -1 block for 500 ms plus
                // the timeout.
                double extendedCalibTimems = plat.getExtendedCalibrationTime();

                if (plat.getExtendedCalibrationTime() != -1)
                {
                    System.Threading.Thread.Sleep((int)extendedCalibTimems);
                }
                else
                {
                    System.Threading.Thread.Sleep(RcSettings.Default.CalibrationTimeout);
                }
            }

            //If a macro button is attached to a characteristic and the characteristic has a point index defined (e.g. multiple point adi) then run calibration for that point
            var characteristics = this.getLinkedElements<Signals.Characteristic>();
            // platform is reused here for the linked characteristic's device. The sensor lookup
            // passes the characteristic as a CharacteristicDynamic.
            for (int i = characteristics.Count - 1; i >= 0; i--)
            {
                var characteristic = characteristics[i];
                platform = characteristic.getDevice() as Platform;
                var sensor = platform.getSensor(characteristic as Signals.CharacteristicDynamic);

                // Point calibration runs only when a point index is set and the sensor is a
                // multipoint adjustment source; other sensors are left alone.
                if (mPointIndex > -1 && sensor is Signals.MultipointAdjSource)
                {
                    var multiPoint = (sensor as Signals.MultipointAdjSource);
                    multiPoint.plStartCalibrationOnPoint(mPointIndex);
                }
            }
        }
        #endregion
    }
}
