/*
 * Defines a static text label element. Its text is held in its own field, which starts as "Label".
 * The Font property is an alias for the inherited TitleFont, with no storage of its own. Linking
 * is switched off, because LinkedDragDropElement always reads null and its setter discards values.
 * Description and Title are hidden from the property grid.
 */
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Controls.Design;
using RaceCon.Model.Signals;
using App.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>A user configurable simple text element. </summary>
    public sealed class MeasurementLabelElement : MeasurementElement
    {
        #region Static methods

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeMeasLabel;
        }

        #endregion

        #region Constructors
        public MeasurementLabelElement()
        {
            // Field initializers run before the constructor body, so mText is already "Label" here
            // and the name starts as "Label".
            mName = Text;
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
            mTextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor. Only the name and title are set here;
        /// mBoundsPixel and mTextAlign keep whatever the base constructor leaves.
        /// </summary>
        public MeasurementLabelElement(string name)
        {
            mTitle = mName = name;
        }

        #endregion

        #region Hiding inherited properties

        /// <summary>
        /// Re-declared so the MiddleLeft default matches what the parameterless constructor sets.
        /// </summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings), DefaultValue(ContentAlignment.MiddleLeft)]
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

        [Browsable(false)]
        public override String Description
        {
            get
            {
                return base.Description;
            }

            set
            {
                base.Description = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public override IDragDropType LinkedDragDropElement
        {
            get
            {
                // Always null, and the setter ignores assignments, so a label never holds a linked
                // signal.
                return null;
            }

            set
            {
            }
        }

        [Browsable(false), XmlIgnore]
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
        #endregion

        #region Description and images

        public override Image getImageSmall2D()
        {
            return Resources.LabelElement_16;
        }

        public override Image getImageSmall3D()
        {
            return Resources.LabelElement_48;
        }

        public override Size getInitialSize()
        {
            // Uses the base default control size instead of a size of its own.
            return DefaultCtrlSize;
        }

        public override string GetDeleteMessageName()
        {
            return Resources.strMuVSimpleText + " (" + Name + ")";
        }

        #endregion

        #region Attributes


        /// <summary>The font used for the text</summary>
        [XmlIgnore]
        [GuiLayer.Filter]
        [Description("The font used for the data text of the control."),
        Category("Appearance "),
        DisplayName("Data Font"),
        TypeConverter(typeof(FontTypeConverter)),
        ]
        public Font Font
        {
            get
            {
                // Reads and writes TitleFont directly, so changing Font changes the title font.
                return TitleFont;
            }
            set
            {
                TitleFont = value;
            }
        }

        /// <summary>The text assigned</summary>
        private String mText = "Label";
        [GuiLayer.Filter, Description("The Text of the label element."), Category("Data "),
        Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),
                                typeof(System.Drawing.Design.UITypeEditor)),
        TypeConverter(typeof(System.ComponentModel.MultilineStringConverter)),
        DefaultValue("Label")]
        public String Text
        {
            get
            {
                return mText;
            }
            set
            {
                // Stored through SetValue like the other editable settings; the default of "Label"
                // matches DefaultValue.
                this.SetValue<String>(ref mText, value, false);
            }
        }
        #endregion
    }
}
