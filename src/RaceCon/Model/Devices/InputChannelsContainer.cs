using App.Properties;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
	public class InputChannelsContainer : BoxElement, IImportElement
    {
		public override bool canExport()
		{
			return true;
		}

		#region Properties

		[XmlIgnore, Browsable(false)]
		public override int SortLevel { get { return 3070; } }

        /// <summary>
        /// The name is fixed and assignments are ignored.
        /// </summary>
        [XmlIgnore, ReadOnly(true), Category("I/O channels properties")]
        [FilterAttribute]
        public override string Name
        {
            get
            {
                return "I/O Channels";
            }
            set { }
        }

        public override bool CanChangeProtectionState { get { return true; } }
        public override bool CanChangeVisibility { get { return true; } }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.input_channels;
        }

        #endregion Properties

        // For testing purpose only -> Device missing
        [CoverageExcludeAttribute]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var toolStripItems = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Properties, toolStripItems);

            return toolStripItems;
        }

		public override bool isNameEditable()
		{
			return false;
		}

		public override bool hasDocument()
		{
			return false;
		}

        #region IDragDrop

        [CoverageExcludeAttribute]
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // ask base
            if (!isEffectAllowed(effect, data))
            {
                return false;
            }

            // single
            bool isToolDataItem = data.GetDataPresent(typeof(ToolDataItem));
            // multiple
            bool isBoxElementSet = data.GetDataPresent(typeof(BoxElementSet));

            // Only a single ToolDataItem drop can succeed; anything else returns false.
            if (isToolDataItem)
            {
                var item = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
                var channel = item.Item as MeasurementSourceBase;

				// Measurement Sources
                if (channel == null || channel is VehicleMeasurementSource || channel.isComputedSource())
                {
                    return false;
                }

                // ..but drop is allowed in all children
                var pinFrequencies = getDirectBoxElementList<Pin>();
                // The drop is allowed as soon as any Pin child accepts it; children are asked from
                // last to first.
                for (int i = pinFrequencies.Count - 1; i >= 0; i--)
                {
                    if (pinFrequencies[i].canDropFromGui(effect, data))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion IDragDrop

        #region getters and setters
        /// <summary>
        /// Hidden elements stay hidden; anything else is shown only in the project view.
        /// </summary>
        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visibility = base.getVisibilityType(testHidden);
            if (visibility == VisibilityType.None)
            {
                return VisibilityType.None;
            }
            return VisibilityType.ProjectView;
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override PrintType getPrintType()
        {
            return PrintType.Container;
        }
        #endregion getters and setters

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < mRCVersion2_4_0_0)
            {
                // One PinFrequency whose name ends in "M" triggers removal of every PinFrequency
                // child, not just that one; the break then ends the outer search.
                for (int i = mChildElements.Count - 1; i >= 0; i--)
                {
                    var freq = mChildElements[i] as PinFrequency;
                    if (freq != null && freq.Name.EndsWith("M"))
                    {
                        // The index restarts at the end and walks down, so a removal does not
                        // shift entries not yet visited.
                        i = mChildElements.Count - 1;
                        for (; i >= 0; i--)
                        {
                            freq = mChildElements[i] as PinFrequency;
                            if (freq != null)
                            {
                                var device = getDevice();
                                var source = freq.getDirectBoxElement<MeasurementSourceBase>();

                                // The warning is logged only for pins that carry a measurement
                                // source, and it names that source.
                                if (source != null)
                                {
                                    MessageModel.AddLogMessage(LogLevel.Warning, String.Format(Resources.strWarnSensorDeleted, source.getLogMessageName()), getDevice(), false);
                                }

                                removeBoxElement(new BoxElement[] { freq });
                                ret = true;
                            }
                        }
                        break;
                    }
                }
            }

            return ret;
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #region Constructors

        public InputChannelsContainer() : base()
        {
        }
        #endregion Constructors
    }
}
