/*
 * Holds a value the user defines, with its address, data type, scaling, limits and unit stored in
 * the project's own XML rather than looked up in the description file. Factor and Offset feed the
 * rational compu method made in the constructor, and DataType rebuilds the record layout.
 * getA2LCompuMethod and getA2LRecordLayout return those two objects, so code that reads or
 * converts the value works from what the user entered. Unit and Format have no fields of their own
 * and are kept inside the compu method. An Edit menu entry opens a dialog on the value, and
 * loading a project can migrate an old unit group name.
 */
using NORREFEN.A2L;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    using DataTypes = RaceCon.A2L.DataTypes;
    using ByteOrders = RaceCon.A2L.ByteOrders;
    /// <summary>
    /// Value defined by the user with address, data type, factor and offset, stored in the project
    /// instead of the description file.
    /// </summary>
    public sealed class CharacteristicECUUser : CharacteristicECUBase, IECUUser, IImportElement
    {
        private string mName = string.Empty;
        private uint mAddress;
        private DataTypes mDataType;
        private double mOffset;
        /// <summary>
        /// Starts at 1 to match the DefaultValue on Factor. The constructor does not call
        /// AdjustCoeffs, so the compu method keeps the cloned standard coefficients until Factor or
        /// Offset is set.
        /// </summary>
        private double mFactor = 1;
        private string mDescription = string.Empty;
        private double mMin;
        private double mMax;
        /// <summary>
        /// New values start in the configured default unit group, the same setting the load
        /// migration falls back to.
        /// </summary>
        private string mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
        /// <summary>
        /// The same layout object is kept for the whole life of the value; only its FncValues is
        /// replaced when DataType changes.
        /// </summary>
        private readonly A2LRecordLayout recordLayout;

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strMuVValue;
        }

        public CharacteristicECUUser()
        {
            // Cloned so changing factor or offset never alters the shared standard coefficients.
            mA2LCompuMethod = new A2LCompuMethodRational((double[])ECC.StandardCoeffs.Clone(), RcSettings.Default.strDefUnitDefault, "%8.3", "");
            // Built from the DataType getter, which here still returns the field's initial value
            // because nothing has set the data type yet.
            recordLayout = new A2LRecordLayout
            {
                FncValues = new A2LFunctionValue { DataType = DataType }
            };
        }

        /// <summary>
        /// XmlSerializer leaves Factor out of the saved project when it equals this default of 1.
        /// </summary>
        [DefaultValue(1)]
        public double Factor
        {
            get
            {
                return mFactor;
            }
            set
            {
                // Coefficients are updated with the new factor and the current offset before the
                // field changes; Offset does the same the other way round.
                ChannelECUUser.AdjustCoeffs((A2LCompuMethodRational)mA2LCompuMethod, value, mOffset);
                SetValue(ref mFactor, value);
            }
        }

        [DefaultValue(0)]
        public double Offset
        {
            get
            {
                return mOffset;
            }
            set
            {
                ChannelECUUser.AdjustCoeffs((A2LCompuMethodRational)mA2LCompuMethod, mFactor, value);
                SetValue(ref mOffset, value);
            }
        }

        public override string Name
        {
            get
            {
                return mName;
            }
            set
            {
                SetValue(ref mName, value, true);
            }
        }

        [DefaultValue("")]
        public override string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                SetValue(ref mDescription, value);
            }
        }

        [XmlIgnore]
        [Filter(FilterKind.Range)]
        public override string Quantisation
        {
            // Recomputed on every read and marked XmlIgnore, so quantisation is never stored in
            // the project.
            get { return getQuantisationStr(); }
        }

        public override uint Address
        {
            get
            {
                return mAddress;
            }
            set
            {
                SetValue(ref mAddress, value);
            }
        }

        [DefaultValue(DataTypes.BYTE)]
        public override DataTypes DataType
        {
            get
            {
                return mDataType;
            }
            set
            {
                // The record layout is rebuilt so its data type always matches DataType.
                recordLayout.FncValues = new A2LFunctionValue { DataType = value };
                SetValue(ref mDataType, value);
            }
        }

        [DefaultValue(0)]
        public override double Min
        {
            get
            {
                return mMin;
            }
            set
            {
                SetValue(ref mMin, value);
            }
        }

        [DefaultValue(0)]
        public override double Max
        {
            get
            {
                return mMax;
            }
            set
            {
                SetValue(ref mMax, value);
            }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override string UnitGroup
        {
            // Marked read-only for the property grid only; code and deserialization still write it
            // through this setter.
            get { return mUnitGroup; }
            set { SetValue(ref mUnitGroup, value); }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override string Unit
        {
            get
            {
                // Read from the compu method, so Unit and the conversion used for display always
                // agree.
                return ((A2LCompuMethodRational)mA2LCompuMethod).Unit;
            }
            set
            {
                ((A2LCompuMethodRational)mA2LCompuMethod).A2lUnit = value;
                // Change notification is skipped while loading so deserialization does not mark
                // the project modified.
                if (!IsDeserializing)
                {
                    changedBoxElementValue(this);
                }
            }
        }

        [DefaultValue("%8.3")]
        public override string Format
        {
            get
            {
                return ((A2LCompuMethodRational)mA2LCompuMethod).Format;
            }
            set
            {
                ((A2LCompuMethodRational)mA2LCompuMethod).Format = value;
                // As with Unit, the format lives in the compu method, and change events are
                // suppressed while the project loads.
                if (!IsDeserializing)
                {
                    changedBoxElementValue(this);
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override ushort Number
        {
            // A single scalar value, so the element count is fixed at 1.
            get { return 1; }
        }

        [XmlIgnore]
        public override bool ReadOnly
        {
            get { return false; }
        }

        [XmlIgnore]
        public override A2LCharacteristicType Type
        {
            // Always a plain VALUE, never an array or curve, whatever the data type.
            get { return A2LCharacteristicType.VALUE; }
        }
        protected override NameUniqueType NameUniqueType
        {
            get
            {
                return NameUniqueType.TypeGroup;
            }
        }


        public override long getMaxRefreshRate()
        {
            // A user value has no refresh rate and measurement cannot be started on it, unlike a
            // description-backed characteristic whose mode depends on its refresh rate.
            return 0;
        }

        public override MeasurementStartMode getMode()
        {
            return MeasurementStartMode.NotSupported;
        }

        public override bool canCopy()
        {
            return true;
        }

        public override bool canDelete()
        {
            // Deletion is offered only while the element is not protected.
            return !IsProtected(false);
        }

        public override bool isNameEditable()
        {
            return true;
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> oRet = base.getCMItems(ribbonView);
            // Adds Delete, Cut and Copy, and Properties to the base menu.
            getBasicCMItems(BasicBoxElementTasks.Delete
                | BasicBoxElementTasks.CutAndCopy
                | BasicBoxElementTasks.Properties, oRet);

            // Both inserts go to index 0, so the final menu starts with Edit, then this separator,
            // then the base items.
            oRet.Insert(0, new ToolStripSeparator());
            // The tag TaskCapability.NotMultiSelect is attached to this menu item.
            ToolStripMenuItem mResposneItem = new ToolStripMenuItem(App.Properties.Resources.strEdit, null, onEditObject)
            {
                Tag = TaskCapability.NotMultiSelect
            };

            oRet.Insert(0, mResposneItem);

            return oRet;
        }

        public override A2LCompuMethod getA2LCompuMethod()
        {
            return mA2LCompuMethod;
        }

        /// <summary>
        /// No hard limits (there is no A2L entry): the whole double range, as for a dynamic
        /// characteristic, so a value box on a measurement page is not held at 0.
        /// </summary>
        public override void getHardLimits(bool physical, ValueRequestType requestType, ref double lower, ref double upper)
        {
            lower = double.MinValue;
            upper = double.MaxValue;
        }

        protected override BoxElement GetNameUniqueRegion(BoxElement parent)
        {
            // Names must be unique within the owning box rather than the direct parent.
            return mBox;
        }

        public override uint getFormatValueDecimalCount()
        {
            // The decimal count is taken from the current Format string, so changing Format
            // changes how many decimals are shown.
            return Conversion.getDecimalCountFromFormat(Format);
        }

        public override A2LRecordLayout getA2LRecordLayout()
        {
            return recordLayout;
        }

        public override ByteOrders ByteOrder
        {
            // Taken from the parent ECU; without one the enum default is used.
            get { return getParent<Ecu>()?.ByteOrder ?? default(ByteOrders); }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool bRequiresWrite = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Projects last written at or before that version may hold the old unit group name
            // "default".
            if (versionLastWritten <= mRCVersion2_0_0_7)
            {
                if (mUnitGroup == "default")
                {
                    // Assigned straight to the field, bypassing SetValue, so no change
                    // notification fires during load; bRequiresWrite makes the migrated value get
                    // saved.
                    mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
                    bRequiresWrite = true;
                }

            }

            // Also true when the base check asked for a write, even if no migration happened here.
            return bRequiresWrite;
        }

        private void onEditObject(object sender, EventArgs e)
        {
            // The using block disposes the dialog once its modal ShowDialog call returns.
            using (EditA2LValueDlg editDlg = new EditA2LValueDlg(this))
            {
                editDlg.ShowDialog(TaskDialog.MainFormHandle);
            }
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the call resolves to the visitor's overload for
            // CharacteristicECUUser, and its result is returned unchanged.
            return visitor.Visit(this);
        }
    }
}
