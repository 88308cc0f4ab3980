using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// source base class for measurement signals from sensors and files
    /// can be used as end of transformation chain
    /// has name and channel info like long, unit, unit group, xaxis unit and xaxis unit group
    /// </summary>
    public abstract class MeasurementSource : MeasurementSourceBase
    {

        protected double mMin = 0.0;
        protected bool mUnitGroupFixed = false;
        protected string mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
        /// <summary>
        /// unit
        /// </summary>
        protected string mUnit = RcSettings.Default.strDefUnitDefault;
        /// <summary>
        /// x axis unit
        /// </summary>
        protected string mXAxisUnit = RcSettings.Default.strDefUnitmV;

        protected double mMax = 1.0;

        protected MeasurementSource()
        {
        }

        /// <param name="typeSet">channel type</param>
        protected MeasurementSource(PinType typeSet) : base()
        {
            mTypeSet = typeSet;
        }

        /// <param name="typeSet">channel type</param>
        /// <param name="name">item name</param>
        /// <param name="description">item description</param>
        protected MeasurementSource(PinType typeSet, string name, string description)
            : base(name, description)
        {
            mTypeSet = typeSet;
        }

        #region properties

        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get
            {
                if (Parent is RaceCon.Model.Vehicles.Vehicle)
                    return 1000; 
                else
                    return Parent.SortLevel + 150; 
            }
        }

        /// <summary>
        /// unit of the physical property for signal values
        /// for sensors this is the unit of the raw data from the sensor (not the converted property)
        /// </summary>
        [Print]
        [RaceCon.GuiLayer.Filter]
        [Category("Channel properties")]
        [Browsable(true)]
        [DefaultValue("none")]
        public override string Unit
        {
            get
            {
                return mUnit;
            }
            set
            {
                if (mUnit == value)
                    return;

                mUnit = value;

                if (IsDeserializing) return;

                changedBoxElementValue(this);
            }
        }
        /// <summary>
        /// unit group of the physical property for signal values
        /// </summary>
        [Print]
        [RaceCon.GuiLayer.Filter]
        [Category("Channel properties")]
        [Browsable(true)]
        [DefaultValue("none")]
        public override string UnitGroup
        {
            get
            {
                return mUnitGroup;
            }
            set
            {
                if (mUnitGroup == value)
                    return;

                mUnitGroup = value;

                if (IsDeserializing) return;
                Unit = ECCFile.Instance.BaseCon.UnitGroupNamesDict[mUnitGroup].getDefaultUnit().Name;

                changedBoxElementValue(this);
            }
        }

        [Category("Channel properties")]
        [RaceCon.GuiLayer.Filter]
        [DisplayName("X-Axis unit")]
        [Description("The unit of the x-axis.")]
        [ReadOnly(true)]
        [DefaultValue("mV")]
        public override string XAxisUnit
        {
            get
            {
                return mXAxisUnit;
            }
            set
            {
                if (mXAxisUnit == value)
                    return;

                mXAxisUnit = value;

                if (IsDeserializing) return;

                changedBoxElementValue(this);
            }
        }

        #endregion

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> tmpList = base.getCMItems(ribbonView);

            List<PinChannelMsi> tmpOnlineViewChannels = getDirectBoxElementList<PinChannelMsi>();

            if (null != tmpOnlineViewChannels && 0 < tmpOnlineViewChannels.Count)
            {
                tmpOnlineViewChannels.Sort(channelTypeSorter);

                ToolStripMenuItem tmpNewMI = new ToolStripMenuItem(Resources.strMeasurementSourcesOpenOnlineViewRootMenuName);

                foreach (PinChannelMsi tmpChannel in tmpOnlineViewChannels)
                {
                    ToolStripMenuItem tmpMI = new ToolStripMenuItem(tmpChannel.Name, tmpChannel.getImageSmall2D(),
                        OpenOnlineViewForChannel);
                    tmpMI.Tag = tmpChannel;

                    tmpNewMI.DropDownItems.Add(tmpMI);
                }

                tmpList.Insert(0, new ToolStripSeparator());
                tmpList.Insert(0, tmpNewMI);
            }

            return tmpList;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool tmpUpdateDone = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten <= mRCVersion2_0_0_7 && mUnitGroup == "default")
            { 
                mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
                tmpUpdateDone = true;
            }

            if (versionLastWritten < mRCVersion1_5_0_0 && false == ECCFile.Instance.BaseCon.UnitNamesDict.ContainsKey(mUnit))
            {
                mUnit = ECCFile.Instance.BaseCon.UnitGroupNamesDict[mUnitGroup].getDefaultUnit().Name;
#if (!RcDiag)
                MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strSensorUnitNotRecognized,
                    mUnitGroup, mUnit), this, false);
#endif
            }

            return tmpUpdateDone;
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public virtual bool UnitGroupFixed
        {
            get
            {
                return mUnitGroupFixed;
            }
            set
            {
                mUnitGroupFixed = value;
            }
        }

        public override double Min
        {
            get
            {
                RaceCon.Model.Signals.Transformations.Saturation tmpSatTransfo = getDirectBoxElement<RaceCon.Model.Signals.Transformations.Saturation>();

                if (null != tmpSatTransfo)
                    return tmpSatTransfo.Min;

                return mMin;
            }
            set
            {
                if (mMin == value) return;

                mMin = value;
                if (IsDeserializing) return;
                changedBoxElementValue(this);
            }
        }

        public override double Max
        {
            get
            {
                RaceCon.Model.Signals.Transformations.Saturation tmpSatTransfo = getDirectBoxElement<RaceCon.Model.Signals.Transformations.Saturation>();

                if (null != tmpSatTransfo)
                    return tmpSatTransfo.Max;


                return mMax;
            }
            set
            {
                if (mMax == value) return;

                mMax = value;
                if (IsDeserializing) return;
                changedBoxElementValue(this);
            }
        }

        [Browsable(false)]
        public int CategoryIndex
        {
            get
            {
                return mCategoryIndex;
            }
            set
            {
                mCategoryIndex = value;
            }
        }

        public virtual bool getUnitFixed()
        {
            return false;
        }

        void OpenOnlineViewForChannel(object sender, EventArgs e)
        {
            IMainView tmpView = Application.OpenForms["MainView"] as IMainView;

            if (null != tmpView)
            {
                PinChannelMsi tmpChannel = ((ToolStripMenuItem)sender).Tag as PinChannelMsi;

                if (null != tmpChannel)
                    tmpView.CreateOrOpenView<IPin2ChannelItem>(tmpChannel);
            }
        }

        public virtual bool saveAsSDFSensor()
        {
            throw new NotSupportedException(GetType().Name);
        }

        protected void onExportToSDFFile(object sender, EventArgs args)
        {
            saveAsSDFSensor();
        }

        /// <summary>
        /// updates pwm channels at measurement source, in case pin type has changed globally (e.g. static to periodic)
        /// </summary>
        public void updatePWMOutSource(ChannelType channelType)
        {
            List<PinChannelMsi> tmpPinChannelList = getBoxElementList<PinChannelMsi>();
            List<BoxElement> tmplinkedElements = null;

            foreach (PinChannelMsi tmpPinChannel in tmpPinChannelList)
            {
                if (tmpPinChannel.Type == channelType)
                {
                    tmplinkedElements = tmpPinChannel.getLinkedElements();
                    foreach (BoxElement tmpLinkedBoxElement in tmplinkedElements)
                    {
                        if (tmpLinkedBoxElement is RaceCon.Model.Signals.Transformations.PwmInputChannelRef)
                        {
                            (tmpLinkedBoxElement.Parent as IChannelRefObserver).channelRefChannelChanged(
                                tmpLinkedBoxElement as RaceCon.Model.Signals.Transformations.PwmInputChannelRef, true);
                        }
                    }
                }
            }
        }
    }

}
