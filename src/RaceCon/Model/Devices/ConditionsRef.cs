/*
 * Models condition elements that sit in the box element tree. The abstract ConditionsRef stores an
 * operator and two condition ids, and StartCondition is a concrete form of it that has no name.
 * UserDefCondition links to a single channel and adds a Min–Max range and a turn-off delay. These
 * are exposed as printable, filterable properties, and the name a user has typed is kept across
 * link changes. A shared instance built without an id is available through mEmptyUserDefCondition.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.GuiLayer;
using System.ComponentModel;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [CoverageExcludeAttribute]
    public abstract class ConditionsRef : BoxElement
    {
        /// <summary>
        /// The operator and both condition ids are only stored here. The properties below read and
        /// write them directly.
        /// </summary>
        protected ConditionsContainer.OperatorType mOperator;
        protected sId mConditionId1;
        protected sId mConditionId2;

        protected ConditionsRef()
        {
        }

        /// <summary>
        /// Passes doNotCreateId through to BoxElement, so the base decides whether an id is
        /// created.
        /// </summary>
        protected ConditionsRef(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        /// <summary>
        /// Sealed, so every condition reference reports DocumentType.Unknown and LinkType.None, and
        /// subclasses cannot change either.
        /// </summary>
        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public sealed override LinkType getLinkType()
        {
            return LinkType.None;
        }

        public sId RefUserDefConditionId1
        {
            get { return mConditionId1; }
            set { mConditionId1 = value; }
        }

        public ConditionsContainer.OperatorType Operator
        {
            get { return mOperator; }
            set { mOperator = value; }
        }

        public sId RefUserDefConditionId2
        {
            get { return mConditionId2; }
            set { mConditionId2 = value; }
        }
    }

    [CoverageExcludeAttribute]
    public sealed class StartCondition : ConditionsRef
    {
        /// <summary>
        /// The getter always returns null and the setter discards the value, so a start condition
        /// never carries a name.
        /// </summary>
        public override string Name
        {
            get { return null; }
            set { }
        }

        public StartCondition()
            : base()
        {
        }
    }

    [CoverageExcludeAttribute]
    public sealed class UserDefCondition : SingleRefChannel, IImageListObjectEditable
    {
       /// <summary>
       /// Built through the private constructor with doNotCreateId set to true. It is a public,
       /// non-readonly static field, so it can be reassigned by other code.
       /// </summary>
       public static UserDefCondition mEmptyUserDefCondition = new UserDefCondition(true);

        private double mMin;
        private double mMax;
        private uint mTurnOffDelay;

        public UserDefCondition()
            : base()
        {
        }

        public UserDefCondition(RaceCon.Model.Signals.Channel channel)
            : base(channel)
        {
        }

        private UserDefCondition(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        #region [IImageListObject]

        bool IImageListObjectEditable.IsEditable
        {
            // Editable only when the element is not protected and both its data and its object are
            // visible.
            get { return !IsProtected(false) && isDataVisible(true) && isObjectVisible(true); }
        }

        #endregion [IImageListObject]

        #region [Properties]

        /// <summary>
        /// Gets or sets the linked channel.
        /// </summary>
        /// <value>
        /// The linked channel.
        /// </value>
        [Description("The conditioning channel.")]
        [XmlIgnore]
        public override RaceCon.Model.Signals.Channel LinkedChannel
        {
            get
            {
                return base.LinkedChannel;
            }
            set
            {
                base.LinkedChannel = value;
            }
        }

        [Category("User-defined condition properties")]
        [Description("The name of the user-defined condition.")]
        [Filter]
        public override string Name
        {
            // The getter returns mName directly, while the setter goes through base.Name. Any
            // handling the base applies to names takes effect only when a name is set.
            get
            {
                return mName;
            }
            set
            {
                base.Name = value;
            }
        }

        public override bool CanChangeProtectionState
        {
            get { return true; }
        }

        #endregion [Properties]

        #region [BoxElement overrides]

        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            // Save current channel name for restoring when deleted and set when recreated later
            string oldUserdefcondName = Name;
            // The base call can overwrite Name, which is why the name is captured before it. If
            // the old name was null or empty, the name produced by the base is kept.
            base.linkChanged(linkedElement, linkAction);
            // Name has been changed to no reference link reference
            //   -> Restore user defined name
            if (!string.IsNullOrEmpty(oldUserdefcondName))
            {
                Name = oldUserdefcondName;
            }
        }

        [CoverageExcludeAttribute]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> liRet = base.getCMItems(ribbonView);

            // Appends Delete and Properties entries to the same list that already holds the base
            // items, then returns that list.
            getBasicCMItems(BasicBoxElementTasks.Delete | 
                            BasicBoxElementTasks.Properties, liRet);
            return liRet;
        }

        #endregion [BoxElement overrides]

        #region [CustomPropertyDescriptorsOverrides]

        public override PropertyDescriptorCollection getPrintProperties()
        {
            PropertyDescriptorCollection dpdc = base.getPrintProperties();

            // Walks backwards so that RemoveAt only shifts entries already visited. For example,
            // with 3 entries, removing index 1 leaves index 0 still to check at its original
            // position. Every DeviceName entry is removed, not just the first.
            for (int i = dpdc.Count - 1; i >= 0; i--)
            {
                PropertyDescriptor entry = dpdc[i];
                if(entry.Name == "DeviceName")
                {
                    dpdc.RemoveAt(i);

                }
            }
            return dpdc;
        }

        [Print]
        [Category("User-defined condition properties")]
        [Description("Min of the true range of the condition")]
        [DisplayName("Min")]
        [Filter]
        public double Min
        {
            // Min and Max are stored independently, and nothing here requires Min to be at most
            // Max.
            get { return mMin; }
            set { mMin = value; }
        }

        [Print]
        [Category("User-defined condition properties")]
        [Description("Referenced channel of the condition")]
        [DisplayName("Channel")]
        [Filter]
        public string RefChannelName
        {
            get
            {
                // Read-only. It has no setter, and it returns the strNoLink resource text when no
                // channel is linked.
                Signals.Channel linkedChannel = getLinkedChannel();
                if (linkedChannel == null)
                    return App.Properties.Resources.strNoLink;
                return linkedChannel.Name;
            }
        }

        [Print]
        [Category("User-defined condition properties")]
        [Description("Max of the true range of the condition")]
        [DisplayName("Max")]
        [Filter]
        public double Max
        {
            get { return mMax; }
            set { mMax = value; }
        }

        [Print]
        [Category("User-defined condition properties")]
        [Description("Turn off delay of the condition")]
        [DisplayName("Turn off delay [s/100]")]
        [Browsable(true)]
        [Filter]
        public uint TurnOffDelay
        {
            // The display name gives the unit as hundredths of a second, so 150 means 1.5 s.
            // Because the type is uint, negative delays cannot be stored.
            get { return mTurnOffDelay; }
            set { mTurnOffDelay = value; }
        }
        #endregion [CustomPropertyDescriptorsOverrides]
    }
}
