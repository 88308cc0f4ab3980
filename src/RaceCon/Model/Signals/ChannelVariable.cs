/*
 * Holds a user-defined 32-bit float variable as a channel in the model, with no ECU address behind
 * it. It stores a name, description, initial value, limits and display format, and reports fixed
 * values for address, data type, conversion string and quantisation. Setters go through SetValue,
 * and some of them tag the change as DeviceConfigPart.SensorConfig. A rename is also passed on to
 * linked logging and telemetry channels. Editing opens EditVariableDlg, either from the context
 * menu or RequestEditingInternal, or through the delegates that EditVariable and AddVariable
 * return.
 */
using System;
using System.Collections.Generic;
using A2LDataTypes = RaceCon.A2L.DataTypes;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.Model.Devices;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;


namespace RaceCon.Model.Signals
{
    public sealed class ChannelVariable : Channel
    {
        #region Constants

        #endregion


        #region Initializers

        public ChannelVariable() : base()
        {
        }

        /// <summary>
        /// Fields are assigned directly rather than through the property setters, so the rename of
        /// linked elements in Name does not run during construction.
        /// </summary>
        public ChannelVariable(string name, double initial, double min, double max, string description = null)
            : base()
        {
            mName = name;
            mInitial = initial;
            mMin = min;
            mMax = max;
            mDescription = description;
        }

        public override bool canExport()
        {
            return true;
        }

        #endregion


        #region Private Members

        private string mName;

        private string mDescription;

        private double mInitial;

        /// <summary>
        /// The default limits use the float range, about -3.4e38 to 3.4e38, rather than the double
        /// range, which fits the FLOAT32 data type reported below.
        /// </summary>
        private double mMin = float.MinValue;

        private double mMax = float.MaxValue;

        /// <summary>
        /// Matches the DefaultValue on Format, so XmlSerializer leaves the attribute out while the
        /// format is unchanged.
        /// </summary>
        private string mFormat = "%8.3";

        /// <summary>
        /// The Coeffs setter ignores assignments, but callers can still change the returned array
        /// in place. Cloning keeps such changes away from the shared StandardCoeffs array.
        /// </summary>
        private double[] mCoeffs = RaceCon.Common.ECC.StandardCoeffs.Clone() as double[];

        #endregion


        #region Public Properties

        [XmlAttribute]
        public override string Name
        {
            get { return mName; }
            set
            {
                // Linked elements are renamed only when SetValue returns true. Only LoggingChannel
                // and TelemetryChannel links are renamed; GetValidName adjusts the new name
                // against each element's own parent, and other linked types keep their names.
                if (SetValue(ref mName, value, DeviceConfigPart.SensorConfig))
                {
                    // change name of linked elements
                    List<BoxElement> linkedElements = getLinkedElements();

                    foreach (BoxElement element in linkedElements)
                    {
                        if (element is LoggingChannel || element is TelemetryChannel)
                        {
                            element.Name = element.GetValidName(mName, element.Parent);
                        }
                    }
                }
            }
        }

        [XmlAttribute]
        [DefaultValue("%8.3")]
        public override string Format
        {
            get { return mFormat; }
            set { SetValue(ref mFormat, value); }
        }

        public override string Description
        {
            get { return mDescription; }

            set { SetValue(ref mDescription, value); }
        }

        [XmlAttribute]
        public double Initial
        {
            get { return mInitial; }

            set { SetValue(ref mInitial, value, DeviceConfigPart.SensorConfig); }
        }

        [XmlAttribute]
        public override double Min
        {
            get { return mMin; }

            set { SetValue(ref mMin, value, DeviceConfigPart.SensorConfig); }
        }

        [XmlAttribute]
        public override double Max
        {
            get { return mMax; }

            set { SetValue(ref mMax, value, DeviceConfigPart.SensorConfig); }
        }

        /// <summary>
        /// Address, DataType and ConversionStr return constants and ignore assignments, and
        /// XmlIgnore keeps them out of the saved file.
        /// </summary>
        [XmlIgnore]
        public override UInt32 Address
        {
            get { return 0; }

            set { }     // not settable
        }

        [XmlIgnore]
        public override A2LDataTypes DataType
        {
            get { return A2LDataTypes.FLOAT32; }

            set { }     // not settable
        }

        [XmlIgnore]
        public override String ConversionStr
        {
            get { return string.Empty; }

            set { }     // not settable
        }

        public override string Quantisation
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs
        {
            get { return mCoeffs; }

            set { }     // not settable
        }

        /// <summary>
        /// Unit and UnitGroup accept values but are XmlIgnore, so after a reload they are back to
        /// "none".
        /// </summary>
        [XmlIgnore]
        [DefaultValue("none")]
        public override String Unit { get; set; } = "none";

        [XmlIgnore]
        [DefaultValue("none")]
        public override String UnitGroup { get; set; } = "none";

        #endregion


        #region Public Methods

        public override string toToolTipText()
        {
            return ToToolTipText(this);
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.Channel;
        }

        public override bool canCopy()
        {
            return true;
        }

        public override bool canDelete()
        {
            return !IsProtected();
        }

        /// <summary>
        /// Both inserts go to index 0, so the final order is Edit, then a separator, then the base
        /// and basic items. Tagging Edit with NotMultiSelect ties it to a single selected element.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);

            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, items);

            items.Insert(0, new ToolStripSeparator());
            ToolStripMenuItem editItem = new ToolStripMenuItem(Resources.strEdit, Resources.MathEdit, onEditObject)
            {
                Tag = TaskCapability.NotMultiSelect,
            };
            items.Insert(0, editItem);

            return items;
        }

        #endregion


        #region Help methods

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeChannelECU;
        }

        /// <summary>
        /// Name uniqueness is checked against the whole BoxElement.mBox tree and ignores the given
        /// parent, so two variables under different parents cannot share a name.
        /// </summary>
        protected override BoxElement GetNameUniqueRegion(BoxElement parent)
        {
            return BoxElement.mBox;
        }

        private void onEditObject(object sender, EventArgs e)
        {
            // The dialog is owned by the open form named "MainView". Its result is ignored here.
            using (EditVariableDlg dlg = new EditVariableDlg(Parent, this))
                dlg.ShowDialog(Application.OpenForms["MainView"]);
        }

        /// <summary>
        /// A protected variable refuses editing without opening the dialog. Otherwise the method
        /// returns true only when the dialog closes with OK.
        /// </summary>
        protected override bool RequestEditingInternal(object sender)
        {
            if (IsProtected())
                return false;

            using (EditVariableDlg dlg = new EditVariableDlg(Parent, this))
                return dlg.ShowDialog(Application.OpenForms["MainView"]) == DialogResult.OK;
        }

        /// <summary>
        /// The closure captures parent and casts its argument to ChannelVariable. A null argument
        /// passes the cast as null. It returns dlg.Result whatever button closed the dialog.
        /// </summary>
        public static Func<object, object> EditVariable(BoxElement parent)
        {
            return delegate (object variableToEdit)
            {
                using (EditVariableDlg dlg = new EditVariableDlg(parent, (ChannelVariable)variableToEdit))
                {
                    dlg.ShowDialog(Application.OpenForms["MainView"]);
                    return dlg.Result;
                }
            };
        }

        /// <summary>
        /// The edit delegate is built once, and every call to the returned function passes null as
        /// the variable to edit.
        /// </summary>
        public static Func<object> AddVariable(BoxElement parent)
        {
            Func<object, object> editVariableFunc = EditVariable(parent);
            return delegate ()
            {
                return editVariableFunc(null);
            };
        }

        #endregion
        public override string ToString()
        {
            return string.Format("Variable - {0}",Name);
        }
    }
}
