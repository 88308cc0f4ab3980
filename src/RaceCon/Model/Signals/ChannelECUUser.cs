/*
 * Implements a user-defined ECU channel that keeps its own address, data type, limits, unit and
 * display format. Raw and physical values are converted through a private rational computation
 * method, seeded with a cloned copy of the standard coefficients. Setting Factor or Offset
 * rewrites that method's coefficients as well as the fields, so toPhysical, toRaw, ConversionStr
 * and GetFactorOffset all work from the same coefficients. A rename that really changes the value,
 * outside deserialization, is passed on to linked logging and telemetry channels. The context menu
 * puts an Edit entry first, which opens an A2L value dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.A2L;
using System.Xml.Serialization;
using System.ComponentModel;
using RaceCon.GuiLayer.Ribbon;


namespace RaceCon.Model.Signals
{
    public sealed class ChannelECUUser : Channel, IECUUser
    {
        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeChannelECU;
        }

        /// <summary>
        /// Each field starts at the value named in its property's DefaultValue attribute, so
        /// XmlSerializer leaves unchanged values out of the output.
        /// </summary>
        String mName       = String.Empty;
        String mDescription= String.Empty;
        uint   mAddress    = 0;
        DataTypes mDataType   = DataTypes.Unknown;
        double mFactor     = 1;
        double mOffset     = 0;
        double mMin        = 0;
        double mMax        = 0;
        String mUnitGroup  = "none";
        String mUnit       = "none";
        String mFormat     = "%8.3";

        public override String Name
        {
            get
            {
                return mName;
            }

            set
            {
                if (SetValue(ref mName, value, true) && !IsDeserializing)
                {
                    var linkedElements = getLinkedElements();

                    foreach (BoxElement element in linkedElements)
                    {
                        // Only logging and telemetry links are renamed, each through GetValidName
                        // against its own parent.
                        if (element is RaceCon.Model.Devices.LoggingChannel || element is RaceCon.Model.Devices.TelemetryChannel)
                        {
                            element.Name = element.GetValidName(mName, element.Parent);
                        }
                    }
                }
            }
        }

        [DefaultValue("")]
        public override String Description
        {
            get { return mDescription; }
            set { SetValue(ref mDescription, value); }
        }

        [DefaultValue(0)]
        public override UInt32 Address
        {
            get { return mAddress; }
            set { SetValue(ref mAddress, value); }
        }

        [ReadOnly(true)]
        [DefaultValue(DataTypes.Unknown)]
        public override DataTypes DataType
        {
            get { return mDataType; }
            set { SetValue(ref mDataType, value); }
        }

        [DefaultValue(1)]
        public double Factor
        {
            get { return mFactor; }
            set
            {
                // The coefficients are adjusted before SetValue, using the stored offset. They are
                // rewritten even when the factor is unchanged. A factor of 0 leaves them untouched
                // while the field still becomes 0.
                AdjustCoeffs(compuMethod, value, mOffset);
                SetValue(ref mFactor, value);
            }
        }

        [DefaultValue(0)]
        public double Offset
        {
            get { return mOffset; }
            set
            {
                // The new offset is combined with the current mFactor, so the coefficients reflect
                // both values whichever one was set last.
                AdjustCoeffs(compuMethod, mFactor, value);
                SetValue(ref mOffset, value);
            }
        }

        [DefaultValue(0)]
        public override double Min
        {
            get { return mMin; }
            set { SetValue(ref mMin, value); }
        }

        [DefaultValue(0)]
        public override double Max
        {
            get { return mMax; }
            set { SetValue(ref mMax, value); }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override String UnitGroup
        {
            get { return mUnitGroup; }
            set { SetValue(ref mUnitGroup, value); }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override String Unit
        {
            get { return mUnit; }
            set { SetValue(ref mUnit, value); }
        }

        
        [DefaultValue("%8.3")]
        public override String Format
        {
            get { return mFormat; }
            set
            {
                if (SetValue(ref mFormat, value))
                {
                    // The compute method's format is updated only on a real change, so formatting
                    // during conversion follows this property.
                    compuMethod.Format = mFormat;
                }
            }
        }

        public override String getFormat()
        {
            return Format;
        }

        public override UInt32 getFormatValueDecimalCount()
        {
            return Conversion.getDecimalCountFromFormat(Format);
        }

        [XmlIgnore]
        [Filter(FilterKind.None)]
        public override String Quantisation
        {
            get
            {
                return getQuantisationStr();
            }
        }

        [XmlIgnore]
        [Filter]
        public override String ConversionStr
        {
            get
            {
                // The text is rebuilt from coefficients 1, 2, 4 and 5 on every read, with the
                // placeholder x replaced by the channel name. For this reason the setter ignores
                // input.
                return Coeff2Str.getInversionFromCoeffs(Coeffs[1], Coeffs[2], Coeffs[4], Coeffs[5]).Replace("x", Name);
            }

            set
            {
                // ignore
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs
        {
            get
            {
                return compuMethod.Coeffs;
            }
        }

        A2LCompuMethodRational compuMethod;

        public ChannelECUUser()
        {
            // Clone gives this channel its own coefficient array, so AdjustCoeffs writing indexes
            // 1 and 2 cannot change ECC.StandardCoeffs.
            compuMethod = new A2LCompuMethodRational((double[])ECC.StandardCoeffs.Clone(), RcSettings.Default.strDefUnitDefault, DefaultFormat, "");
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
            // Protected channels cannot be deleted, but they can still be copied.
            return !IsProtected(false);
        }

        public override bool isNameEditable()
        {
            return true;
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var list = base.getCMItems(ribbonView);

            // Both the separator and Edit are inserted at index 0, so Edit ends up first, followed
            // by the separator and then the basic and base items.
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, list);
            list.Insert(0, new ToolStripSeparator());
            var editItem = new ToolStripMenuItem(Resources.strEdit, null, onEditObject);
            editItem.Tag = TaskCapability.NotMultiSelect;
            list.Insert(0, editItem);

            return list;
        }

        public override double toPhysical(double rawValue)
        {
            return compuMethod.ToPhysical(rawValue);
        }

        public override double toRaw(double physicalValue)
        {
            // The extra flag is true only for FLOAT32 and FLOAT64 channels.
            return compuMethod.ToRaw(physicalValue, mDataType == DataTypes.FLOAT32 || mDataType == DataTypes.FLOAT64);
        }

        public override double GetFactorOffset(out double offset)
        {
            // The coefficients come from AdjustCoeffs: Coeffs[1] = 1/f and Coeffs[2] = -o/f. The
            // offset therefore works back to o, and the result is f × Coeffs[5]. For example, with
            // f = 2 and o = 10, Coeffs[1] = 0.5 and Coeffs[2] = -5, so offset = -(-5/0.5) = 10.
            offset = -(Coeffs[2] / Coeffs[1]);
            return Coeffs[5] / Coeffs[1];
        }

        internal static void AdjustCoeffs(A2LCompuMethodRational method, double factor, double offset)
        {
            // A zero factor is skipped to avoid dividing by zero. For example, factor 4 and offset
            // 2 give Coeffs[1] = 0.25 and Coeffs[2] = -0.5.
            if (factor != 0.0)
            {
                method.Coeffs[1] = 1 / factor;
                method.Coeffs[2] = -(offset * method.Coeffs[1]);
            }
        }

        private void onEditObject(object sender, EventArgs e)
        {
            // The dialog is modal. Any changes it makes reach this channel through the instance
            // passed in.
            using (var dlg = new EditA2LValueDlg(this, null))
            {
                dlg.ShowDialog(RaceCon.GuiLayer.TaskDialog.MainFormHandle);
            }
        }

        public override string toToolTipText()
        {
            return ToToolTipText(this);
        }

        protected override BoxElement GetNameUniqueRegion(BoxElement parent)
        {
            return mBox; // channels share the same name space
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
